/*
 * Shows the logged-in agent's profile, read from the first entry of ListAgent.Items, and turns
 * seven layout blocks into buttons. Three of them open activities, BtnQR shows a QR popup, and two
 * start a progress dialog and pass it with the activity to a HelperALDERIX call on a background
 * task. The scan button opens WebActivity when the data_logweb database has rows; otherwise it
 * runs the camera flow. On API 23 and later that flow checks and requests the camera permission,
 * OnRequestPermissionsResult resumes it, and ScanQR hands the scanned text to
 * HelperALDERIX.LoginWeb.
 */
using System;
using Android.App;
using Android.App.Job;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Locations;
using Android.Media;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using Java.Util;
using Fragment = Android.App.Fragment;
using RenreTix.DB;
using RenreTix.List;
using Com.Bumptech.Glide;
using RenreTix.Helper;
using System.Threading.Tasks;
using Android.Support.V4.App;
using Alderix.Client;
using ZXing.Mobile;
using ZXing;
using Android;

namespace RenreTix.FragmentCollection
{
    /// <summary>
    /// Derives from the platform Android.App.Fragment through the alias, not from the
    /// support-library Fragment used by the other pages. It therefore has to be hosted through a
    /// platform FragmentManager.
    /// </summary>
    class Profile : Fragment
    {
        TextView txtUser;
        TextView txtNoHp;
        TextView txtAlamat;
        TextView txtTglBergabung;
        TextView txtSaldo;

        LinearLayout btnIsiSaldo;
        LinearLayout btnDaftarAgen;
        LinearLayout btnBantuan;
        LinearLayout btnSupport;

        LinearLayout btnGantiPIN;
        LinearLayout btnQR;
        LinearLayout btnScanQR;

        /// <summary>
        /// The same constant is passed to RequestPermissions and matched in the switch of
        /// OnRequestPermissionsResult, so both places stay in step.
        /// </summary>
        const int RequestCameraId = 1;

        /// <summary>
        /// Holds only the camera permission, so grantResults[0] in the result handler refers to it.
        /// </summary>
        readonly string[] PermissionsCamera =
        {
            Manifest.Permission.Camera
        };
        

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }
        #region android lifecycle

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment framework attaches the returned view
            // itself. The container only supplies layout parameters.
            var view = inflater.Inflate(Resource.Layout.ProfileLayout, container, false);
            txtUser = view.FindViewById<TextView>(Resource.Id.TxtUser);
            txtNoHp = view.FindViewById<TextView>(Resource.Id.TxtNoHP);
            txtAlamat = view.FindViewById<TextView>(Resource.Id.TxtAlamat);
            txtTglBergabung = view.FindViewById<TextView>(Resource.Id.TxtTglBergabung);
            txtSaldo = view.FindViewById<TextView>(Resource.Id.TxtSaldo);

            btnIsiSaldo = view.FindViewById<LinearLayout>(Resource.Id.BtnIsiSaldo);
            btnDaftarAgen = view.FindViewById<LinearLayout>(Resource.Id.BtnDaftarAgen);
            btnBantuan = view.FindViewById<LinearLayout>(Resource.Id.BtnBantuan);
            btnSupport = view.FindViewById<LinearLayout>(Resource.Id.BtnSupport);

            btnGantiPIN = view.FindViewById<LinearLayout>(Resource.Id.BtnGantiPIN);
            btnQR = view.FindViewById<LinearLayout>(Resource.Id.BtnQR);
            btnScanQR = view.FindViewById<LinearLayout>(Resource.Id.BtnScanQR);

            // The agent's fields are shown only when an agent is logged in.
            if (ListAgent.Items.Count != 0)
            {
                // Only the first agent entry is read; if the list holds several entries, the first
                // one is shown.
                txtUser.Text = ListAgent.Items[0].NamaAgent;
                txtNoHp.Text = ListAgent.Items[0].NoHandphone;
                txtAlamat.Text = ListAgent.Items[0].Alamat;
                txtTglBergabung.Text = ListAgent.Items[0].TanggalTerdaftar;
                // double.Parse uses the current culture and throws on a non-numeric Saldo. The n0
                // format rounds to no decimals and adds group separators, so "1500000.4" becomes
                // "1,500,000" under an English culture.
                txtSaldo.Text = string.Format("{0:n0}", double.Parse(ListAgent.Items[0].Saldo));
            }

            btnIsiSaldo.Click += BtnIsiSaldo_Click;
            btnDaftarAgen.Click += BtnDaftarAgen_Click;
            btnBantuan.Click += BtnBantuan_Click;
            btnSupport.Click += BtnSupport_Click;

            btnGantiPIN.Click += BtnGantiPIN_Click;
            btnQR.Click += BtnQR_Click;
            btnScanQR.Click += BtnScanQR_Click;



