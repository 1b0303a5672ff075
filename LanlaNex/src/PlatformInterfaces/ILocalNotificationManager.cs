using System;
namespace LanlaNex.PlatformInterfaces
{
    /// <summary>
    /// Controls local notifications on the mobile device.
    /// Sends new notifcations and initializes the app when it is loaded on a device.
    /// </summary>
    public interface ILocalNotificationManager
    {
        /// <summary>
        /// Event to be handled whenever the app is granted permission
        /// to send local notifications by the user,
        /// </summary>
        event EventHandler LocalNotificationPermissionGranted;

        void Initialize();
        /// <summary>
        /// notifyTime is optional and defaults to null.
        /// </summary>
        void SendLocalNotification(string title, string message, DateTime? notifyTime = null);
        /// <summary>
        /// Lets callers check permission before sending. OpenAppSettings lets the user grant
        /// permission when this returns false.
        /// </summary>
        bool AreNotificationsEnabled();
        void OpenAppSettings();
    }
}
