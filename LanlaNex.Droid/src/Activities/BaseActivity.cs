using Android.OS;
using AndroidX.Activity.Result;
using AndroidX.Activity.Result.Contract;
using LanlaNex.Droid.Activities.Callbacks;
using LanlaNex.Droid.Interfaces;
using Xamarin.Forms.Platform.Android;

namespace LanlaNex.Droid.Activities
{
    /// <summary>
    /// Base of the app's activities: starts Essentials and Forms, and registers the notification
    /// permission request, whose answer goes to BaseActivityResultCallback.
    /// </summary>
    public class BaseActivity : FormsAppCompatActivity
    {
        private ActivityResultLauncher notificationPermissionLauncher;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Forms.Init(this, savedInstanceState);

            StatusBar.Activity = this;

            // Registered while the activity is created, as the result API requires.
            notificationPermissionLauncher = RegisterForActivityResult(new ActivityResultContracts.RequestPermission(), new BaseActivityResultCallback(this));
        }

        protected void AskNotificationPermission()
        {
            notificationPermissionLauncher.Launch(new Java.Lang.String(Android.Manifest.Permission.PostNotifications));
        }
    }
}
