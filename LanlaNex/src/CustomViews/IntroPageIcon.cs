/*
 * Renders an embedded intro-page SVG, swapping its [primary], [secondary] and [background]
 * placeholders for hex colors read from the current application's resources. ChangeColors rebuilds
 * the replacement map, so calling it again after those resources change recolors the icon.
 */
using System.Collections.Generic;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;

namespace LanlaNex.CustomViews
{
    public class IntroPageIcon : SvgCachedImage
    {
        public IntroPageIcon()
        {
            ChangeColors();
        }

        public IntroPageIcon(string fileName, int height)
        {
            HeightRequest = height;       
            // fileName is appended as is, so "x.svg" loads the embedded resource
            // LanlaNex.Resources.IntroPage.x.svg.
            Source = SvgImageSource.FromResource("LanlaNex.Resources.IntroPage." + fileName);
            ChangeColors();
        }

        public void ChangeColors()
        {
            var primaryColor = (Color)Application.Current.Resources["IntroPageIconPrimaryColor"];
            var secondaryColor = (Color)Application.Current.Resources["IntroPageIconSecondaryColor"];
            var backgroundColor = (Color)Application.Current.Resources["IntroPageIconBackgroundColor"];

            ReplaceStringMap = new Dictionary<string, string>()
            {
                {"[primary]", primaryColor.ToHex()},
                {"[secondary]", secondaryColor.ToHex() },
                {"[background]", backgroundColor.ToHex() },
            };
        }
    }
}
