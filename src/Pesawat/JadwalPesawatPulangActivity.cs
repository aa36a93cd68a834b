/*
 * Shows the return-flight list from the same shared ListDataJadwalPenerbangan list, with the
 * adapter in "Pulang" mode. This screen never rebuilds the list, so it shows whatever the list
 * holds when it opens.
 */
using Android.App;
using Android.Widget;
using Android.Views;
using Android.OS;
using Android.Content.PM;
using RenreTix.Adapter;
using RenreTix.List;

namespace RenreTix.Pesawat
{
    [Activity(Label = "JadwalPesawatPulangActivity", Theme = "@style/MyTheme.Base", ScreenOrientation = ScreenOrientation.Portrait)]
    public class JadwalPesawatPulangActivity : Activity
    {
		private ListView LvJadwalPenerbangan;
		private CustomListJadwalPenerbanganAdapter adapter;

        private ImageButton ImgBack;


		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.JadwalPesawatPulang);

			LvJadwalPenerbangan = FindViewById<ListView>(Resource.Id.LvJadwalPenerbangan);
            ImgBack = FindViewById<ImageButton>(Resource.Id.ImgArrow);

			Utils.ChangeColorStatusBar(this);

			// The "Pulang" mode string is the only difference from the departure screen's adapter.
			adapter = new CustomListJadwalPenerbanganAdapter(this, ListDataJadwalPenerbangan.Items, "Pulang");
			LvJadwalPenerbangan.Adapter = adapter;

            ImgBack.Click += ImgBack_Click;
		}

        private void ImgBack_Click(object sender, System.EventArgs e)
        {
            OnBackPressed();
        }
    }
}
