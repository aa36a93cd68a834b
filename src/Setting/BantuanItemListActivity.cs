/*
 * Lists the questions of one help topic from the shared ListDataBantuanItem collection, which the
 * caller fills before starting this screen, and opens BantuanItemActivity for the question that is
 * tapped.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using RenreTix.Adapter;
using RenreTix.Helper;
using RenreTix.List;

namespace RenreTix.Setting
{
    [Activity(Label = "BantuanItemListActivity", Theme = "@style/MyTheme.Base")]
    public class BantuanItemListActivity : Activity
    {
        private ImageButton btnBack;
        private ListView LvBantuan;
        private TextView txtTitleBar;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ActivityBantuanItemList);
            btnBack = FindViewById<ImageButton>(Resource.Id.ImgArrow);
            LvBantuan = FindViewById<ListView>(Resource.Id.ListBantuan);
            txtTitleBar = FindViewById<TextView>(Resource.Id.TxtOptnProfile);
            Utils.ChangeColorStatusBar(this);
            string Title = Intent.GetStringExtra("Title");
            txtTitleBar.Text = Title;
            CustomListBantuanItemAdapter adapter = new CustomListBantuanItemAdapter(ListDataBantuanItem.Items);
            LvBantuan.Adapter = adapter;
            btnBack.Click += BtnBack_Click;
            LvBantuan.ItemClick += LvBantuan_ItemClick;
        }

        /// <summary>
        /// Passes the clicked index as a string, which BantuanItemActivity converts back to read
        /// the same shared list. The next screen's Title extra comes from ListDataBantuan at that
        /// same index, not from this screen's title.
        /// </summary>
        private void LvBantuan_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Intent b1 = new Intent(this, typeof(BantuanItemActivity));
            b1.PutExtra("Title", ListDataBantuan.Items[e.Position].NamaBantuan);
            b1.PutExtra("Position", e.Position.ToString());
            StartActivity(b1);
        }

        private void BtnBack_Click(object sender, EventArgs e)
        {
            base.OnBackPressed();
        }
    }
}
