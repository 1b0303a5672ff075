// Stand-in for Mono.Android (no Android workload here): the members the app calls, backed by Phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string Camera = "android.permission.CAMERA";
            public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android.OS
{
    public enum BuildVersionCodes { O = 26, S = 31, Tiramisu = 33 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Fixed at API 33 in this stub, while Android reports the device's own API level, so
            /// any version check in the app always takes its Tiramisu-and-later branch here.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }

    public class Bundle
    {
        internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public string GetString(string key) => Values.TryGetValue(key, out var value) ? value : null;
    }
}

namespace Android.Net
{
    public class Uri
    {
        private readonly System.Uri uri;

        private Uri(string text)
        {
            System.Uri.TryCreate(text, UriKind.Absolute, out uri);
            var port = Regex.Match(text, @"^[^:/?#]+://[^/?#]*:(\d+)(?=[/?#]|$)");
            Port = port.Success ? int.Parse(port.Groups[1].Value) : -1;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public string Scheme => uri?.Scheme;
        public string Host => string.IsNullOrEmpty(uri?.Host) ? null : uri.Host;
        /// <summary>The port written in the URI, or -1.</summary>
        public int Port { get; }
        public string Path => uri?.AbsolutePath;
        public IList<string> PathSegments => (Path ?? "").Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

        public override string ToString() => uri?.OriginalString ?? "";
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode { Multiple, SingleTop }
    public enum ScreenOrientation { Unspecified, Portrait }

    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenLayout = 0x100, UiMode = 0x200, ScreenSize = 0x400, SmallestScreenSize = 0x800 }
}

namespace Android.Content.Res
{
    public class Resources
    {
        private const int StatusBarHeight = 1;

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics { Density = 2.625f };

        /// <summary>
        /// Only "status_bar_height" resolves, to 1, and every other name gives 0; Android looks up
        /// any resource name and package.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage) => name == "status_bar_height" ? StatusBarHeight : 0;

        /// <summary>
        /// Gives a fixed 63 pixels for the status bar and 0 for any other id, whereas Android
        /// throws Resources.NotFoundException for an id that does not exist.
        /// </summary>
        public int GetDimensionPixelSize(int id) => id == StatusBarHeight ? 63 : 0;
    }

    public class DisplayMetrics
    {
        public float Density { get; set; }
    }
}

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags { NewTask = 0x10000000 }

    public interface IDialogInterface { }

    public interface IDialogInterfaceOnClickListener
    {
        void OnClick(IDialogInterface dialog, int which);
    }

    public class Context : Java.Lang.Object
    {
        public Resources Resources { get; } = new Resources();

        public void StartActivity(Intent intent) => Phone.StartActivity(intent);

        /// <summary>
        /// Only the notification service exists in this stub; any other name gives null, while
        /// Android hands back its many other system services.
        /// </summary>
        public Java.Lang.Object GetSystemService(string name) => name == App.Application.NotificationService ? new App.NotificationManager() : null;
    }

    public class Intent
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

        /// <summary>
        /// Sets the action to MAIN, unlike Android, whose explicit-component constructor leaves the
        /// action null; Phone.Launch relies on this to mark the launcher intent.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            Action = ActionMain;
            Component = type;
        }

        public Intent(string action, Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public string Action { get; }
        public Net.Uri Data { get; }
        /// <summary>The activity class the intent names, or null to resolve it by intent filters.</summary>
        public Type Component { get; }
        public Bundle Extras { get; private set; }

        public Intent PutExtra(string name, string value)
        {
            (Extras = Extras ?? new Bundle()).Values[name] = value;
            return this;
        }

        /// <summary>The phone starts every activity the same way, so flags change nothing.</summary>
        public Intent AddFlags(ActivityFlags flags) => this;
    }
}

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View(Context context) { }

        public int Id { get; set; }
    }
}

