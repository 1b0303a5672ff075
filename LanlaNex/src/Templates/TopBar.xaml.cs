/*
 * A top bar control with a back button that steps back in the page's embedded web view, and a
 * notifications toggle drawn as two SVG images of which one is shown at a time. Which image is
 * visible serves as the current notification state. Tapping either image flips that state,
 * switches notifications through the platform service, saves the choice and shows an alert. The
 * constructor loads the images, wires the taps, then matches the images to the platform's current
 * setting.
 */
using FFImageLoading.Svg.Forms;
using Plugin.HybridWebView.Shared;
using System;
using LanlaNex.PlatformInterfaces;
using LanlaNex.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaNex.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TopBar : ContentView
    {
        const string arrowBackFileName = "LanlaNex.Resources.TopBar.arrow_back.svg";
        const string notificationsOnFileName = "LanlaNex.Resources.SettingsBar.notifications_on.svg";
        const string notificationsOffFileName = "LanlaNex.Resources.SettingsBar.notifications_off.svg";


        public TopBar()
        {
            InitializeComponent();

            InitializeNotificationImages();
            backImage.Source = SvgImageSource.FromResource(arrowBackFileName);

            TapGestureRecognizer backButtonTapGestureRecognizer = new TapGestureRecognizer();
            backButtonTapGestureRecognizer.Tapped += BackButton_Tapped;
            backButton.GestureRecognizers.Add(backButtonTapGestureRecognizer);

            TapGestureRecognizer notificationsImageTapGestureRecognizer = new TapGestureRecognizer();
            notificationsImageTapGestureRecognizer.Tapped += NotificationsImage_Tapped;
            notificationsOnImage.GestureRecognizers.Add(notificationsImageTapGestureRecognizer);
            // Both images share one recognizer, and the handler reads the state from visibility
            // rather than from the sender.
            notificationsOffImage.GestureRecognizers.Add(notificationsImageTapGestureRecognizer);

            // If resolving or querying the service fails, the exception is swallowed and the
            // images keep their existing visibility.
            try
            {
                SetNotificationsImage(DependencyService.Get<INotificationToggle>().AreNotificationsEnabled());
            }
            catch
            { }
        }

        void BackButton_Tapped(object sender, EventArgs e)
        {
            // Requires the parent to contain a StackLayout with this name whose first child is the
            // web view. The hybrid control is checked before the Forms WebView, and any other
            // child type does nothing.
            var webview = (Parent.FindByName("webViewParentStackLayout") as StackLayout).Children[0];

            var hybridWebView = webview as HybridWebViewControl;
            if (hybridWebView != null)
            {
                if (hybridWebView.CanGoBack)
                {
                    hybridWebView.GoBack();
                }
                return;
            }

            var uiWebView = webview as WebView;
            if (uiWebView != null)
            {
                if (uiWebView.CanGoBack)
                {
                    uiWebView.GoBack();
                }

                return;
            }
        }

        void NotificationsImage_Tapped(object sender, EventArgs e)
        {
            // For example, if the on image is showing, isEnabled is true, so both the image and
            // the service are set to off and the alert says "disabled".
            bool isEnabled = notificationsOnImage.IsVisible;

            SetNotificationsImage(!isEnabled);
            SetNotificationsStatus(!isEnabled);

            DependencyService.Register<IAlertMessage>();
            DependencyService.Get<IAlertMessage>().Show("Notifications are now " + (!isEnabled ? "enabled" : "disabled") + ".");
        }

        void SetNotificationsImage(bool enable)
        {
            notificationsOnImage.IsVisible = enable;
            notificationsOffImage.IsVisible = !enable;
        }

        void InitializeNotificationImages()
        {
            notificationsOnImage.Source = SvgImageSource.FromResource(notificationsOnFileName);
            notificationsOffImage.Source = SvgImageSource.FromResource(notificationsOffFileName);

        }
        /// <summary>
        /// Each branch registers the service before resolving it, then saves the same value in
        /// NotificationCheckBoxPreference so the stored setting matches the platform call.
        /// </summary>
        void SetNotificationsStatus(bool enable)
        {
            if (enable)
            {
                DependencyService.Register<INotificationToggle>();
                DependencyService.Get<INotificationToggle>().TurnOnNotifications();
                NotificationCheckBoxPreference.Set(true);
            }
            else
            {
                DependencyService.Register<INotificationToggle>();
                DependencyService.Get<INotificationToggle>().TurnOffNotifications();
                NotificationCheckBoxPreference.Set(false);
            }
        }

        public void ToggleBackButton(bool toggle)
        {
            backButton.IsVisible = toggle;
        }
    }
}
