/*
 * Shows a hotel booking voucher, draws a QR code of its booking code, and saves a picture of the
 * voucher area as a PNG on external storage, then offers to share it. OnCreate reads the "Data"
 * and "IsSee" intent extras. When IsSee is "0", fields come from a '|'-separated string plus the
 * first entries of shared static lists; otherwise every field comes from a backslash-separated
 * string whose room part refills the shared room list. The save button renders rootview and writes
 * the file, either at once or after the storage permission flow, which may finish later in
 * OnRequestPermissionsResult. saveImage sets filePath and trxname, which Share reads afterwards.
 */
using System;
using System.IO;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Media;
using Android.Graphics.Drawables;
using Android.Graphics.Pdf;

using System.Security;
using Android.Support.V4.Content;
using Android.Provider;
using Android.Database;
using RenreTix.Adapter;
using RenreTix.List;
using ZXing;

namespace RenreTix.HotelRaldania
{
    [Activity(Label = "HotelTicketActivity", Theme = "@style/MyTheme.Base", ScreenOrientation = ScreenOrientation.Portrait)]
    public class HotelTicketActivity : Activity,
              Android.Support.V4.App.ActivityCompat.IOnRequestPermissionsResultCallback
    {
        /// <summary>
        /// Feeds the room ListView and is also used in OnCreate to measure every row so the list
        /// can be given its full height.
        /// </summary>
        private CustomListTiketDataTamuWisataAdapter adapter;
        private ImageView IvQrCode;
        private View rootview;

        public static String sdCardPath;
        /// <summary>
        /// Set by each saveImage call; Share reads it on API 24 and above to make the content URI.
        /// </summary>
        private String filePath;
        private string trxname;
        /// <summary>
        /// Both permissions are requested together, so OnRequestPermissionsResult gets one grant
        /// result per entry here.
        /// </summary>
        private readonly string[] PermissionsStorage = {
            Android.Manifest.Permission.WriteExternalStorage,Android.Manifest.Permission.ReadExternalStorage
        };
        /// <summary>
        /// "0" picks the pipe-separated input format and makes both back actions go to the main
        /// screen through finish.
        /// </summary>
        private string IsSee;

        /// <summary>
        /// Matched in OnRequestPermissionsResult to recognise the answer to the storage request.
        /// </summary>
        private const int RequestStorageId = 1;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_hotel_ticket);
            var ImgBack = FindViewById<ImageView>(Resource.Id.imgBack);
            IvQrCode = FindViewById<ImageView>(Resource.Id.ivQrCode);
            var TvKodeBook = FindViewById<TextView>(Resource.Id.tvNoBook);
            var TvNoTiket = FindViewById<TextView>(Resource.Id.tvNoTiket);
            var TvKodeBook1 = FindViewById<TextView>(Resource.Id.tvNoBook1);
            FindViewById<TextView>(Resource.Id.myLinkMap);
            var TvNamaHotel = FindViewById<TextView>(Resource.Id.txtnamahotel);
            var TvAlamatHotel = FindViewById<TextView>(Resource.Id.txtalamathotel);
            var TvTelp = FindViewById<TextView>(Resource.Id.txtTelepon);
            var TvTglCekin = FindViewById<TextView>(Resource.Id.txtDate);
            var TvTglCekout = FindViewById<TextView>(Resource.Id.txtDate1);
            var TvCountKamar = FindViewById<TextView>(Resource.Id.tvJumlahKamar);
            var TvLamaMenginap = FindViewById<TextView>(Resource.Id.tvlamaInap);
            var TvSarapan = FindViewById<TextView>(Resource.Id.tvbreakfast);
            var TvNon = FindViewById<TextView>(Resource.Id.txtnon);
            var TvHarga = FindViewById<TextView>(Resource.Id.tvHarga);
            var tiketlist = FindViewById<ListView>(Resource.Id.ListDetailKamar);
            var BtnSimpanTiket = FindViewById<Button>(Resource.Id.btnDownloadTiket);
            rootview = FindViewById<LinearLayout>(Resource.Id.ViewAreaSimpanTiket);

