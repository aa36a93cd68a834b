/*
 * Shows a registration form, fills the phone-number field from the first stored agent record, and
 * hides that field along with its icon and label. On submit, the name, address, phone, PIN and
 * security code are checked one at a time. The first failing check stops the handler. If all
 * checks pass, a progress dialog is shown and the registration helper call runs on a background
 * task. Tapping the underlined support text starts a support request the same way.
 */
using Android.App;
using RenreTix.Helper;
using Android.Widget;
using Android.Views;
using RenreTix.DB;
using Android.Graphics;
using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Views.InputMethods;

namespace RenreTix.Daftar
{
    [Activity(Label = "DaftarDKMActivity", Theme = "@style/MyTheme.Base", WindowSoftInputMode = Android.Views.SoftInput.StateHidden | Android.Views.SoftInput.AdjustPan)]
    public class DaftarDKMActivity : Activity
    {
        EditText txtNama, txtAlamat, txtNoHP, txtPIN, txtSecurityCode;
        TextView txtMesjid, txtAlamatDKM;
        Button btnSubmit;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.Act_daftar_dkm);

            txtNama = FindViewById<EditText>(Resource.Id.edt_namaDKM);
            txtAlamat = FindViewById<EditText>(Resource.Id.edt_alamatDKM);
            txtNoHP = FindViewById<EditText>(Resource.Id.edt_noHPDKM);
            txtPIN = FindViewById<EditText>(Resource.Id.edt_pinDKM);
            txtSecurityCode = FindViewById<EditText>(Resource.Id.edt_cs);
            btnSubmit = FindViewById<Button>(Resource.Id.btnSubmit);

           
            ImageButton imgBack = FindViewById<ImageButton>(Resource.Id.imgBack);

            TextView txtcs = FindViewById<TextView>(Resource.Id.txt_cs);

            Utils.ChangeColorStatusBar(this);

            // The phone number comes from the stored agent record at index 0. The field is
            // disabled and hidden, but it still carries the value that is validated and sent on
            // submit.
            data_agent db = new data_agent(PathDB.PathDBAgen());
            txtNoHP.Text = db[0].NoHP;
            txtNoHP.Enabled = false;
            txtNoHP.Visibility = ViewStates.Gone;

            ImageView ImgInNoHp = FindViewById<ImageView>(Resource.Id.imgInNoHP);
            TextView TxNoHp = FindViewById<TextView>(Resource.Id.txt_noHPDKM);

            ImgInNoHp.Visibility = ViewStates.Gone;
            TxNoHp.Visibility = ViewStates.Gone;

            txtcs.PaintFlags = PaintFlags.UnderlineText;
            txtcs.Click += TxtCS_Click;
            btnSubmit.Click += BtnSubmit_Click;

            imgBack.Click += (s, e) => {
                OnBackPressed();
            };
        }

        private void BtnSubmit_Click(object sender, EventArgs e)
        {
            // The checks run in form order. An empty or whitespace-only value shows its own popup.
            // When CekKutip returns false, the handler returns without showing any further popup
            // of its own.
            if (string.IsNullOrEmpty(txtNama.Text.Trim()))
            {
                Utils.PopUpReplay("Nama Tidak Boleh Kosong", this);
                return;
            }
            if(!Utils.CekKutip(this, txtNama.Text, "Nama"))
            {
                return;
            }
            if (string.IsNullOrEmpty(txtAlamat.Text.Trim()))
            {
                Utils.PopUpReplay("Alamat Tidak Boleh Kosong", this);
                return;
            }
            if (!Utils.CekKutip(this, txtAlamat.Text, "Alamat"))
            {
                return;
            }
            if (string.IsNullOrEmpty(txtNoHP.Text.Trim()))
            {
                Utils.PopUpReplay("No Handphone Tidak Boleh Kosong", this);
                return;
            }
            if (string.IsNullOrEmpty(txtPIN.Text.Trim()))
            {
                Utils.PopUpReplay("PIN Tidak Boleh Kosong", this);
                return;
            }
            if (!Utils.CekKutip(this, txtPIN.Text, "PIN"))
            {
                return;
            }
            if (string.IsNullOrEmpty(txtSecurityCode.Text.Trim()))
            {
                Utils.PopUpReplay("Security Code Tidak Boleh Kosong", this);
                return;
            }
            if (!Utils.CekKutip(this, txtSecurityCode.Text, "Security Code"))
            {
                return;
            }
            // The dialog is created on the UI thread before the background task starts and is
            // passed to the helper. The EditText values are read when the task runs, not when the
            // button is pressed.
            ProgressDialog ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, false);
            Task.Run(() =>
            {
                HelperALDERIX.DKMRegisDownline(ProgressDialog, this, txtNama.Text, txtAlamat.Text, txtNoHP.Text, txtPIN.Text, txtSecurityCode.Text,0);
            });
        }

        private void TxtCS_Click(object sender, EventArgs e)
        {
            // The progress dialog is handed to GetSupport along with the activity and the argument
            // 1.
            ProgressDialog ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon tunggu", true, false);
            Task.Run(() =>
            {
                HelperALDERIX.GetSupport(ProgressDialog, this,1);
            });
        }
    }
}