            return view;
        }

        /// <summary>
        /// The scan flow runs only when the data_logweb database at PathDB.DBWeb has no rows. Any
        /// row sends the user straight to WebActivity without scanning.
        /// </summary>
        void BtnScanQR_Click(object sender, EventArgs e)
        {
            data_logweb db = new data_logweb(PathDB.DBWeb);
            if(db.Count == 0)
            {
                // The returned task is not awaited, so the click handler returns while the
                // permission check or the scan continues.
                TryGetCameraAsync();
            }
            else
            {
                Intent intent = new Intent(Activity, typeof(Web.WebActivity));
                Activity.StartActivity(intent);
            }

        }

        /// <summary>
        /// Requires a logged-in agent because the QR content is built from the agent's KodeAgent.
        /// </summary>
        void BtnQR_Click(object sender, EventArgs e)
        {
            if (ListAgent.Items.Count == 0)
            {
                Utils.PopUpReplay("Harap login terlebih dahulu", Activity);
                return;
            }
            // The QR content is the agent code followed by "@alderix", for example "A123@alderix".
            Utils.PopUpQR(Activity, ListAgent.Items[0].KodeAgent+ "@alderix");
        }

        void BtnGantiPIN_Click(object sender, EventArgs e)
        {
            // Opens the PIN screen without the login check that BtnQR performs.
            Intent intent = new Intent(Activity, typeof(GantiPINActivity));
            StartActivity(intent);
        }

        void BtnSupport_Click(object sender, EventArgs e)
        {
            // The dialog is created on the UI thread before the background task starts, so it is
            // already showing while the request runs.
            var ProgressDialog = Utils.SetProgressDialog(Activity, "", "Mohon tunggu", true);
            Task.Run(() =>
            {
                // The trailing 0 and the true passed to GetDownLine are arguments whose meaning is
                // defined in HelperALDERIX.
                HelperALDERIX.GetSupport(ProgressDialog, Activity,0);
            });
        }

        void BtnBantuan_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Activity, typeof(Setting.BantuanActivity));
            StartActivity(intent);
        }

        void BtnDaftarAgen_Click(object sender, EventArgs e)
        {
            // Follows the same order as BtnSupport_Click: the dialog first, then GetDownLine on a
            // background task.
            var ProgressDialog = Utils.SetProgressDialog(Activity, "", "Mohon Tunggu...", true);
            Task.Run(() =>
            {
                HelperALDERIX.GetDownLine(ProgressDialog, Activity,true);
            });
        }

        void BtnIsiSaldo_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Activity, typeof(ALDERIX_Transfer_Deposit_Member));
            StartActivity(intent);
        }


        async Task TryGetCameraAsync()
        {
            // Runtime permissions start at API 23. On older versions the camera permission is
            // granted at install time, so scanning starts at once.
            if ((int)global::Android.OS.Build.VERSION.SdkInt < 23)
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
            // When the permission is granted, ScanQR starts and returns at its first await because
            // it is async void. The second check then finds the permission granted, so no request
            // is made.
            if (Activity.CheckSelfPermission(Manifest.Permission.Camera) == (int)Android.Content.PM.Permission.Granted)
            {
                ScanQR();
            }

            if (Activity.CheckSelfPermission(Manifest.Permission.Camera) != (int)Android.Content.PM.Permission.Granted)
            {
                // The rationale is true after an earlier denial that was not made final. In that
                // case an explanation popup comes first, and its confirm button sends the request.
                if (ShouldShowRequestPermissionRationale(Manifest.Permission.Camera))
                {
                    Utils.PopUpYesNo("Izin Akses", "ALDERIX Ingin Mengakses Kamera Anda Untuk Scan QR", "Izinkan", "Tidak", Activity,delegate () {
                        RequestPermissions(PermissionsCamera, RequestCameraId);
                    }, null, false);
                }
                else
                {
                    // Covers the first request, and also the case where the user chose not to be
                    // asked again. In that case Android reports a denial without showing a dialog.
                    RequestPermissions(PermissionsCamera, RequestCameraId);
                }
            }
        }

        public override async void OnRequestPermissionsResult(
            int requestCode, string[] permissions,
            [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {

            // Request codes other than RequestCameraId fall through the switch and are ignored.
            switch (requestCode)
            {
                case RequestCameraId:
                    {
                        // grantResults can be empty when the request is interrupted, so the length
                        // is checked before the first entry is read.
                        if (grantResults.Length > 0 && grantResults[0] == Android.Content.PM.Permission.Granted)
                        {
                            ScanQR();
                        }
                        else
                        {
                            Utils.PopUpReplay("Permintaan Kamera dibatalkan", Activity);
                        }
                        break;
                    }
            }
        }


        private async void ScanQR()
        {
            // The scanner library needs the application set before a MobileBarcodeScanner is
            // constructed.
            MobileBarcodeScanner.Initialize(Activity.Application);

            MobileBarcodeScanner scanner = new MobileBarcodeScanner();
            scanner.TopText = "Tahan camera dengan jarak sekitar 6 inch dari gambar QR";
            scanner.BottomText = "Tunggu sampai barcode menscan otomatis!";
            // With the built-in overlay, TopText and BottomText appear as instructions over the
            // camera preview.
            scanner.UseCustomOverlay = false;
            // Scan opens the camera screen and completes when a code is read or the screen is
            // closed.
            var result = await scanner.Scan();

            // A missing result or empty text ends the flow silently, and no dialog is shown.
            if (result != null && !string.IsNullOrEmpty(result.Text))
            {
                var ProgressDialog = Utils.SetProgressDialog(Activity, "", "Mohon Tunggu...", true);
                await Task.Run(() =>
                {
                    // The scanned text is passed to LoginWeb unchanged. The dialog created before
                    // the task stays visible while the login runs.
                    HelperALDERIX.LoginWeb(ProgressDialog, Activity, result.Text);
                });
            }
        }

        #endregion
    }
}
