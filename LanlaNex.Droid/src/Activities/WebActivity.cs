/*
 * Shows the URL from the "url" extra in a WebView once camera permission is held. OnCreate reads
 * the extra and finds the view, then RequestCameraPermission checks and, if needed, requests
 * camera access. A grant leads to ShowWebView, which configures and loads the page. A refusal
 * shows a dialog whose OK button sends the app's RootUrl back as "ReturnURL" and closes the
 * activity.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Webkit;
using AndroidX.Core.App;
using LanlaNex.Droid.Web.WebClients;
using Xamarin.Essentials;

namespace LanlaNex.Droid.Activities
{
    [Activity(Label = "WebActivity")]
    public class WebActivity : BaseActivity, IDialogInterfaceOnClickListener
    {
        private WebView webView;
        private string url;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_web);

            // Without extras an empty string is loaded.
            url = Intent.Extras != null ? Intent.Extras.GetString("url") : string.Empty;

            webView = FindViewById<WebView>(Resource.Id.web_view);

            RequestCameraPermission();
        }

        private void ShowWebView()
        {
            // Lets page media, such as a camera stream, start without a tap.
            webView.Settings.MediaPlaybackRequiresUserGesture = false;
            webView.Settings.JavaScriptEnabled = true;

            webView.SetWebChromeClient(new CustomWebChromeClient(this));
            webView.SetWebViewClient(new CustomWebViewClient(this));

            webView.LoadUrl(url);
        }

        /// <summary>
        /// The awaits let this finish after OnCreate returns, so the WebView stays empty until
        /// permission is settled.
        /// </summary>
        private async void RequestCameraPermission()
        {
            PermissionStatus status = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.Camera>();

            if (status == PermissionStatus.Granted)
            {
                ShowWebView();
            }
            else
            {
                status = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.Camera>();

                if (status == PermissionStatus.Granted)
                {
                    ShowWebView();
                }
                else
                {
                    AlertDialog.Builder builder = new AlertDialog.Builder(this);
                    builder.SetTitle("Camera access");
                    builder.SetMessage("The app needs permission to access your camera. Go to \"App info > Permissions\" and enable camera permission.");
                    // The activity itself is the listener, so OK goes through OnClick to
                    // GoBackToApp.
                    builder.SetNeutralButton("OK", this);
                    builder.Show();
                }
            }
        }

        /// <summary>
        /// Posts the RootUrl resource rather than any page URL, so the Forms side goes back to its
        /// root.
        /// </summary>
        private void GoBackToApp()
        {
            // Send back original destination url
            Xamarin.Forms.MessagingCenter.Send<App, string>((App)Xamarin.Forms.Application.Current, "ReturnURL", Xamarin.Forms.Application.Current.Resources["RootUrl"].ToString());

            // Finish web page
            Finish();
        }

        public void OnClick(IDialogInterface dialog, int which)
        {
            GoBackToApp();
        }
    }
}
