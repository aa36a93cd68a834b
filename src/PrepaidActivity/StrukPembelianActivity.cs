/*
 * Shows a purchase receipt built from one backslash-separated Data string and lets the user save
 * it as a PNG and share it. Saving draws the root layout into a bitmap, writes it to a folder on
 * external storage and registers it with the media scanner. It then offers to share the file or
 * return to MainActivity. On Android 6.0 and up, storage access goes through
 * GetStoragePermissionAsync and the system result callback. Share reads filePath and trxname, so
 * saveImage must run before it.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;

namespace RenreTix.PrepaidActivity
{
    [Activity(Label = "StrukPembelianActivity", Theme = "@style/MyTheme.Base")]
    public class StrukPembelianActivity : Activity, ActivityCompat.IOnRequestPermissionsResultCallback
    {
        ImageButton btnBack;
        TextView txtProduk;
        TextView txtTanggal;
        TextView txtTujuan;
        TextView txtHarga;
        TextView txtSN;
        TextView lblTujuan;
        Button btnSimpan;
        View rootview;
        /// <summary>
        /// Set by saveImage and read by Share to build the content URI.
        /// </summary>
        public string filePath;
        /// <summary>
        /// Static and reassigned on every OnCreate; Share builds the pre-7.0 file URI from it.
        /// </summary>
        public static string sdCardPath;
        public string trxname;
        /// <summary>
        /// Set to 1 when the intent carried a Clear extra; Back then returns to MainActivity
        /// instead of the previous screen.
        /// </summary>
        int clear;
        /// <summary>
        /// Request code matched in OnRequestPermissionsResult; other codes are ignored there.
        /// </summary>
        const int RequestStorageId = 1;

        /// <summary>
        /// Both permissions are requested together, so one result covers read and write.
        /// </summary>
        readonly string[] PermissionsStorage =
        {
            "android.permission.WRITE_EXTERNAL_STORAGE",
            "android.permission.READ_EXTERNAL_STORAGE"
        };

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(2130968772);

            btnBack = FindViewById<ImageButton>(2131493040);
            txtProduk = FindViewById<TextView>(2131493128);
            txtTanggal = FindViewById<TextView>(2131493108);
            txtTujuan = FindViewById<TextView>(2131493152);
            txtHarga = FindViewById<TextView>(2131493092);
            txtSN = FindViewById<TextView>(2131493412);
            lblTujuan = FindViewById<TextView>(2131493758);
            btnSimpan = FindViewById<Button>(2131493155);
            rootview = FindViewById<LinearLayout>(2131493407);

            Utils.ChangeColorStatusBar(this);

            // The folder is created at startup when storage access is already available; saveImage
            // also makes sure it exists before writing.
            sdCardPath = System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "My ALDERIX");
            // Below Android 6.0 storage permission is granted at install, so only newer versions
            // need the runtime check before the folder is created.
            if (!Directory.Exists(sdCardPath) && (Build.VERSION.SdkInt < BuildVersionCodes.M || CheckSelfPermission("android.permission.WRITE_EXTERNAL_STORAGE") == Permission.Granted))
            {
                Directory.CreateDirectory(sdCardPath);
            }

            string data = Intent.GetStringExtra("Data");
            string clearExtra = Intent.GetStringExtra("Clear");
            // Only presence matters; any value, even an empty one, sets the flag.
            if (clearExtra != null)
            {
                clear = 1;
            }

            // Matches the text anywhere in the whole string, not only in the product field, and
            // relabels the destination as a customer ID.
            if (data.Contains("PLN"))
            {
                lblTujuan.Text = "Id Pelanggan :";
            }

            // Expects at least five fields in the order product, timestamp, price, serial,
            // destination; fewer fields throw IndexOutOfRangeException. A price field of "25000",
            // for example, is parsed to 25000 and passed to Utils.ToRupiah.
            string[] parts = data.Split('\\');
            txtProduk.Text = "Pengisian " + parts[0];
            DateTime tanggal = DateTime.Parse(parts[1]);
            // hh is the 12-hour clock and no AM/PM marker is added, so 14:05 shows as 02:05.
            txtTanggal.Text = tanggal.ToString("dd MMMM yyyy hh:mm");
            txtHarga.Text = Utils.ToRupiah(Convert.ToInt32(parts[2]));
            txtSN.Text = parts[3];
            txtTujuan.Text = parts[4];

            btnSimpan.Click += BtnSimpan_Click;
            btnBack.Click += BtnBack_Click;
        }

        private void BtnSimpan_Click(object sender, EventArgs e)
        {
            TryGetStorageAsync();
        }

        private void BtnBack_Click(object sender, EventArgs e)
        {
            // With the flag set, ClearTop brings an existing MainActivity forward and drops the
            // screens above it, instead of going back one step.
            if (clear == 1)
            {
                Intent intent = new Intent(Application.Context, typeof(MainActivity));
                intent.AddFlags(ActivityFlags.ClearTop);
                StartActivity(intent);
                return;
            }
            base.OnBackPressed();
        }

        private Bitmap getBitmapFromView(View view)
        {
            // The view must already be laid out, because CreateBitmap throws when the width or
            // height is zero. ARGB_8888 uses four bytes per pixel, so a 1080 by 1920 view takes
            // about 8.3 MB.
            Bitmap bitmap = Bitmap.CreateBitmap(view.Width, view.Height, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(bitmap);
            Drawable background = view.Background;
            // Paints the view's background, or solid red when it has none, before the view draws
            // on top.
            if (background != null)
            {
                background.Draw(canvas);
            }
            else
            {
                canvas.DrawColor(Color.Red);
            }
            view.Draw(canvas);
            return bitmap;
        }

        private void saveImage(Bitmap bitmap)
        {
            // The time of day, with dots in place of colons, runs down to fractional seconds, for
            // example "TRX 05-03-2024 14.05.09.1234567.png".
            trxname = "TRX " + DateTime.Now.ToString("dd-MM-yyyy ") + DateTime.Now.TimeOfDay.ToString().Replace(':', '.') + ".png";
            filePath = System.IO.Path.Combine(sdCardPath, trxname);
            Directory.CreateDirectory(sdCardPath);
            // FileMode.Create truncates and overwrites any file already at this path.
            FileStream stream = new FileStream(filePath, FileMode.Create);
            bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
            stream.Close();
            // Registers the new file so gallery apps can list it without waiting for a full media
            // rescan.
            MediaScannerConnection.ScanFile(Application.Context, new string[] { filePath }, null, null);
            // Offers sharing through sharestruk, with finish as the other callback.
            Utils.PopUpYesNo("Berbagi Struk", "Bukti pembelian sudah tersimpan,ingin berbagi ?", "Bagikan", "Tidak", this, sharestruk, finish, true);
        }

        private void sharestruk()
        {
            Share("Bukti Pembelian", "Struk Pembelian " + txtProduk.Text);
        }

        public void Share(string title, string content)
        {
            // A missing title or text returns without any message to the user.
            if (string.IsNullOrEmpty(title) || string.IsNullOrEmpty(content))
                return;

            try
            {
                Intent intent = new Intent();
                intent.SetAction(Intent.ActionSend);
                intent.SetType("image/*");
                intent.PutExtra(Intent.ExtraText, content);
                // Lets the receiving app read the shared URI.
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
                {
                    Java.IO.File file = new Java.IO.File(filePath);
                    Android.Net.Uri uri = FileProvider.GetUriForFile(this, "com.alderix.myralvetec.provider", file);
                    intent.PutExtra(Intent.ExtraStream, uri);
                }
                else
                {
                    string path = "file://" + sdCardPath + "/" + trxname;
                    intent.PutExtra(Intent.ExtraStream, Android.Net.Uri.Parse(path));
                }
                StartActivity(Intent.CreateChooser(intent, title));
            }
            catch (Exception ex)
            {
                Utils.PopUpReplay(ex.ToString(), this);
            }
        }

        private void finish()
        {
            // Used as the popup's other callback; like Back with the Clear flag, it returns to
            // MainActivity with ClearTop rather than closing this screen.
            Intent intent = new Intent(Application.Context, typeof(MainActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            StartActivity(intent);
        }

        private async Task TryGetStorageAsync()
        {
            // Before Android 6.0 the manifest grant is enough, so the receipt is saved right away.
            if (Build.VERSION.SdkInt < BuildVersionCodes.M)
            {
                Bitmap bitmap = getBitmapFromView(rootview);
                saveImage(bitmap);
                return;
            }
            await GetStoragePermissionAsync();
        }

        private async Task GetStoragePermissionAsync()
        {
            // ShouldShowRequestPermissionRationale is true only after an earlier denial without
            // don't-ask-again, so a first request skips these popups and reaches the direct
            // request at the end.
            if (CheckSelfPermission("android.permission.WRITE_EXTERNAL_STORAGE") != Permission.Granted && ShouldShowRequestPermissionRationale("android.permission.WRITE_EXTERNAL_STORAGE"))
            {
                Utils.PopUpYesNo("Izin Akses", "ALDERIX Ingin Mengakses Storage Anda Untuk Menyimpan Struk", "Izinkan", "Tidak", this, () =>
                {
                    // Requests both permissions even when only write is missing; the answer comes
                    // back in OnRequestPermissionsResult.
                    RequestPermissions(PermissionsStorage, RequestStorageId);
                }, null, false);
                return;
            }

            if (CheckSelfPermission("android.permission.READ_EXTERNAL_STORAGE") != Permission.Granted && ShouldShowRequestPermissionRationale("android.permission.READ_EXTERNAL_STORAGE"))
            {
                Utils.PopUpYesNo("Izin Akses", "ALDERIX Ingin Mengakses Storage Anda Untuk Menampilkan Struk", "Izinkan", "Tidak", this, () =>
                {
                    RequestPermissions(PermissionsStorage, RequestStorageId);
                }, null, false);
                return;
            }

            // With both granted nothing is requested and the receipt is saved at once; otherwise
            // the system dialog opens and saving waits for the result callback.
            if (CheckSelfPermission("android.permission.WRITE_EXTERNAL_STORAGE") == Permission.Granted && CheckSelfPermission("android.permission.READ_EXTERNAL_STORAGE") == Permission.Granted)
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
        /// Saves only when every requested permission was granted. Each denial shows its own
        /// message, and any denial leaves the result as not granted.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            switch (requestCode)
            {
                case RequestStorageId:
                    bool granted = true;
                    // grantResults is read with the same index as permissions, so the two arrays
                    // must line up.
                    for (int i = 0; i < permissions.Length; i++)
                    {
                        if (grantResults[i] == Permission.Granted)
                        {
                            continue;
                        }
                        else
                        {
                            // The loop keeps going after a denial, so two denied permissions raise
                            // two popups.
                            granted = false;
                            Utils.PopUpReplay("Permintaan storage dibatalkan, Gagal Menyimpan Struk", this);
                        }
                    }
                    if (granted)
                    {
                        Bitmap bitmap = getBitmapFromView(rootview);
                        saveImage(bitmap);
                    }
                    break;
            }
        }
    }
}
