using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xunit;

namespace FlashLightApp.Tests
{
    public class MainPageTests : PhoneTest
    {
        [Fact]
        public void BlinkModeTogglesTheTorchUntilTheNextLampTap()
        {
            Start();

            var blinkMode = Run("tap blinkButton", "slide SliderV 1");
            var blinking = Run("tap LampButton", "wait 1000");
            var stopped = Run("tap LampButton", "wait 300");
            var restarted = Run("slide SliderV 5", "tap LampButton", "tap LampButton", "tap LampButton", "wait 1250");
            var normalMode = Run("tap normalButton");

            Assert.Contains("Slider SliderV: 1", blinkMode);
            Assert.Contains("blinkButton: blink.png #FFF29F44", blinkMode);
            Assert.Contains("normalButton: normal.png #FFFFFFFF", blinkMode);
            Assert.Contains("RepeaterStatus: Lamp Was Launched", blinking);
            // With a period of one step, a tenth of a second by the label test, a second of
            // blinking must print at least two torch changes.
            Assert.True(Regex.Matches(blinking, "torch (on|off)").Count >= 2);
            Assert.Contains("RepeaterStatus: Lamp Was Stopped", stopped);
            Assert.Equal("torch off", Regex.Matches(blinking + stopped, "torch (on|off)").Last().Value);
            Assert.True(Regex.Matches(stopped, "torch (on|off)").Count <= 1);
            Assert.InRange(Regex.Matches(restarted, "torch (on|off)").Count, 1, 2);
            Assert.DoesNotContain("SliderV", normalMode);
        }

        [Fact]
        public void PeriodLabelReadsOneStepAsATenthOfASecondWithAComma()
        {
            Start();
            var label = (Label)Phone.Find("SliderValue");
            // fa-IR does not use a plain comma as its decimal separator, so the expected commas
            // show that the label's format does not follow the current culture.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("fa-IR");
            try
            {
                Run("slide SliderV 25");
                // 25 steps at a tenth of a second each give 2.5 seconds, written with a comma.
                Assert.Equal("2,5 Second", label.Text);
                Run("slide SliderV 5");
                Assert.Equal("0,5 Second", label.Text);
                Run("slide SliderV 100");
                // 100 steps give a whole 10, shown without a decimal part.
                Assert.Equal("10 Second", label.Text);
            }
            finally
            {
                // Resets the default culture so that later tests are not affected.
                CultureInfo.DefaultThreadCurrentCulture = null;
            }
        }

        [Fact]
        public void IconTapPicksTheLampStyleAndWidensThatIcon()
        {
            Start();

            var picked = Run("tap Icon2");
            var lit = Run("tap LampButton");

            // Tapping Icon2 picks lamp style 2: the tapped icon widens to 50 and the others stay
            // at 40.
            Assert.Contains("LampButton: off_2.png", picked);
            Assert.Contains("Icon0: icon_1.png width 40", picked);
            Assert.Contains("Icon1: icon_2.png width 40", picked);
            Assert.Contains("Icon2: icon_3.png width 50", picked);
            Assert.Contains("LampButton: on_2.png", lit);
        }

        [Fact]
        public void LampTapSavesTheSettingsThatTheNextStartShows()
        {
            Start();
            Run("tap Icon1", "tap blinkButton", "slide SliderV 5", "tap LampButton", "tap LampButton");
            // Ends the first phone's main thread before a second phone starts from the saved
            // settings.
            Phone.Dispose();

            var restarted = Start();

            Assert.True(File.Exists(Path.Combine(Environment.GetEnvironmentVariable("XDG_CONFIG_HOME"), "FlashLight.db")));
            Assert.Contains("LampButton: off_1.png", restarted);
            Assert.Contains("blinkButton: blink.png #FFF29F44", restarted);
            Assert.Contains("SliderValue: 0,5 Second", restarted);
        }
    }
}
