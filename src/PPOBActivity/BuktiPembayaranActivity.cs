/*
 * Shows a payment receipt for one bill-payment transaction and lets the user save it as an image
 * and share it. OnCreate fills one shared layout from the "Data" string list in the starting
 * Intent, and what each index means depends on the "Tipe" extra. Each type hides the rows it does
 * not use and relabels others. Saving asks for storage permission where needed, draws the receipt
 * layout onto a bitmap and writes it as a PNG. The user can then share that file, because the save
 * step records its name and path for Share to use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using Console = System.Console;
using File = Java.IO.File;

namespace RenreTix.PPOBActivity
{
    [Activity(Label = "BuktiPembayaran", Theme = "@style/MyTheme.Base")]
    public class BuktiPembayaranActivity : AppCompatActivity
    {
        /// <summary>
        /// The txt fields hold values and the lbl fields hold their captions, so a type can reuse a
        /// row by changing only the caption, as PDAM does when it shows an address in the
        /// destination-number row.
        /// </summary>
        TextView txtTanggal, txtNoTujuan, txtNama, txtTagihan, txtAdmin, txtTotal, txtSN,TvHeader,txtTarifDaya,
            txtStandMeter, txtNoPol, txtAngsuranKe, txtPinalty, lblNoTujuan, lblNama, lblTagihan, lblAdmin,
            lblTotal, lblSN, lblTarifDaya, lblStandMeter, lblNoPol, lblAngsuranKe, lblPinalty;
        ImageView ImgBack;
        ImageView btnSave;
        View rootview;
        LinearLayout LinearTagihan;
        /// <summary>
        /// Rows that each transaction type hides or keeps; LinearTagihan also receives the
        /// billing-month rows built at runtime for TELKOM GROUP.
        /// </summary>
        RelativeLayout RLTarifDaya,RLStandMeter,RLNoPol,RLAngsuranKe,RLPinalty;

        /// <summary>
        /// Index 0 is the write permission and index 1 the read permission; the checks below often
        /// treat index 0 as standing for both.
        /// </summary>
        private readonly string[] PermissionsStorage =
        {
        Android.Manifest.Permission.WriteExternalStorage,
        Android.Manifest.Permission.ReadExternalStorage
        };
        /// <summary>
        /// Request code that OnRequestPermissionsResult matches to know the answer came from the
        /// storage request.
        /// </summary>
        private const int RequestStorageId = 1;
        /// <summary>
        /// Static, so every instance shares it; OnCreate sets it before any save or share can run.
        /// </summary>
        static string sdCardPath;
        /// <summary>
        /// Set by saveImage and read by Share to build the attachment URI; both stay null until the
        /// first save completes.
        /// </summary>
        string filePath;
        string trxname;
        /// <summary>
        /// Only the exact value "1" gives plain back navigation; any other value, including null,
        /// also relaunches MainActivity.
        /// </summary>
        string IsSee;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.BuktiPembayaran);
            TvHeader = FindViewById<TextView>(Resource.Id.te_pembelian);
            txtTanggal = FindViewById<TextView>(Resource.Id.textbuktiTanggal);
            txtNoTujuan = FindViewById<TextView>(Resource.Id.textNoTujuanPopUp);
            txtNama = FindViewById<TextView>(Resource.Id.textnamaPelangganPopUp);
            txtTagihan = FindViewById<TextView>(Resource.Id.textTagihanPopUp);
            txtAdmin = FindViewById<TextView>(Resource.Id.textAdminPopUp);
            txtTotal = FindViewById<TextView>(Resource.Id.textTotalPopUp);
            txtSN = FindViewById<TextView>(Resource.Id.textSNPopUp);
            txtTarifDaya = FindViewById<TextView>(Resource.Id.txtTarifDaya);
            txtStandMeter = FindViewById<TextView>(Resource.Id.txtStandMeter);
            txtNoPol = FindViewById<TextView>(Resource.Id.txtNomorPolisi);
            txtAngsuranKe = FindViewById<TextView>(Resource.Id.txtAngsuranKe);
            txtPinalty = FindViewById<TextView>(Resource.Id.txtPinalty);

            lblNoTujuan = FindViewById<TextView>(Resource.Id.textLabelNoTujuan);
            lblNama = FindViewById<TextView>(Resource.Id.textLabelNama);
            lblTagihan = FindViewById<TextView>(Resource.Id.textLabelTagihan);
            lblAdmin = FindViewById<TextView>(Resource.Id.textLabelAdmin);
            lblTotal = FindViewById<TextView>(Resource.Id.textLabelTotal);
            lblSN = FindViewById<TextView>(Resource.Id.textLabelSN);
            lblTarifDaya = FindViewById<TextView>(Resource.Id.lblTarifDaya);
            lblStandMeter = FindViewById<TextView>(Resource.Id.lblStandMeter);
            lblNoPol = FindViewById<TextView>(Resource.Id.lblNoPol);
            lblAngsuranKe = FindViewById<TextView>(Resource.Id.lblAngsuranKe);
            lblPinalty = FindViewById<TextView>(Resource.Id.lblPinalty);

            LinearTagihan = FindViewById<LinearLayout>(Resource.Id.LinearTagihan);

            RLTarifDaya = FindViewById<RelativeLayout>(Resource.Id.RLTarifDaya);
            RLStandMeter = FindViewById<RelativeLayout>(Resource.Id.RLStandeter);
            RLNoPol = FindViewById<RelativeLayout>(Resource.Id.RLNoPol);
            RLAngsuranKe = FindViewById<RelativeLayout>(Resource.Id.RLAngsuranKe);
            RLPinalty = FindViewById<RelativeLayout>(Resource.Id.RLPinalty);
            ImgBack = FindViewById<ImageView>(Resource.Id.ImgBack);
            btnSave = FindViewById<ImageView>(Resource.Id.btnSave);
            // The list is read by fixed index per transaction type, and index 0 is never read in
            // the branches below; a list shorter than the type needs throws
            // ArgumentOutOfRangeException.
            IList<string> data = Intent.GetStringArrayListExtra("Data");
            var TransactionType = Intent.GetStringExtra("Tipe");
            var ProductName = Intent.GetStringExtra("Produk");
            var tujuan = Intent.GetStringExtra("IdPelanggan");
            IsSee = "0";

            // GetStringExtra returns null when the extra is absent, so this overwrites the "0" set
            // above with null in that case.
            IsSee = Intent.GetStringExtra("IsSee");

            Utils.ChangeColorStatusBar(this);

            // Receipts are written under a folder on external storage, created here when storage
            // access is already granted, and again before each save.
            sdCardPath = System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "My ALDERIX");
            // Before API 23, permissions are granted at install, so the folder is created at once;
            // on newer versions it is created only if write access is already held.
            if (((int)Build.VERSION.SdkInt < 23 || CheckSelfPermission(PermissionsStorage[0]) == Permission.Granted) && !Directory.Exists(sdCardPath))
            {
                Directory.CreateDirectory(sdCardPath);
            }

            txtTanggal.Text = DateTime.Now.ToString("dd-MM-yyyy");
            // These are separate ifs, not an else-if chain, but the type names differ, so at most
            // one branch matches; a null "Tipe" throws NullReferenceException here.
            if(TransactionType.Equals("HP Pascabayar", StringComparison.OrdinalIgnoreCase))
            {
                RLTarifDaya.Visibility = ViewStates.Gone;
                RLStandMeter.Visibility = ViewStates.Gone;
                RLNoPol.Visibility = ViewStates.Gone;
                RLAngsuranKe.Visibility = ViewStates.Gone;
                RLPinalty.Visibility = ViewStates.Gone;
                LinearTagihan.Visibility = ViewStates.Gone;

                TvHeader.Text = "BUKTI PEMBAYARAN \n" + ProductName;
                // HP Pascabayar layout: 1 serial, 3 destination, 4 name, 5 to 7 bill, admin fee
                // and total; index 2 is not read.
                txtSN.Text = data[1];
                txtNoTujuan.Text = data[3];
                txtNama.Text = data[4];
                // Amounts must be plain integer strings: "12500" formats, "12500.00" throws
                // FormatException and values above int.MaxValue throw OverflowException.
                txtTagihan.Text = Utils.ToRupiah(Convert.ToInt32(data[5]));
                txtAdmin.Text = Utils.ToRupiah(Convert.ToInt32(data[6]));
                txtTotal.Text = Utils.ToRupiah(Convert.ToInt32(data[7]));
            } 
            if (TransactionType.Equals("TV BERLANGGANAN", StringComparison.OrdinalIgnoreCase))
            {
                RLTarifDaya.Visibility = ViewStates.Gone;
                RLStandMeter.Visibility = ViewStates.Gone;
                RLNoPol.Visibility = ViewStates.Gone;
                RLAngsuranKe.Visibility = ViewStates.Gone;
                RLPinalty.Visibility = ViewStates.Gone;
                LinearTagihan.Visibility = ViewStates.Gone;

                TvHeader.Text = "BUKTI PEMBAYARAN \n" + ProductName;
                txtSN.Text = data[1];
                txtNama.Text = data[2];
                // For TV the destination row is relabeled and shows the period from index 3, while
                // the name comes from index 2.
                lblNoTujuan.Text = "Periode";
                txtNoTujuan.Text = data[3];
                txtTagihan.Text = Utils.ToRupiah(Convert.ToInt32(data[4]));
                txtAdmin.Text = Utils.ToRupiah(Convert.ToInt32(data[5]));
                txtTotal.Text = Utils.ToRupiah(Convert.ToInt32(data[6]));
            }
            if (TransactionType.Equals("TELKOM GROUP", StringComparison.OrdinalIgnoreCase))
            {
                RLStandMeter.Visibility = ViewStates.Gone;
                RLNoPol.Visibility = ViewStates.Gone;
                RLAngsuranKe.Visibility = ViewStates.Gone;
                RLPinalty.Visibility = ViewStates.Gone;
                LinearTagihan.Visibility = ViewStates.Gone;

                TvHeader.Text = "BUKTI PEMBAYARAN \n" + ProductName;
                txtSN.Text = data[1];
                txtNama.Text = data[2];
                // The tariff row is reused for the customer number, which comes from the
                // "IdPelanggan" extra and not from the list.
                lblTarifDaya.Text = "No. Tujuan";
                txtTarifDaya.Text = tujuan;

                // Splitting on both '#' and '-' means "A#B-C" gives three parts, which go in the
                // dynamic list; a value with neither separator stays a single part.
                var arrTexts = data[3].Split(new [] {'#','-'});

                if(arrTexts.Length>1)
                {
                    LinearTagihan.Visibility = ViewStates.Visible;
                    
                    // Starting at -1 adds a caption row first and then one row per part, so three
                    // parts give four rows.
                    for (int i = 0 - 1; i < arrTexts.Length; i++)
                    {
                        // 10 dp is converted to pixels by screen density, so a density of 2.0
                        // gives 20 px margins.
                        int originalPixel = 10;
                        Android.Util.DisplayMetrics metrics = this.Resources.DisplayMetrics;
                        float dpi = metrics.Density;
                        int convertedPixel = (int)(originalPixel * dpi);
                        RelativeLayout RL = new RelativeLayout(this);
                        RL.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                        TextView text = new TextView(this);
                        text.TextSize = 10;
                        if(i<0)
                        {
                            RelativeLayout.LayoutParams LP = new RelativeLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                            LP.SetMargins(convertedPixel, 0, convertedPixel, 0);
                            LP.AddRule(LayoutRules.AlignParentLeft);
                            text.Text = "Bulan Tagihan";
                            text.SetTextColor(Android.Graphics.Color.ParseColor("#000000"));
                            RL.AddView(text,LP);
                        }
                        else
                        {
                            TextView TvTitikDua = new TextView(this);
                            RelativeLayout.LayoutParams LP = new RelativeLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                            LP.SetMargins(convertedPixel, 0, convertedPixel, 0);
                            LP.AddRule(LayoutRules.CenterInParent);
                            // The colon gets a positive id so that the value text can be placed
                            // with a RightOf rule; each row has its own RelativeLayout, so ids
                            // only need to be unique within one row.
                            TvTitikDua.Id = i+1;
                            TvTitikDua.Text = ": ";
                            TvTitikDua.SetTextColor(Android.Graphics.Color.ParseColor("#000000"));
                            RL.AddView(TvTitikDua, LP);

                            RelativeLayout.LayoutParams LP2 = new RelativeLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                            LP2.SetMargins(0, 0, convertedPixel, 0);
                            LP2.AddRule(LayoutRules.RightOf, TvTitikDua.Id);
                            text.Text = arrTexts[i];
                            text.SetTextColor(Android.Graphics.Color.ParseColor("#000000"));
                            RL.AddView(text, LP2);
                        }
                        // Every row, the caption row included, is appended to LinearTagihan in
                        // loop order, so months appear in the order they came in data[3].
                        LinearTagihan.AddView(RL);
                    }
                }
                else
                {
                    // With a single part, only the text before the first space is kept, so "ABC
                    // DEF" shows as "ABC" in the destination row.
                    var strdetailNomor = data[3].Split(' ');
                    lblNoTujuan.Text = "Bulan Tagihan";
                    txtNoTujuan.Text = strdetailNomor[0];
                }
                
                txtTagihan.Text = Utils.ToRupiah(Convert.ToInt32(data[4]));
                txtAdmin.Text = Utils.ToRupiah(Convert.ToInt32(data[5]));
                txtTotal.Text = Utils.ToRupiah(Convert.ToInt32(data[6]));
            } 
            if (TransactionType.Equals("PLN Pascabayar", StringComparison.OrdinalIgnoreCase))
            {
                RLNoPol.Visibility = ViewStates.Gone;
                RLAngsuranKe.Visibility = ViewStates.Gone;
                RLPinalty.Visibility = ViewStates.Gone;
                LinearTagihan.Visibility = ViewStates.Gone;

                TvHeader.Text = "BUKTI PEMBAYARAN \n" + ProductName;
                txtSN.Text = data[1];
                txtNama.Text = data[2];
                lblNoTujuan.Text = "Bulan Tagihan";
                var tempBulan = string.Empty;
                // Multiple parts are joined with " - " instead of being listed as rows, so "A#B-C"
                // is shown as "A - B - C".
                var arrTempDetail = data[3].Split(new [] {'#','-'});

                if (arrTempDetail.Length > 1)
                {
                    for (int i = 0; i < arrTempDetail.Length; i++)
                    {
                        // The last part gets no separator after it, which avoids a trailing " - ".
                        if (i == arrTempDetail.Length - 1)
                        {
                            tempBulan = tempBulan + arrTempDetail[i];
                        }
                        else
                        {
                            tempBulan = tempBulan + arrTempDetail[i] + " - ";
                        }
                    }
                }
                else
                {
                    tempBulan = data[3];
                }

                txtNoTujuan.Text = tempBulan;

                // PLN layout: 4 tariff, 5 meter reading, 6 to 8 bill, admin fee and total.
                txtTarifDaya.Text = data[4];
                txtStandMeter.Text = data[5];
                txtTagihan.Text = Utils.ToRupiah(Convert.ToInt32(data[6]));
                txtAdmin.Text = Utils.ToRupiah(Convert.ToInt32(data[7]));
                txtTotal.Text = Utils.ToRupiah(Convert.ToInt32(data[8]));
            }if (TransactionType.Equals("MULTIFINANCE", StringComparison.OrdinalIgnoreCase))
            {
                // MULTIFINANCE uses every static row: 3 branch, 4 vehicle name, 5 plate, 6
                // installment, 7 billing month, 8 to 11 bill, penalty, admin fee and total, so the
                // list needs at least twelve entries.
                LinearTagihan.Visibility = ViewStates.Gone;

                TvHeader.Text = "BUKTI PEMBAYARAN \n" + ProductName;
                txtSN.Text = data[1];
                txtNama.Text = data[2];
                lblNoTujuan.Text = "Bulan Tagihan";
                txtNoTujuan.Text = data[7];
                lblTarifDaya.Text = "Cabang";
                txtTarifDaya.Text = data[3];
                lblStandMeter.Text = "Nama Motor";
                txtStandMeter.Text = data[4];
                txtNoPol.Text = data[5];
                txtAngsuranKe.Text =data[6];
                txtTagihan.Text = Utils.ToRupiah(Convert.ToInt32(data[8]));
                txtPinalty.Text = Utils.ToRupiah(Convert.ToInt32(data[9]));
                txtAdmin.Text = Utils.ToRupiah(Convert.ToInt32(data[10]));
                txtTotal.Text = Utils.ToRupiah(Convert.ToInt32(data[11]));
            }
            if (TransactionType.Equals("PDAM", StringComparison.OrdinalIgnoreCase))
            {
                // PDAM leaves LinearTagihan and the penalty row at their layout visibility; the
                // bill row is relabeled for a fine and the penalty row for a charge.
                RLNoPol.Visibility = ViewStates.Gone;
                RLAngsuranKe.Visibility = ViewStates.Gone;


                TvHeader.Text = "BUKTI PEMBAYARAN \n" + ProductName;
                txtSN.Text = data[1];
                txtNama.Text = data[2];
                lblNoTujuan.Text = "Alamat";
                txtNoTujuan.Text = data[3];
                lblTarifDaya.Text = "Bulan Tagihan";
                txtTarifDaya.Text = data[4];
                lblStandMeter.Text = "Stand Meter";
                txtStandMeter.Text = data[5];
                lblTagihan.Text = "Denda";
                txtTagihan.Text = Utils.ToRupiah(Convert.ToInt32(data[6]));
                lblPinalty.Text = "Beban";
                txtPinalty.Text = Utils.ToRupiah(Convert.ToInt32(data[7]));
                txtAdmin.Text = Utils.ToRupiah(Convert.ToInt32(data[8]));
                txtTotal.Text = Utils.ToRupiah(Convert.ToInt32(data[9]));
            }if (TransactionType.Equals("BPJS", StringComparison.OrdinalIgnoreCase))
            {
                // BPJS shows the period in the destination row and the outstanding amount from
                // index 4 as plain text, not formatted as money.
                RLStandMeter.Visibility = ViewStates.Gone;
                RLNoPol.Visibility = ViewStates.Gone;
                RLAngsuranKe.Visibility = ViewStates.Gone;
                RLPinalty.Visibility = ViewStates.Gone;
                LinearTagihan.Visibility = ViewStates.Gone;

                TvHeader.Text = "BUKTI PEMBAYARAN \n" + ProductName;
                txtSN.Text = data[1];
                txtNama.Text = data[2];
                lblNoTujuan.Text = "Periode";
                txtNoTujuan.Text = data[3];
                lblTarifDaya.Text = "Sisa Tunggakan";
                txtTarifDaya.Text = data[4];
                txtTagihan.Text = Utils.ToRupiah(Convert.ToInt32(data[5]));
                txtAdmin.Text = Utils.ToRupiah(Convert.ToInt32(data[6]));
                txtTotal.Text = Utils.ToRupiah(Convert.ToInt32(data[7]));
            }

            // This view is what gets drawn into the saved image, so the save handlers depend on
            // OnCreate having run.
            rootview = FindViewById<LinearLayout>(Resource.Id.layoutbuktipembayaran);

            ImgBack.Click += ImgBack_Click;
            btnSave.Click += BtnSave_Click;
        }
        /// <summary>
        /// Returns without doing anything when either argument is empty; otherwise it sends the
        /// last saved PNG through a chooser, and any exception is shown in a popup.
        /// </summary>
        public void Share(string title,string content)
        {
            if (string.IsNullOrEmpty(title) || string.IsNullOrEmpty(content))
            {
                return;
            }

            try
            {
                Intent ShareIntent = new Intent();
                ShareIntent.SetAction(Intent.ActionSend);
                ShareIntent.SetType("image/*");
                ShareIntent.PutExtra(Intent.ExtraText, content);
                ShareIntent.AddFlags(ActivityFlags.GrantReadUriPermission);
                if ((int) Build.VERSION.SdkInt >= 24)
                {
                    Java.IO.File file = new Java.IO.File(filePath);
                    Android.Net.Uri uri = FileProvider.GetUriForFile(this, "com.alderix.myralvetec.provider", file);
                    ShareIntent.PutExtra(Intent.ExtraStream, uri);
                }
                else
                {
                    // Builds the same path that filePath holds, in file URI form, for older
                    // versions.
                    string uri = "file://" + sdCardPath + "/" + trxname;
                    ShareIntent.PutExtra(Intent.ExtraStream, Android.Net.Uri.Parse(uri));
                }
                this.StartActivity(Intent.CreateChooser(ShareIntent, title));
            }
            catch (Exception ex)
            {
                Utils.PopUpReplay(ex.ToString(), this);
            }
        }

        private void BtnSave_Click(object sender, EventArgs e)
        {
            // The returned task is not awaited, so the click handler returns at once and the save
            // continues on its own.
            TryGetStorageAsync();
        }

        void saveImage(Bitmap bitmap)
        {
            
            // The name combines the date with the time of day, and colons become dots, so
            // 14:05:09.1234567 appears as "14.05.09.1234567" in the name.
            trxname = "TRX " + DateTime.Now.ToString("dd-MM-yyyy ")+ DateTime.Now.TimeOfDay.ToString().Replace(':', '.')+".png";
            filePath = System.IO.Path.Combine(sdCardPath, trxname);
            // Created again here because OnCreate only creates the folder when write access was
            // already granted; the call does nothing if the folder exists.
            Directory.CreateDirectory(sdCardPath);
            // FileMode.Create replaces any file of the same name; the quality value 100 has no
            // effect for PNG, which is lossless.
            var stream = new FileStream(filePath, FileMode.Create);
            bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
            stream.Close();
            // Asks the media scanner to index the folder so that gallery apps can find the new
            // file.
            MediaScannerConnection.ScanFile(Android.App.Application.Context, new string[] { sdCardPath }, null, null);

            // After saving, choosing to share opens the chooser; declining returns to the main
            // screen.
            Utils.PopUpYesNo("Berbagi Struk", "Struk Berhasil Tersimpan,Ingin Berbagi bukti pembayaran ?", "Bagikan", "Tidak", this,
            delegate
            {
                sharestruk();
            },
            delegate
            {
                Utils.BackToMain(this,true);
            }, true);
        }

        void sharestruk()
        {
            Share("Struk", "Bukti Pembayaran");
        }

        /// <summary>
        /// Draws the background first and then the view; without a background the canvas is filled
        /// red. A view not yet laid out has zero size, which makes CreateBitmap throw.
        /// </summary>
        Bitmap getBitmapFromView(View view)
        {
            Bitmap b = Bitmap.CreateBitmap(view.Width, view.Height, Bitmap.Config.Argb8888);
            Canvas c = new Canvas(b);
            Drawable drawable = view.Background;
            if (drawable != null)
            {
                drawable.Draw(c);
            }
            else
                c.DrawColor(Android.Graphics.Color.Red);
            view.Draw(c);
            return b;
        }

        /// <summary>
        /// Builds the view's drawing cache and returns its bitmap, then restores the previous cache
        /// setting.
        /// </summary>
        public Bitmap CreateBitmapFromView(View view, bool autoScale = true)
        {
            var oldSetting = view.DrawingCacheEnabled;
            view.DrawingCacheEnabled = true;
            view.BuildDrawingCache(autoScale);
            var bitmap = view.GetDrawingCache(autoScale);
            view.DrawingCacheEnabled = oldSetting;

            return bitmap;
        }

        /// <summary>
        /// Copies the root view's drawing cache into a new bitmap, so the result stays valid after
        /// the cache is turned off on the next line.
        /// </summary>
        public static Bitmap getScreenShot(View view)
        {
            View screenView = view.RootView;
            screenView.DrawingCacheEnabled = true;
            Bitmap bitmap = Android.Graphics.Bitmap.CreateBitmap(screenView.DrawingCache);
            screenView.DrawingCacheEnabled = false;
            return bitmap;
        }

        private void ImgBack_Click(object sender, EventArgs e)
        {
            // With "1" the activity just closes; otherwise it closes and starts MainActivity with
            // ClearTop, which removes activities above an existing MainActivity.
            if (IsSee == "1")
            {
                base.OnBackPressed();
            }
            else
            {
                base.OnBackPressed();

                Intent IntentMainActivity = new Intent(Android.App.Application.Context, typeof(MainActivity));
                IntentMainActivity.AddFlags(ActivityFlags.ClearTop);
                StartActivity(IntentMainActivity);
            }
        }

        /// <summary>
        /// Hardware back follows the same rule as the on-screen back image.
        /// </summary>
        public override void OnBackPressed()
        {
            if (IsSee == "1")
            {
                base.OnBackPressed();
            }
            else
            {
                base.OnBackPressed();

                Intent IntentMainActivity = new Intent(Android.App.Application.Context, typeof(MainActivity));
                IntentMainActivity.AddFlags(ActivityFlags.ClearTop);
                StartActivity(IntentMainActivity);
            }

        }


        private async Task TryGetStorageAsync()
        {
            // Below API 23 there are no runtime permission prompts, so the receipt is saved
            // straight away.
            if((int)Build.VERSION.SdkInt < 23)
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
        /// If both are granted, it saves at once. If a rationale should be shown, a dialog asks
        /// before requesting; otherwise it requests directly, and the outcome arrives in
        /// OnRequestPermissionsResult.
        /// </summary>
        private async Task GetStoragePermissionAsync()
        {
            if (CheckSelfPermission(PermissionsStorage[0]) == Android.Content.PM.Permission.Granted&&
                CheckSelfPermission(PermissionsStorage[1]) == Android.Content.PM.Permission.Granted)
            {
                Bitmap bitmap = getBitmapFromView(rootview);
                saveImage(bitmap);
                return;
            }

            if(CheckSelfPermission(PermissionsStorage[0])!=Android.Content.PM.Permission.Granted && 
               ShouldShowRequestPermissionRationale(PermissionsStorage[0]))
            {
                Utils.PopUpYesNo("Izin Akses",
                    "ALDERIX Ingin Mengakses Storage Anda Untuk Menyimpan Struk", "Izinkan", "Tidak", this,
                    delegate
                    {
                        RequestPermissions(PermissionsStorage, RequestStorageId);
                    },null, false);
                return;
            }


            // This check reads the rationale flag of the write permission even though it tests the
            // read permission.
            if (CheckSelfPermission(PermissionsStorage[1]) != Android.Content.PM.Permission.Granted && 
                ShouldShowRequestPermissionRationale(PermissionsStorage[0]))
            {
                Utils.PopUpYesNo("Izin Akses",
                    "ALDERIX Ingin Mengakses Storage Anda Untuk Menampilkan Struk", "Izinkan", "Tidak", this,
                    delegate
                    {
                        RequestPermissions(PermissionsStorage, RequestStorageId);
                    }, null, false);
                return;
            }
            
            RequestPermissions(PermissionsStorage, RequestStorageId);

        }


        /// <summary>
        /// Only the storage request code is handled; other codes fall through the switch with no
        /// action.
        /// </summary>
        public override async void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            switch (requestCode)
            {
                case RequestStorageId:
                {
                    // An empty permissions array means the request was interrupted; allGranted
                    // then stays false, and since the error popup also needs a non-empty array,
                    // nothing happens.
                    bool allGranted = permissions.Length > 0;
                    for (int i = 0; i < permissions.Length; i++)
                    {
                            // Every requested permission must be granted; a single denial blocks
                            // the save and shows the cancellation message.
                            if (grantResults[i] != Permission.Granted)
                                allGranted = false;
                    }
                    if (allGranted)
                    {
                        Bitmap bitmap = getBitmapFromView(rootview);
                        saveImage(bitmap);
                    }
                    else if (permissions.Length > 0)
                        Utils.PopUpReplay("Permintaan storage dibatalkan, Gagal Menyimpan Struk", this);
                    break;
                }
            }
        }
    }
}
