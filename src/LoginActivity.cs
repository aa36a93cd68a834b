/*
 * Login screen. The phone number is filled from the first stored agent record and locked, and the
 * user enters a PIN. A background thread then sends a login request using the stored device id and
 * key. A reply that splits into at least seven backslash-separated parts counts as success: the
 * number, the PIN and the agent code (part 1) are written back into the record, and MainActivity
 * replaces this screen. Otherwise a popup shows the second part of the reply, or the whole reply.
 */
using System;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Support.V7.App;
using Jos.Client.Agen;
using RenreTix.DB;

namespace RenreTix
{
    [Activity(Label = "LoginActivity", Theme = "@style/MyTheme.Base")]
    public class LoginActivity :  AppCompatActivity
    {

        internal static byte[] m_noHp;
        internal static byte[] m_pin;
        internal static byte[] m_data;
        private Android.Widget.Button btnLogin;
        private Android.Widget.Button btnRegisDKM;
        private Android.Widget.EditText txtNoHP;
        private Android.Widget.EditText txtPin;
        private ProgressDialog ProgresDialog;
        protected override void OnCreate(Bundle savedInstanceState)
        {

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Login);

            btnLogin= FindViewById<Android.Widget.Button>(Resource.Id.btnLogIn);
            btnRegisDKM = FindViewById<Android.Widget.Button>(Resource.Id.btnDaftarDKM);
            txtNoHP = FindViewById<Android.Widget.EditText>(Resource.Id.txtNoHP);
            txtPin = FindViewById<Android.Widget.EditText>(Resource.Id.txtPIN);

            var d = new DB.data_agent(PathDB.PathDBAgen());
            // Requires at least one stored agent record.
            txtNoHP.Text = d[0].NoHP;
            txtNoHP.Enabled = false;

            Utils.ChangeColorStatusBar(this);


            btnLogin.Click += BtnLogin_Click;
            btnRegisDKM.Click += BtnRegisDKM_Click;

        }

        /// <summary>
        /// Opens the registration screen on top of this one, so finishing DaftarActivity returns
        /// here.
        /// </summary>
        private void BtnRegisDKM_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(DaftarActivity));
            StartActivity(intent);
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
        }

        private void BtnRegister_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(DaftarActivity));
            StartActivity(intent);
        }

        private void BtnLogin_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtNoHP.Text.Trim()))
            {
                Utils.PopUpReplay("No.Handphone Tidak Boleh Kosong", this);
                return;
            }

            if (string.IsNullOrEmpty(txtPin.Text.Trim()))
            {
                Utils.PopUpReplay("PIN Tidak Boleh Kosong", this);
                return;
            }

            ProgresDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, false);
            // getAgent runs on a plain thread so the network call does not block the UI; the
            // progress dialog is closed on both outcomes.
            new System.Threading.Thread(getAgent).Start();
        }
        internal void getAgent()
        {
            var dataAgen = new data_agent(PathDB.DBAgen);
            var l = new Login()
            {
                NoHp = txtNoHP.Text,
                Pin = txtPin.Text,
                DeviceId= dataAgen[0].DeviceID,
                Key=dataAgen[0].Keys
            };
            string result = l.Send();
            string[] Data = result.Split('\\');

            // For example, a reply "OK\A123\..." with seven or more parts stores "A123" as
            // KodeAgen.
            if (Data.Length >= 7)
            {
                dataAgen[0].NoHP =txtNoHP.Text;
                dataAgen[0].Pin =txtPin.Text;
                dataAgen[0].KodeAgen = Data[1];
                dataAgen[0].DeviceID = dataAgen[0].DeviceID;
                dataAgen[0].Keys = dataAgen[0].Keys;
                // Writes the modified record back through the indexer; DeviceID and Keys keep
                // their stored values.
                dataAgen[0] = dataAgen[0];
                
                Utils.CloseProgressDialog(ProgresDialog);
                Intent intent = new Intent(this, typeof(MainActivity));
                StartActivity(intent);
                // Finishing removes the login screen, so pressing Back in MainActivity does not
                // return to it.
                this.Finish();
            }
            else
            {
                Utils.CloseProgressDialog(ProgresDialog);
                Utils.PopUpReplay(Data.Length > 1 ? Data[1] : result, this);
            }
        }

     
    }
}
