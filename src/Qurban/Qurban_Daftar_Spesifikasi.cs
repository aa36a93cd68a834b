/*
 * Second registration step. It fills five spinners (type, year, cattle weight, instalment months,
 * bank) and lets the user choose a payment scheme and a method through two radio groups kept
 * exclusive by hand. On Next it stores the choices as the single QurbanSpec entry and opens
 * Qurban_SK. The chosen scheme and method live in two static strings that the radio handlers
 * overwrite and the Next handler reads.
 */
using Android.App;
using Android.OS;
using Android.Support.V7.App;
using Android.Runtime;
using Android.Widget;
using Android.Views;
using RenreTix.List;
using Android.Content;
using System.Collections.Generic;

namespace RenreTix.Qurban
{
    [Activity(Label = "Qurban_Daftar_Spesifikasi", Theme = "@style/MyTheme.Base", WindowSoftInputMode = Android.Views.SoftInput.AdjustPan)]
    public class Qurban_Daftar_Spesifikasi : Activity
    {
        /// <summary>
        /// Payment method text set by the second radio group. It is static, so it is shared across
        /// instances, and it is reset to "Tunai" in every OnCreate.
        /// </summary>
        public static string Pembayaran;
        /// <summary>
        /// Payment scheme text set by the first radio group, with the same static lifetime and
        /// reset as Pembayaran.
        /// </summary>
        public static string CaraBayar;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.Qurban_Daftar_Spesifikasi);

            ImageButton imgback = FindViewById<ImageButton>(Resource.Id.btn_back);

            Spinner SpinJenis = FindViewById<Spinner>(Resource.Id.spin_jenis_qurban);
            Spinner SpinTahun = FindViewById<Spinner>(Resource.Id.spin_tahun);
            Spinner SpinSapi = FindViewById<Spinner>(Resource.Id.spin_sapi);
            Spinner SpinTahap = FindViewById<Spinner>(Resource.Id.spin_tahap);
            Spinner SpinBank = FindViewById<Spinner>(Resource.Id.spin_bank);

            RadioButton rbTunai = FindViewById<RadioButton>(Resource.Id.rb_tunai);
            RadioButton rcRencana = FindViewById<RadioButton>(Resource.Id.rb_rencana);
            RadioButton rbTahap = FindViewById<RadioButton>(Resource.Id.rb_tahap);
            RadioButton rbByrTunai = FindViewById<RadioButton>(Resource.Id.rb_bayar_tunai);
            RadioButton rbByrTrf = FindViewById<RadioButton>(Resource.Id.rb_bayar_transfer);
            RadioButton rbByrAuto = FindViewById<RadioButton>(Resource.Id.rb_bayar_autodebet);

            EditText txtAlamat = FindViewById<EditText>(Resource.Id.txt_alamat);

            Button btnNext = FindViewById<Button>(Resource.Id.btn_next);
            Button btnBack = FindViewById<Button>(Resource.Id.btn_daftar_ahli_waris);

            Utils.ChangeColorStatusBar(this);

            List<string> ListJenisSpin = new List<string>();
            ListJenisSpin.Add("Perorangan");
            ListJenisSpin.Add("Kolektif");
            ListJenisSpin.Add("Institusi / Lembaga");

            List<string> ListTahunSpin = new List<string>();

            List<string> ListSapi = new List<string>();
            ListSapi.Add("290KG - 305KG Rp 16.800.00");

            List<string> ListTahap = new List<string>();

            List<string> ListBank = new List<string>();
            ListBank.Add("BSM");

            // Year labels count up by one per calendar year from 1440 in 2019: in 2021, 1440 +
            // (2021 - 2019) = 1442. The 2019 branch gives the same value as the general formula.
            int TahunSkrg = 0;
            if (System.DateTime.Now.Year == 2019)
            {
                TahunSkrg = 1440;
            }
            else
            {
                int TahunNow = System.DateTime.Now.Year - 2019;
                TahunSkrg = 1440 + TahunNow;
            }

            ListTahunSpin.Clear();
            // Eight consecutive labels starting at the current one, e.g. 1442H through 1449H.
            for (int i = 0; i < 8; i++)
            {
                ListTahunSpin.Add(TahunSkrg.ToString() + "H");
                TahunSkrg++;
            }

            // Instalment choices from 3 to 24 months, 22 entries.
            for(int i = 3; i < 25; i++)
            {
                ListTahap.Add(i.ToString() + " Bulan");
            }

