/*
 * Drives a flashlight page: a tap turns the light on or off through a platform ILightHelp service
 * fetched from DependencyService, or, in blink mode, starts a Device timer whose Start ticks flip
 * the light on and off. The service's stateChanged callback reports the real lamp state, refreshes
 * the images and clears stateWaiting, so no new toggle is sent while one is pending. Mode, icon
 * and interval are loaded from SQLite row 1 when the page appears and saved after each tap.
 */
using FlashLightApp.Helpers;
using FlashLightApp.Interfaces;
using System;
using System.Linq;
using Xamarin.Forms;

namespace FlashLightApp
{
    public partial class MainPage : ContentPage
    {
        #region FIELDS
        private int iconNumber;
        private bool lighton;
        private bool Repeater;
        private bool starting;
        private bool stateWaiting;
        private int blinkCycle;
        private ILightHelp lighter;
        private double repeatVal = 50;
        private SQLiteManager sqlManager = new SQLiteManager();
        /// <summary>
        /// Default values, used until a stored row with Id 1 is found in OnAppearing.
        /// </summary>
        private Setting setting = new Setting() { Id = 1, Repeater = false, repeatVal = 50, selectedTool = 0 };
        #endregion

        #region CONSTRUCTOR
        public MainPage()
        {
            InitializeComponent();
        }
        #endregion

        #region ON APPEARING
        protected override void OnAppearing()
        {
            var savedSetting = sqlManager.Get(1); //Get Setting from Database
            if (savedSetting != null)
            {
                if (setting != null)
                {
                    GC.SuppressFinalize(setting);
                }
                setting = savedSetting;
                //...Setting Data
                Repeater = setting.Repeater;
                iconNumber = setting.selectedTool;
                repeatVal = setting.repeatVal;
            }
            //... Settings
            ChangeLampButton();
            setSettings();
        }
        #endregion


        #region On/Off FlashLight
        /// <summary>
        /// The service is resolved and subscribed to on the first tap only, so the handler is
        /// attached once.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            if (lighter == null)
            {
                lighter = DependencyService.Get<ILightHelp>();
                lighter.stateChanged += stateChanged;
            }

            if (lighter != null)
            {
                // Three branches: light off and not blinking starts it, light on and not blinking
                // stops it, and blinking stops the blink.
                if (!lighton && !starting)
                {
                    // lamp is off, turn it on
                    starting = Repeater;

                    if (starting)
                    {
                        // Blink mode: the timer fires Start every repeatVal * 100 ms and keeps
                        // running while its cycle is the latest and Start returns true. A slider
                        // value of 50 gives a 5000 ms period.
                        var cycle = ++blinkCycle;
                        Xamarin.Forms.Device.StartTimer(TimeSpan.FromMilliseconds(repeatVal * 100), () => cycle == blinkCycle && Start()); //Start Counting for new cycle
                    }
                    else
                    {
                        // Cleared by stateChanged once the service confirms the new state.
                        stateWaiting = true;
                        lighter.Start(); //Just Start
                    }
                }
                else if (!starting)
                {
                    stateWaiting = true;
                    lighter.Stop(); //Stop Light 
                }
                else
                {
                    // blinking, stop it.
                    starting = false;
                    // Cleared here so the next timer tick is not skipped; that tick sees starting
                    // false, returns false and ends the timer.
                    stateWaiting = false;
                    lighter.Stop();
                }
            }
            // Since starting is true only when this tap launched blinking, a plain on tap also
            // shows the stopped text.
            RepeaterStatus.Text = starting ? "Lamp Was Launched" : "Lamp Was Stopped"; //Changing, First Label
            // Mode, icon and interval are written to the database on every tap.
            UpdateSetting();
        }
        #endregion




        #region Icons And Settings
        /// <summary>
        /// The icon choice is stored only when the next tap calls UpdateSetting.
        /// </summary>
        private void Icon0_Tapped(object sender, EventArgs e)
        {
            iconNumber = 0;
            ChangeLampButton();
            setSettings();
        }
        private void Icon1_Tapped(object sender, EventArgs e)
        {
            iconNumber = 1;
            ChangeLampButton();
            setSettings();
        }
        private void Icon2_Tapped(object sender, EventArgs e)
        {
            iconNumber = 2;
            ChangeLampButton();
            setSettings();
        }

