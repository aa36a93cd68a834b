/*
 * Shows a hotel's full description, passed in the "Deskripsi" intent extra, which
 * DetailHotelActivity fills from ListDataDekripsiHotel.Items[0], and closes on the back button.
 */
using System;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using Android.Graphics;
using Java.Lang;

namespace RenreTix.Hotel
{
    [Activity(Label = "DeskripsiHotelActivity", Theme = "@style/MyTheme.Base")]
    public class DeskripsiHotelActivity : Activity
    {
        TextView txtDeskripsi;
        ImageButton ImgBack;
        static string Deskripsi;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_deskripsi_hotel);

            txtDeskripsi = FindViewById<TextView>(Resource.Id.txtDeskripsi);
            ImgBack = FindViewById<ImageButton>(Resource.Id.imageBtn2);

            Utils.ChangeColorStatusBar(this);

            Deskripsi = Intent.GetStringExtra("Deskripsi") ?? null;

            // Without the extra, the text view keeps whatever the layout gives it.
            if (Deskripsi != null)
            {
                txtDeskripsi.Text = Deskripsi;
            }

            ImgBack.Click += ImgBack_Click;
        }

        void ImgBack_Click(object sender, EventArgs e)
        {
            this.OnBackPressed();
        }
    }
}
