/*
 * Hosts the Xamarin.Forms app as the launcher activity and turns opened links into in-app
 * navigation. OnCreate loads App, may prompt for notification permission, then handles the launch
 * intent. OnNewIntent handles links that arrive while the single-top activity is already running.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using AndroidX.Core.App;
using System.Linq;
using LanlaNex.Settings;
using Xamarin.Forms;
using static LanlaNex.Droid.Extensions.StringExtensions;

namespace LanlaNex.Droid.Activities
{
    [Activity(Label = "Alsatra",
                Theme = "@style/MainTheme",
                MainLauncher = true,
                LaunchMode = LaunchMode.SingleTop,
                ScreenOrientation = ScreenOrientation.Portrait,
                ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize)]
    [IntentFilter(new[] { Intent.ActionView },
                  DataScheme = "alsatra-app",
                  DataHost = "customer",
                  AutoVerify = true,
                  Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable })]
    [IntentFilter(new[] { Intent.ActionView },
                  DataScheme = "https",
                  DataHosts = new[] { "sample-shop.example", "*.sample-shop.example" },
                  DataPathPrefix = "/app",
                  AutoVerify = true,
                  Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable })]
    public class MainActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            LoadApplication(new App());

            // The prompt repeats on each launch until the stored preference holds true.
            if (!NotificationPermissionPreference.Get())
            {
                AskNotificationPermission();
                // Stores the current system setting right after asking, so later launches prompt
                // again while notifications stay off.
                NotificationPermissionPreference.Set(NotificationManagerCompat.From(this).AreNotificationsEnabled());
            }

            HandleDeepLink(Intent);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);

            // Replacing Intent keeps later reads of the Intent property on the newest link instead
            // of the one that started the activity.
            Intent = intent;
            HandleDeepLink(intent);
        }

        private void HandleDeepLink(Intent intent)
        {
            var data = intent.Data;

            if (data == null) return;

            // The first segment only has to contain "app", not equal it.
            if (data.PathSegments.Count() > 0 && data.PathSegments.First().Contains("app"))
            {
                string path = data.Path.RemoveFirstOccurence("app/");
                string url = $"https://{data.Host}{path}?app=true";

                MessagingCenter.Send<App, string>((App)Xamarin.Forms.Application.Current, "DeepLink", url);
            }
        }
    }
}
