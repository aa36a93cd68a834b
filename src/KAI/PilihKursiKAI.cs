/*
 * Lets the user move each non-infant passenger of a booked train trip to another seat, then sends
 * the result to the server. OnCreate parses the "Seat" extra into one Gerbong per coach with a
 * spinner label for each, and builds ListKursi and TempList, both in passenger order without type
 * "Bayi". Picking a coach makes setKursi draw it as a table of seat buttons; a click moves the
 * active passenger or switches to the passenger holding that seat. BtnSelesai_Click runs
 * KAI_GetSeatTake in the background, which sends AmbilKursi and, on success, copies the seats back
 * into ListDataPenumpangKAI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Runtime;
using Android.Views;
using Alderix.Client.Ticket.KAI;
using static RenreTix.Adapter.CustomGridPilihKursiAdapter;
using RenreTix.List;
using Android.Util;
using Android.Content.PM;

namespace RenreTix.KAI
{
    [Activity(Label = "PilihKursiKAI", Theme = "@style/MyTheme.Base", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PilihKursiKAI : Activity
    {
        /// <summary>
        /// Index of the coach chosen in the spinner. setKursi reads item and data at this index.
        /// </summary>
        int GerbongPosition;
        /// <summary>
        /// item[i] and data[i] describe the same coach. data holds the spinner labels, each built
        /// as a coach record's first field, "-", then its second field.
        /// </summary>
        Gerbong[] item;
        string[] data;
        private Spinner spinner;
        private RenreTix.Adapter.CustomGridPilihKursiAdapter gridadapter;
        string Token, TrxID;
        /// <summary>
        /// Static, so the dialog opened in BtnSelesai_Click can be closed by KAI_GetSeatTake from
        /// the background thread.
        /// </summary>
        public static ProgressDialog ProgressDialog;

        float display;
        /// <summary>
        /// Side length in pixels of each square seat button: one seventh of the screen width, for
        /// example 1080 / 7 = 154.
        /// </summary>
        int kursiXY;

        /// <summary>
        /// One entry per non-infant passenger, at the same index as in ListKursi. Kursi holds
        /// "label/seat" using the spinner label, and act is 1 only for the passenger being edited.
        /// </summary>
        public List<TempKursi> TempList;
        /// <summary>
        /// active is the index of the edited passenger in TempList and ListKursi. activeposition is
        /// the index in listButtonKursi of that passenger's button in the drawn coach, and it can
        /// be left over from a coach drawn earlier.
        /// </summary>
        int active = 0, activeposition = 0;
        int Seat;

        /// <summary>
        /// One coach/seat pair per non-infant passenger. This is what KAI_GetSeatTake sends.
        /// </summary>
        List<Kursi> ListKursi = new List<Kursi>();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.PilihKursiKAI);

            ImageView ImgBack = FindViewById<ImageView>(Resource.Id.ImgBack1);
            spinner = FindViewById<Spinner>(Resource.Id.spinner);
            TextView txtNamaKeretaH = FindViewById<TextView>(Resource.Id.textView80);
            TextView txtStasiunAwal = FindViewById<TextView>(Resource.Id.textView72);
            TextView txtStasiunAkhir = FindViewById<TextView>(Resource.Id.textView73);
            Button BtnSelesai = FindViewById<Button>(Resource.Id.button7);

            Utils.ChangeColorStatusBar(this);

            txtNamaKeretaH.Text = RenreTix.List.ListDataPemesanKAI.Items[0].NamaKereta + " (" + RenreTix.List.ListDataPemesanKAI.Items[0].NoKereta + ")";
            txtStasiunAwal.Text = RenreTix.List.ListDataKeretaFIX.Items[0].NamaStation;
            txtStasiunAkhir.Text = RenreTix.List.ListDataKeretaFIX.Items[1].NamaStation;

            DisplayMetrics displayMetrics = new DisplayMetrics();
            WindowManager.DefaultDisplay.GetRealMetrics(displayMetrics);
            display = displayMetrics.Density;

            kursiXY = displayMetrics.WidthPixels / 7;

            var Seat = Intent.GetStringExtra("Seat") ?? null;
            Token = Intent.GetStringExtra("Token") ?? null;
            TrxID = Intent.GetStringExtra("TrxID") ?? null;

            if (Token == null || Seat == null || TrxID == null)
                Utils.BackToMain(this, true);

            if (Seat!=null)
            {
                // The seat payload is split on backslashes and only its fourth field is used. That
                // field holds coach records separated by '#', each with five '|' fields, the last
                // being a '/'-separated seat list. For example, "A|1|x|y|s1/s2#B|2|x|y|s3" gives
                // two coaches labelled "A-1" and "B-2".
                var seat = Seat.Split('\\');
                var getarea = seat[3].Split('#');

                var Get_Item = getarea.Length;
                var kursi = RenreTix.List.ListDataPenumpangKAI.Items[0].Kursi.Split('/');

                item = new Gerbong[Get_Item];
                data = new string[Get_Item];

                int arean = 0;
                for (int a = 0; a < getarea.Length; a++)
                {
                    var _area = getarea[a].Split('|');
                    item[arean] = new Gerbong(_area[0], _area[1], _area[2], _area[3], _area[4].Split('/'));
                    data[arean] = _area[0] + "-" + _area[1];
                    arean++;
                }

            }

           

            // Passenger seats are stored as "label/seat". Element 0 fills both gerbong and kelas,
            // and element 1 fills the seat; for "A-1/5", gerbong and kelas become "A-1" and kursi
            // becomes "5".
            ListKursi.Clear();
            for (int i = 0; i < RenreTix.List.ListDataPenumpangKAI.Items.Count; i++)
            {
                if (RenreTix.List.ListDataPenumpangKAI.Items[i].JenisPenumpang != "Bayi")
                {
                    var kursi_split = RenreTix.List.ListDataPenumpangKAI.Items[i].Kursi.Split('/');
                    Kursi item = new Kursi();
                    item.gerbong = kursi_split[0];
                    item.kursi = kursi_split[1];
                    item.kelas = kursi_split[0];
                    ListKursi.Add(item);
                }
            }


            // The spinner shows one label per coach, so data must be filled by this point.
            var dataAdapter = new ArrayAdapter<String>(this, Resource.Drawable.spinner_center, data);
            dataAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinner.Adapter = dataAdapter;

            TempList = new List<TempKursi>();
            foreach(var Passengers in RenreTix.List.ListDataPenumpangKAI.Items)
            {
                if (Passengers.JenisPenumpang != "Bayi")
                {
                    TempList.Add(new TempKursi
                    {
                        Nama = Passengers.NamaPenumpang,
                        Kursi = Passengers.Kursi,
                        act = 0
                    });
                }
            }

            GridView gv = FindViewById<GridView>(Resource.Id.gv);
            gridadapter = new RenreTix.Adapter.CustomGridPilihKursiAdapter(TempList);
            gv.Adapter = gridadapter;

            // Switching passengers in the grid restyles two buttons. The old passenger's
            // highlighted button, if it is in the shown coach, returns to the held style. The new
            // passenger's seat is highlighted only when their coach is the one selected.
            gv.ItemClick += delegate (object sender, AdapterView.ItemClickEventArgs args)
            {
                var prevKursi = TempList[active].Kursi;
                TempList[active].act = 0;
                active = args.Position;
                TempList[active].act = 1;
                gridadapter.NotifyDataSetChanged();
                var gerbongKursi = TempList[active].Kursi.Split('/');

                // The bound check is needed because activeposition may point into a coach drawn
                // earlier that had more buttons.
                if (activeposition < listButtonKursi.Count && prevKursi == this.spinner.SelectedItem.ToString() + "/" + listButtonKursi[activeposition].btn.Text)
                {
                    listButtonKursi[activeposition].btn.SetBackgroundResource(Resource.Drawable.btn_kursi_na);
                    listButtonKursi[activeposition].set = 3;
                }

                if (gerbongKursi[0] == this.spinner.SelectedItem.ToString())
                {
                    for (int i = 0; i < listButtonKursi.Count; i++)
                    {
                        if (listButtonKursi[i].btn.Text == gerbongKursi[1])
                        {
                            activeposition = i;
                            listButtonKursi[i].btn.SetBackgroundResource(Resource.Drawable.btn_kursi_n);
                            break;
                        }
                    }
                }

            };

            spinner.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(spinner_ItemSelected);
            ImgBack.Click += new EventHandler(BtnBatal_Click);
            BtnSelesai.Click += new EventHandler(BtnSelesai_Click);

            // Preselects the coach of the first passenger's seat. Changing the selection raises
            // ItemSelected, which draws that coach. If no label matches, the spinner keeps its
            // current selection.
            for (int i = 0; i < data.Length; i++)
            {
                var gerbongKursi = RenreTix.List.ListDataPenumpangKAI.Items[0].Kursi.Split('/');
                if (gerbongKursi[0] == data[i])
                {
                    spinner.SetSelection(i);
                    break;
                }
            }
        }

     
        /// <summary>
        /// The loop catches entries set to "0" by DelKursi. With none found, the seat request runs
        /// on a thread-pool thread while the dialog stays up.
        /// </summary>
        private void BtnSelesai_Click(object sender, EventArgs e)
        {
            // check if empty
            ProgressDialog = ProgressDialog.Show(this, "", "Mohon Tunggu...", true);

            for (int i = 0; i < ListKursi.Count; i++)
            {
                if (ListKursi[i].kursi == "0" || ListKursi[i].gerbong == "0")
                {
                    Utils.CloseProgressDialog(ProgressDialog);
                    Utils.PopUpReplay("Periksa kursi kembali,pastikan penumpang telah memilih kursi semua", this);
                    return;
                }
            }

            System.Threading.Tasks.Task.Run(() => {
                KAI_GetSeatTake();
            });
        }

        private void BtnBatal_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }

        /// <summary>
        /// Every coach change rebuilds the seat table from scratch.
        /// </summary>
        private void spinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            GerbongPosition = e.Position;
            setKursi(item);
        }

        /// <summary>
        /// Buttons of the coach currently drawn, in the same order as the running seat counter lf,
        /// so ButtonKursi.position equals the index in this list.
        /// </summary>
        private List<ButtonKursi> listButtonKursi = new List<ButtonKursi>();

        /// <summary>
        /// Each outer pass (kolom) yields one TableRow and each inner pass (baris) one button,
        /// reading seat records in order through lf. A coach with 4 and 5 gives 4 rows of 5 buttons
        /// using records 0 to 19. The set code records each button's state: 0 spacer, 1 not
        /// selectable, 2 free, 3 held by a passenger of this booking.
        /// </summary>
        private void setKursi(Gerbong[] gerbong)
        {
            try
            {
                TableLayout table = FindViewById<TableLayout>(Resource.Id.LayoutTableKursi);
                table.RemoveAllViews();
                listButtonKursi.Clear();

                TableRow.LayoutParams paramsTableRow = new TableRow.LayoutParams(TableRow.LayoutParams.MatchParent, TableRow.LayoutParams.MatchParent);
                TableRow tr = new TableRow(this);
                tr.SetGravity(GravityFlags.CenterHorizontal);

                Seat = ListKursi.Count;

                int lf = 0;

                for (int kolom = 0; kolom < Convert.ToInt32(gerbong[GerbongPosition].TotalKolom); kolom++)
                {

                    for (int baris = 0; baris < Convert.ToInt32(gerbong[GerbongPosition].TotalBaris); baris++)
                    {

                        //0,1,2,3,7,8,0,avc-1-a1,MAIN
                        var kursi = gerbong[GerbongPosition].Kursi[lf].Split(',');
                        Button b = new Button(this);
                        b.LayoutParameters = new TableRow.LayoutParams(kursiXY, kursiXY);
                        b.TextSize = 10;
                        b.SetTypeface(b.Typeface, Android.Graphics.TypefaceStyle.Bold);
                        b.SetTextColor(Android.Graphics.Color.Black);

                        ButtonKursi btnKursi = new ButtonKursi();
                        btnKursi.btn = b;
                        btnKursi.position = lf;

                        // An empty second field marks a gap in the layout, drawn as a disabled
                        // transparent button.
                        if (kursi[1] != "")
                        {
                            // Only a coach whose code matches the part before '-' in the first
                            // passenger's kelas is selectable. Every other coach is drawn fully
                            // disabled.
                            var gerbong_kelas = ListKursi[0].kelas.Split('-');
                            if (gerbong_kelas[0] == gerbong[GerbongPosition].KodeGerbong)
                            {
                                var seat_temp = kursi[4] + kursi[5];
                                b.Id = lf;
                                b.Text = kursi[1];

                                // A third field of "True" marks the seat as free.
                                if (kursi[2] == "True")
                                {
                                    b.SetBackgroundResource(Resource.Drawable.btn_kursi);
                                    btnKursi.set = 2;
                                }
                                else
                                {
                                    b.SetBackgroundResource(Resource.Drawable.btn_kursi_na);
                                    b.Enabled = false;
                                    btnKursi.set = 1;
                                }

                                // A seat already held by a passenger in this booking is marked 3,
                                // whatever its free flag said. If that passenger is the active
                                // one, the seat is highlighted and activeposition moves to it.
                                for (int i = 0; i < ListKursi.Count; i++)
                                {
                                    if (b.Text == ListKursi[i].kursi && data[GerbongPosition] == ListKursi[i].gerbong)
                                    {
                                        if (i == active)
                                        {
                                            b.SetBackgroundResource(Resource.Drawable.btn_kursi_n);
                                            activeposition = btnKursi.position;
                                            TempList[active].act = 1;
                                            gridadapter.NotifyDataSetChanged();
                                        }
                                        else
                                        {
                                            b.SetBackgroundResource(Resource.Drawable.btn_kursi_na);
                                        }
                                        btnKursi.set = 3;
                                    }
                                }
                            }
                            else
                            {
                                b.SetBackgroundResource(Resource.Drawable.btn_kursi_na);
                                b.Enabled = false;
                                b.Text = kursi[1];
                                btnKursi.set = 1;
                            }
                        }
                        else
                        {
                            b.SetBackgroundResource(Resource.Drawable.btntransparent);
                            b.Enabled = false;
                            btnKursi.set = 0;
                        }

                        // The handler reads the button's state through listButtonKursi at click
                        // time, so later changes to set are seen. Buttons with set 0 or 1 do
                        // nothing.
                        b.Click += delegate
                        {
                            var btn = listButtonKursi[btnKursi.position];
                            // The active passenger's old seat is restyled only if it is in the
                            // coach now shown.
                            var kursiAktifTampil = activeposition < listButtonKursi.Count && TempList[active].Kursi == this.spinner.SelectedItem.ToString() + "/" + listButtonKursi[activeposition].btn.Text;
                            // On a free seat, the active passenger's old seat (if shown) is
                            // released to the free style, unless another passenger also holds it.
                            // The active passenger then takes the tapped seat in both TempList and
                            // ListKursi.
                            if (btn.set == 2)
                            {
                                if (kursiAktifTampil && listButtonKursi[activeposition].set == 3)
                                {
                                    int get = 0;
                                    for (int i = 0; i < TempList.Count; i++)
                                    {
                                        if (i != active)
                                        {
                                            if (TempList[i].Kursi == this.spinner.SelectedItem.ToString() + "/" + listButtonKursi[activeposition].btn.Text)
                                            {
                                                get = 1;
                                                break;
                                            }
                                        }

                                    }

                                    if (get == 0)
                                    {
                                        listButtonKursi[activeposition].btn.SetBackgroundResource(Resource.Drawable.btn_kursi);
                                        listButtonKursi[activeposition].set = 2;
                                    }
                                }
                                else if (kursiAktifTampil)
                                {
                                    listButtonKursi[activeposition].btn.SetBackgroundResource(Resource.Drawable.btn_kursi);
                                    listButtonKursi[activeposition].set = 2;
                                }


                                activeposition = btnKursi.position;
                                btn.btn.SetBackgroundResource(Resource.Drawable.btn_kursi_n);
                                TempList[active].Kursi = this.spinner.SelectedItem.ToString() + "/" + btn.btn.Text;

                                ListKursi[active].gerbong = this.spinner.SelectedItem.ToString();
                                ListKursi[active].kursi = btn.btn.Text;

                                gridadapter.NotifyDataSetChanged();
                            }
                            else
                            {
                                // On a held seat, the active passenger's shown seat returns to the
                                // held style, and the passenger holding the tapped seat becomes
                                // active. That passenger's seat is then written again with the
                                // same value.
                                if (btn.set == 3)
                                {
                                    if (kursiAktifTampil)
                                    {
                                        listButtonKursi[activeposition].btn.SetBackgroundResource(Resource.Drawable.btn_kursi_na);
                                        listButtonKursi[activeposition].set = 3;
                                    }

                                    activeposition = btnKursi.position;
                                    btn.btn.SetBackgroundResource(Resource.Drawable.btn_kursi_n);

                                    for (int i = 0; i < TempList.Count; i++)
                                    {
                                        if (TempList[i].Kursi == this.spinner.SelectedItem.ToString() + "/" + btn.btn.Text)
                                        {
                                            TempList[active].act = 0;
                                            active = i;
                                            TempList[active].act = 1;
                                            break;
                                        }
                                    }

                                    TempList[active].Kursi = this.spinner.SelectedItem.ToString() + "/" + btn.btn.Text;

                                    ListKursi[active].gerbong = this.spinner.SelectedItem.ToString();
                                    ListKursi[active].kursi = btn.btn.Text;

                                    gridadapter.NotifyDataSetChanged();
                                }
                            }
                        };

                        tr.AddView(b);
                        listButtonKursi.Add(btnKursi);
                        lf++;
                    }
                    // The finished row is added, and a fresh row is started for the next outer
                    // pass.
                    table.AddView(tr, new TableLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent));
                    tr = new TableRow(this);
                    tr.SetGravity(GravityFlags.CenterHorizontal);

                    tr.LayoutParameters = paramsTableRow;
                }
            }
            catch (System.Exception e)
            {
                // Any failure while drawing, such as a short seat list or a non-numeric row count,
                // shows "Kursi tidak tersedia" and leaves the screen through handleClick.
                e.ToString();
                Utils.PopUpReplay("Kursi tidak tersedia", this, handleClick);
            }
        }

        /// <summary>
        /// Builds one record per passenger in ListDataPenumpangKAI, with '|' between fields and '/'
        /// between passengers. Passengers of type "Dewasa" send name|ID|Adult||part1|part2|seat,
        /// with the coach label split on '-'. All others send name|ID|Infant|TglLahir|||. For
        /// example, an adult in "A-1/5" plus an infant give "n1|i1|Adult||A|1|5/n2|i2|Infant|d|||".
        /// </summary>
        private void KAI_GetSeatTake()
        {
            string Penumpang = "";

            int IdxKursi = 0;
            int a;
            for (a = 0; a < RenreTix.List.ListDataPenumpangKAI.Items.Count; a++)
            {
                string JenisPenumpang = "";
                if (RenreTix.List.ListDataPenumpangKAI.Items[a].JenisPenumpang.Equals("Dewasa"))
                {
                    JenisPenumpang = "Adult";
                    // IdxKursi advances only for passengers that have a ListKursi entry, so each
                    // adult receives their own seat.
                    var gerbong = ListKursi[IdxKursi].gerbong.Split('-');
                    Penumpang += RenreTix.List.ListDataPenumpangKAI.Items[a].NamaPenumpang + "|" + RenreTix.List.ListDataPenumpangKAI.Items[a].IDPenumpang + "|" + JenisPenumpang + "|" + "|" + gerbong[0] + "|" + gerbong[1] + "|" + ListKursi[IdxKursi].kursi;
                }
                else
                {
                    JenisPenumpang = "Infant";
                    Penumpang += RenreTix.List.ListDataPenumpangKAI.Items[a].NamaPenumpang + "|" + RenreTix.List.ListDataPenumpangKAI.Items[a].IDPenumpang + "|" + JenisPenumpang + "|" + RenreTix.List.ListDataPenumpangKAI.Items[a].TglLahir + "|" + "|" + "|";
                }
                // No separator is added after the last passenger.
                if (a + 1 != RenreTix.List.ListDataPenumpangKAI.Items.Count)
                {
                    Penumpang += "/";
                }
                if (RenreTix.List.ListDataPenumpangKAI.Items[a].JenisPenumpang != "Bayi")
                    IdxKursi++;
            }

            // The booking code and date come from ListDataBookedTiketKAI entry 0, with the date
            // cut to its first 10 characters.
            var result = new AmbilKursi()
            {
                Token = Token,
                TrxId = TrxID,
                KodeBooking = RenreTix.List.ListDataBookedTiketKAI.Items[0].KodeBooking,
                TglBookingYYYYMMDD = RenreTix.List.ListDataBookedTiketKAI.Items[0].TglBooking.Remove(10),
                Penumpang = Penumpang
            }.Send();


            // A reply longer than one character is treated as an answer, and its first
            // backslash-separated field decides success, ignoring case. A shorter reply sends the
            // user to HomeKAI, clearing the activities above it.
            if (result.Length > 1)
            {
                if (ProgressDialog != null)
                    if (ProgressDialog.IsShowing)
                        ProgressDialog.Dismiss();

                var text = result.Split('\\');
                IdxKursi = 0;
                if (text[0].Equals("SUKSES", StringComparison.OrdinalIgnoreCase))
                {
                    // Seats are copied back in order to "Dewasa" passengers, in the same
                    // "label/seat" form they were read in.
                    for (int i = 0; i < RenreTix.List.ListDataPenumpangKAI.Items.Count; i++)
                    {
                        if (RenreTix.List.ListDataPenumpangKAI.Items[i].JenisPenumpang.Equals("Dewasa"))
                        {
                            RenreTix.List.ListDataPenumpangKAI.Items[i].Kursi = ListKursi[IdxKursi].gerbong + "/" + ListKursi[IdxKursi].kursi;
                            IdxKursi++;
                        }
                    }

                    Utils.PopUpReplay("Pindah kursi berhasil", this, handleClick);
                }
                else
                {
                    Utils.PopUpReplay("Pindah kursi tidak tersedia", this, handleClickFail);
                }

            }
            else
            {
                if (ProgressDialog != null)
                    if (ProgressDialog.IsShowing)
                        ProgressDialog.Dismiss();

                Intent intent = new Intent(Android.App.Application.Context, typeof(RenreTix.KAI.HomeKAI));
                intent.AddFlags(ActivityFlags.ClearTop);
                StartActivity(intent);
            }
        }


        /// <summary>
        /// Both popups return to the previous screen.
        /// </summary>
        private void handleClick()
        {
            OnBackPressed();
        }

        private void handleClickFail()
        {
            OnBackPressed();
        }

        /// <summary>
        /// Clears the first ListKursi entry whose seat matches the button text. It marks the entry
        /// with "0", so BtnSelesai_Click will refuse to continue.
        /// </summary>
        private void DelKursi(int index, Button b)
        {
            for (int i = 0; i < ListKursi.Count; i++)
            {
                if (ListKursi[i].kursi == b.Text)
                {
                    ListKursi[i].kursi = "0";
                    ListKursi[i].gerbong = "0";
                    break;
                }
            }
        }

        /// <summary>
        /// Fills the first entry marked "0" by DelKursi with the given seat and coach.
        /// </summary>
        private void AddKursi(string kursi, string gerbong, int index)
        {
            for (int i = 0; i < ListKursi.Count; i++)
            {
                if (ListKursi[i].kursi == "0")
                {
                    ListKursi[i].kursi = kursi;
                    ListKursi[i].gerbong = gerbong;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Row model for the passenger grid.
    /// </summary>
    public class TempKursi
    {
        public string Nama;
        public string Kursi;
        public int act;
    }

    /// <summary>
    /// gerbong and kursi change as seats are picked, while kelas keeps the coach label read at
    /// start.
    /// </summary>
    class Kursi
    {
        public string gerbong { get; set; }
        public string kursi { get; set; }
        public string kelas { get; set; }
    }


    /// <summary>
    /// Pairs a seat button with its set state code and its index in listButtonKursi.
    /// </summary>
    class ButtonKursi
    {
        public Button btn { get; set; }
        public int set { get; set; }
        public int position { get; set; }
    }
}
