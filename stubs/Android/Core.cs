// Stand-in for Mono.Android: the base types the other stand-in files build on, and the host
// (one UI thread with its queue, the device's data folder, what the device is given to show).
using System;
using System.Collections.Generic;
using System.Threading;

namespace Java.Lang
{
    public partial class Object : IDisposable
    {
        public IntPtr Handle => IntPtr.Zero;
        public virtual void Dispose() { }
    }
}

namespace Android.Runtime
{
    public static partial class Host
    {
        static readonly Queue<Action> queue = new Queue<Action>();
        public static Thread UiThread;
        public static bool IsUiThread => Thread.CurrentThread == UiThread;
        /// <summary>Queue work on the UI thread.</summary>
        public static void Post(Action action) { lock (queue) { queue.Enqueue(action); Monitor.PulseAll(queue); } }
        /// <summary>Run queued UI work on the calling (UI) thread until the queue is empty; true if anything ran.</summary>
        public static bool RunPending()
        {
            bool ran = false;
            while (true)
            {
                Action a;
                lock (queue) { if (queue.Count == 0) return ran; a = queue.Dequeue(); }
                ran = true;
                a();
            }
        }
        public static bool HasPending { get { lock (queue) return queue.Count > 0; } }
        /// <summary>Wait up to ms for UI work to be queued.</summary>
        public static void WaitForWork(int ms) { lock (queue) if (queue.Count == 0) Monitor.Wait(queue, ms); }
        /// <summary>The device's data folder (the app's files folder is DataDir/files).</summary>
        public static string DataDir;
        /// <summary>The app's assembly, its resources folder (layouts copied beside the app) and assets folder.</summary>
        public static System.Reflection.Assembly App;
        public static string ResourcesDir, AssetsDir;
        /// <summary>Lines the device prints once: toasts, notifications, outside intents.</summary>
        public static readonly List<string> Shown = new List<string>();
        public static void Show(string line) { lock (Shown) Shown.Add(line); }
    }
}

namespace Android.Content
{
    public abstract partial class Context : Java.Lang.Object { }
}

namespace Android.Views
{
    public partial class View : Java.Lang.Object
    {
        public View(Android.Content.Context context) { Context = context; }
        public Android.Content.Context Context { get; }
        public virtual int Id { get; set; }
    }

    public partial class ViewGroup : View
    {
        public ViewGroup(Android.Content.Context context) : base(context) { }
        public readonly System.Collections.Generic.List<View> Children = new System.Collections.Generic.List<View>();
    }
}
