using Android.App;
using Android.Content;
using LanlaNex.PlatformInterfaces;

[assembly: Xamarin.Forms.Dependency(typeof(LanlaNex.Droid.Interfaces.StatusBar))]

namespace LanlaNex.Droid.Interfaces
{
    public class StatusBar : IStatusBar
    {
        public static Activity Activity { get; set; }
        /// <summary>
        /// Height in density-independent units: for example, 63 px at density 2.625 gives 24.
        /// </summary>
        public int GetHeight()
        {
            var resourceId = ((Context)Activity).Resources.GetIdentifier("status_bar_height", "dimen", "android");
            var result = ((Context)Activity).Resources.GetDimensionPixelSize(resourceId) / ((Context)Activity).Resources.DisplayMetrics.Density;
            return (int)System.Math.Round(result);
        }
    }
}
