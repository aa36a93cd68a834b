/*
 * First step of the qurban registration. It pre-fills organisation, phone and name from a
 * backslash-separated "ID" extra and checks the remaining personal fields. It then stores them as
 * the single QurbanID entry before opening Qurban_Daftar_Spesifikasi. The first two pre-filled
 * fields are locked, while the name stays editable.
 */
using Android.App;
using Android.OS;
using Android.Support.V7.App;
using Android.Runtime;
using Android.Widget;
using Android.Views;
using RenreTix.List;
using Android.Content;
using Android.Util;

namespace RenreTix.Qurban
{
    [Activity(Label = "Qurban_Daftar_ID", Theme = "@style/MyTheme.Base" ,WindowSoftInputMode = Android.Views.SoftInput.AdjustPan)]
    public class Qurban_Daftar_ID : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.Qurban_daftar_ID);

            
            ImageButton imgback = FindViewById<ImageButton>(Resource.Id.btn_back);

            
            EditText txtDKM = FindViewById<EditText>(Resource.Id.txt_namaDKM);
            EditText txtHpALDERIX = FindViewById<EditText>(Resource.Id.txt_hp_ALDERIX);
            EditText txtNama = FindViewById<EditText>(Resource.Id.txt_nama);
           
            EditText txtKtp = FindViewById<EditText>(Resource.Id.txt_ktp);
            EditText txtAlamat = FindViewById<EditText>(Resource.Id.txt_alamat);
            EditText txtEmail = FindViewById<EditText>(Resource.Id.txt_email);
            EditText txtTelpAlt = FindViewById<EditText>(Resource.Id.txt_telp_alternatif);
            
            Button btnNext = FindViewById<Button>(Resource.Id.btn_proses);


            // The extra must split into at least four parts on a backslash. Part 0 is ignored, and
            // parts 1 to 3 fill DKM, phone and name, so x\A\B\C gives A, B and C. Fewer parts
            // throws IndexOutOfRangeException.
            var data = this.Intent.GetStringExtra("ID");
            string[] id = data.Split('\\');

            txtDKM.Text = id[1];
            txtHpALDERIX.Text = id[2];
            txtNama.Text = id[3];

            txtDKM.Enabled = false;
            txtHpALDERIX.Enabled = false;

            Utils.ChangeColorStatusBar(this);

            imgback.Click += delegate
            {
                OnBackPressed();
            };

            // Checks run in order and stop at the first failure with a popup: name, KTP number,
            // address, email, then alternative phone.
            btnNext.Click += delegate
            {
                if (string.IsNullOrEmpty(txtNama.Text) || string.IsNullOrWhiteSpace(txtNama.Text))
                {
                    Utils.PopUpReplay("Nama Harus Di Isi", this);
                    return;
                }
                else if (string.IsNullOrEmpty(txtKtp.Text) || string.IsNullOrWhiteSpace(txtKtp.Text))
                {
                    Utils.PopUpReplay("No.KTP Harus Di Isi", this);
                    return;
                }
                else if (string.IsNullOrEmpty(txtAlamat.Text) || string.IsNullOrWhiteSpace(txtAlamat.Text))
                {
                    Utils.PopUpReplay("Alamat Harus Di Isi", this);
                    return;
                }
                else if (!string.IsNullOrEmpty(txtEmail.Text) || !string.IsNullOrWhiteSpace(txtEmail.Text))
                {
                    if (!isEmailValid(txtEmail.Text))
                    {
                        Utils.PopUpReplay("Masukan alamat email yang valid !", this);
                        return;
                    }
                }

                if (string.IsNullOrEmpty(txtTelpAlt.Text) || string.IsNullOrWhiteSpace (txtTelpAlt.Text))
                {
                    Utils.PopUpReplay("No.HP/NoTelp.Kantor Harus Di Isi", this);
                    return;
                }

                // Cleared first so the list holds exactly this one entry, even if the user comes
                // back and submits again.
                ListDataQurbanID.Items.Clear();

                ListDataQurbanID.Items.Add(new QurbanID()
                {
                    NamaDKM = txtDKM.Text,
                    NoTelpALDERIX = txtHpALDERIX.Text,
                    Nama = txtNama.Text,
                    NoKTP = txtKtp.Text,
                    AlamatKTP = txtAlamat.Text,
                    Email = txtEmail.Text,
                    NoHP = txtTelpAlt.Text
                });

                Intent i = new Intent(this, typeof(Qurban.Qurban_Daftar_Spesifikasi));
                StartActivity(i);
            };
            
        }

        /// <summary>
        /// True only when the whole string matches the email pattern, because Matches() tests the
        /// full input rather than a substring.
        /// </summary>
        public bool isEmailValid(string email)
        {
            return Patterns.EmailAddress.Matcher(email).Matches();
        }
    }
}
