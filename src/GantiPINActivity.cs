/*
 * Changes the agent's PIN. The save button shows a cancelable progress dialog, then runs
 * HelperALDERIX.GantiPIN on a background task. It passes the agent code from the first ListAgent
 * entry and the old and new PIN text exactly as entered.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using RenreTix.Helper;
using RenreTix.List;

namespace RenreTix
{
    [Activity(Label = "GantiPINActivity", Theme = "@style/MyTheme.Base")]
    public class GantiPINActivity : Activity
    {
        EditText txtPINLama, txtPinBaru;
        Button btnProses;
        ProgressDialog ProgressDialog;
        ImageButton btnBack;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_GantiPNN);
         
            txtPINLama = FindViewById<EditText>(Resource.Id.txt_PINlama);
            txtPinBaru = FindViewById<EditText>(Resource.Id.txt_PINBaru);
            btnProses = FindViewById<Button>(Resource.Id.btnSimpan);
            btnBack = FindViewById<ImageButton>(Resource.Id.btn_back_gantiPIN);

            Utils.ChangeColorStatusBar(this);
            btnProses.Click += BtnProses_Click;
            btnBack.Click += BtnBack_Click;
        }

        private void BtnBack_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }

        private void BtnProses_Click(object sender, EventArgs e)
        {
            // The final true makes the dialog cancelable by the user; it is kept in a field and
            // handed to the helper.
            ProgressDialog = Android.App.ProgressDialog.Show(this, "", "Mohon Tunggu...", true, true);

            // Both fields are read inside the task lambda, off the UI thread; ListAgent must hold
            // at least one agent or this throws.
            System.Threading.Tasks.Task.Run(() => HelperALDERIX.GantiPIN(ProgressDialog,this, ListAgent.Items[0].KodeAgent, txtPINLama.Text, txtPinBaru.Text));
           
        }
    }
}
