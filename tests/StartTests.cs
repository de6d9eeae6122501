/*
 * Checks the first screen: the lamp is off, both labels show their default text, and the app asks
 * for the internet, camera and flashlight permissions in a single request with code 0.
 */
using Xamarin.Forms;
using Xunit;

namespace FlashLightApp.Tests
{
    public class StartTests : PhoneTest
    {
        [Fact]
        public void StartShowsMainPageWithDefaultsAndAsksForPermissions()
        {
            var screen = Start();

            Assert.Contains("Image LampButton: off_0.png width 200", screen);
            Assert.Equal("Lamp Was Stopped", ((Label)Phone.Find("RepeaterStatus")).Text);
            Assert.Equal("5 Second", ((Label)Phone.Find("SliderValue")).Text);
            Assert.Contains("asks for android.permission.INTERNET, android.permission.CAMERA, android.permission.FLASHLIGHT (request 0)", screen);
        }
    }
}
