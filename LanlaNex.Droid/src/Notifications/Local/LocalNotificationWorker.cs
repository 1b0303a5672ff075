/*
 * Runs a delayed notification job queued by SendLocalNotification. The constructor reads title and
 * message from the work input under the manager's keys. DoWork shows them through the published
 * Instance, or through a new manager when this process has none, then reports success.
 */
using Android.Content;
using Android.OS;
using AndroidX.Work;
using System.Text;
using LanlaNex.PlatformInterfaces;

namespace LanlaNex.Droid.Notifications.Local
{
    internal class LocalNotificationWorker : Worker
    {
        private readonly string notificationTitle;
        private readonly string notificationMessage;

        public LocalNotificationWorker(Context context, WorkerParameters workerParameters) : base(context, workerParameters)
        {
            notificationTitle = workerParameters.InputData.GetString(LocalNotificationManager.TitleKey);
            notificationMessage = workerParameters.InputData.GetString(LocalNotificationManager.MessageKey);
        }

        public override ListenableWorker.Result DoWork()
        {
            var localNotificationManager = LocalNotificationManager.Instance ?? new LocalNotificationManager();
            localNotificationManager.Show(notificationTitle, notificationMessage);

            return ListenableWorker.Result.InvokeSuccess();
        }
    }
}
