/*
 * Switches Firebase push delivery on or off and records the choice in
 * NotificationPermissionPreference. Enable asks Firebase for the device's messaging token and
 * hands the outcome to OnFirebaseTokenCompleteListener; Disable deletes the token.
 */
using Android.Content;
using Firebase.Messaging;
using LanlaNex.Droid.Notifications.Listeners;
using LanlaNex.Settings;

namespace LanlaNex.Droid.Notifications
{
    public class FirebasePushNotifications
    {
        private readonly Context context;

        public FirebasePushNotifications(Context context)
        {
            this.context = context;
        }

        public void Enable()
        {
            NotificationPermissionPreference.Set(true);
            FirebaseMessaging.Instance.GetToken().AddOnCompleteListener(new OnFirebaseTokenCompleteListener());
        }

        public void Disable()
        {
            NotificationPermissionPreference.Set(false);
            FirebaseMessaging.Instance.DeleteToken();
        }
    }
}
