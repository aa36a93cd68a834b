/*
 * Fills a screen with one order's details and lets the user save that screen as a PNG and share
 * it. OnCreate reads the IsSee extra to choose the source. With "0" it reads from static list
 * classes: booking, orderer, schedules, core search data and passengers. With "1" it parses the
 * "Data" extra, a backslash-separated string whose fields are split again on '&' (Pergi and Pulang
 * parts), '#' (segments or passengers) and '|' (single fields). The save button leads, either
 * directly or through the storage permission flow, to getBitmapFromView on the root layout and
 * then to saveImage, which writes the file and offers Share. sdCardPath is set in OnCreate, and
 * saveImage sets filePath and trxname, which Share reads afterwards.
 */
using Android.App;
using Android.Widget;
using Android.Content.PM;
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V7.App;
using Android.OS;
using Android.Media;
using RenreTix.Adapter;
using Android.Views;
using System.IO;
using Android.Content;
using RenreTix.List;
using Android.Support.Design.Widget;
using Android.Net;
using Android.Database;
using Android.Provider;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V4.App;
using System.Threading.Tasks;
using Com.Bumptech.Glide;
namespace RenreTix.Pesawat
{
    /// <summary>
    /// Activity that renders one order and saves its root layout as an image; it implements the
    /// permission-result callback so the request made in GetStoragePermissionAsync comes back to
    /// OnRequestPermissionsResult.
    /// </summary>
    [Activity(Label = "TiketActivity", Theme = "@style/MyTheme.Base")]
    public class TiketActivity : Activity, ActivityCompat.IOnRequestPermissionsResultCallback
    {
        /// <summary>
        /// Display fields bound once in OnCreate; the Pergi and Pulang groups mirror each other and
        /// are filled by the same steps in both IsSee branches.
        /// </summary>
        TextView txtOrderID, txtNamaPemesan, txtEmailPemesan, txtNoHpPemesan,
            txtWaktuPembayaran,
            txtItemIDPergi, txtRutePenerbanganPergi, txtMaskapaiPergi, txtTglPergi, txtWaktuPergi, txtKelasPergi,
                txtTransitPergi, txtBagasiPergi, txtMakanPergi, txtPajakPergi,
            txtItemIDPulang, txtRutePenerbanganPulang, txtMaskapaiPulang, txtTglPulang, txtWaktuPulang, txtKelasPulang,
                txtTransitPulang, txtBagasiPulang, txtMakanPulang, txtPajakPulang,
            txtTotalHarga, txtPajak, txtDiskon, txtPromo, txtTotalBayar;
        /// <summary>
        /// rootview is the layout drawn into the saved bitmap; LinearPulang is hidden for orders
        /// without a Pulang part, and each LinearTransit group is hidden when its leg is Langsung.
        /// </summary>
        LinearLayout LinearTransitPergi, LinearTransitPulang, LinearPulang, rootview;
        /// <summary>
        /// These ListViews get fixed heights computed from their rows in OnCreate instead of
        /// scrolling inside their own bounds.
        /// </summary>
        ListView LvTransitPergi, LvTransitPulang, LvPenumpang;
        ImageView IvQrCode, IvMaskapai;
        ImageButton ImgArrow;
        Button btnSimpanTiket;

        /// <summary>
        /// Adapters are kept in fields so the height loops in OnCreate can call GetView on them;
        /// each wraps a static list that OnCreate fills before binding.
        /// </summary>
        CustomListDataPenumpangPesawatAdapter adapterPenumpang;
        CustomListTransitTiketPesawatAdapter adapterTransitPergi, adapterTransitPulang;
        /// <summary>
        /// Holds the IsSee intent extra; OnCreate uses it to choose how to fill the screen, and
        /// OnBackPressed and ImgArrow_Click read it again to decide where back leads.
        /// </summary>
        string IsSee;

        /// <summary>
        /// Request code passed to RequestPermissions; OnRequestPermissionsResult matches it with
        /// the literal case 1, so both must change together.
        /// </summary>
        static readonly int RequestStorageId = 1;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Every FindViewById below depends on this layout being set first; before it, each
            // lookup returns null.
            SetContentView(Resource.Layout.TiketPesawat);

            ImgArrow = FindViewById<ImageButton>(Resource.Id.ImgArrowTiketPesawat);
            btnSimpanTiket = FindViewById<Button>(Resource.Id.BtnSimpanTiketPesawat);

            txtOrderID = FindViewById<TextView>(Resource.Id.TxtOrderIDTiketPesawat);
            txtNamaPemesan = FindViewById<TextView>(Resource.Id.TxtNamaPemesanTiketPesawat);
            txtEmailPemesan = FindViewById<TextView>(Resource.Id.TxtEmailPemesanTiketPesawat);
            txtNoHpPemesan = FindViewById<TextView>(Resource.Id.TxtNoHpPemesanTiketPesawat);
            txtWaktuPembayaran = FindViewById<TextView>(Resource.Id.TxtWaktuPembayaranTiketPesawat);

            txtItemIDPergi = FindViewById<TextView>(Resource.Id.TxtItemIDBookingPesawatPergi);
            txtRutePenerbanganPergi = FindViewById<TextView>(Resource.Id.TxtRutePenerbanganPesawatPergi);
            txtMaskapaiPergi = FindViewById<TextView>(Resource.Id.TxtMaskapaiPesawatPergi);
            txtTglPergi = FindViewById<TextView>(Resource.Id.TxtTglPesawatPergi);
            txtWaktuPergi = FindViewById<TextView>(Resource.Id.TxtWaktuPesawatPergi);
            txtKelasPergi = FindViewById<TextView>(Resource.Id.TxtKelasPesawatPergi);
            txtTransitPergi = FindViewById<TextView>(Resource.Id.TxtTransitPesawatPergi);
            txtBagasiPergi = FindViewById<TextView>(Resource.Id.TxtBagasiPesawatPergi);
            txtMakanPergi = FindViewById<TextView>(Resource.Id.TxtMakanPesawatPergi);
            txtPajakPergi = FindViewById<TextView>(Resource.Id.TxtPajakPesawatPergi);
            LinearTransitPergi = FindViewById<LinearLayout>(Resource.Id.LinearTransitPesawatPergi);
            LvTransitPergi = FindViewById<ListView>(Resource.Id.LvTransitPesawatPergi);

