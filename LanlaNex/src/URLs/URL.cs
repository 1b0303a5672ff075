using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace LanlaNex.URLs
{
    /// <summary>
    /// Helpers for working with site URLs and the app's base/root URL.
    /// </summary>
    public class URL
    {
        /// <summary>
        /// Read once when the class is first used, so Application.Current and its "RootUrl"
        /// resource must exist by then.
        /// </summary>
        private static readonly string rootURL = Application.Current.Resources["RootUrl"].ToString();
        private static string lastKnownBaseURL = rootURL;
        private static readonly List<string> countryCodes = new List<string> { "nl", "fr", "it", "de", "dk" };
        private const char Slash = '/';

        /// <summary>
        /// Strips at most one slash from each end of both parts, so "a/" and "/b/" give "a/b/".
        /// </summary>
        public static string WithDirectory(string baseURL, string directory)
        {
            // A directory of "/" alone yields just the base plus one slash, not a double slash.
            if (directory == "/")
                return RemoveLeadingAndTrailingSlashes(baseURL) + "/";
            else
                return RemoveLeadingAndTrailingSlashes(baseURL) + "/" + RemoveLeadingAndTrailingSlashes(directory) + "/";
        }

        /// <summary>
        /// Extracts the base URL from a given URL: its scheme and host, followed by the
        /// country segment when the first path segment is a known country code.
        /// If a link does not belong to the site (such as the initial targetUrl) then it returns the last known base url.
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string GetBaseURL(string url)
        {
            // Only the site's own hosts are parsed; other links fall back to the remembered base.
            if (IsRedirect(url))
            {
                return lastKnownBaseURL;
            }

            var uri = new Uri(url);
            string baseUrl = uri.GetLeftPart(UriPartial.Authority);
            var hostParts = new List<string>();
            foreach (var part in uri.Segments)
            {
                hostParts.Add(part.Trim(Slash));
            }
            if (hostParts.Count > 1 && countryCodes.Contains(hostParts[1]))
            {
                // A country base is returned without updating lastKnownBaseURL, so only a base
                // with no country section is remembered.
                return baseUrl + "/" + hostParts[1] + "/";
            }

            lastKnownBaseURL = baseUrl;
            return baseUrl;
        }

        public static string GetHost(string url)
        {
            return new Uri(url).Host;
        }

        public static bool IsTicketsToursMainDomain(string url)
        {
            return string.Equals(URL.RemoveWWW(URL.GetHost(url)), "sample-shop.example", StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsTicketsToursSubdomain(string url)
        {
            string host = URL.GetHost(url);
            host = URL.RemoveWWW(host);
            if (string.Equals(host, "sample-shop.example", StringComparison.OrdinalIgnoreCase))
                return false;
            return host.EndsWith(".sample-shop.example", StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsRedirect(string url)
        {
            return !URL.IsTicketsToursMainDomain(url) && !URL.IsTicketsToursSubdomain(url);
        }

        private static string RemoveWWW(string host)
        {
            if (host.StartsWith("www."))
            {
                host = host.Remove(0, 4);
            }

            return host;
        }

        private static string RemoveLeadingSlash(string url)
        {
            if (!url.StartsWith(Slash.ToString()))
            {
                return url;
            }
            return url.Substring(1);
        }

        private static string RemoveTrailingSlash(string url)
        {
            if (!url.EndsWith(Slash.ToString()))
            {
                return url;
            }
            return url.Substring(0, url.Length - 1);
        }

        private static string RemoveLeadingAndTrailingSlashes(string url)
        {
            return RemoveTrailingSlash(RemoveLeadingSlash(url));
        }
    }
}
