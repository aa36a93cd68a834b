/*
 * Shows one hotel's detail page, with photos in a ViewPager and rating, name and address taken
 * from the hotel list at the intent's "Position" index. Stay dates, nights and room count come
 * from the first search entry. Room types come from the static room list and fill a ListView whose
 * height is computed from its rows, so every row shows at once. DateOut turns the stored
 * day-month-year dates into a short Indonesian form.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using RenreTix.List;
using RenreTix.Adapter;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.View;
using Android.Support.V4.Content;
using Java.Text;
using System.Globalization;

namespace RenreTix.HotelRaldania
{
    [Activity(Label = "HotelDetailActivity", Theme = "@style/MyTheme.Base", WindowSoftInputMode = SoftInput.StateAlwaysVisible, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class HotelDetailActivity : Activity
    {
        private ListView LvKamar;
        private ImageView ImgBack;
        private ViewPager VpDetailHotel;
        private TextView txtNama;
        private TextView txtArea;
        private TextView txtMalam;
        private TextView txtCheckIn;
        private TextView txtCheckOut;
        private TextView txtKamar;
        private TextView txtDeskripsiSingkat;
  
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.HotelDetail);

            ImgBack = FindViewById<ImageView>(Resource.Id.imgBackDetalPesanan);
            LvKamar = FindViewById<ListView>(Resource.Id.lvListKamarHotel);
            VpDetailHotel = FindViewById<ViewPager>(Resource.Id.vpDetailHotel);
            txtNama = FindViewById<TextView>(Resource.Id.txtHotelTitle);
            txtArea = FindViewById<TextView>(Resource.Id.txtArea);
            txtMalam = FindViewById<TextView>(Resource.Id.txtMalam);
            txtCheckIn = FindViewById<TextView>(Resource.Id.txtCheckIn);
            txtCheckOut = FindViewById<TextView>(Resource.Id.txtCheckOut);
            txtKamar = FindViewById<TextView>(Resource.Id.txtJumlahKamar);
            txtDeskripsiSingkat = FindViewById<TextView>(Resource.Id.txtDetail);
            RatingBar ratingBar = FindViewById<RatingBar>(Resource.Id.ratingBar);
            Utils.ChangeColorStatusBar(this);

            // A missing extra stays null, and Convert.ToInt32 below turns null into 0, which
            // selects the first hotel.
            string Position = Intent.GetStringExtra("Position") ?? null;

            // Image references are '#'-separated and each piece becomes one page, so an empty
            // string still yields one empty entry.
            string[] items = ListDataDetailHotelRaldania.Items[0].Gambar.Split('#');

            List<string> gambar = new List<string>();

            for (int i = 0; i < items.Length; i++)
            {
                gambar.Add(items[i]);
            }

            CustomFotoDetailHotelWisataAdapter a = new CustomFotoDetailHotelWisataAdapter(this, gambar);
            VpDetailHotel.Adapter = a;

            // Bintang is text parsed with the current culture; a non-numeric value throws.
            ratingBar.Rating = float.Parse(ListDataHotelRaldania.Items[Convert.ToInt32(Position)].Bintang);
            txtKamar.Text = ListDataCariHotelRaldania.Items[0].JumlahKamar.ToString() + " Kamar";
            txtMalam.Text = ListDataCariHotelRaldania.Items[0].LamaMenginap + " Malam";
            txtCheckIn.Text = DateOut(ListDataCariHotelRaldania.Items[0].TglCekIn);
            txtCheckOut.Text = DateOut(ListDataCariHotelRaldania.Items[0].TglCekOut);
            txtNama.Text = ListDataHotelRaldania.Items[Convert.ToInt32(Position)].Nama;
            txtArea.Text = ListDataHotelRaldania.Items[Convert.ToInt32(Position)].Alamat;
            txtDeskripsiSingkat.Text = ListDataDetailHotelRaldania.Items[0].InformasiHotel;

            CustomListKamarHotelWisataAdapter b = new CustomListKamarHotelWisataAdapter(ListDataKamarHotelRaldania.Items, this);
            LvKamar.Adapter = b;
            // Each row is built and measured with unspecified size (0, 0), and the heights are
            // summed. For example, three rows of 100 px with 2 px dividers give 300 + 2*2 + 10 =
            // 314 px.
            int itemHeight = 0;
            for (int i = 0; i < b.Count; i++)
            {
                View listItem = b.GetView(i, null, LvKamar);
                listItem.Measure(0, 0);
                itemHeight = itemHeight + listItem.MeasuredHeight;

            }
            LvKamar.LayoutParameters.Height = itemHeight + (LvKamar.DividerHeight * (b.Count - 1)) + 10;

            ImgBack.Click += delegate
            {
                OnBackPressed();
            };

        }

        /// <summary>
        /// Parses "dd-MM-yyyy" with the invariant culture, so any other layout throws
        /// FormatException. It then rebuilds the date as the day, the Indonesian month name cut to
        /// three letters, and the year, so day 07 of March becomes "07 Mar" followed by the year.
        /// </summary>
        private static string DateOut(string date)
        {
            CultureInfo Culture = new CultureInfo("id-ID");
            DateTime dt = DateTime.ParseExact(date, "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
            string convert = string.Format(Culture, "{0:dd MMMM yyyy}", dt);
            string date1 = string.Format(Culture, "{0:dd}", dt);
            // The month name is cut to three letters only when it is longer, as "Mei" is not.
            string date2 = string.Format(Culture, "{0:MMMM}", dt);
            if (date2.Length > 3) date2 = date2.Remove(3);
            string date3 = string.Format(Culture, "{0:yyyy}", dt);
            return date1 + " " + date2 + " " + date3;
        }
    }
}