        private void SliderV_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            var slider = (Slider)sender;
            var newStep = e.NewValue;
            if (newStep < 1.0) { slider.Value = 1; newStep = 1; }
            // The value counts tenths of a second: 25 gives 2.5, shown as "2,5 Second"; 5 gives
            // ".5" from "#.##", which becomes ",5" and then "0,5 Second" below.
            SliderValue.Text = string.Format("{0} Second", ((newStep * 100) / 1000).ToString("#.##", System.Globalization.CultureInfo.InvariantCulture)).Replace(".", ",");
            if (SliderValue.Text.Substring(0, 1) == ",")
            {
                SliderValue.Text = "0" + SliderValue.Text;
            }

            // The timer period is fixed when blinking starts, so a new value applies only to the
            // next blink.
            repeatVal = newStep;
        }
        private void blinkButton_Clicked(object sender, EventArgs e)
        {
            Repeater = true;
            setSettings();
        }

        /// <summary>
        /// If blinking, the next tick sees Repeater false, sets starting false and stops the timer,
        /// leaving the light as it was.
        /// </summary>
        private void normalButton_Clicked(object sender, EventArgs e)
        {
            Repeater = false;
            setSettings();
        }
        void ChangeLampButton()
        {
            // For example, light on with icon 2 gives "on_2.png"; light off gives "bg.png" behind
            // it.
            LampButton.Source = (lighton ? "on" : "off") + "_" + iconNumber + ".png";
            backgroundImage.Source = "bg" + (lighton ? "_on" : "") + ".png";
        }
        void setSettings()
        {
            Icon0.WidthRequest = iconNumber == 0 ? 50 : 40;
            Icon1.WidthRequest = iconNumber == 1 ? 50 : 40;
            Icon2.WidthRequest = iconNumber == 2 ? 50 : 40;

            SliderV.Value = repeatVal;
            normalButton.BackgroundColor = Repeater ? Color.White : Color.FromRgb(242, 159, 68);
            blinkButton.BackgroundColor = Repeater ? Color.FromRgb(242, 159, 68) : Color.White;

            sliderContainer.IsVisible = Repeater;
        }
        #endregion

        #region Helper
        /// <summary>
        /// Takes the lamp state from the service rather than flipping lighton locally.
        /// </summary>
        public void stateChanged(object sender, EventArgs e)
        {
            lighton = lighter.lightOn;
            ChangeLampButton();
            stateWaiting = false;
        }

        /// <summary>
        /// The return value tells Device.StartTimer whether to keep ticking.
        /// </summary>
        public bool Start()
        {
            // A toggle is still pending, so this tick is skipped while the timer keeps going.
            if (stateWaiting)
            {
                // Light waiting state, do nothing.
                return true;
            }
            try
            {
                //Change Light Statement and Waiting
                if (Repeater && starting)
                {
                    stateWaiting = true;
                    if (lighton)
                    {
                        lighter.Stop();
                    }
                    else
                    {
                        lighter.Start();
                    }
                }
                else
                {
                    starting = false;
                    return false;
                }
            }
            catch { stateWaiting = false; }
            return true;
        }
        /// <summary>
        /// Copies the current fields into setting and inserts row 1 if absent, otherwise updates
        /// it; any exception is caught so the tap handler goes on.
        /// </summary>
        void UpdateSetting() {
            try
            {
                if (setting != null)
                {
                    setting.Repeater = Repeater;
                    setting.selectedTool = iconNumber;
                    setting.repeatVal = repeatVal;
                    if (sqlManager.Get(1) == null)
                    {
                        sqlManager.Insert(setting);
                    }
                    else
                    {
                        sqlManager.Update(setting);
                    }
                }
            }
            catch { }
        }
        #endregion
    }
}
