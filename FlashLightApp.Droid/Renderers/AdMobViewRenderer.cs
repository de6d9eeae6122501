/*
 * Supplies the Android view for the shared AdMobView element. On first attach it builds a banner
 * AdView with the element's ad unit id, requests an ad and installs the AdView as the native
 * control. When MainActivity.isDebug is set, no ad view is created.
 */
using FlashLightApp.Renderers;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(AdMobView), typeof(FlashLightApp.Droid.Renderers.AdMobViewRenderer))]
namespace FlashLightApp.Droid.Renderers
{
    public class AdMobViewRenderer : ViewRenderer
    {
        public AdMobViewRenderer(Android.Content.Context con) : base(con)
        {

        }
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            base.OnElementChanged(e);
            if (!MainActivity.isDebug)
            {
                try
                {
                    var adMob = Element as AdMobView;

                    // A null OldElement means this is the first element set on the renderer, so a
                    // later element change does not build a second AdView.
                    if (adMob != null && e.OldElement == null)
                    {
                        var adView = new Android.Gms.Ads.AdView(Context);
                        adView.AdSize = Android.Gms.Ads.AdSize.Banner;
                        adView.AdUnitId = adMob.AdUnitId;
                        var requestbuilder = new Android.Gms.Ads.AdRequest.Builder();

                        adView.LoadAd(requestbuilder.Build());

                        // The ad request is sent before the view is installed; any exception
                        // during setup is discarded and the element gets no native control.
                        SetNativeControl(adView);
                    }
                }
                catch
                {
                }
            }
        }
    }
}
