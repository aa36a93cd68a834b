/*
 * Offers three ways to reach support: a phone dialer, an email composer and a chat link, each
 * started in an external app through an intent. The chat number comes from the wa extra and is
 * kept in noWa. The phone number and email address are read back from the text of their own
 * labels, which must hold a ':' before the value.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using static RenreTix.Helper.HelperALDERIX;

namespace RenreTix.Setting
{
    [Activity(Label = "SupportActivity", Theme = "@style/MyTheme.Base")]
    public class SupportActivity : Activity
    {
        private ImageButton btnBack;
        private RelativeLayout LinearTelp;
        private RelativeLayout LinearMail;
        private RelativeLayout LinearWA;
        private TextView txtTelp;
        private TextView txtEmail;
        private TextView txtWA;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ActivitySupport);
            btnBack = FindViewById<ImageButton>(Resource.Id.ImgArrow);
            LinearTelp = FindViewById<RelativeLayout>(Resource.Id.LinearTelp);
            LinearMail = FindViewById<RelativeLayout>(Resource.Id.LinearMail);
            LinearWA = FindViewById<RelativeLayout>(Resource.Id.LinearWA);
            txtTelp = FindViewById<TextView>(Resource.Id.txtTelp);
            txtEmail = FindViewById<TextView>(Resource.Id.txtEmail);
            txtWA = FindViewById<TextView>(Resource.Id.txtWA);
            Utils.ChangeColorStatusBar(this);
            string Wa = Intent.GetStringExtra("wa");
            txtWA.Text = "Whats App : " + Wa;
            noWa = Wa;
            btnBack.Click += BtnBack_Click;
            LinearTelp.Click += LinearTelp_Click;
            LinearMail.Click += LinearMail_Click;
            LinearWA.Click += LinearWA_Click;
        }

        /// <summary>
        /// Opens uri with ACTION_VIEW; when no app can handle it, an error dialog is shown and
        /// false is reported. The work runs synchronously, and the result comes back as an already
        /// completed Task.
        /// </summary>
        public Task<bool> LaunchApp(string uri)
        {
            var result = false;

            try
            {
                var intent = new Android.Content.Intent(Intent.ActionView, Android.Net.Uri.Parse(uri.ToString()));
                this.StartActivity(intent);
                result = true;
            }
            catch (Android.Content.ActivityNotFoundException)
            {
                this.RunOnUiThread(() =>
                {
                    var errormsg = new AlertDialog.Builder(this);
                    errormsg.SetTitle("Error !");
                    errormsg.SetMessage("Aplikasi Tidak Ditemukan ");
                    errormsg.SetCancelable(true);
                    errormsg.Create().Show();
                });

                result = false;
            }

            return Task.FromResult(result);
        }
        /// <summary>
        /// Set once from the wa extra in OnCreate and read by the chat click handler.
        /// </summary>
        private string noWa = string.Empty;
        private void LinearWA_Click(object sender, EventArgs e)
        {
            // Uses the helper's static LaunchApp, not the instance method above; the number is
            // appended to the URL as given, so an empty extra yields an empty phone parameter.
            RenreTix.Helper.HelperALDERIX.LaunchApp(this, "https://api.whatsapp.com/send?phone=" + noWa);
        }

        private void LinearMail_Click(object sender, EventArgs e)
        {
            // Takes the text after the first ':' as the address: "Email : x" gives " x" with its
            // leading space kept. Text without ':' throws IndexOutOfRangeException, and a second
            // ':' cuts the value short because only element 1 is used.
            string[] manyEmail = txtEmail.Text.Split(':');
            var email = new Intent(Android.Content.Intent.ActionSend);
            email.PutExtra(Android.Content.Intent.ExtraEmail,
                       new string[] { manyEmail[1] });
            email.PutExtra(Android.Content.Intent.ExtraCc,
                        new string[] { "" });
            email.PutExtra(Intent.ExtraSubject, "");
            email.PutExtra(Intent.ExtraText, "");
            // The message/rfc822 type narrows the chooser to email apps.
            email.SetType("message/rfc822");
            StartActivity(email);
        }

        private void LinearTelp_Click(object sender, EventArgs e)
        {
            // Same ':' split as the email row; ACTION_DIAL only opens the dialer with the number
            // filled in, so no call permission is needed.
            string[] manyPhone = txtTelp.Text.Split(':');
            var uri = Android.Net.Uri.Parse("tel:" + manyPhone[1]);
            var intent = new Intent(Intent.ActionDial, uri);
            StartActivity(intent);
        }

        private void BtnBack_Click(object sender, EventArgs e)
        {
            base.OnBackPressed();
        }
    }
}
