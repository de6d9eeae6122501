// Stand-in for Google's ads SDK: adverts load blank, or fail to load on an offline phone, and an
// interstitial shows on the phone stand-in's screen until back closes it.
using System;
using Android.Content;
using AndroidStandIn;

namespace Android.Gms.Ads
{
    public static class MobileAds
    {
        public static void Initialize(Context context, string applicationCode)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdView : Views.ViewGroup
    {
        public AdView(Context context) : base(context)
        {
        }

        public AdSize AdSize { get; set; }
        public string AdUnitId { get; set; }
        public bool IsLoaded { get; private set; }

        public void LoadAd(AdRequest request) => IsLoaded = AdSize != null && AdUnitId != null && !Phone.Current.Offline;
    }

    public class InterstitialAd : Reward.IRewardedVideoAdListener
    {
        public InterstitialAd(Context context)
        {
        }

        public string AdUnitId { get; set; }
        public bool IsLoaded { get; private set; }
        public event EventHandler RewardedVideoAdClosed;
        public event EventHandler RewardedVideoAdFailedToLoad;

        /// <summary>Loads at once; offline, the failure is reported later, on the main thread.</summary>
        public void LoadAd(AdRequest request)
        {
            IsLoaded = AdUnitId != null && !Phone.Current.Offline;
            if (!IsLoaded)
            {
                Phone.Current.Post(() => RewardedVideoAdFailedToLoad?.Invoke(this, EventArgs.Empty));
            }
        }

        public void Show()
        {
            if (IsLoaded)
            {
                Phone.Current.Interstitial = this;
            }
        }

        internal void Close() => RewardedVideoAdClosed?.Invoke(this, EventArgs.Empty);
    }
}

namespace Android.Gms.Ads.Reward
{
    /// <summary>The advert events that the app subscribes to.</summary>
    public interface IRewardedVideoAdListener
    {
        event EventHandler RewardedVideoAdClosed;
        event EventHandler RewardedVideoAdFailedToLoad;
    }
}
