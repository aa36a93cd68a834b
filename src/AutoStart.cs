/*
 * When the device reports boot completed, this receiver asks a GlobalReceiver instance to schedule
 * its repeating alarm, so the periodic broadcast starts again after a restart without the app
 * being opened.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Android.Webkit;
using Android.Support.V7.Widget;
using Android.Support.V4.App;
using Android.Support.V7.App;

namespace RenreTix
{
    [BroadcastReceiver(Enabled = true, Exported = true)]
    [IntentFilter(new[] { Intent.ActionBootCompleted })]
    public class AutoStart : BroadcastReceiver
    {
        GlobalReceiver alarm = new GlobalReceiver();
        public override void OnReceive(Context context, Intent intent)
        {
            onReceive(context, intent);
        }
        public void onReceive(Context context, Intent intent)
        {
            {
                // Any other action delivered to this receiver is ignored.
                if (intent.Action.Equals("android.intent.action.BOOT_COMPLETED"))
                {
                    alarm.setAlarm(context);
                }
            }
        }
    }
}
