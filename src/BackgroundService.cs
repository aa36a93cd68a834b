/*
 * This Android service keeps the periodic work going. On creation it marks itself as running and
 * starts the NotificationHelper minute timer. On start, task removal and destruction it registers
 * the GlobalReceiver repeating alarm again, so the alarm is rescheduled whenever the task or the
 * service is stopped.
 */
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Timers;
using Android.Net;
using RenreTix.DB;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V7.App;


namespace RenreTix
{
    [Service]
    public class BackgroundService : Service
    {
        GlobalReceiver alarm = new GlobalReceiver();
        /// <summary>
        /// Set to true here and by GlobalReceiver; the shown code never sets it back to false.
        /// </summary>
        public static bool IsRunning;
        public override void OnCreate()
        {
            IsRunning = true;
            base.OnCreate();
            NotificationHelper.Initialize(Android.App.Application.Context, true);
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override void OnTaskRemoved(Intent rootIntent)
        {
            alarm.setAlarm(this);
            base.OnTaskRemoved(rootIntent);
        }
        public override void OnDestroy()
        {
            alarm.setAlarm(this);
            base.OnDestroy();
        }
        public override void OnStart(Intent intent, int startId)
        {
           
            alarm.setAlarm(this);
          
        }
        public override Android.App.StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            alarm.setAlarm(this);
            // Sticky asks the system to recreate the service after it has been killed.
            return StartCommandResult.Sticky;
        }

    }
}
