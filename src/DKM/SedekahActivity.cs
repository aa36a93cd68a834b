/*
 * Runs a donation screen for a DKM entry, reached either by typing an amount for the selected
 * entry or by scanning that entry's QR code. OnCreate puts the first entry of ListDataDKM.Items
 * into the shared static SelectedDKM list, and OnResume redraws the name and address from it, so
 * changes made to that public list elsewhere show when the screen returns. The typed path checks
 * the amount, asks for confirmation and then a PIN, and calls HelperALDERIX.DKMSedekah on a
 * background task. The QR path checks the camera permission, scans, matches the code against
 * ListDataDKM.Items and keeps it in KodeQRMasjid, then asks for an amount and a PIN before making
 * the same call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using RenreTix.Helper;
using RenreTix.List;
using ZXing;
using ZXing.Mobile;

namespace RenreTix.DKM
{
    [Activity(Label = "SedekahActivity", Theme = "@style/MyTheme.Base", WindowSoftInputMode = SoftInput.StateHidden)]
    public class SedekahActivity : Activity
    {
        //Ui
        TextView txtMesjid;
        TextView txtAlamat;
        EditText txtNominal;
        ImageView btnPilihDKM;
        ImageButton ImgArrow;
        Button btnProses;
        LinearLayout LinearPilihDKM;
        Button btnScanQR;
        public static int position;
        /// <summary>
        /// Shared through a static field, so every instance of this screen and any other class read
        /// and replace the same list; only index 0 is ever read here.
        /// </summary>
        public static List<List.DKM> SelectedDKM;
        readonly string[] PermissionsCamera = { Android.Manifest.Permission.Camera };
        /// <summary>
        /// Request code sent with RequestPermissions and matched again in
        /// OnRequestPermissionsResult to recognise the camera request.
        /// </summary>
        const int RequestCameraId = 1;
        /// <summary>
        /// Static code of the last matched QR scan, written by ScanQR and read later by
        /// handleClickPIN2 when the donation is sent.
        /// </summary>
        public static string KodeQRMasjid;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_sedekah);
            txtMesjid = FindViewById<TextView>(Resource.Id.txtMesjid);
            txtAlamat = FindViewById<TextView>(Resource.Id.txtAlamat);
            txtNominal = FindViewById<EditText>(Resource.Id.txtNominal);
            btnPilihDKM = FindViewById<ImageView>(Resource.Id.btnPilihDKM);
            btnProses = FindViewById<Button>(Resource.Id.btnProses);
            ImgArrow = FindViewById<ImageButton>(Resource.Id.ImgArrow);
            LinearPilihDKM = FindViewById<LinearLayout>(Resource.Id.LinearPilihDKM);
            btnScanQR = FindViewById<Button>(Resource.Id.btnScanQR);
            Utils.ChangeColorStatusBar(this);
            // A new list is made on every OnCreate, so any earlier selection is dropped and the
            // screen starts again at ListDataDKM.Items[0], which must exist or indexing throws.
            SelectedDKM = new List<List.DKM>();
            SelectedDKM.Add(ListDataDKM.Items[0]);

            txtMesjid.Text = SelectedDKM[0].Nama;
            txtAlamat.Text = SelectedDKM[0].Alamat;

            btnProses.Click += (a, b) =>
            {
                // The whitespace check already covers empty text; the single | evaluates both
                // calls anyway.
                if (string.IsNullOrEmpty(txtNominal.Text) | string.IsNullOrWhiteSpace(txtNominal.Text))
                {
                    Utils.PopUpReplay("Nominal tidak boleh kosong", this);
                }
                else
                {
                    if(txtNominal.Text== "0")
                    {
                        Utils.PopUpReplay("Tidak dapat bersedekah 0 Rupiah", this);
                    }
                    else
                    {
                        // Non-numeric text or values beyond Int32 range, e.g. "3000000000", are
                        // rejected here.
                        int nominalInput;
                        if (!int.TryParse(txtNominal.Text, out nominalInput))
                        {
                            Utils.PopUpReplay("Nominal tidak valid", this);
                            return;
                        }
                        // The message shows the parsed amount formatted by Utils.ToRupiah, and
                        // HandleClick is passed as the callback that continues to the PIN prompt.
                        Utils.PopUpYesNo("Konfirmasi sedekah", "Anda akan bersedekah ke " + txtMesjid.Text + " sebesar " + Utils.ToRupiah( nominalInput), "Ya", "Batal", this,
                            HandleClick );
                    }
                }
                 

            };

            // Both the row and the icon open CariDKMActivity with the same "From" extra of "1".
            LinearPilihDKM.Click += (a, b) =>
            {
                var intent = new Intent(this, typeof(CariDKMActivity));
                intent.PutExtra("From", "1");
                StartActivity(intent);
            };

            btnPilihDKM.Click += (a, b) =>
            {
                var intent = new Intent(this, typeof(CariDKMActivity));
                intent.PutExtra("From", "1");
                StartActivity(intent);
            };

            ImgArrow.Click += (a, b) =>
            {
                OnBackPressed();
            };
            btnScanQR.Click += (a, b) =>
            {
                TryGetCameraAsync();
            };
        }
        async void ScanQR()
        {
            // The scanner is initialised with the Application before a MobileBarcodeScanner
            // instance is created and used.
            MobileBarcodeScanner.Initialize(Application);

            var scanner = new MobileBarcodeScanner
            {
                TopText = "Tahan camera dengan jarak sekitar 6 inch dari gambar QR",
                BottomText = "Tunggu sampai barcode menscan otomatis!",
                UseCustomOverlay = false
            };
            //Start scanning
            var result = await scanner.Scan();
            // A null result or empty text ends the method with no message shown.
            if (result != null)
            {
                if (!string.IsNullOrEmpty(result.Text))
                {
                    bool IsSukses = false;
                    var items = ListDataDKM.Items;
                    // Comparison is exact and case-sensitive through string.Equals, and the loop
                    // does not stop at the first match, but every match writes the same scanned
                    // text.
                    for (var i = 0; i < ListDataDKM.Items.Count; i++)
                    {
                        if (ListDataDKM.Items[i].Kode.Equals(result.Text))
                        {
                            KodeQRMasjid = result.Text;
                            IsSukses = true;
                        }
                    }

                    if (IsSukses)
                    {
                        // The amount is asked for only after a match, and handleNonimal continues
                        // with it.
                        Utils.PopUpSedekah(this, handleNonimal);
                    }
                    else
                    {
                        Utils.PopUpReplay("DKM Tidak ditemukan", this);
                    }
                    
                }
                  
            }
        }
        void handleNonimal(string nominal)
        {
            // The amount is passed as the first argument to the PIN prompt, and handleClickPIN2
            // receives both the PIN and that amount.
            Utils.PopUpPIN(nominal, this, handleClickPIN2);
        }
        void handleClickPIN2(string pin, string nominal)
        {
            // The progress dialog is created on the UI thread and handed to DKMSedekah together
            // with this activity, and the request then runs on a thread-pool task.
            ProgressDialog ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true);
            Task.Run(() =>
            {
                HelperALDERIX.DKMSedekah(ProgressDialog, this, KodeQRMasjid, nominal, pin);
            });
        }

        protected override void OnResume()
        {
            // Refreshes the labels from index 0 on every resume, so a replacement of SelectedDKM
            // made while this screen was hidden shows on return.
            if(SelectedDKM!= null)
            {
                txtMesjid.Text = SelectedDKM[0].Nama;
                txtAlamat.Text = SelectedDKM[0].Alamat;
            }
            base.OnResume();
        }

        void HandleClick()
        {

            Utils.PopUpPIN("Silahkan masukan PIN anda", this, handleClickPIN);

        }

        void handleClickPIN(string pin)
        {
            ProgressDialog ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true);
            Task.Run(() =>
            {
                // The raw text of txtNominal is sent, not the integer parsed during validation,
                // and it is read when the task runs.
                HelperALDERIX.DKMSedekah(ProgressDialog, this, SelectedDKM[0].Kode, txtNominal.Text, pin);
            });
        }


        /// <summary>
        /// Runtime permission requests exist only from API level 23; on older versions the camera
        /// permission is granted at install, so scanning starts directly.
        /// </summary>
        async Task TryGetCameraAsync()
        {
            if ((int)Build.VERSION.SdkInt < 23)
            {
                ScanQR();
            }
            else
            {
                await GetCameraPermissionAsync();
            }
        }

        async Task GetCameraPermissionAsync()
        {
            if (CheckSelfPermission(Android.Manifest.Permission.Camera) == Android.Content.PM.Permission.Granted)
            {
                ScanQR();
                return;
            }

            if (CheckSelfPermission(Android.Manifest.Permission.Camera) != Android.Content.PM.Permission.Granted)
            {
                // True when the user has declined before, so an explanation dialog is shown first
                // and the request is made only from its callback.
                if (ShouldShowRequestPermissionRationale(Android.Manifest.Permission.Camera))
                {

                    Utils.PopUpYesNo("Izin Akses", "ALDERIX Ingin Mengakses Kamera Anda Untuk Scan QR", "Izinkan", "Tidak", this,
                        () =>
                        {
                            RequestPermissions(PermissionsCamera, RequestCameraId);
                        }
                    );
                }
                else
                {
                    RequestPermissions(PermissionsCamera, RequestCameraId);
                }
            }

        }

        public override async void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            switch (requestCode)
            {
                case RequestCameraId:
                    {
                        // An empty grantResults array, as when the request is interrupted, is
                        // handled the same way as a denial.
                        if (grantResults.Length > 0 && grantResults[0] == Android.Content.PM.Permission.Granted)
                        {
                            ScanQR();
                        }
                        else
                        {
                            Utils.PopUpReplay("Permintaan Kamera dibatalkan", this);
                        }
                        break;
                    }
            }
        }
    }
}
