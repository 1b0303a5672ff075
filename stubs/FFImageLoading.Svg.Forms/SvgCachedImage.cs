// Stand-in for FFImageLoading.Svg.Forms (not served by any registry): an SVG image view that
// keeps its text replacements; nothing is rendered.
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : Image
    {
        /// <summary>Text replaced in the SVG source before it is drawn.</summary>
        public Dictionary<string, string> ReplaceStringMap { get; set; }
    }

    public static class SvgImageSource
    {
        /// <summary>An image source for the embedded resource of that name in the calling assembly.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ImageSource FromResource(string resource)
        {
            return ImageSource.FromResource(resource, Assembly.GetCallingAssembly());
        }
    }
}