            Utils.ChangeColorStatusBar(this);
            //pulang
            LinearPulang = FindViewById<LinearLayout>(Resource.Id.LinearPulang);
            txtItemIDPulang = FindViewById<TextView>(Resource.Id.TxtItemIDBookingPesawatPulang);
            txtRutePenerbanganPulang = FindViewById<TextView>(Resource.Id.TxtRutePenerbanganPesawatPulang);
            txtMaskapaiPulang = FindViewById<TextView>(Resource.Id.TxtMaskapaiPesawatPulang);
            txtTglPulang = FindViewById<TextView>(Resource.Id.TxtTglPesawatPulang);
            txtWaktuPulang = FindViewById<TextView>(Resource.Id.TxtWaktuPesawatPulang);
            txtKelasPulang = FindViewById<TextView>(Resource.Id.TxtKelasPesawatPulang);
            txtTransitPulang = FindViewById<TextView>(Resource.Id.TxtTransitPesawatPulang);
            txtBagasiPulang = FindViewById<TextView>(Resource.Id.TxtBagasiPesawatPulang);
            txtMakanPulang = FindViewById<TextView>(Resource.Id.TxtMakanPesawatPulang);
            txtPajakPulang = FindViewById<TextView>(Resource.Id.TxtPajakPesawatPulang);
            LinearTransitPulang = FindViewById<LinearLayout>(Resource.Id.LinearTransitPesawatPulang);
            LvTransitPulang = FindViewById<ListView>(Resource.Id.LvTransitPesawatPulang);

            LvPenumpang = FindViewById<ListView>(Resource.Id.LvPenumpangPesawat);

            txtTotalHarga = FindViewById<TextView>(Resource.Id.TxtTotalHargaBookingPesawat);
            txtPajak = FindViewById<TextView>(Resource.Id.TxtPajakBookingPesawat);
            txtDiskon = FindViewById<TextView>(Resource.Id.TxtDiskonBookingPesawat);
            txtPromo = FindViewById<TextView>(Resource.Id.TxtPromoPesawat);
            txtTotalBayar = FindViewById<TextView>(Resource.Id.TxtTotalBayarPesawat);

