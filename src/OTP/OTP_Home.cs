/*
 * First OTP step: takes a phone number and requests a code by SMS or by the other channel,
 * depending on which option is tapped. Each option sets the static IsSMS flag and calls Request.
 * Request checks the number's length, stores it in the static HP field and sends the request on a
 * background task. OTP_Code later reads IsSMS and HP.
 */
using Android.App;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Text;
using Android.Text.Method;
using Android.Support.V4.Content;

namespace RenreTix.OTP
{
    /// <summary>
    /// NoHistory keeps this screen out of the back stack once the user leaves it.
    /// </summary>
    [Activity(Label = "OTP_Home", Theme = "@style/MyTheme.Base", WindowSoftInputMode = SoftInput.StateAlwaysVisible, NoHistory = true)]
    public class OTP_Home : Activity
    {
        /// <summary>
        /// Static so that OTP_Code can resend on the same channel.
        /// </summary>
        public static bool IsSMS;
        private EditText txtHP;
        public static string HP;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.OTPHome);

            LinearLayout lnSms = FindViewById<LinearLayout>(Resource.Id.lnSms);
            LinearLayout lnWa = FindViewById<LinearLayout>(Resource.Id.lnWa);
            TextView label_privacy = FindViewById<TextView>(Resource.Id.label_privacy);
            txtHP = FindViewById<EditText>(Resource.Id.txtHp);
            label_privacy.TextFormatted = Html.FromHtml("MyALDERIX menggunakan Account Kit, Sebuah teknologi facebook, untuk membantu Anda login. Anda tidak memerlukan akun facebook, SMS atau konfirmasi teks akan dikirim untuk memverivikasi nomor Anda. Biaya pesan dan data mungkin berlaku. <a href=\"https://www.accountkit.com/faq/?locale=id_ID\" > Pelajari bagaimana facebook menggunakan info Anda</a> ");

            label_privacy.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
            Utils.ChangeColorStatusBar(this);

            lnSms.Click += delegate
            {
                IsSMS = true;
                Request();
            };

            lnWa.Click += delegate
            {
                IsSMS = false;
                Request();
            };
        }
        private void Request()
        {
            // Accepts 10 to 13 characters inclusive; 9 or 14 characters are rejected before any
            // request is sent.
            if(txtHP.Text.Length < 10 || txtHP.Text.Length > 13)
            {
                Utils.PopUpReplay("No Handphone Tidak Valid", this);
                return;
            }
            if (!string.IsNullOrEmpty(txtHP.Text) | !string.IsNullOrWhiteSpace(txtHP.Text))
            {
                ProgressDialog ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, true);

                // HP is set before the request starts, and OTP_Code's activation later sends this
                // number.
                OTP_Home.HP = txtHP.Text;

                // The "-0-M" suffix marks the SMS choice and "-1-M" the other one; false is passed
                // here, where OTP_Code's resend passes true.
                if (OTP_Home.IsSMS)
                {
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        Helper.HelperALDERIX.OtpRequest(ProgressDialog, this, txtHP.Text + "-0-M", false);
                    });
                }
                else
                {
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        Helper.HelperALDERIX.OtpRequest(ProgressDialog, this, txtHP.Text + "-1-M", false);
                    });
                }

            }
            else
                Utils.PopUpReplay("No Handphone Tidak Boleh Kosong", this);
        }
    }
}
