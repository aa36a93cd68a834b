/*
 * Lists agents from the shared ListDataDownline collection and opens TambahDownline to add one.
 * The adapter is built over that collection once in OnCreate, and OnResume tells it to redraw, so
 * changes made to the list while another screen was in front show up on return.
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
    [Activity(Label = "DaftarAgen", Theme = "@style/MyTheme.Base")]
    public class DaftarAgen : Activity
    {
        private ImageButton btnBack;
        private Button btnTambahDownline;
        private ListView LvDaftarAgen;
        private CustomListDaftarAgenAdapter adapter;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ActivityDaftarAgen);
            btnBack = FindViewById<ImageButton>(Resource.Id.ImgArrow);
            btnTambahDownline = FindViewById<Button>(Resource.Id.ButtonTambahDislin);
            LvDaftarAgen = FindViewById<ListView>(Resource.Id.LvDaftarAgen);
            Utils.ChangeColorStatusBar(this);
            adapter = new CustomListDaftarAgenAdapter(ListDataDownline.Items, this);
            LvDaftarAgen.Adapter = adapter;
            btnBack.Click += BtnBack_Click;
            btnTambahDownline.Click += BtnTambahDownline_Click;
        }

        protected override void OnResume()
        {
            base.OnResume();
            // OnResume also runs right after OnCreate, when the adapter is already set; the check
            // skips the refresh only if OnCreate did not get that far.
            if(adapter != null)
            {
                this.RunOnUiThread(() => adapter.NotifyDataSetChanged());
            }
        }

        private void BtnTambahDownline_Click(object sender, EventArgs e)
        {
            Intent b = new Intent(this, typeof(TambahDownline));
            StartActivity(b);
        }

        private void BtnBack_Click(object sender, EventArgs e)
        {
            base.OnBackPressed();
        }
    }
}
