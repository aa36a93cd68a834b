/*
 * Lets the user type a city or hotel name and shows matches in a list backed by the shared
 * ListDataCariHotel.Items. Each query of three or more characters goes to HelperHotel.CariHotel on
 * a background task, together with the token from the launching intent and the shared adapter.
 * Tapping a row writes that row's name into the shared search criteria
 * ListDataGetListHotel.Items[0].Hotel and closes the screen. A lock and a version counter let a
 * background search run only if no newer keystroke has arrived by the time it gets the lock.
 */
using System;

using Android.Widget;
using Android.OS;
using Android.App;
using Android.Net;
using Android.Graphics;
using Android.Content;
using Android.Views;
using Android.Util;
using Android.Views.InputMethods;
using System.Threading.Tasks;
using RenreTix.Helper;
using RenreTix.Adapter;
using RenreTix.List;
using Android.Text;

namespace RenreTix.Hotel
{
    [Activity(Label = "CariHotelActivity", Theme = "@style/MyTheme.Base", WindowSoftInputMode = SoftInput.AdjustResize)]
    public class CariHotelActivity : Activity
    {
        #region Deklarasi
        EditText txtSearch;
        ListView LvSearch;
        ImageView IvArrow, IvDel;
        ProgressDialog ProgressDialog;
        CustomListCariHotelAdapter adapter;
        /// <summary>
        /// Filled from the "Token" intent extra in OnCreate and passed to every search; static, so
        /// it holds the value from the most recently created instance.
        /// </summary>
        internal static string Token;
        readonly object searchLock = new object();
        /// <summary>
        /// Bumped once per qualifying keystroke; a queued search compares its own number against
        /// this to tell whether it is still the latest.
        /// </summary>
        int searchVersion;
        #endregion
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_cari_hotel);
            txtSearch = FindViewById<EditText>(Resource.Id.txtSearch);
            LvSearch = FindViewById<ListView>(Resource.Id.lvSearch);
            IvArrow = FindViewById<ImageView>(Resource.Id.imageView10);
            IvDel = FindViewById<ImageView>(Resource.Id.imageView11);

            Utils.ChangeColorStatusBar(this);
            txtSearch.Hint = "Ketik Kota/Hotel";
            Token = Intent.GetStringExtra("Token") ?? null;
            #region Protocol
            adapter = new CustomListCariHotelAdapter(ListDataCariHotel.Items);
            LvSearch.Adapter = adapter;
            #endregion
            #region Event
            IvArrow.Click += IvArrow_Click;
            IvDel.Click += IvDel_Click;
            txtSearch.TextChanged += TxtCari_TextChanged;
            LvSearch.ItemClick += LvSearch_ItemClick;
            #endregion
        }
        void LvSearch_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var kota = ListDataCariHotel.Items[e.Position].Nama;
            // HotelHomeActivity.OnResume copies Items[0].Hotel into its destination field once
            // this screen closes, so the picked name shows up there.
            ListDataGetListHotel.Items[0].Hotel = kota; 
            OnBackPressed();

        }
        void TxtCari_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Text of one or two characters starts no search and leaves the version unchanged, so
            // deleting down to "ab" does not cancel a search already queued for "abc".
            if (txtSearch.Length() > 2)
            {
                var query = txtSearch.Text;
                // Text and version are both captured on the UI thread before Task.Run, so the task
                // knows which keystroke it belongs to.
                var version = System.Threading.Interlocked.Increment(ref searchVersion);
                Task.Run(() =>
                {
                    lock (searchLock)
                    {
                        // Typing "sur" then "sura" quickly gives versions 1 and 2; if task 1
                        // reaches the lock after the second increment, it sees 1 != 2 and returns,
                        // so only "sura" is searched. The lock also keeps two searches from
                        // running at once.
                        if (version != System.Threading.Volatile.Read(ref searchVersion))
                            return;
                        HelperHotel.CariHotel(null, this, Token, query, 0, adapter);
                    }
                });
            }
        }
        void IvDel_Click(object sender, EventArgs e)
        {
            txtSearch.Text = "";
        }
        void IvArrow_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }
    }
}
