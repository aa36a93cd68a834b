/*
 * Shows the hotel held in ListDataDekripsiHotel.Items[0]: name, address, star rating, current and
 * struck-through old price, a description shortened to 300 characters, a photo pager over
 * ListDataFotoHotel.Items, and a map pin. Token and RefFM are read from ListDataCoreHotel.Items[0]
 * in OnCreate and later sent to HelperHotel.PilihKamar on a background task when the user picks a
 * room. Two other buttons open the full description and the facilities tabs. The map position is
 * worked out before the map is requested, so OnMapReady, which runs later, can place the marker.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using Android.Graphics;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Locations;
using Android.Support.V4.View;
using Android.Support.V7.App;
using RenreTix.Adapter;
using RenreTix.Helper;
using RenreTix.List;
using Android.Views;

namespace RenreTix.Hotel
{
    [Activity(Label = "DetailHotelActivity", Theme = "@style/MyTheme.Base")]
    public class DetailHotelActivity : AppCompatActivity, IOnMapReadyCallback
    {
        #region Deklarasi
        Button btnPilihKamar, btnDeskripsi, btnFasilitas;
        TextView txtNama, txtArea, txtDeskripsiSingkat, txtHarga, txtHargaLama;
        RatingBar RatingHotel;
        ViewPager ViewPager;
        CustomBannerDekripsiHotelAdapter adapter;
        ProgressDialog ProgressDialog;

        //GOOGLEMAP:
        GoogleMap GMap;
        /// <summary>
        /// Stays null when the hotel has no latitude or longitude, and OnMapReady then shows the
        /// map without a marker or camera move.
        /// </summary>
        LatLng Position;
        #endregion

        ImageView ImgBack;

        static string deskripsi;
        /// <summary>
        /// Copied from ListDataCoreHotel.Items[0] on each OnCreate and used by the room-selection
        /// request.
        /// </summary>
        static string Token, RefFM;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.SetContentView(Resource.Layout.activity_detail_hotel);

            btnPilihKamar = FindViewById<Button>(Resource.Id.btnPilihKamar);
            txtNama = FindViewById<TextView>(Resource.Id.txtHead);
            txtArea = FindViewById<TextView>(Resource.Id.txtArea);
            RatingHotel = FindViewById<RatingBar>(Resource.Id.ratingHotel);
            txtDeskripsiSingkat = FindViewById<TextView>(Resource.Id.txtDeskripsiSingkat);
            txtHarga = FindViewById<TextView>(Resource.Id.textView3);
            txtHargaLama = FindViewById<TextView>(Resource.Id.txtHargaLama);
            ViewPager = FindViewById<ViewPager>(Resource.Id.vp_detailHotel);
            btnDeskripsi = FindViewById<Button>(Resource.Id.btn_deskripsi);
            ImgBack = FindViewById<ImageView>(Resource.Id.imageBtn2);
            btnFasilitas = FindViewById<Button>(Resource.Id.btn_fasilitas);

            Utils.ChangeColorStatusBar(this);

            Token = ListDataCoreHotel.Items[0].Token;
            RefFM = ListDataCoreHotel.Items[0].RefFM;

            //googlemap : pinpoint
            if (ListDataDekripsiHotel.Items[0].Latitude != "" && ListDataDekripsiHotel.Items[0].Longitude != "")
            {
                Position = new LatLng(Convert.ToDouble(ListDataDekripsiHotel.Items[0].Latitude), Convert.ToDouble(ListDataDekripsiHotel.Items[0].Longitude));
            }

            SetUpMap();

            adapter = new CustomBannerDekripsiHotelAdapter(this, ListDataFotoHotel.Items);
            ViewPager.Adapter = adapter;
            #region DeskripsiHotel
            var item = ListDataDekripsiHotel.Items;
            txtNama.Text = item[0].Nama;
            txtArea.Text = item[0].Alamat;
            // Bintang must be an integer string, so the rating bar only ever gets whole stars.
            RatingHotel.Rating = Convert.ToInt32(item[0].Bintang);
            txtHarga.Text = item[0].Harga;
            // Draws the old price with a line through it.
            txtHargaLama.PaintFlags = PaintFlags.StrikeThruText;
            txtHargaLama.Text = item[0].HargaLama;
            // Descriptions over 300 characters are cut to their first 300, e.g. 450 characters
            // show 300; the full text reaches DeskripsiHotelActivity through the description
            // button.
            if (item[0].Deskripsi.Length > 300)
            {
                txtDeskripsiSingkat.Text = item[0].Deskripsi.Remove(300);
            }
            else
            {
                txtDeskripsiSingkat.Text = item[0].Deskripsi;
            }
            #endregion

            Utils.CloseProgressDialog(ProgressDialog);

            btnPilihKamar.Click += BtnPilihKamar_Click;
            btnDeskripsi.Click += BtnDeskripsi_Click;
            ImgBack.Click += ImgBack_Click;
            btnFasilitas.Click += BtnFasilitas_Click;

        }

        void BtnFasilitas_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(DetailFasilitasHotelActivity));
            StartActivity(intent);
        }

        void ImgBack_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }

        void BtnDeskripsi_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(DeskripsiHotelActivity));
            intent.PutExtra("Deskripsi", ListDataDekripsiHotel.Items[0].Deskripsi);
            StartActivity(intent);
        }

        void BtnPilihKamar_Click(object sender, EventArgs e)
        {
            #region tampilkan dialog
            // The dialog is kept in the field and passed to PilihKamar, which then runs on a pool
            // thread rather than the UI thread.
            ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, false);
            #endregion
            #region Kirim Data Hotel
            Task.Run(() =>
            {
                HelperHotel.PilihKamar(ProgressDialog, this, Token, RefFM);
            });
            #endregion
        }
        #region GOOGLEMAP
        void SetUpMap()
        {
            //googlemap
            if (GMap == null)
            {
                // A map is requested only when none is held yet; GetMapAsync calls OnMapReady on
                // this activity once the fragment's map is available.
                FragmentManager.FindFragmentById<MapFragment>(Resource.Id.mapHotel).GetMapAsync(this);
            }
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            GMap = googleMap;
            GMap.UiSettings.ZoomControlsEnabled = true;

            if (Position != null)
            {
                MarkerOptions marker = new MarkerOptions();
                marker.SetPosition(Position);
                GMap.AddMarker(marker);
                // Zoom level 17 centers closely on the pin.
                GMap.MoveCamera(CameraUpdateFactory.NewLatLngZoom(Position, 17));
            }
        }
        #endregion
    }

}
