using System.Linq;
using System.Reflection;
using LanlaNex.AppPreferences;
using LanlaNex.Settings;
using LanlaNex.Templates;
using LanlaNex.Views;
using Xamarin.Forms;
using Xunit;

namespace LanlaNex.Tests
{
    /// <summary>
    /// One test a job, run from the start as a user would: each launch is a new app process on the
    /// test's phone; each command's screen is checked.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Colours as the screen prints them with ToHex: the selected nav item's label has the
        /// highlighted colour, the others the plain one.
        /// </summary>
        private const string Highlighted = "#FF06B6D4";
        private const string Plain = "#FF888888";

        /// <summary>
        /// Later launches on the same phone keep what earlier ones stored; a new TestPhone starts
        /// as a fresh install and shows the intro again.
        /// </summary>
        private readonly TestPhone phone = new TestPhone();

        [Fact]
        public void FirstLaunchShowsTheIntroUntilDoneOrSkipThenTheIndexPage()
        {
            // Screens are indexed from 0 after the launch, then one per command in order, so
            // screens[4] follows tap doneLabel. "deny" answers the permission prompt of the first
            // launch.
            var screens = phone.Launch("deny;swipe 4;swipe 5;tap doneLabel");
            Assert.Contains("MainActivity · IntroPage", screens[0]);
            Assert.Contains("carouselView slide 1 of 5", screens[0]);
            // On slide 4 of 5 the done label is still empty; only the last slide shows its text.
            Assert.Contains("doneLabel \"\"", screens[2]);
            Assert.Contains("doneLabel \"Done\"", screens[3]);
            Assert.Contains("MainActivity · IndexPage", screens[4]);
            Assert.Contains("web view: https://sample-shop.example/en/to/login/", screens[4]);

            // Once finished, the intro isn't shown on later launches.
            Assert.Contains("IndexPage", phone.Launch()[0]);

            var skipped = new TestPhone().Launch("deny;tap skipButton");
            Assert.Contains("IndexPage", skipped[2]);
        }

        [Fact]
        public void IndexPageStartsOnTheActivitiesPageInTheDeviceLanguage()
        {
            phone.Language = "nl_NL.UTF-8";
            Assert.Contains("web view: https://sample-shop.example/nl/to/login/", phone.Launch("deny;tap skipButton")[2]);

            // Only a later launch starts on the activities page; the first one after the intro
            // opens the login page.
            var start = phone.Launch()[0];
            Assert.Contains("web view: https://sample-shop.example/nl/activities/", start);
            Assert.Contains($"navItem1Text \"Tickets & Tours\" {Highlighted}", start);
            Assert.Contains("absoluteLayout (gradient)", start);
            // On the activities page the gradient is on absoluteLayout and the top bar is hidden.
            Assert.DoesNotContain("topBar", start);
        }

        [Fact]
        public void SiteLinksSetTheBarsAndTheStoredBaseUrl()
        {
            // /menu/ shows the top bar without its back button; a deeper page such as /tours/42
            // adds it.
            var screens = phone.Launch("deny;tap skipButton;open https://sample-shop.example/fr/menu/;open https://sample-shop.example/fr/tours/42");
            Assert.Contains($"navItem3Text \"Menu\" {Highlighted}", screens[3]);
            Assert.Contains("topBar (gradient)", screens[3]);
            Assert.DoesNotContain("backButton", screens[3]);
            Assert.Contains("notificationsOffImage", screens[3]);
            Assert.Contains("turnOnNotificationsButton", screens[3]);
            Assert.DoesNotContain("absoluteLayout (gradient)", screens[3]);
            Assert.Contains("backButton", screens[4]);

            // next[0] starts in fr, the language of the last launch's links. next[1], a page off
            // the site, has no nav bar; next[2], back on the site, has it again.
            var next = phone.Launch("open https://partner.example/pay;open https://sample-shop.example/fr/tours/1;open https://partner.example/pay?return=https://sample-shop.example/");
            Assert.Contains("web view: https://sample-shop.example/fr/activities/", next[0]);
            Assert.DoesNotContain("navBar", next[1]);
            Assert.Contains("navBar", next[2]);
            // The return link to the site root, with no language, replaced the stored base URL.
            Assert.Contains("web view: https://sample-shop.example/activities/", phone.Launch()[0]);
        }

