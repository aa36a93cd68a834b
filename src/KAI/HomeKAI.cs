/*
 * Search form for a train schedule: it takes a start and end station, a travel date and two
 * passenger counts, then starts the search on a background thread. Station choices live in the two
 * slots of the shared List.ListDataKeretaFIX. OnCreate seeds the slots by code from
 * List.ListDataKereta, CariStation opens another activity with a slot index, and OnResume redraws
 * both slots. The date is held twice: as display text and as the static tglBrngkt sent with the
 * request. Picking a SpinDewasa count rebuilds the SpinBayi choices so that the second count never
 * exceeds the first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using RenreTix.Helper;

namespace RenreTix.KAI
{
    [Activity(Label = "HomeKAI", Theme = "@style/MyTheme.Base", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class HomeKAI : Activity
    {
        TextView txtTglKai, txtKodeSts, txtNamaSts, txtKodeStsTujuan, txtNamaStsTujuan,TvBayi;
        ImageView ImgBack;
        ArrayAdapter adapterBayi;
        Spinner SpinBayi, SpinDewasa;
        Android.Support.V7.Widget.CardView CvAwal, CvTujuan;
        Button ButtonCari;
        ProgressDialog ProgressDialog;

        /// <summary>
        /// Spinner choices kept as text. JmlBayi is replaced whole on each SpinDewasa change, never
        /// edited in place.
        /// </summary>
        List<string> JmlDewasa = new List<string>();
        List<string> JmlBayi = new List<string>();

        /// <summary>
        /// Departure date in yyyy-MM-dd form, sent with the search. Being static, it is shared by
        /// all instances and keeps the last picked date until OnCreate resets it to today.
        /// </summary>
        static string tglBrngkt;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.HomeKAI);

            ImgBack = FindViewById<ImageView>(Resource.Id.ImgBack);
            SpinDewasa = FindViewById<Spinner>(Resource.Id.SpinDewasa);
            SpinBayi = FindViewById<Spinner>(Resource.Id.SpinBayi);
            CvAwal = FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.CvAwal);
            CvTujuan = FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.CvTujuan);
            TvBayi = FindViewById<TextView>(Resource.Id.TvBayi);
            txtKodeSts = FindViewById<TextView>(Resource.Id.txtKodeSts);
            txtNamaSts = FindViewById<TextView>(Resource.Id.txtNamaSts);
            txtKodeStsTujuan = FindViewById<TextView>(Resource.Id.txtKodeStsTujuan);
            txtNamaStsTujuan = FindViewById<TextView>(Resource.Id.txtNamaStsTujuan);
            txtTglKai = FindViewById<TextView>(Resource.Id.txtTglKai);
            ButtonCari = FindViewById<Button>(Resource.Id.ButtonCari);

            Utils.ChangeColorStatusBar(this);

            // SpinDewasa offers 1 to 4. The initial SpinBayi list of 0 to 1 matches the first
            // SpinDewasa choice, 1.
            JmlDewasa.Add("1");
            JmlDewasa.Add("2");
            JmlDewasa.Add("3");
            JmlDewasa.Add("4");

            JmlBayi.Add("0");
            JmlBayi.Add("1");

            txtTglKai.Text = string.Format("{0:dd-MM-yyyy}", DateTime.Now);
            tglBrngkt = string.Format("{0:yyyy-MM-dd}", DateTime.Now);

            // Seeds slot 0 with the entry coded "GMR" and slot 1 with the entry coded "BD". Each
            // match overwrites its slot, so a later duplicate code wins. If a code is absent, its
            // slot keeps whatever it held before. ListDataKeretaFIX must already hold two items.
            for (int i = 0; i < List.ListDataKereta.Items.Count; i++)
            {
                if (List.ListDataKereta.Items[i].KodeStation.Equals("GMR"))
                {
                    List.ListDataKeretaFIX.Items[0].KodeStation = List.ListDataKereta.Items[i].KodeStation;
                    List.ListDataKeretaFIX.Items[0].NamaStation = List.ListDataKereta.Items[i].NamaStation;
                    List.ListDataKeretaFIX.Items[0].KotaStation = List.ListDataKereta.Items[i].KotaStation;
                }

                if (List.ListDataKereta.Items[i].KodeStation.Equals("BD"))
                {
                    List.ListDataKeretaFIX.Items[1].KodeStation = List.ListDataKereta.Items[i].KodeStation;
                    List.ListDataKeretaFIX.Items[1].NamaStation = List.ListDataKereta.Items[i].NamaStation;
                    List.ListDataKeretaFIX.Items[1].KotaStation = List.ListDataKereta.Items[i].KotaStation;
                }
            }

            txtKodeSts.Text = List.ListDataKeretaFIX.Items[0].KodeStation;
            txtNamaSts.Text = List.ListDataKeretaFIX.Items[0].NamaStation;
            txtKodeStsTujuan.Text = List.ListDataKeretaFIX.Items[1].KodeStation;
            txtNamaStsTujuan.Text = List.ListDataKeretaFIX.Items[1].NamaStation;

            ArrayAdapter adapterOutlet = new ArrayAdapter(this, Android.Resource.Layout.SimpleSpinnerItem, JmlDewasa);
            adapterOutlet.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            SpinDewasa.Adapter = adapterOutlet;
            SpinDewasa.SetSelection(0);

            adapterBayi = new ArrayAdapter(this, Android.Resource.Layout.SimpleSpinnerItem, JmlBayi);
            adapterBayi.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            SpinBayi.Adapter = adapterBayi;
            SpinBayi.SetSelection(0);

            txtTglKai.Click += TxtTglKai_Click;
            ImgBack.Click += ImgBack_Click;
            CvAwal.Click += CvAwal_Click;
            CvTujuan.Click += CvTujuan_Click;
            ButtonCari.Click += ButtonCari_Click;

            // Only SpinDewasa is watched; the SpinBayi value is read directly when the search
            // starts.
            SpinDewasa.ItemSelected += SpinDewasa_ItemSelected;
        }

        /// <summary>
        /// Re-reads both slots each time the screen comes back, so changes made to them while
        /// another activity was in front show up here.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            txtKodeSts.Text = List.ListDataKeretaFIX.Items[0].KodeStation;
            txtNamaSts.Text = List.ListDataKeretaFIX.Items[0].NamaStation;
            txtKodeStsTujuan.Text = List.ListDataKeretaFIX.Items[1].KodeStation;
            txtNamaStsTujuan.Text = List.ListDataKeretaFIX.Items[1].NamaStation;
        }

        /// <summary>
        /// Position p means the value p + 1 in SpinDewasa, and SpinBayi then offers 0 to p + 1. For
        /// example, position 2 (value "3") gives "0","1","2","3". Each rebuild resets SpinBayi to
        /// index 0, so its earlier choice is lost.
        /// </summary>
        private void SpinDewasa_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (e.Position == 0)
            {
                JmlBayi = new List<string>()
                {
                    "0",
                    "1"
                };

                ChangeAdapterBayi();
            }

            if (e.Position == 1)
            {
                JmlBayi = new List<string>()
                {
                    "0",
                    "1",
                    "2"
                };

                ChangeAdapterBayi();
            }

            if (e.Position == 2)
            {
                JmlBayi = new List<string>()
                {
                    "0",
                    "1",
                    "2",
                    "3"
                };

                ChangeAdapterBayi();
            }

            if (e.Position == 3)
            {
                JmlBayi = new List<string>()
                {
                    "0",
                    "1",
                    "2",
                    "3",
                    "4"
                };

                ChangeAdapterBayi();
            }
        }

        private void ButtonCari_Click(object sender, EventArgs e)
        {
            // Refuses a search whose two slots have the same KodeStation; the popup is shown and
            // no dialog or task is started.
            if (List.ListDataKeretaFIX.Items[0].KodeStation.Equals(List.ListDataKeretaFIX.Items[1].KodeStation))
            {
                Utils.PopUpReplay("Stasiun awal dan tujuan tidak boleh sama", this);
                return;
            }

            ProgressDialog = Utils.SetProgressDialog(this, "", "Mencari Jadwal Kereta...", true, false);

            Task.Run(() =>
            {                
                // The two counts are joined with a single backslash, because the @ string is
                // verbatim, so 2 and 1 become "2\1". The dialog, this activity, "0" and tglBrngkt
                // are handed to the helper together with that text.
                HelperTiket.LoginTiket(ProgressDialog, this, "0", tglBrngkt, SpinDewasa.SelectedItem + @"\" + SpinBayi.SelectedItem);
            });
        }

        private void CvTujuan_Click(object sender, EventArgs e)
        {
            CariStation(1);
        }

        private void CvAwal_Click(object sender, EventArgs e)
        {
            CariStation(0);
        }

        private void ImgBack_Click(object sender, EventArgs e)
        {
            base.OnBackPressed();
        }

        private void TxtTglKai_Click(object sender, EventArgs e)
        {
            // Sets the shared static Utils.typeDate to 2 before opening the Utils picker;
            // DetailPenumpangActivity sets 3 for its own picker.
            Utils.typeDate = 2;
            Utils.DatePickerFragment.NewInstance(time =>
            {
                // Both date forms are updated together so that the shown text and the request
                // value stay in step.
                txtTglKai.Text = string.Format("{0:dd-MM-yyyy}", time);
                tglBrngkt = string.Format("{0:yyyy-MM-dd}", time);
            }).Show(FragmentManager, Utils.DatePickerFragment.TAG);
        }

        /// <summary>
        /// Empties the old adapter, then binds a new one built from the current JmlBayi. It must
        /// run after JmlBayi is replaced, since the new adapter is created from that list.
        /// </summary>
        private void ChangeAdapterBayi()
        {
            adapterBayi.Clear();
            adapterBayi = new ArrayAdapter(this, Android.Resource.Layout.SimpleSpinnerItem, JmlBayi);
            adapterBayi.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            SpinBayi.Adapter = adapterBayi;
            SpinBayi.SetSelection(0);
        }

        /// <summary>
        /// The index sent as the "Num" extra matches the ListDataKeretaFIX slot: 0 from CvAwal, 1
        /// from CvTujuan.
        /// </summary>
        private void CariStation(int position)
        {
            Intent intent = new Intent(Android.App.Application.Context, typeof(CariStationActivity));
            intent.PutExtra("Num", position.ToString());
            base.StartActivity(intent);
        }

        /// <summary>
        /// Unix epoch in UTC, used to produce the millisecond values that DatePicker.MinDate takes.
        /// </summary>
        private static readonly DateTime Jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// Milliseconds from the epoch to now in UTC. Used as MinDate, so days before today cannot
        /// be picked.
        /// </summary>
        private static long CurrentTimeMillis()
        {
            return (long)(DateTime.UtcNow - Jan1st1970).TotalMilliseconds;
        }


        /// <summary>
        /// Upper date limit: the whole days from the epoch to now, plus the day counts of the
        /// current month, the next month and the month three ahead, each looked up in the current
        /// year. For month lengths of 31, 28 and 30, the limit falls 89 days after today's day
        /// count, at the start of that day.
        /// </summary>
        private static long SetMaxDate()
        {
            DateTime serverTimeNow = DateTime.Now;
            DateTime unixEpochStart = new DateTime(1970, 1, 1);

            TimeSpan timeSinceEpoch = serverTimeNow - unixEpochStart;

            int totalDaysInMonth = DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month);
            int totalDaysInSecondMonth = DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.AddMonths(1).Month);

            int totalMonth = totalDaysInMonth + totalDaysInSecondMonth + DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.AddMonths(3).Month);

            return (long)TimeSpan.FromDays(timeSinceEpoch.Days + totalMonth).TotalMilliseconds;
        }

        /// <summary>
        /// Date picker dialog that reports the picked day through the callback given to
        /// NewInstance. The default handler is an empty delegate, so a fragment created directly
        /// ignores the pick.
        /// </summary>
        public class DatePickerFragment : DialogFragment, DatePickerDialog.IOnDateSetListener
        {
            public static readonly string TAG = "X:" + typeof(DatePickerFragment).Name.ToUpper();
            Action<DateTime> _dateSelectedHandler = delegate { };
            public static DatePickerFragment NewInstance(Action<DateTime> onDateSelected)
            {
                DatePickerFragment frag = new DatePickerFragment();
                frag._dateSelectedHandler = onDateSelected;
                return frag;
            }

            public override Dialog OnCreateDialog(Bundle savedInstanceState)
            {
                // Android months are 0-based, hence Month - 1 here and monthOfYear + 1 in
                // OnDateSet. The third month opens as 2, and a pick of 2 becomes month 3.
                DatePickerDialog dialog = new DatePickerDialog(Activity,
                                                               this,
                                                               DateTime.Now.Year,
                                                               DateTime.Now.Month-1,
                                                               DateTime.Now.Day);

                dialog.DatePicker.MinDate = HomeKAI.CurrentTimeMillis(); 
                dialog.DatePicker.MaxDate = HomeKAI.SetMaxDate(); 

                return dialog;
            }

            public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
            {
                DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);

                _dateSelectedHandler(selectedDate);
            }

        }
    }
}
