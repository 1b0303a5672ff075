// Stand-in for Xamarin.Forms.Platform.Android (the Forms Android renderer, which needs the Android
// workload): sets up Forms' platform services and shows an application's pages without drawing them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android;
using Android.OS;
using AndroidX.Activity;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class Forms
    {
        public static void Init(global::Android.Content.Context activity, Bundle bundle)
        {
            Device.PlatformServices = new PlatformServices();
            Device.Info = new PhoneInfo();
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
        }

        private class PhoneInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 2340);
            public override Size ScaledScreenSize => new Size(1080 / ScalingFactor, 2340 / ScalingFactor);
            public override double ScalingFactor => 2.625;
        }

        private class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        /// <summary>
        /// This ticker's timer never starts, so Forms animations driven by it never advance, unlike
        /// on Android, where the ticker fires every frame.
        /// </summary>
        private class NoTicker : Ticker
        {
            protected override void EnableTimer() { }
            protected override void DisableTimer() { }
        }

        private class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => false;
            public string RuntimePlatform => Device.Android;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => Phone.Post(action);
            public Ticker CreateTicker() => new NoTicker();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => GetMD5Hash(input);
            public string GetMD5Hash(string input) => string.Concat(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            public Color GetNamedColor(string name) => Color.Default;
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
            /// <summary>
            /// Downloads nothing and yields an empty stream for any URI.
            /// </summary>
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult(Stream.Null);
            public IIsolatedStorageFile GetUserStoreForApplication() => new UserStore();
            public void OpenUriAction(Uri uri) => Phone.Log.Add("open " + uri);
            public void QuitApplication() => Phone.Activities.Clear();
            /// <summary>
            /// Runs the callback once from the main queue and ignores both the interval and the
            /// returned bool, while Forms repeats the callback for as long as it returns true.
            /// </summary>
            public void StartTimer(TimeSpan interval, Func<bool> callback) => Phone.Post(() => callback());
        }

        /// <summary>Files under the app-data folder, where Forms caches downloaded images.</summary>
        private class UserStore : IIsolatedStorageFile
        {
            private static string PathOf(string path) => Path.Combine(Phone.DataFolder, "cache", path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(PathOf(path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(PathOf(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(PathOf(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(PathOf(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(File.Open(PathOf(path), mode, access));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(File.Open(PathOf(path), mode, access, share));
        }
    }

    /// <summary>Shows an application: its main page, each page pushed or popped, and its alerts.</summary>
    public class FormsAppCompatActivity : ComponentActivity
    {
        public Application App { get; private set; }

        public void LoadApplication(Application application)
        {
            App = application;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => Phone.Alert = alert);
            Show(application.MainPage);
            application.SendStart();
        }

        public override void OnBackPressed()
        {
            if (App?.MainPage?.SendBackButtonPressed() == true) return;
            base.OnBackPressed();
        }

        private void Show(Page page)
        {
            page.IsPlatformEnabled = true;
            if (page is NavigationPage navigation)
            {
                navigation.Pushed += (sender, e) =>
                {
                    navigation.Navigation.NavigationStack.Reverse().Skip(1).FirstOrDefault()?.SendDisappearing();
                    Show(e.Page);
                };
                navigation.Popped += (sender, e) =>
                {
                    e.Page.SendDisappearing();
                    navigation.CurrentPage.SendAppearing();
                };
                navigation.CurrentPage.IsPlatformEnabled = true;
            }
            page.SendAppearing();
        }
    }
}
