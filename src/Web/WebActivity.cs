/*
 * Shows a web session screen whose link label is read from the first row of the web log database;
 * the back button just leaves, while the exit area asks for confirmation and then runs the exit
 * call on a background task behind a progress dialog.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using RenreTix.DB;
using Android.Webkit;

namespace RenreTix.Web
{
    [Activity(Label = "WebActivity", Theme = "@style/MyTheme.Base", WindowSoftInputMode = SoftInput.AdjustPan | SoftInput.StateHidden)]
    public class WebActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.SetContentView(Resource.Layout.Web);

            LinearLayout lytExit = FindViewById<LinearLayout>(Resource.Id.lytExit);
            TextView lblLink = FindViewById<TextView>(Resource.Id.lblLink);
            ImageButton btnBack = FindViewById<ImageButton>(Resource.Id.btnBack);
            

            Utils.ChangeColorStatusBar(this);

            // Reopened on each OnCreate into a static field, and [0] needs at least one stored
            // row.
            DB_LogWeb = new data_logweb(PathDB.DBWeb);
            lblLink.Text = DB_LogWeb[0].UserAgen;

            btnBack.Click += (a, b) => this.OnBackPressed();
            lytExit.Click += (a, b) => Utils.PopUpYesNo("Keluar", "Yakin ingin keluar dari Web ALDERIX", "Ya", "Tidak", this, HandleClick);

        }



        /// <summary>
        /// Confirm callback of the exit popup; the dialog is passed to ExitWeb, and nothing here
        /// closes it.
        /// </summary>
        void HandleClick()
        {
            Android.App.ProgressDialog ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon tunggu", true, false);
            System.Threading.Tasks.Task.Run(() =>
            {
                Helper.HelperALDERIX.ExitWeb(ProgressDialog, this);
            });
        }


        private static data_logweb DB_LogWeb;
    }
}
