/*
 * Xamarin.Forms view that carries an ad unit id in a bindable property, so bindings and styles can
 * set it.
 */
using Xamarin.Forms;

namespace FlashLightApp.Renderers
{
    public class AdMobView : View
    {
        public AdMobView()
        {
        }

        /// <summary>
        /// The binding is TwoWay by default, so a bound source also receives values set on the
        /// view.
        /// </summary>
        public static readonly BindableProperty AdUnitIdProperty =
            BindableProperty.Create(propertyName: "AdUnitId",
                returnType: typeof(string),
                declaringType: typeof(AdMobView),
                defaultValue: "ca-app-pub-0000000000000000/0000000000",
                defaultBindingMode: BindingMode.TwoWay);

        public string AdUnitId
        {
            get { return (string)GetValue(AdUnitIdProperty); }
            set { SetValue(AdUnitIdProperty, value); }
        }
    }
}
