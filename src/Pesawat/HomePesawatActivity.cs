/*
 * Runs the flight search form. The origin and destination airports live in slots 0 and 1 of the
 * shared ListDataBandaraFIX list. Tapping either airport opens CariBandaraActivity with that slot
 * number, and OnResume redraws both slots when the user comes back. The date pickers fill the
 * departure and return date texts. Tipe records one-way (0) or round trip (1), and round trip also
 * shows and requires the return date. BtnCari_Click checks the form and then calls
 * HelperPesawat.GetJadwal on a background task, passing the progress dialog it opened.
 */
using Android.App;
using Android.Widget;
using System;
using Android.Views;
using Android.Graphics;
using Android.OS;
using Android.Content;
using RenreTix.List;
using RenreTix.Helper;
using RenreTix.Adapter;
using System.Threading.Tasks;

namespace RenreTix.Pesawat
{
	[Activity(Label = "HomePesawatActivity", Theme = "@style/MyTheme.Base")]
	public class HomePesawatActivity : Activity
    {

		private ImageButton btnLangsung;
        private ImageButton btnPP;
		private ImageButton ImgArrow;
		private ImageButton btnRefresh;
		private LinearLayout LinearTglBerangkat;
		private LinearLayout LinearTglPulang;
		private LinearLayout LinearPenumpang;
		private LinearLayout LinearAwal;
		private LinearLayout LinearAkhir;

		private TextView txtTglBerangkat;
		private TextView txtTglPulang;
		private TextView txtJmlPenumpang;
        private TextView txtKodeDaerahAwal;
		private TextView txtKotaAwal;
		private TextView txtKodeDaerahAkhir;
		private TextView txtKotaAkhir;

		/// <summary>
		/// 0 when only a departure date is used, 1 when the return date row is shown and checked.
		/// GetJadwal receives it as "0" or "1".
		/// </summary>
		private int Tipe;

        private Button btnCari;
		private ProgressDialog ProgressDialog;

		/// <summary>
		/// The last dates chosen in the pickers. The search reads the TextView texts instead, in
		/// dd-MM-yyyy form.
		/// </summary>
		private DateTime tglPrg;
		private DateTime tglPlg;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.HomePesawat);

            btnLangsung = FindViewById<ImageButton>(Resource.Id.btnLangsung);
            btnPP = FindViewById<ImageButton>(Resource.Id.btnPP);
			LinearTglBerangkat = FindViewById<LinearLayout>(Resource.Id.LinearTglBerangkat);
			LinearTglPulang = FindViewById<LinearLayout>(Resource.Id.LinearTglPulang);
			LinearPenumpang = FindViewById<LinearLayout>(Resource.Id.LinearPenumpang);

			txtTglBerangkat = FindViewById<TextView>(Resource.Id.txtTglBerangkat);
			txtTglPulang = FindViewById<TextView>(Resource.Id.txtTglPulang);
			txtJmlPenumpang = FindViewById<TextView>(Resource.Id.txtJmlPenumpang);
            txtKodeDaerahAwal = FindViewById<TextView>(Resource.Id.txtKodeDaerahAwal);
			txtKotaAwal = FindViewById<TextView>(Resource.Id.txtKotaAwal);
			txtKodeDaerahAkhir = FindViewById<TextView>(Resource.Id.txtKodeDaerahAkhir);
			txtKotaAkhir = FindViewById<TextView>(Resource.Id.txtKotaAkhir);
			LinearAwal = FindViewById<LinearLayout>(Resource.Id.LinearAwal);
			LinearAkhir = FindViewById<LinearLayout>(Resource.Id.LinearAkhir);

			btnRefresh = FindViewById<ImageButton>(Resource.Id.btnRefresh);
            btnCari = FindViewById<Button>(Resource.Id.btnCari);
			ImgArrow = FindViewById<ImageButton>(Resource.Id.ImgArrow);

			Utils.ChangeColorStatusBar(this);