        [Fact]
        public void NavBarItemsLoadTheirPagesAndHighlight()
        {
            // An item answers a tap on its label or on the whole item; screens[3] to [5] follow
            // the three item taps.
            var screens = phone.Launch("deny;tap skipButton;tap navItem2Text;tap navItem3;tap navItem1Text");
            Assert.Contains("web view: https://sample-shop.example/resorts/", screens[3]);
            Assert.Contains($"navItem2Text \"Resort\" {Highlighted}", screens[3]);
            Assert.Contains($"navItem1Text \"Tickets & Tours\" {Plain}", screens[3]);
            Assert.Contains("web view: https://sample-shop.example/menu/", screens[4]);
            Assert.Contains($"navItem3Text \"Menu\" {Highlighted}", screens[4]);
            Assert.Contains("web view: https://sample-shop.example/activities/", screens[5]);
            Assert.Contains($"navItem1Text \"Tickets & Tours\" {Highlighted}", screens[5]);
        }

        [Fact]
        public void TopBarGoesBackAndItsBellSwitchesNotifications()
        {
            // screens[5] follows the top bar's back, which returns the web view to tours/1;
            // screens[6] follows the bell tap.
            var screens = phone.Launch("deny;tap skipButton;open https://sample-shop.example/tours/1;open https://sample-shop.example/tours/2;tap backButton;tap notificationsOffImage");
            Assert.Contains("web view: https://sample-shop.example/tours/1", screens[5]);
            Assert.Contains("notificationsOnImage", screens[6]);
            Assert.Contains("toast: Notifications are now enabled.", screens[6]);
            Assert.True(phone.Read(NotificationCheckBoxPreference.Get));

            var again = phone.Launch("open https://sample-shop.example/tours/1;tap notificationsOnImage");
            // The permission prompt isn't shown again on a later launch, and turning notifications
            // off asks for nothing.
            Assert.DoesNotContain("prompt", again[0]);
            Assert.Contains("toast: Notifications are now disabled.", again[2]);
            Assert.Contains("notificationsOffImage", again[2]);
            Assert.False(phone.Read(NotificationCheckBoxPreference.Get));
        }

        [Fact]
        public void HardwareBackGoesBackInTheWebViewThenLeavesThePage()
        {
            phone.Launch("deny;tap skipButton");
            // The first back steps the web view back to the start page; the second, with no
            // history left, closes the app.
            var screens = phone.Launch("open https://sample-shop.example/menu/;back;back");
            Assert.Contains("web view: https://sample-shop.example/activities/", screens[2]);
            Assert.Contains("home screen", screens[3]);

            // Right after the intro, back leaves the index page and shows the intro again.
            Assert.Contains("IntroPage", new TestPhone().Launch("deny;tap skipButton;back")[3]);
        }

        [Fact]
        public void NotificationsBannerOpensSettingsOrHides()
        {
            // After a denied prompt the banner stays; its button opens the app's settings and
            // stores the local permission as true.
            Assert.Contains("settings screen of com.alsatra opened", phone.Launch("deny;tap skipButton;tap turnOnNotificationsButton")[3]);
            Assert.True(phone.Read(LocalNotificationPermissionPreference.Get));
            // Closing the banner hides it and stores the local permission as false.
            var screens = phone.Launch("tap closeTurnOnNotificationsBanner");
            Assert.Contains("turnOnNotificationsParent", screens[0]);
            Assert.DoesNotContain("turnOnNotificationsParent", screens[1]);
            Assert.False(phone.Read(LocalNotificationPermissionPreference.Get));

            // After an allowed prompt the banner never shows.
            Assert.DoesNotContain("turnOnNotificationsButton", new TestPhone().Launch("allow;tap skipButton")[2]);
        }

