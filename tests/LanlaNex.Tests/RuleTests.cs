using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using LanlaNex.Notifications.Local;
using LanlaNex.URLs;
using LanlaNex.Views;
using Xamarin.Forms;
using Xunit;

namespace LanlaNex.Tests
{
    /// <summary>
    /// The shared app's rules, through its own App and resources, on the phone's Forms platform.
    /// </summary>
    public class RuleTests
    {
        private readonly App app;

        public RuleTests()
        {
            // Each test gets a fresh data folder before the App is built, so nothing the app saves
            // carries over between tests.
            Environment.SetEnvironmentVariable("DEVICE_DATA", Directory.CreateTempSubdirectory("lanlanex-test").FullName);
            // The whole app is loaded on a phone, so Forms finds its platform services.
            Assembly.Load("LanlaNexDroid");
            // Forms has to be initialised before new App() creates any page.
            Xamarin.Forms.Platform.Android.Forms.Init(Android.App.Application.Context, null);
            app = new App();
        }

        [Fact]
        public void WithDirectoryJoinsWithSingleSlashes()
        {
            Assert.Equal("https://sample-shop.example/nl/menu/", URL.WithDirectory("https://sample-shop.example/nl/", "/menu"));
            Assert.Equal("https://sample-shop.example/", URL.WithDirectory("https://sample-shop.example/", "/"));
        }

        [Fact]
        public void BaseUrlKeepsACountryAndOtherwiseRemembersTheSite()
        {
            Assert.Equal("https://sample-shop.example/it/", URL.GetBaseURL("https://sample-shop.example/it/menu/"));
            // A tickets address gives back only its host, with the country path dropped.
            Assert.Equal("https://tickets.sample-shop.example", URL.GetBaseURL("https://tickets.sample-shop.example/en/menu/"));
            // An address outside the site falls back to the tickets site.
            Assert.Equal("https://tickets.sample-shop.example", URL.GetBaseURL("https://partner.example/pay"));
        }

        [Fact]
        public void RedirectsAreHostsOutsideTheSite()
        {
            Assert.False(URL.IsRedirect("https://www.sample-shop.example/menu/"));
            Assert.False(URL.IsRedirect("https://tickets.sample-shop.example/"));
            Assert.True(URL.IsRedirect("https://partner.example/pay"));
            // A host that only begins with the site's name still counts as outside, so the whole
            // host is matched.
            Assert.True(URL.IsRedirect("https://sample-shop.example.partner.example/"));
        }

        [Fact]
        public void ReminderTextFollowsTheUiLanguageWithEnglishFallback()
        {
            CultureInfo.CurrentUICulture = new CultureInfo("it-IT");
            Assert.Equal(app.Resources["LocalNotificationMessageIT"], LocalNotification.Build().Message);
            // There are no Spanish resources, so the English text is expected.
            CultureInfo.CurrentUICulture = new CultureInfo("es-ES");
            Assert.Equal(app.Resources["LocalNotificationTitleEN"], LocalNotification.Build().Title);
        }

        [Fact]
        public void DoneShowsOnlyWhileTheLastSlideIsCentred()
        {
            var intro = (IntroPage)((NavigationPage)app.MainPage).CurrentPage;
            var carousel = intro.FindByName<CarouselView>("carouselView");
            var done = intro.FindByName<Label>("doneLabel");

            carousel.SendScrolled(new ItemsViewScrolledEventArgs { CenterItemIndex = 4, LastVisibleItemIndex = 4 });
            Assert.Equal("Done", done.Text);
            // The last item is still visible but not centred, so the label is cleared: only the
            // centred index counts.
            carousel.SendScrolled(new ItemsViewScrolledEventArgs { CenterItemIndex = 3, LastVisibleItemIndex = 4 });
            Assert.Equal("", done.Text);
            carousel.SendScrolled(new ItemsViewScrolledEventArgs { CenterItemIndex = 2, LastVisibleItemIndex = 3 });
            Assert.Equal("", done.Text);
        }
    }
}
