// Stand-in for the Android API: only the members that the app calls, working against the phone
// stand-in (Phone) instead of a device.
using System;
using System.Collections.Generic;
using AndroidStandIn;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string Internet = "android.permission.INTERNET";
            public const string Camera = "android.permission.CAMERA";
            public const string Flashlight = "android.permission.FLASHLIGHT";
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute
    {
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    public enum BuildVersionCodes
    {
        Honeycomb = 11,
        M = 23,
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// This is settable here so a test can pick the API level, while on Android the SDK
            /// level is read-only.
            /// </summary>
            public static BuildVersionCodes SdkInt { get; set; }
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }
}

namespace Android.Content
{
    public class Context
    {
        public const string CameraService = "camera";

        public object GetSystemService(string name)
        {
            // Only the camera service is known here, and any other name gives null, where Android
            // returns its other system services.
            return name == CameraService ? Phone.Current.Cameras : null;
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public static class Application
    {
        public static Context Context => Phone.Current.Activity;
    }

    public class Activity : Context
    {
        internal void Create(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public void RequestPermissions(string[] permissions, int requestCode)
        {
            Phone.Current.RequestPermissions(this, permissions, requestCode);
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        public virtual void OnBackPressed() => Finish();

        /// <summary>
        /// This only sets the phone's Finished flag, and unlike Android no onPause, onStop or
        /// onDestroy follows.
        /// </summary>
        public void Finish() => Phone.Current.Finished = true;
    }

    public class AlertDialog
    {
        public string Title { get; private set; }
        public string Message { get; private set; }
        public int Icon { get; private set; }
        public Dictionary<string, EventHandler> Buttons { get; } = new Dictionary<string, EventHandler>();

        public class Builder
        {
            public Builder(Context context)
            {
            }

            public AlertDialog Create() => new AlertDialog();
        }

        public void SetTitle(string title) => Title = title;
        public void SetMessage(string message) => Message = message;
        public void SetIcon(int iconId) => Icon = iconId;
        public void SetButton(string text, EventHandler handler) => Buttons[text] = handler;
        /// <summary>
        /// Buttons are keyed by their text, so SetButton and SetButton2 with equal text leave one
        /// button, while Android keeps the positive and negative buttons apart.
        /// </summary>
        public void SetButton2(string text, EventHandler handler) => Buttons[text] = handler;
        public void Show() => Phone.Current.Dialog = this;
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public byte R, G, B, A;

        public Color(int r, int g, int b, int a)
        {
            R = (byte)r; G = (byte)g; B = (byte)b; A = (byte)a;
        }
    }

    public class Paint
    {
        public float ShadowRadius { get; private set; }
        public float ShadowDx { get; private set; }
        public float ShadowDy { get; private set; }
        public Color ShadowColor { get; private set; }

        public void SetShadowLayer(float radius, float dx, float dy, Color shadowColor)
        {
            ShadowRadius = radius; ShadowDx = dx; ShadowDy = dy; ShadowColor = shadowColor;
        }
    }

    public class SurfaceTexture
    {
        public SurfaceTexture(int texName)
        {
        }
    }
}

namespace Android.Views
{
    public class View
    {
        public View(Context context) => Context = context;

        public Context Context { get; }
        public Graphics.Paint LayerPaint { get; private set; }

        public void SetLayerPaint(Graphics.Paint paint) => LayerPaint = paint;
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context)
        {
        }
    }
}

namespace Android.Widget
{
    public class ImageView : Views.View
    {
        public ImageView(Context context) : base(context)
        {
        }
    }
}

namespace Android.Hardware
{
    /// <summary>The old camera API: the preview lights the phone's torch as its parameters say.</summary>
    public class Camera
    {
        private Parameters parameters = new Parameters();

        public interface IPreviewCallback
        {
        }

        public class Parameters
        {
            public const string FlashModeOff = "off";
            public const string FlashModeTorch = "torch";

            public string FlashMode { get; set; } = FlashModeOff;
        }

        /// <summary>Only one client at a time may hold the camera, as on a phone.</summary>
        public static Camera Open()
        {
            if (Phone.Current.CameraOpen)
            {
                // Android reports this as a Java RuntimeException, but this stub throws
                // InvalidOperationException instead.
                throw new InvalidOperationException("Fail to connect to camera service");
            }
            Phone.Current.CameraOpen = true;
            return new Camera();
        }

        public void SetPreviewTexture(Graphics.SurfaceTexture texture)
        {
        }

        public Parameters GetParameters() => new Parameters { FlashMode = parameters.FlashMode };
        public void SetParameters(Parameters parameters) => this.parameters = parameters;
        public void StartPreview() => Phone.Current.SetTorch(parameters.FlashMode == Parameters.FlashModeTorch);
        public void StopPreview() => Phone.Current.SetTorch(false);

        public void SetPreviewCallback(IPreviewCallback callback)
        {
        }

        public void Unlock()
        {
        }

        public void Release() => Phone.Current.CameraOpen = false;
    }
}

namespace Android.Hardware.Camera2
{
    /// <summary>Two cameras: "0" has no flash, "1" has the phone's torch.</summary>
    public class CameraManager
    {
        public string[] GetCameraIdList() => new[] { "0", "1" };

        public CameraCharacteristics GetCameraCharacteristics(string cameraId) => new CameraCharacteristics(cameraId == "1");

        public void SetTorchMode(string cameraId, bool enabled)
        {
            if (cameraId != "1")
            {
                // Android rejects a camera without flash with IllegalArgumentException, but this
                // stub throws .NET's ArgumentException.
                throw new ArgumentException("Camera " + cameraId + " has no flash unit");
            }
            Phone.Current.SetTorch(enabled);
        }
    }

    public class CameraCharacteristics
    {
        public const string FlashInfoAvailable = "android.flash.info.available";

        private readonly bool flash;

        internal CameraCharacteristics(bool flash) => this.flash = flash;

        public object Get(string key) => key == FlashInfoAvailable ? (object)flash : null;
    }
}
