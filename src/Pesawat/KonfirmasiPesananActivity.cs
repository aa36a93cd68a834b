/*
 * Shows the booking summary before payment. Flight details come from ListDataJadwalPenerbanganFIX
 * (item 0 for the departure, item 1 for the return), plus the buyer, the booking id, the total and
 * the passenger list. The trip type in ListDataCorePesawat.Items[0].TipePerjalanan picks both the
 * layout and the server calls. Paying first asks for a PIN and then confirms the ticket through
 * HelperTiket.ConfirmTiket on a background task. Cancelling deletes the order with a call that
 * depends on the trip type. Both actions open a progress dialog and pass it and this activity to
 * the helper.
 */
using Android.App;
using Android.Widget;
using Com.Bumptech.Glide;
using Com.Bumptech.Glide.Request;
using RenreTix.Adapter;
using RenreTix.Helper;
using RenreTix.List;
using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Text;

namespace RenreTix.Pesawat
{
    [Activity(Label = "KonfirmasiPesananActivity", Theme = "@style/MyTheme.Base")]
    public class KonfirmasiPesananActivity : Activity
    {
        private TextView txtKodePenerbangan;
        private TextView txtKotaAsal;
        private TextView txtKotaTujuan;
        private TextView txtJamBerangkat;

        private TextView txtKodePenerbanganPulang;
        private TextView txtKotaAsalPulang;
        private TextView txtKotaTujuanPulang;
        private TextView txtJamBerangkatPulang;

        private TextView txtNamaPemesan;
        private TextView txtEmail;
        private TextView txtNoPemesan;
        private TextView txtIdOrder;
        private TextView txtTotal;

        private Button btnBayar;
        private Button btnBatal;

        private ImageView IvMaskapai;
        private ImageView IvMaskapaiPulang;

        private ListView LvPenumpang;

		private LinearLayout LinearPulang;

		private CustomListDataPenumpangPesawatAdapter adapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.KonfirmasiPesananPesawat);

			LinearPulang = FindViewById<LinearLayout>(Resource.Id.LinearPulang);

			txtIdOrder = FindViewById<TextView>(Resource.Id.txtIdOrder);

            txtKodePenerbangan = FindViewById<TextView>(Resource.Id.txtKode);
            txtKotaAsal = FindViewById<TextView>(Resource.Id.txtKotaAsal);
            txtKotaTujuan = FindViewById<TextView>(Resource.Id.txtKotaTujuan);
            txtJamBerangkat = FindViewById<TextView>(Resource.Id.txtJamBerangkat);
            IvMaskapai = FindViewById<ImageView>(Resource.Id.img_Logo);

			txtKodePenerbanganPulang = FindViewById<TextView>(Resource.Id.txtKode2);
			txtKotaAsalPulang = FindViewById<TextView>(Resource.Id.txtKotaAsal2);
			txtKotaTujuanPulang = FindViewById<TextView>(Resource.Id.txtKotaTujuan2);
			txtJamBerangkatPulang = FindViewById<TextView>(Resource.Id.txtJamBerangkat2);
			IvMaskapaiPulang = FindViewById<ImageView>(Resource.Id.img_Logo2);

			txtNamaPemesan = FindViewById<TextView>(Resource.Id.txtNamaPemesan);
            txtEmail = FindViewById<TextView>(Resource.Id.txtEmail);
            txtNoPemesan = FindViewById<TextView>(Resource.Id.txtNoPemesan);
            txtTotal = FindViewById<TextView>(Resource.Id.txtTotal);

            LvPenumpang = FindViewById<ListView>(Resource.Id.ListViewDetailPenumpang);

            btnBayar = FindViewById<Button>(Resource.Id.btnBayar);
            btnBatal = FindViewById<Button>(Resource.Id.btnBatal);

			Utils.ChangeColorStatusBar(this);

			string type = ListDataCorePesawat.Items[0].TipePerjalanan;