        [Fact]
        public void SettingsCheckBoxAndItsRowSwitchPushNotifications()
        {
            // The code hides the nav bar's settings entry, so the console can't reach the page: here
            // the app runs in this process and the entry's own tap handler opens it.
            phone.Read(() => { IntroPagePreference.SetShowIntroPage(false); return 0; });
            Android.Phone.Launch(Assembly.Load("LanlaNexDroid"));
            var root = (NavigationPage)Application.Current.MainPage;
            var settingsItem = root.CurrentPage.FindByName<NavBar>("navBar").FindByName<StackLayout>("navItem4");
            settingsItem.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(settingsItem);
            var settings = (SettingsPage)((NavigationPage)root.CurrentPage).CurrentPage;

            settings.FindByName<CheckBox>("notificationsCheckBox").IsChecked = true;
            // Lets the work started by the check change run on the main thread before the log is
            // read.
            Android.Phone.Drain();
            Assert.Contains(Android.Phone.Log, line => line.Contains("got push token"));
            Assert.True(NotificationCheckBoxPreference.Get() && NotificationPermissionPreference.Get());

            var row = settings.FindByName<StackLayout>("notificationsItem");
            // Tapping the row unchecks the box, which deletes the token and clears both
            // preferences.
            row.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(row);
            Assert.Contains("push token deleted", Android.Phone.Log);
            Assert.False(NotificationCheckBoxPreference.Get() || NotificationPermissionPreference.Get());
        }

        [Fact]
        public void UpdatePromptAsksUntilTheStoreIsOpened()
        {
            // 1.2 is newer than the installed version and 1.0 isn't: the alert returns at each
            // launch until Yes opens the store.
            phone.StoreVersion = "1.2";
            Assert.Contains("alert: New version available", phone.Launch("deny;tap skipButton;tap No")[2]);
            var screens = phone.Launch("tap Yes");
            Assert.Contains("alert: New version available", screens[0]);
            Assert.Contains("store page of com.alsatra opened", screens[1]);
            Assert.DoesNotContain("alert", phone.Launch()[0]);

            var current = new TestPhone { StoreVersion = "1.0" };
            current.Launch("deny;tap skipButton");
            Assert.DoesNotContain("alert", current.Launch()[0]);
            // Without StoreVersion the check throws; the app must still start, without the alert.
            var offline = new TestPhone();
            offline.Launch("deny;tap skipButton");
            Assert.DoesNotContain("alert", offline.Launch()[0]);
        }

        [Fact]
        public void ReminderShowsInTheDeviceLanguageWhenDue()
        {
            phone.Language = "de_DE.UTF-8";
            // The reminder is due after more than six days and at most seven: screens[3] follows
            // six days, screens[4] one more.
            var screens = phone.Launch("allow;tap skipButton;wait 6;wait 1");
            Assert.DoesNotContain("notification:", screens[3]);
            Assert.Contains("notification: Entdecken Sie alle Aktivitäten in der Nähe!: Genießen Sie", screens[4]);
        }

        [Fact]
        public void PhoneLinksDial()
        {
            // A tel: link dials instead of loading.
            Assert.Contains("calling +3112345", phone.Launch("deny;tap skipButton;open tel:+3112345")[3]);
        }

        [Fact]
        public void ScannerPagesNeedTheCameraAndReturnToTheApp()
        {
            // Scanner pages open in WebActivity, which asks for the camera. Denied, its dialog's
            // OK returns to the index page; allowed, the page gets the camera. A non-scanner link
            // returns to the app, another scanner link opens WebActivity again.
            var screens = phone.Launch("deny;tap skipButton;open https://sample-shop.example/en/scanner;deny;tap OK;open https://sample-shop.example/en/scanner;allow;open https://sample-shop.example/en/tickets/;open https://sample-shop.example/en/scanner/7");
            Assert.Contains("WebActivity", screens[3]);
            Assert.Contains("prompt: allow android.permission.CAMERA?", screens[3]);
            Assert.Contains("dialog: Camera access", screens[4]);
            Assert.Contains("MainActivity · IndexPage", screens[5]);
            // The newline ends the line, so the URL is exactly the site root, with no path.
            Assert.Contains("web view: https://sample-shop.example\n", screens[5]);
            Assert.Contains("web view: https://sample-shop.example/en/scanner", screens[7]);
            Assert.Contains("camera for https://sample-shop.example/: granted", screens[7]);
            Assert.Contains("web view: https://sample-shop.example/en/tickets/", screens[8]);
            Assert.Contains("WebActivity", screens[9]);
        }

