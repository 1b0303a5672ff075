/*
 * Shows an embedded navigation-bar SVG at a given height and margin, and lets callers tint it.
 */
using System.Collections.Generic;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;

namespace LanlaNex.CustomViews
{
    public class NavItemIcon : SvgCachedImage
    {
        /// <summary>
        /// fileName is appended as is, so "home.svg" loads the embedded resource
        /// LanlaNex.Resources.NavBar.home.svg.
        /// </summary>
        private readonly string rootPath = "LanlaNex.Resources.NavBar.";

        public NavItemIcon(string fileName, int height, Thickness margin)
        {
            HeightRequest = height;
            Margin = margin;

            Source = SvgImageSource.FromResource(rootPath + fileName);
        }

        public void ChangeColor(string colorHex)
        {
            // Only an exact empty attribute fill="" in the SVG text is rewritten, so "#FF0000"
            // gives fill="#FF0000" and filled shapes keep their colors. Each call replaces the
            // whole map, so only the latest color applies.
            ReplaceStringMap = new Dictionary<string, string>()
            {
                {"fill=\"\"", "fill=\"" + colorHex + "\"" }
            };
        }
    }
}
