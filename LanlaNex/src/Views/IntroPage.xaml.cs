/*
 * Shows an intro carousel with a skip button and a done label, both of which turn off the intro
 * preference and push the index page. The constructor attaches the scroll and tap handlers after
 * InitializeComponent, which creates the named controls.
 */
using System;
using LanlaNex.AppPreferences;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IntroPage : ContentPage
    {
        /// <summary>
        /// Read once from the application resources; the value must be a boxed int for the cast to
        /// succeed.
        /// </summary>
        private readonly int carouselViewCount = (int)Application.Current.Resources["CarouselViewAmount"];

        public IntroPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            AdjustMargins();
            carouselView.Scrolled += CarouselView_Scrolled;

            TapGestureRecognizer skipTap = new TapGestureRecognizer();
            skipTap.Tapped += SkipButton_Tapped;
            skipButton.GestureRecognizers.Add(skipTap);

            TapGestureRecognizer doneTap = new TapGestureRecognizer();
            doneTap.Tapped += DoneLabel_Tapped;
            doneLabel.GestureRecognizers.Add(doneTap);
        }

        private void SkipButton_Tapped(object sender, EventArgs e)
        {
            GoToApp();
        }

        private void CarouselView_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            // With a count of 4, "Done" shows when item 3 is the last visible one and the centre
            // item is not 2; an empty string clears it otherwise.
            doneLabel.Text = e.LastVisibleItemIndex == carouselViewCount - 1 && e.CenterItemIndex != carouselViewCount - 2 ? "Done" : string.Empty;
        }

        private void DoneLabel_Tapped(object sender, EventArgs e)
        {
            GoToApp();
        }

        private void GoToApp()
        {
            // Cleared before navigating, so the intro is skipped on later launches.
            IntroPagePreference.SetShowIntroPage(false);
            Navigation.PushAsync(new IndexPage(redirectToLoginPage: true, setLanguageToDeviceLanguage: true));
        }

        private void AdjustMargins()
        {
            // On other platforms the margins stay as set in XAML.
            if (Device.RuntimePlatform == "Android")
            {
                logo.Margin = new Thickness(40, 30, 0, 20);
                skipButton.Margin = new Thickness(0, 40, 40, 0);
            }
            else if (Device.RuntimePlatform == "iOS")
            {
                logo.Margin = new Thickness(40, 70, 0, 0);
                skipButton.Margin = new Thickness(0, 80, 40, 0);
            }
        }
    }
}