            var Value = Intent.GetStringExtra("Data") ?? null;
            IsSee = Intent.GetStringExtra("IsSee") ?? null;
            // On this path only indexes 0 to 2 of Data are read; name, address, breakfast and
            // price come from ListDataDetailHotelRaldania.Items[0] and dates and counts from
            // ListDataCariHotelRaldania.Items[0], so both lists must hold an entry first. The room
            // list is not refilled here, so it shows whatever ListDataJumlahKamarRaldania already
            // holds.
            if (IsSee == "0")
            {
                var details = Value.Split('|');
                TvNoTiket.Text = details[0];
                TvKodeBook1.Text = details[1];
                TvKodeBook.Text = details[1];
                TvNamaHotel.Text = ListDataDetailHotelRaldania.Items[0].NamaHotel;
                TvAlamatHotel.Text = ListDataDetailHotelRaldania.Items[0].Alamat;
                TvTelp.Text = details[2];
                TvTglCekin.Text = Utils.DateFormat(ListDataCariHotelRaldania.Items[0].TglCekIn, 0);
                TvTglCekout.Text = Utils.DateFormat(ListDataCariHotelRaldania.Items[0].TglCekOut, 0);
                TvCountKamar.Text = ListDataCariHotelRaldania.Items[0].JumlahKamar.ToString() + " Kamar";
                TvLamaMenginap.Text = ListDataCariHotelRaldania.Items[0].LamaMenginap + " Malam";
                TvSarapan.Text = ListDataDetailHotelRaldania.Items[0].KodeSarapan;
                TvNon.Text = "-This Voucher is valid for " + ListDataDetailHotelRaldania.Items[0].KodeSarapan + ", unless other service is request";
                TvHarga.Text = Utils.ToRupiah(Convert.ToInt32(ListDataDetailHotelRaldania.Items[0].HargaTotal));
            }
            else
            {
                // Data is split on backslashes here; indexes 0 and 2 are never read. Fields 1
                // to 13 fill the voucher, field 12 holds the rooms, and field 13 holds the booking
                // code. If there are fewer than 14 fields, this throws IndexOutOfRangeException.
                var details = Value.Split('\\');
                TvNoTiket.Text = details[1];
                TvKodeBook1.Text = details[13];
                TvNamaHotel.Text = details[3];
                TvAlamatHotel.Text = details[4];
                TvTelp.Text = details[5];
                TvTglCekin.Text = details[6];
                TvTglCekout.Text = details[7];
                TvCountKamar.Text = details[8];
                TvLamaMenginap.Text = details[9];
                TvSarapan.Text = details[10];
                TvNon.Text = "-This Voucher is valid for " + details[10] + ", unless other service is request";
                // Convert.ToInt32 on a string accepts only an integer: "150000" gives 150000,
                // while "150000.00" throws FormatException.
                TvHarga.Text = Utils.ToRupiah(Convert.ToInt32(details[11]));
                TvKodeBook.Text = details[13];
                var Kamar = details[12].Split('#');
                // Cleared first so rooms from an earlier voucher do not stay in the shared list.
                ListDataJumlahKamarRaldania.Items.Clear();
                for (int x = 0; x < Kamar.Length; x++)
                {
                    string[] kamarDetails = Kamar[x].Split('|');
                    ListDataJumlahKamarRaldania.Items.Add(new JumlahKamarRaldania
                    {
                        IndexKamar = (x + 1).ToString(),
                        JenisKamar = kamarDetails[0],
                        Email = kamarDetails[1],
                        Merokok = Convert.ToBoolean(kamarDetails[2]),
                        Catatan = kamarDetails[3],
                        Tamu = kamarDetails[4],
                        SpecialRequest = ""
                    });
                }
            }

