// Stand-in for AndroidX, Firebase Messaging, Google Play services' tasks and Java.Lang (no Android
// workload here): the members the app calls, backed by Phone.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android;
using Android.App;
using Android.Content;
using AndroidX.Activity.Result;
using AndroidX.Activity.Result.Contract;

namespace Java.Lang
{
    public interface ICharSequence { }

    public class Object
    {
        /// <summary>Unwraps a Java.Lang.Boolean, as an activity result is read.</summary>
        public static explicit operator bool(Object value) => ((Boolean)value).Value;
    }

    public class Boolean : Object
    {
        public Boolean(bool value)
        {
            Value = value;
        }

        public bool Value { get; }
    }

    public class String : Object, ICharSequence
    {
        private readonly string value;

        public String(string value)
        {
            this.value = value;
        }

        public override string ToString() => value;
    }
}

namespace Android.Gms.Tasks
{
    public interface IOnCompleteListener
    {
        void OnComplete(Task task);
    }

    public class Task : Java.Lang.Object
    {
        public Task(Java.Lang.Object result)
        {
            Result = result;
        }

        /// <summary>
        /// Always true in this stub, so the failure branch of any completion listener never runs; a
        /// real Play services task reports failures.
        /// </summary>
        public bool IsSuccessful => true;
        public Java.Lang.Object Result { get; }

        public Task AddOnCompleteListener(IOnCompleteListener listener)
        {
            Phone.Post(() => listener.OnComplete(this));
            return this;
        }
    }
}

namespace Firebase.Messaging
{
    /// <summary>Holds this install's push token; a new one goes to the app's messaging service.</summary>
    public class FirebaseMessaging
    {
        private string token;

        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        public Android.Gms.Tasks.Task GetToken()
        {
            if (token == null)
            {
                token = Guid.NewGuid().ToString("N").Substring(0, 12);
                var service = Phone.App.GetTypes().First(t => t.IsSubclassOf(typeof(FirebaseMessagingService)) && t.GetCustomAttribute<ServiceAttribute>() != null);
                ((FirebaseMessagingService)Activator.CreateInstance(service)).OnNewToken(token);
            }
            return new Android.Gms.Tasks.Task(new Java.Lang.String(token));
        }

        public Android.Gms.Tasks.Task DeleteToken()
        {
            token = null;
            Phone.Log.Add("push token deleted");
            return new Android.Gms.Tasks.Task(null);
        }
    }

    public class FirebaseMessagingService : Service
    {
        public virtual void OnNewToken(string token) => Phone.Log.Add($"{GetType().Name} got push token {token}");
    }
}

namespace AndroidX.Activity.Result.Contract
{
    public class ActivityResultContract : Java.Lang.Object { }

    public static class ActivityResultContracts
    {
        public class RequestPermission : ActivityResultContract { }
    }
}

namespace AndroidX.Activity.Result
{
    public interface IActivityResultCallback
    {
        void OnActivityResult(Java.Lang.Object result);
    }

    /// <summary>Launching asks the user for the permission named by the input.</summary>
    public class ActivityResultLauncher : Java.Lang.Object
    {
        private readonly IActivityResultCallback callback;

        internal ActivityResultLauncher(IActivityResultCallback callback)
        {
            this.callback = callback;
        }

        public void Launch(Java.Lang.Object input) => Phone.Ask(input.ToString(), granted => callback.OnActivityResult(new Java.Lang.Boolean(granted)));
    }
}

namespace AndroidX.Activity
{
    public class ComponentActivity : Android.App.Activity
    {
        /// <summary>
        /// The contract is ignored and there is no lifecycle check; AndroidX throws
        /// IllegalStateException when registering after the activity has started.
        /// </summary>
        public ActivityResultLauncher RegisterForActivityResult(ActivityResultContract contract, IActivityResultCallback callback) => new ActivityResultLauncher(callback);
    }
}

namespace AndroidX.Core.App
{
    public class NotificationManagerCompat
    {
        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();

        public bool AreNotificationsEnabled() => new NotificationManager().AreNotificationsEnabled();
    }

    public class NotificationCompat
    {
        public class Builder
        {
            private readonly Notification notification = new Notification();

            public Builder(Context context, string channelId) { }

            /// <summary>
            /// These setters drop their values, so only the title and the text reach the built
            /// Notification, while AndroidX keeps all of them.
            /// </summary>
            public Builder SetContentIntent(PendingIntent intent) => this;
            public Builder SetLargeIcon(Android.Graphics.Bitmap icon) => this;
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetDefaults(int defaults) => this;
            public Builder SetAutoCancel(bool autoCancel) => this;

            public Builder SetContentTitle(string title)
            {
                notification.Title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                notification.Text = text;
                return this;
            }

            public Notification Build() => notification;
        }
    }
}

namespace AndroidX.Work
{
    public class Data : Java.Lang.Object
    {
        private readonly Dictionary<string, string> values;

        private Data(Dictionary<string, string> values)
        {
            this.values = values;
        }

        public string GetString(string key) => values.TryGetValue(key, out var value) ? value : null;

        public class Builder
        {
            private readonly Dictionary<string, string> values = new Dictionary<string, string>();

            public Builder PutString(string key, string value)
            {
                values[key] = value;
                return this;
            }

            public Data Build() => new Data(values);
        }
    }

    public class WorkerParameters : Java.Lang.Object
    {
        public WorkerParameters(Data inputData)
        {
            InputData = inputData;
        }

        public Data InputData { get; }
    }

    public abstract class ListenableWorker : Java.Lang.Object
    {
        public class Result : Java.Lang.Object
        {
            public static Result InvokeSuccess() => new Result();
        }
    }

    public abstract class Worker : ListenableWorker
    {
        protected Worker(Context context, WorkerParameters workerParams) { }

        public abstract Result DoWork();
    }

    public class WorkRequest : Java.Lang.Object
    {
        internal Type Worker;
        internal Data Input;
        internal TimeSpan Delay;
    }

    public class OneTimeWorkRequest : WorkRequest
    {
        public class Builder
        {
            private readonly OneTimeWorkRequest request = new OneTimeWorkRequest();

            public static Builder From<T>() where T : ListenableWorker
            {
                var builder = new Builder();
                builder.request.Worker = typeof(T);
                return builder;
            }

            public Builder SetInputData(Data input)
            {
                request.Input = input;
                return this;
            }

            public Builder SetInitialDelay(TimeSpan delay)
            {
                request.Delay = delay;
                return this;
            }

            public OneTimeWorkRequest Build() => request;
        }
    }

    /// <summary>Runs enqueued work when the phone's clock passes its delay.</summary>
    public class WorkManager : Java.Lang.Object
    {
        public static WorkManager GetInstance(Context context) => new WorkManager();

        public void Enqueue(WorkRequest request) => Phone.Schedule(request.Delay, request.Worker, request.Input);
    }
}
