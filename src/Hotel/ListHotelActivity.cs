/*
 * Lists the hotels found by the earlier search and loads room data for the hotel the user taps.
 * OnCreate reads the token, the reference and the search summary from the first items of the
 * shared static lists, fills the toolbar and binds CustomListHotelAdapter to
 * List.ListDataHotel.Items. A tap starts HelperHotel.GetHotelRoom on a background task when both
 * the token and the reference are present; otherwise it returns to HotelHomeActivity.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Views;
using Java.Net;
using RenreTix.Adapter;
using static Android.Widget.AdapterView;
using RenreTix.Helper;
using Android.Support.V7.App;
using System.Threading.Tasks;
using Android.Content.Res;
using System.Collections.Generic;
using System;
using System.Globalization;

namespace RenreTix.Hotel
{
    [Activity(Label = "ListHotelActivity", Theme = "@style/MyTheme.Base")]
    public class ListHotelActivity : Activity
    {
        private string Token, RefFM;
        private ImageButton ImgBack;
        private ListView LvListHotel;
        private CustomListHotelAdapter adapter;
        private ProgressDialog ProgressDialog;
        private TextView txtTglToolbar, txtDaerahToolbar, txtJmlMalamToolbar, txtJmlKamarToolbar;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.CarterHotelNotAppLayout);

            ImgBack = FindViewById<ImageButton>(Resource.Id.ImgBack);
            LvListHotel = FindViewById<ListView>(Resource.Id.LvHotelList);
            txtTglToolbar = FindViewById<TextView>(Resource.Id.txtTglToolbar);
            txtDaerahToolbar = FindViewById<TextView>(Resource.Id.txtDaerahToolbar);
            txtJmlMalamToolbar = FindViewById<TextView>(Resource.Id.txtJmlMalamToolbar);
            txtJmlKamarToolbar = FindViewById<TextView>(Resource.Id.txtJmlKamarToolbar);
            Utils.ChangeColorStatusBar(this);

            Token = List.ListDataCoreHotel.Items[0].Token;
            RefFM = List.ListDataCoreHotel.Items[0].RefFM;

            // The check-in string must be in dd-MM-yyyy form, because DateOut parses it with
            // ParseExact and throws on any other format.
            txtTglToolbar.Text = DateOut(List.ListDataGetListHotel.Items[0].CheckIn);
            txtDaerahToolbar.Text = List.ListDataGetListHotel.Items[0].Hotel;
            txtJmlMalamToolbar.Text = List.ListDataGetListHotel.Items[0].LamaMenginap + " Malam";
            txtJmlKamarToolbar.Text = List.ListDataGetListHotel.Items[0].JmlKamar + " Kamar";

            var listHotel = List.ListDataHotel.Items;
            // The adapter and the click handler both index List.ListDataHotel.Items, so the tapped
            // position maps straight to the hotel at that index.
            adapter = new CustomListHotelAdapter(List.ListDataHotel.Items, this);
            LvListHotel.Adapter = adapter;

            LvListHotel.ItemClick += LvListHotel_ItemClick;
            ImgBack.Click += ImgBack_Click;
        }

        private void LvListHotel_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            ProgressDialog ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, false);
            var pos = e.Position;
            // The hotel is read on the UI thread before Task.Run, so the task works with the item
            // that was tapped.
            var hotel = List.ListDataHotel.Items[pos];
            // Both values are needed by the room request; if either is null, the user is sent back
            // to the hotel home screen.
            if (Token != null && RefFM != null)
            {
                Task.Run(() => { HelperHotel.GetHotelRoom(ProgressDialog, this, Token, RefFM,hotel.UrlBisnis,hotel.HargaLama,hotel.Harga); });
            }
            else
            {
                var intent = new Intent(this, typeof(HotelHomeActivity));
                // ClearTop removes every activity above an existing HotelHomeActivity in the task,
                // so that instance ends up on top.
                intent.AddFlags(ActivityFlags.ClearTop);
                StartActivity(intent);
            }
            
        }

        private void ImgBack_Click(object sender, EventArgs e)
        {
            base.OnBackPressed();
        }

        //Convert date
        private static string DateOut(string date)
        {
            CultureInfo culture = new CultureInfo("id-ID");
            DateTime DateInString = DateTime.ParseExact(date, "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
            // The day name is formatted with the Indonesian culture and cut to its first three
            // letters, so "Senin" becomes "Sen".
            string dateString = DateTime.ParseExact(string.Format("{0:dd-MM-yyyy}", DateInString), "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture).ToString("dddd", culture).Remove(3);
            string DateShow = string.Format("{0:dd MMMM yyyy}", DateInString, culture);
            return dateString + ", " + DateShow;


        }

        /// <summary>
        /// Wraps a .NET Action in a Java listener object so that an Android dialog can call it when
        /// the dialog is dismissed.
        /// </summary>
        private sealed class OnDismissListener : Java.Lang.Object, IDialogInterfaceOnDismissListener
        {
            private readonly Action action;

            public OnDismissListener(Action action)
            {
                this.action = action;
            }

            public void OnDismiss(IDialogInterface dialog)
            {
                action.Invoke();
            }
        }

    }
}
