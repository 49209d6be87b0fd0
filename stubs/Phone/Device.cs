// The stand-in phone itself: its main thread, activities, permissions, sensors and screen size.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;

namespace Phone
{
    public static class Device
    {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        static Thread mainThread;
        static long lastBusy = Environment.TickCount64;
        static volatile bool running;
        static readonly List<Activity> activities = new List<Activity>();

        /// <summary>Activities from the bottom of the task to its top.</summary>
        internal static IReadOnlyList<Activity> Activities => activities;
        internal static Activity Top => activities.LastOrDefault();
        public static bool OnMainThread => Thread.CurrentThread == mainThread;

        public static string DataFolder =>
            Environment.GetEnvironmentVariable("PHONE_DATA") ?? Path.Combine(AppContext.BaseDirectory, "phone-data");

        internal static HashSet<string> Granted { get; } = new HashSet<string>();
        internal static List<(Activity Activity, string[] Names, int Code)> PendingRequests { get; } = new List<(Activity, string[], int)>();

        public static void Post(Action action)
        {
            lastBusy = Environment.TickCount64;
            queue.Add(action);
        }

        /// <summary>Runs the action on the main thread and waits for it.</summary>
        internal static void Send(Action action)
        {
            using (var done = new ManualResetEventSlim())
            {
                Post(() => { try { action(); } finally { done.Set(); } });
                done.Wait();
            }
        }

        internal static void Start(Type activityType)
        {
            var activity = (Activity)Activator.CreateInstance(activityType);
            activities.Add(activity);
            activity.Launch();
        }

        internal static void ActivityFinished(Activity activity) => activities.Remove(activity);

        internal static void AskPermissions(Activity activity, string[] names, int code) =>
            PendingRequests.Add((activity, names, code));

        /// <summary>Answers every pending permission request through the activity that asked.</summary>
        internal static void AnswerPermissions(bool allow)
        {
            var requests = PendingRequests.ToList();
            PendingRequests.Clear();
            foreach (var request in requests)
            {
                if (allow)
                    Granted.UnionWith(request.Names);
                var results = request.Names.Select(_ => allow ? Android.Content.PM.Permission.Granted : Android.Content.PM.Permission.Denied).ToArray();
                request.Activity.OnRequestPermissionsResult(request.Code, request.Names, results);
            }
        }

        /// <summary>Starts the app's launcher activity and runs the phone until the app closes or input ends.</summary>
        public static int Run(Assembly app)
        {
            mainThread = new Thread(Loop) { IsBackground = true, Name = "main" };
            mainThread.Start();
            Type launcher = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Post(() => Start(launcher));
            // A splash activity shows no content: the first screen waits for the app's page.
            for (long until = Environment.TickCount64 + 10000; Environment.TickCount64 < until && ScreenPrinter.VisiblePage == null;)
                WaitIdle();
            string line = "";
            do
            {
                string command = line.Trim();
                if (command.StartsWith("wait "))
                    Thread.Sleep(TimeSpan.FromSeconds(double.Parse(command.Substring(5), System.Globalization.CultureInfo.InvariantCulture)));
                else if (command != "")
                    Post(() => Commands.Run(command));
                WaitIdle();
                if (activities.Count == 0)
                {
                    Console.WriteLine("(app closed)");
                    return 0;
                }
                Send(() => Console.Write(ScreenPrinter.Print()));
            } while ((line = Console.ReadLine()) != null);
            return 0;
        }

        static void WaitIdle()
        {
            while (queue.Count > 0 || running || Environment.TickCount64 - lastBusy < 50)
                Thread.Sleep(10);
        }

        static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new MainThreadContext());
            foreach (Action action in queue.GetConsumingEnumerable())
            {
                running = true;
                try
                {
                    action();
                    ScreenPrinter.AfterMainThreadWork();
                }
                catch (Exception e)
                {
                    // Any exception from main-thread work ends the whole process with exit code 1,
                    // much as an uncaught exception on Android's main thread kills the app.
                    Console.Error.WriteLine("(app crashed) " + e);
                    Console.Out.Flush();
                    Environment.Exit(1);
                }
                lastBusy = Environment.TickCount64;
                running = false;
            }
        }

        class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Device.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (OnMainThread)
                    d(state);
                else
                    Device.Send(() => d(state));
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }

    public static class Screen
    {
        public static double Width { get; private set; } = 360;
        public static double Height { get; private set; } = 640;
        /// <summary>
        /// Density is fixed at 3 here, so the 360 by 640 screen is 1080 by 1920 pixels; a real
        /// device reports its own density.
        /// </summary>
        public static double Density => 3;

        /// <summary>
        /// Rotating only swaps the two sizes, and no activity hears of it. Android would destroy
        /// and recreate the top activity unless it declares the orientation and screen size
        /// changes. Pages here are laid out again on the next main-thread work, because their
        /// bounds no longer match the screen.
        /// </summary>
        internal static void Rotate() => (Width, Height) = (Height, Width);
    }

    public sealed record GpsFix(double Latitude, double Longitude, double? Speed, DateTimeOffset Time);

    public static class Gps
    {
        static TaskCompletionSource<GpsFix> next = new TaskCompletionSource<GpsFix>(TaskCreationOptions.RunContinuationsAsynchronously);

        public static GpsFix Newest { get; private set; }

        public static Task<GpsFix> NextAsync() => next.Task;

        internal static void Receive(GpsFix fix)
        {
            Newest = fix;
            Interlocked.Exchange(ref next, new TaskCompletionSource<GpsFix>(TaskCreationOptions.RunContinuationsAsynchronously)).SetResult(fix);
        }
    }

    public static class Magnetometer
    {
        /// <summary>Raised with each reading, a heading from magnetic north in degrees.</summary>
        public static event Action<double> Reading;

        public static void Receive(double degrees) => Reading?.Invoke(degrees);
    }
}
