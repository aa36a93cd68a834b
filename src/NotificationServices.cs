/*
 * The one-argument overload sends a message request for the first stored agent, then posts a
 * "Pesan Masuk" notification that opens MainActivity. The two-argument overload builds and posts
 * the notification itself.
 */
using System;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace RenreTix
{
    public class NotificationServices
    {
        public static void LocalNotification(string  data)
        {
            String Message = String.Empty;
            try
            {
                var d = new DB.data_agent(DB.PathDB.PathDBAgen());
                var OBJ = new Jos.Client.AppJos.PesanNotifikasi()
                {
                    KodeAgen = d[0].KodeAgen
                };
                string Result = OBJ.Send();
            }
            catch (Exception)
            {
                // A failed request, or a missing agent record, ends the call without posting
                // anything.
                return;
            }


            LocalNotification("Pesan Masuk", Message);

        }

        public static void LocalNotification(string title, string Message)
        {
            Android.Content.Context context = Android.App.Application.Context;
            var resultIntent = new Intent(context, typeof(MainActivity));
            // Tapping the notification opens MainActivity, and the pending intent works only once.
            var resultPendingIntent = PendingIntent.GetActivity(context, 0, resultIntent, PendingIntentFlags.OneShot);

            Android.App.Notification notification = new Notification.Builder(context)
                .SetContentTitle(title)
                .SetContentIntent(resultPendingIntent)
                .SetContentText(Message)
                .SetAutoCancel(true)
                .SetDefaults(NotificationDefaults.Sound | NotificationDefaults.Vibrate)
                .SetSmallIcon(Resource.Drawable.icon)
                 .Build();



            var notManager = Android.App.Application.Context.GetSystemService(Android.Content.Context.NotificationService) as NotificationManager;
            // Uses notification id 0 like NotificationHelper, so a notification from either class
            // replaces the one from the other.
            notManager.Notify(0, notification);

        }
    }
}