			// Every time the activity is created, the passenger list is reset to a single entry of
			// 1 adult, 0 children and 0 infants. BtnCari_Click reads Items[0] for the counts it
			// sends.
			ListDataPenumpangPesawat.Items.Clear();

			ListDataPenumpangPesawat.Items.Add(new PenumpangPesawat
			{
				JmlDewasa = "1",
				JmlAnak = "0",
				JmlBayi = "0"
			});

			// Starts in one-way mode, the same state BtnLangsung_Click sets: return date hidden
			// and Tipe 0.
			LinearTglPulang.Visibility = ViewStates.Gone;

			Tipe = 0;

			// Copies the loaded airports whose Kode is exactly CGK into slot 0 (origin) and DPS
			// into slot 1 (destination). ListDataBandaraFIX must already have at least two
			// entries. If the list is empty or a code is missing, that slot keeps whatever it held
			// before. The match is case-sensitive.
			if (ListDataBandara.Items.Count != 0)
			{
				for (int a = 0; a < ListDataBandara.Items.Count; a++)
				{

					if (ListDataBandara.Items[a].Kode.Equals("CGK"))
					{
						ListDataBandaraFIX.Items[0].Kode = ListDataBandara.Items[a].Kode;
						ListDataBandaraFIX.Items[0].NamaBandara = ListDataBandara.Items[a].NamaBandara;
						ListDataBandaraFIX.Items[0].Lokasi = ListDataBandara.Items[a].Lokasi;
						ListDataBandaraFIX.Items[0].Negara = ListDataBandara.Items[a].Negara;
					}

					if (ListDataBandara.Items[a].Kode.Equals("DPS"))
					{
						ListDataBandaraFIX.Items[1].Kode = ListDataBandara.Items[a].Kode;
						ListDataBandaraFIX.Items[1].NamaBandara = ListDataBandara.Items[a].NamaBandara;
						ListDataBandaraFIX.Items[1].Lokasi = ListDataBandara.Items[a].Lokasi;
						ListDataBandaraFIX.Items[1].Negara = ListDataBandara.Items[a].Negara;
					}

				}
			}

			// Slot 0 is always shown as origin and slot 1 as destination. OnResume,
			// BtnRefresh_Click and BtnCari_Click use the same mapping.
			txtKodeDaerahAwal.Text = ListDataBandaraFIX.Items[0].Kode;
			txtKotaAwal.Text = ListDataBandaraFIX.Items[0].Lokasi;

			txtKodeDaerahAkhir.Text = ListDataBandaraFIX.Items[1].Kode;
			txtKotaAkhir.Text = ListDataBandaraFIX.Items[1].Lokasi;

            btnLangsung.Click += BtnLangsung_Click;
			btnPP.Click += BtnPP_Click;

