/*
 * A hotel search form. Date and count choices write straight back into the shared criteria, while
 * OnResume turns the country, city and passport codes into display names by looking them up in the
 * shared code lists. Choosing a room count rebuilds ListDataJumlahKamarRaldania with one default
 * entry per room and resizes the room list to fit. Whenever the check-in date or the night count
 * changes, the check-out date is recomputed through DateOut as check-in plus nights. The search
 * button runs HelperTiket.LoginTiket on a background thread behind a progress dialog.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Glide = Com.Bumptech.Glide.Glide;
using RenreTix.Adapter;
using RenreTix.List;
using RenreTix.Helper;

namespace RenreTix.HotelRaldania
{
    /// <summary>
    /// Search form. It reads and writes the shared ListDataCariHotelRaldania.Items[0] criteria, and
    /// the picker screens it opens change those same criteria.
    /// </summary>
    [Activity(Label = "HotelHomeActivity", Theme = "@style/MyTheme.Base")]
    public class HotelHomeActivity : Activity
    {
        private EditText txtPassport, txtKota, txtNegara, txtJmlKamar, txtLamaMenginap, txtTglCheckOut;
        private ListView lvkamar; 
        private ProgressDialog ProgressDialog;
        /// <summary>
        /// Static snapshots of field text taken at the end of OnCreate's setup. OnResume compares
        /// them with the current field text to decide which name lookups to run.
        /// </summary>
        public static string tempPassport, tempKota, tempNegara;
        private CustomListJumlahKamarWisata adapter;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.HotelHome);
            ImageButton btnback = FindViewById<ImageButton>(Resource.Id.Back);
            txtNegara = FindViewById<EditText>(Resource.Id.txtNegara);
            txtKota = FindViewById<EditText>(Resource.Id.txtKota);
            EditText txtTglCheckIn = FindViewById<EditText>(Resource.Id.txtTglCheckIn);
            txtTglCheckOut = FindViewById<EditText>(Resource.Id.txtTglCheckOut);
            txtLamaMenginap = FindViewById<EditText>(Resource.Id.txtLamaMenginap);
            txtPassport = FindViewById<EditText>(Resource.Id.txtPassport);
            Button btnCari = FindViewById<Button>(Resource.Id.btnCari);
            txtJmlKamar = FindViewById<EditText>(Resource.Id.txtJmlKamar);
            lvkamar = FindViewById<ListView>(Resource.Id.lvkamar);
            // The stored dates must be "dd-MM-yyyy" strings; ParseExact throws FormatException for
            // any other shape. They are shown through Date as a short weekday name plus
            // dd/MM/yyyy.
            txtTglCheckIn.Text = Date(DateTime.ParseExact(ListDataCariHotelRaldania.Items[0].TglCekIn,"dd-MM-yyyy",System.Globalization.CultureInfo.InvariantCulture));
            txtTglCheckOut.Text = Date(DateTime.ParseExact(ListDataCariHotelRaldania.Items[0].TglCekOut,"dd-MM-yyyy",System.Globalization.CultureInfo.InvariantCulture));

            // Looks up the city name for the stored IdKota. There is no break, so the last match
            // wins, and with no match the field keeps its layout text.
            for (var i = 0; i < ListDataKotaHotelRaldania.Items.Count; i++)
            {
                var kode = ListDataKotaHotelRaldania.Items[i].KodeKota;
                if (ListDataCariHotelRaldania.Items[0].IdKota.Equals(kode))
                {
                    txtKota.Text = ListDataKotaHotelRaldania.Items[i].Kota;
                }
            }

            tempPassport = txtNegara.Text;
            tempKota = txtKota.Text;
            tempNegara = txtNegara.Text;
            Utils.ChangeColorStatusBar(this);

            // Same full-height sizing as in HandleClickJml: the measured row heights, plus the
            // dividers, plus 10 pixels.
            adapter = new CustomListJumlahKamarWisata(ListDataJumlahKamarRaldania.Items,this);
            lvkamar.Adapter = adapter;
            int totalHeight = 0;
            for (int i = 0; i < adapter.Count; i++)
            {
                View mView = adapter.GetView(i, null, lvkamar);

                mView.Measure(0, 0);

                totalHeight += mView.MeasuredHeight;
            }

            var params1 = lvkamar.LayoutParameters;
            params1.Height = totalHeight + (lvkamar.DividerHeight * (adapter.Count - 1)) + 10;

            txtPassport.Click += (a, b) =>
            {
                Intent a1 = new Intent(this, typeof(HotelPilihPassportActivity));
                StartActivity(a1);
            };

            txtNegara.Click += (a, b) =>
            {
                Intent a1 = new Intent(this, typeof(HotelPilihNegaraActivity));
                StartActivity(a1);
            };

            txtLamaMenginap.Click += (a, b) =>
            {
                Utils.PopUpHotelDialog("Berapa Malam ?", this, 1, 8, 2, HandleClickJml, 1);
            };

            txtJmlKamar.Click += (a, b) => 
            {
                Utils.PopUpHotelDialog("Berapa Kamar ?", this, 1, 5, 1, HandleClickJml, 1);
            };

            txtKota.Click += (a, b) =>
            {
                Intent a1 = new Intent(this, typeof(HotelPilihKotaActivity));
                StartActivity(a1);
            };

            btnCari.Click += (a, b) =>
            {
                ProgressDialog = Utils.SetProgressDialog(this, "", "Mencari Hotel...", true, false);
                // The progress dialog is kept in a field and handed to LoginTiket, which runs on a
                // thread-pool thread. The arguments "0", "" and "Hotel" are passed through
                // unchanged.
                Task.Run(() =>
                {
                    HelperTiket.LoginTiket(ProgressDialog, this, "0", "","Hotel");
                });
            };

            txtTglCheckIn.Click += (a, b) =>
            { 
                Utils.typeDate = 1;
                Utils.DatePickerFragment.NewInstance((time) =>
                {
                    // The picked date is stored as "dd-MM-yyyy". The check-out date is then
                    // recomputed from it using the current LamaMenginap, so a stay of 3 nights
                    // always moves check-out three days past the new check-in.
                    ListDataCariHotelRaldania.Items[0].TglCekIn = string.Format("{0:dd-MM-yyyy}", time);
                    DateTime Tglekin = DateTime.ParseExact(string.Format("{0:dd-MM-yyyy}", time), "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    // Takes the Indonesian weekday name and keeps only its first three characters.
                    // Remove(3) needs the name to have at least three characters.
                    var day = Tglekin.ToString("dddd", new System.Globalization.CultureInfo("id-ID")).Remove(3);
                    var TglCekOut = DateOut(string.Format("{0:dd-MM-yyyy}", time), ListDataCariHotelRaldania.Items[0].LamaMenginap);
                    ListDataCariHotelRaldania.Items[0].TglCekOut = TglCekOut;
                    DateTime tgl = DateTime.ParseExact(ListDataCariHotelRaldania.Items[0].TglCekOut, "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);

                    txtTglCheckIn.Text = day + ", " + string.Format("{0:dd/MM/yyyy}", time);
                    txtTglCheckOut.Text = Date(tgl);
                }).Show(FragmentManager, Utils.DatePickerFragment.TAG);
            };

            btnback.Click += (a, b) =>
            {
                OnBackPressed();
            };
        }

        /// <summary>
        /// A callback from the count dialogs, branching on type. Type 1 replaces the whole room
        /// list, which drops any guest data entered earlier. It creates Qty entries numbered "1" to
        /// Qty, each defaulting to "Double" with empty strings and Merokok false, then resizes the
        /// list. For example, choosing 3 gives IndexKamar values "1", "2" and "3".
        /// </summary>
        private void HandleClickJml(string Jumlah, int type) 
        {
            if (type == 1)
            {
                txtJmlKamar.Text = Jumlah + " Kamar";
                ListDataJumlahKamarRaldania.Items.Clear();
                var Qty = Convert.ToInt32(Jumlah);
                for (int i = 1; i < (Qty + 1); i++)
                {
                    ListDataJumlahKamarRaldania.Items.Add(new JumlahKamarRaldania
                    {
                        IndexKamar = "" + i,
                        JenisKamar = "Double",
                        Email = "",
                        Catatan = "",
                        Merokok = false,
                        Tamu = "",
                        SpecialRequest = ""
                    });
                }
                adapter.NotifyDataSetChanged();
                int totalHeight = 0;

                for (int i = 0; i < adapter.Count; i++)
                {
                    View mView = adapter.GetView(i, null, lvkamar);

                    mView.Measure(0, 0);

                    totalHeight += mView.MeasuredHeight;
                }

                var params1 = lvkamar.LayoutParameters;
                params1.Height = totalHeight + (lvkamar.DividerHeight * (adapter.Count - 1)) + 10;
            }
            else
            if (type == 2)
            {
                txtLamaMenginap.Text = Jumlah + " Malam";
                // Type 2 stores the night count first, because DateOut then reads it back from the
                // criteria to derive check-out from the stored check-in.
                ListDataCariHotelRaldania.Items[0].LamaMenginap = Jumlah;
                var TglCekOut = DateOut(ListDataCariHotelRaldania.Items[0].TglCekIn, ListDataCariHotelRaldania.Items[0].LamaMenginap);
                ListDataCariHotelRaldania.Items[0].TglCekOut = TglCekOut;
                DateTime tgl = DateTime.ParseExact(ListDataCariHotelRaldania.Items[0].TglCekOut, "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
                txtTglCheckOut.Text = Date(tgl);
            }           
        }

        /// <summary>
        /// Each lookup block runs only when its static snapshot differs from the field's current
        /// text.
        /// </summary>
        protected override void OnResume()
        {
            if (tempPassport != txtPassport.Text)
            {
                for (var i = 0; i < ListDataPassportHotelRaldania.Items.Count; i++)
                {
                    var kode = ListDataPassportHotelRaldania.Items[i].Kode;
                    if (kode.Equals(ListDataCariHotelRaldania.Items[0].IdPassport))
                    {
                        txtPassport.Text = ListDataPassportHotelRaldania.Items[i].Nama;
                    }
                }
            }

            if (tempNegara != txtNegara.Text)
            {
                for (var i = 0; i < ListDataNegaraHotelRaldania.Items.Count; i++)
                { 
                    var kode = ListDataNegaraHotelRaldania.Items[i].KodeNegara;
                    if (kode.Equals(ListDataCariHotelRaldania.Items[0].IdNegara))
                    {
                        txtNegara.Text = ListDataNegaraHotelRaldania.Items[i].Negara;
                    }
                }
                // A country change also resets IdKota to the first city listed for that country.
                // The break keeps the first match, so the city field always follows the newly
                // chosen country.
                for (var i = 0; i < ListDataKotaHotelRaldania.Items.Count; i++)
                {
                    var kode = ListDataKotaHotelRaldania.Items[i].KodeNegara;
                    if (kode.Equals(ListDataCariHotelRaldania.Items[0].IdNegara))
                    {
                        ListDataCariHotelRaldania.Items[0].IdKota = ListDataKotaHotelRaldania.Items[i].KodeKota;
                        txtKota.Text = ListDataKotaHotelRaldania.Items[i].Kota;
                        break;
                    }
                }
            }


            // Runs after the country block, so a city that block has just set is mapped to its
            // name here as well.
            if (tempKota != txtKota.Text)
            {
                for (var i = 0; i < ListDataKotaHotelRaldania.Items.Count; i++)
                {
                    var kode = ListDataKotaHotelRaldania.Items[i].KodeKota;
                    if (kode.Equals(ListDataCariHotelRaldania.Items[0].IdKota))
                    {
                        txtKota.Text = ListDataKotaHotelRaldania.Items[i].Kota;
                    }
                }
            }

            if (adapter != null)
            {
                adapter.NotifyDataSetChanged();
            }
            base.OnResume();
        }

        /// <summary>
        /// Formats a date as a three-letter Indonesian weekday name, a comma and dd/MM/yyyy. The
        /// format-then-parse round trip drops the time of day.
        /// </summary>
        private static string Date(DateTime time)
        {
            var day = DateTime.ParseExact(string.Format("{0:dd-MM-yyyy}", time), "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture).ToString("dddd", new System.Globalization.CultureInfo("id-ID")).Remove(3);
            return day + ", " + string.Format("{0:dd/MM/yyyy}", time);
        }

        public static string DateOut(string date, string days) // Added function to Add/Sub days.
        {
            // The input must be "dd-MM-yyyy", and days must convert to an int. A negative value
            // moves the date backwards.
            DateTime unixDate1 = DateTime.ParseExact(date, "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
            DateTime unixEpochStart = new DateTime(1970, 01, 01);
            TimeSpan UnixTime = unixDate1 - unixEpochStart;
            int daysInt = Convert.ToInt32(days);
            // UnixTime.Days counts whole days since the epoch; it is exact here because the parsed
            // date falls at midnight. The night count is added, and the total is converted to
            // milliseconds.
            Int64 milliseconds = (Int64)TimeSpan.FromDays(UnixTime.Days + (daysInt)).TotalMilliseconds;
            var d = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Rebuilds the date by adding those milliseconds to the UTC epoch, converts it to
            // device local time, and returns it in the same "dd-MM-yyyy" format as the input.
            var dd = d.AddMilliseconds(milliseconds).ToLocalTime(); // get End Date 
            return string.Format("{0:dd-MM-yyyy}",dd);  
        }
    }
}
