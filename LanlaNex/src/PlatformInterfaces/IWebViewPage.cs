namespace LanlaNex.PlatformInterfaces
{
    /// <summary>
    /// Interface to handle how this app will display WebView pages.
    /// Some platforms can display non-WebView pages as WebView pages using the IWebViewPage interface (such as iOS),
    /// while other platforms it makes more sense to navigate to the native app WebView page or to open a link
    /// in the systems browser (such as Android.)
    /// </summary>
    public interface IWebViewPage
    {
        /// <summary>
        /// url is the address to present. Each platform decides whether to use an in-app web view
        /// or the system browser.
        /// </summary>
        void ShowWebViewPage(string url);
    }
}
