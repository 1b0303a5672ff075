/*
 * Backs a banner asking the user to enable notifications. The action button records the
 * local-notification flag as true and opens the app settings through a platform service. The close
 * button records false and hides the banner.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LanlaNex.Settings;
using Xamarin.Essentials;
using LanlaNex.PlatformInterfaces;

namespace LanlaNex.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TurnOnNotificationsBar : ContentView
    {
        public TurnOnNotificationsBar()
        {
            InitializeComponent();

            // The handlers are attached after InitializeComponent because the named XAML elements
            // exist only once it has run.
            turnOnNotificationsButton.Clicked += TurnOnNotificationsButton_Clicked;
            closeTurnOnNotificationsBanner.Clicked += CloseTurnOnNotificationsBanner_Clicked;
        }

        private void TurnOnNotificationsButton_Clicked(object sender, EventArgs e)
        {
            LocalNotificationPermissionPreference.Set(true);
            // The service is looked up from DependencyService on each click, so a platform
            // implementation of ILocalNotificationManager must be registered.
            DependencyService.Get<ILocalNotificationManager>().OpenAppSettings();
        }

        private void CloseTurnOnNotificationsBanner_Clicked(object sender, EventArgs e)
        {
            LocalNotificationPermissionPreference.Set(false);
            this.turnOnNotificationsParent.IsVisible = false;
        }
    }
}
