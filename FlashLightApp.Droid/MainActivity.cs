/*
 * Hosts the Xamarin.Forms app as the Android launcher activity. On creation it asks for internet,
 * camera and flashlight permissions, starts Forms and loads App, and outside debug preloads an
 * interstitial advert. Permission results prompt the user again if any were denied. The isDebug
 * flag and the insAd field link startup to back handling, so leaving the app can pass through the
 * advert.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Ads;
using Android.Gms.Ads.Reward;
using Android.OS;
using Android.Runtime;

using Xamarin.Forms;

namespace FlashLightApp.Droid
{
    [Activity (Label = "FlashLightApp", Icon = "@mipmap/icon", Theme = "@style/MainTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : global :: Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        /// <summary>
        /// When true, no advert is created and back finishes at once; OnBackPressed checks it
        /// before touching insAd.
        /// </summary>
        public static bool isDebug = false;
        private string TAG = "Flash Light App";
        /// <summary>
        /// Requested once at startup and again from the denial dialog.
        /// </summary>
        private static String[] PERMISSIONS = {
            Android.Manifest.Permission.Internet,
            Android.Manifest.Permission.Camera,
            Android.Manifest.Permission.Flashlight
        };
        private InterstitialAd insAd;
        
        protected override void OnCreate (Bundle savedInstanceState)
        {
            // These are set before base.OnCreate so the Forms activity builds its tab bar and
            // toolbar from these layouts.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate (savedInstanceState);
            // The result arrives later in OnRequestPermissionsResult, so Forms starts without
            // waiting for the user's answer.
            RequestPermissions (PERMISSIONS, 0);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            LoadApplication(new App());

            if (!isDebug)
            {
                try
                {
                    // The empty catch lets the app start without an advert if any setup step
                    // throws.
                    MobileAds.Initialize(this, "apppubid");
                    insAd = new InterstitialAd(this);
                    insAd.AdUnitId = "insadid";
                    AdRequest adRequest = new AdRequest.Builder().Build();
                    insAd.LoadAd(adRequest);

                    // Finish the activity once the advert closes, so pressing back ends the app
                    // through the advert.
                    insAd.RewardedVideoAdClosed += (s, e) => {
                        Finish();
                    };
                }
                catch
                {
                }
            }
        }

        public override void OnRequestPermissionsResult (int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            if (grantResults.Length != 0)
            {
                // Only the first denial shows a dialog. For example, results [Granted, Denied,
                // Granted] show one dialog for index 1, and break skips index 2.
                for (int i = 0; i < grantResults.Length; i++)
                {
                    if (grantResults[i] != Android.Content.PM.Permission.Granted)
                    {
                        AlertDialog alertDialog = new AlertDialog.Builder(this).Create();
                        alertDialog.SetTitle(TAG);
                        alertDialog.SetMessage("You must grant permissions to fully use our application.");
                        alertDialog.SetIcon(Resource.Mipmap.icon);
                        alertDialog.SetButton("Grant Permission", (s, e) => {
                            // The lambda captures i, which the break leaves at the denied index,
                            // so that index becomes the request code; this method never reads the
                            // code.
                            RequestPermissions(PERMISSIONS, i);
                        });
                        alertDialog.SetButton2("Close", (s, e) => {
                            // Close goes through back handling, so the advert may appear before
                            // the app finishes.
                            OnBackPressed();                            
                        });
                        alertDialog.Show();
                        break;

                    }
                }
            }
        }

        public override void OnBackPressed()
        {
            if (!isDebug && insAd.IsLoaded)
            {
                // Outside debug, back shows the loaded advert instead of finishing; the app closes
                // from the advert handler. Without a loaded advert, back finishes at once.
                insAd.Show();
            }
            else
            {
                this.Finish();
            }
        }
    }
}
