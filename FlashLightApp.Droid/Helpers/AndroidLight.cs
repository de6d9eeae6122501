/*
 * Switches the device flashlight on and off behind the shared light interface and is registered
 * with the Forms dependency service. Start and Stop set lightOn, pass it to ToggleCamera, and then
 * raise stateChanged so listeners can read the new state. On Android M and later the torch is set
 * through the camera service. On older versions a camera object is opened and kept in mCamera
 * while the light is on, then released when it goes off or, failing that, in the finalizer.
 */
using System;

[assembly: Xamarin.Forms.Dependency(typeof(FlashLightApp.Droid.Helpers.AndroidLight))]
namespace FlashLightApp.Droid.Helpers
{
    public class AndroidLight : Interfaces.ILightHelp
    {
        /// <summary>
        /// Used only on the pre-M path; it holds the open camera from switching the torch on until
        /// it is switched off.
        /// </summary>
        Android.Hardware.Camera mCamera;

        public EventHandler stateChanged { get; set; }


        public bool lightOn { get; set; }


        private void OnStateChanged()
        {
            // The sender is null and the args are empty, so handlers must read lightOn to learn
            // the state.
            stateChanged?.Invoke(null, new EventArgs());
        }

        public void Start()
        {
            lightOn = true;
            ToggleCamera(lightOn);
            OnStateChanged();
        }

        public void Stop()
        {
            lightOn = false;
            ToggleCamera(lightOn);
            OnStateChanged();
        }

        public void ToggleCamera(bool switchOn)
        {
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.M)
            {
                var context = Android.App.Application.Context;
                var cameraManager = (Android.Hardware.Camera2.CameraManager)context.GetSystemService(Android.Content.Context.CameraService);

                // Walks the camera ids in order and sets the torch on the first one that reports a
                // flash unit, then stops; if no camera has one, nothing happens.
                foreach (var cameraId in cameraManager.GetCameraIdList())
                {
                    var available = cameraManager.GetCameraCharacteristics(cameraId).Get(Android.Hardware.Camera2.CameraCharacteristics.FlashInfoAvailable);

                    // The characteristic comes back as a Java object, so it is compared by its
                    // text, ignoring case, against "True".
                    if (available != null && Boolean.TrueString.Equals(available.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        cameraManager.SetTorchMode(cameraId, switchOn);
                        return;
                    }
                }
            }
            else
            {
                // Older devices open the camera when the torch goes on and release it when it
                // goes off, so other apps can use it.
                if (mCamera == null)
                {
                    mCamera = Android.Hardware.Camera.Open();
                    if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Honeycomb)
                    {
                        mCamera.SetPreviewTexture(new Android.Graphics.SurfaceTexture(0));
                    }
                }
                Android.Hardware.Camera.Parameters parameters = mCamera.GetParameters();

                parameters.FlashMode = switchOn ? Android.Hardware.Camera.Parameters.FlashModeTorch : Android.Hardware.Camera.Parameters.FlashModeOff;
                mCamera.SetParameters(parameters);

                // Preview is started for both states. When switching off it is stopped right away,
                // and the camera is released and cleared so the next Start opens it again.
                mCamera.StartPreview();
                if (!switchOn)
                {
                    mCamera.StopPreview();
                    mCamera.Release();
                    mCamera = null;
                }
            }
        }

        ~AndroidLight()
        {
            // Releases a camera that is still held when the object is collected, for example after
            // Start with no matching Stop.
            if (mCamera != null)
            {
                mCamera.StopPreview();
                mCamera.SetPreviewCallback(null);
                mCamera.Unlock();
                mCamera.Release();
                mCamera = null;
            }
        }
    }
}