namespace Android.Webkit
{
    public class WebSettings
    {
        public bool MediaPlaybackRequiresUserGesture { get; set; } = true;
        public bool JavaScriptEnabled { get; set; }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual void OnPermissionRequest(PermissionRequest request) => request.Deny();
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageFinished(WebView view, string url) { }
    }

    /// <summary>A page's request for the camera; the answer goes to the phone's log.</summary>
    public class PermissionRequest : Java.Lang.Object
    {
        public const string ResourceVideoCapture = "android.webkit.resource.VIDEO_CAPTURE";

        public PermissionRequest(Net.Uri origin)
        {
            Origin = origin;
        }

        public Net.Uri Origin { get; }

        public string[] GetResources() => new[] { ResourceVideoCapture };

        public void Grant(string[] resources) => Phone.Log.Add($"camera for {Origin}: granted");

        public void Deny() => Phone.Log.Add($"camera for {Origin}: denied");
    }

    /// <summary>Loads on the main thread; a scanner page asks for the camera, then the page finishes.</summary>
    public class WebView : View
    {
        private WebChromeClient chromeClient = new WebChromeClient();
        private WebViewClient client = new WebViewClient();

        public WebView(Context context) : base(context) { }

        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }

        public void SetWebChromeClient(WebChromeClient client) => chromeClient = client;

        public void SetWebViewClient(WebViewClient client) => this.client = client;

        public void LoadUrl(string url) => Phone.Post(() =>
        {
            Url = url;
            var page = Net.Uri.Parse(url);
            if (page.Host != null && url.Contains("scanner"))
                chromeClient.OnPermissionRequest(new PermissionRequest(Net.Uri.Parse($"{page.Scheme}://{page.Host}{(page.Port == -1 ? "" : ":" + page.Port)}/")));
            client.OnPageFinished(this, url);
        });
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short, Long }

    public class Toast
    {
        private readonly string text;

        private Toast(string text)
        {
            this.text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        /// <summary>
        /// Only appends the text to Phone.Log; the context and duration given to MakeText are
        /// ignored, while Android draws the toast on screen for that length.
        /// </summary>
        public void Show() => Phone.Log.Add("toast: " + text);
    }
}

namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object { }

    public static class BitmapFactory
    {
        /// <summary>
        /// Always gives an empty Bitmap, whatever the id; Android returns null when the resource
        /// cannot be decoded.
        /// </summary>
        public static Bitmap DecodeResource(Resources res, int id) => new Bitmap();
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class IntentFilterAttribute : Attribute
    {
        private readonly string[] actions;

        public IntentFilterAttribute(string[] actions)
        {
            this.actions = actions;
        }

        public string DataScheme { get; set; }
        public string DataHost { get; set; }
        public string[] DataHosts { get; set; }
        public string DataPathPrefix { get; set; }
        public bool AutoVerify { get; set; }
        public string[] Categories { get; set; }

        /// <summary>
        /// Categories and AutoVerify are not checked here, while Android also requires every
        /// category of an implicit activity intent, DEFAULT among them, to be listed in the filter.
        /// </summary>
        internal bool Matches(Intent intent)
        {
            var data = intent.Data;
            var hosts = DataHosts ?? new[] { DataHost };
            return actions.Contains(intent.Action) && data?.Scheme == DataScheme
                && hosts.Any(h => h == data.Host || h.StartsWith("*.") && (data.Host ?? "").EndsWith(h.Substring(1)))
                && (data.Path ?? "").StartsWith(DataPathPrefix ?? "");
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
        public string Name { get; set; }
    }

    public class Application : Content.Context
    {
        public const string NotificationService = "notification";

        public static Content.Context Context { get; } = new Application();
    }

    public class Service : Content.Context { }

    public class Activity : Content.Context
    {
        private readonly Dictionary<int, View> views = new Dictionary<int, View>();

        public Intent Intent { get; set; }
        /// <summary>The views the content layout holds, for the phone's screen.</summary>
        public IEnumerable<View> Views => views.Values;

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        protected virtual void OnNewIntent(Intent intent) { }

        internal void Create() => OnCreate(null);

        internal void NewIntent(Intent intent) => OnNewIntent(intent);

        public virtual void OnBackPressed() => Finish();

        public void Finish() => Phone.Activities.Remove(this);

        /// <summary>
        /// Always queued until Phone.Drain runs, whereas Android runs the action at once when
        /// called on the UI thread.
        /// </summary>
        public void RunOnUiThread(Action action) => Phone.Post(action);

        /// <summary>Inflates Resources/layout/NAME.xml of the app, NAME being the Resource.Layout field of that id.</summary>
        public void SetContentView(int layoutResId)
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            var layout = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "layout", ResourceField("Layout", f => (int)f.GetValue(null) == layoutResId).Name + ".xml"));
            views.Clear();
            foreach (var element in layout.Descendants().Where(e => e.Attribute(android + "id") != null))
            {
                var name = element.Attribute(android + "id").Value.Split('/').Last();
                var id = (int)ResourceField("Id", f => f.Name == name).GetValue(null);
                views[id] = element.Name.LocalName == "WebView" ? new Webkit.WebView(this) { Id = id } : new View(this) { Id = id };
            }
        }

        public T FindViewById<T>(int id) where T : View => views.TryGetValue(id, out var view) ? (T)view : null;

        private FieldInfo ResourceField(string kind, Func<FieldInfo, bool> match) =>
            GetType().Assembly.GetTypes().Where(t => t.DeclaringType?.Name == "Resource" && t.Name == kind).SelectMany(t => t.GetFields()).First(match);
    }

    public class AlertDialog : Java.Lang.Object, IDialogInterface
    {
        public string Title { get; private set; }
        public string Message { get; private set; }
        public Dictionary<string, Action> Buttons { get; } = new Dictionary<string, Action>();

        public class Builder
        {
            private readonly AlertDialog dialog = new AlertDialog();

            public Builder(Content.Context context) { }

            public Builder SetTitle(string title)
            {
                dialog.Title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                dialog.Message = message;
                return this;
            }

            public Builder SetNeutralButton(string text, IDialogInterfaceOnClickListener listener)
            {
                dialog.Buttons[text] = () => listener.OnClick(dialog, -3);
                return this;
            }

            public AlertDialog Show()
            {
                Phone.Dialog = dialog;
                return dialog;
            }
        }
    }

    public enum NotificationImportance { Default = 3 }

    [Flags]
    public enum NotificationDefaults { Sound = 1, Vibrate = 2 }

    [Flags]
    public enum PendingIntentFlags { UpdateCurrent = 0x8000000, Mutable = 0x2000000 }

    public class PendingIntent : Java.Lang.Object
    {
        public static PendingIntent GetActivity(Content.Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent();
    }

    public class Notification : Java.Lang.Object
    {
        public string Title { get; set; }
        public string Text { get; set; }
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, Java.Lang.ICharSequence name, NotificationImportance importance) { }

        public string Description { get; set; }
    }

    /// <summary>Notifications show while the app holds POST_NOTIFICATIONS.</summary>
    public class NotificationManager : Java.Lang.Object
    {
        /// <summary>
        /// Does nothing, so Notify works with any channel id; on Android 8 and later, a
        /// notification posted to a channel that was never created is not shown.
        /// </summary>
        public void CreateNotificationChannel(NotificationChannel channel) { }

        public bool AreNotificationsEnabled() => Phone.IsGranted(Manifest.Permission.PostNotifications);

        /// <summary>
        /// The id is ignored and each call adds another entry, while Android replaces a shown
        /// notification that has the same id.
        /// </summary>
        public void Notify(int id, Notification notification)
        {
            if (AreNotificationsEnabled()) Phone.Notifications.Add(notification);
        }
    }
}
