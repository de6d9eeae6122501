/*
 * Reads the shared ShadowEffect attached to a Forms element and, on Android, draws the native
 * image view through a paint that carries a shadow layer. It is registered as "Shadow" in the
 * "MyFlashLightEffects" group, so the shared effect resolves to it.
 */
using System;
using System.Linq;
using Android.Graphics;
using Android.Widget;
using FlashLightApp.Droid.Effects;
using FlashLightApp.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ResolutionGroupName("MyFlashLightEffects")]
[assembly: ExportEffect(typeof(ImageShadowEffect), "Shadow")]
namespace FlashLightApp.Droid.Effects
{
    public class ImageShadowEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            try
            {
                var control = Control as ImageView;
                // Only the first ShadowEffect on the element is used; if none is attached, the
                // view is left as it is.
                var effect = (ShadowEffect)Element.Effects.FirstOrDefault(e => e is ShadowEffect);

                if (effect != null)
                {
                    float radius = effect.Radius;
                    float distanceX = effect.DistanceX;
                    float distanceY = effect.DistanceY;
                    Android.Graphics.Color color = effect.Color.ToAndroid();
                    Paint paint = new Paint();
                    paint.SetShadowLayer(radius, distanceX, distanceY, color);
                    // If the control is not an ImageView, control is null and this call throws;
                    // the catch below logs the message instead of failing the attach.
                    control.SetLayerPaint(paint);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Cannot set property on attached control. Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Nothing is undone on detach, so the layer paint stays on the view.
        /// </summary>
        protected override void OnDetached()
        {
        }
    }

}
