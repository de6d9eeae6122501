/*
 * Checks two renderer behaviours of the started app: the two AdMob banners load their ad unit only
 * when MainActivity.isDebug is false, and a shadow effect copies its radius, offsets and colour
 * into the layer paint of the lamp's ImageView.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Android.Widget;
using FlashLightApp.Droid;
using FlashLightApp.Effects;
using Xamarin.Forms;
using Xunit;

namespace FlashLightApp.Tests
{
    public class RendererTests : PhoneTest
    {
        [Fact]
        public void BothBannersLoadTheirAdUnitOutsideDebugOnly()
        {
            var screen = Start();
            // The flag is set between the two starts, so the first screen is built with it off and
            // the second with it on; the base class's Dispose sets it back to false.
            MainActivity.isDebug = true;
            var debugScreen = Start();

            // Each banner prints one line, so the first screen expects two loaded lines and the
            // debug screen expects two empty lines with no banner text.
            Assert.Equal(2, Regex.Matches(screen, "AdMobView: banner YOUR_ADMOB_AD_UNIT_ID loaded").Count);
            Assert.Equal(2, Regex.Matches(debugScreen, "AdMobView: empty").Count);
            Assert.DoesNotContain("banner", debugScreen);
        }

        [Fact]
        public void ShadowEffectSetsALayerPaintOnAnImageViewAndIsLoggedElsewhere()
        {
            Start();
            var image = Phone.Find("LampButton");
            var log = new StringWriter();
            var console = Console.Out;
            // Console output is captured only while the effects are added, and the finally block
            // restores it even if an Add throws.
            Console.SetOut(log);
            try
            {
                image.Effects.Add(new ShadowEffect { Radius = 5, DistanceX = 2, DistanceY = 3, Color = Color.Red });
                Phone.Find("RepeaterStatus").Effects.Add(new ShadowEffect());
            }
            finally
            {
                Console.SetOut(console);
            }

            var paint = ((ImageView)Phone.RendererOf(image).Control).LayerPaint;
            Assert.Equal((5f, 2f, 3f), (paint.ShadowRadius, paint.ShadowDx, paint.ShadowDy));
            // Color.Red has the components 1, 0, 0 and 1, which the paint holds as the bytes 255,
            // 0, 0 and 255.
            Assert.Equal((255, 0, 0, 255), (paint.ShadowColor.R, paint.ShadowColor.G, paint.ShadowColor.B, paint.ShadowColor.A));
            Assert.Contains("Cannot set property on attached control", log.ToString());
        }
    }
}
