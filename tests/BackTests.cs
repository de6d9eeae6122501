using System.Text.RegularExpressions;
using FlashLightApp.Droid;
using Xunit;

namespace FlashLightApp.Tests
{
    public class BackTests : PhoneTest
    {
        [Fact]
        public void BackShowsTheAdvertAndTheAppEndsWhenItCloses()
        {
            Start();

            Assert.Contains("interstitial advert insadid", Run("back"));
            Assert.False(Phone.Finished);
            Assert.Contains("app finished", Run("back"));

            // Offline the advert fails to load, so neither the first screen nor a lamp tap may end
            // the app, and a single back then ends it.
            var offline = Start(offline: true);
            Assert.DoesNotContain("app finished", offline + Run("tap LampButton"));
            Assert.Contains("app finished", Run("back"));
        }

        [Fact]
        public void BackEndsTheAppAtOnceInDebug()
        {
            MainActivity.isDebug = true;
            Start();

            Assert.Contains("app finished", Run("back"));
        }

        [Fact]
        public void RefusedPermissionShowsOneDialogThatAsksAgainOrCloses()
        {
            var screen = Start(28, false, Android.Manifest.Permission.Camera);

            Assert.Single(Regex.Matches(screen, "dialog \"Flash Light App\": You must grant permissions"));
            Assert.Equal(Resource.Mipmap.icon, Phone.Dialog.Icon);
            // The camera is still refused, so asking again with request code 1 brings the same
            // dialog back.
            var askedAgain = Run("press Grant Permission");
            Assert.Contains("(request 1)", askedAgain);
            Assert.Contains("dialog \"Flash Light App\"", askedAgain);
            Assert.Contains("interstitial advert insadid", Run("press Close"));
            Assert.Null(Phone.Dialog);
            Assert.Contains("app finished", Run("back"));
        }
    }
}
