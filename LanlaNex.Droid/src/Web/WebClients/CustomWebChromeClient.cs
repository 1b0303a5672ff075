/*
 * Decides WebView requests for device resources such as the camera. Every requested resource is
 * granted when the requesting origin has the same scheme, host and port as the activity's "url"
 * extra; otherwise the request is denied.
 */
using System;
using Android.App;
using Android.Webkit;

namespace LanlaNex.Droid.Web.WebClients
{
    public class CustomWebChromeClient : WebChromeClient
    {
        private readonly Activity activity;

        public CustomWebChromeClient(Activity activity)
        {
            this.activity = activity;
        }

        public override void OnPermissionRequest(PermissionRequest request)
        {
            activity.RunOnUiThread(() =>
            {
                if (IsFromLoadedOrigin(request.Origin))
                {
                    request.Grant(request.GetResources());
                }
                else
                {
                    request.Deny();
                }
            });
        }

        private bool IsFromLoadedOrigin(Android.Net.Uri origin)
        {
            var url = activity.Intent?.Extras?.GetString("url");
            // A missing origin or loaded URL means no grant.
            if (origin == null || string.IsNullOrEmpty(url)) return false;

            var loaded = Android.Net.Uri.Parse(url);
            if (loaded == null || string.IsNullOrEmpty(loaded.Host)) return false;

            return string.Equals(origin.Scheme, loaded.Scheme, StringComparison.OrdinalIgnoreCase)
                && string.Equals(origin.Host, loaded.Host, StringComparison.OrdinalIgnoreCase)
                && PortOf(origin) == PortOf(loaded);
        }

        private static int PortOf(Android.Net.Uri uri)
        {
            if (uri.Port != -1) return uri.Port;
            // A port of -1 means none is given; any scheme other than http gets 443.
            return string.Equals(uri.Scheme, "http", StringComparison.OrdinalIgnoreCase) ? 80 : 443;
        }
    }
}
