// Stand-in for Xamarin.Essentials (the served build throws for these members and has no Android
// part): preferences kept in a file in the phone's app-data folder, app info from the app's
// AndroidManifest.xml, the current activity and runtime permissions from the phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android;
using Android.App;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private static string FilePath => Path.Combine(Phone.DataFolder, "preferences");

        private static Dictionary<string, string> Read() => File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split(new[] { '=' }, 2)).ToDictionary(p => Uri.UnescapeDataString(p[0]), p => Uri.UnescapeDataString(p[1]))
            : new Dictionary<string, string>();

        public static string Get(string key, string defaultValue) => Read().TryGetValue(key, out var value) ? value : defaultValue;

        public static bool Get(string key, bool defaultValue) => Read().TryGetValue(key, out var value) ? bool.Parse(value) : defaultValue;

        public static void Set(string key, string value)
        {
            var values = Read();
            values[key] = value;
            File.WriteAllLines(FilePath, values.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
        }

        public static void Set(string key, bool value) => Set(key, value.ToString());
    }

    public static class AppInfo
    {
        private static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        private static XElement Manifest => XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root;

        public static string PackageName => (string)Manifest.Attribute("package");
        public static string VersionString => (string)Manifest.Attribute(android + "versionName");

        public static void ShowSettingsUI() => Phone.Log.Add($"settings screen of {PackageName} opened");
    }

    public static class Platform
    {
        public static Activity CurrentActivity => Phone.Top;

        /// <summary>
        /// Does nothing here, unlike Xamarin.Essentials, which keeps the activity for
        /// CurrentActivity; this stub takes it from the phone instead.
        /// </summary>
        public static void Init(Activity activity, Bundle bundle) { }
    }

    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

    public static class Permissions
    {
        public abstract class BasePermission
        {
            internal abstract string AndroidPermission { get; }
        }

        public class Camera : BasePermission
        {
            internal override string AndroidPermission => Manifest.Permission.Camera;
        }

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            Task.FromResult(Phone.IsGranted(new TPermission().AndroidPermission) ? PermissionStatus.Granted : PermissionStatus.Denied);

        /// <summary>Completes with the user's answer to the phone's prompt.</summary>
        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
        {
            var answer = new TaskCompletionSource<PermissionStatus>();
            Phone.Ask(new TPermission().AndroidPermission, granted => answer.SetResult(granted ? PermissionStatus.Granted : PermissionStatus.Denied));
            return answer.Task;
        }
    }
}
