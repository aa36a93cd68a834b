/*
 * Holds at most one static wake lock. Acquire releases any earlier lock before taking a new
 * screen-on lock that also wakes the device, and Release drops the lock and clears the reference.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace RenreTix
{
    public abstract class WakeLocker
    {
        private static PowerManager.WakeLock wakeLock;
        public static void Acquire(Context ctx)
        {
            if (wakeLock != null)
                wakeLock.Release();

            PowerManager pm = (PowerManager)ctx.GetSystemService(Context.PowerService);

            // OnAfterRelease keeps the screen on briefly after the lock is released.
            wakeLock = pm.NewWakeLock(WakeLockFlags.Full | WakeLockFlags.AcquireCausesWakeup | WakeLockFlags.OnAfterRelease, "Broadcast Reciever Tag");
            wakeLock.Acquire();
        }

        public static void Release()
        {
            if (wakeLock != null)
                wakeLock.Release();
            wakeLock = null;
        }
    }
}
