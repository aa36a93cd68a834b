/*
 * Shows the booking summary for one or two chosen flights, collects the contact person's details
 * and places the order. OnCreate reads shared static lists, each of which must already hold at
 * least one entry: the trip type, the chosen schedules and the passenger entries. It draws one or
 * both legs, blanks every passenger's detail fields and sizes the passenger list to show every
 * row. Tapping a passenger opens DetailPenumpangActivity, and OnResume refreshes the list on
 * return. Tapping a leg parses its segment string into ListDataDetailPenerbangan before opening
 * DetailPenerbanganActivity, while the booking button checks balance and input, builds a query
 * string and hands it to HelperTiket.AddOrderTiket on a background task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

using Com.Bumptech.Glide;
using Com.Bumptech.Glide.Request;
using RenreTix.Adapter;
using RenreTix.Helper;
using RenreTix.List;
using Toolbar = Android.Support.V7.Widget.Toolbar;
using static RenreTix.List.ListDataCorePesawat;
using static RenreTix.List.ListDataDetailPenerbangan;
using static RenreTix.List.ListDataDetailPenumpangPesawat;
using static RenreTix.List.ListDataJadwalPenerbanganFIX;
using Android.Support.V7.App;
using Android.Support.V4.View;
using Android.Support.Design.Widget;

namespace RenreTix.Pesawat
{
    /// <summary>
    /// SoftInput.StateHidden keeps the soft keyboard hidden when the screen first gains focus, even
    /// though it contains several EditText fields.
    /// </summary>
    [Activity(Label = "PesanTiketActivity", Theme = "@style/MyTheme.Base", WindowSoftInputMode = SoftInput.StateHidden)]
    public class PesanTiketActivity : Activity
    {
        Spinner spinner;
        /// <summary>
        /// Static flag shared by every instance and settable from any code; OnResume shows a
        /// one-time toast when it equals 1 and then resets it to 0.
        /// </summary>
        public static int snack = 0;
        ImageButton ImgArrow;
        LinearLayout LinearBerangkat, LinearPulang;
        ListView LvPenumpang;
        ImageView IvMaskapai, IvMaskapaiPulang;
        TextView txtKodePenerbangan, txtKotaAsal, txtKotaTujuan, txtJamBerangkat, txtKodePenerbanganPulang, txtKotaAsalPulang, txtKotaTujuanPulang, txtJamBerangkatPulang;
        /// <summary>
        /// Built over ListDataDetailPenumpangPesawat.Items; OnResume calls NotifyDataSetChanged on
        /// it so edits to those entries appear when this screen comes back.
        /// </summary>
        CustomListPesanTiketPesawatAdapter adapterTiket;
        Button btnBooking;
        EditText txtNamaDepanPemesan, txtNamaBelakangPemesan, txtNoTelepon, txtMail;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_pesan_tiket);

            spinner = FindViewById<Spinner>(Resource.Id.spinner);
            LvPenumpang = FindViewById<ListView>(Resource.Id.lv_penumpang);
            btnBooking = FindViewById<Button>(Resource.Id.btn_booking);

            ImgArrow = FindViewById<ImageButton>(Resource.Id.imgBtn_arrow);
            IvMaskapai = FindViewById<ImageView>(Resource.Id.iv_maskapai_detail);
            IvMaskapaiPulang = FindViewById<ImageView>(Resource.Id.iv_maskapai_detail_pulang);
            LinearBerangkat = FindViewById<LinearLayout>(Resource.Id.linear_berangkat);
            LinearPulang = FindViewById<LinearLayout>(Resource.Id.linear_pulang);
            txtKodePenerbangan = FindViewById<TextView>(Resource.Id.txt_kode_penerbangan_detail);
            txtKodePenerbanganPulang = FindViewById<TextView>(Resource.Id.txt_kode_penerbangan_pulang);
            txtKotaAsal = FindViewById<TextView>(Resource.Id.txt_kota_asal);
            txtKotaAsalPulang = FindViewById<TextView>(Resource.Id.txt_kota_asal_pulang);
            txtKotaTujuan = FindViewById<TextView>(Resource.Id.txt_kota_tujuan_detail);
            txtKotaTujuanPulang = FindViewById<TextView>(Resource.Id.txt_kota_tujuan_pulang);
            txtJamBerangkat = FindViewById<TextView>(Resource.Id.txt_jam_kedatangan_detail);
            txtJamBerangkatPulang = FindViewById<TextView>(Resource.Id.txt_jam_kedatangan_pulang);

            txtNamaDepanPemesan = FindViewById<EditText>(Resource.Id.edt_nama_depan);
            txtNamaBelakangPemesan = FindViewById<EditText>(Resource.Id.edt_nama_belakang);
            txtNoTelepon = FindViewById<EditText>(Resource.Id.edt_no_telepon);
            txtMail = FindViewById<EditText>(Resource.Id.edt_email);
            Utils.ChangeColorStatusBar(this);

            // Trip type decides which panels are filled: "0" hides the return panel and uses only
            // schedule Items[0], "1" fills both panels and needs Items[1] too; any other value
            // fills neither and leaves both panels as the layout defines them.
            string Tipe = ListDataCorePesawat.Items[0].TipePerjalanan;
            if (Tipe == "0")
            {
                LinearPulang.Visibility = ViewStates.Gone;
                using (ImageView ImageViewMaskapai = IvMaskapai)
                {
                    ImageViewMaskapai.SetScaleType(ImageView.ScaleType.FitCenter);
                    // Html.FromHtml parses the Gambar text as HTML, and concatenating with ""
                    // turns the resulting spanned text into a plain string; Glide loads that
                    // string and shows ic_placeholder until the image arrives.
                    string ImageMaskapai = Html.FromHtml(ListDataJadwalPenerbanganFIX.Items[0].Gambar) + "";
                    Glide.With(this).SetDefaultRequestOptions(RequestOptions.PlaceholderOf(Resource.Drawable.ic_placeholder)).Load(ImageMaskapai).Into(ImageViewMaskapai);
                }
                // Flight label is the aircraft name and code joined by a space, for example
                // "Garuda GA-123".
                txtKodePenerbangan.Text = ListDataJadwalPenerbanganFIX.Items[0].NamaPesawat + " " + ListDataJadwalPenerbanganFIX.Items[0].KodePesawat;
                txtKotaAsal.Text = ListDataJadwalPenerbanganFIX.Items[0].Asal;
                txtKotaTujuan.Text = ListDataJadwalPenerbanganFIX.Items[0].Tujuan;
                txtJamBerangkat.Text = ListDataJadwalPenerbanganFIX.Items[0].WaktuPergi;
            }
            else if (Tipe == "1")
            {
                using (ImageView ImageViewMaskapai = IvMaskapai)
                {
                    ImageViewMaskapai.SetScaleType(ImageView.ScaleType.FitCenter);
                    string ImageMaskapai = Html.FromHtml(ListDataJadwalPenerbanganFIX.Items[0].Gambar) + "";
                    Glide.With(this).SetDefaultRequestOptions(RequestOptions.PlaceholderOf(Resource.Drawable.ic_placeholder)).Load(ImageMaskapai).Into(ImageViewMaskapai);
                }
                txtKodePenerbangan.Text = ListDataJadwalPenerbanganFIX.Items[0].NamaPesawat + " " + ListDataJadwalPenerbanganFIX.Items[0].KodePesawat;
                txtKotaAsal.Text = ListDataJadwalPenerbanganFIX.Items[0].Asal;
                txtKotaTujuan.Text = ListDataJadwalPenerbanganFIX.Items[0].Tujuan;
                txtJamBerangkat.Text = ListDataJadwalPenerbanganFIX.Items[0].WaktuPergi;

                // Return logo uses FitXy, so it is stretched to fill the view rather than
                // letterboxed like the outbound logo.
                using (ImageView ImageViewMaskapaiPulang = IvMaskapaiPulang)
                {
                    ImageViewMaskapaiPulang.SetScaleType(ImageView.ScaleType.FitXy);
                    string ImageMaskapaiPulang = Html.FromHtml(ListDataJadwalPenerbanganFIX.Items[1].Gambar) + "";
                    Glide.With(this).SetDefaultRequestOptions(RequestOptions.PlaceholderOf(Resource.Drawable.ic_placeholder)).Load(ImageMaskapaiPulang).Into(ImageViewMaskapaiPulang);
                }
                txtKodePenerbanganPulang.Text = ListDataJadwalPenerbanganFIX.Items[1].NamaPesawat + " " + ListDataJadwalPenerbanganFIX.Items[1].KodePesawat;
                txtKotaAsalPulang.Text = ListDataJadwalPenerbanganFIX.Items[1].Asal;
                txtKotaTujuanPulang.Text = ListDataJadwalPenerbanganFIX.Items[1].Tujuan;
                txtJamBerangkatPulang.Text = ListDataJadwalPenerbanganFIX.Items[1].WaktuPergi;
            }

            // Blanks every passenger's detail fields each time the activity is created (not on
            // resume), so the per-passenger check in BtnBooking_Click fails until each one is
            // filled again through DetailPenumpangActivity; JenisPenumpang and Ke are untouched
            // and still drive the keys built for the order.
            for (int j = 0; j < ListDataDetailPenumpangPesawat.Items.Count; j++)
            {
                ListDataDetailPenumpangPesawat.Items[j].BagasiPergi = "";
                ListDataDetailPenumpangPesawat.Items[j].BagasiPulang = "";
                ListDataDetailPenumpangPesawat.Items[j].NamaBelakang = "";
                ListDataDetailPenumpangPesawat.Items[j].NamaDepan = "";
                ListDataDetailPenumpangPesawat.Items[j].NoPasport = "";
                ListDataDetailPenumpangPesawat.Items[j].PasportExpireDate = "";
                ListDataDetailPenumpangPesawat.Items[j].PasportIssuedDate = "";
                ListDataDetailPenumpangPesawat.Items[j].PasportIssuing = "";
                ListDataDetailPenumpangPesawat.Items[j].PasportNationality = "";
                ListDataDetailPenumpangPesawat.Items[j].TglLahir = "";
                ListDataDetailPenumpangPesawat.Items[j].Titel = "";
            }

            // Salutations for the contact person; the selected text goes both into
            // ListDataPemesanPesawat and into the conSalutation parameter.
            string[] items = { "Tuan", "Nyonya", "Nona" };

            ArrayAdapter adapter = new ArrayAdapter(this, Resource.Layout.simple_custom_pesan_tiket_spinner_item, items);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinner.Adapter = adapter;

            adapterTiket = new CustomListPesanTiketPesawatAdapter(ListDataDetailPenumpangPesawat.Items);
            LvPenumpang.Adapter = adapterTiket;
            // Measure(0, 0) measures each row with unspecified width and height; the row heights
            // are summed, then dividers between rows plus 10 px are added and the result is fixed
            // as the ListView height. Example: 3 rows of 120 px with 2 px dividers give 360 + (2 *
            // 2 + 10) = 374. The height is computed only here; OnResume only notifies the adapter
            // and does not remeasure.
            int ListViewSize = 0;
            for (int i = 0; i < adapterTiket.Count; i++)
            {
                View mView = adapterTiket.GetView(i, null, LvPenumpang);
                mView.Measure(0, 0);
                ListViewSize += mView.MeasuredHeight;
            }
            int totalHeight = ListViewSize + (LvPenumpang.DividerHeight * (adapterTiket.Count - 1) + 10);
            LvPenumpang.LayoutParameters.Height = totalHeight;

            ImgArrow.Click += ImgArrow_Click;
            LinearBerangkat.Click += LinearBerangkat_Click;
            LinearPulang.Click += LinearPulang_Click;
            LvPenumpang.ItemClick += LvPenumpang_ItemClick;
            btnBooking.Click += BtnBooking_Click;
        }
        /// <summary>
        /// Matches requires the whole text to fit Android's email pattern, so any leading or
        /// trailing extra characters make it fail.
        /// </summary>
        public bool isEmailValid(String email)
        {
            return Android.Util.Patterns.EmailAddress.Matcher(email).Matches();
        }
        private void BtnBooking_Click(object sender, EventArgs e)
        {
            // Price counts adults and children only; infants add nothing. Example: Harga 500000
            // with 2 adults and 1 child gives 1500000; a round trip with return Harga 400000 adds
            // 1200000, for 2700000.
            int TotalHarga = 0;
            TotalHarga += Convert.ToInt32(ListDataJadwalPenerbanganFIX.Items[0].Harga) * (Convert.ToInt32(ListDataPenumpangPesawat.Items[0].JmlDewasa) + Convert.ToInt32(ListDataPenumpangPesawat.Items[0].JmlAnak));
            if (ListDataCorePesawat.Items[0].TipePerjalanan == "1")
            {
                TotalHarga += Convert.ToInt32(ListDataJadwalPenerbanganFIX.Items[1].Harga) * (Convert.ToInt32(ListDataPenumpangPesawat.Items[0].JmlDewasa) + Convert.ToInt32(ListDataPenumpangPesawat.Items[0].JmlAnak));
            }
            // Balance check comes first, so an agent short of funds sees this popup before any
            // input errors; Convert.ToInt32 throws FormatException on non-numeric text, including
            // an empty string.
            if (Convert.ToInt32(ListAgent.Items[0].Saldo) < TotalHarga)
            {
                Utils.PopUpReplay("Saldo tidak mencukupi", this);
                return;
            }

            // Contact checks run in this order and stop at the first failure, so each tap shows at
            // most one popup.
            if (string.IsNullOrEmpty(txtNamaDepanPemesan.Text))
            {
                Utils.PopUpReplay("Harap isi nama depan", this);
                return;
            }
            if (!Utils.isAlfabet(txtNamaDepanPemesan.Text))
            {
                Utils.PopUpReplay("Nama depan hanya boleh huruf", this);
                return;
            }
            if (string.IsNullOrEmpty(txtNamaBelakangPemesan.Text))
            {
                Utils.PopUpReplay("Harap isi nama belakang", this);
                return;
            }
            if (!Utils.isAlfabet(txtNamaBelakangPemesan.Text))
            {
                Utils.PopUpReplay("Nama belakang hanya boleh huruf", this);
                return;
            }
            if (string.IsNullOrEmpty(txtNoTelepon.Text))
            {
                Utils.PopUpReplay("Harap isi no telepon", this);
                return;
            }
            if (string.IsNullOrEmpty(txtMail.Text))
            {
                Utils.PopUpReplay("Harap isi email", this);
                return;
            }
            if (!isEmailValid(txtMail.Text))
            {
                Utils.PopUpReplay("Email tidak valid", this);
                return;
            }

            // Every passenger needs both names; since OnCreate blanked them, each must have been
            // filled in through DetailPenumpangActivity after this screen opened.
            for (int d = 0; d < ListDataDetailPenumpangPesawat.Items.Count; d++)
            {
                if (ListDataDetailPenumpangPesawat.Items[d].NamaDepan == "" || ListDataDetailPenumpangPesawat.Items[d].NamaBelakang == "")
                {
                    Utils.PopUpReplay("Data penumpang belum lengkap", this);
                    return;
                }
            }

            string TemUrl = string.Empty;
            // Cleared before adding so the list holds exactly the one contact entered here.
            ListDataPemesanPesawat.Items.Clear();
            ListDataPemesanPesawat.Items.Add(new PemesanPesawat()
            { Titel = spinner.SelectedItem.ToString(), NamaDepan = txtNamaDepanPemesan.Text, NamaBelakang = txtNamaBelakangPemesan.Text, NoTelp = txtNoTelepon.Text, Email = txtMail.Text }
            );

            // Drops the first character and prefixes "%2B62", %2B being the percent-encoded plus
            // sign; "0812345" becomes "%2B62812345". Remove cannot fail here because the empty
            // phone case already returned.
            string No = txtNoTelepon.Text.Remove(0, 1);
            string Phone = "%2B62" + No;
            // Trip type picks the flight ids: type "0" uses the schedule's ID, type "1" uses
            // IdBerangkat and IdPulang from the core entry.
            if (ListDataCorePesawat.Items[0].TipePerjalanan == "0")
            {
                TemUrl = "flight_id=" + ListDataJadwalPenerbanganFIX.Items[0].ID + "&conSalutation=" + spinner.SelectedItem.ToString() + "&conFirstName=" + txtNamaDepanPemesan.Text + "&conLastName=" + txtNamaBelakangPemesan.Text + "&conPhone=" + Phone + "&conEmailAddress=" + txtMail.Text;
            }
            else if (ListDataCorePesawat.Items[0].TipePerjalanan == "1")
            {
                TemUrl = "flight_id=" + ListDataCorePesawat.Items[0].IdBerangkat + "&ret_flight_id=" + ListDataCorePesawat.Items[0].IdPulang + "&conSalutation=" + spinner.SelectedItem.ToString() + "&conFirstName=" + txtNamaDepanPemesan.Text + "&conLastName=" + txtNamaBelakangPemesan.Text + "&conPhone=" + txtNoTelepon.Text + "&conEmailAddress=" + txtMail.Text;
            }
            else
            {
                Utils.PopUpReplay("Gagal booking pesawat", this, () => { Utils.BackToMain(this); });
            }
            // Passenger counts are appended in adult, child, infant order, each only when its text
            // is non-empty.
            if (ListDataPenumpangPesawat.Items[0].JmlDewasa != "")
            { TemUrl += "&adult=" + ListDataPenumpangPesawat.Items[0].JmlDewasa; }
            if (ListDataPenumpangPesawat.Items[0].JmlAnak != "")
            { TemUrl += "&child=" + ListDataPenumpangPesawat.Items[0].JmlAnak; }
            if (ListDataPenumpangPesawat.Items[0].JmlBayi != "")
            { TemUrl += "&infant=" + ListDataPenumpangPesawat.Items[0].JmlBayi; }

            // Each passenger adds keys formed as field name + type letter + Ke, where "Dewasa"
            // maps to "a", "Bayi" to "i" and "Anak" to "c", and any other type adds no letter.
            // Example: an adult with Ke "1" and Titel "Tuan" adds "&titlea1=Tuan".
            for (int i = 0; i < ListDataDetailPenumpangPesawat.Items.Count; i++)
            {
                string Temporary = string.Empty;
                if (ListDataDetailPenumpangPesawat.Items[i].JenisPenumpang == "Dewasa")
                { Temporary = "a"; }
                else if (ListDataDetailPenumpangPesawat.Items[i].JenisPenumpang == "Bayi")
                { Temporary = "i"; }
                else if (ListDataDetailPenumpangPesawat.Items[i].JenisPenumpang == "Anak")
                { Temporary = "c"; }

                string[] FieldText = ListDataCorePesawat.Items[0].FieldText.Split('\\');

                // Empty title, name or birth date fields are left out of the string entirely.
                if (ListDataDetailPenumpangPesawat.Items[i].Titel != "")
                { TemUrl += "&title" + Temporary + ListDataDetailPenumpangPesawat.Items[i].Ke + "=" + ListDataDetailPenumpangPesawat.Items[i].Titel; }
                if (ListDataDetailPenumpangPesawat.Items[i].NamaDepan != "")
                { TemUrl += "&firstname" + Temporary + ListDataDetailPenumpangPesawat.Items[i].Ke + "=" + ListDataDetailPenumpangPesawat.Items[i].NamaDepan; }
                if (ListDataDetailPenumpangPesawat.Items[i].NamaBelakang != "")
                { TemUrl += "&lastname" + Temporary + ListDataDetailPenumpangPesawat.Items[i].Ke + "=" + ListDataDetailPenumpangPesawat.Items[i].NamaBelakang; }
                if (ListDataDetailPenumpangPesawat.Items[i].TglLahir != "")
                { TemUrl += "&birthdate" + Temporary + ListDataDetailPenumpangPesawat.Items[i].Ke + "=" + ListDataDetailPenumpangPesawat.Items[i].TglLahir; }
                // All five passport keys depend only on the nationality field, so number and dates
                // are sent only when a nationality was entered, whatever their own values.
                if (ListDataDetailPenumpangPesawat.Items[i].PasportNationality != "")
                { TemUrl += "&passportnationality" + Temporary + ListDataDetailPenumpangPesawat.Items[i].Ke + "=" + ListDataDetailPenumpangPesawat.Items[i].PasportNationality; }
                if (ListDataDetailPenumpangPesawat.Items[i].PasportNationality != "")
                { TemUrl += "&passportno" + Temporary + ListDataDetailPenumpangPesawat.Items[i].Ke + "=" + ListDataDetailPenumpangPesawat.Items[i].NoPasport; }
                if (ListDataDetailPenumpangPesawat.Items[i].PasportNationality != "")
                { TemUrl += "&passportExpiryDate" + Temporary + ListDataDetailPenumpangPesawat.Items[i].Ke + "=" + ListDataDetailPenumpangPesawat.Items[i].PasportExpireDate; }
                if (ListDataDetailPenumpangPesawat.Items[i].PasportNationality != "")
                { TemUrl += "&passportissueddate" + Temporary + ListDataDetailPenumpangPesawat.Items[i].Ke + "=" + ListDataDetailPenumpangPesawat.Items[i].PasportIssuedDate; }
                if (ListDataDetailPenumpangPesawat.Items[i].PasportNationality != "")
                { TemUrl += "&passportissuing" + Temporary + ListDataDetailPenumpangPesawat.Items[i].Ke + "=" + ListDataDetailPenumpangPesawat.Items[i].PasportIssuing; }

                // Outbound baggage on a direct flight (Transit "0") uses index 1; an adult with Ke
                // "1" and BagasiPergi "20" adds "&dcheckinbaggagea11=20".
                if (ListDataDetailPenumpangPesawat.Items[i].BagasiPergi != "")
                {
                    int Index = 1;
                    if (ListDataJadwalPenerbanganFIX.Items[0].Transit == "0")
                    {
                        TemUrl += "&dcheckinbaggage" + Temporary + Index + ListDataDetailPenumpangPesawat.Items[i].Ke + "=" + ListDataDetailPenumpangPesawat.Items[i].BagasiPergi;
                    }
                    else
                    {
                        // Segments are separated by '#' and fields by '|'; field 7 is the one the
                        // leg handlers map to NamaPesawat. The key is sent with index 2 only when
                        // the second segment's value equals "AIRASIA"; transit flights with any
                        // other value send no outbound baggage key.
                        if (ListDataJadwalPenerbanganFIX.Items[0].DetailPenerbangan.Split('#')[1].Split('|')[7] == "AIRASIA")
                        {
                            Index = 2;
                            TemUrl += "&dcheckinbaggage" + Temporary + Index + ListDataDetailPenumpangPesawat.Items[i].Ke + "=" + ListDataDetailPenumpangPesawat.Items[i].BagasiPergi;
                        }
                    }
                }
                // Return baggage follows the same rules but reads schedule Items[1], which the
                // round-trip path fills.
                if (ListDataDetailPenumpangPesawat.Items[i].BagasiPulang != "")
                {
                    int Index = 1;
                    if (ListDataJadwalPenerbanganFIX.Items[1].Transit == "0")
                    {
                        TemUrl += "&rcheckinbaggage" + Temporary + Index + ListDataDetailPenumpangPesawat.Items[i].Ke + "=" + ListDataDetailPenumpangPesawat.Items[i].BagasiPulang;
                    }
                    else
                    {
                        if (ListDataJadwalPenerbanganFIX.Items[1].DetailPenerbangan.Split('#')[1].Split('|')[7] == "AIRASIA")
                        {
                            Index = 2;
                            TemUrl += "&rcheckinbaggage" + Temporary + Index + ListDataDetailPenumpangPesawat.Items[i].Ke + "=" + ListDataDetailPenumpangPesawat.Items[i].BagasiPulang;
                        }
                    }
                }
            }

            var web = TemUrl;

            // The progress dialog is shown here and passed along with the activity to
            // AddOrderTiket, which runs on a thread-pool task so this handler returns without
            // waiting for the order.
            Android.App.ProgressDialog ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...");
            Task.Run(() => {
                HelperTiket.AddOrderTiket(ProgressDialog, this, ListDataCorePesawat.Items[0].Token, ListDataCorePesawat.Items[0].refFM, web, "2");
            });
        }

        protected override void OnResume()
        {
            // Refreshes rows before base.OnResume so passenger entries edited in
            // DetailPenumpangActivity are drawn on return; OnCreate's blanking does not run again
            // here, so those edits survive.
            adapterTiket.NotifyDataSetChanged();
            base.OnResume();
            // Shows the toast once per set of the flag, then clears it so later resumes stay
            // silent.
            if (snack == 1)
            {
                Toast.MakeText(this, "Data berhasi disimpan", ToastLength.Short).Show();
                snack = 0;
            }
        }

        private void LvPenumpang_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Intent Intent = new Intent(this, typeof(DetailPenumpangActivity));
            // Position travels as a string extra under "Position", so the receiving activity must
            // parse it back to an index.
            Intent.PutExtra("Position", e.Position.ToString());
            StartActivity(Intent);
        }

        private void LinearPulang_Click(object sender, EventArgs e)
        {
            Intent Intent = new Intent(this, typeof(DetailPenerbanganActivity));

            // Return leg reads schedule Items[1]; each '#'-separated segment must split on '|'
            // into at least 14 fields or the indexing below throws.
            string[] penerbangan = ListDataJadwalPenerbanganFIX.Items[1].DetailPenerbangan.Split('#');

            // ListDataDetailPenerbangan is rebuilt from scratch before DetailPenerbanganActivity
            // starts, so it never carries rows from the other leg.
            ListDataDetailPenerbangan.Items.Clear();

            // For n segments with n > 1 the row count is 2n - 1; a single segment gives 1 row.
            int lengthpenerbangan = 0;

            if (penerbangan.Length > 1)
            {
                lengthpenerbangan = penerbangan.Length + (penerbangan.Length - 1);
            }
            else
            {
                lengthpenerbangan = penerbangan.Length;
            }

            int k = 0;

            // Even rows parse segment k and then advance k; odd rows parse the already advanced k
            // without advancing. For 3 segments the rows are seg0, seg1, seg1, seg2, seg2, so
            // every segment after the first appears twice, first in an odd row and then in an even
            // row.
            for (int i = 0; i < lengthpenerbangan; i++)
            {
                if (i % 2 == 0)
                {
                    string[] TemDetail = penerbangan[k].Split('|');

                    ListDataDetailPenerbangan.Items.Add(new DetailPenerbangan()
                    {
                        Asal = TemDetail[0],
                        Tujuan = TemDetail[1],
                        WaktuBerangkat = TemDetail[2],
                        WaktuTiba = TemDetail[3],
                        Durasi = TemDetail[4],
                        DurasiTransit = TemDetail[5],
                        Gambar = TemDetail[6],
                        NamaPesawat = TemDetail[7],
                        NomorPenerbangan = TemDetail[8],
                        Terminal = TemDetail[9],
                        Kelas = TemDetail[10],
                        Bagasi = TemDetail[11],
                        Makan = TemDetail[12],
                        Pajak = TemDetail[13],
                    });

                    k++;
                }
                else
                {
                    // k was incremented by the previous even row, so this reads the next segment,
                    // not the one just added.
                    string[] TemDetail = penerbangan[k].Split('|');

                    ListDataDetailPenerbangan.Items.Add(new DetailPenerbangan()
                    {
                        Asal = TemDetail[0],
                        Tujuan = TemDetail[1],
                        WaktuBerangkat = TemDetail[2],
                        WaktuTiba = TemDetail[3],
                        Durasi = TemDetail[4],
                        DurasiTransit = TemDetail[5],
                        Gambar = TemDetail[6],
                        NamaPesawat = TemDetail[7],
                        NomorPenerbangan = TemDetail[8],
                        Terminal = TemDetail[9],
                        Kelas = TemDetail[10],
                        Bagasi = TemDetail[11],
                        Makan = TemDetail[12],
                        Pajak = TemDetail[13],
                    });
                }
            }

            // "Jenis" tells DetailPenerbanganActivity which leg the list describes.
            Intent.PutExtra("Jenis", "Pulang");
            StartActivity(Intent);
        }

        private void LinearBerangkat_Click(object sender, EventArgs e)
        {
            Intent Intent = new Intent(this, typeof(DetailPenerbanganActivity));

            // Outbound leg reads schedule Items[0] and is reachable for both trip types; the
            // parsing below matches LinearPulang_Click.
            string[] penerbangan = ListDataJadwalPenerbanganFIX.Items[0].DetailPenerbangan.Split('#');

            ListDataDetailPenerbangan.Items.Clear();

            int lengthpenerbangan = 0;

            if (penerbangan.Length > 1)
            {
                lengthpenerbangan = penerbangan.Length + (penerbangan.Length - 1);
            }
            else
            {
                lengthpenerbangan = penerbangan.Length;
            }

            int k = 0;

            for (int i = 0; i < lengthpenerbangan; i++)
            {
                if (i % 2 == 0)
                {
                    string[] TemDetail = penerbangan[k].Split('|');

                    ListDataDetailPenerbangan.Items.Add(new DetailPenerbangan()
                    {
                        Asal = TemDetail[0],
                        Tujuan = TemDetail[1],
                        WaktuBerangkat = TemDetail[2],
                        WaktuTiba = TemDetail[3],
                        Durasi = TemDetail[4],
                        DurasiTransit = TemDetail[5],
                        Gambar = TemDetail[6],
                        NamaPesawat = TemDetail[7],
                        NomorPenerbangan = TemDetail[8],
                        Terminal = TemDetail[9],
                        Kelas = TemDetail[10],
                        Bagasi = TemDetail[11],
                        Makan = TemDetail[12],
                        Pajak = TemDetail[13],
                    });

                    k++;
                }
                else
                {
                    string[] TemDetail = penerbangan[k].Split('|');

                    ListDataDetailPenerbangan.Items.Add(new DetailPenerbangan()
                    {
                        Asal = TemDetail[0],
                        Tujuan = TemDetail[1],
                        WaktuBerangkat = TemDetail[2],
                        WaktuTiba = TemDetail[3],
                        Durasi = TemDetail[4],
                        DurasiTransit = TemDetail[5],
                        Gambar = TemDetail[6],
                        NamaPesawat = TemDetail[7],
                        NomorPenerbangan = TemDetail[8],
                        Terminal = TemDetail[9],
                        Kelas = TemDetail[10],
                        Bagasi = TemDetail[11],
                        Makan = TemDetail[12],
                        Pajak = TemDetail[13],
                    });
                }
            }

            // Marks the list as the outbound leg for DetailPenerbanganActivity.
            Intent.PutExtra("Jenis", "Berangkat");
            StartActivity(Intent);
        }

        private void ImgArrow_Click(object sender, EventArgs e)
        {
            // The on-screen arrow behaves exactly like the system back button.
            OnBackPressed();
        }
    }
}
