/*
 * Builds the home screen: a banner pager, balance and point labels, and a fixed grid of service
 * menus whose tapped position decides what happens next. A tap either opens a product or postpaid
 * screen directly or, while ListProduct is still empty, shows a progress dialog and loads products
 * on a worker thread using the static Type code. OnResume starts a background loop that waits for
 * a logged-in agent in ListAgent and copies its balance and points into the labels. The refresh
 * button instead fetches both with SaldoAgen and stores them back into ListAgent. SetMenu also
 * refills the shared bank and virtual-account lists.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using RenreTix.Adapter;
using RenreTix.DB;
using RenreTix.Helper;
using System;
using System.Threading;
using RenreTix.List;
using Jos.Client.Agen;

namespace RenreTix.FragmentCollection
{
    public class Home : Fragment
    {
        /// <summary>
        /// Product category read by GetProduct. It is set just before each loader thread starts, so
        /// the most recent tap decides which category is loaded.
        /// </summary>
        static int Type = 0;

        ViewPager ViewPager;
        TextView txtSaldo, txtPoint;
        ImageView btnRefresh;
        LinearLayout LinearTopup;
        List<Menu> ListMenu = new List<Menu>();
        /// <summary>
        /// Shared by the tap handlers that show a dialog and passed on to the helpers. OnResume
        /// closes whichever dialog it last held.
        /// </summary>
        private ProgressDialog ProgressDialog;
        /// <summary>
        /// Index of the next banner page. It is static, so it carries over between fragment
        /// instances.
        /// </summary>
        static int imageValue = 0;
        static List<string> url = new List<string>();
        internal static bool IsBannerDone = false;
        CustomBannerHomeAdapter adapter;
        Thread th;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            
            var view = inflater.Inflate(Resource.Layout.FragmentHome, container, false);

            ViewPager = (ViewPager)view.FindViewById(Resource.Id.viewPager);
            txtSaldo = (TextView)view.FindViewById(Resource.Id.txtHomeSaldo);
            txtPoint = (TextView)view.FindViewById(Resource.Id.txtPoint);
            LinearTopup = (LinearLayout)view.FindViewById(Resource.Id.linearSaldo);
            btnRefresh = (ImageView)view.FindViewById(Resource.Id.btnRefresh);

            List<List.Banner> Banner = new List<List.Banner>();
            // The three local banners are used only when ListDataBanner is empty. Otherwise no
            // adapter is set here and no rotation thread is started.
            if (ListDataBanner.Items.Count == 0)
            {
                Banner.Add(new List.Banner { Url = Resource.Drawable.Banner1, UrlWeb = "" });
                Banner.Add(new List.Banner { Url = Resource.Drawable.Banner2, UrlWeb = "" });
                Banner.Add(new List.Banner { Url = Resource.Drawable.Banner3, UrlWeb = "" });

                adapter = new CustomBannerHomeAdapter(Activity, Banner);
                ViewPager.Adapter = adapter;
                // RunBanner keeps looping on a pool thread for as long as posting to the UI thread
                // succeeds.
                ThreadPool.QueueUserWorkItem(o => RunBanner());
            }

            // Placeholder values that stay until ceklogin or the refresh button fills in the
            // agent's figures.
            txtSaldo.Text = "0";
            txtPoint.Text = "Poin Reward";

            SetMenu();

            Helper.HelperPesawat.getNationality();

            GridView gridView = view.FindViewById<GridView>(Resource.Id.gridView);
            CustomGridHomeAdapter gridAdapter = new CustomGridHomeAdapter(ListMenu);
            gridView.Adapter = gridAdapter;
            // dynamically set gridview height
            int myGridViewHeight = 0;
            int NumberofRows = 0;
            // Rows round up. The 20 menu items give 20 % 4 == 0, so NumberofRows = 5; 21 items
            // would give 6.
            if (gridAdapter.Count % 4 != 0)
            {
                NumberofRows = (gridAdapter.Count / 4) + 1;
            }
            else
            {
                NumberofRows = gridAdapter.Count / 4;
            }
            // The loop runs from 0 to NumberofRows inclusive, so it measures NumberofRows + 1 item
            // views (six for 20 items) and sums their heights. That sum, less 50 pixels, becomes
            // the grid's height.
            for (int i = 0; i <= NumberofRows; i++)
            {
                View listItem = gridAdapter.GetView(i, null, gridView);
                // Measure(0, 0) passes unspecified measure specs, so each item view reports its
                // natural height.
                listItem.Measure(0, 0);
                myGridViewHeight += listItem.MeasuredHeight;
            }

            // Change Height
            gridView.LayoutParameters.Height = myGridViewHeight-50;


            gridView.ItemClick += Gridview_ItemClick;
            LinearTopup.Click += TxtTopup_Click;
            txtPoint.Click += TxtPoint_Click;
            btnRefresh.Click += BtnRefresh_Click;

            return view;
        }

        private void BtnRefresh_Click(object sender, EventArgs e)
        {
            // Requires a logged-in agent. Without one, a popup is shown and no request is sent.
            if (ListAgent.Items.Count == 0)
            {
                Utils.PopUpReplay("Harap login terlebih dahulu", Activity);
                return;
            }

            // The PIN comes from the first row of the local agent database, while the agent code
            // comes from ListAgent.
            var db = new data_agent(PathDB.PathDBAgen());

            // Send is called on the UI thread, and its reply is parsed immediately.
            var task = new SaldoAgen()
            {
                KodeAgen = ListAgent.Items[0].KodeAgent,
                Pin = db[0].Pin
            }.Send();

            // The reply is split on backslashes: field 0 is the balance and field 1 the points.
            // For "150000\25", the balance label shows 150000 with thousands grouping (the
            // separator follows the current culture) and the points label shows "25 Poin".
            var saldo = task.Split('\\');
            // Writing back into ListAgent keeps the stored agent figures in step with what
            // ceklogin later reads.
            ListAgent.Items[0].Saldo = saldo[0];
            ListAgent.Items[0].Point = saldo[1];
            txtSaldo.Text = string.Format("{0:n0}", double.Parse(saldo[0]));

            // An empty points field restores the default label.
            if (saldo[1] != "")
                txtPoint.Text = saldo[1] + " Poin";
            else txtPoint.Text = "Poin Reward";

        }

        private void TxtPoint_Click(object sender, EventArgs e)
        {
            if (ListAgent.Items.Count == 0)
            {
                Utils.PopUpReplay("Harap login terlebih dahulu", Activity);
                return;
            }

            // The helper receives this dialog and runs on a thread-pool task.
            var ProgressDialog = Utils.SetProgressDialog(Activity, "", "Mohon Tunggu...", true, false);
            Task.Run(() =>
            {
                HelperALDERIX.GetHadiahPoin(ProgressDialog, Activity);
            });
        }

        private void Gridview_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Each branch handles one index of ListMenu as built in SetMenu. The positions are
            // distinct, so at most one block runs per tap.
            if (e.Position == 1)
            {
                this.ProgressDialog = ProgressDialog.Show(Activity, "", "Mohon Tunggu...", true, true);
                Task.Run(() =>
                {
                    HelperTiket.LoginTiket(this.ProgressDialog, Activity, "2");
                    });


            }
            if (e.Position == 2)
            {
                this.ProgressDialog = ProgressDialog.Show(Activity, "", "Mohon Tunggu...", true, true);
                Task.Run(() =>
                {
                    HelperKAI.GetStation(this.ProgressDialog, Activity);
                });
            }
            if (e.Position == 3)
            {
                // This local shadows the field, so OnResume will not close this dialog. The same
                // holds for the Sedekah entry further down.
                var ProgressDialog = Utils.SetProgressDialog(Activity, "", "Mohon Tunggu...", true, false);
                Task.Run(() =>
                {
                    HelperHotel.GetPassport(ProgressDialog, Activity, "");
                });
            }

            #region Prepaid
            // Prepaid menus load products first when ListProduct is empty. The Type code and the
            // StartActPrepaid code differ per menu; for example, E-Money loads with Type 3 but
            // opens with StartActPrepaid(2).
            if (e.Position == 0)
            {
                if (ListProduct.Items.Count.Equals(0))
                {
                    this.ProgressDialog = ProgressDialog.Show(Activity, "", "Mohon Tunggu...", true, true);
                    Type = 0;
                    // th keeps only the latest loader thread, and nothing here waits on it.
                    th = new Thread(GetProduct);
                    th.Start();
                }
                else
                {
                    StartActPrepaid(0);
                }

            }
            if (e.Position == 4)
            {

                if (ListProduct.Items.Count.Equals(0))
                {
                    this.ProgressDialog = ProgressDialog.Show(Activity, "", "Mohon Tunggu...", true, true);
                    Type = 3;
                    th = new Thread(GetProduct);
                    th.Start();
                }
                else
                {
                    StartActPrepaid(2);
                }
            }
            if (e.Position == 5)
            {

                if (ListProduct.Items.Count.Equals(0))
                {
                    this.ProgressDialog = ProgressDialog.Show(Activity, "", "Mohon Tunggu...", true, true);
                    Type = 9;
                    th = new Thread(GetProduct);
                    th.Start();
                }
                else
                {
                    StartActPrepaid(9);
                }
            }
            if (e.Position == 6)
            {
                if (ListProduct.Items.Count.Equals(0))
                {
                    this.ProgressDialog = ProgressDialog.Show(Activity, "", "Mohon Tunggu...", true, true);
                    Type = 1;
                    th = new Thread(GetProduct);
                    th.Start();
                }
                else
                {
                    // AlderixUtils is given "PLN" before the shared buy screen opens. The Voucher
                    // Game entry does the same with "V-GAME".
                    AlderixUtils.AddProductPrepaid("PLN");
                    StartActPrepaid(1);
                }

            }
            if (e.Position == 7)
            {
                if (ListProduct.Items.Count.Equals(0))
                {
                    this.ProgressDialog = ProgressDialog.Show(Activity, "", "Mohon Tunggu...", true, true);
                    Type = 2;
                    th = new Thread(GetProduct);
                    th.Start();
                }
                else
                {
                    AlderixUtils.AddProductPrepaid("V-GAME");
                    StartActPrepaid(1);
                }

            }
            if (e.Position == 8)
            {
                if (ListProduct.Items.Count.Equals(0))
                {
                    this.ProgressDialog = ProgressDialog.Show(Activity, "", "Mohon Tunggu...", true, true);
                    Type = 8;
                    th = new Thread(GetProduct);
                    th.Start();
                }
                else
                {
                    StartActPrepaid(8);
                }

            }
            if (e.Position == 9)
            {
                if (ListProduct.Items.Count.Equals(0))
                {
                    this.ProgressDialog = ProgressDialog.Show(Activity, "", "Mohon Tunggu...", true, true);
                    Type = 4;
                    th = new Thread(GetProduct);
                    th.Start();
                }
                else
                {
                    StartActPrepaid(3);
                }

            }
            if (e.Position == 10)
            {

                if (ListProduct.Items.Count.Equals(0))
                {
                    this.ProgressDialog = ProgressDialog.Show(Activity, "", "Mohon Tunggu...", true, true);
                    Type = 5;
                    th = new Thread(GetProduct);
                    th.Start();
                }
                else
                {
                    StartActPrepaid(4);
                }

            }
            if (e.Position == 11)
            {
                if (ListProduct.Items.Count.Equals(0))
                {
                    this.ProgressDialog = ProgressDialog.Show(Activity, "", "Mohon Tunggu...", true, true);
                    Type = 7;
                    th = new Thread(GetProduct);
                    th.Start();
                }
                else
                {
                    StartActPrepaid(7);
                }

            }
            #endregion

            #region
            // Postpaid positions 12 to 18 pass the same index to setPasca and StartActPospaid. The
            // exception is PDAM at 16, which fetches data through HelperALDERIX and never reaches
            // StartActPospaid(4).
            if (e.Position == 12)
            {
                AlderixUtils.setPasca(0);
                StartActPospaid(0);
            }
            if (e.Position == 13)
            {
                AlderixUtils.setPasca(1);
                StartActPospaid(1);

            }
            if (e.Position == 14)
            {
                AlderixUtils.setPasca(2);
                StartActPospaid(2);
            }
            if (e.Position == 15)
            {
                AlderixUtils.setPasca(3);
                StartActPospaid(3);
            }
            if (e.Position == 16)
            {
                this.ProgressDialog = ProgressDialog.Show(Activity, "", "Mohon Tunggu...", true, true);
                Task.Run(() =>
                {
                    HelperALDERIX.GetPascaPDAM(this.ProgressDialog, Activity);
                });
            }
            if (e.Position == 17)
            {
                AlderixUtils.setPasca(5);
                StartActPospaid(5);
            }
            if (e.Position == 18)
            {
                AlderixUtils.setPasca(6);
                StartActPospaid(6);
            }
            if (e.Position == 19)
            {
                var ProgressDialog = Utils.SetProgressDialog(Activity, "", "Mohon Tunggu...", true, false);
                Task.Run(() =>
                {
                    // The Sedekah entry loads DKM data with argument 1.
                    HelperALDERIX.DKMGetData(ProgressDialog, Activity, 1);
                });
            }
            #endregion


        }




        public override void OnResume()
        {
            base.OnResume();
            // Closes any dialog a tap handler left open before switching to another screen.
            Utils.CloseProgressDialog(ProgressDialog);
            // The login wait runs on its own thread so the UI keeps responding. IsBackground lets
            // the process exit while it is still looping.
            Thread thread2 = new Thread(ceklogin);
            thread2.IsBackground = true;
            thread2.Start();
        }

        private void getBanner()
        {

        }

        private void TxtTopup_Click(object sender, EventArgs e)
        {
            if (ListAgent.Items.Count == 0)
            {
                Utils.PopUpReplay("Harap login terlebih dahulu", Activity);
                return;
            }

            Intent intent = new Intent(Activity, typeof(Deposit.IsiSaldoActivity));
            StartActivity(intent);
        }

        private void GetProduct()
        {
            // Type is read when this thread runs, so a later tap that changes Type before then
            // changes which category gets loaded.
            HelperALDERIX.GetProduct(ProgressDialog, Activity, Activity, () => Activity.Finish(), Type);
        }

        private void StartActPrepaid(int type)
        {
            // Code 0 opens the pulse screen, 1 and 6 the buy screen, and 2 to 4 and 7 to 10 the
            // product list. Code 5, or any code outside 0 to 10, matches no branch and opens
            // nothing.
            if (type == 0)
            {
                Intent intent = new Intent(Activity, typeof(PrepaidActivity.PulsaDataActivity));
                StartActivity(intent);
            }
            else if (type == 1 || type == 6)
            {
                Intent intent = new Intent(Activity, typeof(PrepaidActivity.PrepaidBuyActivity));
                StartActivity(intent);
            }
            else if (type == 2 || type == 3 || type == 4 || type == 7 || type == 8 || type == 9 || type == 10)
            {
                // Each code in this branch sets exactly one "Produk" value, which names the
                // category the list screen shows.
                Intent intent = new Intent(Activity, typeof(PrepaidActivity.ProdukListActivity));
                if (type == 2)
                    intent.PutExtra("Produk", "E-TOLL");
                if (type == 3)
                    intent.PutExtra("Produk", "Go-Jek");
                if (type == 4)
                    intent.PutExtra("Produk", "Grab");

                if (type == 7)
                    intent.PutExtra("Produk", "Saldo Bioskop");
                if (type == 8)
                    intent.PutExtra("Produk", "Voucher TV");
                if (type == 9)
                    intent.PutExtra("Produk", "Voucher Deal");
                if (type == 10)
                    intent.PutExtra("Produk", "Other");

                StartActivity(intent);
            }
        }
        /// <summary>
        /// Every postpaid code opens ProdukPascaActivity, and only the "Produk" extra differs. A
        /// code outside 0 to 6 opens nothing.
        /// </summary>
        private void StartActPospaid(int type)
        {
            if (type == 0)
            {
                Intent intent = new Intent(Activity, typeof(PPOBActivity.ProdukPascaActivity));
                intent.PutExtra("Produk", "HP Pascabayar");
                StartActivity(intent);
            }
            else if (type == 1)
            {
                Intent intent = new Intent(Activity, typeof(PPOBActivity.ProdukPascaActivity));
                intent.PutExtra("Produk", "PLN Pascabayar");
                StartActivity(intent);
            }
            else if (type == 2)
            {
                Intent intent = new Intent(Activity, typeof(PPOBActivity.ProdukPascaActivity));
                intent.PutExtra("Produk", "TELKOM GROUP");
                StartActivity(intent);

            }
            else if (type == 3)
            {
                Intent intent = new Intent(Activity, typeof(PPOBActivity.ProdukPascaActivity));
                intent.PutExtra("Produk", "TV BERLANGGANAN");
                StartActivity(intent);
            }
            else if (type == 4)
            {
                Intent intent = new Intent(Activity, typeof(PPOBActivity.ProdukPascaActivity));
                intent.PutExtra("Produk", "PDAM");
                StartActivity(intent);
            }
            else if (type == 5)
            {
                Intent intent = new Intent(Activity, typeof(PPOBActivity.ProdukPascaActivity));
                intent.PutExtra("Produk", "MULTIFINANCE");
                StartActivity(intent);
            }
            else if (type == 6)
            {
                Intent intent = new Intent(Activity, typeof(PPOBActivity.ProdukPascaActivity));
                intent.PutExtra("Produk", "BPJS");
                StartActivity(intent);
            }
        }
        /// <summary>
        /// Polls ListAgent without pausing until a first agent is present and non-null, then posts
        /// its balance and points to the UI thread.
        /// </summary>
        private void ceklogin()
        {
            while (true)
            {
                if (ListAgent.Items.Count != 0 && ListAgent.Items[0] != null)
                {
                    // The catch covers exceptions thrown by the RunOnUiThread call itself, for
                    // example when the fragment has no Activity.
                    try
                    {
                        Activity.RunOnUiThread(delegate
                        {
                            txtSaldo.Text = string.Format("{0:n0}", double.Parse(ListAgent.Items[0].Saldo));
                            if (ListAgent.Items[0].Point != "")
                            {
                                txtPoint.Text = ListAgent.Items[0].Point + " Poin";
                            }
                            else txtPoint.Text = "Poin Reward";
                        });
                    }
                    catch { }

                    // The loop ends once the label is not "-". OnCreateView sets it to "0", so
                    // this normally stops the loop on the first pass that finds an agent.
                    if (txtSaldo.Text != "-")
                        break;
                }
            }
        }
        /// <summary>
        /// Moves the banner pager to the next item every 12 seconds. The index wraps to 0 after the
        /// last pager item.
        /// </summary>
        private void RunBanner()
        {
            while (true)
            {
                // The index advances before the wait. With three banners it cycles 1, 2, 0, 1, and
                // so on.
                imageValue++;
                if (imageValue > ViewPager.Adapter.Count - 1)
                {
                    imageValue = 0;
                }
                Thread.Sleep(12000);
                try
                {
                    Activity.RunOnUiThread(delegate {
                        ViewPager.SetCurrentItem(imageValue, true);
                    });
                }
                catch
                {
                    // A failed post, such as when Activity is null after the fragment detaches,
                    // ends the loop and the thread.
                    break;
                }
            }
        }

        /// <summary>
        /// The order of ListMenu sets the grid positions handled in Gridview_ItemClick. Positions 0
        /// to 19 must stay in step with that method.
        /// </summary>
        private void SetMenu()
        {
            // Only the new list is used afterwards, and OnCreateView hands it to the grid adapter
            // right after this call.
            ListMenu.Clear();
            ListMenu = new List<Menu>();
            // Index order is grid order. For example, adding an item before "Sedekah" would move
            // it to position 20, which no branch in Gridview_ItemClick handles.
            ListMenu.Add(new Menu() { NamaMenu = "Pulsa dan Data", Image = Resource.Drawable.Ponsel });
            ListMenu.Add(new Menu() { NamaMenu = "Pesawat", Image = Resource.Drawable.Pesawat });
            ListMenu.Add(new Menu() { NamaMenu = "Kereta", Image = Resource.Drawable.Kereta });
            ListMenu.Add(new Menu() { NamaMenu = "Hotel", Image = Resource.Drawable.Hotel });
            ListMenu.Add(new Menu() { NamaMenu = "E-Money", Image = Resource.Drawable.EMoney });
            ListMenu.Add(new Menu() { NamaMenu = "Voucher Deal", Image = Resource.Drawable.VoucherDeal });
            ListMenu.Add(new Menu() { NamaMenu = "Token PLN", Image = Resource.Drawable.Token });
            ListMenu.Add(new Menu() { NamaMenu = "Voucher Game", Image = Resource.Drawable.Voucher });
            ListMenu.Add(new Menu() { NamaMenu = "Voucher TV", Image = Resource.Drawable.VoucherTV });
            ListMenu.Add(new Menu() { NamaMenu = "Gojek", Image = Resource.Drawable.Gojek });
            ListMenu.Add(new Menu() { NamaMenu = "Grab", Image = Resource.Drawable.Grab });
            ListMenu.Add(new Menu() { NamaMenu = "Saldo Bioskop", Image = Resource.Drawable.SaldoBioskop });
            ListMenu.Add(new Menu() { NamaMenu = "Hp Pascabayar", Image = Resource.Drawable.HP });
            ListMenu.Add(new Menu() { NamaMenu = "PLN Pascabayar", Image = Resource.Drawable.PLNPasca });
            ListMenu.Add(new Menu() { NamaMenu = "Telkom", Image = Resource.Drawable.Telkom });
            ListMenu.Add(new Menu() { NamaMenu = "TV Berlangganan", Image = Resource.Drawable.TV });
            ListMenu.Add(new Menu() { NamaMenu = "PDAM", Image = Resource.Drawable.PDAM });
            ListMenu.Add(new Menu() { NamaMenu = "Finance", Image = Resource.Drawable.Finance });
            ListMenu.Add(new Menu() { NamaMenu = "BPJS", Image = Resource.Drawable.BPJS });
            ListMenu.Add(new Menu() { NamaMenu = "Sedekah", Image = Resource.Drawable.Sedekah });

            // The shared lists are cleared before being refilled, so repeated calls on each view
            // creation do not duplicate entries.
            ListDataBankVA.Items.Clear();
            ListDataBankVA.Items.Add(new BankVA() { NamaBank = "BCA Virtual Account", LogoBank = Resource.Drawable.BCA, KodeBank = "100", Bank = "Bca" });
            ListDataBankVA.Items.Add(new BankVA() { NamaBank = "Mandiri Virtual Account", LogoBank = Resource.Drawable.Mandiri, KodeBank = "103", Bank = "Mandiri" });
            ListDataOtherVA.Items.Clear();
            ListDataOtherVA.Items.Add(new OtherVA() { NamaBank = "Alfa Group", LogoBank = Resource.Drawable.AlfaGroup, KodeBank = "107", Bank = "AlfaGroup" });
            ListDataTransferBank.Items.Clear();
            ListDataTransferBank.Items.Add(new TransferBank() { NamaBank = "BCA", LogoBank = Resource.Drawable.BCA, KodeBank = "100", NoRek = "1234567890", NamaPT = "Rina Wulandari" });
            ListDataTransferBank.Items.Add(new TransferBank() { NamaBank = "Mandiri", LogoBank = Resource.Drawable.Mandiri, KodeBank = "103", NoRek = "123.000.456.7890", NamaPT = "RINA WULANDARI" });
            ListDataTransferBank.Items.Add(new TransferBank() { NamaBank = "BNI", LogoBank = Resource.Drawable.BNI, KodeBank = "009", NoRek = "123.456.7890", NamaPT = "RINA WULANDARI" });
            ListDataTransferBank.Items.Add(new TransferBank() { NamaBank = "BRI", LogoBank = Resource.Drawable.BRI, KodeBank = "002", NoRek = "123456789012345", NamaPT = "RINA WULANDARI" });
        }
    }
}
