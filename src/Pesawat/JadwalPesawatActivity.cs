/*
 * Lists the departure flights from the shared ListDataJadwalPenerbangan list, with the adapter in
 * "Berangkat" mode. When HelperPesawat.TipeTerbang is 1, OnResume rebuilds the list from the raw
 * HelperPesawat.JadwalPergi text and then tells the adapter its data changed.
 */
using Android.App;
using Android.Widget;
using Android.Views;
using Android.OS;
using Android.Content;
using Android.Content.PM;
using RenreTix.Adapter;
using RenreTix.List;
using RenreTix.Helper;

namespace RenreTix.Pesawat
{
	[Activity(Label = "JadwalPesawatActivity", Theme = "@style/MyTheme.Base", ScreenOrientation = ScreenOrientation.Portrait)]
	public class JadwalPesawatActivity : Activity
	{

		private ListView LvJadwalPenerbangan;
		private CustomListJadwalPenerbanganAdapter adapter;

		private ImageButton ImgBack;
		private TextView txtHead;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.JadwalPesawat);

			LvJadwalPenerbangan = FindViewById<ListView>(Resource.Id.LvJadwalPenerbangan);
			ImgBack = FindViewById<ImageButton>(Resource.Id.ImgArrow);
			txtHead = FindViewById<TextView>(Resource.Id.txtPilihMaskapai);

			Utils.ChangeColorStatusBar(this);

			// On a round trip the header reads "Jadwal Pergi" instead of the layout's default
			// text.
			if (ListDataCorePesawat.Items[0].TipePerjalanan == "1")
			{
				txtHead.Text = "Jadwal Pergi";
			}

			// OnResume clears and refills this same Items list in place, then calls
			// NotifyDataSetChanged.
			adapter = new CustomListJadwalPenerbanganAdapter(this, ListDataJadwalPenerbangan.Items, "Berangkat");
			LvJadwalPenerbangan.Adapter = adapter;

			ImgBack.Click += ImgBack_Click;
		}

		private void ImgBack_Click(object sender, System.EventArgs e)
		{
			OnBackPressed();
		}

		protected override void OnResume()
		{
			if (HelperPesawat.TipeTerbang == 1)
			{
				ListDataJadwalPenerbangan.Items.Clear();

				// The first three backslash-separated segments are skipped. Each remaining segment
				// is split on '|', and fields 0 to 13 map to the properties below, so every
				// segment needs at least 14 fields.
				string[] ArrJadwalPenerbangan = HelperPesawat.JadwalPergi.Split('\\');

				for (int a = 3; a < ArrJadwalPenerbangan.Length; a++)
				{
					string[] SubStrJadwal = ArrJadwalPenerbangan[a].Split('|');

					string DetertilPen = string.Empty;

					// Fields from 14 onward are joined back, each followed by '|'. Fields x and y
					// therefore become "x|y|", and a segment with exactly 14 fields leaves an
					// empty detail.
					for (int b = 14; b < SubStrJadwal.Length; b++)
					{
						DetertilPen = DetertilPen + SubStrJadwal[b] + "|";
					}

					ListDataJadwalPenerbangan.Items.Add(new JadwalPenerbangan
					{
						Gambar = SubStrJadwal[0],
						ID = SubStrJadwal[1],
						KodePesawat = SubStrJadwal[2],
						NamaPesawat = SubStrJadwal[3],
						WaktuPergi = SubStrJadwal[4],
						WaktuTiba = SubStrJadwal[5],
						Durasi = SubStrJadwal[6],
						Asal = SubStrJadwal[7],
						Tujuan = SubStrJadwal[8],
						Harga = SubStrJadwal[9],
						Promo = SubStrJadwal[10],
						BestDeal = SubStrJadwal[11],
						Pajak = SubStrJadwal[12],
						Transit = SubStrJadwal[13],
						DetailPenerbangan = DetertilPen
					});
				}

				adapter.NotifyDataSetChanged();
			}
			base.OnResume();
		}
	}
}
