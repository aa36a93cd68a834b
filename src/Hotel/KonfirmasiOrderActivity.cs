/*
 * Shows the final confirmation screen for a hotel booking and lets the user either confirm it with
 * a PIN or cancel it. OnCreate fills every label from the first item of the shared static lists
 * and from the six-entry "ID" string list in the starting intent. The toolbar arrow, the cancel
 * button and the back key all open the same yes/no popup, and "Ya" leads to HandleClickBatal,
 * which deletes the pending order on a background task. The order button asks for a PIN, and
 * HandleClick then sends the order data, the guest data and the PIN to HelperTiket.ConfirmTiket on
 * a background task.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Text.Method;
using Android.Widget;
using Android.Views;
using RenreTix.Helper;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using static Android.Widget.AdapterView;

namespace RenreTix.Hotel
{
    [Activity(Label = "KonfirmasiOrderActivity", Theme = "@style/MyTheme.Base")]
    public class KonfirmasiOrderActivity : Activity
    {
        private TextView txtIdOrder, txtNama, txtArea, txtTglCheckIn, txtTglCheckOut, txtTotal, txtKamarDipesan, txtNamaPemesan, txtNoHandphone, txtMail;
        //Data order
        private TextView txtItemID, txtTanggalOrder, txtPricePerNight, txtTotalHarga,  txtPajak, txtLayanan;
        private ImageButton btnOrder, btnBatal;
        private ImageView ImgArrow;
        private ProgressDialog ProgressDialog;
        private LinearLayout LinearSyarat;
        /// <summary>
        /// Static, so these values are shared by every instance of this activity and keep the last
        /// assignment made in OnCreate.
        /// </summary>
        private static string Token, RefFM;
        private static string Title, NamaDepan, NamaBelakang;
        /// <summary>
        /// Positions are fixed: 0 full name, 1 phone, 2 email, 3 first name, 4 last name, 5 title;
        /// a list shorter than six entries makes OnCreate throw while indexing.
        /// </summary>
        private IList<string> ID;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.KonfirmasiOrderLayout);

            ImgArrow = FindViewById<ImageView>(Resource.Id.ImgBack);
            txtIdOrder = FindViewById<TextView>(Resource.Id.txtIdOrder);
            txtNama = FindViewById<TextView>(Resource.Id.txtNama);
            txtArea = FindViewById<TextView>(Resource.Id.txtAlamat);
            txtTglCheckIn = FindViewById<TextView>(Resource.Id.txtTglCheckIn);
            txtTglCheckOut = FindViewById<TextView>(Resource.Id.txtTglCheckOut);
            txtTotal = FindViewById<TextView>(Resource.Id.txtTotal);
            txtKamarDipesan = FindViewById<TextView>(Resource.Id.txtKamarDipesan);
            btnOrder = FindViewById<ImageButton>(Resource.Id.BtnOrder);
            btnBatal = FindViewById<ImageButton>(Resource.Id.BtnBatal);
            txtNamaPemesan = FindViewById<TextView>(Resource.Id.txtNamaPemesan);
            txtNoHandphone = FindViewById<TextView>(Resource.Id.txtNoHandphone);
            txtMail = FindViewById<TextView>(Resource.Id.txtMail);
            LinearSyarat = FindViewById<LinearLayout>(Resource.Id.LinearSyarat);
            txtItemID = FindViewById<TextView>(Resource.Id.txtItemID);
            txtTanggalOrder = FindViewById<TextView>(Resource.Id.txtTanggalOrder);
            txtPricePerNight = FindViewById<TextView>(Resource.Id.txtPricePerNight);
            txtTotalHarga = FindViewById<TextView>(Resource.Id.txtTotalHarga);
            txtPajak = FindViewById<TextView>(Resource.Id.txtPajak);
            txtLayanan = FindViewById<TextView>(Resource.Id.txtLayanan);

            Utils.ChangeColorStatusBar(this);


            // Token and RefFM come from the first core-hotel item; the list must already hold at
            // least one item when this screen opens.
            Token = List.ListDataCoreHotel.Items[0].Token;
            RefFM = List.ListDataCoreHotel.Items[0].RefFM;
            ID = Intent.GetStringArrayListExtra("ID");
            txtNamaPemesan.Text = ID[0];
            txtNoHandphone.Text = ID[1];
            txtMail.Text = ID[2];
            NamaDepan = ID[3];
            NamaBelakang = ID[4];
            Title = ID[5];

            // Strips every HTML tag, then splits the remaining promo text on CRLF, so
            // "<b>Promo</b>\r\nSyarat" gives two lines, "Promo" and "Syarat".
            var tags = new Regex("<[^>]*>");
            var res = tags.Replace(List.ListDataOrderHotel.Items[0].Promo, "");
            var text = res.Split(new[] { "\r\n" }, StringSplitOptions.None);

            //Syarat
            LinearSyarat.RemoveAllViews();
            // When the first line is empty, only a single "-" is shown, even if later lines hold
            // text.
            if (text[0] == "")
            {
                TextView TextsPromo = new TextView(this);
                TextsPromo.Text = "-";
                TextsPromo.TextSize = 13;
                TextsPromo.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
                TextsPromo.SetTextColor(Android.Graphics.Color.ParseColor("#F58634"));
                LinearSyarat.AddView(TextsPromo);
            }
            else
            {
                for (int i = 0; i < text.Length; i++)
                {
                    TextView TextsPromo = new TextView(this);
                    TextsPromo.Text = text[i];
                    // The first line is drawn as a 13sp heading and every other line at 10sp, all
                    // bold and in the same colour.
                    if (i == 0)
                    {
                        TextsPromo.TextSize = 13;
                    }
                    else
                    {
                        TextsPromo.TextSize = 10;
                    }
                    TextsPromo.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
                    TextsPromo.SetTextColor(Android.Graphics.Color.ParseColor("#F58634"));
                    LinearSyarat.AddView(TextsPromo);
                }
            }
            //Syarat

            //Info Hotel
            txtIdOrder.Text = List.ListDataOrderHotel.Items[0].IDOrder;
            txtNama.Text = List.ListDataOrderHotel.Items[0].NamaHotel;
            txtArea.Text = List.ListDataDekripsiHotel.Items[0].Alamat;
            txtTglCheckIn.Text = Utils.DateFormat(List.ListDataGetListHotel.Items[0].CheckIn, 0);
            txtTglCheckOut.Text = Utils.DateFormat(List.ListDataGetListHotel.Items[0].CheckOut, 0);

            // double.Parse and "{0:n0}" both use the current culture, so "1500000" is shown with
            // thousands separators and no decimals, for example "IDR 1,500,000".
            txtTotal.Text = "IDR " + string.Format("{0:n0}", double.Parse(List.ListDataOrderHotel.Items[0].TotalBayar));
            txtKamarDipesan.Text = List.ListDataOrderHotel.Items[0].NamaKamar;
            //Info Hotel
            //Data Order
            txtItemID.Text = List.ListDataOrderHotel.Items[0].IDOrderDetail;
            // The order date is taken from the device clock at the moment the screen is built.
            txtTanggalOrder.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            txtPricePerNight.Text = "IDR " + string.Format("{0:n0}", double.Parse(List.ListDataOrderHotel.Items[0].PricePerNight));
            txtTotalHarga.Text = "IDR " + string.Format("{0:n0}", double.Parse(List.ListDataOrderHotel.Items[0].TotalHarga));
            txtPajak.Text = "IDR " + string.Format("{0:n0}", double.Parse(List.ListDataOrderHotel.Items[0].Pajak));
            // Only the exact string "0" shows "Gratis"; any other value, such as "0.00", goes
            // through double.Parse and the price format.
            if (List.ListDataOrderHotel.Items[0].Biaya == "0")
            {
                txtLayanan.Text = "Gratis";

            }
            else
            {
                txtLayanan.Text = "IDR " + string.Format("{0:n0}", double.Parse(List.ListDataOrderHotel.Items[0].Biaya));
            }
            //Data Order

            btnOrder.Click += BtnOrder_Click;
            btnBatal.Click += BtnBatal_Click;
            ImgArrow.Click += ImgArrow_Click;



        }

        private void ImgArrow_Click(object sender, EventArgs e)
        {
            Utils.PopUpYesNo("Konfirmasi", "Batalkan booking anda ?","Ya","Tidak",this, () => HandleClickBatal());
        }

        /// <summary>
        /// Does not call the base method, so the back key never closes this screen directly; it
        /// only opens the cancel confirmation.
        /// </summary>
        public override void OnBackPressed()
        {
            Utils.PopUpYesNo("Konfirmasi", "Batalkan booking anda ?","Ya","Tidak",this, () => HandleClickBatal());
        }

        private void BtnBatal_Click(object sender, EventArgs e)
        {
            Utils.PopUpYesNo("Konfirmasi", "Batalkan booking anda ?","Ya","Tidak",this, () => HandleClickBatal());
        }

        private void HandleClickBatal()
        {
            // The dialog is created on the UI thread before the background task starts, and the
            // helper receives it so it can close it when it finishes.
            ProgressDialog = Utils.SetProgressDialog(this, "", "Membatalkan Pesanan...", true, false);
            // The delete URL is read from the first order item inside the task, when the task
            // runs, not at the moment the user clicks.
            Task.Run(() => { HelperTiket.DeleteOrderTiket(ProgressDialog, this, Token, RefFM,List.ListDataOrderHotel.Items[0].UrlDeleteOrder,"1"); });
        }

        private void BtnOrder_Click(object sender, EventArgs e)
        {
            // The PIN typed into the popup is passed to HandleClick through the callback.
            Utils.PopUpPIN("Masukan Pin Anda", this, (x) => HandleClick(x));
        }

        private void HandleClick(string pin)
        {
            ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, false);
            // Email and phone are read from the displayed labels, which hold ID[2] and ID[1];
            // TotalBayar is passed as the raw string, and the whole ID list goes along with the
            // PIN.
            Task.Run(() => { HelperTiket.ConfirmTiket(ProgressDialog, this, Token, RefFM, List.ListDataOrderHotel.Items[0].UrlCekOut, List.ListDataOrderHotel.Items[0].IDOrder, List.ListDataOrderHotel.Items[0].IDOrderDetail, List.ListDataOrderHotel.Items[0].TotalBayar, Title, NamaDepan, NamaBelakang, txtMail.Text, txtNoHandphone.Text, "1", ID, pin); });           
        }
    }
}