            // The folder is created when the screen opens if storage access is already granted, and
            // again before each save.
            sdCardPath = System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "My ALDERIX");
            // Below API 23 storage permission is granted at install, so only newer versions need
            // the runtime check.
            if (((int)Android.OS.Build.VERSION.SdkInt < 23 || CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) == Permission.Granted) && !System.IO.Directory.Exists(sdCardPath))
            {
                System.IO.Directory.CreateDirectory(sdCardPath);
            }
            adapter = new CustomListTiketDataTamuWisataAdapter(ListDataJumlahKamarRaldania.Items);
            tiketlist.Adapter = adapter;
            int Height = 0;

            for (int i = 0; i < this.adapter.Count; i++)
            {
                // Measure(0, 0) measures each row with unspecified width and height, giving its
                // natural size.
                View item = this.adapter.GetView(i, null, tiketlist);
                item.Measure(0, 0);
                Height += item.MeasuredHeight;
            }
            // Sets the list to the sum of its rows plus one divider between each pair and 5 extra
            // pixels, so every room shows without scrolling inside the page. Example: 3 rows of
            // 120 px with a 2 px divider give 360 + 4 + 5 = 369.
            tiketlist.LayoutParameters.Height = Height + (tiketlist.DividerHeight * (this.adapter.Count - 1) + 5);
            Utils.ChangeColorStatusBar(this);
            // The QR code encodes the text of tvNoBook, the booking code on both paths.
            QrCode(TvKodeBook.Text);
            ImgBack.Click += ImgArrow_Click;
            BtnSimpanTiket.Click += BtnSimpanTiket_ClickAsync;
        }

        /// <summary>
        /// Behaves the same as the back arrow in ImgArrow_Click.
        /// </summary>
        public override void OnBackPressed()
        {
            if (IsSee == "0")
            {
                finish();
                return;
            }
            base.OnBackPressed();
        }

        /// <summary>
        /// Renders Kode as a 230 by 230 pixel QR bitmap with ZXing and shows it in IvQrCode.
        /// </summary>
        private void QrCode(string Kode)
        {
            var writer = new BarcodeWriter<Bitmap>();
            writer.Format = BarcodeFormat.QR_CODE;
            writer.Options = new ZXing.Common.EncodingOptions
            {
                Width = 230,
                Height = 230
            };
            writer.Renderer = new ZXing.Mobile.BitmapRenderer();
            var myBitmap = writer.Write(Kode);
            IvQrCode.SetImageBitmap(myBitmap);
        }

        private void ImgArrow_Click(object sender, EventArgs e)
        {
            if (IsSee == "0")
            {
                finish();
                return;
            }
            base.OnBackPressed();
        }

        /// <summary>
        /// Below API 23 the voucher is saved straight away; on newer versions
        /// GetStoragePermissionAsync decides whether to save, explain or ask.
        /// </summary>
        private async void BtnSimpanTiket_ClickAsync(object sender, EventArgs e)
        {
            if ((int)Android.OS.Build.VERSION.SdkInt < 23)
            {
                Bitmap bitmap = getBitmapFromView(rootview);
                saveImage(bitmap);
            }
            else
            {
                await GetStoragePermissionAsync();
            }
        }

        /// <summary>
        /// Copies what the view shows into a new ARGB bitmap of its laid out size, painting the
        /// background first and then the view on top. Bitmap.CreateBitmap needs a width and height
        /// above zero, so the view must already be laid out.
        /// </summary>
        private Bitmap getBitmapFromView(View view)
        {
            Bitmap bitmap = Bitmap.CreateBitmap(view.Width, view.Height, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(bitmap);
            Drawable background = view.Background;
            if (background != null)
            {
                background.Draw(canvas);
            }
            else
            {
                // With no background drawable the areas the view leaves unpainted come out red.
                canvas.DrawColor(Color.Red);
            }
            view.Draw(canvas);
            return bitmap;
        }
        // Save the Image
        private void saveImage(Bitmap bitmap)
        {
            // The name takes the day and the full time of day, down to fractions of a second, so
            // repeated saves get different files. The time part has '.' in place of ':', which
            // shared storage refuses.
            trxname = "TRX " + DateTime.Now.ToString("dd-MM-yyyy ") + DateTime.Now.TimeOfDay.ToString().Replace(':', '.') + ".png";
            

            // trxname is kept in a field because Share rebuilds the same path from it below API
            // 24.
            filePath = System.IO.Path.Combine(sdCardPath, trxname);
            // CreateDirectory does nothing when the folder already exists, so this only matters if
            // it was not made in OnCreate.
            System.IO.Directory.CreateDirectory(sdCardPath);
            var stream = new FileStream(filePath, FileMode.Create);

            // PNG is lossless, so the quality value of 100 has no effect on the output.
            bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
            stream.Close();
            // Asks the media scanner to index the new file so gallery apps can list it.
            MediaScannerConnection.ScanFile(Android.App.Application.Context, new String[] { filePath }, null, null);
            // "Bagikan" runs sharestruk to open the share chooser; "Tidak" runs finish and returns
            // to the main screen.
            Utils.PopUpYesNo("Berbagi Tiket", "Tiket Hotel berhasil tersimpan, ingin berbagi ?", "Bagikan","Tidak", this,new Action(sharestruk), new Action(finish), false);
        }
        private void sharestruk()
        {
            Share("Tiket", "Tiket Hotel");
        }

        private void finish()
        {
            Utils.BackToMain(this,true);
        }
        /// <summary>
        /// Sends the last saved picture through a chooser, with content as the extra text; returns
        /// without doing anything when either argument is null or empty.
        /// </summary>
        public void Share(string title, string content)
        {
            if (string.IsNullOrEmpty(title) || string.IsNullOrEmpty(content))
                return;

            try
            {
                var intent = new Intent();
                intent.SetAction(Intent.ActionSend);
                intent.SetType("image/*");
                intent.PutExtra(Intent.ExtraText, content);
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);

                if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
                {
                    Java.IO.File imagePath = new Java.IO.File(filePath);
                    Android.Net.Uri contentUri = FileProvider.GetUriForFile(this, "com.alderix.myralvetec.provider", imagePath);
                    intent.PutExtra(Intent.ExtraStream,  contentUri);
                }
                else
                {
                    // Points at the same file as filePath, built from the static folder and the
                    // saved name.
                    string nameoffile = "file://" + HotelTicketActivity.sdCardPath+"/" +trxname;
                    intent.PutExtra(Intent.ExtraStream, Android.Net.Uri.Parse(nameoffile));
                }
                this.StartActivity(Intent.CreateChooser(intent, title));
            }
            catch (System.Exception ex)
            {
                // Any failure while building or starting the intent is shown to the user as the
                // full exception text.
                Utils.PopUpReplay(ex.ToString(), this);
            }

        }

        /// <summary>
        /// Checks run in order: a rationale popup for write, then one for read, then a save when
        /// both are granted, and otherwise a direct request, as on the first ask. The method awaits
        /// nothing, so it runs to the end synchronously.
        /// </summary>
        private async Task GetStoragePermissionAsync()
        {
            if (CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) != Permission.Granted && ShouldShowRequestPermissionRationale(Android.Manifest.Permission.WriteExternalStorage))
            {
                // Only "Izinkan" requests the permissions; "Tidak" passes a null action, so the
                // popup just closes.
                Utils.PopUpYesNo("Izin Akses", "ALDERIX Ingin Mengakses Storage Anda Untuk Menyimpan Struk", "Izinkan", "Tidak", this, new Action(() => { RequestPermissions(PermissionsStorage, RequestStorageId); }),null,false);
            }
            else if (CheckSelfPermission(Android.Manifest.Permission.ReadExternalStorage) != Permission.Granted && ShouldShowRequestPermissionRationale(Android.Manifest.Permission.ReadExternalStorage))
            {
                Utils.PopUpYesNo("Izin Akses", "ALDERIX Ingin Mengakses Storage Anda Untuk Menampilkan Struk", "Izinkan", "Tidak", this, new Action(() => { RequestPermissions(PermissionsStorage, RequestStorageId); }), null,false);
            }
            else if (CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) == Permission.Granted && CheckSelfPermission(Android.Manifest.Permission.ReadExternalStorage) == Permission.Granted)
            {
                Bitmap bitmap = getBitmapFromView(rootview);
                saveImage(bitmap);
            }
            else
            {
                RequestPermissions(PermissionsStorage, RequestStorageId);
            }
        }
        /// <summary>
        /// Called by Android with the answers to RequestPermissions; the voucher is saved only if
        /// every requested permission was granted.
        /// </summary>
        public async override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            switch (requestCode)
            {
                case RequestStorageId:
                    bool gObtenido = true;
                    // Any denied entry clears gObtenido, and every denied entry shows its own popup.
                    for (int x = 0; x < permissions.Length; x++)
                    {
                        if (grantResults[x] != Permission.Granted)
                        {
                            gObtenido = false;
                            Utils.PopUpReplay("Permintaan storage dibatalkan, Gagal Menyimpan Struk", this);
                        }
                    }
                    if (gObtenido == true)
                    {
                        Bitmap bitmap = getBitmapFromView(rootview);
                        saveImage(bitmap);
                    }
                    break;
            }
        }
    }
}
