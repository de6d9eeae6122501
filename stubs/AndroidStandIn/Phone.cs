// Stand-in for the phone: it starts the app's launcher activity, answers its permission requests,
// runs its one main thread with the timers, takes typed touches and prints the screen as text.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Ads;
using Android.Hardware.Camera2;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace AndroidStandIn
{
    public class Phone : IDisposable
    {
        private readonly BlockingCollection<Action> mainQueue = new BlockingCollection<Action>();
        private readonly Thread mainThread;
        private readonly List<Timer> timers = new List<Timer>();
        private readonly Dictionary<View, ViewRenderer> renderers = new Dictionary<View, ViewRenderer>();
        private readonly TextWriter output;
        private readonly string[] deniedPermissions;
        private Dictionary<View, string> names = new Dictionary<View, string>();
        private bool torchOn;

        private Phone(TextWriter output, bool offline, string[] deniedPermissions)
        {
            this.output = output;
            Offline = offline;
            this.deniedPermissions = deniedPermissions;
            mainThread = new Thread(RunMainThread) { IsBackground = true };
            mainThread.Start();
        }

        public static Phone Current { get; private set; }
        public CameraManager Cameras { get; } = new CameraManager();
        public Activity Activity { get; private set; }
        public AlertDialog Dialog { get; set; }
        public InterstitialAd Interstitial { get; set; }
        public bool Finished { get; set; }
        public bool OnMainThread => Thread.CurrentThread == mainThread;
        internal bool Offline { get; }
        internal bool CameraOpen { get; set; }

        /// <summary>Starts the activity marked MainLauncher, as a phone does, and prints the first screen.</summary>
        public static Phone Start(IEnumerable<Assembly> app, TextWriter output, int sdk = 28, bool offline = false, params string[] deniedPermissions)
        {
            Build.VERSION.SdkInt = (BuildVersionCodes)sdk;
            var launcher = app.SelectMany(a => a.GetTypes()).First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var phone = Current = new Phone(output, offline, deniedPermissions);
            phone.Invoke(() =>
            {
                phone.Activity = (Activity)Activator.CreateInstance(launcher);
                phone.Activity.Create(null);
            });
            phone.Invoke(phone.PrintScreen);
            return phone;
        }

        /// <summary>One typed touch: tap NAME, slide NAME VALUE, back, press TEXT or wait MS.</summary>
        public void Run(string line)
        {
            var command = line.Split(' ')[0];
            var rest = line.Substring(command.Length).Trim();
            if (command == "wait" && int.TryParse(rest, out var milliseconds))
            {
                Thread.Sleep(milliseconds);
            }
            else
            {
                Invoke(() => Touch(command, rest));
            }
            Invoke(PrintScreen);
        }

        public View Find(string name) => names.FirstOrDefault(n => n.Value == name).Key;

        public ViewRenderer RendererOf(View view) => renderers[view];

        public void Post(Action action)
        {
            try
            {
                mainQueue.Add(action);
            }
            catch (InvalidOperationException)
            {
                // The phone is off: nothing runs any more.
            }
        }

        public void Dispose() => mainQueue.CompleteAdding();

        internal void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Post(() =>
            {
                if (callback())
                {
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                }
                else
                {
                    timers.Remove(timer);
                    timer.Dispose();
                }
            }));
            timers.Add(timer);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        internal void SetTorch(bool on)
        {
            if (on != torchOn)
            {
                torchOn = on;
                output.WriteLine(on ? "torch on" : "torch off");
            }
        }

        /// <summary>
        /// The request is answered at once without asking the user, granting all but the
        /// permissions denied at start, and the result still arrives later on the main thread.
        /// </summary>
        internal void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            output.WriteLine("asks for " + string.Join(", ", permissions) + " (request " + requestCode + ")");
            var results = permissions.Select(p => deniedPermissions.Contains(p) ? Permission.Denied : Permission.Granted).ToArray();
            Post(() => activity.OnRequestPermissionsResult(requestCode, permissions, results));
        }

        /// <summary>Gives each view of the page its renderer, as Android does, then shows the page.</summary>
        internal void Show(Page page)
        {
            names = page.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                .Where(f => typeof(View).IsAssignableFrom(f.FieldType))
                .ToDictionary(f => (View)f.GetValue(page), f => f.Name);
            foreach (var view in Views(page))
            {
                var rendererType = Registrar.Registered.GetHandlerType(view.GetType()) ?? typeof(DefaultRenderer);
                var renderer = (ViewRenderer)Activator.CreateInstance(rendererType, Activity);
                renderer.SetElement(view);
                renderers[view] = renderer;
            }
            ((IPageController)page).SendAppearing();
        }

        private static IEnumerable<View> Views(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                if (child is View view)
                {
                    yield return view;
                }
                foreach (var descendant in Views(child))
                {
                    yield return descendant;
                }
            }
        }

        private void RunMainThread()
        {
            foreach (var action in mainQueue.GetConsumingEnumerable())
            {
                if (mainQueue.IsAddingCompleted)
                {
                    break;
                }
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    // Unlike on Android, a crash does not end the process: the exception is
                    // printed, Finished is set, and later queued actions still run.
                    output.WriteLine("app crashed: " + e);
                    Finished = true;
                }
            }
        }

        private void Invoke(Action action)
        {
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try
                    {
                        action();
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
        }

        private void Touch(string command, string rest)
        {
            var words = rest.Split(' ');
            var view = Find(words[0]);
            if (command == "tap" && view is Image image)
            {
                foreach (var tap in image.GestureRecognizers.OfType<TapGestureRecognizer>())
                {
                    tap.SendTapped(image);
                }
            }
            else if (command == "tap" && view is Button button)
            {
                ((IButtonController)button).SendClicked();
            }
            else if (command == "slide" && view is Slider slider && words.Length == 2
                && double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
            {
                slider.Value = value;
            }
            else if (command == "back" && Interstitial != null)
            {
                var advert = Interstitial;
                Interstitial = null;
                advert.Close();
            }
            else if (command == "back")
            {
                Activity.OnBackPressed();
            }
            else if (command == "press" && Dialog != null && Dialog.Buttons.TryGetValue(rest, out var handler))
            {
                var dialog = Dialog;
                Dialog = null;
                handler(dialog, EventArgs.Empty);
            }
            else
            {
                output.WriteLine("not understood: " + (command + " " + rest).Trim());
            }
        }

        private void PrintScreen()
        {
            foreach (var view in renderers.Keys.Where(IsVisible))
            {
                var shown = Describe(view);
                if (shown != null)
                {
                    names.TryGetValue(view, out var name);
                    output.WriteLine("  " + view.GetType().Name + (name == null ? "" : " " + name) + ": " + shown);
                }
            }
            if (Dialog != null)
            {
                output.WriteLine("  dialog \"" + Dialog.Title + "\": " + Dialog.Message + " (icon " + Dialog.Icon + ") [" + string.Join("] [", Dialog.Buttons.Keys) + "]");
            }
            if (Interstitial != null)
            {
                output.WriteLine("  interstitial advert " + Interstitial.AdUnitId);
            }
            if (Finished)
            {
                output.WriteLine("  app finished");
            }
        }

        private static bool IsVisible(Element element)
        {
            return element == null || !(element is VisualElement visual) || (visual.IsVisible && IsVisible(element.Parent));
        }

        private string Describe(View view)
        {
            switch (view)
            {
                case Image image:
                    return ((FileImageSource)image.Source).File + (image.WidthRequest < 0 ? "" : " width " + image.WidthRequest);
                case Label label:
                    return label.Text;
                case Slider slider:
                    return slider.Value.ToString(CultureInfo.InvariantCulture);
                case Button button:
                    return ((FileImageSource)button.ImageSource).File + " " + button.BackgroundColor.ToHex();
                default:
                    var renderer = renderers[view];
                    if (renderer is DefaultRenderer)
                    {
                        return null;
                    }
                    return renderer.Control is AdView advert ? "banner " + advert.AdUnitId + (advert.IsLoaded ? " loaded" : " not loaded") : "empty";
            }
        }

        /// <summary>The renderer of a view that the app registers none for: an ImageView for an Image, a plain View otherwise.</summary>
        private class DefaultRenderer : ViewRenderer
        {
            public DefaultRenderer(Context context) : base(context)
            {
            }

            protected override void OnElementChanged(ElementChangedEventArgs<View> e)
            {
                SetNativeControl(e.NewElement is Image ? new Android.Widget.ImageView(Context) : new Android.Views.View(Context));
            }
        }
    }
}
