/*
 * Polls for new messages once a minute and posts them as system notifications. Initialize starts a
 * one-shot timer set to fire at the next whole minute, and each tick calls MsgService and then
 * rearms the timer for the following minute. MsgService reads the agent code from the local store,
 * sends a message request and splits the reply into backslash-separated records of pipe-separated
 * fields. For each record that yields text it calls LocalNotification, which chooses the screen
 * the notification opens.
 */
using System;
using Android.App;
using Android.Content;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Net;
using Android.Media;
using Android.Views;
using RenreTix.DB;
using Jos.Client.AppJos;
using System.Threading;
using System.Timers;
using Android.OS;
using Android.Widget;
using Android.Locations;

namespace RenreTix
{
    public class NotificationHelper
    {
        /// <summary>
        /// Subscribers receive the text passed to ReceivedNotification; with no subscribers the
        /// call does nothing.
        /// </summary>
        public static event Action<string> OnReceivedNotification;
        public static Activity CurrentActivity;
        public static ProgressBar progressbar;
        /// <summary>
        /// Shared by Initialize and t_Elapsed; each call to Initialize replaces the reference with
        /// a new timer.
        /// </summary>
        static System.Timers.Timer t;
        static string kodeAgen;
        public static void ReceivedNotification(string notification)
        {
            if (OnReceivedNotification != null)
                OnReceivedNotification(notification);
        }

        public static void Initialize(Context context, bool isBackgroundService)
        {
            t = new System.Timers.Timer();
            // AutoReset is off, so each tick rearms the timer with a freshly computed interval and
            // the ticks stay aligned to the minute instead of drifting.
            t.AutoReset = false;
            t.Elapsed += new System.Timers.ElapsedEventHandler(t_Elapsed);
            t.Interval = GetInterval();
            t.Start();
        }
        private static double GetInterval()
        {
            DateTime now = DateTime.Now;


            // Milliseconds until the next whole minute. At 10:15:42.300 it gives (60 - 42) * 1000
            // - 300 = 17700.
            return ((60 - now.Second) * 1000) - now.Millisecond;
        }

        private static void t_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Exceptions from the request and from record parsing are caught inside MsgService, so
            // a failed poll still reaches the rearm below.
            MsgService();
            t.Interval = GetInterval();
            t.Start();
        }
        public static void LocalNotification(string title, string Message, int tipe)
        {
            Android.Content.Intent context_act = new Intent();

            Android.Content.Context context = Android.App.Application.Context;
            // Type 0 opens SplashActivity. Any other type opens MainActivity with an IsNotif extra
            // of "1", but only when MainActivity is not already launched; if it is, the intent
            // stays empty.
            if (tipe == 0)
            {
                context_act = new Intent(context, typeof(SplashActivity));
            }else
            {
                if(!MainActivity.IsLaunched)
                {
                    context_act = new Intent(context, typeof(MainActivity));
                    var bundle = new Bundle();
                    bundle.PutString("IsNotif", "1");
                    context_act.PutExtras(bundle);
                }
               
            }

            var resultIntent = context_act;
            // Request code 0 with OneShot means the pending intent can be used only once.
            var resultPendingIntent = PendingIntent.GetActivity(context, 0, resultIntent, PendingIntentFlags.OneShot);

            Android.App.Notification.BigTextStyle style = new Android.App.Notification.BigTextStyle();
            style.BigText(Message);

            Android.App.Notification notification = new Notification.Builder(context)
                .SetContentTitle(title)
                .SetContentIntent(resultPendingIntent)
                .SetContentText(Message)
                .SetStyle(style)
                .SetAutoCancel(true)
                .SetDefaults(NotificationDefaults.Sound | NotificationDefaults.Vibrate)
                .SetSmallIcon(Resource.Drawable.icon)
                 .Build();



            var notManager = Android.App.Application.Context.GetSystemService(Android.Content.Context.NotificationService) as NotificationManager;
            // The id is always 0, so each new notification replaces the previous one instead of
            // stacking.
            notManager.Notify(0, notification);

        }

        static void MsgService()
        {
            string docsDir;
            // The store is a file named Agen in the parent of the Personal folder.
            docsDir = System.IO.Path.GetDirectoryName(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));
            if (!System.IO.Directory.Exists(docsDir))
            {
                System.IO.Directory.CreateDirectory(docsDir);
            }
            var dataAgen = new DB.data_agent(System.IO.Path.Combine(docsDir, "Agen"));
            int type = 0;
            // With no stored agent record, nothing is polled.
            if (dataAgen.Count > 0)
            {
                string Pesan = string.Empty;
                string a = dataAgen[0].KodeAgen;
                try
                {
                var   OBJPesan = new Jos.Client.AppJos.PesanNotifikasi
                    {
                        KodeAgen = dataAgen[0].KodeAgen
                    };

                    string res = OBJPesan.Send();
                    string[] e = res.Split('\\');
                    // For a record "id|x|a|b|p0#p1#p2#p3", a non-empty second field gives
                    // "Transaksi p3 p0" with type 1. An empty second field uses the fifth field as
                    // the text.
                    for (int i = 0; i < e.Length; i++)
                    {
                        string[] ess = e[i].Split('|');
                        if (ess[0] != "")
                        {
                            if (ess[1] != "")
                            {

                                string[] f = ess[4].Split('#');
                                Pesan = "Transaksi " + f[3] + " " + f[0];
                                type = 1;
                            }
                            else
                            {
                                Pesan = ess[4];
                            }
                        }
                        // Only records that produced text are shown, all under the title "Pesan
                        // Masuk".
                        if (Pesan != "")
                        {
                            
                            LocalNotification("Pesan Masuk",Pesan,type);
                        }
                    }
                }
                catch (Exception)
                {
                }
               
            }

        }
        internal static void UpdateDB(string InboxID, string Pesan)
        {
            string docsDir;
            docsDir = System.IO.Path.GetDirectoryName(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));
            if (!System.IO.Directory.Exists(docsDir))
            {
                System.IO.Directory.CreateDirectory(docsDir);
            }
            var data = new DB.data_agent(System.IO.Path.Combine(docsDir, "Agen"));
            var rr = Pesan.Replace('#', '\\').Split('\\');

        }
    }

}
