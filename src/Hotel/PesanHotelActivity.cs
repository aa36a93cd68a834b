/*
 * Collects the guest details for a chosen room and starts a pending order. OnCreate shows the
 * hotel, the room, the stay summary and the promo text from the first items of the shared static
 * lists, and fills a title spinner with three fixed options. BtnOrder_Click first compares the
 * agent balance with price per night times rooms times nights, then validates the form fields in a
 * fixed order. Once every check passes, it stores the guest data in public static fields, builds a
 * six-entry list and calls HelperTiket.AddOrderTiket on a background task with the UrlBisnis value
 * received through the intent.
 */
using System;
using Android.App;
using Android.OS;
using Android.Telecom;
using Android.Widget;
using RenreTix.Helper;

using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace RenreTix.Hotel
{
    [Activity(Label = "PesanHotelActivity", Theme = "@style/MyTheme.Base", WindowSoftInputMode = Android.Views.SoftInput.StateHidden)]
    public class PesanHotelActivity : Activity
    {
        private TextView txtNama, txtArea, txtTglCheckIn, txtTglCheckOut, txtTotal, txtKamarDipesan, txtJumlahKamar, txtJumlahMalam, txtJumlahTamu,txtPromo,txtSarapan;
        private Spinner spinner;
        private RatingBar RatingHotel;
        private EditText txtNamaDepan, txtNamaBelakang, txtNoTelepon, txtMail;
        /// <summary>
        /// UrlBisnis arrives as the "UrlBisnis" intent extra and is passed unchanged to
        /// AddOrderTiket.
        /// </summary>
        private static string Token, RefFM,UrlBisnis;
        private ImageButton btnOrder, btnBatal;
        private ProgressDialog ProgressDialog;
        private ImageView ImgBack;
        private LinearLayout LinearSyarat;
        /// <summary>
        /// Public and static, so other code can read the guest data entered most recently; they are
        /// set only after validation succeeds.
        /// </summary>
        public static string NamaLengkap, NoTelp, Email,NamaDepan,NamaBelakang,Title;



        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.PesanHotelLayout);

            spinner = FindViewById<Spinner>(Resource.Id.spinnerTitle);
            txtNama = FindViewById<TextView>(Resource.Id.txtNama);
            RatingHotel = FindViewById<RatingBar>(Resource.Id.RatingHotel);
            txtArea = FindViewById<TextView>(Resource.Id.txtAlamat);
            txtTglCheckIn = FindViewById<TextView>(Resource.Id.txtTglCheckIn);
            txtTglCheckOut = FindViewById<TextView>(Resource.Id.txtTglCheckOut);
            txtTotal = FindViewById<TextView>(Resource.Id.txtTotal);
            txtKamarDipesan = FindViewById<TextView>(Resource.Id.txtKamarDipesan);
            txtJumlahKamar = FindViewById<TextView>(Resource.Id.txtJumlahKamar);
            txtJumlahMalam = FindViewById<TextView>(Resource.Id.txtJumlahMalam);
            txtJumlahTamu = FindViewById<TextView>(Resource.Id.txtJumlahTamu);
            txtNamaDepan = FindViewById<EditText>(Resource.Id.txtNamaDepan);
            txtNamaBelakang = FindViewById<EditText>(Resource.Id.txtNamaBelakang);
            txtNoTelepon = FindViewById<EditText>(Resource.Id.txtNoTelepon);
            txtMail = FindViewById<EditText>(Resource.Id.txtMail);
            btnOrder = FindViewById<ImageButton>(Resource.Id.BtnOrder);
            btnBatal = FindViewById<ImageButton>(Resource.Id.BtnBatal);
            ImgBack = FindViewById<ImageView>(Resource.Id.ImgBack);
            LinearSyarat = FindViewById<LinearLayout>(Resource.Id.LinearSyarat);
            txtPromo = FindViewById<TextView>(Resource.Id.txtPromo);
            txtSarapan = FindViewById<TextView>(Resource.Id.txtSarapan);

            Token = List.ListDataCoreHotel.Items[0].Token;
            RefFM = List.ListDataCoreHotel.Items[0].RefFM;

            UrlBisnis = Intent.GetStringExtra("UrlBisnis");

            Utils.ChangeColorStatusBar(this);

            string[] a = Utils.DateFormat(List.ListDataGetListHotel.Items[0].CheckIn, 0).Split(' ');
            string[] b = Utils.DateFormat(List.ListDataGetListHotel.Items[0].CheckOut, 0).Split(' ');

            // HTML tags are removed and the text is split on CRLF; the first line goes into
            // txtPromo and the remaining lines become separate views below it.
            var tags = new Regex("<[^>]*>");
            var res = tags.Replace(List.ListDataOrderHotel.Items[0].Promo, "");           
            var text = res.Split(new[] { "\r\n" }, StringSplitOptions.None);

            // An empty first line shows "-"; later lines are still added by the loop that follows.
            if (text[0] == "")
            {
                txtPromo.Text = "-";
            }
            else
            {
                txtPromo.Text = text[0];
            }

            if (text.Length>1)
            {
                for (int i = 1; i < text.Length; i++)
                {
                    TextView TextsPromo = new TextView(this);
                    TextsPromo.Text = text[i];
                    TextsPromo.TextSize = 10;
                    TextsPromo.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
                    TextsPromo.SetTextColor(Android.Graphics.Color.ParseColor("#4E9BFF"));
                    LinearSyarat.AddView(TextsPromo);
                }
            }           

            //Info Hotel
            txtNama.Text = List.ListDataOrderHotel.Items[0].NamaHotel;
            // Convert.ToInt32 requires a whole-number string here, so a value such as "3.5" throws
            // a FormatException.
            RatingHotel.Rating = Convert.ToInt32(List.ListDataDekripsiHotel.Items[0].Bintang);
            txtArea.Text = List.ListDataDekripsiHotel.Items[0].Alamat;
            txtTglCheckIn.Text = Utils.DateFormat(List.ListDataGetListHotel.Items[0].CheckIn, 0);
            txtTglCheckOut.Text = Utils.DateFormat(List.ListDataGetListHotel.Items[0].CheckOut, 0);
            
            //Info Hotel
            txtKamarDipesan.Text = List.ListDataOrderHotel.Items[0].NamaKamar;
            txtJumlahKamar.Text = List.ListDataGetListHotel.Items[0].JmlKamar;
            txtJumlahMalam.Text = List.ListDataOrderHotel.Items[0].LamaMenginap;
            txtJumlahTamu.Text = List.ListDataOrderHotel.Items[0].JumlahOrang;
            // Only "0" means breakfast is not included; any other value, including an empty
            // string, shows the included text.
            if (List.ListDataOrderHotel.Items[0].Sarapan =="0")
            {
                txtSarapan.Text = "Tidak Termasuk Sarapan";
            }
            else
            {
                txtSarapan.Text = "Termasuk Sarapan";              
            }

            //adapter spinner
            string[] Title = new string[] { "Tuan", "Nyonya", "Nona" };
            var adapterTitle = new ArrayAdapter(this,Resource.Layout.SpinnerItem, Title);
            adapterTitle.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinner.Adapter = adapterTitle;
            //adapter spinner

            btnOrder.Click += BtnOrder_Click;
            ImgBack.Click += ImgBack_Click;
            btnBatal.Click += BtnBatal_Click;
        }

        private void BtnBatal_Click(object sender, EventArgs e)
        {
            base.OnBackPressed();
        }

        private void ImgBack_Click(object sender, EventArgs e)
        {
            base.OnBackPressed();
        }

        private void BtnOrder_Click(object sender, EventArgs e)
        {

            //Check Saldo
            int SaldoAgent = Convert.ToInt32(List.ListAgent.Items[0].Saldo);
            // The total is computed in whole numbers from three strings: a price of 500000 per
            // night for 2 rooms and 3 nights gives 3000000.
            int TotalBayar = Convert.ToInt32(List.ListDataOrderHotel.Items[0].PricePerNight) * Convert.ToInt32(List.ListDataGetListHotel.Items[0].JmlKamar)* Convert.ToInt32(List.ListDataOrderHotel.Items[0].LamaMenginap);

            // With a balance of 2500000 against that 3000000, the popup is shown and its action
            // returns the user to the main screen.
            if (SaldoAgent < TotalBayar)
            {
                Utils.PopUpReplay("Saldo Tidak Mencukupi", this, () => Utils.BackToMain(this, true));
            }
            else
            {
                // Only first name, last name and phone are checked for emptiness here; an empty
                // email is caught later by the pattern check.
                if (string.IsNullOrEmpty(txtNamaDepan.Text) || string.IsNullOrEmpty(txtNamaBelakang.Text) || string.IsNullOrEmpty(txtNoTelepon.Text))
                {
                    Utils.PopUpReplay("Data pemesan belum lengkap", this);

                }
                else if (Utils.isAlfabet(txtNamaDepan.Text) == false)
                {
                    Utils.PopUpReplay("Nama depan hanya boleh huruf", this);
                }
                else if (Utils.isAlfabet(txtNamaBelakang.Text) == false)
                {
                    Utils.PopUpReplay("Nama belakang hanya boleh huruf", this);
                }
                else if (!isEmailValid(txtMail.Text))
                {
                    Utils.PopUpReplay("Masukan alamat email yang valid !", this);
                }
                else
                {
                    ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, false);
                    // The full name is the selected title, first name and last name joined by
                    // single spaces, for example "Tuan Budi Santoso".
                    NamaLengkap = spinner.SelectedItem.ToString() + " " + txtNamaDepan.Text + " " + txtNamaBelakang.Text;
                    NoTelp = txtNoTelepon.Text;
                    Email = txtMail.Text;
                    NamaDepan = txtNamaDepan.Text;
                    NamaBelakang = txtNamaBelakang.Text;
                    Title = spinner.SelectedItem.ToString();
                    
                    // The order of entries matches the positions KonfirmasiOrderActivity reads
                    // from its "ID" extra: full name, phone, email, first name, last name, title.
                    IList<string> Id = new List<string>() { NamaLengkap, NoTelp,Email, NamaDepan, NamaBelakang, Title };
                    var ListHotel = List.ListDataOrderHotel.Items[0];
                    // The fixed "1" is passed to the helper alongside the order data, the same
                    // value used by the confirmation and delete calls.
                    Task.Run(() => { HelperTiket.AddOrderTiket(ProgressDialog, this, Token, RefFM, UrlBisnis, "1", Id); });                 
                }
            }            
        }

        /// <summary>
        /// Uses Android's built-in email address pattern; the whole string must match, so leading
        /// or trailing spaces make it fail.
        /// </summary>
        public bool isEmailValid(string email)
        {
            return Android.Util.Patterns.EmailAddress.Matcher(email).Matches();
        }
    }
}
