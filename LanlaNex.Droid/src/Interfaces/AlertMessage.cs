/*
 * Registered as a Forms dependency, this shows a message as a short toast. The toast is posted to
 * the current activity's UI thread, so callers on other threads can use it.
 */
using LanlaNex.PlatformInterfaces;
using Android.Widget;
using Xamarin.Essentials;
using Android.OS;
using Android.Content;

[assembly: Xamarin.Forms.Dependency(typeof(LanlaNex.Droid.Interfaces.AlertMessage))]

namespace LanlaNex.Droid.Interfaces
{
    public class AlertMessage : IAlertMessage
    {
        public void Show(string message)
        {
            Xamarin.Essentials.Platform.CurrentActivity.RunOnUiThread(() =>
            {
                Toast.MakeText(Android.App.Application.Context, message, ToastLength.Short).Show();
            });
        }
    }
}
