/*
 * Shows one help question and its answer, taken from the shared ListDataBantuanItem collection at
 * the index given by the Position extra, with the Title extra in the title bar.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using RenreTix.List;

namespace RenreTix.Setting
{
    [Activity(Label = "BantuanItemActivity" , Theme = "@style/MyTheme.Base")]
    public class BantuanItemActivity : Activity
    {
        private ImageButton btnBack;
        private TextView txtTitleBar;
        private TextView txtTitle;
        private TextView txtIsi;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ActivityBantuanItem);
            btnBack = FindViewById<ImageButton>(Resource.Id.ImgArrow);
            txtTitleBar = FindViewById<TextView>(Resource.Id.TxtOptnProfile);
            txtTitle = FindViewById<TextView>(Resource.Id.title);
            txtIsi = FindViewById<TextView>(Resource.Id.isi);
            Utils.ChangeColorStatusBar(this);
            string Title = Intent.GetStringExtra("Title");
            // Position arrives as a string; Convert.ToInt32 turns a missing (null) extra into 0,
            // and an index outside the shared list throws ArgumentOutOfRangeException.
            int Position = Convert.ToInt32(Intent.GetStringExtra("Position"));
            txtTitleBar.Text = Title;
            txtTitle.Text = ListDataBantuanItem.Items[Position].Title;
            txtIsi.Text = ListDataBantuanItem.Items[Position].isi;
            btnBack.Click += BtnBack_Click;
        }
        private void BtnBack_Click(object sender, EventArgs e)
        {
            base.OnBackPressed();
        }
    }
}
