/*
 * Shows a postpaid bill summary for one of several bill types, then sends the payment after a
 * balance check and PIN entry, and routes the result. OnCreate reads two string lists from the
 * Intent and picks the bill type from the fourth Data entry. It then fills, hides or adds views
 * using a field layout specific to that type, and stores the amount due in totalBayar. The submit
 * button compares that amount with the first agent's balance, then asks for a PIN; the PIN
 * callback stores it and starts cekTagihanPasca on a new thread. That method builds the request
 * object for the same bill type, splits the backslash-separated response, records the transaction
 * and opens the receipt screen or shows a message.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Alderix.Client.Trx.Postpaid;
using RenreTix.DB;
using RenreTix.List;
using RenreTix.Helper;

namespace RenreTix.PPOBActivity
{
    /// <summary>
    /// Must be started with two string-list extras, Tagihan and Data; OnCreate indexes into both
    /// without checking their length.
    /// </summary>
    [Activity(Label = "DetailTagihanActivity", Theme = "@style/MyTheme.Base")]
    public class DetailTagihanActivity : AppCompatActivity
    {
        /// <summary>
        /// Value views are paired with their lbl captions. lblKeterangan captions the txtTujuan
        /// row, whose content depends on the bill type: customer number, tariff, vehicle plate or
        /// period.
        /// </summary>
        private TextView txtTanggal, txtNama, txtTagihan, txtAdmin, txtTotalBayar, txtKode, txtJam, txtTujuan, txtBeban, txtDenda,lblKeterangan, lblTagihan, lblAdmin, lblDenda;
        private ImageView ImgBack;
        private Button btnSubmit;
        /// <summary>
        /// RLBeban and RLDenda are collapsed for bill types that have no such charge. LinearTagihan
        /// receives the month rows generated in code.
        /// </summary>
        private RelativeLayout RLTagihan, RLBeban, RLDenda;
        private LinearLayout LinearTagihan;
        /// <summary>
        /// These are set from the Data extra in OnCreate and read later by cekTagihanPasca on the
        /// worker thread. PIN is filled in by HandleClick just before that thread starts.
        /// Pembayaran selects both the screen layout and the request class.
        /// </summary>
        public string Tujuan, Kode, PIN, Pembayaran;
        /// <summary>
        /// Holds the amount due in rupiah as a whole number, taken from the last amount entry of
        /// the Tagihan list for the detected type. It stays 0 if Pembayaran matches no branch.
        /// </summary>
        private int totalBayar;

        public string NamaProduk;

        /// <summary>
        /// Shown by HandleClick and dismissed in cekTagihanPasca once a response arrives; it is
        /// null until a PIN has been submitted.
        /// </summary>
        public ProgressDialog ProgressDialog;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.DetailTagihan);

            txtTanggal = FindViewById<TextView>(Resource.Id.txtTanggal);
            txtNama = FindViewById<TextView>(Resource.Id.txtNama);
            txtTagihan = FindViewById<TextView>(Resource.Id.txtTagihan);
            txtAdmin = FindViewById<TextView>(Resource.Id.txtAdmin);
            txtTotalBayar = FindViewById<TextView>(Resource.Id.txtTotalBayar);
            txtKode = FindViewById<TextView>(Resource.Id.txtKode);
            txtJam = FindViewById<TextView>(Resource.Id.txtJam);
            txtTujuan = FindViewById<TextView>(Resource.Id.txtTujuan);
            btnSubmit = FindViewById<Button>(Resource.Id.btnSubmit);
            ImgBack = FindViewById<ImageView>(Resource.Id.imgback);
            lblKeterangan = FindViewById<TextView>(Resource.Id.lblKeterangan);
            RLTagihan = FindViewById<RelativeLayout>(Resource.Id.RLTagihan);
            RLBeban = FindViewById<RelativeLayout>(Resource.Id.RLBeban);
            RLDenda = FindViewById<RelativeLayout>(Resource.Id.RLDenda);
            LinearTagihan = FindViewById<LinearLayout>(Resource.Id.LinearTagihan);
            lblTagihan = FindViewById<TextView>(Resource.Id.lblTagihan);
            lblAdmin = FindViewById<TextView>(Resource.Id.lblAdmin);
            lblDenda = FindViewById<TextView>(Resource.Id.lblDenda);
            txtBeban = FindViewById<TextView>(Resource.Id.txtBeban);
            txtDenda = FindViewById<TextView>(Resource.Id.txtDenda);

            // Tagihan holds bill entries whose positions differ per type; index 0 is read only as
            // the customer name. Data holds [0] the destination number, [2] the product code, [3]
            // the payment type and [4] the product name; index 1 is not read.
            IList<string> datapulsa = Intent.GetStringArrayListExtra("Tagihan");
            IList<string> data = Intent.GetStringArrayListExtra("Data");
            totalBayar = 0;
            Tujuan = data[0];
            Kode = data[2];
            Pembayaran = data[3];
            NamaProduk = data[4];
            Utils.ChangeColorStatusBar(this);
            txtNama.Text = datapulsa[0] + ",";
            txtKode.Text = NamaProduk + " Anda";
            // Time and date come from the device clock when the screen is created; the id-ID
            // culture gives the month name in Indonesian.
            txtJam.Text = DateTime.Now.ToString("HH:mm");
            txtTanggal.Text = DateTime.Now.ToString("dd MMMM yyyy", new CultureInfo("id-ID"));

            #region PascabayarTanpaBeban
            // HP Pascabayar and TV BERLANGGANAN share one layout: Tagihan [1] is the bill, [2] the
            // admin fee and [3] the total. Amounts go through Convert.ToInt32, so a non-numeric
            // entry throws here.
            if (data[3].Equals("HP Pascabayar", StringComparison.InvariantCultureIgnoreCase) || data[3].Equals("TV BERLANGGANAN", StringComparison.InvariantCultureIgnoreCase))
            {
                RLDenda.Visibility = ViewStates.Gone;
                RLBeban.Visibility = ViewStates.Gone;

                if (data[3].Equals("HP Pascabayar", StringComparison.InvariantCultureIgnoreCase))
                {
                    lblKeterangan.Text = "Nomor HP " + NamaProduk;
                }
                else
                {
                    lblKeterangan.Text = "Nomor " + NamaProduk;
                }

                txtTujuan.Text = Tujuan;
                txtTagihan.Text = Utils.ToRupiah(Convert.ToInt32(datapulsa[1])) + "";
                txtAdmin.Text = Utils.ToRupiah(Convert.ToInt32(datapulsa[2])) + "";
                txtTotalBayar.Text = Utils.ToRupiah(Convert.ToInt32(datapulsa[3])) + "";
                totalBayar = Convert.ToInt32(datapulsa[3]);
            }
            #endregion

            #region TelkomGroup
            // This if is joined to the PLN and MULTIFINANCE branches below by else if, so those
            // two are tested only when this test fails; PDAM and BPJS are separate ifs. For TELKOM
            // GROUP, Tagihan [1] is the list of billing months, [2] the bill, [3] the admin fee
            // and [4] the total.
            if (data[3].Equals("TELKOM GROUP", StringComparison.InvariantCultureIgnoreCase))
            {
                RLDenda.Visibility = ViewStates.Gone;
                RLBeban.Visibility = ViewStates.Gone;
                lblKeterangan.Text = "Nomor " + NamaProduk;
                txtTujuan.Text = Tujuan;
                // Months are separated by '#' or '-'. For example, "A#B-C" splits into three
                // parts. A single month with no separator gives one part, and then no rows are
                // added.
                string[] dodonx = datapulsa[1].Split(new Char[] { '#', '-', });

                if (dodonx.Length > 1)
                {
                    // Starting at -1 adds one extra pass for a grey, left-aligned "Bulan Tagihan"
                    // header, followed by one black, right-aligned row per month. Three months
                    // therefore add four rows.
                    for (int i = -1; i < dodonx.Length; i++)
                    {
                        int dpInt = 10;
                        float densitydp = Resources.DisplayMetrics.Density;
                        // Converts a 10 dp side margin to pixels; at density 2.0 this gives 20 px.
                        int px = (int)(dpInt * densitydp);

                        RelativeLayout myTeam = new RelativeLayout(this);
                        myTeam.LayoutParameters = new ViewGroup.LayoutParams(
                                                       ViewGroup.LayoutParams.MatchParent,
                                                       ViewGroup.LayoutParams.MatchParent);

                        TextView TVTeam = new TextView(this);
                        TVTeam.TextSize = 10;
                        if (i < 0)
                        {
                            RelativeLayout.LayoutParams TVSetting1p = new RelativeLayout.LayoutParams(
                                ViewGroup.MarginLayoutParams.WrapContent,
                                ViewGroup.MarginLayoutParams.WrapContent);
                            TVSetting1p.SetMargins(px, 0, px, 0);

                            TVSetting1p.AddRule(LayoutRules.AlignParentLeft);
                            TVTeam.Text = "Bulan Tagihan";
                            TVTeam.SetTextColor(Android.Graphics.Color.ParseColor("#9F9F9F"));
                            myTeam.AddView(TVTeam, TVSetting1p);
                        }
                        else
                        {
                            RelativeLayout.LayoutParams TVSetting1 = new RelativeLayout.LayoutParams(
                                ViewGroup.MarginLayoutParams.WrapContent,
                                ViewGroup.MarginLayoutParams.WrapContent);
                            TVSetting1.SetMargins(px, 0, px, 0);

                            TVSetting1.AddRule(LayoutRules.AlignParentRight);
                            TVTeam.Text = dodonx[i];
                            TVTeam.SetTextColor(Android.Graphics.Color.ParseColor("#000000"));
                            myTeam.AddView(TVTeam, TVSetting1);
                        }
                        // Each row is appended after any existing children of LinearTagihan, so
                        // the header pass (i = -1) comes first.
                        LinearTagihan.AddView(myTeam);
                    }
                }


                txtTagihan.Text = Utils.ToRupiah(Convert.ToInt32(datapulsa[2])) + "";
                txtAdmin.Text = Utils.ToRupiah(Convert.ToInt32(datapulsa[3])) + "";
                txtTotalBayar.Text = Utils.ToRupiah(Convert.ToInt32(datapulsa[4])) + "";
                totalBayar = Convert.ToInt32(datapulsa[4]);
            }
            #endregion

            #region PLN
            //PLN PASCABAYAR
            else if (data[3].Equals("PLN Pascabayar", StringComparison.InvariantCultureIgnoreCase))
            {
                // For PLN Pascabayar, Tagihan [1] holds the periods, [2] the tariff and power
                // shown in the destination row, [3] the bill, [4] the admin fee and [5] the total.
                // The inner check repeats the outer condition.
                RLDenda.Visibility = ViewStates.Gone;
                RLBeban.Visibility = ViewStates.Gone;
                string datex = String.Empty;
                if (data[3].Equals("PLN Pascabayar", StringComparison.InvariantCultureIgnoreCase))
                {
                    lblKeterangan.Text = "Tarif Daya ";
                    txtTujuan.Text = datapulsa[2];
                    string[] dodonx = datapulsa[1].Split(new Char[] { '#', '-', });

                    if (dodonx.Length > 1)
                    {
                        // Joins the parts with " - " between them, so "A#B-C" becomes "A - B - C".
                        // With no separator, the raw entry is shown unchanged.
                        for (int i = 0; i < dodonx.Length; i++)
                        {
                            if (i == dodonx.Length - 1)
                            {
                                datex = datex + dodonx[i];
                            }
                            else
                            {
                                datex = datex + dodonx[i] + " - ";
                            }
                        }
                    }
                    else
                    {
                        datex = datapulsa[1];
                    }

                    // The joined periods go into the bill caption instead of separate rows, unlike
                    // TELKOM GROUP and PDAM.
                    lblTagihan.Text = "TAGIHAN PERIODE : " + datex;
                }

                txtTagihan.Text = Utils.ToRupiah(Convert.ToInt32(datapulsa[3])) + "";
                txtAdmin.Text = Utils.ToRupiah(Convert.ToInt32(datapulsa[4])) + "";
                txtTotalBayar.Text = Utils.ToRupiah(Convert.ToInt32(datapulsa[5])) + "";
                totalBayar = Convert.ToInt32(datapulsa[5]);
            }
            #endregion

            #region MULTIFINANCE
            //MULTIFINANCE
            else if (data[3].Equals("MULTIFINANCE", StringComparison.InvariantCultureIgnoreCase))
            {
                // MULTIFINANCE keeps the Denda row, relabelled Penalti. Tagihan [1] is the vehicle
                // plate, and an empty plate blanks the row. [2] is the instalment number, [3] the
                // bill, [4] the admin fee, [5] the penalty and [6] the total.
                RLBeban.Visibility = ViewStates.Gone;
                string datex = String.Empty;
                if (datapulsa[1] == "")
                {
                    lblKeterangan.Text = "";
                    txtTujuan.Text = "";
                }
                else
                {
                    lblKeterangan.Text = "No Pol ";
                    txtTujuan.Text = datapulsa[1];
                }

                string[] dodonx = datapulsa[2].Split(new Char[] { '#', '-', });

                if (dodonx.Length > 1)
                {
                    for (int i = 0; i < dodonx.Length; i++)
                    {
                        if (i == dodonx.Length - 1)
                        {
                            datex = datex + dodonx[i];
                        }
                        else
                        {
                            datex = datex + dodonx[i] + " - ";
                        }
                    }
                }
                else
                {
                    datex = datapulsa[1];
                }

                // The caption shows Tagihan [2] exactly as received.
                lblTagihan.Text = "TAGIHAN ANGSURAN KE : " + datapulsa[2];
                txtTagihan.Text = Utils.ToRupiah(Convert.ToInt32(datapulsa[3])) + "";
                lblDenda.Text = "Penalti";
                txtAdmin.Text = Utils.ToRupiah(Convert.ToInt32(datapulsa[4])) + "";
                txtDenda.Text = Utils.ToRupiah(Convert.ToInt32(datapulsa[5])) + "";
                txtTotalBayar.Text = Utils.ToRupiah(Convert.ToInt32(datapulsa[6])) + "";
                totalBayar = Convert.ToInt32(datapulsa[6]);
            }
            #endregion



            //PDAM
            if (data[3].Equals("PDAM", StringComparison.InvariantCultureIgnoreCase))
            {
                // PDAM shows every row. Tagihan [1] holds the months, rendered as rows the same
                // way as TELKOM GROUP. [2] is the bill, [3] goes to Denda, [4] to Beban, [5] is
                // the admin fee and [6] the total.
                lblKeterangan.Text = "ID Pelanggan ";
                txtTujuan.Text = Tujuan;
                string[] dodonx = datapulsa[1].Split(new Char[] { '#', '-', });
                if (dodonx.Length > 1)
                {
                    for (int i = -1; i < dodonx.Length; i++)
                    {
                        int dpInt = 10;
                        float densitydp = Resources.DisplayMetrics.Density;
                        int px = (int)(dpInt * densitydp);

                        RelativeLayout myTeam = new RelativeLayout(this);
                        myTeam.LayoutParameters = new ViewGroup.LayoutParams(
                                                       ViewGroup.LayoutParams.MatchParent,
                                                       ViewGroup.LayoutParams.MatchParent);

                        TextView TVTeam = new TextView(this);
                        TVTeam.TextSize = 10;
                        if (i < 0)
                        {
                            RelativeLayout.LayoutParams TVSetting1p = new RelativeLayout.LayoutParams(
                                ViewGroup.MarginLayoutParams.WrapContent,
                                ViewGroup.MarginLayoutParams.WrapContent);
                            TVSetting1p.SetMargins(px, 0, px, 0);

                            TVSetting1p.AddRule(LayoutRules.AlignParentLeft);
                            TVTeam.Text = "Bulan Tagihan";
                            TVTeam.SetTextColor(Android.Graphics.Color.ParseColor("#9F9F9F"));
                            myTeam.AddView(TVTeam, TVSetting1p);
                        }
                        else
                        {
                            RelativeLayout.LayoutParams TVSetting1 = new RelativeLayout.LayoutParams(
                                ViewGroup.MarginLayoutParams.WrapContent,
                                ViewGroup.MarginLayoutParams.WrapContent);
                            TVSetting1.SetMargins(px, 0, px, 0);

                            TVSetting1.AddRule(LayoutRules.AlignParentRight);
                            TVTeam.Text = dodonx[i];
                            TVTeam.SetTextColor(Android.Graphics.Color.ParseColor("#000000"));
                            myTeam.AddView(TVTeam, TVSetting1);
                        }
                        LinearTagihan.AddView(myTeam);
                    }
                }

                txtTagihan.Text = Utils.ToRupiah(Convert.ToInt32(datapulsa[2])) + "";
                txtDenda.Text = Utils.ToRupiah(Convert.ToInt32(datapulsa[3])) + "";
                txtBeban.Text = Utils.ToRupiah(Convert.ToInt32(datapulsa[4])) + "";
                txtAdmin.Text = Utils.ToRupiah(Convert.ToInt32(datapulsa[5])) + "";
                txtTotalBayar.Text = Utils.ToRupiah(Convert.ToInt32(datapulsa[6])) + "";
                totalBayar = Convert.ToInt32(datapulsa[6]);
            }

            //BPJS
            if (data[3].Equals("BPJS", StringComparison.InvariantCultureIgnoreCase))
            {
                // For BPJS, Tagihan [1] holds the period list, joined into the destination row.
                // [2] appears in the Denda row relabelled Sisa Tunggakan, [3] is the bill, [4] the
                // admin fee and [5] the total. Only the Beban row is hidden.
                RLBeban.Visibility = ViewStates.Gone;
                string datex = String.Empty;
                lblKeterangan.Text = "Periode ";
                string[] dodonx = datapulsa[1].Split(new Char[] { '#', '-', });

                if (dodonx.Length > 1)
                {
                    for (int i = 0; i < dodonx.Length; i++)
                    {
                        if (i == dodonx.Length - 1)
                        {
                            datex = datex + dodonx[i];
                        }
                        else
                        {
                            datex = datex + dodonx[i] + " - ";
                        }
                    }
                }
                else
                {
                    datex = datapulsa[1];
                }

                txtTujuan.Text = datex;
                lblDenda.Text = "Sisa Tunggakan";
                txtDenda.Text = Utils.ToRupiah(Convert.ToInt32(datapulsa[2])) + "";
                txtTagihan.Text = Utils.ToRupiah(Convert.ToInt32(datapulsa[3])) + "";
                txtAdmin.Text = Utils.ToRupiah(Convert.ToInt32(datapulsa[4])) + "";
                txtTotalBayar.Text = Utils.ToRupiah(Convert.ToInt32(datapulsa[5])) + "";
                totalBayar = Convert.ToInt32(datapulsa[5]);
            }

            // Handlers are attached after all branches have set totalBayar, so a click sees the
            // final amount.
            btnSubmit.Click += BtnSubmit_Click;
            ImgBack.Click += ImgBack_Click;
        }

        private void ImgBack_Click(object sender, EventArgs e)
        {
            // The back arrow behaves like the system back key.
            OnBackPressed();
        }

        private void BtnSubmit_Click(object sender, EventArgs e)
        {
            // The first agent record's balance is converted to int and compared with totalBayar. A
            // balance below the amount stops here with a message; otherwise a PIN prompt opens
            // with HandleClick as its callback.
            int saldo = Convert.ToInt32(ListAgent.Items[0].Saldo);
            int totalpembayaran = Convert.ToInt32(totalBayar);
            if (saldo < totalpembayaran)
            {
                Utils.CloseProgressDialog(ProgressDialog);
                Utils.PopUpReplay("Saldo Tidak Mencukupi", this);
            }
            else
            {
                Utils.PopUpPIN("Masukan Pin Anda", this, HandleClick);
            }
        }

        private void HandleClick(string pin)
        {
            // The dialog is indeterminate and cannot be cancelled, because the last argument is
            // false.
            ProgressDialog = ProgressDialog.Show(this, "Transaksi Sedang Di Proses ", "Mohon Tunggu ...", true, false);
            // PIN must be stored before the thread starts, because cekTagihanPasca reads this
            // field rather than taking a parameter.
            PIN = pin;
            Thread t = new Thread(cekTagihanPasca);
            t.Start();
        }

        /// <summary>
        /// Runs on the thread started by HandleClick. Each branch fills the same fields of a
        /// type-specific request object: JenisTransaksi 1, the agent code, and the device id and
        /// key from the first local agent record. It then calls Send and tags the receipt intent
        /// with the type name. An unknown type shows a message that returns to the main screen, and
        /// the rest of the method is skipped.
        /// </summary>
        private void cekTagihanPasca()
        {
            data_agent dbA = new data_agent(PathDB.PathDBAgen());
            string responseServer = string.Empty;
            Intent peresepan = new Intent(this, typeof(BuktiPembayaranActivity));

            // The timestamp and amount are captured as strings once, so every SaveDataTrx call
            // below records the same values.
            string datetimenow = System.DateTime.Now.ToString();
            string totalbayarz = totalBayar.ToString();
            //Pascabayar
            if (Pembayaran.Equals("HP Pascabayar", StringComparison.InvariantCultureIgnoreCase))
            {
                // JumlahBayar takes totalBayar as an int, while SaveDataTrx later receives its
                // string form.
                HpPaska hppaska = new HpPaska()
                {
                    KodeAgen = ListAgent.Items[0].KodeAgent,
                    Tujuan = Tujuan,
                    Pin = PIN,
                    JenisTransaksi = 1,
                    JumlahBayar = totalBayar,
                    DeviceId = dbA[0].DeviceID,
                    Key = dbA[0].Keys,
                    KodeProduk = Kode
                };
                responseServer = hppaska.Send();
                peresepan.PutExtra("Tipe", "HP Pascabayar");
            }
            else if (Pembayaran.Equals("TV BERLANGGANAN", StringComparison.InvariantCultureIgnoreCase))
            {
                TVBerlangganan hppaska = new TVBerlangganan()
                {
                    KodeAgen = ListAgent.Items[0].KodeAgent,
                    Tujuan = Tujuan,
                    Pin = PIN,
                    JenisTransaksi = 1,
                    JumlahBayar = totalBayar,
                    DeviceId = dbA[0].DeviceID,
                    Key = dbA[0].Keys,
                    KodeProduk = Kode
                };
                responseServer = hppaska.Send();
                peresepan.PutExtra("Tipe", "TV BERLANGGANAN");
            }

            else if (Pembayaran.Equals("TELKOM GROUP", StringComparison.InvariantCultureIgnoreCase))
            {
                TelkomGroup hppaska = new TelkomGroup()
                {
                    KodeAgen = ListAgent.Items[0].KodeAgent,
                    Tujuan = Tujuan,
                    Pin = PIN,
                    JenisTransaksi = 1,
                    JumlahBayar = totalBayar,
                    DeviceId = dbA[0].DeviceID,
                    Key = dbA[0].Keys,
                    KodeProduk = Kode
                };
                responseServer = hppaska.Send();
                peresepan.PutExtra("Tipe", "TELKOM GROUP");
            }
            else if (Pembayaran.Equals("PLN Pascabayar", StringComparison.InvariantCultureIgnoreCase))
            {
                PLN hppaska = new PLN()
                {
                    KodeAgen = ListAgent.Items[0].KodeAgent,
                    Tujuan = Tujuan,
                    Pin = PIN,
                    JenisTransaksi = 1,
                    JumlahBayar = totalBayar,
                    DeviceId = dbA[0].DeviceID,
                    Key = dbA[0].Keys,
                    KodeProduk = Kode
                };
                responseServer = hppaska.Send();
                peresepan.PutExtra("Tipe", "PLN Pascabayar");
            }
            else if (Pembayaran.Equals("MULTIFINANCE", StringComparison.InvariantCultureIgnoreCase))
            {
                Multifinance hppaska = new Multifinance()
                {
                    KodeAgen = ListAgent.Items[0].KodeAgent,
                    Tujuan = Tujuan,
                    Pin = PIN,
                    JenisTransaksi = 1,
                    JumlahBayar = totalBayar,
                    DeviceId = dbA[0].DeviceID,
                    Key = dbA[0].Keys,
                    KodeProduk = Kode
                };
                responseServer = hppaska.Send();
                peresepan.PutExtra("Tipe", "MULTIFINANCE");
            }
            else if (Pembayaran.Equals("PDAM", StringComparison.InvariantCultureIgnoreCase))
            {
                PDAM hppaska = new PDAM()
                {
                    KodeAgen = ListAgent.Items[0].KodeAgent,
                    Tujuan = Tujuan,
                    Pin = PIN,
                    JenisTransaksi = 1,
                    JumlahBayar = totalBayar,
                    DeviceId = dbA[0].DeviceID,
                    Key = dbA[0].Keys,
                    KodeProduk = Kode
                };
                responseServer = hppaska.Send();
                peresepan.PutExtra("Tipe", "PDAM");
            }
            else if (Pembayaran.Equals("BPJS", StringComparison.InvariantCultureIgnoreCase))
            {
                BpjsKes hppaska = new BpjsKes()
                {
                    KodeAgen = ListAgent.Items[0].KodeAgent,
                    Tujuan = Tujuan,
                    Pin = PIN,
                    JenisTransaksi = 1,
                    JumlahBayar = totalBayar,
                    DeviceId = dbA[0].DeviceID,
                    Key = dbA[0].Keys,
                    KodeProduk = Kode
                };
                responseServer = hppaska.Send();
                peresepan.PutExtra("Tipe", "BPJS");
            }
            else
            {
                Utils.PopUpReplay("Produk tidak diketahui", this, backtomain);
                return;
            }

            #region Lama

            // Response fields are separated by backslashes, and [0] is the status word. For
            // example, "Sukses\x\y" gives three fields, and on success the last one, "y", is
            // passed as the final text argument to SaveDataTrx.
            string[] responesmobile = responseServer.Split('\\');
            // The dialog is closed before any outcome is handled, so every branch below runs with
            // it dismissed.
            if (ProgressDialog != null)
                ProgressDialog.Dismiss();
            string targetmedia = null;
            if (responesmobile[0].Equals("Sukses", StringComparison.InvariantCultureIgnoreCase))
            {
                // The product is recorded as name and code joined by a backslash, alongside the
                // destination, amount, status word and full raw response.
                HelperALDERIX.SaveDataTrx(null, this, Pembayaran, datetimenow, NamaProduk + "\\" + Kode, Tujuan, "", totalbayarz, responesmobile[0], responseServer, "Pembayaran " + NamaProduk + " Ke Nomor " + Tujuan + " Berhasil", responesmobile[responesmobile.Length - 1], out targetmedia);
                // The whole split response goes to the receipt screen; IsSee is passed as "0".
                peresepan.PutStringArrayListExtra("Data", responesmobile);
                peresepan.PutExtra("Produk", NamaProduk);
                peresepan.PutExtra("IdPelanggan", Tujuan);
                peresepan.PutExtra("IsSee", "0");
                StartActivity(peresepan);
            }
            else if (responesmobile[0].Equals("Pending", StringComparison.InvariantCultureIgnoreCase))
            {
                // A Pending response is read as having at least three fields: [2] is the message
                // shown and saved, and [1] is saved as the final text. Dismissing the popup
                // returns to the main screen.
                HelperALDERIX.SaveDataTrx(null, this, Pembayaran, datetimenow, NamaProduk + "\\" + Kode, Tujuan, "", totalbayarz, responesmobile[0], responseServer, responesmobile[2] + " No.Tujuan : " + Tujuan, responesmobile[1], out targetmedia);
                Utils.PopUpReplay(responesmobile[2], this, () =>
                {
                    Utils.BackToMain(this, true);
                });
            }

            else if (responseServer.IndexOf("Produk sedang gangguan", StringComparison.InvariantCultureIgnoreCase) > 0)
            {
                // Every outcome from here down is saved with status Unknown and with the raw
                // response repeated in all three message slots. The phrase tests require IndexOf
                // to return a position greater than zero.
                HelperALDERIX.SaveDataTrx(null, this, Pembayaran, datetimenow, NamaProduk + "\\" + Kode, Tujuan, "", totalbayarz, "Unknown", responseServer, responseServer, responseServer, out targetmedia);
                Utils.PopUpReplay("Maaf, produk sedang gangguan", this);
            }
            else if (responseServer.IndexOf("Tagihan telah", StringComparison.InvariantCultureIgnoreCase) > 0 || responseServer.IndexOf("Tagihan Sudah", StringComparison.InvariantCultureIgnoreCase) > 0 || responseServer.IndexOf("Terbayar", StringComparison.InvariantCultureIgnoreCase) > 0)
            {
                // Any of three phrases meaning the bill is already paid shows the same message.
                HelperALDERIX.SaveDataTrx(null, this, Pembayaran, datetimenow, NamaProduk + "\\" + Kode, Tujuan, "", totalbayarz, "Unknown", responseServer, responseServer, responseServer, out targetmedia);
                Utils.PopUpReplay("Tagihan telah dibayarkan", this);
            }
            else if (string.IsNullOrEmpty(responseServer))
            {
                // An empty response reaches this branch only after none of the phrase tests
                // matched; the user is asked to try again later.
                Utils.PopUpReplay("Mohon coba beberapa saat lagi", this);
                HelperALDERIX.SaveDataTrx(null, this, Pembayaran, datetimenow, NamaProduk + "\\" + Kode, Tujuan, "", totalbayarz, "Unknown", responseServer, responseServer, responseServer, out targetmedia);
            }
            else if (responesmobile.Length > 1)
            {
                // With more than one field, [1] is either the literal "Unautorized" or a message
                // shown as is. The "Unautorized" case sends the user to OTP verification after the
                // popup.
                if (responesmobile[1].Equals("Unautorized", StringComparison.InvariantCultureIgnoreCase))
                {
                    HelperALDERIX.SaveDataTrx(null, this, Pembayaran, datetimenow, NamaProduk + "\\" + Kode, Tujuan, "", totalbayarz, "Unknown", responseServer, responseServer, responseServer, out targetmedia);
                    Utils.PopUpReplay("Akun anda berjalan diperangkat lain", this, () =>
                    {
                        HelperALDERIX.GotoOTP(this);
                    });
                }
                else
                {
                    HelperALDERIX.SaveDataTrx(null, this, Pembayaran, datetimenow, NamaProduk + "\\" + Kode, Tujuan, "", totalbayarz, "Unknown", responseServer, responseServer, responseServer, out targetmedia);
                    Utils.PopUpReplay(responesmobile[1], this);
                }
            }
            else
            {
                HelperALDERIX.SaveDataTrx(null, this, Pembayaran, datetimenow, NamaProduk + "\\" + Kode, Tujuan, "", totalbayarz, "Unknown", responseServer, responseServer, responseServer, out targetmedia);
                // A single-field response that matched nothing above is shown verbatim.
                Utils.PopUpReplay(responseServer, this);
            }
            #endregion

        }

        private void backtomain()
        {
            // Used as the popup callback for an unknown bill type; the true argument is passed
            // unchanged to Utils.BackToMain.
            Utils.BackToMain(this, true);
        }
    }
}
