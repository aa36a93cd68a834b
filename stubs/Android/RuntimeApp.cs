// Stand-in for Android.App: activities (lifecycle, results, permissions), application, fragments and
// their manager, services, pending intents, alarms, notifications and the manifest attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public partial class Activity : ContextWrapper
    {
        FragmentManager fragmentManager;
        bool shown, backTracking;
        internal bool IsStarted, NoHistory;
        internal Activity ResultTo;
        internal Java.Lang.Object ResultFragment;
        internal int RequestCode = -1;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;

        public Activity() { }
        public Intent Intent { get; set; }
        public Application Application => Application.Context;
        public bool IsFinishing { get; private set; }
        internal bool IsDestroyed;
        public bool IsResumed { get; private set; }
        // The view given to SetContentView (the device shows it).
        public View ContentView { get; private set; }
        public Window Window { get; } = new Window();
        public IWindowManager WindowManager { get; } = new DisplayWindowManager();
        public LayoutInflater LayoutInflater => LayoutInflater.From(this);
        public FragmentManager FragmentManager => fragmentManager ?? (fragmentManager = new FragmentManager(this));
        internal virtual IEnumerable<FragmentEngine> Engines { get { if (fragmentManager != null) yield return fragmentManager.Engine; } }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public virtual void OnBackPressed() => Finish();
        public virtual bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            if (keyCode != Keycode.Back) return false;
            backTracking = true;
            return true;
        }

        public virtual void SetContentView(int layoutResID) => SetContentView(LayoutInflater.From(this).Inflate(layoutResID, null));
        public virtual void SetContentView(View view)
        {
            if (ContentView != null) ContentView.IsAttachedToWindow = false;
            ContentView = view;
            view.IsAttachedToWindow = shown;
        }
        public T FindViewById<T>(int id) where T : View => ContentView?.FindViewById<T>(id);
        public View FindViewById(int id) => ContentView?.FindViewById(id);

        public void RunOnUiThread(Action action) { if (Host.IsUiThread) action(); else Host.Post(action); }
        public override void StartActivity(Intent intent) => Dispatch(intent, this, null, -1);
        public virtual void StartActivityForResult(Intent intent, int requestCode) => Dispatch(intent, this, null, requestCode);
        public void SetResult([GeneratedEnum] Result resultCode) => SetResult(resultCode, null);
        public void SetResult([GeneratedEnum] Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }
        public virtual void Finish()
        {
            if (IsFinishing) return;
            IsFinishing = true;
            Host.Post(() => Host.Remove(this));
        }
        /// <summary>
        /// Every permission comes back granted on a later posted turn, with no prompt, whereas
        /// Android asks the user and may deny.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode) =>
            Host.Post(() => OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => Permission.Granted).ToArray()));
        /// <summary>
        /// Always false, where Android can return true after the user has denied the permission
        /// once.
        /// </summary>
        public virtual bool ShouldShowRequestPermissionRationale(string permission) => false;

        internal void PerformCreate()
        {
            OnCreate(null);
            if (!IsFinishing) PerformStart();
        }
        void PerformStart()
        {
            foreach (var e in Engines.ToList()) e.ExecPending();
            IsStarted = true;
            OnStart();
            foreach (var e in Engines.ToList()) e.MoveAll(FragmentBase.Started);
            IsResumed = true;
            OnResume();
            foreach (var e in Engines.ToList()) e.MoveAll(FragmentBase.Resumed);
            shown = true;
            if (ContentView != null) ContentView.IsAttachedToWindow = true;
        }
        internal void PerformRestart()
        {
            if (IsStarted) { if (!IsResumed) { IsResumed = true; OnResume(); foreach (var e in Engines.ToList()) e.MoveAll(FragmentBase.Resumed); } return; }
            PerformStart();
        }
        internal void PerformPause()
        {
            foreach (var e in Engines.ToList()) e.MoveAll(FragmentBase.Started);
            IsResumed = false;
            OnPause();
        }
        internal void PerformStop()
        {
            if (!IsStarted) return;
            foreach (var e in Engines.ToList()) e.MoveAll(FragmentBase.Created);
            IsStarted = false;
        }
        internal void PerformDestroy()
        {
            foreach (var e in Engines.ToList()) e.MoveAll(FragmentBase.None);
            IsDestroyed = true;
            if (ContentView != null) ContentView.IsAttachedToWindow = false;
            // Its windows go with it: a dialog left open on a finished activity is closed (Android logs a leaked window).
            List<Dialog> left;
            lock (Dialog.Showing) left = Dialog.Showing.Where(d => d.Context == this).ToList();
            foreach (var d in left) d.Dismiss();
        }
        // The back key: OnKeyDown, then OnBackPressed when the key went to the default handler.
        internal void PerformBack()
        {
            backTracking = false;
            OnKeyDown(Keycode.Back, new KeyEvent(KeyEventActions.Down, Keycode.Back));
            if (backTracking) OnBackPressed();
        }
        internal void DeliverResult(Java.Lang.Object fragment, int requestCode, Result result, Intent data)
        {
            if (IsDestroyed) return;
            if (fragment is FragmentBase f) f.OnActivityResult(requestCode, result, data);
            else OnActivityResult(requestCode, result, data);
            if (Host.Top == this && !IsFinishing && !IsResumed && !Host.Activities.Any(a => a.IsResumed)) PerformRestart();
        }
        internal void PausedForOutside()
        {
            if (IsResumed) PerformPause();
            PerformStop();
        }
        internal static void Dispatch(Intent intent, Activity caller, Java.Lang.Object fragment, int requestCode)
        {
            var type = intent.ComponentType;
            if (type != null && typeof(Activity).IsAssignableFrom(type))
            {
                Host.Post(() => Host.Launch(intent, caller, fragment, requestCode));
                return;
            }
            var target = intent.Action == Intent.ActionChooser ? intent.GetParcelableExtra(Intent.ExtraIntent) as Intent ?? intent : intent;
            // Only a market: link counts as unhandled here. Every other intent is taken as opened
            // outside the app, where Android throws ActivityNotFoundException when no installed
            // app matches.
            if (target.Data?.Scheme == "market") throw new ActivityNotFoundException("No Activity found to handle " + target);
            Host.Show("outside: " + target);
            if (requestCode >= 0 && caller != null)
            {
                lock (Host.AwaitingResult) Host.AwaitingResult.Add((caller, fragment, requestCode, intent));
                Host.Post(caller.PausedForOutside);
            }
        }

        sealed class DisplayWindowManager : Java.Lang.Object, IWindowManager
        {
            public Display DefaultDisplay { get; } = new Display();
        }
    }

    public partial class Application : ContextWrapper
    {
        public static Application Context { get; internal set; }
        public virtual void OnCreate() { }
    }

    public partial class Fragment : FragmentBase
    {
        public Activity Activity => HostActivity;
        public FragmentManager FragmentManager { get; internal set; }
    }

    public partial class FragmentManager : Java.Lang.Object
    {
        internal readonly FragmentEngine Engine;
        internal FragmentManager(Activity activity) { Engine = new FragmentEngine(activity, this); }
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
        public T FindFragmentById<T>(int id) where T : Fragment => (T)Engine.FindById(id, typeof(T));
    }

    public partial class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        readonly List<FragmentEngine.Op> ops = new List<FragmentEngine.Op>();
        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }
        FragmentTransaction With(char kind, int id, Fragment f) { ops.Add(new FragmentEngine.Op(kind, id, f)); return this; }
        public FragmentTransaction Add(int containerViewId, Fragment fragment) => With('a', containerViewId, fragment);
        /// <summary>
        /// The tag is discarded, whereas Android keeps it for lookup by tag.
        /// </summary>
        public FragmentTransaction Add(Fragment fragment, string tag) => With('a', 0, fragment);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => With('r', containerViewId, fragment);
        public FragmentTransaction Remove(Fragment fragment) => With('d', 0, fragment);
        /// <summary>
        /// Always 0, where Android returns a negative number for a transaction not put on the back
        /// stack.
        /// </summary>
        public int Commit() { manager.Engine.Enqueue(ops); return 0; }
    }

    public partial class DialogFragment : Fragment, IDialogInterfaceOnDismissListener
    {
        public Dialog Dialog { get; private set; }
        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);
        public void Show(FragmentManager manager, string tag) => manager.BeginTransaction().Add(this, tag).Commit();
        public void Dismiss() { if (IsAdded) FragmentManager.BeginTransaction().Remove(this).Commit(); }
        public virtual void OnDismiss(IDialogInterface dialog) => Dismiss();
        internal override View CreateView(ViewGroup container)
        {
            Dialog = OnCreateDialog(null);
            Dialog.SetOnDismissListener(this);
            return base.CreateView(null);
        }
        internal override void StartHook() { base.StartHook(); Dialog.Show(); }
        internal override void DestroyHook() { if (Dialog.IsShowing) Dialog.Dismiss(); base.DestroyHook(); }
    }

    public abstract partial class Service : ContextWrapper
    {
        internal int StartId;
        public virtual void OnCreate() { }
        public virtual void OnStart(Intent intent, int startId) { }
        public virtual StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            OnStart(intent, startId);
            return StartCommandResult.Sticky;
        }
        public abstract IBinder OnBind(Intent intent);
        public virtual void OnTaskRemoved(Intent rootIntent) { }
        public virtual void OnDestroy() { }
    }

    public partial class PendingIntent : Java.Lang.Object
    {
        readonly bool broadcast;
        readonly int requestCode;
        public Intent Intent { get; }
        PendingIntent(int requestCode, Intent intent, bool broadcast) { this.requestCode = requestCode; Intent = intent; this.broadcast = broadcast; }
        /// <summary>
        /// Flags are ignored, so UpdateCurrent and OneShot have no effect and each call wraps the
        /// given intent as it is.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, [GeneratedEnum] PendingIntentFlags flags) => new PendingIntent(requestCode, intent, false);
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, [GeneratedEnum] PendingIntentFlags flags) => new PendingIntent(requestCode, intent, true);
        // Runs the intent as the system would: starts the activity (new task) or delivers the broadcast.
        public void Send()
        {
            if (!broadcast) { Application.Context.StartActivity(new Intent(Intent).AddFlags(ActivityFlags.NewTask)); return; }
            // The receiver is made from the intent's component type and run at once on the calling
            // thread, where Android delivers a broadcast later on the main thread. An intent with
            // no component type throws here.
            var receiver = (BroadcastReceiver)Activator.CreateInstance(Intent.ComponentType, true);
            receiver.OnReceive(Application.Context, new Intent(Intent));
        }
        public override bool Equals(object obj) => obj is PendingIntent p && p.broadcast == broadcast && p.requestCode == requestCode && p.Intent.FilterEquals(Intent);
        public override int GetHashCode() => requestCode ^ (Intent.ComponentType?.GetHashCode() ?? 0);
    }

    public partial class AlarmManager : Java.Lang.Object
    {
        // As on Android 5.1+, repeating alarms repeat at most once a minute.
        const long MinInterval = 60000;
        public sealed class Alarm { public long TriggerAt, Interval; public PendingIntent Operation; }
        /// <summary>
        /// The alarm type is ignored, so wake-up and other alarms are kept alike.
        /// </summary>
        public void SetRepeating([GeneratedEnum] AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation) =>
            Add(triggerAtMillis, Math.Max(MinInterval, intervalMillis), operation);
        public void Cancel(PendingIntent operation) { lock (Host.Alarms) Host.Alarms.RemoveAll(a => a.Operation.Equals(operation)); }
        void Add(long at, long interval, PendingIntent operation)
        {
            lock (Host.Alarms)
            {
                Host.Alarms.RemoveAll(a => a.Operation.Equals(operation));
                Host.Alarms.Add(new Alarm { TriggerAt = at, Interval = interval, Operation = operation });
            }
        }
    }

    public partial class Notification : Java.Lang.Object
    {
        internal int Id;
        public string Title { get; private set; }
        public string Text { get; private set; }
        public PendingIntent ContentIntent { get; private set; }
        public bool AutoCancel { get; private set; }
        public override string ToString() => Title + ": " + Text;

        public abstract partial class Style : Java.Lang.Object { internal string Big; }
        public partial class BigTextStyle : Style
        {
            public BigTextStyle BigText(string cs) { Big = cs; return this; }
        }
        public partial class Builder : Java.Lang.Object
        {
            readonly Notification n = new Notification();
            Style style;
            public Builder(Context context) { }
            public Builder SetContentTitle(string title) { n.Title = title; return this; }
            public Builder SetContentText(string text) { n.Text = text; return this; }
            public Builder SetContentIntent(PendingIntent intent) { n.ContentIntent = intent; return this; }
            public Builder SetStyle(Style style) { this.style = style; return this; }
            public Builder SetAutoCancel(bool autoCancel) { n.AutoCancel = autoCancel; return this; }
            /// <summary>
            /// Sound and vibration defaults are ignored.
            /// </summary>
            public Builder SetDefaults([GeneratedEnum] NotificationDefaults defaults) => this;
            /// <summary>
            /// The icon is ignored, so a notification without one is still posted, where Android's
            /// NotificationManager rejects it with IllegalArgumentException.
            /// </summary>
            public Builder SetSmallIcon(int icon) => this;
            /// <summary>
            /// Big text replaces the content text outright, whereas Android keeps the content text
            /// for the collapsed view and shows the big text only when expanded.
            /// </summary>
            public Notification Build() { if (style?.Big != null) n.Text = style.Big; return n; }
        }
    }

    public partial class NotificationManager : Java.Lang.Object
    {
        // Posts it (a new one with the same id replaces the old) and tells the device.
        public void Notify(int id, Notification notification)
        {
            notification.Id = id;
            lock (Host.Notifications)
            {
                Host.Notifications.RemoveAll(x => x.Id == id);
                Host.Notifications.Add(notification);
            }
            Host.Show("notification: " + notification);
        }
    }

    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }
    public enum StartCommandResult { StickyCompatibility = 0, Sticky = 1, NotSticky = 2, RedeliverIntent = 3 }
    [Flags] public enum StartCommandFlags { Redelivery = 1, Retry = 2 }
    [Flags] public enum NotificationDefaults { Sound = 1, Vibrate = 2 }
    public enum AlarmType { RtcWakeup = 0, Rtc = 1 }
    [Flags] public enum PendingIntentFlags { OneShot = 1073741824, UpdateCurrent = 134217728 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ServiceAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Permission { get; set; }
    }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed partial class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public int Priority { get; set; }
    }
    public sealed partial class ActionBar : Java.Lang.Object { }
}

