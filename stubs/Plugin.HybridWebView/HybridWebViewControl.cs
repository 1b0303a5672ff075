// Stand-in for Plugin.HybridWebView (not served by any registry): a browser view that keeps a
// history and raises the plug-in's navigation events; it fetches and renders nothing.
using System;
using System.Collections.Generic;
using Plugin.HybridWebView.Shared.Delegates;
using Plugin.HybridWebView.Shared.Enumerations;
using Xamarin.Forms;

namespace Plugin.HybridWebView.Shared.Enumerations
{
    public enum WebViewContentType { Internet }
}

namespace Plugin.HybridWebView.Shared.Delegates
{
    public class DecisionHandlerDelegate
    {
        public string Uri { get; set; }
        /// <summary>Set by a handler to stop the navigation.</summary>
        public bool Cancel { get; set; }
    }
}

namespace Plugin.HybridWebView.Shared
{
    public class HybridWebViewControl : View
    {
        private readonly List<string> history = new List<string>();
        private string source;

        public event EventHandler<DecisionHandlerDelegate> OnNavigationStarted;
        public event EventHandler<string> OnNavigationCompleted;

        public WebViewContentType ContentType { get; set; }

        /// <summary>Setting it loads that URL later, on the main thread, as a browser does.</summary>
        public string Source
        {
            get { return source; }
            set
            {
                source = value;
                Device.BeginInvokeOnMainThread(() => Load(value, false));
            }
        }

        /// <summary>The page shown: the last entry of the history.</summary>
        public string CurrentUrl => history.Count > 0 ? history[history.Count - 1] : null;

        public bool CanGoBack => history.Count > 1;

        public void GoBack()
        {
            var previous = history[history.Count - 2];
            Device.BeginInvokeOnMainThread(() => Load(previous, true));
        }

        private void Load(string url, bool back)
        {
            var decision = new DecisionHandlerDelegate { Uri = url };
            OnNavigationStarted?.Invoke(this, decision);
            if (decision.Cancel || !(url.StartsWith("http://") || url.StartsWith("https://"))) return;

            if (back) history.RemoveAt(history.Count - 1);
            else history.Add(url);
            OnNavigationCompleted?.Invoke(this, url);
        }
    }
}
