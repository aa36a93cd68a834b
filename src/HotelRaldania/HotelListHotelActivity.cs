/*
 * Shows the hotel search results held in ListDataHotelRaldania, under a header built from the
 * first search entry in ListDataCariHotelRaldania, with a name filter above the list. OnCreate
 * fills the header and binds the full list, and each edit in the search box rebuilds the result
 * field and swaps in a new adapter over it. A tapped row is translated back to its index in the
 * full list by hotel ID. That hotel's details then go to HelperHotel.GetRoom on a background task,
 * together with a progress dialog.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using RenreTix.Adapter;
using RenreTix.Helper;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using List = RenreTix.List;

namespace RenreTix.HotelRaldania
{
    [Activity(Label = "HotelListHotelActivity", Theme = "@style/MyTheme.Base", WindowSoftInputMode = Android.Views.SoftInput.AdjustPan)]
    public class HotelListHotelActivity : Activity
    {
        CustomListHotelRaldaniaAdapter adapter;
        EditText txtCari;
        ImageView IvDel;
        List<List.HotelRaldania> result;
        ListView LvListHotel;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.HotelListHotel);

            ImageButton BtArrow = FindViewById<ImageButton>(Resource.Id.IbArrow);
            LvListHotel = FindViewById<ListView>(Resource.Id.LvListHotel);

            TextView TxtTgl = FindViewById<TextView>(Resource.Id.txtTgl);
            TextView TxtKota = FindViewById<TextView>(Resource.Id.txtKota);
            TextView TxtMalam = FindViewById<TextView>(Resource.Id.txtMalam);
            TextView TxtKamar = FindViewById<TextView>(Resource.Id.txtKamar);
            txtCari = FindViewById<EditText>(Resource.Id.txtCari);
            IvDel = FindViewById<ImageView>(Resource.Id.IvDel);

            Utils.ChangeColorStatusBar(this);

            // The city name is found by matching each city's KodeKota against the search entry's
            // IdKota. With no match, the header city stays empty.
            string tempKota = string.Empty;
            for (int i = 0; i < List.ListDataKotaHotelRaldania.Items.Count; i++)
            {
                if (List.ListDataKotaHotelRaldania.Items[i].KodeKota.Equals(List.ListDataCariHotelRaldania.Items[0].IdKota))
                {
                    tempKota = List.ListDataKotaHotelRaldania.Items[i].Kota;
                    break;
                }
            }

            // Every search value is read from the first entry of ListDataCariHotelRaldania, so
            // that list must hold at least one item before this screen opens.
            TxtTgl.Text = DateOut(List.ListDataCariHotelRaldania.Items[0].TglCekIn);
            TxtKota.Text = tempKota;
            TxtMalam.Text = List.ListDataCariHotelRaldania.Items[0].LamaMenginap + " Malam";
            TxtKamar.Text = List.ListDataCariHotelRaldania.Items[0].JumlahKamar + " Kamar";

            // The adapter is bound to the shared list itself, so until the box is edited, row
            // positions equal indexes in ListDataHotelRaldania.
            adapter = new CustomListHotelRaldaniaAdapter(List.ListDataHotelRaldania.Items, this);
            LvListHotel.Adapter = adapter;

            BtArrow.Click += delegate
            {
                OnBackPressed();
            };

            IvDel.Click += delegate
            {
                // Clearing the text raises TextChanged, which rebuilds the list with every hotel,
                // since an empty string is found in any name.
                txtCari.Text = "";
            };

            LvListHotel.ItemClick += LvListHotel_ItemClick;
            txtCari.TextChanged += TxtCari_TextChanged;
        }

        /// <summary>
        /// Keeps each hotel whose Nama contains the typed text anywhere, ignoring case; typing "ra"
        /// keeps names holding "Ra" or "RA". A new adapter over result is built on every change.
        /// </summary>
        private void TxtCari_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            var data = txtCari.Text;
            result = new List<List.HotelRaldania>();
            foreach (List.HotelRaldania hdd in List.ListDataHotelRaldania.Items)
            {
                if (hdd.Nama.IndexOf(data, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    result.Add(hdd);
                }
            }
            LvListHotel.Adapter = new CustomListHotelRaldaniaAdapter(result, this);
        }

        private void LvListHotel_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {

            var position = e.Position;

            // Any text in the box, spaces included, filters the list, so the tapped row is mapped
            // back to the full list.
            if (txtCari.Text.Length > 0)
            {
                // The ID of the filtered row is looked up in the full list, and the first equal ID
                // wins. If nothing matches, position keeps the filtered index.
                var Id = result[e.Position].ID;
                for (int i = 0; i < List.ListDataHotelRaldania.Items.Count; i++)
                {
                    if (List.ListDataHotelRaldania.Items[i].ID.Equals(Id))
                    {
                        position = i;
                        break;
                    }
                }

            }

            // The dialog is created on the UI thread before the task starts, then handed to
            // GetRoom along with this activity.
            ProgressDialog ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, false);
            Task.Run(() =>
            {
                // The mapped index into the full list is passed as the position text.
                HelperHotel.GetRoom(ProgressDialog, this, List.ListDataHotelRaldania.Items[position].ID, List.ListDataHotelRaldania.Items[position].RefFM, position.ToString(), List.ListDataHotelRaldania.Items[position].InternalCode, List.ListDataHotelRaldania.Items[position].Nama, List.ListDataHotelRaldania.Items[position].Alamat);
            });
        }

        /// <summary>
        /// Turns a dd-MM-yyyy string into header text in the id-ID culture: a three-letter weekday
        /// name, a comma, then the day, full month name and year. Input not in exactly that form
        /// makes ParseExact throw a FormatException.
        /// </summary>
        static string DateOut(string date)
        {
            CultureInfo hun = new CultureInfo("id-ID");

            var dtt = DateTime.ParseExact(date, "dd-MM-yyyy", CultureInfo.InvariantCulture);
            // The date is formatted back to dd-MM-yyyy and parsed again, which gives the same day.
            // Only its weekday name in id-ID is kept, cut to the first three characters by
            // Remove(3).
            string tanggal = DateTime.ParseExact(string.Format("{0:dd-MM-yyyy}", dtt), "dd-MM-yyyy", CultureInfo.InvariantCulture).ToString("dddd", hun).Remove(3);
            string jam = (String.Format(hun, "{0:dd MMMM yyyy}", dtt));

            return tanggal + ", " + jam;
        }
    }
}
