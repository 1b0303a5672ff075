/*
 * Shows local notifications either at once or later through WorkManager. Initialize creates the
 * channel and publishes the first initialized object as Instance, which LocalNotificationWorker
 * reuses when a delayed job runs. SendLocalNotification either calls Show directly or packs title
 * and message into work input. Show builds a notification whose tap opens MainActivity with the
 * same two extras. Show and AreNotificationsEnabled rely on notificationManager, and only
 * CreateNotificationChannel sets it.
 */
using System;
using Android.App;
using Android.Graphics;
using AndroidX.Core.App;
using AndroidX.Work;
using Java.Lang;
using LanlaNex.Droid.Activities;
using LanlaNex.PlatformInterfaces;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(LanlaNex.Droid.Notifications.Local.LocalNotificationManager))]

namespace LanlaNex.Droid.Notifications.Local
{
    internal class LocalNotificationManager : ILocalNotificationManager
    {
        /// <summary>
        /// These keys name both the work input read back by LocalNotificationWorker and the extras
        /// put on the MainActivity intent.
        /// </summary>
        public const string TitleKey = "title";
        public const string MessageKey = "message";

        const string channelId = "default";
        const string channelName = "Default";
        const string channelDescription = "The default channel for notifications.";

        /// <summary>
        /// SendLocalNotification checks this, so an object that skipped Initialize still gets a
        /// channel and a notificationManager before use.
        /// </summary>
        bool channelInitialized = false;
        /// <summary>
        /// The counters give each notification and each PendingIntent its own id, so a new
        /// notification does not replace an earlier one and each tap intent keeps its own extras.
        /// They belong to the object and start at zero for each new one.
        /// </summary>
        int messageId = 0;
        int pendingIntentId = 0;

        NotificationManager notificationManager;

        public static LocalNotificationManager Instance { get; private set; }
        public event EventHandler LocalNotificationPermissionGranted;

        /// <summary>
        /// Only the first call sets up the channel and Instance. Every call, including later ones,
        /// raises LocalNotificationPermissionGranted with a null sender and null args.
        /// </summary>
        public void Initialize()
        {
            if (Instance == null)
            {
                CreateNotificationChannel();
                Instance = this;
            }
            LocalNotificationPermissionGranted?.Invoke(null, null);
        }

        public void SendLocalNotification(string title, string message, DateTime? notifyTime = null)
        {
            if (!channelInitialized) CreateNotificationChannel();

            if (notifyTime != null)
            {
                var input = new Data.Builder()
                    .PutString(TitleKey, title)
                    .PutString(MessageKey, message)
                    .Build();

                // The delay is notifyTime minus now. For notifyTime 10:05 and now 10:00 the
                // interval is +5 minutes; a time already past gives a negative span.
                TimeSpan interval = (System.DateTime.Now - notifyTime).Value.Negate();

                var request = OneTimeWorkRequest.Builder.From<LocalNotificationWorker>()
                    .SetInputData(input)
                    .SetInitialDelay(interval)
                    .Build();

                // The job runs later in a worker that receives only title and message, not this
                // object.
                WorkManager.GetInstance(Android.App.Application.Context).Enqueue(request);
            }
            else
            {
                Show(title, message);
            }
        }

        public void Show(string title, string message)
        {
            var intent = new Android.Content.Intent(Android.App.Application.Context, typeof(MainActivity));
            intent.PutExtra(TitleKey, title);
            intent.PutExtra(MessageKey, message);

            // From Android 12 (API S) a PendingIntent has to state its mutability; older versions
            // use UpdateCurrent alone.
            var flags = (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.S) ? PendingIntentFlags.Mutable | PendingIntentFlags.UpdateCurrent : PendingIntentFlags.UpdateCurrent;
            PendingIntent pendingIntent = PendingIntent.GetActivity(Android.App.Application.Context, pendingIntentId++, intent, flags);

            var notificationBuilder = new NotificationCompat.Builder(Android.App.Application.Context, channelId)
                .SetContentIntent(pendingIntent)
                .SetContentTitle(title)
                .SetContentText(message)
                .SetLargeIcon(BitmapFactory.DecodeResource(Application.Context.Resources, Resource.Mipmap.icon))
                .SetSmallIcon(Resource.Mipmap.icon)
                .SetDefaults((int)NotificationDefaults.Sound | (int)NotificationDefaults.Vibrate)
                .SetAutoCancel(true);

            var notification = notificationBuilder.Build();

            // The incremented id keeps earlier notifications on screen instead of replacing them.
            notificationManager.Notify(messageId++, notification);
        }

        /// <summary>
        /// notificationManager is null until CreateNotificationChannel has run on this object.
        /// </summary>
        public bool AreNotificationsEnabled()
        {
            return notificationManager.AreNotificationsEnabled();
        }

        public void OpenAppSettings()
        {
            AppInfo.ShowSettingsUI();
        }

        void CreateNotificationChannel()
        {
            notificationManager = (NotificationManager)Android.App.Application.Context.GetSystemService(Android.App.Application.NotificationService);

            // Notification channels exist only from Android 8 (API O); on older versions only the
            // manager is kept. Creating a channel again with the same id updates it rather than
            // adding a second one.
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.O)
            {
                var channelNameJava = new Java.Lang.String(channelName);
                var channel = new NotificationChannel(channelId, channelNameJava, NotificationImportance.Default)
                {
                    Description = channelDescription
                };

                notificationManager.CreateNotificationChannel(channel);
            }

            channelInitialized = true;
        }
    }
}
