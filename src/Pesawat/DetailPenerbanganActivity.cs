/*
 * Shows the flight detail rows held in ListDataDetailPenerbangan.Items in a list, handing the
 * adapter this activity and the "Jenis" extra from the launching intent. The back button only
 * returns to the previous screen.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using System.Collections.Generic;
using RenreTix.Helper;
using RenreTix.Adapter;
using RenreTix.List;

namespace RenreTix.Pesawat
{
    [Activity(Label = "DetailPenerbanganActivity", Theme = "@style/MyTheme.Base", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class DetailPenerbanganActivity : Activity
    {
        ListView LvDetailPenerbangan;
        CustomListDetailPenerbanganAdapter adapter;
        ImageButton ImgBack;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.DetailPenerbanganActivity);

            LvDetailPenerbangan = FindViewById<ListView>(Resource.Id.LvDetailPenerbangan);
            ImgBack = FindViewById<ImageButton>(Resource.Id.btn_back);

            // Read before the adapter is built, and null if the caller did not supply it.
            string Jenis = this.Intent.GetStringExtra("Jenis");
            Utils.ChangeColorStatusBar(this);

            adapter = new CustomListDetailPenerbanganAdapter(ListDataDetailPenerbangan.Items, this, Jenis);
            LvDetailPenerbangan.Adapter = adapter;

            ImgBack.Click += ImgBack_Click;
        }

        private void ImgBack_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }


    }
}
