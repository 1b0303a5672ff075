/*
 * Reports the status bar height in density-independent units for Forms layout, read from the
 * system dimension resource.
 */
using Android.App;
using LanlaNex.PlatformInterfaces;

[assembly: Xamarin.Forms.Dependency(typeof(LanlaNex.Droid.Interfaces.StatusBar))]

namespace LanlaNex.Droid.Interfaces
{
    public class StatusBar : IStatusBar
    {
        /// <summary>
        /// Must be set before GetHeight is called.
        /// </summary>
        public static Activity Activity { get; set; }
        public int GetHeight()
        {
            var resourceId = Activity.Resources.GetIdentifier("status_bar_height", "dimen", "android");
            // For example, 72 px at density 3.0 gives 24.
            var result = Activity.Resources.GetDimensionPixelSize(resourceId) / Activity.Resources.DisplayMetrics.Density;
            return (int)System.Math.Round(result);
        }
    }
}