			// One-way trips ("0") hide the return section and fill only the departure block. Any
			// value other than "0" or "1" leaves both blocks unfilled.
			if (type == "0")
			{
				LinearPulang.Visibility = ViewStates.Gone;

				using (var img = IvMaskapai)
				{
					img.SetScaleType(ImageView.ScaleType.FitCenter);
                    // Html.FromHtml decodes the logo text into the plain string Glide loads.
                    // LogoPesawat shows until the image arrives.
                    string Sample = Html.FromHtml(ListDataJadwalPenerbanganFIX.Items[0].Gambar).ToString();
					Glide.With(this).SetDefaultRequestOptions(RequestOptions.PlaceholderOf(Resource.Drawable.LogoPesawat)).Load(Sample).Into(img);
				}

				txtKodePenerbangan.Text = ListDataJadwalPenerbanganFIX.Items[0].NamaPesawat + " " + ListDataJadwalPenerbanganFIX.Items[0].KodePesawat;
				txtKotaAsal.Text = ListDataJadwalPenerbanganFIX.Items[0].Asal;
				txtKotaTujuan.Text = ListDataJadwalPenerbanganFIX.Items[0].Tujuan;
				txtJamBerangkat.Text = ListDataJadwalPenerbanganFIX.Items[0].WaktuPergi;
			}
			else if (type == "1")
			{ 

				using (var img = IvMaskapai)
				{
					img.SetScaleType(ImageView.ScaleType.FitCenter);
					string Sample = Html.FromHtml(ListDataJadwalPenerbanganFIX.Items[0].Gambar).ToString();
					Glide.With(this).SetDefaultRequestOptions(RequestOptions.PlaceholderOf(Resource.Drawable.LogoPesawat)).Load(Sample).Into(img);
				}

				txtKodePenerbangan.Text = ListDataJadwalPenerbanganFIX.Items[0].NamaPesawat + " " + ListDataJadwalPenerbanganFIX.Items[0].KodePesawat;
				txtKotaAsal.Text = ListDataJadwalPenerbanganFIX.Items[0].Asal;
				txtKotaTujuan.Text = ListDataJadwalPenerbanganFIX.Items[0].Tujuan;
				txtJamBerangkat.Text = ListDataJadwalPenerbanganFIX.Items[0].WaktuPergi;

				// The return logo uses FitXy, which stretches the image to fill the view, while
				// the departure logo uses FitCenter.
				using (var img = IvMaskapaiPulang)
				{
					img.SetScaleType(ImageView.ScaleType.FitXy);
					string Sample = Html.FromHtml(ListDataJadwalPenerbanganFIX.Items[1].Gambar).ToString();
					Glide.With(this).SetDefaultRequestOptions(RequestOptions.PlaceholderOf(Resource.Drawable.LogoPesawat)).Load(Sample).Into(img);
				}

				txtKodePenerbanganPulang.Text = ListDataJadwalPenerbanganFIX.Items[1].NamaPesawat + " " + ListDataJadwalPenerbanganFIX.Items[1].KodePesawat;
				txtKotaAsalPulang.Text = ListDataJadwalPenerbanganFIX.Items[1].Asal;
				txtKotaTujuanPulang.Text = ListDataJadwalPenerbanganFIX.Items[1].Tujuan;
				txtJamBerangkatPulang.Text = ListDataJadwalPenerbanganFIX.Items[1].WaktuPergi;

			}

			// The buyer's name is built as title, first name and last name separated by single
			// spaces.
			txtIdOrder.Text = ListDataBookingTiketPesawat.Items[0].IdOrder;
			txtNamaPemesan.Text = ListDataPemesanPesawat.Items[0].Titel + " " + ListDataPemesanPesawat.Items[0].NamaDepan + " " + ListDataPemesanPesawat.Items[0].NamaBelakang;
            txtEmail.Text = ListDataPemesanPesawat.Items[0].Email;
            txtNoPemesan.Text = ListDataPemesanPesawat.Items[0].NoTelp;
            // Total must be a whole-number string. Convert.ToInt32 throws FormatException on any
            // other text, and returns 0 for null.
            txtTotal.Text = Utils.ToRupiah(Convert.ToInt32(ListDataBookingTiketPesawat.Items[0].Total));

            adapter = new CustomListDataPenumpangPesawatAdapter(ListDataDetailPenumpangPesawat.Items);
            LvPenumpang.Adapter = adapter;

