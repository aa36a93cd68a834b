/*
 * Collects a recipient phone number for a balance transfer and sends it to
 * HelperALDERIX.TransferDepositAgen. The number can be typed, picked from contacts, or scanned
 * from a QR code. On API 23 and above, camera and contact access go through runtime permission
 * checks, and OnRequestPermissionsResult resumes the matching action once the user answers. A
 * picked contact comes back through OnActivityResult with request code 2015. There its number is
 * reduced to digits and normalised by NoHandphone before being placed in the text field. A scanned
 * QR text skips the field and is sent directly.
 */
using System;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using RenreTix.DB;
using RenreTix.Helper;
using RenreTix.List;
using Android.Provider;
using Android.Database;
using System.Text.RegularExpressions;
using System.Text;
using Android.Support.V4.App;
using System.Net.NetworkInformation;

namespace RenreTix
{
    [Activity(Label = "ALDERIX_Transfer_Deposit_Member", Theme = "@style/MyTheme.Base", WindowSoftInputMode = Android.Views.SoftInput.StateVisible | Android.Views.SoftInput.AdjustPan)]
    public class ALDERIX_Transfer_Deposit_Member : Activity, ActivityCompat.IOnRequestPermissionsResultCallback
    {
        /// <summary>
        /// Each permission array holds one entry, paired with the request code that
        /// OnRequestPermissionsResult switches on.
        /// </summary>
        readonly string[] PermissionsCamera ={ Manifest.Permission.Camera };
        const int RequestCameraId = 1;

        readonly string[] PermissionsContact ={ Manifest.Permission.ReadContacts };
        const int RequestContactId = 2;
        EditText txtNoPenerima;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_transferdepositmember);
         
            var Transfer = FindViewById<Button>(Resource.Id.btnLanjutkan);
            txtNoPenerima = FindViewById<EditText>(Resource.Id.txt_penerimatransfer);
            var txtSaldo = FindViewById<TextView>(Resource.Id.txt_saldotransfer);
            var Readkontak = FindViewById<LinearLayout>(Resource.Id.lay_btnReadContact);
            var ReadContact = FindViewById<ImageButton>(Resource.Id.btnReadContact);
            var back = FindViewById<ImageView>(Resource.Id.btn_back_depositMember);
            Utils.ChangeColorStatusBar(this);
            // Requires a loaded agent whose Saldo text parses as an int; otherwise this throws
            // during OnCreate.
            txtSaldo.Text = Utils.ToRupiah(System.Convert.ToInt32(ListAgent.Items[0].Saldo));

