/*
 * Shows a hotel booking ticket and lets the user save it as a PNG image and share it. OnCreate
 * fills the labels from one of two sources, chosen by the IsSee extra. With "0" it reads the first
 * entries of the shared order, description and hotel list collections and starts a background mail
 * send. With any other value it splits a backslash-separated Data string. From either source the
 * promo text is stripped of tags and split into lines that become the policy rows. Saving renders
 * rootview to a bitmap, asks for storage permission first on API 23 and later, and ends in a popup
 * that offers to share the file or go to the hotel home screen.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Media;
using Android.Content;
using static RenreTix.Utils;
using System.IO;
using static Android.Provider.MediaStore;
using Android.Graphics;
using RenreTix.List;
using System.Text.RegularExpressions;

namespace RenreTix.Hotel
{
    [Activity(Label = "Tiket", Theme = "@style/MyTheme.Base", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class TiketActivity : Activity , ActivityCompat.IOnRequestPermissionsResultCallback
    {
        /// <summary>
        /// Root layout rendered into the saved image; it is assigned at the end of OnCreate and
        /// read by every save path.
        /// </summary>
        private View rootview;
        /// <summary>
        /// Static folder path built in OnCreate and shared by all instances; saveImage writes into
        /// it, and Share rebuilds the file URI from it below API 24.
        /// </summary>
        public static string sdCardPath;
        /// <summary>
        /// File name of the last saved ticket; saveImage sets it and Share uses it below API 24.
        /// </summary>
        public string trxname;
        public string NamaTamu;
        public string Email;
        /// <summary>
        /// Static copy of the IsSee extra. It decides both how OnCreate fills the screen and where
        /// the back actions lead, so each new instance overwrites the value every instance sees.
        /// </summary>
        private static string IsSee;
        /// <summary>
        /// Promo text after tag removal; set by whichever OnCreate branch runs.
        /// </summary>
        private static string b;
        /// <summary>
        /// Promo lines split on CRLF; one of the OnCreate branches must set them before the policy
        /// rows are built.
        /// </summary>
        private static string[] c;
        private IList<string> ID;
        /// <summary>
        /// Full path of the last saved PNG, set by saveImage; Share reads it on API 24 and later,
        /// so sharing must follow a save.
        /// </summary>
        private string filePath;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.ActivityTiket);
            TextView txtIDOrder = FindViewById<TextView>(Resource.Id.txtIDOrderTiket);
            TextView txtIDOrderLama = FindViewById<TextView>(Resource.Id.txtIDOrderSebelumnyaTiket);
            TextView txtBuyTime = FindViewById<TextView>(Resource.Id.txtBuyTimeTiket);
            TextView txtNamaTamu = FindViewById<TextView>(Resource.Id.txtBookingNameTiket);
            TextView edtNoHp = FindViewById<TextView>(Resource.Id.edtNoHptiket);
            TextView edtEmail = FindViewById<TextView>(Resource.Id.edtEmailTiket);
            TextView txtNamaHotel = FindViewById<TextView>(Resource.Id.txtNamaHotelTiket);
            TextView txtAlamat = FindViewById<TextView>(Resource.Id.txtAlamatHotelTiket);
            TextView txtNamaKamar = FindViewById<TextView>(Resource.Id.txtNamaKamarTiket);
            TextView txtCheckIn = FindViewById<TextView>(Resource.Id.txtCheckInTiket);
            TextView txtCheckOut = FindViewById<TextView>(Resource.Id.txtCheckOutTiket);
            TextView txtJumlahKamar = FindViewById<TextView>(Resource.Id.txtJumlahKamarTiket);
            TextView txtJumlahOrang = FindViewById<TextView>(Resource.Id.txtJumlahOrangTiket);
            TextView txtPromo = FindViewById<TextView>(Resource.Id.txtPromoTiket);
            TextView txtSarapan = FindViewById<TextView>(Resource.Id.txtSarapanTiket);
            TextView txtIDDetailOrder = FindViewById<TextView>(Resource.Id.txtIDDetailOrderTiket);
            TextView txtBuyTime2 = FindViewById<TextView>(Resource.Id.txtBuyTime2Tiket);
            TextView txtJumlahKamar2 = FindViewById<TextView>(Resource.Id.txtJumlahKamar2Tiket);
            TextView txtTotal = FindViewById<TextView>(Resource.Id.txtTotalTiket);
            TextView txtHarga = FindViewById<TextView>(Resource.Id.txtHargaTiket);
            TextView txtTotalHarga = FindViewById<TextView>(Resource.Id.txtTotalHargaTiket);
            TextView txtPajak = FindViewById<TextView>(Resource.Id.txtPajakTiket);
            TextView txtBiayaLayanan = FindViewById<TextView>(Resource.Id.txtBiayaLayananTiket);
            TextView txtTotalKeseluruhan = FindViewById<TextView>(Resource.Id.txtTotalKeseluruhanTiket);
            Button btnSimpanTiket = FindViewById<Button>(Resource.Id.btnSimpanTiket);
            ImageView btnBack = FindViewById<ImageView>(Resource.Id.btnBack);
            LinearLayout txtKebijakan = FindViewById<LinearLayout>(Resource.Id.txtKebijakanTiket);
            // IdOrder, BuyTime and ID are used only on the IsSee "0" path, and Data only on the
            // other path.
            string idOrder = Intent.GetStringExtra("IdOrder") ?? null;
            string buyTime = Intent.GetStringExtra("BuyTime") ?? null;
            IList<string> ID = Intent.GetStringArrayListExtra("ID") ?? null;
            IsSee = Intent.GetStringExtra("IsSee") ?? null;
            string data = Intent.GetStringExtra("Data") ?? null;
            Utils.ChangeColorStatusBar(this);
            // Every saved ticket goes into this folder under external storage; it is created here
            // when storage access is already held, and again before each save.
            sdCardPath = System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "CalteVel System");
            if (!Directory.Exists(sdCardPath))
            {
                try
                {
                    Directory.CreateDirectory(sdCardPath);
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
            // Removes every tag: "<b>Free</b>\r\nNo refund" becomes "Free\r\nNo refund", and the
            // CRLF split below turns that into two policy rows.
            var r = new Regex("<[^>]*>");
            var Splitstring = new string[] { "\r\n" };
            // IsSee "0" shows the order just placed, taken from the shared collections; any other
            // value, including null when the extra is missing, takes the Data branch.
            if (IsSee == "0")
            {
                // The mail send runs as a thread-pool task and is not awaited, so the labels fill
                // without waiting for it.
                Task.Run(() => RenreTix.Helper.HelperHotel.SendMailHotel(null, this, ID));
                txtIDOrder.Text = idOrder;
                txtIDOrderLama.Text = ListDataOrderHotel.Items[0].IDOrderDetail;
                txtBuyTime.Text = buyTime;
                // The ID list is read by position: 0 is the guest name, 1 the email and 2 the
                // phone number, so it needs at least three entries.
                txtNamaTamu.Text = ID[0];
                edtNoHp.Text = ID[2];
                edtEmail.Text = ID[1];
                txtNamaHotel.Text = ListDataOrderHotel.Items[0].NamaHotel;
                txtAlamat.Text = ListDataDekripsiHotel.Items[0].Alamat;
                txtNamaKamar.Text = ListDataOrderHotel.Items[0].NamaKamar;
                txtCheckIn.Text = ListDataOrderHotel.Items[0].CekIn;
                txtCheckOut.Text = ListDataOrderHotel.Items[0].CekOut;
                txtJumlahKamar.Text = ListDataGetListHotel.Items[0].JmlKamar;
                txtJumlahOrang.Text = ListDataOrderHotel.Items[0].JumlahOrang;
                // Promo must be non-null here, because Regex.Replace throws ArgumentNullException
                // on a null input.
                b = r.Replace(ListDataOrderHotel.Items[0].Promo, "");
                c = b.Split(Splitstring, System.StringSplitOptions.None);
                // Only the exact string "0" counts as no breakfast; any other value, including an
                // empty one, selects the included label.
                if (ListDataOrderHotel.Items[0].Sarapan == "0")
                {
                    txtSarapan.Text = "Tidak Termasuk Sarapan";
                } else
                {
                    txtSarapan.Text = "Termasuk Sarapan";
                }
                txtIDDetailOrder.Text = ListDataOrderHotel.Items[0].IDOrderDetail;
                txtBuyTime2.Text = buyTime;
                // Built from the list data: JmlKamar "2" and LamaMenginap "3" give "2 Kamar X 3
                // Malam".
                txtJumlahKamar2.Text = ListDataGetListHotel.Items[0].JmlKamar + " Kamar X " + ListDataGetListHotel.Items[0].LamaMenginap + " Malam";
                // Amounts are parsed as double with the current culture and shown with group
                // separators and no decimals, so "1500000" becomes "IDR 1,500,000" in an English
                // culture; a non-numeric value throws FormatException and stops OnCreate.
                txtTotal.Text = "IDR " + string.Format("{0:n0}", double.Parse(ListDataOrderHotel.Items[0].TotalHarga));
                txtHarga.Text = "IDR " + string.Format("{0:n0}", double.Parse(ListDataOrderHotel.Items[0].PricePerNight));
                txtTotalHarga.Text = "IDR " + string.Format("{0:n0}", double.Parse(ListDataOrderHotel.Items[0].TotalHarga));
                txtPajak.Text = "IDR " + string.Format("{0:n0}", double.Parse(ListDataOrderHotel.Items[0].Pajak));
                // Only the exact string "0" shows the free label; "0.00" does not match, so it is
                // parsed and shown as "IDR 0".
                if (ListDataOrderHotel.Items[0].Biaya == "0")
                {
                    txtBiayaLayanan.Text = "Gratis";
                } else
                {
                    txtBiayaLayanan.Text = "IDR " + string.Format("{0:n0}", double.Parse(ListDataOrderHotel.Items[0].Biaya));
                } 
                txtTotalKeseluruhan.Text = "IDR " + string.Format("{0:n0}", double.Parse(ListDataOrderHotel.Items[0].TotalBayar));
            } else
            {
                // Data needs at least 24 backslash-separated fields in a fixed order, indices 0 to
                // 23, or IndexOutOfRangeException is thrown. Unlike the other branch, field 17 is
                // shown as ready-made text, and only the amount fields are reformatted.
                String[] tiket = data.Split('\\');
                txtIDOrder.Text = tiket[0];
                txtIDOrderLama.Text = tiket[1];
                txtBuyTime.Text = tiket[2];
                txtNamaTamu.Text = tiket[3];
                edtNoHp.Text = tiket[4];
                edtEmail.Text = tiket[5];
                txtNamaHotel.Text = tiket[6];
                txtAlamat.Text = tiket[7];
                txtNamaKamar.Text = tiket[8];
                txtCheckIn.Text = tiket[9];
                txtCheckOut.Text = tiket[10];
                txtJumlahKamar.Text = tiket[11];
                txtJumlahOrang.Text = tiket[12];
                b = r.Replace(tiket[13], "");
                c = b.Split(Splitstring, System.StringSplitOptions.None);
                if (tiket[14] == "0")
                {
                    txtSarapan.Text = "Tidak Termasuk Sarapan";
                } else
                {
                    txtSarapan.Text = "Termasuk Sarapan";
                }
                txtIDDetailOrder.Text = tiket[15];
                txtBuyTime2.Text = tiket[16];
                txtJumlahKamar2.Text = tiket[17];
                txtTotal.Text = "IDR " + string.Format("{0:n0}", double.Parse(tiket[18]));
                txtHarga.Text = "IDR " + string.Format("{0:n0}", double.Parse(tiket[19]));
                txtTotalHarga.Text = "IDR " + string.Format("{0:n0}", double.Parse(tiket[20]));
                txtPajak.Text = "IDR " + string.Format("{0:n0}", double.Parse(tiket[21]));
                if (tiket[22] == "0")
                {
                    txtBiayaLayanan.Text = "Gratis";
                } else
                {
                    txtBiayaLayanan.Text = "IDR " + string.Format("{0:n0}", double.Parse(tiket[22]));
                }
                txtTotalKeseluruhan.Text = "IDR " + string.Format("{0:n0}", double.Parse(tiket[23]));
            }
            // Clears any children of the policy layout so that only the rows built below remain.
            txtKebijakan.RemoveAllViews();
            // An empty promo gives c == [""], shown as a single red "-". Otherwise each line
            // becomes a bold orange row: the first at 13sp and the rest at 10sp. A trailing CRLF
            // adds an empty last row.
            if (c[0] == "")
            {
                TextView text = new TextView(this);
                text.Text = "-";
                text.TextSize = 13;
                text.SetTypeface(null, TypefaceStyle.Bold);
                text.SetTextColor(Android.Graphics.Color.ParseColor("#C9161C"));
                txtKebijakan.AddView(text);
            } else
            {
                for (int i = 0; i < c.Length; i++)
                {
                    TextView text = new TextView(this);
                    text.Text = c[i];
                    if (i == 0)
                    {
                        text.TextSize = 13;
                    } else
                    {
                        text.TextSize = 10;
                    }
                    text.SetTypeface(null, TypefaceStyle.Bold);
                    text.SetTextColor(Android.Graphics.Color.ParseColor("#F58634"));
                    txtKebijakan.AddView(text);
                }
            }

            rootview = FindViewById<LinearLayout>(Resource.Id.rootview);
            btnSimpanTiket.Click += BtnSimpanTiket_ClickAsync;
            btnBack.Click += ImgArrow_Click;
        }

        /// <summary>
        /// On the IsSee "0" path this calls the local finish, which opens the hotel home screen
        /// instead of going back to the previous activity; otherwise the default back behaviour
        /// applies.
        /// </summary>
        private void ImgArrow_Click(object sender, EventArgs e)
        {
            if (IsSee == "0")
            {
                finish();
            } else
            {
                base.OnBackPressed();
            }
        }

        /// <summary>
        /// System back follows the same routing as the back arrow.
        /// </summary>
        public override void OnBackPressed()
        {
            if (IsSee == "0")
            {
                finish();
            } else
            {
                base.OnBackPressed();
            }
        }

        /// <summary>
        /// Below API 23 storage permission is granted at install time, so the view is saved at
        /// once; from 23 on, the permission flow decides when saving happens.
        /// </summary>
        private async void BtnSimpanTiket_ClickAsync(object sender, EventArgs e)
        {
            if ((int)Build.VERSION.SdkInt < 23)
            {
                Bitmap bitmap = getBitmapFromView(rootview);
                saveImage(bitmap);
            } else
            {
                await GetStoragePermissionAsync();
            }
        }
        /// <summary>
        /// Spins on the calling thread until rootview has a positive height, then starts the mail
        /// send on a background task with the ID field.
        /// </summary>
        private void checkActTiket(View rootview)
        {
            do { } while (rootview.Height <= 0);
            Task.Run(() => RenreTix.Helper.HelperHotel.SendMailHotel(null, this, ID));
        }
        private void saveImage(Bitmap bitmap)
        {
            // Builds "TRX dd-MM-yyyy " plus the time of day with its colons replaced, so a time of
            // 14:05:09.1234567 ends the name in "14.05.09.1234567.png".
            trxname = "TRX " +  DateTime.Now.ToString("dd-MM-yyyy ") + DateTime.Now.TimeOfDay.ToString().Replace(':', '.') + ".png";
            filePath = System.IO.Path.Combine(sdCardPath, trxname);
            // Created again here because the attempt in OnCreate may have failed before permission
            // was granted; CreateDirectory does nothing if the folder already exists.
            Directory.CreateDirectory(sdCardPath);
            var stream = new FileStream(filePath, FileMode.Create);
            // PNG is lossless, so the encoder ignores the quality value 100.
            bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
            stream.Close();
            // Asks the media scanner to index the new file so that gallery apps can list it.
            MediaScannerConnection.ScanFile(Application.Context, new string[] { filePath }, null, null);
            // Yes shares the file through sharestruk; No goes to the hotel home screen through the
            // local finish.
            PopUpYesNo("Berbagi Tiket", "Tiket Hotel berhasil tersimpan, ingin berbagi ?", "Bagikan", "Tidak", this, sharestruk, finish);
        }
        private void sharestruk()
        {
            Share("Tiket", "Tiket Hotel");
        }
        /// <summary>
        /// This is a local method, not Activity.Finish. It starts HotelHomeActivity with ClearTop,
        /// so if the home screen is already in the task, this screen and any screens above it are
        /// closed.
        /// </summary>
        private void finish()
        {
            Intent a = new Intent(Android.App.Application.Context, typeof(HotelHomeActivity));
            a.AddFlags(ActivityFlags.ClearTop);
            StartActivity(a);
        }
        /// <summary>
        /// Sends the last saved PNG through the system chooser. It returns without doing anything
        /// when title or content is null or empty, and shows the text of any exception in a popup.
        /// </summary>
        public void Share(string title, string content)
        {
            if (string.IsNullOrEmpty(title) || string.IsNullOrEmpty(content))
            {
                return;
            }
            try
            {
                var intent = new Android.Content.Intent();
                intent.SetAction(Intent.ActionSend);
                intent.SetType("image/*");
                intent.PutExtra(Intent.ExtraText, content);
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                if ((int)Build.VERSION.SdkInt >= 24)
                {
                    Java.IO.File file = new Java.IO.File(filePath);
                    Android.Net.Uri contentUri = Android.Support.V4.Content.FileProvider.GetUriForFile(
                    this, "com.alderix.RenreTix.provider", file);
                    intent.PutExtra(Intent.ExtraStream, contentUri);
                } else
                {
                    // Below 24 a plain file URI is built from the folder and file name, pointing
                    // at the same file as filePath.
                    string path = "file://" + sdCardPath + "/" + trxname;
                    intent.PutExtra(Intent.ExtraStream, Android.Net.Uri.Parse(path));
                }
                StartActivity(Intent.CreateChooser(intent, title));
            }
            catch (Exception ex)
            {
                PopUpReplay(ex.ToString(), this);
            }
        }
        /// <summary>
        /// Draws the view into a new ARGB_8888 bitmap of its current size at 4 bytes per pixel, so
        /// a 1080 x 3000 view takes about 13 MB. The view must be laid out, because CreateBitmap
        /// throws on a zero width or height.
        /// </summary>
        private Bitmap getBitmapFromView(View view)
        {
            Bitmap returnedBitmap = Bitmap.CreateBitmap(view.Width, view.Height, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(returnedBitmap);
            Android.Graphics.Drawables.Drawable bgDrawable = view.Background;
            // The background is painted first so that areas the view leaves transparent get its
            // colour; without a background they come out red.
            if (bgDrawable != null)
            {
                bgDrawable.Draw(canvas);
            } else
            {
                canvas.DrawColor(Color.Red);
            }
            view.Draw(canvas);
            return returnedBitmap;
        }
        /// <summary>
        /// Both storage permissions are requested together, and OnRequestPermissionsResult saves
        /// only when every one of them is granted.
        /// </summary>
        private static string[] PermissionsStorage =
        {
            Android.Manifest.Permission.WriteExternalStorage,
            Android.Manifest.Permission.ReadExternalStorage
        };
        /// <summary>
        /// Request code that OnRequestPermissionsResult matches to send the result back into
        /// saving.
        /// </summary>
        private const int RequestStorageId = 1;
        /// <summary>
        /// When the system says a rationale is due for either permission, a popup explains it and
        /// its confirm button requests both; otherwise the checks below decide.
        /// </summary>
        private async Task GetStoragePermissionAsync()
        {
            // Write is checked first, so when both permissions need a rationale only the saving
            // message is shown.
            if (CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) != Android.Content.PM.Permission.Granted &&
                ShouldShowRequestPermissionRationale(Android.Manifest.Permission.WriteExternalStorage))
            {
                PopUpYesNo("Izin Akses", "ALDERIX Ingin Mengakses Storage Anda Untuk Menyimpan Struk", "Izinkan", "Tidak", this, () =>
                {
                    RequestPermissions(PermissionsStorage, RequestStorageId);
                }, null, false);
                // Returns without saving; if the user confirms, saving continues in the permission
                // result callback, and nothing in this method saves on this path.
                return;
            }
            else if (CheckSelfPermission(Android.Manifest.Permission.ReadExternalStorage) != Android.Content.PM.Permission.Granted &&
                ShouldShowRequestPermissionRationale(Android.Manifest.Permission.ReadExternalStorage))
            {
                PopUpYesNo("Izin Akses", "ALDERIX Ingin Mengakses Storage Anda Untuk Menampilkan Struk", "Izinkan", "Tidak", this, () =>
                {
                    RequestPermissions(PermissionsStorage, RequestStorageId);
                }, null, false);
                return;
            }

            // Saves only when both permissions are already held. If they are missing and no
            // rationale is due, they are requested and the save continues in the result callback.
            if (CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) == Android.Content.PM.Permission.Granted &&
                CheckSelfPermission(Android.Manifest.Permission.ReadExternalStorage) == Android.Content.PM.Permission.Granted
                )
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
        /// Handles only RequestStorageId; any other request code passes through the switch with no
        /// effect.
        /// </summary>
        public async override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            switch (requestCode)
            {
                case RequestStorageId:
                    {
                        // Any denied permission clears the flag. An empty result (for example a
                        // cancelled request) leaves it true.
                        bool iscontinue = true;
                        // Each denied entry shows its own popup, so denying both permissions shows
                        // the message twice.
                        for (int i = 0; i < permissions.Length; i++)
                        {
                            if (grantResults[i] == Android.Content.PM.Permission.Granted)
                            {
                                continue;
                            } else
                            {
                                iscontinue = false;
                                PopUpReplay("Permintaan storage dibatalkan, Gagal Menyimpan Struk", this);
                            }

                        } if (iscontinue)
                        {
                            // Continues the same save-and-share flow as the direct path once every
                            // permission in the result is granted.
                            Bitmap bitmap = getBitmapFromView(rootview);
                            saveImage(bitmap);
                        }

                    }
                    break;
            }
        }
    }
}