			LinearTglBerangkat.Click += LinearTglBerangkat_Click;
			LinearTglPulang.Click += LinearTglPulang_Click;
			LinearPenumpang.Click += LinearPenumpang_Click;
			ImgArrow.Click += ImgArrow_Click;
			LinearAwal.Click += LinearAwal_Click;
			LinearAkhir.Click += LinearAkhir_Click;
			btnRefresh.Click += BtnRefresh_Click;
            btnCari.Click += BtnCari_Click;

		}

        /// <summary>
        /// Checks run in order and stop at the first failure: identical airport codes, then a
        /// departure text still equal to its placeholder (ignoring case), then, for round trips
        /// only, the return date placeholder and the date order.
        /// </summary>
        private void BtnCari_Click(object sender, EventArgs e)
        {
            if (ListDataBandaraFIX.Items[0].Kode.Equals(ListDataBandaraFIX.Items[1].Kode))
            {
                Utils.PopUpReplay("Bandara awal dan tujuan tidak boleh sama", this);
            }
            else if (txtTglBerangkat.Text.Equals("Tanggal Keberangkatan", StringComparison.InvariantCultureIgnoreCase))
            {
                Utils.PopUpReplay("Pilih tanggal berangkat terlebih dahulu", this);
            }
            else if (Tipe == 1)
            {
                if (txtTglBerangkat.Text.Equals("Tanggal Keberangkatan", StringComparison.InvariantCultureIgnoreCase))
                {
                    Utils.PopUpReplay("Pilih tanggal berangkat terlebih dahulu", this);
                }
                else if (txtTglPulang.Text.Equals("Tanggal Pulang", StringComparison.InvariantCultureIgnoreCase))
                {
                    Utils.PopUpReplay("Pilih tanggal pulang terlebih dahulu", this);
                }
                else
                {
                    DateTime ValidDate = new DateTime();
                    DateTime ValidDate2 = new DateTime();

                    // Fills both DateTime values from the dd-MM-yyyy texts through the ref
                    // parameters.
                    Utils.ValidateDate(ref ValidDate, ref ValidDate2, txtTglBerangkat.Text, txtTglPulang.Text);

                    // A negative gap means the return is before the departure, so a return one day
                    // earlier gives -1 and is rejected. A return on the same day gives 0 and
                    // passes.
                    if ((ValidDate2 - ValidDate).TotalDays < 0)
                    {
                        Utils.PopUpReplay("Tanggal keberangkatan tidak boleh lebih besar dari tanggal pulang", this);
                    }
                    else
                    {
                        // The dialog is handed to GetJadwal together with this activity.
                        ProgressDialog = Utils.SetProgressDialog(this, "", "Mencari Jadwal Penerbangan...", true, false);

                        Task.Run(() =>
                        {
							// Saves the chosen date texts into the shared core record before
							// fetching, so later screens can read them.
							ListDataCorePesawat.Items[0].TglBerangkat = txtTglBerangkat.Text;
							ListDataCorePesawat.Items[0].TglPulang = txtTglPulang.Text;
                            HelperPesawat.GetJadwal(ProgressDialog, this, ListDataCorePesawat.Items[0].Token, txtTglBerangkat.Text, txtTglPulang.Text,
                                ListDataBandaraFIX.Items[0].Kode, ListDataBandaraFIX.Items[1].Kode, ListDataPenumpangPesawat.Items[0].JmlDewasa,
                                ListDataPenumpangPesawat.Items[0].JmlAnak, ListDataPenumpangPesawat.Items[0].JmlBayi, Tipe.ToString());
                        });
                    }
                }
            }
            else
            {
                // One-way searches skip the return date checks. txtTglPulang still goes into the
                // core record and to GetJadwal, holding either its placeholder or an earlier pick.
                ProgressDialog = Utils.SetProgressDialog(this, "", "Mencari Jadwal Penerbangan...", true, false);

                Task.Run(() =>
                {
					ListDataCorePesawat.Items[0].TglBerangkat = txtTglBerangkat.Text;
					ListDataCorePesawat.Items[0].TglPulang = txtTglPulang.Text;
                    HelperPesawat.GetJadwal(ProgressDialog, this, ListDataCorePesawat.Items[0].Token, txtTglBerangkat.Text, txtTglPulang.Text,
                        ListDataBandaraFIX.Items[0].Kode, ListDataBandaraFIX.Items[1].Kode, ListDataPenumpangPesawat.Items[0].JmlDewasa,
                        ListDataPenumpangPesawat.Items[0].JmlAnak, ListDataPenumpangPesawat.Items[0].JmlBayi, Tipe.ToString());
                });
            }
        }

        /// <summary>
        /// Swaps slots 0 and 1 of the shared list, then redraws, so origin and destination trade
        /// places.
        /// </summary>
        private void BtnRefresh_Click(object sender, EventArgs e)
		{
			ListDataBandaraFIX.Swap(ListDataBandaraFIX.Items, 0, 1);

			txtKodeDaerahAwal.Text = ListDataBandaraFIX.Items[0].Kode;
			txtKotaAwal.Text = ListDataBandaraFIX.Items[0].Lokasi;

			txtKodeDaerahAkhir.Text = ListDataBandaraFIX.Items[1].Kode;
			txtKotaAkhir.Text = ListDataBandaraFIX.Items[1].Lokasi;
		}

		/// <summary>
		/// Picks up the slot that CariBandaraActivity may have changed while this screen was in the
		/// background.
		/// </summary>
		protected override void OnResume()
		{
			base.OnResume();

			txtKodeDaerahAwal.Text = ListDataBandaraFIX.Items[0].Kode;
			txtKotaAwal.Text = ListDataBandaraFIX.Items[0].Lokasi;

			txtKodeDaerahAkhir.Text = ListDataBandaraFIX.Items[1].Kode;
			txtKotaAkhir.Text = ListDataBandaraFIX.Items[1].Lokasi;
		}

        /// <summary>
        /// Slot 1 is the destination.
        /// </summary>
        private void LinearAkhir_Click(object sender, EventArgs e)
        {
			CariBandara(1);
        }

        /// <summary>
        /// Slot 0 is the origin.
        /// </summary>
        private void LinearAwal_Click(object sender, EventArgs e)
        {
			CariBandara(0);
        }

        private void ImgArrow_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }

        private void LinearPenumpang_Click(object sender, EventArgs e)
        {
			// The popup receives the current passenger text, and HandleClick writes the string it
			// returns back into that field.
			Utils.PopUpPenumpangPst("", this, txtJmlPenumpang.Text, HandleClick);
		}

		private void HandleClick(string Penumpang)
		{
			txtJmlPenumpang.Text = Penumpang;
		}

        private void LinearTglPulang_Click(object sender, EventArgs e)
        {
            // Both date pickers set the shared Utils.typeDate to 1 before opening.
            Utils.typeDate = 1;
            Utils.DatePickerFragment.NewInstance(delegate (DateTime time)
            {
				tglPlg = time;
				// Shows the date as two-digit day, two-digit month and four-digit year joined by
				// dashes. That is the form ValidateDate parses in BtnCari_Click.
				txtTglPulang.Text = string.Format("{0:dd-MM-yyyy}", time);
				// Turns the text black once a real date replaces the placeholder.
				txtTglPulang.SetTextColor(Color.ParseColor("#000000"));
			}).Show(FragmentManager, Utils.DatePickerFragment.TAG);
        }

        private void LinearTglBerangkat_Click(object sender, EventArgs e)
        {
			Utils.typeDate = 1;
			Utils.DatePickerFragment.NewInstance(delegate (DateTime time)
			{
				tglPrg = time;
				txtTglBerangkat.Text = string.Format("{0:dd-MM-yyyy}", time);
				txtTglBerangkat.SetTextColor(Color.ParseColor("#000000"));
			}).Show(FragmentManager, Utils.DatePickerFragment.TAG);
		}

        /// <summary>
        /// Round-trip mode: swaps the button images, shows the return date row and sets Tipe 1 so
        /// the return date checks apply.
        /// </summary>
        private void BtnPP_Click(object sender, EventArgs e)
        {
            btnPP.SetImageResource(Resource.Drawable.Oneway);
            btnLangsung.SetImageResource(Resource.Drawable.Direct);
            LinearTglPulang.Visibility = ViewStates.Visible;
			Tipe = 1;
        }

        /// <summary>
        /// One-way mode: reverses BtnPP_Click and hides the return date row again.
        /// </summary>
        private void BtnLangsung_Click(object sender, EventArgs e)
        {
            btnLangsung.SetImageResource(Resource.Drawable.DirectAktive);
            btnPP.SetImageResource(Resource.Drawable.OneWayMati);
            LinearTglPulang.Visibility = ViewStates.Gone;
			Tipe = 0;
		}

		/// <summary>
		/// Tells CariBandaraActivity which slot to fill, sent as the string "0" or "1" under the
		/// key "Num".
		/// </summary>
		private void CariBandara(int position)
		{
			Intent intent = new Intent(Application.Context, typeof(CariBandaraActivity));
			intent.PutExtra("Num", position.ToString());
			StartActivity(intent);
		}

    }
}
