/*
 * Collects the one-time code sent to the number entered on OTP_Home and submits it for activation,
 * or asks for the code to be sent again. OnCreate reads the number from the "NoHP" extra, builds a
 * 19-character random device ID, sets up the linked terms text and wires the submit and resend
 * handlers. Submit and resend both run HelperALDERIX calls on a background task and pass a
 * progress dialog along. Back presses are ignored by the OnBackPressed override, and OnCreate
 * calls the base version directly to leave when no number arrives.
 */
using System;
using System.Linq;
using System.Security.Cryptography;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Text;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Widget;
using Android.Text.Method;
using Android.Support.Design.Widget;
using RenreTix.Helper;
using static Android.Support.V4.App.ActivityCompat;
using Android.Content;

namespace RenreTix.OTP
{
    [Activity(Label = "OTP_Code", Theme = "@style/MyTheme.Base", WindowSoftInputMode = SoftInput.StateAlwaysVisible)]
    public class OTP_Code : Activity, IOnRequestPermissionsResultCallback
    {
        private static EditText txtOTP;
        private static string m_noHP;
        /// <summary>
        /// One cryptographic generator is shared by every RandomString call.
        /// </summary>
        private static RandomNumberGenerator random = RandomNumberGenerator.Create();
        /// <summary>
        /// Fills a buffer with random bytes and maps each byte to one of the 62 letters and digits
        /// by its remainder. For example, byte 65 gives chars[3], 'D'. A negative length is clamped
        /// to 0 and returns an empty string.
        /// </summary>
        public static string RandomString(int length)
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            byte[] buffer = new byte[Math.Max(length, 0)];
            random.GetBytes(buffer);
            return new string(buffer
                .Select(b => chars[b % chars.Length]).ToArray());
        }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.OTPCode);
            txtOTP = FindViewById<EditText>(Resource.Id.OTP);
            LinearLayout submit = FindViewById<LinearLayout>(Resource.Id.submit);
            TextView ResendCode = FindViewById<TextView>(Resource.Id.ResendCode);
            TextView label_privacy = FindViewById<TextView>(Resource.Id.label_privacy);
            TextView label_privacy2 = FindViewById<TextView>(Resource.Id.label_privacy2);
            TextView label_privacy3 = FindViewById<TextView>(Resource.Id.label_privacy3);
            Utils.ChangeColorStatusBar(this);
            m_noHP = Intent.GetStringExtra("NoHP") ?? null;
            // A new ID is made on each OnCreate and is sent with the activation request.
            String DeviceID = RandomString(19);

            // Calls the base handler directly because this class's OnBackPressed does nothing; the
            // rest of OnCreate still runs afterwards.
            if (m_noHP == null)
            {
                base.OnBackPressed();
            }

            // Links in these three labels become tappable through the LinkMovementMethod set below
            // and are drawn in white.
            label_privacy.TextFormatted = Html.FromHtml("Ketuk Lanjutkan untuk menerima <a href=\"https://www.facebook.com/terms/\">Ketentuan</a> , <a href=\"https://www.facebook.com/privacy/explanation/\">Kebijakan Data</a> , ");
            label_privacy2.TextFormatted = Html.FromHtml("<a href=\"https://www.facebook.com/policies/cookies/\">penggunaan cookie</a>  dan <a href=\"http://web.travelportal.example/kebijakan.html\" > Kebijakan Privasi</a>  Facebook serta");
            label_privacy3.TextFormatted = Html.FromHtml("<a href=\"http://web.travelportal.example/syarat.html\">Ketentuan Layanan</a>  dari MyALDERIX");
            label_privacy.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
            label_privacy2.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
            label_privacy3.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
            label_privacy.SetLinkTextColor(Android.Graphics.Color.White);
            label_privacy2.SetLinkTextColor(Android.Graphics.Color.White);
            label_privacy3.SetLinkTextColor(Android.Graphics.Color.White);

            ResendCode.PaintFlags = Android.Graphics.PaintFlags.UnderlineText;

            submit.Click += delegate
            {
                // An empty code and a code shorter than six characters each get a message; six or
                // more characters are submitted as typed.
                if (string.IsNullOrEmpty(txtOTP.Text))
                {
                    Utils.PopUpReplay("Harap isi kode OTP", this);

                }
                else if (txtOTP.Text.Length < 6)
                {
                    Utils.PopUpReplay("kode OTP kurang, silahkan cek kembali", this);
                }
                else
                {
                    ProgressDialog ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, true);
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        // Runs off the UI thread and sends the number stored in OTP_Home.HP, not
                        // the NoHP extra, together with the typed code and the device ID.
                        HelperALDERIX.OtpAktivasi(ProgressDialog, this, OTP_Home.HP, txtOTP.Text, DeviceID);
                    });
                }

            };

            // Asks for confirmation first; only the confirming action calls HandleClickResend.
            ResendCode.Click += delegate
            {
                Utils.PopUpYesNo("Konfirmasi", "Kirim ulang kode OTP ?", "Kirim", "Tidak", this,
                    () => {
                        HandleClickResend();
                    }
                    );

            };

        }

        /// <summary>
        /// Requests a new code on the channel chosen on OTP_Home: IsSMS adds the "-0-M" suffix,
        /// otherwise "-1-M" is added. The final true argument differs from the false passed by
        /// OTP_Home.
        /// </summary>
        private void HandleClickResend()
        {
            ProgressDialog ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, true);
            if (OTP_Home.IsSMS)
            {
                System.Threading.Tasks.Task.Run(() =>
                {
                    HelperALDERIX.OtpRequest(ProgressDialog, this, m_noHP + "-0-M", true);
                });
            }
            else
            {
                System.Threading.Tasks.Task.Run(() =>
                {
                    HelperALDERIX.OtpRequest(ProgressDialog, this, m_noHP + "-1-M", true);
                });
            }
        }

        /// <summary>
        /// Ignoring the back key keeps the user on this screen.
        /// </summary>
        public override void OnBackPressed()
        {
            return;
        }
    }

}