namespace Android.App.Job
{
    public abstract partial class JobService : Service { }
}

namespace Android.Runtime
{
    // What Android.App.Fragment and the support Fragment share: lifecycle, view, host activity.
    public abstract partial class FragmentBase : Java.Lang.Object
    {
        internal const int None = 0, Created = 1, Started = 2, Resumed = 3;
        internal int State;
        internal FragmentEngine Engine;
        internal Activity HostActivity;
        internal ViewGroup Container;
        internal int ContainerId;
        /// <summary>
        /// This still returns the old activity after the fragment is removed, because removal
        /// clears only Engine. Android's Context is null once the fragment is detached.
        /// </summary>
        public Context Context => HostActivity;
        public View View { get; private set; }
        public bool IsAdded => Engine != null;

        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }

        public void StartActivity(Intent intent) => HostActivity.StartActivity(intent);
        public void StartActivityForResult(Intent intent, int requestCode) => Android.App.Activity.Dispatch(intent, HostActivity, this, requestCode);
        /// <summary>
        /// As for the activity, every permission is granted without a prompt.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode) =>
            Host.Post(() => OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => Permission.Granted).ToArray()));
        public bool ShouldShowRequestPermissionRationale(string permission) => false;

        internal virtual View CreateView(ViewGroup container) => OnCreateView(LayoutInflater.From(HostActivity), container, null);
        internal virtual void StartHook() => OnStart();
        internal virtual void DestroyHook() { }

        // Moves the fragment up or down its lifecycle to the given state.
        internal void MoveTo(int target)
        {
            while (State < target)
            {
                if (State == None)
                {
                    OnCreate(null);
                    View = CreateView(Container);
                    if (View != null && Container != null) Container.AddView(View);
                }
                else if (State == Created) StartHook();
                else OnResume();
                State++;
            }
            while (State > target)
            {
                if (State == Resumed) OnPause();
                else if (State == Created)
                {
                    if (View != null) Container?.RemoveView(View);
                    View = null;
                    DestroyHook();
                }
                State--;
            }
        }
    }

    // The work of one fragment manager: added fragments, queued transactions, the activity's state.
    internal sealed class FragmentEngine
    {
        internal readonly struct Op
        {
            public readonly char Kind; public readonly int Id; public readonly FragmentBase Fragment;
            public Op(char kind, int id, FragmentBase fragment) { Kind = kind; Id = id; Fragment = fragment; }
        }
        readonly Activity activity;
        readonly Java.Lang.Object manager;
        readonly List<List<Op>> pending = new List<List<Op>>();
        internal readonly List<FragmentBase> Added = new List<FragmentBase>();
        internal FragmentEngine(Activity activity, Java.Lang.Object manager) { this.activity = activity; this.manager = manager; }

        int Target => activity.IsDestroyed ? FragmentBase.None : activity.IsResumed ? FragmentBase.Resumed : activity.IsStarted ? FragmentBase.Started : FragmentBase.Created;

        internal void Enqueue(List<Op> ops)
        {
            lock (pending) pending.Add(new List<Op>(ops));
            Host.Post(() => ExecPending());
        }
        internal bool ExecPending()
        {
            bool any = false;
            while (true)
            {
                List<Op> ops;
                lock (pending) { if (pending.Count == 0) return any; ops = pending[0]; pending.RemoveAt(0); }
                Run(ops);
                any = true;
            }
        }
        internal void Run(List<Op> ops)
        {
            foreach (var op in ops)
            {
                if (op.Kind == 'd') { Remove(op.Fragment); continue; }
                if (op.Kind == 'r') foreach (var f in Added.Where(f => f.ContainerId == op.Id && f != op.Fragment).ToList()) Remove(f);
                // Adding a fragment that is already added is silently skipped, where Android
                // throws IllegalStateException.
                if (Added.Contains(op.Fragment)) continue;
                var f2 = op.Fragment;
                f2.Engine = this;
                f2.HostActivity = activity;
                f2.ContainerId = op.Id;
                f2.Container = op.Id == 0 ? null : FindContainer(op.Id) ?? throw new ArgumentException("No view found for id 0x" + op.Id.ToString("x") + " for fragment " + f2.GetType().Name);
                if (f2 is Android.App.Fragment a) a.FragmentManager = (Android.App.FragmentManager)manager;
                if (f2 is Android.Support.V4.App.Fragment s) s.FragmentManager = (Android.Support.V4.App.FragmentManager)manager;
                Added.Add(f2);
                f2.MoveTo(Target);
            }
        }
        void Remove(FragmentBase f)
        {
            if (!Added.Remove(f)) return;
            f.MoveTo(FragmentBase.None);
            f.Engine = null;
        }
        internal void MoveAll(int state) { foreach (var f in Added.ToList()) f.MoveTo(Math.Min(state, Target)); }

        ViewGroup FindContainer(int id) =>
            activity.FindViewById(id) as ViewGroup
            ?? activity.Engines.SelectMany(e => e.Added).Select(f => f.View?.FindViewById(id)).OfType<ViewGroup>().FirstOrDefault();

        internal FragmentBase FindById(int id, Type type)
        {
            // Queued transactions run first, so a fragment added by a Commit just before is found,
            // whereas Android finds it only after the transaction has run.
            ExecPending();
            var found = Added.LastOrDefault(f => f.ContainerId == id);
            // A fragment declared in the layout (<fragment android:id=...>) is made on its first lookup.
            if (found == null && type != null && !type.IsAbstract && FindContainer(id) != null)
            {
                found = (FragmentBase)Activator.CreateInstance(type, true);
                Run(new List<Op> { new Op('a', id, found) });
            }
            return found;
        }
    }
}
