/*
 * Terms screen of the qurban registration. Next stays disabled until the agreement checkbox is
 * ticked. Once enabled, Next runs HelperQurban.QurbanRegistrasi on a background task behind a
 * progress dialog, passing this activity.
 */
using Android.App;
using Android.OS;
using Android.Support.V7.App;
using Android.Runtime;
using Android.Widget;
using Android.Views;
using static Android.Widget.CompoundButton;
using RenreTix.List;

namespace RenreTix.Qurban
{
    [Activity(Label = "Qurban_SK" ,Theme = "@style/MyTheme.Base")]
    public class Qurban_SK : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

          
            SetContentView(Resource.Layout.Qurban_SK);

            ImageButton imgback = FindViewById<ImageButton>(Resource.Id.btn_back);
            Button btnNext = FindViewById<Button>(Resource.Id.btn_next);
            Button btnBack = FindViewById<Button>(Resource.Id.btn_daftar_ahli_waris);

            CheckBox chk = FindViewById<CheckBox>(Resource.Id.chx_kesepakatan);

            // Disabled before the checkbox listener is attached, so the starting state does not
            // depend on the checkbox raising an event.
            btnNext.Enabled = false;

            Utils.ChangeColorStatusBar(this);

            imgback.Click += delegate
            {
                OnBackPressed();
            };

            chk.CheckedChange += delegate (object sender, CheckedChangeEventArgs e)
            {
                // Follows the checkbox both ways, so unticking it disables Next again.
                if(e.IsChecked)
                {
                    btnNext.Enabled = true;
                }
                else
                {
                    btnNext.Enabled = false;
                }
            };

            btnNext.Click += delegate
            {
                Android.App.ProgressDialog ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, true);
                // The task is not awaited, so the click handler returns immediately.
                System.Threading.Tasks.Task.Run(() =>
                {
                    Helper.HelperQurban.QurbanRegistrasi(ProgressDialog, this);
                });

            };

            btnBack.Click += delegate
            {
                OnBackPressed();
            };
        }
    }
}
