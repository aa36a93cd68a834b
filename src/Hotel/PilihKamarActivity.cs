/*
 * Shows the rooms of the selected hotel together with a stay summary, and offers a helper that
 * downloads an image into a Bitmap. OnCreate reads the token and the reference from the first
 * core-hotel item, fills the header from the hotel description and the search data, and passes the
 * room list to CustomListKamarHotelAdapter along with the token and the reference. DateOut turns a
 * dd-MM-yyyy string into a day, a short month name and a year.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using RenreTix.Adapter;
using RenreTix.List;
using System;
using System.Globalization;
using System.Net;

namespace RenreTix.Hotel
{
    [Activity(Label = "PilihKamarActivity", Theme = "@style/MyTheme.Base")]
    public class PilihKamarActivity : Activity
    {
        private ListView LvKamarHotel;
        CustomListKamarHotelAdapter adapter;
        private TextView txtNamaHotelBar, txtAlamatBar , txtCheckIn, txtMalam, txtKamar, txtJmlTamu, txtCheckOut;
        private static string Token, RefFM;
        private ProgressDialog ProgressDialog;
        private ImageButton ImgBack;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.PilihKamarHotelLayout);

            LvKamarHotel = FindViewById<ListView>(Resource.Id.LvKamarHotel);
            txtNamaHotelBar = FindViewById<TextView>(Resource.Id.txtNamaHotelBar);
            txtAlamatBar = FindViewById<TextView>(Resource.Id.txtDaerahToolbar);
            txtCheckIn = FindViewById<TextView>(Resource.Id.txtCheckIn);
            txtMalam = FindViewById<TextView>(Resource.Id.txtMalam);
            txtKamar = FindViewById<TextView>(Resource.Id.txtKamar);
            ImgBack = FindViewById<ImageButton>(Resource.Id.ImgBack);
            txtJmlTamu = FindViewById<TextView>(Resource.Id.txtJmlTamu);
            txtCheckOut = FindViewById<TextView>(Resource.Id.txtCheckOut);

            // Static fields, so these values are shared by every instance of this activity and are
            // set again on each OnCreate.
            Token = List.ListDataCoreHotel.Items[0].Token;
            RefFM = List.ListDataCoreHotel.Items[0].RefFM;

            var DekrpsiHotel = List.ListDataDekripsiHotel.Items;
            txtNamaHotelBar.Text = DekrpsiHotel[0].Nama;
            txtAlamatBar.Text = DekrpsiHotel[0].Alamat;
            txtCheckIn.Text = DateOut(List.ListDataGetListHotel.Items[0].CheckIn);
            txtCheckOut.Text = DateOut(List.ListDataGetListHotel.Items[0].CheckOut);
            txtMalam.Text = List.ListDataGetListHotel.Items[0].LamaMenginap + " Malam";
            txtKamar.Text = List.ListDataGetListHotel.Items[0].JmlKamar + " Kamar";
            txtJmlTamu.Text = List.ListDataGetListHotel.Items[0].JmlTamu + " Tamu";

            var DataKamar = List.ListDataKamar.Items;
            // The adapter receives the token and the reference so that it can handle a room choice
            // by itself; this activity wires no item click of its own.
            adapter = new CustomListKamarHotelAdapter(this, List.ListDataKamar.Items,ProgressDialog,Token, RefFM);
            LvKamarHotel.Adapter = adapter;

            Utils.ChangeColorStatusBar(this);

            ImgBack.Click += ImgBack_Click;
        }

        private void ImgBack_Click(object sender, EventArgs e)
        {
            base.OnBackPressed();
        }

        /// <summary>
        /// Downloads synchronously on the calling thread, so it has to run off the UI thread; it
        /// returns null on a download error, on an empty body, or when the bytes cannot be decoded.
        /// </summary>
        public static Bitmap GetImageBitmapFromUrl(string url)
        {
            Bitmap imageBitmap = null;
            using (var webClient = new WebClient())
            {
                byte[] imageBytes = null;
                try
                {
                    imageBytes = webClient.DownloadData(url);

                }
                catch (Exception ex)
                {
                    // Any exception from the download is swallowed, and the caller only sees a
                    // null result.
                    ex.ToString();
                    return null;
                }
                // A null or zero-length response skips decoding and leaves the result null.
                if (imageBytes != null && imageBytes.Length > 0)
                {
                    imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                }
            }
            return imageBitmap;
        }

        //Convert date
        private static string DateOut(string date)
        {
            CultureInfo culture = new CultureInfo("id-ID");
            // Throws a FormatException unless the input is exactly in dd-MM-yyyy form.
            DateTime DateInString = DateTime.ParseExact(date, "dd-MM-yyyy", CultureInfo.InvariantCulture);
            string DateShow = string.Format("{0:dd MMMM yyyy}", DateInString, culture);
            string DateDay = string.Format("{0:dd}", DateInString, culture);
            // The month name comes from the Indonesian culture and is cut to three letters
            // only when it is longer.
            string DateMonth = string.Format(culture, "{0:MMMM}", DateInString);
            // With the Indonesian culture, "Agustus" becomes "Agu", while "Mei" is left unchanged.
            if (DateMonth.Length > 3) DateMonth = DateMonth.Remove(3);
            string DateYear = string.Format("{0:yyyy}", DateInString, culture);
            return DateDay + " " + DateMonth + " " + DateYear;


        }
    }
}
