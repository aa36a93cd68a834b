/*
 * The final confirmation screen before payment. It shows the booker's name, phone and room, taken
 * from the "Data" extra, together with the hotel and stay details from the shared lists. Pressing
 * pay opens a PIN popup, and the entered PIN flows into HandleClick, which calls
 * HelperTiket.PayTiket on a background thread with the agent code, the booking's RefFM, the total
 * price and the booker details.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Glide = Com.Bumptech.Glide.Glide;
using Alderix.Client;
using RenreTix.List;
using RenreTix.Adapter;
using RenreTix.Helper;

namespace RenreTix.HotelRaldania
{
    [Activity(Label = "HotelKonfirmasiActivity", Theme = "@style/MyTheme.Base")]
    public class HotelKonfirmasiActivity : Activity
    {
        private string Data;
        /// <summary>
        /// Holds the name, the phone number and the room name, in that order, for PayTiket.
        /// </summary>
        private List<string> Pemesan = new List<string>();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.HotelKonfirmasi);
            ImageButton btnback = FindViewById<ImageButton>(Resource.Id.Back);
            TextView txtNama = FindViewById<TextView>(Resource.Id.txtNama);
            TextView txtNoHp = FindViewById<TextView>(Resource.Id.txtNoHp);
            TextView txtNamaHotel = FindViewById<TextView>(Resource.Id.txtNamaHotel);
            TextView txtAlamat = FindViewById<TextView>(Resource.Id.txtAlamat);
            TextView txtKamarDipesan = FindViewById<TextView>(Resource.Id.txtKamarDipesan);
            TextView txtTglCekin = FindViewById<TextView>(Resource.Id.txtTglCekin);
            TextView txtTglCekOut = FindViewById<TextView>(Resource.Id.txtTglCekOut);
            TextView txtJmlKamar = FindViewById<TextView>(Resource.Id.txtJmlKamar);
            TextView txtLamaMenginap = FindViewById<TextView>(Resource.Id.txtLamaMenginap);
            TextView txtHarga = FindViewById<TextView>(Resource.Id.txtHarga);
            Button btnBayar = FindViewById<Button>(Resource.Id.btnBayar);
            Button btnEdit = FindViewById<Button>(Resource.Id.btnEdit);
            LinearLayout LLViewTmesan = FindViewById<LinearLayout>(Resource.Id.linearLayout6);

           
            // The extra must be "name|phone|room". If it is missing, Data is null and Split
            // throws; if it has fewer than three parts, the indexing below throws.
            Data = Intent.GetStringExtra("Data") ?? null;
            var split = Data.Split('|');
            Utils.ChangeColorStatusBar(this);
            Pemesan.Add(split[0]);
            Pemesan.Add(split[1]);
            Pemesan.Add(split[2]);
            txtNama.Text = split[0];
            txtNoHp.Text = split[1];
            txtNamaHotel.Text = ListDataDetailHotelRaldania.Items[0].NamaHotel;
            txtAlamat.Text = ListDataDetailHotelRaldania.Items[0].Alamat;
            txtKamarDipesan.Text = split[2];
            txtTglCekin.Text = Utils.DateFormat(ListDataCariHotelRaldania.Items[0].TglCekIn,0);
            txtTglCekOut.Text = Utils.DateFormat(ListDataCariHotelRaldania.Items[0].TglCekOut, 0);
            txtJmlKamar.Text = ListDataCariHotelRaldania.Items[0].JumlahKamar + " Kamar";
            txtLamaMenginap.Text = ListDataCariHotelRaldania.Items[0].LamaMenginap + " Malam";
            txtHarga.Text = Utils.ToRupiah(Convert.ToInt32(ListDataDetailHotelRaldania.Items[0].HargaTotal));
            // The linearLayout6 section is hidden on every open of this screen.
            LLViewTmesan.Visibility = ViewStates.Gone;
            btnback.Click += (a, b) =>
            {
                OnBackPressed();
            };

            btnEdit.Click += (a, b) =>
            {
                OnBackPressed();
            };

            btnBayar.Click += BtnBayar_Click;
        }


        private void BtnBayar_Click(object sender, EventArgs e)
        {
            Utils.PopUpPIN("Masukan Pin Anda", this, HandleClick);
        }

        /// <summary>
        /// Runs with the PIN entered in the popup. The progress dialog is created on the UI thread,
        /// and the payment call runs on a thread-pool thread. The string "HOTDI" is passed twice,
        /// and the Pemesan list is passed as built in OnCreate.
        /// </summary>
        private void HandleClick(string PIN)
        {
            ProgressDialog ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, false);
            Task.Run(() =>
            {
                HelperTiket.PayTiket(ProgressDialog, this, ListAgent.Items[0].KodeAgent, PIN, ListDataDetailHotelRaldania.Items[0].RefFM, "HOTDI", "HOTDI", ListDataDetailHotelRaldania.Items[0].HargaTotal, Pemesan);
            });
        }

    }
}
