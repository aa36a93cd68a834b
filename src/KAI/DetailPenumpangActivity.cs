/*
 * Edits one passenger entry in the shared List.ListDataPenumpangKAI list, picked by the index
 * passed in the "Position" extra. OnCreate reads the "Jenis" extra and shows either the ID field
 * or the date field. It then prefills name and ID from that entry. The date view opens a picker
 * that writes ddMMyyyy text back into it. BtnSimpan_Click checks the visible fields, writes them
 * into the same list entry and returns to the previous screen, so the changes reach the caller
 * only through the shared list.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.IO;
using RenreTix.Adapter;
using RenreTix.Helper;

namespace RenreTix.KAI
{
    [Activity(Label = "DetailPenumpangActivity", Theme = "@style/MyTheme.Base", WindowSoftInputMode = SoftInput.AdjustPan, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class DetailPenumpangActivity : Activity
    {
        ImageView ImgBack;
        /// <summary>
        /// Index into List.ListDataPenumpangKAI.Items of the entry being edited; every read and
        /// write in this activity uses it.
        /// </summary>
        int Position;
        EditText txtNamaPemesanKAI, txtIDPemesanKAI;

        TextView TvPenumpang,TvKeterangan,TvTanggalLahir,txtTanggalLahir;
        View LineTglLahir;
        /// <summary>
        /// Value of the "Jenis" extra. Only the exact string "Bayi" switches the screen to the date
        /// layout; any other value, null included, gets the ID layout.
        /// </summary>
        string jenis;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.DetailPenumpangKAI);

            ImgBack = FindViewById<ImageView>(Resource.Id.ImgBack);
            var LineID = FindViewById<TextView>(Resource.Id.LineID);
            TvPenumpang = FindViewById<TextView>(Resource.Id.TvPenumpang);
            TvKeterangan = FindViewById<TextView>(Resource.Id.TvKeterangan);
            TvTanggalLahir = FindViewById<TextView>(Resource.Id.TvTanggalLahir);
            txtIDPemesanKAI = FindViewById<EditText>(Resource.Id.txtIDPemesanKAI);
            txtNamaPemesanKAI = FindViewById<EditText>(Resource.Id.txtNamaPemesanKAI);
            txtTanggalLahir = FindViewById<TextView>(Resource.Id.txtTanggalLahir);
            LineTglLahir = FindViewById<View>(Resource.Id.LineTglLahir);

            Utils.ChangeColorStatusBar(this);
            this.jenis = Intent.GetStringExtra("Jenis") ?? null;
            // The extra is a string. A missing one gives null, which Convert.ToInt32 turns into 0,
            // so the first entry is edited. A non-numeric string throws here.
            this.Position = Convert.ToInt32(Intent.GetStringExtra("Position") ?? null);

            if(jenis == "Bayi")
            {
                LineID.Visibility = ViewStates.Gone;
                txtIDPemesanKAI.Visibility = ViewStates.Gone;
                TvKeterangan.Visibility = ViewStates.Gone;

                // Preset to today as eight digits (day, month, four-digit year), the same format
                // the picker writes.
                txtTanggalLahir.Text = DateTime.Now.ToString("ddMMyyyy");
                TvPenumpang.Text = "Nama Penumpang Bayi";
            }
            else
            {
                TvTanggalLahir.Visibility = ViewStates.Gone;
                txtTanggalLahir.Visibility = ViewStates.Gone;
                LineTglLahir.Visibility = ViewStates.Gone;
            }

            // Set in both branches, but only visible when jenis is not "Bayi", because the first
            // branch hides it.
            TvKeterangan.Text = "Penumpang < 17 tahun jika tidak memiliki ID, isi ID dengan tanggal lahir dengan format DDMMyyyy ex:10022010";

            // Both fields are loaded even in the "Bayi" layout, where the ID field is hidden;
            // saving then writes that unchanged ID back to the entry.
            txtIDPemesanKAI.Text = List.ListDataPenumpangKAI.Items[Position].IDPenumpang;
            txtNamaPemesanKAI.Text = List.ListDataPenumpangKAI.Items[Position].NamaPenumpang;

            FindViewById<Button>(Resource.Id.BtnSimpan).Click += BtnSimpan_Click;
            ImgBack.Click += ImgBack_Click;
            txtTanggalLahir.Click += TxtTanggalLahir_Click;
        }

        private void TxtTanggalLahir_Click(object sender, EventArgs e)
        {
            // Utils.typeDate is static and shared with other screens that open the same Utils
            // picker (HomeKAI sets 2), so it is set right before each Show.
            Utils.typeDate = 3;
            Utils.DatePickerFragment.NewInstance(time =>
            {
                txtTanggalLahir.Text = string.Format("{0:ddMMyyyy}", time);
            }).Show(FragmentManager, Utils.DatePickerFragment.TAG);
        }

        private void ImgBack_Click(object sender, EventArgs e)
        {
            base.OnBackPressed();
        }

        private void BtnSimpan_Click(object sender, EventArgs e)
        {
            // Checks run in order and stop at the first failure with a popup: name first, then the
            // ID for non-"Bayi" entries or the date for "Bayi" entries. Nothing is written until
            // all of them pass.
            if (string.IsNullOrEmpty(txtNamaPemesanKAI.Text))
            {
                Utils.PopUpReplay("Harap isi nama penumpang", this);
                return;
            }

            if(jenis != "Bayi"){
                if (string.IsNullOrEmpty(txtIDPemesanKAI.Text))
                {
                    Utils.PopUpReplay("Harap isi ID penumpang", this);
                    return;
                }
            }
            else if (string.IsNullOrEmpty(txtTanggalLahir.Text))
            {
                Utils.PopUpReplay("Harap isi Tanggal Lahir", this);
                return;
            }

            List.ListDataPenumpangKAI.Items[Position].IDPenumpang = txtIDPemesanKAI.Text;
            List.ListDataPenumpangKAI.Items[Position].NamaPenumpang = txtNamaPemesanKAI.Text;

            // Non-"Bayi" entries get Kursi built from the index, so Position 2 stores "E2". "Bayi"
            // entries keep their Kursi and store the date text instead.
            if (jenis != "Bayi")
            {
                List.ListDataPenumpangKAI.Items[Position].Kursi = "E" + Position;
            }
            else
            {
                List.ListDataPenumpangKAI.Items[Position].TglLahir = txtTanggalLahir.Text;
            }

            // Set to 1 only after a successful save; a failed check returns earlier and leaves the
            // static field as it was.
            PesanKAIActivity.snack = 1;

            // The keyboard is hidden before leaving so it does not stay open over the previous
            // screen.
            Utils.SetHideSoftKeyboard(txtIDPemesanKAI);
            base.OnBackPressed();
        }
    }
}
