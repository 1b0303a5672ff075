/*
 * Picks the first screen at startup: a stored preference decides whether the intro page or the
 * index page opens inside a navigation stack.
 */
using LanlaNex.AppPreferences;
using LanlaNex.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaNex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Xamarin.Forms.Application
    {
        public App()
        {
            InitializeComponent();

            // Wrapping either start page in a NavigationPage lets it push further pages.
            if (IntroPagePreference.ShouldShowIntroPage())
            {
                MainPage = new NavigationPage(new IntroPage());
            }
            else
            {
                MainPage = new NavigationPage(new IndexPage(false, false));
            }
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
