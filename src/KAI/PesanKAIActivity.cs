/*
 * Shows the booking summary for a train trip, collects the booker's name, phone and email, and
 * starts the booking. OnCreate fills the header and form from the first entries of the shared
 * static lists ListDataKeretaFIX, ListDataBookKAI and ListDataPemesanKAI, binds the passenger list
 * to ListDataPenumpangKAI, and counts adults and babies. Tapping a passenger opens
 * DetailPenumpangActivity for that index, and OnResume redraws the list so changes to the shared
 * list appear. The confirm button checks balance, booker fields and passenger names in that order,
 * then hands the token and counts to HelperKAI.Booking on a background thread.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using RenreTix.Adapter;
using RenreTix.Helper;
using RenreTix.List;

namespace RenreTix.KAI
{
    [Activity(Label = "PesanKAIActivity", Theme = "@style/MyTheme.Base", WindowSoftInputMode = SoftInput.StateHidden, ScreenOrientation = ScreenOrientation.Portrait)]
    public class PesanKAIActivity : Activity
    {

        private TextView txtHeadStasiunAwal;
        private TextView txtHeadStasiunAkhir;
        private TextView txtTglHead;
        private TextView txtJmlPenumpang;
        private TextView txtHeadStasiunAwalForm;
        private TextView txtHeadStasiunAkhirForm;
        private TextView txtTanggalPesanKAI;
        private TextView txtNamaKereta;
        private TextView txtHargaPesanKAI;
        private TextView txtKelasKereta;
        private EditText txtNamaPemesanKAI;
        private EditText txtNoTelpPemesanKAI;
        private EditText txtEmailPemesanKAI;
        private ImageView ImgBack;
        private ListView LvPesanKAI;
        private ProgressDialog ProgressDialog;
        private CustomListPesanKAIAdapter adapter;

        /// <summary>
        /// Set in OnCreate and read by BtnKonfirmKAI_Click. They are static, so every instance of
        /// this activity shares them. The counts are kept as decimal strings because
        /// HelperKAI.Booking receives them in that form.
        /// </summary>
        private static String m_key, m_adultCount, m_babyCount;
        private Button BtnKonfirmKAI;
        /// <summary>
        /// Another screen can set this to 1. OnResume then shows the saved toast once and resets
        /// the flag to 0.
        /// </summary>
        public static int snack;
        private RelativeLayout RlDetailPesanan;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.PesanKAI);
            ImgBack = FindViewById<ImageView>(Resource.Id.ImgBack1);
            RlDetailPesanan = FindViewById<RelativeLayout>(Resource.Id.relativeLayout60);
            txtHeadStasiunAwal = FindViewById<TextView>(Resource.Id.textView72);
            txtHeadStasiunAkhir = FindViewById<TextView>(Resource.Id.textView73);
            txtTglHead = FindViewById<TextView>(Resource.Id.textView74);
            txtJmlPenumpang = FindViewById<TextView>(Resource.Id.textView75);
            txtNamaPemesanKAI = FindViewById<EditText>(Resource.Id.txtNamaPemesanKAI);
            txtNoTelpPemesanKAI = FindViewById<EditText>(Resource.Id.textNotelpPemesanKAI);
            txtHeadStasiunAwalForm = FindViewById<TextView>(Resource.Id.textView77);
            txtHeadStasiunAkhirForm = FindViewById<TextView>(Resource.Id.textView78);
            txtTanggalPesanKAI = FindViewById<TextView>(Resource.Id.textView79);
            txtNamaKereta = FindViewById<TextView>(Resource.Id.textView80);
            txtHargaPesanKAI = FindViewById<TextView>(Resource.Id.textView82);
            txtKelasKereta = FindViewById<TextView>(Resource.Id.textView81);
            txtEmailPemesanKAI = FindViewById<EditText>(Resource.Id.textEmailPemesanKAI);
            LvPesanKAI = FindViewById<ListView>(Resource.Id.lvpesankai);
            BtnKonfirmKAI = FindViewById<Button>(Resource.Id.btnkonfirmkai);

            Utils.ChangeColorStatusBar(this);

            adapter = new CustomListPesanKAIAdapter(RenreTix.List.ListDataPenumpangKAI.Items);
            LvPesanKAI.Adapter = adapter;

            // Token comes from the starting intent. When it is absent, the activity calls
            // Utils.BackToMain.
            m_key = Intent.GetStringExtra("Token") ?? null;
            if (m_key == null)
                Utils.BackToMain(this, true);

            // Splitting on both parentheses leaves the text before the first '(' in element 0. For
            // example, "Kota (KT)" gives "Kota " for the form views, while the header views show
            // the full name.
            var splitstasiunawal1 = RenreTix.List.ListDataKeretaFIX.Items[0].NamaStation.Split(new char[] { '(', ')' });
            var splitstasiunakhir1 = RenreTix.List.ListDataKeretaFIX.Items[1].NamaStation.Split(new char[] { '(', ')' });

            // Entry 0 of ListDataKeretaFIX fills the Awal views and entry 1 fills the Akhir views,
            // so that list must hold at least two entries.
            txtHeadStasiunAwal.Text = RenreTix.List.ListDataKeretaFIX.Items[0].NamaStation;
            txtHeadStasiunAkhir.Text = RenreTix.List.ListDataKeretaFIX.Items[1].NamaStation;
            txtTglHead.Text = RenreTix.List.ListDataBookKAI.Items[0].HariBook + ", " + RenreTix.List.ListDataBookKAI.Items[0].TanggalBook;
            txtJmlPenumpang.Text = RenreTix.List.ListDataBookKAI.Items[0].JumlahPenumpang;
            txtHeadStasiunAwalForm.Text = splitstasiunawal1[0];
            txtHeadStasiunAkhirForm.Text = splitstasiunakhir1[0];
            txtTanggalPesanKAI.Text = RenreTix.List.ListDataBookKAI.Items[0].HariBook + ", " + RenreTix.List.ListDataBookKAI.Items[0].TanggalBook + ", " + RenreTix.List.ListDataPemesanKAI.Items[0].JamBerangkat;
            txtNamaKereta.Text = RenreTix.List.ListDataPemesanKAI.Items[0].NamaKereta + " (" + RenreTix.List.ListDataPemesanKAI.Items[0].NoKereta + ")";
            txtKelasKereta.Text = " - " + RenreTix.List.ListDataPemesanKAI.Items[0].Kelas + " (" + RenreTix.List.ListDataPemesanKAI.Items[0].SubKelas + ")";
            // TotalHarga is stored as text. It is parsed to int before Utils.ToRupiah formats it,
            // so a non-numeric value throws here.
            txtHargaPesanKAI.Text = Utils.ToRupiah(Convert.ToInt32(RenreTix.List.ListDataBookKAI.Items[0].TotalHarga));


            // Prefills the name and phone from the stored booker data. Email is always left for
            // the user to type.
            if (!RenreTix.List.ListDataPemesanKAI.Items[0].Equals(""))
            {
                txtNamaPemesanKAI.Text = RenreTix.List.ListDataPemesanKAI.Items[0].NamaPenumpang;
                txtNoTelpPemesanKAI.Text = RenreTix.List.ListDataPemesanKAI.Items[0].NoTelp;
            }

            // Each row is built and measured with an unspecified size, so the list height can be
            // set to show every row at once.
            int totalHeight = 0;
            for (int i = 0; i < adapter.Count; i++)
            {
                View v = adapter.GetView(i, null, LvPesanKAI);
                v.Measure(0, 0);
                totalHeight += v.MeasuredHeight;
            }
            //Find Total Infant and Adult
            int jmlPenumpang = RenreTix.List.ListDataPenumpangKAI.Items.Count;
            // Every passenger whose type is not exactly "Dewasa" is counted as a baby. For
            // example, types Dewasa, Dewasa, Bayi give m_adultCount "2" and m_babyCount "1".
            m_babyCount = "0";
            m_adultCount = "0";
            for (int i = 0; i < jmlPenumpang; i++)
            {
                if (RenreTix.List.ListDataPenumpangKAI.Items[i].JenisPenumpang.Equals("Dewasa"))
                {
                    m_adultCount = "" + (Convert.ToInt32(m_adultCount) + 1);
                }
                else
                {
                    m_babyCount = "" + (Convert.ToInt32(m_babyCount) + 1);
                }
            }
            // The height is the sum of the rows, plus one divider between each pair of rows, plus
            // 10 pixels. For example, three rows of 120 px with a 2 px divider give 360 + 4 + 10 =
            // 374.
            LvPesanKAI.LayoutParameters.Height = totalHeight + (LvPesanKAI.DividerHeight * (adapter.Count - 1)) + 10;
            LvPesanKAI.ItemClick += LvPesanKAI_ItemClick;
            RlDetailPesanan.Click += RlDetailPesanan_Click;
            ImgBack.Click += ImgBack_Click;
            BtnKonfirmKAI.Click += BtnKonfirmKAI_Click;
        }

        /// <summary>
        /// Returns true only when the whole string matches Android's built-in email address
        /// pattern.
        /// </summary>
        public bool isEmailValid(string email)
        {
            return Android.Util.Patterns.EmailAddress.Matcher(email).Matches();
        }

        protected override void OnResume()
        {
            // Rebuilds the rows from ListDataPenumpangKAI, so changes made while another screen
            // was on top appear on return.
            adapter.NotifyDataSetChanged();
            base.OnResume();
            if (snack == 1)
            {
                Toast.MakeText(this, "Data berhasi disimpan", ToastLength.Short).Show();
                snack = 0;
            }
        }

        /// <summary>
        /// Opens the passenger detail screen for the tapped row. The position travels as a string
        /// extra, and "Jenis" is added only for passengers of type "Bayi".
        /// </summary>
        private void LvPesanKAI_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Intent intent = new Intent(Android.App.Application.Context, typeof(DetailPenumpangActivity));

            if (RenreTix.List.ListDataPenumpangKAI.Items[e.Position].JenisPenumpang.Equals("Bayi"))
            {
                intent.PutExtra("Jenis", "Bayi");
            }

            intent.PutExtra("Position", e.Position.ToString());
            StartActivity(intent);
        }

        /// <summary>
        /// The checks run in a fixed order and stop at the first failure: balance against total
        /// price, then the three booker fields, then the email format, then each passenger's name.
        /// Only when all of them pass are the booker fields written into ListDataPemesanKAI entry 0
        /// and the booking started.
        /// </summary>
        private void BtnKonfirmKAI_Click(object sender, EventArgs e)
        {
            int saldo = Convert.ToInt32(RenreTix.List.ListAgent.Items[0].Saldo);
            int hrg = Convert.ToInt32(RenreTix.List.ListDataBookKAI.Items[0].TotalHarga);
            // An equal balance and price pass; for example, saldo 500000 with hrg 500000 proceeds.
            // Only this popup gets the back callback, which returns to the main screen.
            if (saldo < hrg)
            {
                Utils.PopUpReplay("Saldo Tidak Mencukupi", this, back);
            }
            else
            {
                if (string.IsNullOrEmpty(txtNamaPemesanKAI.Text) ||
                    string.IsNullOrEmpty(txtNoTelpPemesanKAI.Text) ||
                    string.IsNullOrEmpty(txtEmailPemesanKAI.Text))
                {
                    Utils.PopUpReplay("Data pemesan belum lengkap", this);
                }
                else if (!isEmailValid(txtEmailPemesanKAI.Text))
                {
                    Utils.PopUpReplay("Masukan alamat email yang valid !", this);
                }
                else
                {
                    // The first passenger with an empty name stops the whole confirm before any
                    // state is written.
                    for (int i = 0; i < RenreTix.List.ListDataPenumpangKAI.Items.Count; i++)
                    {
                        if (string.IsNullOrEmpty(RenreTix.List.ListDataPenumpangKAI.Items[i].NamaPenumpang))
                        {
                            Utils.PopUpReplay("Data penumpang belum lengkap", this);
                            return;
                        }
                    }

                    RenreTix.List.ListDataPemesanKAI.Items[0].NamaPenumpang = txtNamaPemesanKAI.Text;
                    RenreTix.List.ListDataPemesanKAI.Items[0].NoTelp = txtNoTelpPemesanKAI.Text;
                    RenreTix.List.ListDataPemesanKAI.Items[0].Email = txtEmailPemesanKAI.Text;
                    // The dialog is created on the UI thread and passed to HelperKAI.Booking.
                    // Booking runs on a thread-pool thread, so the click handler returns at once.
                    ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, false);

                    Task.Run(() =>
                    {
                        HelperKAI.Booking(ProgressDialog, this, m_babyCount, m_adultCount, m_key);
                    });
                }
            }
        }

        

        private void RlDetailPesanan_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Android.App.Application.Context, typeof(DetailPerjalananActivity));
            StartActivity(intent);
        }
        /// <summary>
        /// Callback for the insufficient-balance popup.
        /// </summary>
        private void back()
        {
            Utils.BackToMain(this, true);
        }
        /// <summary>
        /// Hands off to the system back behaviour.
        /// </summary>
        private void ImgBack_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }
    }
}
