// Stand-in for the phone itself (no Android device here): app-data folder, clock, main-thread
// queue, activity stack, permission prompts, scheduled work, dialogs, notifications and a log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.PM;
using AndroidX.Work;
using Xamarin.Forms.Internals;

namespace Android
{
    public static class Phone
    {
        private static readonly Queue<Action> mainQueue = new Queue<Action>();
        private static readonly List<(DateTime Due, Type Worker, Data Input)> work = new List<(DateTime, Type, Data)>();
        private static Action<bool> promptAnswer;

        /// <summary>The app installed on the phone: the assembly holding its activities.</summary>
        public static Assembly App { get; private set; }
        public static string DataFolder => Directory.CreateDirectory(Environment.GetEnvironmentVariable("DEVICE_DATA") ?? Path.Combine(Path.GetTempPath(), "lanlanex-device")).FullName;
        public static DateTime Now => DateTime.Now + Elapsed;
        private static TimeSpan Elapsed { get; set; }
        public static List<Activity> Activities { get; } = new List<Activity>();
        public static Activity Top => Activities.LastOrDefault();
        /// <summary>Toasts and device log lines not yet shown on the screen.</summary>
        public static List<string> Log { get; } = new List<string>();
        public static List<Notification> Notifications { get; } = new List<Notification>();
        public static string Prompt { get; private set; }
        public static AlertDialog Dialog { get; set; }
        public static AlertArguments Alert { get; set; }

        public static void Post(Action action) => mainQueue.Enqueue(action);

        /// <summary>Runs what the main thread has queued, as the phone does after each input.</summary>
        public static void Drain()
        {
            for (int i = 0; mainQueue.Count > 0 && i < 1000; i++)
                mainQueue.Dequeue()();
        }

        /// <summary>Launches the app: its launcher activity, or what a view intent for the URL opens.</summary>
        public static void Launch(Assembly app, string url = null)
        {
            App = app;
            var launcher = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            StartActivity(url == null ? new Intent(Application.Context, launcher) : new Intent(Intent.ActionView, Net.Uri.Parse(url)));
            Drain();
        }

        public static void StartActivity(Intent intent)
        {
            var type = intent.Component ?? App.GetTypes().FirstOrDefault(t => t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Matches(intent)));
            if (type == null)
            {
                Log.Add("no activity of the app opens " + intent.Data);
                return;
            }
            if (Top?.GetType() == type && type.GetCustomAttribute<ActivityAttribute>()?.LaunchMode == LaunchMode.SingleTop)
            {
                Top.NewIntent(intent);
                return;
            }
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            Activities.Add(activity);
            activity.Create();
        }

        private static string GrantsFile => Path.Combine(DataFolder, "permissions");

        public static bool IsGranted(string permission) => File.Exists(GrantsFile) && File.ReadAllLines(GrantsFile).Contains(permission);

        /// <summary>Asks the user for a permission unless it is granted; the answer comes from <see cref="Answer"/>.</summary>
        public static void Ask(string permission, Action<bool> answer)
        {
            if (IsGranted(permission))
            {
                Post(() => answer(true));
                return;
            }
            Prompt = permission;
            promptAnswer = answer;
        }

        public static void Answer(bool allow)
        {
            if (allow) File.AppendAllText(GrantsFile, Prompt + "\n");
            var answer = promptAnswer;
            Prompt = null;
            promptAnswer = null;
            answer(allow);
        }

        public static void Schedule(TimeSpan delay, Type worker, Data input) => work.Add((Now + delay, worker, input));

        /// <summary>Moves the clock on and runs the scheduled work that falls due.</summary>
        public static void Wait(TimeSpan time)
        {
            Elapsed += time;
            foreach (var due in work.Where(w => w.Due <= Now).ToList())
            {
                work.Remove(due);
                var worker = (Worker)Activator.CreateInstance(due.Worker, Application.Context, new WorkerParameters(due.Input));
                worker.DoWork();
            }
        }
    }
}
