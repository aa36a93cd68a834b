/*
 * Registration screen. It prefills the phone number from the first stored agent record and hides
 * that field. The register button checks the entries, then sends a registration request on a
 * worker task while a progress dialog is shown. The server reply appears in a popup: a reply
 * containing "sukses" or "berhasil" closes the screen once the popup is dismissed. Otherwise the
 * popup shows the second backslash-separated part of the reply, or the whole reply when there is
 * no second part.
 */
using Android.App;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using RenreTix.DB;
using System;
using System.Threading.Tasks;

namespace RenreTix
{
    [Activity(Label = "Daftar", Theme = "@style/MyTheme.Base", WindowSoftInputMode = SoftInput.AdjustPan | SoftInput.StateHidden)]
    public class DaftarActivity : Activity
    {
        private Android.Widget.EditText txtNama;
        private Android.Widget.EditText txtAlamat;
        private Android.Widget.EditText txtNoHP;
        private Android.Widget.EditText txtPin;
        private Android.Widget.EditText txtKonfirmPIN;
        private Android.Widget.EditText txtKode;
        private Android.Widget.Button btnRegis;
        private Android.Widget.ImageButton btnBatal;
        private ProgressDialog ProgresDialog;

        /// <summary>
        /// Empty string when the referral box is blank or whitespace; otherwise the box text
        /// exactly as typed.
        /// </summary>
        private string KodeReferal;
        protected override void OnCreate(Bundle savedInstanceState)
        {

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Daftar);

            btnBatal = FindViewById<Android.Widget.ImageButton>(Resource.Id.btnBatalDaftar);
            txtNama = FindViewById<Android.Widget.EditText>(Resource.Id.txtNama);
            txtAlamat = FindViewById<Android.Widget.EditText>(Resource.Id.txtAlamat);
            txtNoHP = FindViewById<Android.Widget.EditText>(Resource.Id.txtNoHP);
            txtPin = FindViewById<Android.Widget.EditText>(Resource.Id.txtPIN);
            txtKonfirmPIN = FindViewById<Android.Widget.EditText>(Resource.Id.txtKonfirmPIN);
            txtKode = FindViewById<Android.Widget.EditText>(Resource.Id.txtReferal);
            btnBatal = FindViewById<Android.Widget.ImageButton>(Resource.Id.btnBatalDaftar);
            var btn = FindViewById<Android.Widget.Button>(Resource.Id.btnRegis);
            Utils.ChangeColorStatusBar(this);
            var d = new data_agent(PathDB.PathDBAgen());
            // Assumes the agent store holds at least one record; index 0 is read here and again in
            // Registrasi.
            txtNoHP.Text = d[0].NoHP;
            txtNoHP.Enabled = false;
            // The field is hidden and disabled, so the phone-number check in BtnRegis_Click fails
            // only if the stored record has no number.
            txtNoHP.Visibility = ViewStates.Gone;

            var lokasiImg = FindViewById<ImageView>(Resource.Id.imgLokasi);
            var lokasiTxt = FindViewById<TextView>(Resource.Id.textLocation);

            // The location image and label in this layout are not used on this screen.
            lokasiImg.Visibility = ViewStates.Gone;
            lokasiTxt.Visibility = ViewStates.Gone;
            btn.Click += BtnRegis_Click;
            btnBatal.Click += BtnBatal_Click;
        }

        private void BtnBatal_Click(object sender, EventArgs e)
        {
            this.Finish();
        }

        private void BtnRegis_Click(object sender, EventArgs e)
        {
            // The checks run in order and stop at the first failure, so only one popup appears.
            // Name, address and PIN are trimmed for the empty test but sent untrimmed.
            if(string.IsNullOrEmpty(txtNama.Text.Trim()))
            {
                Utils.PopUpReplay( "Nama Tidak Boleh Kosong", this);
                return;
            }
            if (string.IsNullOrEmpty(txtAlamat.Text.Trim()))
            {
                Utils.PopUpReplay("Alamat Tidak Boleh Kosong", this);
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
            // Compared untrimmed, so a trailing space in only one of the two fields counts as a
            // mismatch.
            if (txtPin.Text != txtKonfirmPIN.Text)
            {
                Utils.PopUpReplay("PIN Berbeda,Masukan Pin Yang Sama", this);
                return;
            }

            if (string.IsNullOrEmpty(txtKode.Text.Trim()))
            {

                KodeReferal = string.Empty;
            }
            else
            {

                KodeReferal = txtKode.Text;
            }
            // The dialog is kept in a field so that Registrasi can close it when the worker
            // finishes.
            ProgresDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, false);
            // Registrasi runs off the UI thread so that the network call does not block the
            // screen.
            Task.Run(() => {
                Registrasi();
            });

        }


        private void Registrasi()
        {
            var d = new data_agent(PathDB.PathDBAgen());
            // DeviceId and Keys come from the stored agent record; the other fields are read from
            // the form.
            var OBJ = new Jos.Client.AppJos.Komunitas.Registrasi.Anggota
            {
                Nama = txtNama.Text,
                Alamat =txtAlamat.Text,
                NoHp = txtNoHP.Text,
                Pin = txtPin.Text,
                DeviceId = d[0].DeviceID,
                Keys = d[0].Keys,
                KodeRefferal=KodeReferal
            };
            string result = OBJ.Send();
            Utils.CloseProgressDialog(ProgresDialog);
            // Success is detected as a case-insensitive substring anywhere in the reply.
            if (result.IndexOf("sukses", StringComparison.OrdinalIgnoreCase) != -1 ||
                result.IndexOf("berhasil", StringComparison.OrdinalIgnoreCase) != -1)
            {
                Utils.PopUpReplay(result, this, this.Finish);
                return;
            }
            else
            {
                // For a reply of the form "x\message" the popup shows "message"; a reply with no
                // backslash is shown whole.
                string[] a = result.Split ('\\');
                if (a.Length > 1)
                {
                    Utils.PopUpReplay(a[1], this);
                    return;
                }
                else
                {
                    Utils.PopUpReplay(result, this);
                    return;
                }
            }
        }
    }
}
