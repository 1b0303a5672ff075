/*
 * Lets shared Forms code switch push notifications through the dependency service. Turning them on
 * or off builds a FirebasePushNotifications on the application context and calls Enable or
 * Disable. The enabled state is read from NotificationPermissionPreference, not asked of the
 * phone.
 */
using LanlaNex.Droid.Notifications;
using LanlaNex.PlatformInterfaces;
using LanlaNex.Settings;

[assembly: Xamarin.Forms.Dependency(typeof(LanlaNex.Droid.Interfaces.NotificationToggle))]

namespace LanlaNex.Droid.Interfaces
{
    /// <summary>
    /// Switches push notifications; the stored permission preference is the current state.
    /// </summary>
    public class NotificationToggle : INotificationToggle
    {
        public void TurnOnNotifications()
        {
            new FirebasePushNotifications(Android.App.Application.Context).Enable();
        }

        public void TurnOffNotifications()
        {
            new FirebasePushNotifications(Android.App.Application.Context).Disable();
        }

        public bool AreNotificationsEnabled()
        {
            return NotificationPermissionPreference.Get();
        }
    }
}
