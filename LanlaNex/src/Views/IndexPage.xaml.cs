/*
 * Hosts the website in a platform-specific web view and reshapes the native chrome around
 * whichever URL is loaded. The constructor builds the start URL from the saved "rootURL"
 * preference, creates a HybridWebViewControl on Android or a WebView on iOS, and wires both to the
 * same OnNavigationStarted and OnNavigationFinished handlers. Each finished navigation updates the
 * top bar, the bottom nav highlight and the background through UpdateNavBar, and saves the new
 * base URL so the next launch starts on the same host and language. MessagingCenter messages from
 * App redirect the live web view, and OnAppearing may offer an app update.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Plugin.HybridWebView.Shared;
using Plugin.LatestVersion;
using LanlaNex.Notifications.Local;
using LanlaNex.PlatformInterfaces;
using LanlaNex.Phone;
using LanlaNex.Settings;
using LanlaNex.Templates;
using LanlaNex.URLs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IndexPage : ContentPage
    {
        /// <summary>
        /// Current page URL. It starts as the computed start URL and is replaced after every
        /// completed navigation, so OnAppearing sees the last page shown.
        /// </summary>
        private string url;

        /// <summary>
        /// Read once when the page is created. It is the fallback base when no "rootURL" preference
        /// is saved, and its host is always accepted by IsWebsiteLink.
        /// </summary>
        private readonly string rootURL = Application.Current.Resources["RootUrl"].ToString();
        private readonly string initialDirectory = Application.Current.Resources["DiscoverUrl"].ToString();

        /// <summary>
        /// Only the view for the running platform is created; the other field stays null.
        /// </summary>
        private HybridWebViewControl androidWebView;
        private WebView iOSWebView;

        private ILocalNotificationManager localNotificationManager;

        /// <summary>
        /// Static, so it is shared across instances. It is loaded from preferences in the
        /// constructor and overwritten after each finished navigation.
        /// </summary>
        public static string BaseURL;

        public IndexPage(bool redirectToLoginPage = false, bool setLanguageToDeviceLanguage = false)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            MessagingCenter.Subscribe<App, string>(this, "ReturnURL", (App sender, string url) => { OnReturnedToApp(url); });
            MessagingCenter.Subscribe<App, string>(this, "DeepLink", (App sender, string url) => { OnDeepLinkReceived(url); });

            // This must run before the preference is read below, so the language path it writes
            // becomes part of the start URL.
            if (setLanguageToDeviceLanguage)
            {
                SetToDeviceLanguage();
            }

            // If nothing is saved yet, BaseURL equals rootURL.
            BaseURL = Preferences.Get("rootURL", rootURL);

            if (redirectToLoginPage)
            {
                url = URL.WithDirectory(BaseURL, "/to/login");
            }
            else
            {
                url = URL.WithDirectory(BaseURL, initialDirectory);
            }

            // UpdateNavBar parses the URL with new Uri, so the start URL must be absolute.
            UpdateNavBar(url);
            navBar.HighlightNavItem(0);

            if (Device.RuntimePlatform == "iOS")
            {
                activityIndicator.Color = (Color) Application.Current.Resources["PrimaryColor"];
                activityIndicator.Scale = 2.25;
            }

            // On iOS the top bar is pushed down by the status bar height; on other platforms it
            // gets no top margin.
            topBar.Margin = new Thickness(0, Device.RuntimePlatform == "iOS" ? DependencyService.Get<IStatusBar>().GetHeight() : 0, 0, 0);

            if (Device.RuntimePlatform == "Android")
            {
                InitializeAndroidWebView();
            }

            if (Device.RuntimePlatform == "iOS")
            {
                InitializeIOSWebView();
            }

            // The permission event is subscribed before Initialize is called, so a grant raised
            // during initialization is not missed.
            InitializeLocalNotificationManager();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // && binds tighter than ||, so the first item is highlighted when nothing is
            // highlighted or when the current path is exactly "/".
            if (navBar.HighlightedNavItem == null ||
                url != null && new Uri(url).AbsolutePath == "/")
            {
                navBar.HighlightNavItem(0);
            }

            if (ShouldShowAppUpdateDialog())
            {
                await ShowUpdateDialog();
            }
        }

        private async Task ShowUpdateDialog()
        {
            var latestVersionStore = CrossLatestVersion.Current;

            bool isLatestVersion = true;
            // If the store lookup throws, the app is treated as up to date and no prompt appears.
            try
            {
                isLatestVersion = await latestVersionStore.IsUsingLatestVersion();
            }
            catch
            {

            }


            if (!isLatestVersion)
            {
                var response = await DisplayAlert("New version available",
                    "There is a new version of the app available, do you want to install it?",
                    "Yes",
                    "No");

                if (response)
                {
                    // Open app in store, if possible
                    await latestVersionStore.OpenAppInStore();
                    // The version is recorded only after a Yes, so choosing No leaves the check
                    // active for the next appearance.
                    AppUpdatePreference.Set(AppInfo.VersionString);
                }

            }
        }

        private bool ShouldShowAppUpdateDialog()
        {
            var currentAppVersion = AppInfo.VersionString;
            // Example: stored "1.2" with running "1.3" gives true; once "1.3" has been stored it
            // gives false.
            return AppUpdatePreference.Get() != currentAppVersion;
        }

        protected override bool OnBackButtonPressed()
        {
            // Back first steps through the web history. The return value is checked again after
            // GoBack, so the press is consumed only while more history remains; otherwise the base
            // behaviour decides.
            if (androidWebView.CanGoBack)
            {
                androidWebView.GoBack();
            }

            return androidWebView.CanGoBack || base.OnBackButtonPressed();
        }

        private void InitializeAndroidWebView()
        {
            var webView = new HybridWebViewControl
            {
                Source = url,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ContentType = Plugin.HybridWebView.Shared.Enumerations.WebViewContentType.Internet
            };

            // Both platforms route into the same handlers and pass their event args, so a
            // navigation can be cancelled whatever the args type is.
            webView.OnNavigationStarted += (object sender, Plugin.HybridWebView.Shared.Delegates.DecisionHandlerDelegate e) => { OnNavigationStarted(e, e.Uri); };
            webView.OnNavigationCompleted += (object sender, string url) => { OnNavigationFinished(url); };

            webViewParentStackLayout.Children.Add(webView);

            androidWebView = webView;
        }

        private void InitializeIOSWebView()
        {
            var webView = new WebView
            {
                Source = url,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            webView.Navigating += (sender, e) => { OnNavigationStarted(e, e.Url); };
            webView.Navigated += (sender, e) => { OnNavigationFinished(e.Url); };

            webViewParentStackLayout.Children.Add(webView);

            iOSWebView = webView;
        }

        private void InitializeLocalNotificationManager()
        {
            localNotificationManager = DependencyService.Get<ILocalNotificationManager>();
            localNotificationManager.LocalNotificationPermissionGranted += LocalNotificationManager_LocalNotificationPermissionGranted;
            localNotificationManager.Initialize();
        }

        private void LocalNotificationManager_LocalNotificationPermissionGranted(object sender, EventArgs e)
        {
            LocalNotificationPermissionPreference.Set(true);

            var localNotification = LocalNotification.Build();
            // The resource is parsed as a whole number of days; a non-integer value makes
            // int.Parse throw.
            var delayInDays = TimeSpan.FromDays(int.Parse(Application.Current.Resources["LocalNotificationDelayInDays"].ToString()));

            // The send time is in local time.
            DateTime sendTime = DateTime.Now + delayInDays;

            localNotificationManager.SendLocalNotification(localNotification.Title, localNotification.Message, sendTime);
        }

        private void OnNavigationStarted(object e, string url)
        {
            activityIndicatorParent.IsVisible = true;
            activityIndicator.IsRunning = true;

            // The number after the prefix is dialed, e.g. "tel:123" dials "123". The navigation
            // itself is not cancelled here.
            if (url.StartsWith("tel:"))
            {
                LanlaNex.Phone.PhoneDialer.MakePhoneCall(url.Substring("tel:".Length));
            }

            // A blank page hides the spinner right away instead of waiting for a finished event.
            if (url.StartsWith("about:blank"))
            {
                activityIndicatorParent.IsVisible = false;
                activityIndicator.IsRunning = false;
            }

            // new Uri throws on a relative or malformed URL.
            var decodedURL = new Uri(url);
            // A segment matches with or without its trailing slash: "/app/scanner/" splits into
            // "/", "app/", "scanner/" and matches. Cancel is set by reflection because the two
            // platforms use different args types; it works for any type with a public Cancel
            // property.
            if (!LanlaNex.URLs.URL.IsRedirect(url) && decodedURL.Segments.Any(s => s.TrimEnd('/') == "scanner"))
            {
                e.GetType().GetProperty("Cancel").SetValue(e, true);

                DependencyService.Get<IWebViewPage>().ShowWebViewPage(url);
            }
        }

        private void OnNavigationFinished(string url)
        {
            // A null URL returns early, leaving the spinner in whatever state the start handler
            // set.
            if (url is null) return;

            bool showBottomBar = new Uri(url).Segments.Any(s => s.Contains("menu")) || true;
            // FindByName looks up a named element inside the topBar view.
            var settingsItemsStackLayout = topBar.FindByName("settingsItemsStackLayout") as StackLayout;
            settingsItemsStackLayout.IsVisible = showBottomBar;

            var notificationsEnabled = DependencyService.Get<ILocalNotificationManager>().AreNotificationsEnabled();
            // The bar asking the user to turn on notifications is shown only while they are off.
            turnOnNotificationsBar.IsVisible = showBottomBar && !notificationsEnabled;

            if (showBottomBar && notificationsEnabled)
            {
                turnOnNotificationsBar.BackgroundColor = Color.Transparent;
            }

            this.url = url;
            absoluteLayout.Margin = new Thickness(0, 0, 0, -70);

            UpdateNavBar(url);

            // This base URL is what the constructor reads from preferences on the next launch.
            BaseURL = URL.GetBaseURL(url);
            Preferences.Set("rootURL", BaseURL);

            activityIndicatorParent.IsVisible = false;
            activityIndicator.IsRunning = false;
        }

        private void OnReturnedToApp(string url)
        {
            // Android returns early so that only one view's Source is set.
            if (Device.RuntimePlatform == "Android")
            {
                androidWebView.Source = url;
                return;
            }

            if (Device.RuntimePlatform == "iOS")
            {
                iOSWebView.Source = url;
            }
        }

        private void OnDeepLinkReceived(string url)
        {
            // Only http or https links on a known host are loaded; anything else is ignored.
            if (!string.IsNullOrWhiteSpace(url) && IsWebsiteLink(url))
            {
                if (Device.RuntimePlatform == "Android")
                {
                    // The message may arrive off the UI thread, so Source is set on the main
                    // thread.
                    Device.BeginInvokeOnMainThread(() => { androidWebView.Source = url; });
                    return;
                }

                if (Device.RuntimePlatform == "iOS")
                {
                    Device.BeginInvokeOnMainThread(() => { iOSWebView.Source = url; });
                }
            }
        }

        private bool IsWebsiteLink(string link)
        {
            // Relative links and non-web schemes such as "mailto:" are rejected before any host is
            // compared.
            if (!Uri.TryCreate(link, UriKind.Absolute, out var uri) ||
                (uri.Scheme != Uri.UriSchemeHttps && uri.Scheme != Uri.UriSchemeHttp))
            {
                return false;
            }

            // A link counts as a website link when its host matches the configured root, the last
            // visited base, or a selmevia subdomain. Hosts are compared without regard to
            // case.
            return new[] { rootURL, BaseURL }.Any(known =>
                       Uri.TryCreate(known, UriKind.Absolute, out var knownUri) &&
                       string.Equals(uri.Host, knownUri.Host, StringComparison.OrdinalIgnoreCase)) ||
                   URL.IsTicketsToursSubdomain(link);
        }

        /// <summary>
        /// When the top bar is hidden on iOS, the web content is moved down by the status bar
        /// height, because the top bar's own margin no longer provides that space.
        /// </summary>
        private void CoverIOSStatusBar()
        {
            var statusBarHeight = DependencyService.Get<IStatusBar>().GetHeight();
            if (!topBar.IsVisible)
            {
                webViewParentStackLayout.Margin = new Thickness(0, Device.RuntimePlatform == "Android" ? 0 : statusBarHeight, 0, 0);
            }
            else
            {
                webViewParentStackLayout.Margin = new Thickness(0, 0, 0, 0);
            }
        }

        private void UpdateNavBar(string url)
        {
            var decodedURL = new Uri(url);

            topBar.IsVisible = true;
            topBar.ToggleBackButton(true);
            navBar.IsVisible = true;

            if (decodedURL.Segments.Any(s => s.Contains("activities")))
            {
                navBar.HighlightNavItem(0);

                topBar.IsVisible = false;
            }
            else if (decodedURL.Segments.Any(s => s.Contains("resort")) ||
                     decodedURL.Segments.Any(s => s.Contains("reset")) ||
                     decodedURL.Segments.Any(s => s.Contains("login")) ||
                     LanlaNex.URLs.URL.IsTicketsToursSubdomain(url) &&
                     decodedURL.Segments.All(s => s == "/"))
            {
                navBar.HighlightNavItem(1);

                topBar.IsVisible = false;
            }
            else if (decodedURL.Segments.Any(s => s.Contains("menu")))
            {
                navBar.HighlightNavItem(2);

                topBar.IsVisible = true;
                topBar.ToggleBackButton(false);
            }

            // A bare root path hides the top bar unless the URL is a redirect.
            if (!LanlaNex.URLs.URL.IsRedirect(url))
            {
                if (decodedURL.Segments.All(s => s == "/"))
                {
                    topBar.IsVisible = false;
                }
            }


            if (url.Contains("app=true"))
            {
                navBar.HighlightNavItem(1);
                topBar.IsVisible = false;
            }

            // The bottom navigation is hidden on redirect pages and shown again on the site.
            if (URL.IsRedirect(url))
            {
                navBar.IsVisible = false;
            }

            SetAbsoluteLayoutBackground(url);

            CoverIOSStatusBar();
        }

        /// <summary>
        /// The background starts transparent and stays so on redirects. It gets the gradient for
        /// activities pages, for resort, reset or login pages off the IsTicketsToursSubdomain host,
        /// and for a root path off that host.
        /// </summary>
        private void SetAbsoluteLayoutBackground(string url)
        {
            var decodedURL = new Uri(url);

            absoluteLayout.Background = Color.Transparent;

            if (URL.IsRedirect(url)) return;

            if (decodedURL.Segments.Any(s => s.Contains("activities")))
            {
                absoluteLayout.Background = (Brush) Application.Current.Resources["NavBarLinearGradient"];
                return;
            }

            if (decodedURL.Segments.Any(s => s.Contains("resort")) ||
                (decodedURL.Segments.Any(s => s.Contains("reset")) ||
                 decodedURL.Segments.Any(s => s.Contains("login"))))
            {
                if (!URL.IsTicketsToursSubdomain(url))
                {
                    absoluteLayout.Background = (Brush) Application.Current.Resources["NavBarLinearGradient"];
                    return;
                }
            }

            if (decodedURL.Segments.All(s => s == "/") && !URL.IsTicketsToursSubdomain(url))
            {
                absoluteLayout.Background = (Brush) Application.Current.Resources["NavBarLinearGradient"];
            }
        }

        /// <summary>
        /// Example: a device language of "da" becomes "dk" and stores rootURL + "/dk"; an unlisted
        /// "es" falls back to rootURL + "/en".
        /// </summary>
        private void SetToDeviceLanguage()
        {
            var languages = new List<string>
            {
                "en",
                "nl",
                "fr",
                "it",
                "de",
                "dk",
                "pl",
            };

            var devicelanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            // Danish is "da" on the device and "dk" on the site.
            if (devicelanguage == "da") devicelanguage = "dk";

            if (!languages.Contains(devicelanguage))
            {
                devicelanguage = "en";
            }

            Preferences.Set("rootURL", rootURL + "/" + devicelanguage);
        }
    }
}