            // Each spinner gets a non-empty list, so SelectedItem starts at the first entry.
            ArrayAdapter LJenis = new ArrayAdapter(this, Resource.Drawable.spinneritemlistqurban, ListJenisSpin);
            LJenis.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            SpinJenis.Adapter = LJenis;

            ArrayAdapter LTahun = new ArrayAdapter(this, Resource.Drawable.spinneritemlistqurban, ListTahunSpin);
            LTahun.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            SpinTahun.Adapter = LTahun;

            ArrayAdapter LSapi = new ArrayAdapter(this, Resource.Drawable.spinneritemlistqurban, ListSapi);
            LSapi.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            SpinSapi.Adapter = LSapi;

            ArrayAdapter LTAhap = new ArrayAdapter(this, Resource.Drawable.spinneritemlistqurban, ListTahap);
            LTAhap.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            SpinTahap.Adapter = LTAhap;

            ArrayAdapter LBank = new ArrayAdapter(this, Resource.Drawable.spinneritemlistqurban, ListBank);
            LBank.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            SpinBank.Adapter = LBank;

            // Reset on every creation so values from an earlier visit do not carry over before any
            // radio button is clicked.
            Pembayaran = "Tunai";
            CaraBayar = "Tunai";

            imgback.Click += delegate
            {
                OnBackPressed();
            };

            // Every handler sets all three buttons of its group, so only the clicked one stays
            // checked within that group.
            rbTunai.Click += delegate
            {
                rbTunai.Checked = true;
                rcRencana.Checked = false;
                rbTahap.Checked = false;

                CaraBayar = "Tunai";
            };

            rcRencana.Click += delegate
            {
                rbTunai.Checked = false;
                rcRencana.Checked = true;
                rbTahap.Checked = false;

                CaraBayar = "Tabungan Berencana";
            };

            rbTahap.Click += delegate
            {
                rbTunai.Checked = false;
                rcRencana.Checked = false;
                rbTahap.Checked = true;

                // SpinTahap.SelectedItem is read when the radio button is clicked, and read again
                // when Next is pressed so later spinner changes are kept.
                CaraBayar = "Tunai Bertahap " + SpinTahap.SelectedItem;
                
            };

            rbByrTunai.Click += delegate
            {
                rbByrTunai.Checked = true;
                rbByrTrf.Checked = false;
                rbByrAuto.Checked = false;

                Pembayaran = "Tunai";
            };

            rbByrTrf.Click += delegate
            {
                rbByrTunai.Checked = false;
                rbByrTrf.Checked = true;
                rbByrAuto.Checked = false;

                Pembayaran = "Transfer";
            };

            rbByrAuto.Click += delegate
            {
                rbByrTunai.Checked = false;
                rbByrTrf.Checked = false;
                rbByrAuto.Checked = true;

                // The bank name is taken from SpinBank as it is selected at the moment of this
                // click.
                Pembayaran = "AutoDebet Bank " + SpinBank.SelectedItem;
            };

            // Only the delivery address is checked here. The scheme text is rebuilt from SpinTahap
            // when the instalment option is checked, and Pembayaran is used as last set by its
            // radio handler.
            btnNext.Click += delegate
            {
                if (string.IsNullOrEmpty(txtAlamat.Text) || string.IsNullOrWhiteSpace(txtAlamat.Text))
                {
                    Utils.PopUpReplay("Alamat Pengiriman Harus Di Isi", this);
                    return;
                }

                if (rbTahap.Checked)
                {
                    CaraBayar = "Tunai Bertahap " + SpinTahap.SelectedItem;
                }

                // Cleared first so the list holds exactly one specification, even after repeated
                // submissions.
                ListDataQurbanSpec.Items.Clear();

                ListDataQurbanSpec.Items.Add(new QurbanSpec()
                {
                    JenisQurban = SpinJenis.SelectedItem.ToString(),
                    TahunPelaksanaan = SpinTahun.SelectedItem.ToString(),
                    BobotSapi = SpinSapi.SelectedItem.ToString(),
                    CaraBayar = CaraBayar,
                    MetodePembayaran = Pembayaran,
                    AlamatPengiriman = txtAlamat.Text
                });

                Intent i = new Intent(this, typeof(Qurban_SK));
                StartActivity(i);
            };

            // This second back button behaves like the header arrow.
            btnBack.Click += delegate
            {
                OnBackPressed();
            };


        }
    }
}
