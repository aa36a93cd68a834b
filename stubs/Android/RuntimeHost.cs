// Stand-in for the Android system's side of the app: the activity stack, started services, pending
// alarms, posted notifications, results awaited from outside apps, and the device's entry points.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;

namespace Android.Runtime
{
    public static partial class Host
    {
        // The activity stack, bottom first; the last one is on screen.
        public static readonly List<Activity> Activities = new List<Activity>();
        public static Activity Top => Activities.LastOrDefault(a => !a.IsFinishing) ?? Activities.LastOrDefault();
        public static readonly Dictionary<Type, Service> Services = new Dictionary<Type, Service>();
        // Pending alarms (AlarmManager.Set*), fired by RunAlarms.
        public static readonly List<AlarmManager.Alarm> Alarms = new List<AlarmManager.Alarm>();
        // Notifications in the shade, by posting order; Tap(n) opens one.
        public static readonly List<Notification> Notifications = new List<Notification>();
        // StartActivityForResult calls that went to an outside app (contacts picker...), oldest first.
        public static readonly List<(Activity Caller, Java.Lang.Object Fragment, int RequestCode, Intent Intent)> AwaitingResult = new List<(Activity, Java.Lang.Object, int, Intent)>();

        // Start the app as the launcher does: call on the UI thread, then run the queue.
        // dataDir null: the parent of the Personal folder (Mono takes Personal from HOME at process start,
        // so the device sets HOME=DATADIR/files before it starts).
        public static void Start(Assembly app, string dataDir = null)
        {
            UiThread = UiThread ?? System.Threading.Thread.CurrentThread;
            App = app;
            DataDir = Path.GetFullPath(dataDir ?? Path.GetDirectoryName(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal)));
            var appDir = Path.GetDirectoryName(app.Location);
            ResourcesDir = ResourcesDir ?? Path.Combine(appDir, "Resources");
            AssetsDir = AssetsDir ?? Path.Combine(appDir, "Assets");
            Directory.CreateDirectory(Path.Combine(DataDir, "files"));
            Directory.CreateDirectory(Path.Combine(DataDir, "external"));
            var appType = app.GetTypes().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && !t.IsAbstract);
            Application.Context = appType != null ? (Application)Activator.CreateInstance(appType, true) : new Application();
            Application.Context.OnCreate();
            var main = app.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new InvalidOperationException("no activity with MainLauncher = true");
            Application.Context.StartActivity(new Intent(Application.Context, main).AddFlags(ActivityFlags.NewTask));
        }

        // A class of the app by full or short name (activities, services, receivers).
        public static Type FindClass(string name) =>
            App.GetType(name) ?? App.GetTypes().FirstOrDefault(t => t.Name == name || t.FullName.EndsWith("." + name));

        // `am start`: an activity of the app by class name; extras are strings, string lists or ints.
        public static void StartActivity(string className, IDictionary<string, object> extras = null)
        {
            var type = FindClass(className) ?? throw new ArgumentException("no class " + className);
            var intent = new Intent(Application.Context, type).AddFlags(ActivityFlags.NewTask);
            if (extras != null)
                foreach (var kv in extras)
                    if (kv.Value is int i) intent.PutExtra(kv.Key, i);
                    else if (kv.Value is IList<string> list) intent.PutStringArrayListExtra(kv.Key, list);
                    else intent.PutExtra(kv.Key, kv.Value?.ToString());
            Application.Context.StartActivity(intent);
        }

        // Thread-pool workers busy now (Task.Run work, timers' callbacks running); 0 when background work is done or waiting.
        public static int BusyWorkers
        {
            get
            {
                System.Threading.ThreadPool.GetMaxThreads(out int max, out _);
                System.Threading.ThreadPool.GetAvailableThreads(out int available, out _);
                return max - available;
            }
        }

        // The back key: goes to the open dialog on screen (cancels it if cancelable), else cancels an outside
        // screen awaiting a result, else goes to the activity on screen.
        public static void Back() => Post(() =>
        {
            Dialog dialog;
            lock (Dialog.Showing) dialog = Dialog.Showing.LastOrDefault(d => !(d.Context is Activity a) || a == Top);
            if (dialog != null) { if (dialog.Cancelable) dialog.Cancel(); }
            else if (!Answer(Result.Canceled, null)) Top?.PerformBack();
        });

        // Tap notification n (0-based): sends its content intent, removes it when auto-cancel.
        public static void Tap(int n)
        {
            Notification note;
            lock (Notifications) { note = Notifications[n]; if (note.AutoCancel) Notifications.RemoveAt(n); }
            Post(() => note.ContentIntent?.Send());
        }

        // Fire the alarms that are due by the given time (default now); true if any fired.
        public static bool RunAlarms(DateTime? now = null)
        {
            long t = (long)((now ?? DateTime.UtcNow).ToUniversalTime() - new DateTime(1970, 1, 1)).TotalMilliseconds;
            List<AlarmManager.Alarm> due;
            lock (Alarms)
            {
                due = Alarms.Where(a => a.TriggerAt <= t).ToList();
                foreach (var a in due)
                    if (a.Interval > 0) a.TriggerAt += Math.Max(1, (t - a.TriggerAt) / a.Interval + 1) * a.Interval;
                    else Alarms.Remove(a);
            }
            foreach (var a in due) Post(() => a.Operation.Send());
            return due.Count > 0;
        }

        // Answer the oldest outside StartActivityForResult (e.g. the contacts picker) with a result.
        public static bool Answer(Result result, Intent data)
        {
            (Activity Caller, Java.Lang.Object Fragment, int RequestCode, Intent Intent) w;
            lock (AwaitingResult) { if (AwaitingResult.Count == 0) return false; w = AwaitingResult[0]; AwaitingResult.RemoveAt(0); }
            Post(() => w.Caller.DeliverResult(w.Fragment, w.RequestCode, result, data));
            return true;
        }

        // The contacts picker's answer: a phone number, or null to cancel.
        public static bool Pick(string number)
        {
            if (number == null) return Answer(Result.Canceled, null);
            Android.Database.ContactCursor.PickedNumber = number;
            return Answer(Result.Ok, new Intent().SetData(Android.Net.Uri.Parse("content://com.android.contacts/data/phones/1")));
        }

        internal static Activity Launch(Intent intent, Activity caller, Java.Lang.Object fragment, int requestCode)
        {
            var type = intent.ComponentType;
            if ((intent.Flags & ActivityFlags.ClearTask) != 0 && (intent.Flags & ActivityFlags.NewTask) != 0)
                foreach (var a in Activities.ToList()) a.Finish();
            else if ((intent.Flags & ActivityFlags.ClearTop) != 0)
            {
                int i = Activities.FindLastIndex(a => a.GetType() == type && !a.IsFinishing);
                if (i >= 0)
                {
                    foreach (var a in Activities.Skip(i + 1).ToList()) a.Finish();
                    var found = Activities[i];
                    if ((intent.Flags & ActivityFlags.SingleTop) != 0)
                    {
                        found.Intent = intent;
                        return found;
                    }
                    found.Finish();
                }
            }
            var shown = Activities.LastOrDefault(a => a.IsResumed);
            if (shown != null) shown.PerformPause();
            var act = (Activity)Activator.CreateInstance(type, true);
            act.Intent = intent;
            act.ResultTo = caller;
            act.ResultFragment = fragment;
            act.RequestCode = requestCode;
            act.NoHistory = (intent.Flags & ActivityFlags.NoHistory) != 0 || type.GetCustomAttribute<ActivityAttribute>()?.NoHistory == true;
            Activities.Add(act);
            act.PerformCreate();
            if (shown != null && act.IsResumed)
            {
                shown.PerformStop();
                if (shown.NoHistory) shown.Finish();
            }
            return act;
        }

        internal static void Remove(Activity act)
        {
            if (act.IsResumed) act.PerformPause();
            if (!Activities.Remove(act)) return;
            if (act.ResultTo != null && act.RequestCode >= 0 && Activities.Contains(act.ResultTo))
                act.ResultTo.DeliverResult(act.ResultFragment, act.RequestCode, act.ResultCode, act.ResultData);
            var below = Top;
            // After the work already queued: a finish followed by a start (e.g. back to main with ClearTop) resumes only the new one, as on Android.
            if (below != null) Post(() => { if (Top == below && !below.IsFinishing && !below.IsResumed && !Activities.Any(a => a.IsResumed)) below.PerformRestart(); });
            act.PerformStop();
            act.PerformDestroy();
        }
    }
}
