/*
 * Shows the summary of a train ticket booking and lets the user choose seats or pay for it.
 * OnCreate reads a token and passenger counts from the intent and counts adults and infants in the
 * shared passenger list. It then fills the fields from the first entries of several static lists,
 * which must already hold data when this screen opens. Seat selection and payment each show a
 * progress dialog, then run a helper call on a background task, passing along the dialog and this
 * activity. Going back asks for confirmation first, then reopens HomeKAI with ClearTop.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using RenreTix.Adapter;
using RenreTix.Helper;
using static RenreTix.Adapter.CustomListTiketKAIAdapter;
using RenreTix.List;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Views;
using Android.Content.PM;

namespace RenreTix.KAI
{
    /// <summary>
    /// Locked to portrait orientation, so rotation does not recreate the activity and rerun
    /// OnCreate's counting.
    /// </summary>
    [Android.App.Activity(Label = "BookingTiketKAIActivity", Theme = "@style/MyTheme.Base", ScreenOrientation = ScreenOrientation.Portrait)]
    public class DetailPesananActivity : Android.App.Activity
    {
        CustomListTiketKAIAdapter adapter;
        ListView LvTiket;
        EditText txtNamaPemesanKAI, txtNoPemesanKAI, txtTglPesanTiketKAI, txtTglExpTiketKAI,
            txtNamaKeretaKAI, txtKelasKeretaKAI, txtJamBerangkatKAI, txtJamTibaKAI, txtEmailPesanTiketKAI;

        TextView txtStasiunAwalKAI, txtStasiunTujuanKAI, txtKodeBookTiketKAI, JmlPenumpangKAI, HargaKAI, DiscountKAI,
            AdmKAI, TotalBayarKAI, txtHargaTiketBayi, TvHargaTiketBayi, txtHargaTiketDewasa, lblHargaTiketBayi, lblHargaTiketDewasa;
        Button BtnIssuedTicked, BtnPilihKursi;
        ProgressDialog ProgressDialog;
        LinearLayout LinearTiketBayi;
        string Token, Bayi, Adult;
        /// <summary>
        /// Derived in OnCreate from ListDataPenumpangKAI, not from the Bayi and Adult intent
        /// strings. They feed the passenger labels and the seat map request.
        /// </summary>
        int dewasa = 0, bayi = 0;
        protected override void OnCreate(Bundle savedInstanceState)
        {

            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.DetailPesananKAI);
            LvTiket = FindViewById<ListView>(Resource.Id.LvTiket);
            txtStasiunAwalKAI = FindViewById<TextView>(Resource.Id.txtStasiunAwalKAI);
            txtStasiunTujuanKAI = FindViewById<TextView>(Resource.Id.txtStasiunTujuanKAI);
            txtKodeBookTiketKAI = FindViewById<TextView>(Resource.Id.txtKodeBookTiketKAI);
            txtNamaPemesanKAI = FindViewById<EditText>(Resource.Id.txtNamaPemesanKAI);
            txtNoPemesanKAI = FindViewById<EditText>(Resource.Id.txtNoPemesanKAI);
            txtTglPesanTiketKAI = FindViewById<EditText>(Resource.Id.txtTglPesanTiketKAI);
            txtTglExpTiketKAI = FindViewById<EditText>(Resource.Id.txtTglExpTiketKAI);
            txtKelasKeretaKAI = FindViewById<EditText>(Resource.Id.txtKelasKeretaKAI);
            txtJamBerangkatKAI = FindViewById<EditText>(Resource.Id.txtJamBerangkatKAI);
            txtJamTibaKAI = FindViewById<EditText>(Resource.Id.txtJamTibaKAI);
            txtNamaKeretaKAI = FindViewById<EditText>(Resource.Id.txtNamaKeretaKAI);
            txtEmailPesanTiketKAI = FindViewById<EditText>(Resource.Id.txtEmailPesanTiketKAI);
            txtHargaTiketDewasa = FindViewById<TextView>(Resource.Id.txtHargaTiketDewasa);
            JmlPenumpangKAI = FindViewById<TextView>(Resource.Id.JmlPenumpangKAI);
            HargaKAI = FindViewById<TextView>(Resource.Id.HargaKAI);
            DiscountKAI = FindViewById<TextView>(Resource.Id.DiscountKAI);
            AdmKAI = FindViewById<TextView>(Resource.Id.AdmKAI);
            TotalBayarKAI = FindViewById<TextView>(Resource.Id.TotalBayarKAI);
            txtHargaTiketBayi = FindViewById<TextView>(Resource.Id.txtHargaTiketBayi);
            TvHargaTiketBayi = FindViewById<TextView>(Resource.Id.TvHargaTiketBayi);
            lblHargaTiketBayi = FindViewById<TextView>(Resource.Id.lblHargaTiketBayi);
            lblHargaTiketDewasa = FindViewById<TextView>(Resource.Id.lblHargaTiketDewasa);
            LinearTiketBayi = FindViewById<LinearLayout>(Resource.Id.LinearTiketBayi);
            BtnIssuedTicked = FindViewById<Button>(Resource.Id.BtnIssuedTicked);
            BtnPilihKursi = FindViewById<Button>(Resource.Id.BtnPilihKursi);
            Utils.ChangeColorStatusBar(this);

            Token = Intent.GetStringExtra("Token") ?? null;
            Bayi = Intent.GetStringExtra("JmlBayi") ?? null;
            Adult = Intent.GetStringExtra("JmlAdult") ?? null;
            // All three extras are required. If any of them is missing, the user is sent back to
            // the main screen.
            if (Token == null || Bayi == null || Adult == null)
            {
                Utils.BackToMain(this, true);
            }
            // A passenger whose JenisPenumpang equals "Dewasa" exactly counts as an adult, and any
            // other value counts as an infant. For example, types Dewasa, Dewasa and Bayi give
            // dewasa 2 and bayi 1.
            for (int i = 0; i < ListDataPenumpangKAI.Items.Count; i++)
            {
                if (ListDataPenumpangKAI.Items[i].JenisPenumpang.Equals("Dewasa"))
                {
                    dewasa = dewasa + 1;
                }
                else
                {
                    bayi = bayi + 1;
                }

            }
            // With no infants, the infant price rows and their container are hidden and only the
            // adult count is shown. Otherwise the label reads, for example, "Dewasa 2, Bayi 1".
            if (bayi == 0)
            {
                JmlPenumpangKAI.Text = "Dewasa " + dewasa;
                txtHargaTiketBayi.Visibility = ViewStates.Gone;
                TvHargaTiketBayi.Visibility = ViewStates.Gone;
                lblHargaTiketBayi.Visibility = ViewStates.Gone;
                LinearTiketBayi.Visibility = ViewStates.Gone;
            }
            else
            {
                JmlPenumpangKAI.Text = "Dewasa " + dewasa + ", Bayi " + bayi;
                // The infant line shows the infant count times a unit price of ToRupiah(0).
                lblHargaTiketBayi.Text = "   " + bayi + " x " + Utils.ToRupiah(Convert.ToInt32(0));
            }
            // Each of these reads index 0, so ListDataPemesanKAI and ListDataBookedTiketKAI need
            // at least one entry or this throws.
            txtNamaPemesanKAI.Text = ListDataPemesanKAI.Items[0].NamaPenumpang;
            txtNoPemesanKAI.Text = ListDataPemesanKAI.Items[0].NoTelp;
            txtNamaKeretaKAI.Text = ListDataPemesanKAI.Items[0].NamaKereta + " (" + ListDataPemesanKAI.Items[0].NoKereta + ")";
            txtKelasKeretaKAI.Text = ListDataPemesanKAI.Items[0].Kelas + " (" + ListDataPemesanKAI.Items[0].SubKelas + ")";
            txtJamBerangkatKAI.Text = ListDataPemesanKAI.Items[0].JamBerangkat;
            txtJamTibaKAI.Text = ListDataPemesanKAI.Items[0].JamTiba;
            // Keeps only the first 16 characters of the booking date. A string shorter than 16
            // characters makes Remove throw.
            txtTglPesanTiketKAI.Text = ListDataBookedTiketKAI.Items[0].TglBooking.Remove(16);
            txtTglExpTiketKAI.Text = ListDataBookedTiketKAI.Items[0].TglExpired;
            txtKodeBookTiketKAI.Text = ListDataBookedTiketKAI.Items[0].KodeBooking;
            txtEmailPesanTiketKAI.Text = ListDataPemesanKAI.Items[0].Email;
            // The adult unit price comes from ListDataBookKAI, while the subtotal, discount, fee
            // and total come from ListDataBookedTiketKAI. Each value must convert to Int32.
            lblHargaTiketDewasa.Text = "   " + dewasa + " x " + Utils.ToRupiah(Convert.ToInt32(ListDataBookKAI.Items[0].HargaTiket));
            HargaKAI.Text = Utils.ToRupiah(Convert.ToInt32(ListDataBookedTiketKAI.Items[0].Harga));
            DiscountKAI.Text = Utils.ToRupiah(Convert.ToInt32(ListDataBookedTiketKAI.Items[0].Discount));
            AdmKAI.Text = Utils.ToRupiah(Convert.ToInt32(ListDataBookedTiketKAI.Items[0].Admin));
            TotalBayarKAI.Text = Utils.ToRupiah(Convert.ToInt32(ListDataBookedTiketKAI.Items[0].TotalBayar));

            // The first and second entries give the origin and destination stations, so
            // ListDataKeretaFIX needs at least two items.
            txtStasiunAwalKAI.Text = ListDataKeretaFIX.Items[0].NamaStation;
            txtStasiunTujuanKAI.Text = ListDataKeretaFIX.Items[1].NamaStation;
            txtHargaTiketDewasa.Text = Utils.ToRupiah(Convert.ToInt32(ListDataBookedTiketKAI.Items[0].Harga));
            adapter = new CustomListTiketKAIAdapter(ListDataPenumpangKAI.Items);
            LvTiket.Adapter = adapter;
            // Sizes the list to the height of all its rows, so every ticket row shows at once. For
            // example, three rows of 120 px with a 2 px divider give 3×120 + 2×2 = 364.
            int totalHeight = 0;
            for (int i = 0; i < adapter.Count; i++)
            {
                View listItem = adapter.GetView(i, null, LvTiket);
                // A measure spec of 0 is UNSPECIFIED, so each row reports its natural height.
                listItem.Measure(0, 0);
                totalHeight += listItem.MeasuredHeight;
            }
            LvTiket.LayoutParameters.Height = totalHeight + (LvTiket.DividerHeight * (adapter.Count - 1));

            BtnIssuedTicked.Click += BtnIssuedTicked_Click;
            BtnPilihKursi.Click += BtnPilihKursi_Click;


        }

        private void BtnBatal_Click(object sender, EventArgs e)
        {
            Utils.PopUpYesNo("Konfirmasi", "Yakin ingin kembali ?", "Ya", "Tidak", this, HandleClickBatal, null, true);
        }

        public override void OnBackPressed()
        {
            // Back press shows the same confirmation, and only the "Ya" choice runs
            // HandleClickBatal.
            Utils.PopUpYesNo("Konfirmasi", "Yakin ingin kembali ?", "Ya", "Tidak", this, HandleClickBatal, null, true);
        }

        private void HandleClickBatal()
        {
            var activity2 = new Intent(Android.App.Application.Context, typeof(HomeKAI));
            // ClearTop makes Android finish the activities above an existing HomeKAI instead of
            // stacking a new copy on top.
            activity2.AddFlags(ActivityFlags.ClearTop);
            StartActivity(activity2);
        }

        private void BtnPilihKursi_Click(object sender, EventArgs e)
        {
            // The dialog is created on the UI thread and handed to GetSeatMap, which runs on the
            // thread pool. The counts go as strings, infants first and then adults.
            ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, false);
            Task.Run(() =>
            {
                HelperKAI.GetSeatMap(ProgressDialog, this, bayi.ToString(), dewasa.ToString(), Token);
            });

            // Runs right after the task is queued, without waiting for the seat map request.
            Utils.SetHideSoftKeyboard(txtNamaPemesanKAI);

        }

        private void BtnIssuedTicked_Click(object sender, EventArgs e)
        {
            // The PIN popup passes the entered PIN to HandleClick.
            Utils.PopUpPIN("Masukan Pin Anda", this, HandleClick);
        }
        protected override void OnResume()
        {
            // Re-reads the shared passenger list that the adapter wraps, so the rows match it when
            // the screen returns. The adapter is created in OnCreate, which runs before OnResume.
            adapter.NotifyDataSetChanged();
            base.OnResume();
        }

        private void HandleClick(string pin)
        {
            // The dialog is assigned to the field before the task starts, so the payment helper
            // gets the dialog that is currently showing.
            ProgressDialog = ProgressDialog.Show(this, "", "Mohon Tunggu...",
                        true, false);
            Task.Run(() =>
            {

                // Pays for the booking using the agent code from the first ListAgent entry, the
                // PIN, and the booking's TrxID and TotalBayar, with "KAI" in the two type
                // arguments.
                HelperTiket.PayTiket(ProgressDialog, this, ListAgent.Items[0].KodeAgent, pin, ListDataBookedTiketKAI.Items[0].TrxID, "KAI", "KAI", ListDataBookedTiketKAI.Items[0].TotalBayar, null);
            });
            Utils.SetHideSoftKeyboard(txtNamaPemesanKAI);
        }
    }
}
