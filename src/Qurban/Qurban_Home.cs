/*
 * Entry screen for qurban. The back arrow closes it, and the register button shows a "Mohon
 * Tunggu..." progress dialog and then runs HelperQurban.QurbanLogin on a thread-pool task, passing
 * it that dialog and this activity.
 */
using Android.App;
using Android.OS;
using Android.Support.V7.App;
using Android.Runtime;
using Android.Widget;
using Android.Views;

namespace RenreTix.Qurban
{
    [Activity(Label = "Qurban_Home" ,Theme = "@style/MyTheme.Base")]
    public class Qurban_Home : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.Qurban_Home);

            ImageButton imgback = FindViewById<ImageButton>(Resource.Id.btn_back);
            Button btnregis = FindViewById<Button>(Resource.Id.btn_proses);

            Utils.ChangeColorStatusBar(this);

            imgback.Click += delegate
            {
                OnBackPressed();
            };

            btnregis.Click += delegate
            {

                Android.App.ProgressDialog ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, true);
                // Task.Run moves the call off the UI thread, and the click handler returns at once
                // without awaiting it.
                System.Threading.Tasks.Task.Run(() =>
                {
                    Helper.HelperQurban.QurbanLogin(ProgressDialog, this);
                });

            };
        }
    }
}