            #region Create Folder
            // Saved ticket images go to a "My ALDERIX" folder under external storage. It is
            // created up front when storage access is already granted, and again before each save,
            // so that FileStream writes do not fail on a missing directory.
            sdCardPath = System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "My ALDERIX");
            // Below API 23 storage permission is granted at install time, so only newer versions
            // need the runtime check; when not yet granted, the folder is left for saveImage to
            // create after permission arrives.
            if (((int)Build.VERSION.SdkInt < 23 || CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) == (int)Android.Content.PM.Permission.Granted) && !Directory.Exists(sdCardPath))
            {
                Directory.CreateDirectory(sdCardPath);
            }
            #endregion

            // Any value other than "0" or "1", including a missing extra (null), fills no fields
            // and only wires the click handlers at the end.
            IsSee = Intent.GetStringExtra("IsSee");
            // Read only in the IsSee == "1" branch, where a null value would throw at Split.
            string Data = Intent.GetStringExtra("Data"); // Available pieces of data to process
            rootview = FindViewById<LinearLayout>(Resource.Id.RootViewStrukPembelianPesawat);

            // This branch reads Items[0] of each static list, so every one of them must already
            // hold at least one entry when the screen opens.
            if (IsSee == "0")
            {
                #region From Booking
                txtOrderID.Text = ListDataBookingTiketPesawat.Items[0].IdOrder;
                txtNamaPemesan.Text = ListDataPemesanPesawat.Items[0].Titel + " " + ListDataPemesanPesawat.Items[0].NamaDepan + " " + ListDataPemesanPesawat.Items[0].NamaBelakang;
                txtEmailPemesan.Text = ListDataPemesanPesawat.Items[0].Email;
                txtNoHpPemesan.Text = ListDataPemesanPesawat.Items[0].NoTelp;
                // The payment time shown is the moment the screen opens, not a stored value.
                txtWaktuPembayaran.Text = DateTime.Now.ToString();

                JadwalPenerbangan jadwal = ListDataJadwalPenerbanganFIX.Items[0];
                // For a transit schedule DetailPenerbangan holds several '#'-joined segments, but
                // this splits only on '|'. Indices 0 to 12 therefore fall in the first segment, so
                // the airline, class, Bagasi and Makan shown come from that segment; index 13
                // would be field 13 of segment one joined by '#' to field 0 of segment two.
                string[] itemPergi = ListDataJadwalPenerbanganFIX.Items[0].DetailPenerbangan.Split('|');  // Available pieces of data to process
                BookingTiketPesawat booking = ListDataBookingTiketPesawat.Items[0];
                // Only element 0 of this split is used, as the suffix of the Pergi item ID.
                string[] PergiPulang = ListDataBookingTiketPesawat.Items[0].DetailBooking.Split('|');

                txtItemIDPergi.Text = ListDataBookingTiketPesawat.Items[0].IdOrder+ " - "+ PergiPulang[0]; //ID dari Core
                txtMaskapaiPergi.Text = itemPergi[7];
                txtTglPergi.Text = ListDataCorePesawat.Items[0].TglBerangkat;

                #region Pajak
                // The flag must equal "1" exactly; any other value, including an empty one, hides
                // the label.
                if (jadwal.Pajak == "1")
                {
                    txtPajakPergi.Text = "Pajak Bandara";
                }
                else
                {
                    txtPajakPergi.Visibility = ViewStates.Gone;
                }
                #endregion

                txtKelasPergi.Text = itemPergi[10];

                #region Bagasi
                // A non-empty baggage field shows the bare label without the value, unlike the
                // IsSee == "1" branch, which appends it; an empty field hides the label.
                if (itemPergi[11] != "")
                {
                    txtBagasiPergi.Text = "Bagasi ";
                }
                else
                {
                    txtBagasiPergi.Visibility = ViewStates.Gone;
                }
                #endregion

                #region Makan
                if (itemPergi[12] == "1")
                {
                    txtMakanPergi.Text = "Termasuk Makan";
                }
                else
                {
                    txtMakanPergi.Visibility = ViewStates.Gone;
                }
                #endregion

                #region Transit
                // Transit "0" means a single segment, so times and route come straight from
                // itemPergi and the transit list is hidden; every other value is handled as
                // multi-segment.
                if (jadwal.Transit == "0") // Langsung
                {
                    txtTransitPergi.Text = "Langsung";
                    LinearTransitPergi.Visibility = ViewStates.Gone;
                    txtWaktuPergi.Text = "Pergi : " + itemPergi[2] + "\nTiba : " + itemPergi[3];
                    txtRutePenerbanganPergi.Text = itemPergi[0] + " - " + itemPergi[1];
                }
                else // Transit
                {
                    txtTransitPergi.Text = "Transit";

                    // The static list is the one adapterTransitPergi wraps, so clearing it first
                    // keeps segments from an earlier opening of this screen from piling up.
                    ListDataDetailPenerbangan.Items.Clear();
                    string[] DetailPenerbanganPergi = ListDataJadwalPenerbanganFIX.Items[0].DetailPenerbangan.Split('#');
                    for (int i = 0; i < DetailPenerbanganPergi.Length; i++)
                    {
                        // Each '#' part needs at least 14 '|' fields, mapped to DetailPenerbangan
                        // properties by position; a shorter part throws IndexOutOfRangeException
                        // and OnCreate fails.
                        string[] detail = DetailPenerbanganPergi[i].Split('|');

                        ListDataDetailPenerbangan.Items.Add(new DetailPenerbangan
                        {
                            Asal = detail[0],
                            Tujuan = detail[1],
                            WaktuBerangkat = detail[2],
                            WaktuTiba = detail[3],
                            Durasi = detail[4],
                            DurasiTransit = detail[5],
                            Gambar = detail[6],
                            NamaPesawat = detail[7],
                            NomorPenerbangan = detail[8],
                            Terminal = detail[9],
                            Kelas = detail[10],
                            Bagasi = detail[11],
                            Makan = detail[12],
                            Pajak = detail[13],
                        });
                    }

                    //set text pergi dan rute
                    txtWaktuPergi.Text = "Pergi : " + DetailPenerbanganPergi[0].Split('|')[2] + "\nTiba : " + DetailPenerbanganPergi[DetailPenerbanganPergi.Length - 1].Split('|')[3];
                    // The route runs from the first segment's origin to the last segment's
                    // destination, so segments X>Y and Y>Z read "X - Z".
                    txtRutePenerbanganPergi.Text = itemPergi[0] + " - " + DetailPenerbanganPergi[DetailPenerbanganPergi.Length - 1].Split('|')[1];
                    //tampilkan lvtransit pergi
                    adapterTransitPergi = new CustomListTransitTiketPesawatAdapter(this, ListDataDetailPenerbangan.Items);
                    LvTransitPergi.Adapter = adapterTransitPergi;
                    //Set Height manually pada Transit Pergi
                    int totalHeight = 0;
                    // Each row is built and measured with a zero MeasureSpec (unspecified), so it
                    // reports its natural height. The list is then sized to the sum plus one
                    // divider between each pair of rows: three 100px rows with a 2px divider give
                    // 300 + 2*2 = 304.
                    for (int i = 0; i < adapterTransitPergi.Count; i++)
                    {
                        View listItem = adapterTransitPergi.GetView(i, null, LvTransitPergi);
                        listItem.Measure(0, 0);
                        totalHeight += listItem.MeasuredHeight;
                    }
                    // With its full height set, the ListView creates every row at once, so all
                    // segments are laid out and appear when rootview is drawn into a bitmap.
                    LvTransitPergi.LayoutParameters.Height = totalHeight + (LvTransitPergi.DividerHeight * (adapterTransitPergi.Count - 1));
                }
                #endregion

                #region idxPulang
                // TipePerjalanan "0" hides the whole Pulang section; any other value needs
                // ListDataJadwalPenerbanganFIX to hold a second entry at index 1.
                if (ListDataCorePesawat.Items[0].TipePerjalanan == "0")
                {
                    LinearPulang.Visibility = ViewStates.Gone;
                }
                else
                {
                    JadwalPenerbangan jadwal1 = ListDataJadwalPenerbanganFIX.Items[1];
                    string[] itemPulang = ListDataJadwalPenerbanganFIX.Items[1].DetailPenerbangan.Split('|');  // Available pieces of data to process
                    string[] ketTransitPulang = ListDataBookingTiketPesawat.Items[0].DetailBooking.Split('#');

                    // The Pulang item ID is suffixed with the schedule's ID, whereas the Pergi one
                    // used the first '|' field of DetailBooking.
                    txtItemIDPulang.Text =ListDataBookingTiketPesawat.Items[0].IdOrder+ " - "+ jadwal1.ID;
                    txtMaskapaiPulang.Text = itemPulang[7];
                    txtTglPulang.Text = ListDataCorePesawat.Items[0].TglPulang;

                    #region Pajak
                    if (jadwal1.Pajak == "1")
                    {
                        txtPajakPulang.Text = "Pajak Bandara";
                    }
                    else
                    {
                        txtPajakPulang.Visibility = ViewStates.Gone;
                    }
                    #endregion

                    txtKelasPulang.Text = itemPulang[10];

                    #region Bagasi
                    // Same rules as the Pergi leg: an empty baggage field hides the label, and
                    // Makan must be exactly "1" to show.
                    if (itemPulang[11] != "")
                    {
                        txtBagasiPulang.Text = "Bagasi ";
                    }
                    else
                    {
                        txtBagasiPulang.Visibility = ViewStates.Gone;
                    }
                    #endregion

                    #region Makan
                    if (itemPulang[12] == "1")
                    {
                        txtMakanPulang.Text = "Termasuk Makan";
                    }
                    else
                    {
                        txtMakanPulang.Visibility = ViewStates.Gone;
                    }
                    #endregion

                    #region Transit
                    // Transit "0" takes times and route from itemPulang and hides the Pulang
                    // transit list; any other value parses the '#' segments below.
                    if (jadwal1.Transit == "0")
                    {
                        txtTransitPulang.Text = "Langsung";
                        LinearTransitPulang.Visibility = ViewStates.Gone;
                        txtWaktuPulang.Text = "Pergi : " + itemPulang[2] + "\nTiba : " + itemPulang[3];
                        txtRutePenerbanganPulang.Text = itemPulang[0] + " - " + itemPulang[1];
                    }
                    else
                    {
                        txtTransitPulang.Text = "Transit";

                        // The Pulang leg uses its own static list, so both transit ListViews can
                        // show different segments at the same time.
                        ListDataDetailPenerbanganPulang.Items.Clear();
                        string[] DetailPenerbanganPulang = ListDataJadwalPenerbanganFIX.Items[1].DetailPenerbangan.Split('#');
                        for (int i = 0; i < DetailPenerbanganPulang.Length; i++)
                        {
                            string[] detail = DetailPenerbanganPulang[i].Split('|');
                            ListDataDetailPenerbanganPulang.Items.Add(new DetailPenerbangan
                            {
                                Asal = detail[0],
                                Tujuan = detail[1],
                                WaktuBerangkat = detail[2],
                                WaktuTiba = detail[3],
                                Durasi = detail[4],
                                DurasiTransit = detail[5],
                                Gambar = detail[6],
                                NamaPesawat = detail[7],
                                NomorPenerbangan = detail[8],
                                Terminal = detail[9],
                                Kelas = detail[10],
                                Bagasi = detail[11],
                                Makan = detail[12],
                                Pajak = jadwal.Pajak
                            });
                        }

                        //set text pulang dan rute
                        txtWaktuPulang.Text = "Pergi : " + DetailPenerbanganPulang[0].Split('|')[2] + "\nTiba : " + DetailPenerbanganPulang[DetailPenerbanganPulang.Length - 1].Split('|')[3];
                        txtRutePenerbanganPulang.Text = itemPulang[0] + " - " + DetailPenerbanganPulang[DetailPenerbanganPulang.Length - 1].Split('|')[1];
                        //tampilkan lvtransit pulang
                        adapterTransitPulang = new CustomListTransitTiketPesawatAdapter(this, ListDataDetailPenerbanganPulang.Items);
                        LvTransitPulang.Adapter = adapterTransitPulang;
                        //Set Height manually pada Transit Pulang
                        int totalHeightPulang = 0;
                        for (int i = 0; i < LvTransitPulang.Count; i++)
                        {
                            View listItem = adapterTransitPulang.GetView(i, null, LvTransitPulang);
                            listItem.Measure(0, 0);
                            totalHeightPulang += listItem.MeasuredHeight;
                        }
                        LvTransitPulang.LayoutParameters.Height = totalHeightPulang + (LvTransitPulang.DividerHeight * (adapterTransitPulang.Count - 1));

                    }
                    #endregion
                }
                #endregion

                #region Penumpang

                // Passenger rows come from whatever ListDataDetailPenumpangPesawat already holds;
                // unlike the "1" branch, this branch neither clears nor refills it.
                adapterPenumpang = new CustomListDataPenumpangPesawatAdapter(ListDataDetailPenumpangPesawat.Items);
                LvPenumpang.Adapter = adapterPenumpang;
                //Set Height manually pada Penumpang
                int totalHeightPenumpang = 0;
                for (int i_ = 0; i_ < adapterPenumpang.Count; i_++)
                {
                    View listItem = adapterPenumpang.GetView(i_, null, LvPenumpang);
                    listItem.Measure(0, 0);
                    totalHeightPenumpang += listItem.MeasuredHeight;
                }
                LvPenumpang.LayoutParameters.Height = totalHeightPenumpang + (LvPenumpang.DividerHeight * (adapterPenumpang.Count - 1));
                #endregion

                #region Total
                // Convert.ToInt32 on the stored Total string gives 0 for null and throws
                // FormatException for text that is not a whole number, such as "150000.00".
                txtTotalHarga.Text = Utils.ToRupiah(Convert.ToInt32(ListDataBookingTiketPesawat.Items[0].Total));
                // Tax and discount are shown as stored, without the rupiah formatting applied to
                // the totals.
                txtPajak.Text = ListDataBookingTiketPesawat.Items[0].Pajak;
                txtDiskon.Text = ListDataBookingTiketPesawat.Items[0].Diskon;
                #region Cek Promo
                // Counts the schedules whose Promo is "1"; a single flagged leg out of two is
                // enough to show "Promo" in blue. Equals throws if any Promo value is null.
                int Promo = 0;
                for (int i = 0; i < ListDataJadwalPenerbanganFIX.Items.Count; i++)
                {
                    if (ListDataJadwalPenerbanganFIX.Items[i].Promo.Equals("1"))
                    {
                        Promo++;
                    }
                }

                if (Promo > 0)
                {
                    txtPromo.SetTextColor(Color.ParseColor("#006FFF"));
                    txtPromo.Text = "Promo";
                }
                else
                {
                    txtPromo.Text = "Tidak";
                }
                #endregion
                // Shows the same booking Total as txtTotalHarga.
                txtTotalBayar.Text = Utils.ToRupiah(Convert.ToInt32(ListDataBookingTiketPesawat.Items[0].Total));
                #endregion
                #endregion
            }
            else if (IsSee == "1")
            {
                #region From Station
                #region Header
                // Data must split into at least 14 backslash fields. b[0] is kodeHari, b[1] to
                // b[5] the header, b[6] to b[10] the totals, b[11] the leg summaries, b[12] the
                // segment details and b[13] the passengers; a shorter string throws at the first
                // missing index.
                var b = Data.Split('\\');

                string kodeHari = b[0];
                txtOrderID.Text = b[1];
                txtNamaPemesan.Text = b[2];
                txtEmailPemesan.Text = b[3];
                txtNoHpPemesan.Text = b[4];
                txtWaktuPembayaran.Text = b[5];
                #endregion
                #region Pergi
                // b[11] holds one '|' summary per leg, Pergi before '&' and Pulang after it. Its
                // fields are: transit flag, item ID, route, airline, date, tax flag, class,
                // baggage and Makan flag.
                string[] Pergi1 = b[11].Split('&')[0].Split('|');

                string transitp = Pergi1[0];
                txtItemIDPergi.Text = Pergi1[1];
                // This route text is overwritten further down in both transit branches by one
                // built from b[12].
                txtRutePenerbanganPergi.Text = Pergi1[2];
                txtMaskapaiPergi.Text = Pergi1[3];
                txtTglPergi.Text = Pergi1[4];
                #region Pajak
                if (Pergi1[5] == "1")
                {
                    txtPajakPergi.Text = "Pajak Bandara";
                }
                else
                {
                    txtPajakPergi.Visibility = ViewStates.Gone;
                }
                #endregion
                txtKelasPergi.Text = Pergi1[6];
                #region Bagasi
                if (Pergi1[7] != "")
                {
                    // Here the baggage value is appended, so "20" shows as "Bagasi 20".
                    txtBagasiPergi.Text = "Bagasi " + Pergi1[7];
                }
                else
                {
                    txtBagasiPergi.Visibility = ViewStates.Gone;
                }
                #endregion
                #region Makan
                if (Pergi1[8] == "1")
                {
                    txtMakanPergi.Text = "Termasuk Makan";
                }
                else
                {
                    txtMakanPergi.Visibility = ViewStates.Gone;
                }
                #endregion
                #region Transit Pergi
                if (transitp == "0") // Langsung
                {
                    txtTransitPergi.Text = "Langsung";
                    LinearTransitPergi.Visibility = ViewStates.Gone;
                    // Splitting all of b[12] on '|' still gives the first segment's fields 0 to 3,
                    // because any '&' comes after them.
                    string[] pergi1 = b[12].Split('|');
                    txtWaktuPergi.Text = "Pergi : " + pergi1[2] + "\nTiba : " + pergi1[3];
                    txtRutePenerbanganPergi.Text = pergi1[0] + " - " + pergi1[1];
                }
                else // Transit
                {
                    txtTransitPergi.Text = "Transit";

                    ListDataDetailPenerbangan.Items.Clear();
                    string[] dp1;
                    // When b[12] has no '&', Split returns one element equal to b[12], so both
                    // branches yield the same '#' parts; when it does have one, only the Pergi
                    // part before it is kept.
                    string[] overallp = b[12].Split('&');
                    if (overallp.Length > 1)
                    {
                        dp1 = overallp[0].Split('#');
                    }
                    else
                    {
                        dp1 = b[12].Split('#');
                    }
                    // The first outbound segment supplies the departure time and origin, and the
                    // last one the arrival time and destination. For example, CGK>DPS#DPS>LOP shows
                    // CGK - LOP.
                    //set text pergi dan rute
                    txtWaktuPergi.Text = "Pergi : " + dp1[0].Split('|')[2] + "\nTiba : " + dp1[dp1.Length - 1].Split('|')[3];
                    txtRutePenerbanganPergi.Text = dp1[0].Split('|')[0] + " - " + dp1[dp1.Length - 1].Split('|')[1];
                    // Each segment needs at least 14 '|' fields, mapped to DetailPenerbangan
                    // properties by position as in the "0" branch.
                    for (int i = 0; i < dp1.Length; i++)
                    {
                        var s = dp1[i].Split('|');
                        ListDataDetailPenerbangan.Items.Add(new DetailPenerbangan
                        {
                            Asal = s[0],
                            Tujuan = s[1],
                            WaktuBerangkat = s[2],
                            WaktuTiba = s[3],
                            Durasi = s[4],
                            DurasiTransit = s[5],
                            Gambar = s[6],
                            NamaPesawat = s[7],
                            NomorPenerbangan = s[8],
                            Terminal = s[9],
                            Kelas = s[10],
                            Bagasi = s[11],
                            Makan = s[12],
                            Pajak = s[13],
                        });
                    }
                    //tampilkan lvtransit pergi
                    adapterTransitPergi = new CustomListTransitTiketPesawatAdapter(this, ListDataDetailPenerbangan.Items);
                    LvTransitPergi.Adapter = adapterTransitPergi;
                    //Set Height manually pada Transit Pergi
                    int totalHeight = 0;
                    // Same sizing as above: row heights summed plus one divider per gap, so every
                    // segment is laid out for the bitmap.
                    for (int i = 0; i < adapterTransitPergi.Count; i++)
                    {
                        View listItem = adapterTransitPergi.GetView(i, null, LvTransitPergi);
                        listItem.Measure(0, 0);
                        totalHeight += listItem.MeasuredHeight;
                    }
                    LvTransitPergi.LayoutParameters.Height = totalHeight + (LvTransitPergi.DividerHeight * (adapterTransitPergi.Count - 1));
                }
                #endregion
                #endregion
                #region Pulang
                // kodeHari "0" hides the Pulang section; any other value needs both b[11] and
                // b[12] to have a part after '&', or the [1] index throws.
                if (kodeHari == "0")
                {
                    LinearPulang.Visibility = ViewStates.Gone;
                }
                else // Pulang yes
                {
                    string[] Pulang1 = b[11].Split('&')[1].Split('|');
                    string transitpu = Pulang1[0];
                    txtItemIDPulang.Text = Pulang1[1];
                    txtRutePenerbanganPulang.Text = Pulang1[2];
                    txtMaskapaiPulang.Text = Pulang1[3];
                    txtTglPulang.Text = Pulang1[4];
                    #region Pajak
                    if (Pulang1[5] == "1")
                    {
                        txtPajakPulang.Text = "Pajak Bandara";
                    }
                    else
                    {
                        txtPajakPulang.Visibility = ViewStates.Gone;
                    }
                    #endregion
                    txtKelasPulang.Text = Pulang1[6];
                    #region Bagasi
                    if (Pulang1[7] != "")
                    {
                        txtBagasiPulang.Text = "Bagasi " + Pulang1[7];
                    }
                    else
                    {
                        txtBagasiPulang.Visibility = ViewStates.Gone;
                    }
                    #endregion
                    #region Makan
                    if (Pulang1[8] == "1")
                    {
                        txtMakanPulang.Text = "Termasuk Makan";
                    }
                    else
                    {
                        txtMakanPulang.Visibility = ViewStates.Gone;
                    }
                    #endregion
                    #region Transit Pulang
                    if (transitpu == "0")
                    {
                        txtTransitPulang.Text = "Langsung";
                        LinearTransitPulang.Visibility = ViewStates.Gone;
                        // Fields 0 to 3 of the part after '&' in b[12] supply the Pulang times and
                        // route.
                        string[] pulang1 = b[12].Split('&')[1].Split('|');
                        txtWaktuPulang.Text = "Pergi : " + pulang1[2] + "\nTiba : " + pulang1[3];
                        txtRutePenerbanganPulang.Text = pulang1[0] + " - " + pulang1[1];
                    }
                    else
                    {
                        txtTransitPulang.Text = "Transit";

                        ListDataDetailPenerbanganPulang.Items.Clear();
                        // Only the part after the first '&' is read; any further '&' parts are
                        // ignored.
                        string[] dp2 = b[12].Split('&')[1].Split('#');
                        //set text pergi dan rute
                        txtWaktuPulang.Text = "Pergi : " + dp2[0].Split('|')[2] + "\nTiba : " + dp2[dp2.Length - 1].Split('|')[3];
                        txtRutePenerbanganPulang.Text = dp2[0].Split('|')[0] + " - " + dp2[dp2.Length - 1].Split('|')[1];

                        for (int i = 0; i < dp2.Length; i++)
                        {
                            var q = dp2[i].Split('|');

                            ListDataDetailPenerbanganPulang.Items.Add(new DetailPenerbangan
                            {
                                Asal = q[0],
                                Tujuan = q[1],
                                WaktuBerangkat = q[2],
                                WaktuTiba = q[3],
                                Durasi = q[4],
                                DurasiTransit = q[5],
                                Gambar = q[6],
                                NamaPesawat = q[7],
                                NomorPenerbangan = q[8],
                                Terminal = q[9],
                                Kelas = q[10],
                                Bagasi = q[11],
                                Makan = q[12],
                                Pajak = q[13],
                            });
                        }

                        //tampilkan lvtransit pulang
                        adapterTransitPulang = new CustomListTransitTiketPesawatAdapter(this, ListDataDetailPenerbanganPulang.Items);
                        LvTransitPulang.Adapter = adapterTransitPulang;
                        //Set Height manually pada Transit Pulang
                        int totalHeightPulang = 0;
                        for (int i = 0; i < LvTransitPulang.Count; i++)
                        {
                            View listItem = adapterTransitPulang.GetView(i, null, LvTransitPulang);
                            listItem.Measure(0, 0);
                            totalHeightPulang += listItem.MeasuredHeight;
                        }
                        LvTransitPulang.LayoutParameters.Height = totalHeightPulang + (LvTransitPulang.DividerHeight * (adapterTransitPulang.Count - 1));
                    }
                    #endregion
                }
                #endregion
                #region Penumpang
                // The static passenger list is cleared so that only passengers from b[13] appear.
                // Each '#' part needs ID, full name, passenger type and baggage in fields 0 to 3,
                // and every other property is set to an empty string.
                ListDataDetailPenumpangPesawat.Items.Clear();
                var k = b[13];

                string[] DataPenumpang = k.Split('#');
                for (int i = 0; i < DataPenumpang.Length; i++)
                {
                    string[] detail = DataPenumpang[i].Split('|');

                    ListDataDetailPenumpangPesawat.Items.Add(new DetailPenumpangPesawat
                    {
                        ID = detail[0],
                        Titel = "",
                        NamaLengkap = detail[1],
                        NamaDepan = "",
                        NamaBelakang = "",
                        TglLahir = "",
                        NoPasport = "",
                        PasportExpireDate = "",
                        PasportIssuedDate = "",
                        PasportIssuing = "",
                        PasportNationality = "",
                        Bagasi = detail[3],
                        BagasiPergi = "",
                        BagasiPulang = "",
                        JenisPenumpang = detail[2],                        
                        Ke=""
                    });
                }

                adapterPenumpang = new CustomListDataPenumpangPesawatAdapter(ListDataDetailPenumpangPesawat.Items);
                LvPenumpang.Adapter = adapterPenumpang;
                //Set Height manually pada Penumpang
                int totalHeight2 = 0;
                for (int i = 0; i < adapterPenumpang.Count; i++)
                {
                    View listItem = adapterPenumpang.GetView(i, null, LvPenumpang);
                    listItem.Measure(0, 0);
                    totalHeight2 += listItem.MeasuredHeight;
                }
                LvPenumpang.LayoutParameters.Height = totalHeight2 + (LvPenumpang.DividerHeight * (adapterPenumpang.Count - 1));
                #endregion
                #region Total
                // b[6], b[9] and b[10] must be whole-number strings or Convert throws; any b[9]
                // above 0 marks the order as promo.
                txtTotalHarga.Text = Utils.ToRupiah(Convert.ToInt32(b[6]));
                txtPajak.Text = b[7];
                txtDiskon.Text = b[8];
                if (Convert.ToInt32(b[9]) > 0)
                {
                    txtPromo.SetTextColor(Color.ParseColor("#006FFF"));
                    txtPromo.Text = "Promo";
                }
                else
                {
                    txtPromo.Text = "Tidak";
                }
                txtTotalBayar.Text = Utils.ToRupiah(Convert.ToInt32(b[10]));
                #endregion
                #endregion
            }

            // The handlers are attached after the fields are filled, and for every IsSee value.
            btnSimpanTiket.Click += BtnSimpanTiket_ClickAsync;
            ImgArrow.Click += ImgArrow_Click;

        }

        /// <summary>
        /// Below API 23 no runtime permission is needed, so the root view is captured and saved at
        /// once; on newer versions the permission flow decides whether and when to save.
        /// </summary>
        private async void BtnSimpanTiket_ClickAsync(object sender, EventArgs e)
        {
            if ((int)Build.VERSION.SdkInt < 23)
            {
                Bitmap bitmap = getBitmapFromView(rootview);
                saveImage(bitmap);
            }
            else
            {
                await GetStoragePermissionAsync();
              
            }
        }

        #region OnCreate data saving

        string trxname;
        string filePath;
        String sdCardPath;

        /// <summary>
        /// The file is named from the current date and time of day, for example "TRX 05-03-2024
        /// 14.07.09.1234567.png". Distinct times keep saves from overwriting each other.
        /// FileMode.Create replaces a file that has the same name.
        /// </summary>
        private void saveImage(Bitmap bitmap)
        {
            trxname = "TRX " + DateTime.Now.ToString("dd-MM-yyyy ") + DateTime.Now.TimeOfDay.ToString().Replace(':', '.') + ".png";
            filePath = System.IO.Path.Combine(sdCardPath, trxname);

            // CreateDirectory does nothing when the folder already exists, so calling it on every
            // save covers a folder skipped in OnCreate for lack of permission or removed since.
            Directory.CreateDirectory(sdCardPath);
            // The using block disposes the stream, so the file is flushed and closed before the
            // media scanner and Share read it.
            using (var os = new FileStream(filePath, FileMode.Create))
            {
                // PNG is lossless, so the quality argument of 100 has no effect on the output.
                bitmap.Compress(Bitmap.CompressFormat.Png, 100, os);
            }

            // inform the Android framework about the new image file. The image will show
            // up in apps like 'Gallery' after doing this.
            MediaScannerConnection.ScanFile(Application.Context, new string[] { filePath }, null, null);

            // sharestruk and finish are passed as the callbacks for the two choices; Share then
            // relies on the filePath and trxname set just above.
            Utils.PopUpYesNo("Berbagi Tiket", "Tiket Pesawat berhasil tersimpan, ingin berbagi ?", "Bagikan", "Tidak", this, sharestruk, finish);
        }

        /// <summary>
        /// Renders the view into a new ARGB_8888 bitmap of its current laid-out size. Width and
        /// Height are 0 before layout and CreateBitmap throws on zero sizes, so this is only
        /// reached from the click and permission paths, after the screen is shown.
        /// </summary>
        private Bitmap getBitmapFromView(View view)
        {
            //Define a bitmap with the same size as the view
            Bitmap returnedBitmap = Bitmap.CreateBitmap(view.Width, view.Height, Bitmap.Config.Argb8888);
            //Bind a canvas to it
            Canvas canvas = new Canvas(returnedBitmap);
            //Get the view's background
            Drawable bgDrawable = view.Background;
            // The background is painted first so the view's own drawing lands on top; with no
            // background, the canvas is filled with red before the view is drawn.
            if (bgDrawable != null)
            {
                //has background drawable, then draw it on the canvas
                bgDrawable.Draw(canvas);
            }
            else
            {
                canvas.DrawColor(Color.Red);
            }
            //Draw the view on the canvas
            view.Draw(canvas);
            //return the bitmap
            return returnedBitmap;
        }

      
        #endregion

        /// <summary>
        /// Callback given to the save popup; it shares the file just written, with fixed title and
        /// text.
        /// </summary>
        private void sharestruk()
        {           
            Share("Tiket", "Tiket Pesawat");
        }

        /// <summary>
        /// With IsSee "0", back first finishes this screen and then starts HomePesawatActivity with
        /// ClearTop, which removes the screens above it if it is already in the task. For every
        /// other value, back only closes this screen.
        /// </summary>
        public override void OnBackPressed()
        {
            if (IsSee == "0")
            {
                base.OnBackPressed();
                Intent intent = new Intent(Application.Context, typeof(HomePesawatActivity));
                intent.AddFlags(ActivityFlags.ClearTop);
                StartActivity(intent);
            }
            else
            {
                base.OnBackPressed();
            }
        }
        /// <summary>
        /// Repeats OnBackPressed's logic for the on-screen arrow, calling base.OnBackPressed
        /// directly.
        /// </summary>
        private void ImgArrow_Click(object sender, EventArgs e)
        {
            if (IsSee == "0")
            {
                base.OnBackPressed();
                Intent intent = new Intent(Application.Context, typeof(HomePesawatActivity));
                intent.AddFlags(ActivityFlags.ClearTop);
                StartActivity(intent);
            }
            else
            {
                base.OnBackPressed();
            }
        }

        /// <summary>
        /// Sends the most recently saved image through a chooser. It must run after saveImage,
        /// since filePath and trxname are null until then; an empty title or content returns
        /// without sharing.
        /// </summary>
        public void Share(string title, string content)
        {
            if (string.IsNullOrEmpty(title) || string.IsNullOrEmpty(content))
            {
                return;
            }
            try
            {
                var i = new Intent();
                i.SetAction(Intent.ActionSend);
                i.SetType("image/*");
                i.PutExtra(Intent.ExtraText, content);
                // Lets the receiving app read the content URI passed in ExtraStream.
                i.AddFlags(ActivityFlags.GrantReadUriPermission);
                if ((int)Build.VERSION.SdkInt >= 24)
                {
                    Java.IO.File file = new Java.IO.File(filePath);
                    Android.Net.Uri photoURI = FileProvider.GetUriForFile(this,
                        "com.alderix.myralvetec.provider", file);
                    i.PutExtra(Intent.ExtraStream, photoURI);
                }
                else
                {
                    // Builds by hand the same path as filePath, for versions where file URIs are
                    // still allowed.
                    string uriDebugging = "file://" + sdCardPath + "/" + trxname;
                    i.PutExtra(Intent.ExtraStream, Android.Net.Uri.Parse(uriDebugging));
                }

                StartActivity(Intent.CreateChooser(i, title));
            }
            catch (Exception e)
            {
                // Any failure, such as FileProvider rejecting a path outside its configured
                // folders, is shown to the user as the full exception text.
                Utils.PopUpReplay(e.ToString(), this);
            }
        }
        /// <summary>
        /// Separate from Activity.Finish because of the lowercase name; it does not close this
        /// screen itself but starts HomePesawatActivity with ClearTop.
        /// </summary>
        private void finish()
        {
            Intent intent = new Intent(Application.Context, typeof(HomePesawatActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            StartActivity(intent);
        }

        /// <summary>
        /// Both permissions are requested together under RequestStorageId, so the answer arrives
        /// with one grantResults entry for each.
        /// </summary>
        readonly string[] PermissionsStorage =
{
            Android.Manifest.Permission.WriteExternalStorage,
            Android.Manifest.Permission.ReadExternalStorage
        };
        /// <summary>
        /// Checks the cases in order. If write was denied earlier and the system advises a
        /// rationale, a popup explains and offers a callback that requests both permissions, with
        /// null as the other choice; read is handled the same way next. If both are already
        /// granted, the image is saved now; otherwise the system dialog is requested directly.
        /// </summary>
        private async Task GetStoragePermissionAsync()
        {
                if (CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) != (int)Android.Content.PM.Permission.Granted && ShouldShowRequestPermissionRationale(Android.Manifest.Permission.WriteExternalStorage))
                {
                    Utils.PopUpYesNo("Izin Akses", "ALDERIX Ingin Mengakses Storage Anda Untuk Menyimpan Struk", "Izinkan", "Tidak", this, () =>{ RequestPermissions(PermissionsStorage, RequestStorageId); }, null);
                }
                else if (CheckSelfPermission(Android.Manifest.Permission.ReadExternalStorage) != (int)Android.Content.PM.Permission.Granted && ShouldShowRequestPermissionRationale(Android.Manifest.Permission.ReadExternalStorage))
                {
                    Utils.PopUpYesNo("Izin Akses", "ALDERIX Ingin Mengakses Storage Anda Untuk Menampilkan Struk", "Izinkan", "Tidak", this, () => { RequestPermissions(PermissionsStorage, RequestStorageId); }, null);
                }
                else
                    if (CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) == (int)Android.Content.PM.Permission.Granted && CheckSelfPermission(Android.Manifest.Permission.ReadExternalStorage) == (int)Android.Content.PM.Permission.Granted)
                    {
                        Bitmap bitmap = getBitmapFromView(rootview);
                        saveImage(bitmap);
                    }
                    else
                    {
                        // The save then happens in OnRequestPermissionsResult once the user
                        // answers the system dialog.
                        RequestPermissions(PermissionsStorage, RequestStorageId);
                    }
        }
        public override async void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            switch (requestCode)
            {
                case 1:
                    // An empty grantResults, which arrives when the request is interrupted, starts
                    // the flag as false, so nothing is saved and no popup shows.
                    Boolean TdkDiBatalkan = grantResults.Length > 0;

                    // Each denied permission shows its own failure popup. The image is saved only
                    // when every permission in the list is granted.
                    for (int i = 0; i < grantResults.Length; i++)
                    {
                        if (grantResults[i] == Android.Content.PM.Permission.Granted)
                        {
                            continue;
                        }
                        else
                        {
                            TdkDiBatalkan = false; ;
                            Utils.PopUpReplay("Permintaan storage dibatalkan, Gagal Menyimpan Struk", this);

                        }
                    }

                    // Example: results [Granted, Denied] show one popup and skip the save, while
                    // [Granted, Granted] capture rootview and save it.
                    if (TdkDiBatalkan)
                    {
                        Bitmap bitmap = getBitmapFromView(rootview);
                        saveImage(bitmap);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
