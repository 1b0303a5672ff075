using Android.Content;
using AndroidX.Activity.Result;
using LanlaNex.Droid.Notifications;
using LanlaNex.Settings;

namespace LanlaNex.Droid.Activities.Callbacks
{
    public class BaseActivityResultCallback : Java.Lang.Object, IActivityResultCallback
    {
        private readonly Context context;

        public BaseActivityResultCallback(Context context)
        {
            this.context = context;
        }

        /// <summary>
        /// result is the permission request's boolean answer; pushes stay on only if both the
        /// system grant and the in-app checkbox preference are true.
        /// </summary>
        public void OnActivityResult(Java.Lang.Object result)
        {
            var granted = (bool)result;
            if (granted && NotificationCheckBoxPreference.Get())
            {
                new FirebasePushNotifications(context).Enable();
            }
            else
            {
                new FirebasePushNotifications(context).Disable();
            }
        }
    }
}
