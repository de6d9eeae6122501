/*
 * Builds the Forms application whose start page is a new MainPage.
 */
using Xamarin.Forms;

namespace FlashLightApp
{
    public class App : Application
    {
        public App()
        {
            MainPage = new MainPage();
        }
    }
}
