/*
 * Shows a train ticket receipt with a QR code, passenger rows and price lines. With IsSee equal to
 * "0" the data comes from the in-memory booking lists and the finished layout is captured and
 * emailed in the background. Any other IsSee value rebuilds the ticket from a backslash-separated
 * "Data" string and refills the passenger list from it. The save button writes the layout as a PNG
 * under sdCardPath, going through the runtime storage permission flow on API 23 and above, then
 * offers to share that file; sharing reads the trxname and filePath set by the save.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Net.Security;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using RenreTix.Adapter;
using RenreTix.List;
using Alderix.Client;
using Plugin.Clipboard;
using ZXing;
using ZXing.Common;
using ZXing.Mobile;
using ZXing.QrCode;
using static Android.Media.MediaScannerConnection;
using static Android.Net.Uri;
using static Android.OS.Build;
using static Android.OS.Environment;
using static Android.Provider.Settings;
using static RenreTix.List.ListDataBookKAI;
using static RenreTix.List.ListDataKeretaFIX;
using static RenreTix.List.ListDataPemesanKAI;
using static System.IO.Path;
using static System.Security.Cryptography.X509Certificates.X509ChainStatusFlags;
using Android.Net;
using Android.Support.V4.Content;
using Android.Media;
using Java.IO;
using System.Net;

namespace RenreTix.KAI
{
    [Activity(Label = "BookTiketKAI", Theme = "@style/MyTheme.Base", ScreenOrientation = ScreenOrientation.Portrait)]
    public class TiketActivity : Activity,ActivityCompat.IOnRequestPermissionsResultCallback
    {
        private ImageView ImgBack;
        private ImageView IvQrCode;
        /// <summary>
        /// Set by saveImage and read by Share, so a share only points at a file after a save has
        /// run.
        /// </summary>
        public string trxname;
        private View rootview;
        public string filePath;
        public static string sdCardPath;
        /// <summary>
        /// Static retry flag for sendEmail, shared by every instance for the life of the process.
        /// </summary>
        internal static int resend;
        CustomListTiketKAIAdapter adapter;
        ListView LvTiket;
        TextView
            txtNamaPemesanKAI,
            txtNoPemesanKAI,
            txtJamBerangkatKAI,
            txtJamTibaKAI,
            txtNamaKeretaKAI,
            txtKelasKAI,
            txtTanggalDetailPesananKAI,
            txtTanggalBerangkatKAI,
            txtIssuedBy,
            txtStasiunAwalKAI,
            txtStasiunTujuanKAI,
            TvQrCode,
            HargaKAI,
            DiscountKAI,
            AdmKAI,
            TotalBayarKAI,
            txtHargaTiketBayi,
            TvHargaTiketBayi,
            txtHargaTiketDewasa,
            JmlPenumpangKAI,
            lblHargaTiketBayi, lblHargaTiketDewasa;
        LinearLayout LinearTiketBayi;
        Button btnSimpanTiket;
        ProgressDialog ProgressDialog;
        /// <summary>
        /// "0" selects the path that reads the in-memory lists, emails the ticket and returns to
        /// HomeKAI on back; any other value, null included, uses the "Data" extra and a plain back.
        /// </summary>
        string IsSee;
        /// <summary>
        /// Request code passed to RequestPermissions and matched in OnRequestPermissionsResult.
        /// </summary>
        const int RequestStorageId = 1;
        readonly string[] PermissionsStorage = new[] { Android.Manifest.Permission.WriteExternalStorage,
            Android.Manifest.Permission.ReadExternalStorage};

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.STrukKAI);
            ImgBack = FindViewById<ImageView>(Resource.Id.ImgBack);
            IvQrCode = FindViewById<ImageView>(Resource.Id.IvQrCode);
            LvTiket = FindViewById<ListView>(Resource.Id.LvTiket);
            txtNamaPemesanKAI = FindViewById<TextView>(Resource.Id.txtNamaPemesanKAI);
            txtNoPemesanKAI = FindViewById<TextView>(Resource.Id.txtNoPemesanKAI);
            txtJamBerangkatKAI = FindViewById<TextView>(Resource.Id.txtJamBerangkatKAI);
            txtJamTibaKAI = FindViewById<TextView>(Resource.Id.txtJamTibaKAI);
            txtNamaKeretaKAI = FindViewById<TextView>(Resource.Id.txtNamaKeretaKAI);
            txtKelasKAI = FindViewById<TextView>(Resource.Id.txtKelasKAI);
            txtTanggalDetailPesananKAI = FindViewById<TextView>(Resource.Id.txtTanggalDetailPesananKAI);
            txtTanggalBerangkatKAI = FindViewById<TextView>(Resource.Id.txtTanggalBerangkatKAI);
            txtIssuedBy = FindViewById<TextView>(Resource.Id.txtIssuedBy);
            txtHargaTiketBayi = FindViewById<TextView>(Resource.Id.txtHargaTiketBayi);
            TvHargaTiketBayi = FindViewById<TextView>(Resource.Id.TvHargaTiketBayi);
            txtHargaTiketDewasa = FindViewById<TextView>(Resource.Id.txtHargaTiketDewasa);
            txtStasiunAwalKAI = FindViewById<TextView>(Resource.Id.txtStasiunAwalKAI);
            txtStasiunTujuanKAI = FindViewById<TextView>(Resource.Id.txtStasiunTujuanKAI);
            JmlPenumpangKAI = FindViewById<TextView>(Resource.Id.JmlPenumpangKAI);
            lblHargaTiketBayi = FindViewById<TextView>(Resource.Id.lblHargaTiketBayi);
            TvQrCode = FindViewById<TextView>(Resource.Id.TvQrCode);
            LinearTiketBayi = FindViewById<LinearLayout>(Resource.Id.LinearTiketBayi);
            lblHargaTiketDewasa = FindViewById<TextView>(Resource.Id.lblHargaTiketDewasa);
            HargaKAI = FindViewById<TextView>(Resource.Id.txttotalpembayaran);
            DiscountKAI = FindViewById<TextView>(Resource.Id.txtkodevoucher);
            AdmKAI = FindViewById<TextView>(Resource.Id.txtoperation);
            TotalBayarKAI = FindViewById<TextView>(Resource.Id.txtamoundpaid);
            btnSimpanTiket = FindViewById<Button>(Resource.Id.btnSimpanTiket);
            Utils.ChangeColorStatusBar(this);
            rootview = FindViewById<LinearLayout>(Resource.Id.LinearTrukKAI);
            // Saved tickets go to a "My ALDERIX" folder at the root of external storage; the share
            // code on older platforms builds its file URI from this same path.
            sdCardPath = Combine(ExternalStorageDirectory.AbsolutePath, "My ALDERIX");
            // Creates the folder only when writing is allowed: below API 23 storage permission is
            // granted at install, above it the runtime grant is checked.
            if (((int)VERSION.SdkInt < 23 || CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) == Permission.Granted) && !Directory.Exists(sdCardPath))
            {
                Directory.CreateDirectory(sdCardPath);
            }
            string Data = Intent.GetStringExtra("QR");
            IsSee = Intent.GetStringExtra("IsSee");
            string newdata = Intent.GetStringExtra("Data");
            string Tiketkereta = "";
            // Only the first item of each booking list is shown; the station text joins city and
            // name, for example "city, station".
            if(IsSee=="0")
            {
                txtNamaPemesanKAI.Text = ListDataPemesanKAI.Items[0].NamaPenumpang;
                txtNoPemesanKAI.Text = ListDataPemesanKAI.Items[0].NoTelp;
                txtStasiunAwalKAI.Text = ListDataKeretaFIX.Items[0].KotaStation + ", " + ListDataKeretaFIX.Items[0].NamaStation;
                txtStasiunTujuanKAI.Text = ListDataKeretaFIX.Items[1].KotaStation + ", " + ListDataKeretaFIX.Items[1].NamaStation;
                txtJamBerangkatKAI.Text = ListDataBookKAI.Items[0].HariBook + ", " + ListDataBookKAI.Items[0].TanggalBook + ", " + ListDataPemesanKAI.Items[0].JamBerangkat;
                txtJamTibaKAI.Text = ListDataBookKAI.Items[0].HariBook + ", " + ListDataBookKAI.Items[0].TanggalBook + ", " + ListDataPemesanKAI.Items[0].JamTiba;
                txtNamaKeretaKAI.Text = ListDataPemesanKAI.Items[0].NamaKereta + " (" + ListDataPemesanKAI.Items[0].NoKereta + ")";
                txtKelasKAI.Text = ListDataPemesanKAI.Items[0].Kelas + " (" + ListDataPemesanKAI.Items[0].SubKelas + ")";
                txtTanggalBerangkatKAI.Text = ListDataBookKAI.Items[0].TanggalBook;
                txtIssuedBy.Text = ListAgent.Items[0].NamaAgent;
                TvQrCode.Text = Data;
                // Each amount is converted to int and formatted by Utils.ToRupiah; the adult price
                // line shows the same Harga value.
                HargaKAI.Text = Utils.ToRupiah(Convert.ToInt32(ListDataBookedTiketKAI.Items[0].Harga));
                DiscountKAI.Text = Utils.ToRupiah(Convert.ToInt32(ListDataBookedTiketKAI.Items[0].Discount));
                AdmKAI.Text = Utils.ToRupiah(Convert.ToInt32(ListDataBookedTiketKAI.Items[0].Admin));
                TotalBayarKAI.Text = Utils.ToRupiah(Convert.ToInt32(ListDataBookedTiketKAI.Items[0].TotalBayar));
                txtHargaTiketDewasa.Text = Utils.ToRupiah(Convert.ToInt32(ListDataBookedTiketKAI.Items[0].Harga));
                // The id-ID culture gives Indonesian day and month names; the text is the weekday
                // name, a comma, then day, full month name, year and 24-hour time.
                var culture = new CultureInfo("id-ID");
                var currentDateTime = DateTime.Now.ToString("dd-MMMM-yyyy HH:mm:ss",culture);
                txtTanggalDetailPesananKAI.Text = culture.DateTimeFormat.GetDayName(DateTime.Now.DayOfWeek) +", "+ currentDateTime;
                QrCode(Data);
                Tiketkereta = Utils.ToRupiah(Convert.ToInt32(ListDataBookKAI.Items[0].HargaTiket));
            }
            else
            {
                // The string must hold at least 19 backslash-separated parts: 0 is the QR content,
                // 1 to 16 fill the labels in the order below, 17 holds the passengers and 18 the
                // ticket price.
                string[] words = newdata.Split('\\');

                QrCode(words[0]);
                txtNamaPemesanKAI.Text = words[1];
                txtNoPemesanKAI.Text = words[2];
                txtStasiunAwalKAI.Text = words[3];
                txtStasiunTujuanKAI.Text = words[4];
                txtJamBerangkatKAI.Text = words[5];
                txtJamTibaKAI.Text = words[6];
                txtNamaKeretaKAI.Text = words[7];
                txtKelasKAI.Text = words[8];
                txtTanggalBerangkatKAI.Text = words[9];                
                txtIssuedBy.Text = words[10];
                TvQrCode.Text = words[0];
                HargaKAI.Text = words[11];
                DiscountKAI.Text = words[12];
                AdmKAI.Text = words[13];
                TotalBayarKAI.Text = words[14];
                txtHargaTiketDewasa.Text = words[15];
                txtTanggalDetailPesananKAI.Text = words[16];

                var DataPenumpang = words[17];
                // Passengers are separated by '#' and each one's fields by '|' in the order type,
                // ID, name, Ke, birth date, seat; a record with fewer than six fields throws.
                string[] wordspenumpang = DataPenumpang.Split('#');
                // Cleared first so rows from an earlier ticket do not remain; the "0" path uses
                // the list as already filled.
                ListDataPenumpangKAI.Items.Clear();
                for (int i = 0; i < wordspenumpang.Length; i++)
                {                    
                    string[] de = wordspenumpang[i].Split('|');                    
                    ListDataPenumpangKAI.Items.Add(new PenumpangKAI
                    {
                        JenisPenumpang = de[0],
                        IDPenumpang = de[1],
                        NamaPenumpang = de[2],
                        Ke = de[3],
                        TglLahir = de[4],
                        Kursi = de[5]
                    });
                }
                // words[18] must parse as an integer or Convert.ToInt32 throws.
                Tiketkereta = Utils.ToRupiah(Convert.ToInt32(words[18]));
            }

            adapter = new CustomListTiketKAIAdapter(ListDataPenumpangKAI.Items);
            LvTiket.Adapter = adapter;
            // Each row is inflated and measured with unspecified size (0, 0) so the list can be
            // given a fixed height that shows every row.
            int totalHeight = 0;
            for (int i = 0; i < adapter.Count; i++)
            {
                View mView = adapter.GetView(i, null, LvTiket);
                mView.Measure(0, 0);
                totalHeight += mView.MeasuredHeight;
            }
            var JumlahPenumpang = ListDataPenumpangKAI.Items.Count;
            int Dewasaa = 0;
            int bayii = 0;
            for (int i = 0; i < JumlahPenumpang; i++)
            {
                // Only the exact text "Dewasa" counts as an adult; every other passenger type is
                // counted as an infant.
                if (ListDataPenumpangKAI.Items[i].JenisPenumpang.Equals("Dewasa"))
                {
                    Dewasaa = Dewasaa + 1;
                }
                else
                {
                    bayii = bayii + 1;
                }
            }
            // For 2 adults this reads "   2 x " followed by the formatted single ticket price.
            lblHargaTiketDewasa.Text = "   "+Dewasaa.ToString()+" x " + Tiketkereta;            
            // With no infants all infant price views are hidden; otherwise the infant line shows
            // the count times a zero price.
            if (bayii==0)
            {
                JmlPenumpangKAI.Text = "Dewasa "+Dewasaa.ToString();
                txtHargaTiketBayi.Visibility = Android.Views.ViewStates.Gone;
                TvHargaTiketBayi.Visibility = Android.Views.ViewStates.Gone;
                lblHargaTiketBayi.Visibility = Android.Views.ViewStates.Gone;
                LinearTiketBayi.Visibility = Android.Views.ViewStates.Gone;

            }
            else
            {
                JmlPenumpangKAI.Text = "Dewasa " + Dewasaa.ToString() + ", Bayi " + bayii.ToString();                
                lblHargaTiketBayi.Text = "   "+bayii.ToString() + " x " + Utils.ToRupiah(Convert.ToInt32(0));
            }
            // Height is the row total plus one divider between each pair of rows plus 10 px; three
            // rows of 100 px with 2 px dividers give 300 + 4 + 10 = 314.
            LvTiket.LayoutParameters.Height = totalHeight + (LvTiket.DividerHeight * (adapter.Count - 1)+10);
            ImgBack.Click += ImgBack_Click;
            btnSimpanTiket.Click += BtnSimpanTiket_ClickAsync;
            if(IsSee=="0")
            {
                // Runs on the thread pool so the wait for a laid-out view inside checkAct does not
                // hold the UI thread, which must perform that layout.
                Task.Run(() =>
                {
                    checkAct(rootview);
                });
            }
        }
        /// <summary>
        /// Spins until the view has a positive height, because a bitmap cannot be created with a
        /// zero size, then captures it and hands the email to another task.
        /// </summary>
        void checkAct(View rootview)
        {
            while (rootview.Height <= 0)
            {
                continue;
            }
            var bitmap = getBitmapFromView(rootview);
            Task.Run(() => {
                sendEmail(bitmap);

            });
        }
        /// <summary>
        /// Below API 23 the permissions are already granted at install, so the layout is saved at
        /// once; otherwise GetStoragePermissionAsync decides whether to save, explain or ask.
        /// </summary>
        private async void BtnSimpanTiket_ClickAsync(object sender, EventArgs e)
        {
            if ((int)Android.OS.Build.VERSION.SdkInt < 23)
            {
                var bitmap = getBitmapFromView(rootview);
                saveImage(bitmap);
            }
            else
            {
                await GetStoragePermissionAsync();
            }
        }
        /// <summary>
        /// Encodes the text as a 300 by 300 QR code drawn by BitmapRenderer and shows it in
        /// IvQrCode.
        /// </summary>
        private void QrCode(string Kode)
        {
            var writer = new BarcodeWriter<Bitmap>
            {
                Format = ZXing.BarcodeFormat.QR_CODE,
                Options = new EncodingOptions()
                {
                    Width = 300,
                    Height = 300
                },
                Renderer = new BitmapRenderer()
            };
            var bitmap = writer.Write(Kode);
            IvQrCode.SetImageBitmap(bitmap);
        }
        private void saveImage(Bitmap bitmap)
        {
            // Name is "TRX ", the date as dd-MM-yyyy, a space, and the time of day with colons
            // turned into dots so the name holds no colons, then ".png".
            trxname = "TRX " + DateTime.Now.ToString("dd-MM-yyyy ") + DateTime.Now.TimeOfDay.ToString().Replace(':', '.')+".png";
            filePath = Combine(sdCardPath, trxname);
            // Does nothing when the folder already exists, so the save does not depend on the
            // check in OnCreate.
            Directory.CreateDirectory(sdCardPath);
            FileStream fs = new FileStream(filePath, FileMode.Create);
            bitmap.Compress(Bitmap.CompressFormat.Png, 100, fs);
            fs.Close();
            // Asks the media scanner to index the new file so gallery apps can see it.
            ScanFile(Android.App.Application.Context, new string[] { filePath }, null, null);
            // "Bagikan" runs sharestruk; "Tidak" runs finish, which returns to HomeKAI.
            Utils.PopUpYesNo("Berbagi Tiket", "Tiket KAI berhasil tersimpan, ingin berbagi ?", "Bagikan","Tidak",
                this,
                sharestruk,
                finish
            );
        }
        /// <summary>
        /// ClearTop finishes every activity above an existing HomeKAI in the task so the user lands
        /// back on it.
        /// </summary>
        private void finish()
        {
            Intent intent = new Intent(Android.App.Application.Context, typeof(HomeKAI));
            intent.AddFlags(ActivityFlags.ClearTop);
            StartActivity(intent);
        }
        Bitmap getBitmapFromView(View view)
        {
            // Draws the view at its current size into an ARGB_8888 bitmap; CreateBitmap throws
            // when width or height is zero, which is why checkAct waits for layout.
            Bitmap returnedBitmap = Bitmap.CreateBitmap(view.Width, view.Height, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(returnedBitmap);
            var bgDrawable = view.Background;
            if (bgDrawable != null)
            {
                bgDrawable.Draw(canvas);
            }
            else
            {
                // With no background drawable the canvas is filled red before the view draws over
                // it.
                canvas.DrawColor(Color.Red);
            }
            view.Draw(canvas);
            return returnedBitmap;
        }
        private void sharestruk()
        {
            Share("Tiket", "Tiket Kereta API");
        }
        /// <summary>
        /// Does nothing when title or content is empty; the attached image is the file from the
        /// last saveImage call.
        /// </summary>
        public void Share(string title, string content)
        {
            if (string.IsNullOrEmpty(title) || string.IsNullOrEmpty(content))
            {
                return;

            }
            try
            {
                Intent shareIntent = new Intent();
                shareIntent.SetAction(Intent.ActionSend);
                shareIntent.SetType("image/*");
                shareIntent.PutExtra(Intent.ExtraText, content);
                shareIntent.AddFlags(ActivityFlags.GrantReadUriPermission);
                // From API 24 the file is shared through a FileProvider content URI with read
                // permission granted; raw file URIs are used only on older versions.
                if ((int)Build.VERSION.SdkInt >= 24)
                {
                    var file = new Java.IO.File(filePath);
                    // The authority must match a FileProvider declared by the app, or
                    // GetUriForFile throws and the catch below shows the error.
                    var packageUri = FileProvider.GetUriForFile(this, "com.alderix.mycaltevelsystem.provider", file);
                    shareIntent.PutExtra(Intent.ExtraStream, packageUri);
                }
                else
                {
                    var packageUri = "file://"+sdCardPath+"/" + trxname;
                    shareIntent.PutExtra(Intent.ExtraStream, Parse(packageUri));
                }
                StartActivity(Intent.CreateChooser(shareIntent, title));

            }
            catch (Exception ex)
            {
                // Any failure while building or starting the share is shown to the user as the
                // exception text.
                Utils.PopUpReplay(ex.ToString(), this);
            }
        }        
        /// <summary>
        /// For IsSee "0" this activity is finished and HomeKAI started with ClearTop; other tickets
        /// just go back.
        /// </summary>
        public override void OnBackPressed()
        {
            if(IsSee == "0")
            {
                base.OnBackPressed();
                Intent intent = new Intent(Android.App.Application.Context, typeof(HomeKAI));
                intent.AddFlags(ActivityFlags.ClearTop);
                StartActivity(intent);
            }
            else
            {
                base.OnBackPressed();
            }
        }
        /// <summary>
        /// Same behavior as the back button override, calling the base back handling directly.
        /// </summary>
        private void ImgBack_Click(object sender, EventArgs e)
        {
            if (IsSee == "0")
            {
                base.OnBackPressed();
                Intent intent = new Intent(Android.App.Application.Context, typeof(HomeKAI));
                intent.AddFlags(ActivityFlags.ClearTop);
                StartActivity(intent);
            }
            else
            {
                base.OnBackPressed();
            }
        }

        /// <summary>
        /// Renders a ZXing BitMatrix one pixel per module: set modules use Foreground and the rest
        /// Background, black on white by default.
        /// </summary>
        public class BitmapRenderer : ZXing.Rendering.IBarcodeRenderer<Bitmap>
        {
            public Color Foreground { get; set; }
            public Color Background { get; set; }

            public BitmapRenderer()
            {
                Foreground = Color.Black;
                Background = Color.White;
            }

            public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content)
            {
                return Render(matrix, format, content, new EncodingOptions());
            }

            public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
            {
                var width = matrix.Width;
                var height = matrix.Height;
                // Row-major pixel buffer, so count equals y * width + x for each module.
                var pixels = new int[width * height];

                var count = 0;
                var foreground = Foreground.ToArgb();
                var background = Background.ToArgb();
                for (var y = 0; y < height; y++)
                {
                    for (var x = 0; x < width; x++)
                    {
                        pixels[count] = matrix[x, y] ? foreground : background;
                        count++;
                    }
                }

                var bitmap = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
                // Stride equals width because the buffer holds exactly one row after another.
                bitmap.SetPixels(pixels, 0, width, 0, 0, width, height);
                return bitmap;
            }
        }
        /// <summary>
        /// Compresses the bitmap to PNG, where the quality argument has no effect, and copies the
        /// bytes into a fresh stream for the attachment. The mail goes to the first booker's email
        /// through SMTP on port 587 with SSL, greeting them by name.
        /// </summary>
        private void sendEmail(Bitmap bitmap)
        {
            MemoryStream stream = new MemoryStream();
            bitmap.Compress(Bitmap.CompressFormat.Png, 0, stream);
            Attachment data = new Attachment(new MemoryStream(stream.ToArray()), "Tiket Kereta.png", "image/png");
            MailMessage mail = new MailMessage();
            SmtpClient smtpServer = new SmtpClient("mail.ticketing.example");
            try
            {
                mail.From = new MailAddress("eticket@ticketing.example");
                mail.To.Add(ListDataPemesanKAI.Items[0].Email);
                mail.Subject = "Tiket Pemesanan Kereta Api";
                mail.Body = "Hi "+ListDataPemesanKAI.Items[0].NamaPenumpang+",\n\n Terima kasih telah memilih ALDERIX sebagai partner booking dan tiketing online Anda \n Berikut informasi tiket Anda";
                mail.Attachments.Add(data);
                mail.IsBodyHtml = false;
                mail.Priority = MailPriority.High;
                smtpServer.UseDefaultCredentials = false;
                smtpServer.Port = 587;
                var CredentialCache = new NetworkCredential("eticket@ticketing.example", "<SMTP_PASSWORD>");
                smtpServer.Credentials = CredentialCache;
                smtpServer.EnableSsl = true;
                smtpServer.Send(mail);
                Utils.CloseProgressDialog(ProgressDialog);
            }
            catch (Exception)
            {
                // Retries once after the first failure; because resend is static, failures in
                // later sends of the same process are not retried.
                if (resend == 0)
                {
                    resend = 1;
                    smtpServer.Send(mail);
                };
            }
        }
        /// <summary>
        /// The save runs only if every returned result is Granted; each denied permission shows its
        /// own failure popup.
        /// </summary>
        public override async void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            switch (requestCode)
            {
                case RequestStorageId:
                    {
                        bool granted = true;
                        for (int i = 0; i < permissions.Length; i++)
                        {
                            if (grantResults[i] == Android.Content.PM.Permission.Granted)
                            {
                                continue;
                            }
                            else
                            {
                                granted = false;
                                Utils.PopUpReplay("Permintaan storage dibatalkan, Gagal Menyimpan Struk",this);
                            }                                
                        }
                            
                        if (granted)
                        {
                            var bitmap = getBitmapFromView(rootview);
                            saveImage(bitmap);
                        }

                            break;
                    }
            }
        }
        /// <summary>
        /// Decides in order: explain and ask for write access, explain and ask for read access,
        /// save when both are granted, or ask directly with no explanation. Choosing "Tidak" on an
        /// explanation leaves the ticket unsaved.
        /// </summary>
        async Task GetStoragePermissionAsync()
        {
            if ((int)Android.OS.Build.VERSION.SdkInt >= 23)
            {
                if (CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) != (int)Permission.Granted && ShouldShowRequestPermissionRationale(Android.Manifest.Permission.WriteExternalStorage))
                {
                    Utils.PopUpYesNo("Izin Akses", "ALDERIX Ingin Mengakses Storage Anda Untuk Menyimpan Struk", "Izinkan", "Tidak",
                    this,
                    () =>
                    {
                        RequestPermissions(PermissionsStorage, RequestStorageId);
                    },
                    null
                );
                }
                else if (CheckSelfPermission(Android.Manifest.Permission.ReadExternalStorage) != (int)Permission.Granted && ShouldShowRequestPermissionRationale(Android.Manifest.Permission.ReadExternalStorage))
                    {
                    Utils.PopUpYesNo("Izin Akses", "ALDERIX Ingin Mengakses Storage Anda Untuk Menampilkan Struk", "Izinkan", "Tidak",
                    this,
                    () =>
                    {
                        RequestPermissions(PermissionsStorage, RequestStorageId);
                    },
                    null
                );
                }
                else if (CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) == (int)Permission.Granted && CheckSelfPermission(Android.Manifest.Permission.ReadExternalStorage) == (int)Permission.Granted)
                {
                    var bitmap = getBitmapFromView(rootview);
                    saveImage(bitmap);
                }                   
                else
                    RequestPermissions(PermissionsStorage, RequestStorageId);
            }
            
        }
    }
}
