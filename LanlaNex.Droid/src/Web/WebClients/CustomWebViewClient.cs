/*
 * Closes WebActivity once it finishes loading any page whose URL lacks "scanner" and sends that
 * URL to the Forms App as "ReturnURL". Pages containing "scanner" stay open.
 */
using Android.App;
using Android.Webkit;
using LanlaNex;

namespace LanlaNex.Droid.Web.WebClients
{
    public class CustomWebViewClient : WebViewClient
    {
        private readonly Activity activity;

        public CustomWebViewClient(Activity activity)
        {
            this.activity = activity;
        }

        public override void OnPageFinished(WebView view, string url)
        {
            if (!url.Contains("scanner"))
            {
                // Send back original destination url
                Xamarin.Forms.MessagingCenter.Send<App, string>((App)Xamarin.Forms.Application.Current, "ReturnURL", url);

                // Finish web page
                activity.Finish();
            }
        }
    }
}
