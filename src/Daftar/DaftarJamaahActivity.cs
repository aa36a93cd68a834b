/*
 * Registration form for a new member under the stored agent. The phone number comes from the local
 * agent database and is hidden. The user can start a DKM lookup on a background task, and the form
 * is validated in a fixed order before a background registration call. The static SelectedDKM list
 * holds the chosen DKM: OnCreate clears it, OnResume shows it whenever it is non-null, and
 * registration sends its first entry's Kode.
 */
using System;
using Android.App;
using Android.OS;
using Android.Support.V7.App;
using Android.Content;
using Android.Content.PM;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenreTix.DB;
using RenreTix.Helper;

using RenreTix.List;

namespace RenreTix.Daftar
{
    [Activity(Label = "DaftarJamaahActivity", Theme = "@style/MyTheme.Base", WindowSoftInputMode = Android.Views.SoftInput.AdjustPan | Android.Views.SoftInput.StateHidden)]
    public class DaftarJamaahActivity : Activity
    {
        private EditText txtNama;
        private EditText txtAlamat;
        private EditText txtNoHP;
        private EditText txtPin;
        private EditText txtKonfirmPIN;

        private TextView txtMesjid;
        private TextView txtAlamatDKM;

        /// <summary>
        /// Static, so it can be set from outside this activity and read when it resumes. Only the
        /// entry at index 0 is ever read.
        /// </summary>
        public static List<RenreTix.List.DKM> SelectedDKM = null;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.DaftarJamaah);
            txtNama = FindViewById<EditText>(Resource.Id.txtnama);
            txtAlamat = FindViewById<EditText>(Resource.Id.txtalmtidentitas);
            txtNoHP = FindViewById<EditText>(Resource.Id.txtnohandphone);
            txtPin = FindViewById<EditText>(Resource.Id.txtpinjamaah);
            txtKonfirmPIN = FindViewById<EditText>(Resource.Id.txtpinjamaahkonfirm);

            ImageButton btnback = FindViewById<ImageButton>(Resource.Id.backbutton);
            Button btnregis = FindViewById<Button>(Resource.Id.btnconfircreteacc);

            Utils.ChangeColorStatusBar(this);

            LinearLayout linearDKM = FindViewById<LinearLayout>(Resource.Id.linearDKM);
            txtMesjid = FindViewById<TextView>(Resource.Id.txtnamamesjid);
            txtAlamatDKM = FindViewById<TextView>(Resource.Id.txtalamatdkm);

            // Cleared on each creation so a DKM from an earlier form is not shown or sent.
            SelectedDKM = null;

            data_agent Agent = new data_agent(PathDB.PathDBAgen());
            // Needs at least one stored agent row. The number is hidden and disabled but still
            // checked for emptiness and sent on registration.
            txtNoHP.Text = Agent[0].NoHP;
            txtNoHP.Enabled = false;
            txtNoHP.Visibility = ViewStates.Gone;

            ImageView imgkonfirmpin = FindViewById<ImageView>(Resource.Id.imagekonfirmpin);
            TextView txtragkonfirmpin = FindViewById<TextView>(Resource.Id.txtkonfirmpin);
            imgkonfirmpin.Visibility = ViewStates.Gone;
            txtragkonfirmpin.Visibility = ViewStates.Gone;


            btnregis.Click += BtnRegis_Click;
            linearDKM.Click += LinearDKM_Click;


            btnback.Click += (s, e) => { OnBackPressed(); };
        }

        private void LinearDKM_Click(object sender, EventArgs e)
        {
            ProgressDialog ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, false);
            // DKMGetData runs on the thread pool with the wait dialog, this activity and 0.
            Task.Run(() =>
            {
                HelperALDERIX.DKMGetData(ProgressDialog, this, 0);
            });
        }

        private void BtnRegis_Click(object sender, EventArgs e)
        {
            // Runs before the empty check and matches anywhere, ignoring case. "Al Dkm" is
            // rejected, and so is any name merely containing those three letters.
            if (txtNama.Text.IndexOf("dkm", StringComparison.OrdinalIgnoreCase) != -1)
            {
                Utils.PopUpReplay("Nama Tidak Boleh Mengandung Kata DKM", this);
                return;
            }

            if (string.IsNullOrEmpty(txtNama.Text.Trim()))
            {
                Utils.PopUpReplay("Nama Tidak Boleh Kosong", this);
                return;
            }

            // CekKutip returns false to stop registration; the label names the field being
            // checked.
            if (!Utils.CekKutip(this, txtNama.Text, "Nama"))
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

            if (string.IsNullOrEmpty(txtPin.Text.Trim()))
            {
                Utils.PopUpReplay("PIN Tidak Boleh Kosong", this);
                return;
            }

            if (!Utils.CekKutip(this, txtPin.Text, "PIN"))
            {
                return;
            }

            // An exact, case-sensitive comparison of the untrimmed texts.
            if (txtPin.Text != txtKonfirmPIN.Text)
            {
                Utils.PopUpReplay("PIN Berbeda,Masukan Pin Yang Sama", this);
                return;
            }

            // Placeholder text means no DKM was chosen. One blank DKM is substituted so
            // SelectedDKM[0].Kode below is an empty string rather than a null list.
            if (txtMesjid.Text == "<Pilih DKM Masjid>")
            {
                SelectedDKM = new System.Collections.Generic.List<RenreTix.List.DKM>()
                {
                    new RenreTix.List.DKM{
                        Kode = string.Empty,
                        Nama = string.Empty,
                        Alamat = string.Empty
                    }
                };
            }

            ProgressDialog ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, false);
            Task.Run(() =>
            {
                // The texts are read inside the background task; the final argument is 1.
                HelperALDERIX.DKMRegisDownline(ProgressDialog, this, txtNama.Text, txtAlamat.Text, txtNoHP.Text, txtPin.Text, SelectedDKM[0].Kode, 1);
            });
        }

        protected override void OnResume()
        {
            // Null until a DKM has been chosen, so the placeholder text stays until then.
            if (SelectedDKM != null)
            {
                txtMesjid.Text = SelectedDKM[0].Nama;
                txtAlamatDKM.Text = SelectedDKM[0].Alamat;
                txtAlamatDKM.Visibility = ViewStates.Visible;
            }
            base.OnResume();
        }
    }
}
