/*
 * Holds shadow radius, offsets and color for the platform effect that Forms resolves by the ID
 * MyFlashLightEffects.Shadow.
 */
using Xamarin.Forms;

namespace FlashLightApp.Effects
{
    public class ShadowEffect : RoutingEffect
    {
        public float Radius { get; set; }
        public float DistanceX { get; set; }
        public float DistanceY { get; set; }
        public Color Color { get; set; }

        public ShadowEffect() : base("MyFlashLightEffects.Shadow")
        {
        }
    }
}
