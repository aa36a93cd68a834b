/*
 * Form for registering a downline agent. It checks that name, address and phone are not blank. It
 * then sends them with the code of agent entry 0 and a markup to HelperALDERIX.RegisterDownline on
 * a background task, showing a progress dialog meanwhile.
 */
using Android.App;
using Android.OS;
using Android.Support.V7.App;
using Android.Runtime;
using Android.Widget;
using Android.Views;
using System;
using RenreTix.DB;
using RenreTix.Helper;
using RenreTix.List;

namespace RenreTix.Setting
{
    [Activity(Label = "TambahDownline", Theme = "@style/MyTheme.Base" ,WindowSoftInputMode = Android.Views.SoftInput.AdjustPan)]
    public class TambahDownline : Activity
    {
        ImageButton btnBack;

        EditText txtNama;
        EditText txtAlamat;
        EditText txtNoHP;
        EditText txtMarkup;

        Button btnSimpan;

        /// <summary>
        /// Kept as a field and handed to the helper together with this activity.
        /// </summary>
        Android.App.ProgressDialog ProgressDialog;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.TambahDownline);

            btnBack = FindViewById<ImageButton>(Resource.Id.btn_back);
                
            txtNama = FindViewById<EditText>(Resource.Id.txt_nama);
            txtAlamat = FindViewById<EditText>(Resource.Id.txt_alamat);
            txtNoHP = FindViewById<EditText>(Resource.Id.txt_no_hp);
            txtMarkup = FindViewById<EditText>(Resource.Id.txt_markup);
                
            btnSimpan = FindViewById<Button>(Resource.Id.btn_simpan);

            Utils.ChangeColorStatusBar(this);

            btnBack.Click += BtnBack_Click;

            btnSimpan.Click += BtnSimpan_Click;
            
        }

        private void BtnSimpan_Click(object sender, EventArgs e)
        {
            // Sent when the markup field is blank or whitespace, so "   " sends "0".
            string Markup = "0";
            // Trim is used only for the emptiness checks, and the untrimmed text is what gets
            // sent.
            if (string.IsNullOrEmpty(txtNama.Text.Trim()))
            {
                Utils.PopUpReplay("Nama Tidak Boleh Kosong", this);
                return;
            }
            else if (string.IsNullOrEmpty(txtAlamat.Text.Trim()))
            {
                Utils.PopUpReplay("Alamat Tidak Boleh Kosong", this);
                return;
            }
            else if (string.IsNullOrEmpty(txtNoHP.Text.Trim()))
            {
                Utils.PopUpReplay("No Handphone Tidak Boleh Kosong", this);
                return;
            }

            if (!string.IsNullOrEmpty(txtMarkup.Text.Trim()))
            {
                Markup = txtMarkup.Text;
            }

            ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, false);
            System.Threading.Tasks.Task.Run(() =>
            {
                // Requires ListAgent.Items to hold at least one entry, whose KodeAgent is passed
                // along. The fifth argument is always an empty string.
                HelperALDERIX.RegisterDownline(ProgressDialog, this, txtNama.Text, txtAlamat.Text, txtNoHP.Text, "", ListAgent.Items[0].KodeAgent, Markup);
            });
        }

        private void BtnBack_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }

        
    }
}
