/*
 * Lets shared Forms code open WebActivity for a URL, passed in the "url" extra that WebActivity
 * reads. Starting from the application context needs the NewTask flag, since it is not an
 * activity.
 */
using Android.Content;
using LanlaNex.Droid.Activities;
using LanlaNex.PlatformInterfaces;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(LanlaNex.Droid.Interfaces.WebViewPage))]

namespace LanlaNex.Droid.Interfaces
{
    public class WebViewPage : IWebViewPage
    {
        private readonly Context context = Android.App.Application.Context;

        public void ShowWebViewPage(string url)
        {
            var intent = new Intent(this.context, typeof(WebActivity));
            intent.AddFlags(ActivityFlags.NewTask);
            intent.PutExtra("url", url);
            this.context.StartActivity(intent);
        }
    }
}