            Transfer.Click += (a, b) =>
            {
                if(string.IsNullOrEmpty(txtNoPenerima.Text))
                {
                    Utils.PopUpReplay("Nomor penerima tidak boleh kosong", this);
                    return;
                }
            
                ProgressDialog ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, false);
                // Unlike the scan path, this call is made on the UI thread rather than through
                // Task.Run.
                HelperALDERIX.TransferDepositAgen(this, ProgressDialog, txtNoPenerima.Text);
            };

            // The Readkontak layout starts the QR scan, while the ReadContact button below opens
            // the contact picker.
            Readkontak.Click += (a, b) =>
            {
                TryGetCameraAsync();           
            };

            ReadContact.Click += (a, b) =>
            {
                TryGetContactAsync();
            };

            back.Click += (a, b) =>
            {
                OnBackPressed();
            };
        }

        /// <summary>
        /// Initialises the ZXing scanner with the application, awaits one scan, and passes any
        /// non-empty decoded text as the recipient straight to TransferDepositAgen on a background
        /// task.
        /// </summary>
        async void ScanQR()
        {
            ZXing.Mobile.MobileBarcodeScanner.Initialize(Application);

            var scanner = new ZXing.Mobile.MobileBarcodeScanner();

            scanner.TopText = "Tahan camera dengan jarak sekitar 6 inch dari gambar QR";
            scanner.BottomText = "Tunggu sampai barcode menscan otomatis!";
            scanner.UseCustomOverlay = false;

            //Start scanning
            var result = await scanner.Scan();
            // A null result or empty text ends the method without a transfer or a message.
            if (result != null)
            {
                if (!string.IsNullOrEmpty(result.Text))
                {                 
                    ProgressDialog ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, false);

                    await Task.Run(() => HelperALDERIX.TransferDepositAgen(this, ProgressDialog, result.Text));
                }

            }
        }

        /// <summary>
        /// Below API 23 permissions are granted at install, so the picker opens at once. Otherwise
        /// the permission check decides whether to open it or ask first. Request code 2015 is what
        /// OnActivityResult matches.
        /// </summary>
        async Task TryGetContactAsync()
        {
            if ((int)Build.VERSION.SdkInt < 23)
            {
                var intent = new Intent(Intent.ActionPick, ContactsContract.CommonDataKinds.Phone.ContentUri);
                StartActivityForResult(intent, 2015);
                
            }
            else
            {
                await GetContactPermissionAsync();
            }
        }

        async Task GetContactPermissionAsync()
        {
            if (CheckSelfPermission(Manifest.Permission.ReadContacts) ==  (Permission.Granted))
            {
                var intent = new Intent(Intent.ActionPick, ContactsContract.CommonDataKinds.Phone.ContentUri);
                StartActivityForResult(intent, 2015);

            }
            else
            {
                // The explanation popup appears only when Android reports the user declined
                // before; its "Izinkan" action makes the same request as the direct branch.
                if (ShouldShowRequestPermissionRationale(Manifest.Permission.ReadContacts))
                {
                    Utils.PopUpYesNo("Izin Akses", "ALDERIX Ingin Mengakses Kontak Anda Untuk Mengambil Mengambil Nomor Handphone", "Izinkan", "Tidak", this, () => { RequestPermissions(PermissionsContact, RequestContactId); }, null, false);
                }
                else
                {
                    RequestPermissions(PermissionsContact, RequestContactId);
                }
            }
                   
        }
      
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

        /// <summary>
        /// Both checks read the permission afresh. When it is granted, the first starts the scan
        /// and the second is false, so no request follows.
        /// </summary>
        async Task GetCameraPermissionAsync()
        {
            if (CheckSelfPermission(Manifest.Permission.Camera) ==  (Permission.Granted))
            {
               ScanQR();
            }

            if (CheckSelfPermission(Manifest.Permission.Camera) !=  (Permission.Granted))
            {
                if (ShouldShowRequestPermissionRationale(Manifest.Permission.Camera))
                {
                    Utils.PopUpYesNo("Izin Akses", "ALDERIX Ingin Mengakses Kamera Anda Untuk Scan QR", "Izinkan", "Tidak", this, () => { RequestPermissions(PermissionsCamera, RequestCameraId); }, null, false);
                }
                else
                {
                    RequestPermissions(PermissionsCamera, RequestCameraId);
                }
            }
        }

      
        public async override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // grantResults[0] assumes one permission per request, which holds because each array
            // above has one entry; an empty result (an interrupted request) counts as a denial.
            switch (requestCode)
            {
                // A granted camera request starts the scan at once; a granted contact request
                // opens the picker with the same 2015 code used elsewhere.
                case RequestCameraId:
                    {
                        if (grantResults.Length > 0 && grantResults[0] == (Permission.Granted))
                        {
                            ScanQR();
                        }
                        else
                        {
                            Utils.PopUpReplay("Permintaan Kamera dibatalkan", this);
                        }
                        break;
                    }
                case RequestContactId:
                    {
                        if (grantResults.Length > 0 && grantResults[0] == (Permission.Granted))
                        {
                            var intent = new Intent(Intent.ActionPick, ContactsContract.CommonDataKinds.Phone.ContentUri);
                            StartActivityForResult(intent, 2015);
                        }
                        else
                        {
                            Utils.PopUpReplay("Permintaan akses kontak dibatalkan", this);
                        }
                      
                        break;
                    }
            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            if (requestCode == 2015)
            {
                if (resultCode == Result.Ok)
                {
                    // Returns without touching the field when no contact URI came back.
                    if (data == null || data.Data == null)
                        return;
                    // Queries the picked phone row; MoveToFirst positions the cursor on it before
                    // the Number column is read.
                    ICursor numdata = ContentResolver.Query(data.Data, null, null, null, null);
                    numdata.MoveToFirst();
                    int phoneNumberIndex = numdata.GetColumnIndex(ContactsContract.CommonDataKinds.Phone.Number);

                    var name = numdata.GetString(phoneNumberIndex);

                    string num = name;
                    StringBuilder builder = new StringBuilder();
                    // Keeps digits only, so "+62 812-3456" becomes "628123456", which NoHandphone
                    // turns into "08123456".
                    foreach (Match m in Regex.Matches(num, @"\d"))
                        builder.Append(m);

                    string test = builder.ToString();
                    var digit = NoHandphone(test);

                    txtNoPenerima.Text = digit;
                }
            }
        }

        /// <summary>
        /// Replaces a leading "+62" or "62" with "0": "+628123" and "628123" both give "08123". Any
        /// other input is returned unchanged, including an empty string.
        /// </summary>
        private string NoHandphone(string noHP)
        {
            string JadiHP = string.Empty;

            if (noHP.StartsWith("+62"))
            {
              
                JadiHP = "0" + noHP.Substring(3);
            }
            else if (noHP.StartsWith("62"))
            {
               
                JadiHP = "0" + noHP.Substring(2);
            }
            else
            {
               
                JadiHP = noHP;
            }

            return JadiHP;

        }
    }
}