        [Fact]
        public void ScannerCameraIsGrantedOnlyToTheLoadedOrigin()
        {
            // The camera goes only to the scheme, host and port of the loaded page: 443, https's
            // default port, matches; http, another host and port 8443 don't.
            var screens = phone.Launch("allow;tap skipButton;open https://sample-shop.example/scanner;allow;open https://sample-shop.example:443/scanner;open http://sample-shop.example/scanner;open https://other.example/scanner;open https://sample-shop.example:8443/scanner");
            Assert.Contains("camera for https://sample-shop.example:443/: granted", screens[5]);
            Assert.Contains("camera for http://sample-shop.example/: denied", screens[6]);
            Assert.Contains("camera for https://other.example/: denied", screens[7]);
            Assert.Contains("camera for https://sample-shop.example:8443/: denied", screens[8]);
        }

        [Fact]
        public void DeepLinksOpenTheirPathInTheApp()
        {
            phone.Launch("deny;tap skipButton");
            // The second argument launches the app with that link; /app/ is dropped from the path
            // and app=true appended.
            var screens = phone.Launch("link https://other.example/app/x;link alsatra-app://customer/promo/x;link https://tickets.sample-shop.example/app/de/resorts/", "https://sample-shop.example/app/nl/tours/7");
            Assert.Contains("web view: https://sample-shop.example/nl/tours/7?app=true", screens[0]);
            Assert.Contains($"navItem2Text \"Resort\" {Highlighted}", screens[0]);
            Assert.Contains("no activity of the app opens https://other.example/app/x", screens[1]);
            // The custom-scheme link leaves the page as it was.
            Assert.Contains("web view: https://sample-shop.example/nl/tours/7?app=true", screens[2]);
            Assert.Contains("web view: https://tickets.sample-shop.example/de/resorts/?app=true", screens[3]);
        }

        [Fact]
        public void FirstLaunchPermissionAnswerSwitchesPush()
        {
            // Denying the first prompt deletes the push token and stores the permission as false.
            Assert.Contains("push token deleted", phone.Launch("deny")[1]);
            Assert.False(phone.Read(NotificationPermissionPreference.Get));

            var checkedBox = new TestPhone();
            // With the checkbox preference set beforehand, allowing the prompt fetches a push
            // token.
            checkedBox.Read(() => { NotificationCheckBoxPreference.Set(true); return 0; });
            var screens = checkedBox.Launch("allow");
            Assert.Contains("prompt: allow android.permission.POST_NOTIFICATIONS?", screens[0]);
            Assert.Contains("SelmeViaFirebaseMessagingService got push token", screens[1]);
            Assert.True(checkedBox.Read(NotificationPermissionPreference.Get));
            Assert.DoesNotContain("prompt", checkedBox.Launch()[0]);
        }

        [Fact]
        public void PushTokenIsFetchedOnEnableAndDeletedOnDisable()
        {
            var screens = phone.Launch("allow;tap skipButton;open https://sample-shop.example/menu/;tap notificationsOffImage;tap notificationsOnImage;tap notificationsOffImage");
            // Each enable fetches a new token, so the two token lines must differ.
            var first = screens[4].Split('\n').Single(l => l.Contains("got push token"));
            Assert.Contains("push token deleted", screens[5]);
            var second = screens[6].Split('\n').Single(l => l.Contains("got push token"));
            Assert.NotEqual(first, second);
        }
    }
}
