/*
 * Hotel search form that seeds the shared criteria in ListDataGetListHotel.Items[0] with defaults:
 * placeholder destination, check-in today, one night, two guests, one room. It then shows them and
 * updates them as the user picks a date or a count. Check-out is never chosen directly; it is
 * recomputed from check-in and nights whenever either changes. Picking a destination opens
 * CariHotelActivity, which writes the name back into Items[0] for OnResume to show. Searching
 * checks the inputs and the token in ListDataCoreHotel.Items[0], then runs HelperHotel.GetHotel on
 * a thread that is aborted when the progress dialog is dismissed.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using Android.Views;
using Android.Locations;
using Android.Provider;
using Android.Runtime;
using Android.Gms.Maps;
using Plugin.Clipboard;
using Android;
using Toolbar = Android.Support.V7.Widget.Toolbar;
using DialogFragment = Android.Support.V4.App.DialogFragment;
using RenreTix.Helper;
using RenreTix.Hotel;
using RenreTix.List;
using System.Threading;
using System.Threading.Tasks;
using System.Globalization;
using Android.Content.PM;
using Android.Support.V4.Content;
using Android.Media;
using Android.Net;
using Android.Net.Wifi;

namespace RenreTix.Hotel
{
    [Activity(Label = "HotelHome", Theme = "@style/MyTheme.Base")]
    public class HotelHomeActivity : Activity
    {
        #region Deklarasi
        private readonly string[] PermissionsLocation = { Manifest.Permission.AccessFineLocation };

        /// <summary>
        /// Copied from ListDataCoreHotel.Items[0] in OnCreate; the handlers below read the list
        /// entry directly instead.
        /// </summary>
        static string Token;
        /// <summary>
        /// Indonesian culture, used only for weekday names.
        /// </summary>
        static CultureInfo culture = new CultureInfo("id-ID");
        ImageButton ImgBack;
        Button btnCariHotel;
        EditText txtTujuan, txtJmlTamu, txtJmlKamar, txtLamaMenginap, txtTglCheckIn, txtTglCheckOut;
        ProgressDialog ProgressDialog;

        //location
        private const int RequestPermissionsLocationId = 1;
        LocationManager locationManager;
        string locationProvider;
        Location currentLocation;
        Geocoder geoCoder;
        static bool IsLock;
        #endregion

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_home_hotel);
            txtTujuan = FindViewById<EditText>(Resource.Id.txtTujuan);
            txtJmlTamu = FindViewById<EditText>(Resource.Id.txtJmltamu);
            txtJmlKamar = FindViewById<EditText>(Resource.Id.txtJmlKamar);
            txtLamaMenginap = FindViewById<EditText>(Resource.Id.txtLamaMenginap);
            txtTglCheckIn = FindViewById<EditText>(Resource.Id.txtTglCheckIn);
            txtTglCheckOut = FindViewById<EditText>(Resource.Id.txtTglCheckOut);

            ImgBack = FindViewById<ImageButton>(Resource.Id.imageBtn2);
            btnCariHotel = FindViewById<Button>(Resource.Id.btnCariHotel);

            Utils.ChangeColorStatusBar(this);

            // Guarantees Items[0] exists, so every later Items[0] access has an entry; an empty
            // Token is what the handlers treat as not logged in.
            if (ListDataCoreHotel.Items.Count == 0) ListDataCoreHotel.Items.Add(new CoreHotel { Token = "", RefFM = "" });
            Token = ListDataCoreHotel.Items[0].Token;

            txtTujuan.Text = "Cari Kota/Hotel";
            txtTglCheckIn.Text = Date(DateTime.Now);
            // Items[0] is the search criteria that every other screen reads and writes; each
            // OnCreate replaces it with a fresh entry.
            ListDataGetListHotel.Items.Clear();
            ListDataGetListHotel.Items.Add(new GetListHotel()
            {
                Hotel = txtTujuan.Text,
                LamaMenginap = "1",
                CheckIn = string.Format("{0:dd-MM-yyyy}", DateTime.Now),
                CheckOut = "",
                JmlTamu = "2",
                JmlKamar = "1"
            });

            // Default check-out is today plus LamaMenginap ("1"), i.e. tomorrow; it is stored as
            // dd-MM-yyyy and parsed back only to format it for display.
            var TglChekOut = DateOut(string.Format("{0:dd-MM-yyyy}", DateTime.Now), ListDataGetListHotel.Items[0].LamaMenginap);
            ListDataGetListHotel.Items[0].CheckOut = TglChekOut;
            var Out = DateTime.ParseExact(ListDataGetListHotel.Items[0].CheckOut, "dd-MM-yyyy", CultureInfo.InvariantCulture);
            txtTglCheckOut.Text = Date(Out);
            txtJmlTamu.Text = ListDataGetListHotel.Items[0].JmlTamu + " Tamu";
            txtJmlKamar.Text = ListDataGetListHotel.Items[0].JmlKamar + " Kamar";
            txtLamaMenginap.Text = ListDataGetListHotel.Items[0].LamaMenginap + " Malam";

            ImgBack.Click += ImgBack_Click;
            btnCariHotel.Click += BtnCariHotel_Click;
            txtTujuan.Click += TxtTujuan_Click;
            txtJmlTamu.Click += TxtJmlTamu_Click;
            txtJmlKamar.Click += TxtJmlKamar_Click;
            txtLamaMenginap.Click += TxtLamaMenginap_Click;
            txtTglCheckIn.Click += TxtTglCheckIn_Click;
        }

        protected override void OnPause()
        {
            base.OnPause();
        }
        protected override void OnResume()
        {
            // Runs after OnCreate as well as after returning from CariHotelActivity, so the field
            // shows whatever Hotel now holds: the placeholder or the picked name.
            txtTujuan.Text = ListDataGetListHotel.Items[0].Hotel;
            base.OnResume();
        }

        /// <summary>
        /// Counts whole days from the Unix epoch to the given date and adds the night count. It
        /// turns the total into milliseconds from the UTC epoch, converts that to local time and
        /// formats it as dd-MM-yyyy. For example, t1.Days = 100 with days "2" gives 102 days, or
        /// 8,812,800,000 ms. The days string must parse as an int and date must match dd-MM-yyyy,
        /// or the conversions throw.
        /// </summary>
        static string DateOut(string date, string days)
        {
            int add = Convert.ToInt32(days);
            var Date = DateTime.ParseExact(date, "dd-MM-yyyy", CultureInfo.InvariantCulture);
            var data1 = new DateTime(1970, 01, 01);
            var t1 = Date - data1;

            // Convert it in Milliseconds
            long milliseconds = (long)TimeSpan.FromDays(t1.Days + add).TotalMilliseconds;

            // Create a DateTime and add the Milliseconds, so you will see the converted Date
            var dt1 = new DateTime(1970, 01, 01, 0, 0, 0, DateTimeKind.Utc);
            var dt2 = dt1.AddMilliseconds(milliseconds).ToLocalTime();
            return string.Format("{0:dd-MM-yyyy}", dt2);

        }
        /// <summary>
        /// Round-trips the value through dd-MM-yyyy to drop the time of day. It then returns the
        /// first three letters of the Indonesian weekday name, a comma, and the date as dd/MM/yyyy,
        /// so a Monday starts with "Sen, ".
        /// </summary>
        static string Date(DateTime time)
        {
            var date = DateTime.ParseExact(string.Format("{0:dd-MM-yyyy}", time), "dd-MM-yyyy", CultureInfo.InvariantCulture);
            var hari = date.ToString("dddd", culture).Remove(3) + ", " + string.Format("{0:dd/MM/yyyy}", time);
            return hari;
        }

        #region Event
        void TxtTglCheckIn_Click(object sender, EventArgs e)
        {
            Utils.typeDate = 1;
            Utils.DatePickerFragment.NewInstance(delegate (DateTime time)
            {
                // The picked date becomes the new check-in, and check-out is recomputed with the
                // current night count so the stay length is kept.
                ListDataGetListHotel.Items[0].CheckIn = string.Format("{0:dd-MM-yyyy}", time);
                var date = DateTime.ParseExact(string.Format("{0:dd-MM-yyyy}", time), "dd-MM-yyyy", CultureInfo.InvariantCulture);
                var hari = date.ToString("dddd", culture).Remove(3);
                var TglChekOut = DateOut(string.Format("{0:dd-MM-yyyy}", time), ListDataGetListHotel.Items[0].LamaMenginap);
                ListDataGetListHotel.Items[0].CheckOut = TglChekOut;
                var Out = DateTime.ParseExact(ListDataGetListHotel.Items[0].CheckOut, "dd-MM-yyyy", CultureInfo.InvariantCulture);
                txtTglCheckIn.Text = hari + ", " + string.Format("{0:dd/MM/yyyy}", time);
                txtTglCheckOut.Text = Date(Out);
            }).Show(FragmentManager, Utils.DatePickerFragment.TAG);
        }

        void TxtJmlTamu_Click(object sender, EventArgs e)
        {
            // Each count dialog gets 1 and 8 plus a type code (0 guests, 1 rooms, 2 nights);
            // HandleClickJml uses the code to decide which field the picked value updates.
            Utils.PopUpHotelDialog("Berapa Tamu ?", this, 1, 8, 0, (Jumlah, type) => HandleClickJml(Jumlah, type));
        }

        void TxtJmlKamar_Click(object sender, EventArgs e)
        {
            Utils.PopUpHotelDialog("Berapa Kamar ?", this, 1, 8, 1, (Jumlah, type) => HandleClickJml(Jumlah, type));
        }

        void TxtLamaMenginap_Click(object sender, EventArgs e)
        {
            Utils.PopUpHotelDialog("Berapa Malam ?", this, 1, 8, 2, (Jumlah, type) => HandleClickJml(Jumlah, type));
        }

        /// <summary>
        /// Jumlah is stored as text. Type 2 also recomputes check-out from the stored check-in, so
        /// check-in on day N with 3 nights gives check-out on day N+3.
        /// </summary>
        void HandleClickJml(string Jumlah, int type)
        {
            if (type == 0)
            {
                txtJmlTamu.Text = Jumlah + " Tamu";
                ListDataGetListHotel.Items[0].JmlTamu = Jumlah;
            }
            else if (type == 1)
            {
                txtJmlKamar.Text = Jumlah + " Kamar";
                ListDataGetListHotel.Items[0].JmlKamar = Jumlah;
            }
            else if (type == 2)
            {
                txtLamaMenginap.Text = Jumlah + " Malam";
                ListDataGetListHotel.Items[0].LamaMenginap = Jumlah;
                var TglChekOut = DateOut(ListDataGetListHotel.Items[0].CheckIn, ListDataGetListHotel.Items[0].LamaMenginap);
                ListDataGetListHotel.Items[0].CheckOut = TglChekOut;
                var Out = DateTime.ParseExact(ListDataGetListHotel.Items[0].CheckOut, "dd-MM-yyyy", CultureInfo.InvariantCulture);
                txtTglCheckOut.Text = Date(Out);
            }
        }

        void TxtTujuan_Click(object sender, EventArgs e)
        {
            // An empty token means no login yet, so a login is started first, showing the dialog.
            if (ListDataCoreHotel.Items[0].Token == "")
            {
                ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, false);
                HelperTiket.LoginTiket(ProgressDialog, this, "1");
            }

            // The token is checked again, and the search screen opens only if it is set by now;
            // otherwise nothing opens on this tap. Old results are cleared so the new screen
            // starts with an empty list.
            if (ListDataCoreHotel.Items[0].Token != "")
            {
                ListDataCariHotel.Items.Clear();
                var intent = new Intent(this, typeof(CariHotelActivity));
                intent.PutExtra("Token", ListDataCoreHotel.Items[0].Token);
                StartActivity(intent);
            }
        }

        void BtnCariHotel_Click(object sender, EventArgs e)
        {
            // The placeholder text means no destination has been picked yet.
            if (txtTujuan.Text.Equals("Cari Kota/Hotel"))
            {
                Utils.PopUpReplay("Pilih hotel atau tujuan terlebih dahulu", this);
            }
            else
            {
                if (ListDataCoreHotel.Items[0].Token == "")
                {
                    HelperTiket.LoginTiket(ProgressDialog, this, "1");
                }

                // More rooms than guests is rejected (e.g. 3 rooms for 2 guests), while equal
                // counts pass; both values are parsed from their stored strings.
                if (Convert.ToInt32(ListDataGetListHotel.Items[0].JmlKamar) > Convert.ToInt32(ListDataGetListHotel.Items[0].JmlTamu))
                {
                    Utils.PopUpReplay("Jumlah kamar yang dipesan tidak boleh melebihi dari jumlah tamu", this);
                }
                else
                {
                    // No search starts if the token is still empty after the login attempt above.
                    if (ListDataCoreHotel.Items[0].Token != "")
                    {
                        #region tampilkan dialog
                        ProgressDialog = Utils.SetProgressDialog(this, "", "Mencari Hotel...", true, true);
                        #endregion
                        #region Kirim Data Hotel
                        Task.Run(() =>
                        {
                            //Timeout thread
                            var thread = new Thread(new ThreadStart(() =>
                            {
                                HelperHotel.GetHotel(ProgressDialog, this, ListDataCoreHotel.Items[0].Token,
                                                 ListDataGetListHotel.Items[0].Hotel, ListDataGetListHotel.Items[0].CheckIn,
                                                 ListDataGetListHotel.Items[0].CheckOut, ListDataGetListHotel.Items[0].LamaMenginap, ListDataGetListHotel.Items[0].JmlKamar,
                                                 ListDataGetListHotel.Items[0].JmlTamu);
                            }));
                            // Dismissing the dialog by any route aborts the worker thread, so a
                            // search is abandoned as soon as its dialog closes.
                            ProgressDialog.SetOnDismissListener(new OnDismissListener(() =>
                            {
                                thread.Abort();
                            }));

                            // The thread is handed to Utils.OnThread unstarted, together with
                            // 16000 and the dialog.
                            Utils.OnThread(thread, 16000, ProgressDialog);
                        });
                        #endregion
                    }
                }
            }
        }
        #endregion

        void ImgBack_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }

        /// <summary>
        /// Adapts a C# Action to Android's dismiss-listener interface; deriving from
        /// Java.Lang.Object is what lets a managed class implement a Java interface in
        /// Xamarin.Android.
        /// </summary>
        sealed class OnDismissListener : Java.Lang.Object, IDialogInterfaceOnDismissListener
        {
            readonly Action action;

            public OnDismissListener(Action action)
            {
                this.action = action;
            }

            public void OnDismiss(IDialogInterface dialog)
            {
                action();
            }
        }
    }
}
