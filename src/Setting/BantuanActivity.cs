/*
 * Shows the list of help topics and opens the question list of a topic. Each time OnCreate runs,
 * it rebuilds the shared ListDataBantuan collection with five entries and hands it to the list
 * adapter. Clicking the first entry fills the shared ListDataBantuanItem collection with its one
 * question and opens BantuanItemListActivity with the topic name as Title; clicks on the other
 * entries do nothing.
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
    [Activity(Label = "Bantuan" , Theme = "@style/MyTheme.Base")]
    public class BantuanActivity : Activity
    {
        private ImageButton btnBack;
        private ListView LvBantuan;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ActivityBantuan);
            btnBack = FindViewById<ImageButton>(Resource.Id.ImgArrow);
            LvBantuan = FindViewById<ListView>(Resource.Id.ListBantuan);
            Utils.ChangeColorStatusBar(this);
            // Cleared first so that recreating the activity does not append a second set of five
            // topics to the static list.
            ListDataBantuan.Items.Clear();
            ListDataBantuan.Items.Add(new Bantuan
            {
                NamaBantuan = "Pulsa & Paket Data",
                Icon = Resource.Drawable.ic_dropdown_arrow,
            });
            ListDataBantuan.Items.Add(new Bantuan
            {
                NamaBantuan = "Token PLN",
                Icon = Resource.Drawable.ic_wallet,
            });
            ListDataBantuan.Items.Add(new Bantuan
            {
                NamaBantuan = "Voucher Game",
                Icon = Resource.Drawable.icon_active_home,
            });
            ListDataBantuan.Items.Add(new Bantuan
            {
                NamaBantuan = "HP Pascabayar",
                Icon = Resource.Drawable.ic_certificate_memeber,
            });
            ListDataBantuan.Items.Add(new Bantuan
            {
                NamaBantuan = "Telkom Group",
                Icon = Resource.Drawable.ic_edit_profile,
            });
            CustomListBantuanAdapter adapter = new CustomListBantuanAdapter(ListDataBantuan.Items);
            LvBantuan.Adapter = adapter;
            btnBack.Click += BtnBack_Click;
            LvBantuan.ItemClick += LvBantuan_ItemClick;
        }

        private void LvBantuan_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (e.Position == 0)
            {
                Intent b1 = new Intent(this, typeof(BantuanItemListActivity));
                // The item list is shared with BantuanItemListActivity and BantuanItemActivity,
                // which read it by index, so it is refilled before the screen that shows it
                // starts.
                ListDataBantuanItem.Items.Clear();
                b1.PutExtra("Title", ListDataBantuan.Items[e.Position].NamaBantuan);
                ListDataBantuanItem.Items.Add(new BantuanItem
                {
                    Title = "Bagaimana cara saya isi pulsa dan paket di ALDERIX",
                    isi = "Kamu bisa melakukan pembelian pulsa dan paket data dengan mudah." +
                    "\r\n" +
                    "\r\n1. Pilih menu pulsa pada halaman awal ALDERIX." +
                    "\r\n2. Masukan nomor telepon tujuan kamu." +
                    "\r\n3. Pilih nominal pulsa/paket data yang kamu inginkan." +
                    "\r\n4. pembayaran akan dipotong dari deposit kamu." +
                    "\r\n5. kamu dapat melihat status transaksi pada menu Data TRX."
                });
                StartActivity(b1);
            }
        }

        /// <summary>
        /// The back button does the same as the system back key.
        /// </summary>
        private void BtnBack_Click(object sender, EventArgs e)
        {
            base.OnBackPressed();
        }
    }
}
