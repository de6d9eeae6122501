/*
 * Taps the lamp twice on SDK levels 28 and 21 and checks that the torch, the lamp image and the
 * background switch on and then back off.
 */
using Xunit;

namespace FlashLightApp.Tests
{
    public class TorchTests : PhoneTest
    {
        [Theory]
        [InlineData(28)]
        [InlineData(21)]
        public void LampTapsSwitchTheTorchOnAndOff(int sdk)
        {
            Start(sdk);

            // Run returns only the output printed since it was called, so lit and dark each hold
            // the text of one tap.
            var lit = Run("tap LampButton");
            var dark = Run("tap LampButton");

            Assert.Contains("torch on", lit);
            Assert.Contains("LampButton: on_0.png", lit);
            Assert.Contains("backgroundImage: bg_on.png", lit);
            Assert.Contains("torch off", dark);
            Assert.Contains("LampButton: off_0.png", dark);
            Assert.Contains("backgroundImage: bg.png", dark);
            // With the torch off, another app can have the camera.
            Android.Hardware.Camera.Open().Release();
        }
    }
}
