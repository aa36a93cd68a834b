// Stand-in for Android.OS (bundles, build version, wake locks, storage folders), Android.Runtime
// (attributes, CharSequence), Android.Manifest and Android.Provider.Settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Runtime;

namespace Android.OS
{
    public sealed partial class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Bundle() { }
        public Bundle(Bundle b) { PutAll(b); }
        internal void Set(string key, object value) => values[key] = value;
        internal object Value(string key) => values.TryGetValue(key, out var v) ? v : null;
        public void PutAll(Bundle b) { foreach (var kv in b.values) values[kv.Key] = kv.Value; }
        public void PutString(string key, string value) => Set(key, value);
        public string GetString(string key) => Value(key) as string;
    }

    public static partial class Build
    {
        public static partial class VERSION
        {
            /// <summary>
            /// Fixed at P here, whatever the machine; on a device this is that device's API level.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }
    public enum BuildVersionCodes { M = 23, N = 24, O = 26, P = 28 }

    public partial class Handler : Java.Lang.Object { }
    public sealed partial class Looper : Java.Lang.Object { }

    public sealed partial class PowerManager : Java.Lang.Object
    {
        public static PowerManager FromContext(Context context) => (PowerManager)context.GetSystemService(Context.PowerService);
        /// <summary>
        /// Flags and tag are ignored here, so every lock is a plain counter; Android's lock of the
        /// given level keeps the CPU or screen on while held.
        /// </summary>
        public WakeLock NewWakeLock([GeneratedEnum] WakeLockFlags levelAndFlags, string tag) => new WakeLock();
        public sealed partial class WakeLock : Java.Lang.Object
        {
            int count;
            public bool IsHeld => count > 0;
            public void Acquire() => count++;
            public void Release()
            {
                if (count == 0) throw new Java.Lang.RuntimeException("WakeLock under-locked");
                count--;
            }
        }
    }
    [Flags] public enum WakeLockFlags { Partial = 1, ScreenDim = 6, ScreenBright = 10, Full = 26, AcquireCausesWakeup = 268435456, OnAfterRelease = 536870912 }

    public partial interface IBinder { }

    public partial class Environment : Java.Lang.Object
    {
        // External storage: the device's data folder / external.
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Path.Combine(Host.DataDir, "external"));
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed partial class GeneratedEnumAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.All)]
    public sealed partial class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        public string Name { get; }
    }
    public static partial class Extensions
    {
        /// <summary>
        /// Only a managed cast here, so a Java object whose managed class doesn't derive from
        /// TResult throws, where Xamarin's JavaCast casts on the Java side.
        /// </summary>
        public static TResult JavaCast<TResult>(this Java.Lang.Object instance) where TResult : class =>
            instance == null ? null : instance as TResult ?? throw new InvalidCastException(instance.GetType().Name + " is not " + typeof(TResult).Name);
    }
    public static partial class CharSequence
    {
        public static Java.Lang.ICharSequence[] ArrayFromStringArray(string[] val) => val?.Select(s => (Java.Lang.ICharSequence)new Java.Lang.String(s)).ToArray();
    }
}

namespace Android
{
    public sealed partial class Manifest : Java.Lang.Object
    {
        public static partial class Permission
        {
            public const string Camera = "android.permission.CAMERA", ReadContacts = "android.permission.READ_CONTACTS",
                WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE", ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE",
                AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
        }
    }
}

namespace Android.Provider
{
    public sealed partial class Settings : Java.Lang.Object
    {
        public partial class Secure { }
    }
}
