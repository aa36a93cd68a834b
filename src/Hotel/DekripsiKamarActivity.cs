/*
 * Shows one room from ListDataKamar.Items, chosen by the "Position" intent extra: its price,
 * description and name, a facility grid, a photo pager, and the hotel policy text that matches the
 * room name. Facilities and photo URLs arrive as '#'-separated strings and are split into the
 * shared static lists ListDataFasilitaskamar and ListDataFotoKamar. Both lists are cleared first,
 * so entries from a previously opened room do not remain. The grid gets a fixed height computed by
 * measuring its item views. Without a position the screen backs out.
 */
using System;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using Android.Graphics;
using Android.Support.V4.View;
using RenreTix.Adapter;
using RenreTix.List;
using Android.Views;

namespace RenreTix.Hotel
{
    [Activity(Label = "DekripsiKamar", Theme = "@style/MyTheme.Base")]
    public class DekripsiKamarActivity : Activity
    {
        #region Deklarasi
        ImageButton ImgBack;
        TextView txtHarga, txtDeskripsiSingkat, txtHeadHotel, txtInformation;
        GridView GridFasilitas;
        ViewPager VpDetailKamar;
        #endregion
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_dekripsi_kamar);
            ImgBack = FindViewById<ImageButton>(Resource.Id.imageBtn2);
            txtHarga = FindViewById<TextView>(Resource.Id.textView3);
            GridFasilitas = FindViewById<GridView>(Resource.Id.grid_fasilitas);
            txtDeskripsiSingkat = FindViewById<TextView>(Resource.Id.txtDeskripsiSingkat);
            txtHeadHotel = FindViewById<TextView>(Resource.Id.txtHeadHotel);
            txtInformation = FindViewById<TextView>(Resource.Id.txtInformation);
            VpDetailKamar = FindViewById<ViewPager>(Resource.Id.vp_detail_kamar);

            Utils.ChangeColorStatusBar(this);

            var Position = Intent.GetStringExtra("Position") ?? null;

            if(Position != null)
            {
                #region Pengambilan Data Kamar
                var ItemKamar = ListDataKamar.Items[Convert.ToInt32(Position)];

                //menampilkan harga yang dipilih
                txtHarga.Text = "IDR " + string.Format("{0:n0}", double.Parse(ItemKamar.Harga));
                //menampilkan deskripsi kamar
                txtDeskripsiSingkat.Text = ItemKamar.DeskripsiKamar;
                //menampilkan nama kamar yang dipilih
                txtHeadHotel.Text = ItemKamar.Nama;

                #endregion
                #region Menampilkan Gridview fasilitas
                // The list is static and shared, so it is emptied before the split results are
                // added; a string without '#' yields one facility, and an empty string yields one
                // empty entry.
                ListDataFasilitaskamar.Items.Clear();
                var pisahfasilitas = ItemKamar.Fasilitas.Split('#');

                for (int i = 0; i < pisahfasilitas.Length; i++)
                {
                    ListDataFasilitaskamar.Items.Add(new Fasilitaskamar()
                    {
                        Fasilitas = pisahfasilitas[i]
                    });
                }

                var adapterGridfasilitas = new CustomGridFasilitasKamar(ListDataFasilitaskamar.Items);
                GridFasilitas.Adapter = adapterGridfasilitas;

                int TinggiItemGridfasilitas = 0;
                // Only about two thirds of the items are measured, because the bound is Count /
                // 1.5: 6 facilities measure items 0 to 3 (6 / 1.5 = 4), and 7 facilities measure
                // items 0 to 4 (4.67). Each view is built fresh from the adapter and measured with
                // an unspecified size.
                for (int i = 0; i < adapterGridfasilitas.Count / 1.5; i++)
                {
                    var listitem = adapterGridfasilitas.GetView(i, null, GridFasilitas);
                    listitem.Measure(0, 0);
                    TinggiItemGridfasilitas += listitem.MeasuredHeight;
                }

                // The summed heights plus 10 pixels become the grid's fixed height, e.g. four
                // measured items of 60 give 250.
                GridFasilitas.LayoutParameters.Height = (TinggiItemGridfasilitas) + 10;
                // Stops the grid from taking focus.
                GridFasilitas.Focusable = false;
                #endregion

                #region Menampilkan Banner photo
                // Cleared for the same reason as the facility list; each '#'-separated piece
                // becomes one photo URL page in the pager.
                ListDataFotoKamar.Items.Clear();
                var pisahphotoroom = ItemKamar.FotoRoom.Split('#');

                for (int i = 0; i < pisahphotoroom.Length; i++)
                {
                    ListDataFotoKamar.Items.Add(new FotoKamar()
                    {
                        UrlGambar = pisahphotoroom[i]
                    });
                }

                var adapterBanner = new CustomBannerFasilitasKamarAdapter(this, ListDataFotoKamar.Items);
                VpDetailKamar.Adapter = adapterBanner;
                #endregion

                #region Kebijakan Hotel Page
                string Konten = string.Empty;
                // Each policy entry is a '|'-separated string whose first field is a room name.
                // The first entry whose first field equals this room's name is shown with every
                // '|' turned into a line break, so "Deluxe|No smoking|Check-in 14.00" becomes
                // three lines. With no match the text stays empty.
                for (int i = 0; i < ListDataKebijakanHotel.Items.Count; i++)
                {
                    var pisahkonten = ListDataKebijakanHotel.Items[i].Kebijakan.Split('|');
                    if (pisahkonten[0].Equals(ItemKamar.Nama))
                    {
                        Konten = ListDataKebijakanHotel.Items[i].Kebijakan.Replace('|', '\n');
                        break;
                    }

                }
                txtInformation.Text = Konten;
                #endregion
            }
            else
            {
                // Backs out when no position was passed; OnCreate still continues and hooks up the
                // back button below.
                OnBackPressed();
            }
            ImgBack.Click += ImgBack_Click;
        }
        void ImgBack_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }

        static string DateOut(string date)
        {
            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("id-ID");
            var Date = DateTime.ParseExact(date, "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
            string da = string.Format("{0:dd MMMM yyyy}", Date, culture);
            var d = string.Format("{0:dd}", Date, culture);
            var M = string.Format("{0:MMMM}", Date, culture).Remove(3);
            var y = string.Format("{0:yyyy}", Date, culture);

            return d + " "+M + " " +y;
        }
    }

}
