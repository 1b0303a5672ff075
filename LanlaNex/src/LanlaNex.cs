/*
 * Defines the app's Shell page and a helper that builds an app-store link from the current runtime
 * platform.
 */
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LanlaNex
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();
        }
    }
    public static class StoreInfo {
	   
	  public static string GetURL() {
        // Stays empty unless the platform is Android or iOS.
        var url = string.Empty;
        if (Device.RuntimePlatform == "Android")
		url = $"https://play.google.com/store/apps/details?id={AppInfo.PackageName}";
        else if (Device.RuntimePlatform == "iOS") url = "itms-apps://itunes.apple.com/app/id{appId}";
        return url;
    }
}
}