			// Measures every row with an unspecified size (0, 0), adds up the heights, and sets
			// the list height so all rows appear at once. For example, 3 rows of 100 px with a 2
			// px divider give 300 + 2 × 2 = 304.
			int listViewHeight = 0;
            for (int i = 0; i < adapter.Count; i++)
            {
                View childView = adapter.GetView(i, null, LvPenumpang);
                childView.Measure(0, 0);
                listViewHeight = listViewHeight + childView.MeasuredHeight;
            }

            LvPenumpang.LayoutParameters.Height = listViewHeight + (LvPenumpang.DividerHeight * (adapter.Count - 1));

            btnBatal.Click += BtnBatal_Click;
            btnBayar.Click += BtnBayar_Click;
        }

        private void BtnBayar_Click(object sender, EventArgs e)
        {
			// The PIN entered in the popup is passed to HandleClick.
			Utils.PopUpPIN("Masukan Pin Anda", this, HandleClick);
        }

		private void HandleClick(string pin)
		{
			ProgressDialog ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, false);

			// DetailBooking is a '|'-separated string. Field 0 is sent on both trip types.
			string[] detail = ListDataBookingTiketPesawat.Items[0].DetailBooking.Split('|');

			// One-way confirmation sends field 10 of DetailBooking in the slot where round trips
			// send the booking Total, so one-way bookings need at least 11 fields.
			if (ListDataCorePesawat.Items[0].TipePerjalanan == "0")
			{
				Task.Run(() =>
				{
					HelperTiket.ConfirmTiket(ProgressDialog, this, ListDataCorePesawat.Items[0].Token, ListDataCorePesawat.Items[0].refFM, ListDataBookingTiketPesawat.Items[0].UrlCheckOut,
						ListDataBookingTiketPesawat.Items[0].IdOrder, detail[0], detail[10], ListDataPemesanPesawat.Items[0].Titel, ListDataPemesanPesawat.Items[0].NamaDepan, ListDataPemesanPesawat.Items[0].NamaBelakang,
					   ListDataPemesanPesawat.Items[0].Email, ListDataPemesanPesawat.Items[0].NoTelp, "2",
						null, pin);
				});
			}
			else
			{
				Task.Run(() =>
				{
					HelperTiket.ConfirmTiket(ProgressDialog, this, ListDataCorePesawat.Items[0].Token, ListDataCorePesawat.Items[0].refFM, ListDataBookingTiketPesawat.Items[0].UrlCheckOut,
						ListDataBookingTiketPesawat.Items[0].IdOrder, detail[0], ListDataBookingTiketPesawat.Items[0].Total, ListDataPemesanPesawat.Items[0].Titel, ListDataPemesanPesawat.Items[0].NamaDepan, ListDataPemesanPesawat.Items[0].NamaBelakang,
					   ListDataPemesanPesawat.Items[0].Email, ListDataPemesanPesawat.Items[0].NoTelp, "2",
						null, pin);
				});
			}
        }

        private void BtnBatal_Click(object sender, EventArgs e)
        {
			ProgressDialog ProgressDialog = Utils.SetProgressDialog(this, "", "Membatalkan Pesanan...", true, false);

			// One-way cancellation passes field 5 of DetailBooking to DeleteOrderTiket. Round
			// trips call DeleteOrderTiketPesawatPP with only the token and refFM.
			if (ListDataCorePesawat.Items[0].TipePerjalanan == "0")
			{
				string[] urlDelete = ListDataBookingTiketPesawat.Items[0].DetailBooking.Split('|');
				Task.Run(() =>
				{
					HelperTiket.DeleteOrderTiket(ProgressDialog, this, ListDataCorePesawat.Items[0].Token, ListDataCorePesawat.Items[0].refFM, urlDelete[5], "2");
				});
			}
			else
			{
				Task.Run(() =>
				{
					HelperPesawat.DeleteOrderTiketPesawatPP(ProgressDialog, this, ListDataCorePesawat.Items[0].Token, ListDataCorePesawat.Items[0].refFM);
				});
			}
        }
    }
}
