// Stand-in for Android.Content (context, intents, receivers, content resolver), Android.Content.PM and
// Android.Content.Res (resources, assets read from the assets folder copied beside the app).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
    public abstract partial class Context
    {
        public const string AlarmService = "alarm", NotificationService = "notification", PowerService = "power",
            InputMethodService = "input_method";
        // The system services, one each, made on first use; the types belong to their stand-ins.
        static readonly Dictionary<string, string> serviceTypes = new Dictionary<string, string>
        {
            [AlarmService] = "Android.App.AlarmManager", [NotificationService] = "Android.App.NotificationManager",
            [PowerService] = "Android.OS.PowerManager", [InputMethodService] = "Android.Views.InputMethods.InputMethodManager",
        };
        static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            lock (services)
            {
                if (services.TryGetValue(name, out var s)) return s;
                var type = serviceTypes.TryGetValue(name, out var t) ? typeof(Context).Assembly.GetType(t) : null;
                return services[name] = type == null ? null : (Java.Lang.Object)Activator.CreateInstance(type, true);
            }
        }
        public virtual Resources Resources { get; } = new Resources();
        public AssetManager Assets { get; } = new AssetManager();
        public ContentResolver ContentResolver { get; } = new ContentResolver();
        /// <summary>
        /// This stub returns Granted for every permission, while Android returns Denied for any
        /// runtime permission the user has not granted.
        /// </summary>
        public Permission CheckSelfPermission(string permission) => Permission.Granted;

        public virtual void StartActivity(Intent intent) => Activity.Dispatch(intent, null, null, -1);
        public void StartActivity(Type type) => StartActivity(new Intent(this, type));
        public ComponentName StartService(Intent service)
        {
            var type = service.ComponentType;
            Host.Post(() =>
            {
                if (!Host.Services.TryGetValue(type, out var s))
                {
                    Host.Services[type] = s = (Service)Activator.CreateInstance(type, true);
                    s.OnCreate();
                }
                s.OnStartCommand(service, 0, ++s.StartId);
            });
            return new ComponentName(Application.Context?.GetType().Namespace, type.FullName);
        }
    }

    public partial class ContextWrapper : Context
    {
        protected ContextWrapper() { }
        /// <summary>
        /// The base context is ignored in this stub, unlike Android, where a ContextWrapper passes
        /// its calls on to that base.
        /// </summary>
        public ContextWrapper(Context @base) { }
    }

    public partial class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW",
            ActionSend = "android.intent.action.SEND", ActionDial = "android.intent.action.DIAL",
            ActionPick = "android.intent.action.PICK", ActionChooser = "android.intent.action.CHOOSER",
            ActionBootCompleted = "android.intent.action.BOOT_COMPLETED", ActionReboot = "android.intent.action.REBOOT",
            ActionUserPresent = "android.intent.action.USER_PRESENT", ActionScreenOn = "android.intent.action.SCREEN_ON",
            ActionScreenOff = "android.intent.action.SCREEN_OFF",
            ExtraText = "android.intent.extra.TEXT", ExtraSubject = "android.intent.extra.SUBJECT", ExtraEmail = "android.intent.extra.EMAIL",
            ExtraCc = "android.intent.extra.CC", ExtraStream = "android.intent.extra.STREAM", ExtraIntent = "android.intent.extra.INTENT";

        Bundle extras;
        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        /// <summary>
        /// packageContext is ignored here and only the class is kept, whereas Android takes the
        /// component's package name from that context.
        /// </summary>
        public Intent(Context packageContext, System.Type type) { ComponentType = type; }
        public Intent(Intent o)
        {
            Action = o.Action; Data = o.Data; Type = o.Type; Flags = o.Flags; ComponentType = o.ComponentType;
            if (o.extras != null) extras = new Bundle(o.extras);
        }

        // The app's class the intent names (activity, service or receiver), or null for an action intent.
        public System.Type ComponentType { get; private set; }
        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public ActivityFlags Flags { get; set; }
        public Bundle Extras => extras == null ? null : new Bundle(extras);
        Bundle X => extras ?? (extras = new Bundle());

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        /// <summary>
        /// The title is dropped in this stub, whereas Android also stores a non-null title in the
        /// chooser intent's title extra.
        /// </summary>
        public static Intent CreateChooser(Intent target, string title) =>
            new Intent(ActionChooser).PutExtra(ExtraIntent, target);

        public Intent PutExtra(string name, string value) { X.Set(name, value); return this; }
        public Intent PutExtra(string name, int value) { X.Set(name, value); return this; }
        public Intent PutExtra(string name, string[] value) { X.Set(name, value); return this; }
        public Intent PutExtra(string name, Java.Lang.Object value) { X.Set(name, value); return this; }
        public Intent PutStringArrayListExtra(string name, IList<string> value) { X.Set(name, value?.ToList()); return this; }
        public Intent PutExtras(Bundle extras) { X.PutAll(extras); return this; }

        public string GetStringExtra(string name) => extras?.GetString(name);
        public int GetIntExtra(string name, int defaultValue) => extras?.Value(name) is int i ? i : defaultValue;
        public IList<string> GetStringArrayListExtra(string name) => extras?.Value(name) as List<string>;
        public Java.Lang.Object GetParcelableExtra(string name) => extras?.Value(name) as Java.Lang.Object;

        // Same action, data, type and class (what Android compares for pending intents).
        public bool FilterEquals(Intent o) => o != null && Action == o.Action && Data?.ToString() == o.Data?.ToString() && Type == o.Type && ComponentType == o.ComponentType;

        // "ACTION DATA", as the device prints an intent that goes outside the app.
        public override string ToString()
        {
            var data = Data?.ToString() ?? new[] { ExtraStream, ExtraEmail, ExtraText }.Select(k => extras?.Value(k)).Where(v => v != null)
                .Select(v => v is string[] a ? string.Join(",", a) : v.ToString()).FirstOrDefault();
            return ((Action ?? ComponentType?.Name) + " " + data).Trim();
        }
    }

    public partial class IntentFilter : Java.Lang.Object { }

    [Flags]
    public enum ActivityFlags
    {
        NoHistory = 1073741824, SingleTop = 536870912, NewTask = 268435456, ClearTop = 67108864, ClearTask = 32768, GrantReadUriPermission = 1
    }

    public sealed partial class ComponentName : Java.Lang.Object
    {
        /// <summary>
        /// Both arguments are ignored, so this name holds no package or class, unlike Android's
        /// ComponentName, which keeps both.
        /// </summary>
        public ComponentName(string pkg, string cls) { }
    }

    public abstract partial class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public partial class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    public partial class ContentResolver : Java.Lang.Object
    {
        // Only the contacts provider is here: its rows are the picked contact (see Host.Pick).
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) =>
            uri.ToString().StartsWith("content://com.android.contacts") ? new Android.Database.ContactCursor() : null;
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, User = 2, Behind = 3, Sensor = 4, Nosensor = 5 }
    public abstract partial class PackageManager : Java.Lang.Object { }
}

namespace Android.Content.Res
{
    public partial class Resources : Java.Lang.Object
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
    }

    public sealed partial class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName) => File.OpenRead(Path.Combine(Host.AssetsDir, fileName));
    }
}
