/*
 * Broadcast receiver registered for messaging, boot, reboot, screen and unlock broadcasts, and
 * also the target of its own repeating alarm. Each delivery holds a partial wake lock while it
 * restarts the NotificationHelper timer and marks BackgroundService as running. setAlarm and
 * cancelAlarm build the same explicit PendingIntent with request code 0, so cancelAlarm removes
 * the alarm that setAlarm scheduled.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Content;

namespace RenreTix
{
    [BroadcastReceiver(Enabled = true, Exported =true, Permission = ("com.google.android.c2dm.permission.SEND"))]
    [IntentFilter(new[] { "com.google.android.c2dm.intent.RECEIVE" }, Categories = new[] { "com.CyteLor.RenreTix" })]
    [IntentFilter(new[] { "com.google.android.c2dm.intent.REGISTRATION" }, Categories = new[] { "com.CyteLor.RenreTix" })]
    [IntentFilter(new[] { "com.google.android.gcm.intent.RETRY" }, Categories = new[] { "com.CyteLor.RenreTix" })]
    [IntentFilter(new[] { "android.intent.action.BOOT_COMPLETED" }, Priority = 2147483647)]
    [IntentFilter(new[] { Intent.ActionBootCompleted, Intent.ActionReboot, Intent.ActionUserPresent, Intent.ActionScreenOn, Intent.ActionScreenOff })]
    public class GlobalReceiver : WakefulBroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {

            // The lock is released as soon as Initialize returns, so it covers only the timer
            // setup and not the later timer ticks.
            PowerManager.WakeLock wakeLock = PowerManager.FromContext(context).NewWakeLock(WakeLockFlags.Partial, "");
            wakeLock.Acquire();
            NotificationHelper.Initialize(Android.App.Application.Context, true);
            BackgroundService.IsRunning = true;
            wakeLock.Release();

        }
        public void setAlarm(Context context)
        {
            AlarmManager am = (AlarmManager)context.GetSystemService(Context.AlarmService);
            Intent i = new Intent(context, typeof(GlobalReceiver));
            // Because the intent and request code are the same on every call, calling setAlarm
            // again replaces the earlier alarm instead of adding a second one.
            PendingIntent pi = PendingIntent.GetBroadcast(context, 0, i, 0);
            // The first alarm fires at the current wall-clock time, then every 2000 ms, and wakes
            // the device if it is asleep.
            am.SetRepeating(AlarmType.RtcWakeup,
                            Java.Lang.JavaSystem.CurrentTimeMillis(), 2000, pi);
        }

        public void cancelAlarm(Context context)
        {
            Intent intent = new Intent(context, typeof(GlobalReceiver));
            PendingIntent sender = PendingIntent.GetBroadcast(context, 0, intent, 0);
            AlarmManager alarmManager = (AlarmManager)context.GetSystemService(Context.AlarmService);
            alarmManager.Cancel(sender);
        }

    }
}
