/*
 * An Android screen that checks the bill for one postpaid product category, named by the "Produk"
 * intent extra. The user picks an operator or variant from ListProdukPasca.Items and enters a
 * customer number, which is validated before a PIN popup appears. The PIN callback starts a worker
 * thread that sends one request object's Send() and splits the backslash-delimited reply. A reply
 * with the expected field count opens DetailTagihanActivity; anything else becomes a popup. Static
 * fields (produck, Kode, PIN, HpTipe) carry the selection and PIN between the UI handlers and the
 * worker, and for "HP Pascabayar" a text watcher guesses the operator from the number's prefix.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Text.RegularExpressions;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using Android.Provider;
using Android.Database;

using Alderix.Client.Trx.Postpaid;

using RenreTix.List;

using Java.Lang;

using Exception = System.Exception;
using Object = Java.Lang.Object;
using String = System.String;

using Android.Support.V4.App;
using Android.Support.V4.Content;

using RenreTix.Helper;
using RenreTix.Adapter;

using RenreTix.DB;
using Android.Support.V7.Widget;
using System.Threading.Tasks;

using Android.Nfc;
using Android.Nfc.Tech;

namespace RenreTix.PPOBActivity
{
    /// <summary>
    /// Keeps the soft keyboard hidden when the screen first opens; the keyboard appears only when
    /// the user taps the input field.
    /// </summary>
    [Activity( Label = "ProdukPascaActivity" , Theme = "@style/MyTheme.Base" , WindowSoftInputMode = SoftInput.StateHidden)]
    public class ProdukPascaActivity : AppCompatActivity , ITextWatcher
    {
        /// <summary>
        /// Installed as the support action bar in OnCreate.
        /// </summary>
        private Android.Support.V7.Widget.Toolbar toolbar;

        /// <summary>
        /// Built over the shared ListProdukPasca.Items list, so it draws whatever Checked flags the
        /// handlers below set; each change of those flags is followed by NotifyDataSetChanged.
        /// </summary>
        CustomListPascaAdapter adapter;

        private ListView                LVProdukPasca;
        private TextView                Header;
        private TextView                txtPilihProduk;
        private TextView                txtProdukFIX;
        private TextView                BtnBatal;
        private Button                  btnCekTagihan;
        /// <summary>
        /// LinearProgress, RLProdukFIX and Pbar form the waiting state, which HandleClick shows;
        /// BtnBatal_Click and LinearShow hide them again and restore the list, the check button and
        /// the input.
        /// </summary>
        private LinearLayout            LinearProgress;
        private ProgressBar             Pbar;
        private EditText                txtIdPelanggan;
        private RelativeLayout          RLProdukFIX;
        private ImageView               ImgProdukFIX;
        private ImageView               IvIconAtas;
        private ImageView               ImgBack;
        private ImageButton             btnContact;

        /// <summary>
        /// Worker running cekTagihanPasca; created in HandleClick and aborted by the back arrow and
        /// by the cancel link.
        /// </summary>
        System.Threading.Thread th;

        /// <summary>
        /// PIN comes from the PIN popup in HandleClick; Kode is the code of the currently selected
        /// list item and is sent as KodeProduk and passed on as Data[2].
        /// </summary>
        public static string PIN, Kode;

        /// <summary>
        /// Operator name of the current selection, set by CheckPrefix or by a list tap and compared
        /// with the number's detected operator in BtnCekTagihan_Click; being static, it keeps its
        /// last value across instances of this screen and starts empty.
        /// </summary>
        private static string HpTipe = string.Empty;

        private static byte[] m_data;

        /// <summary>
        /// Category name from the "Produk" extra; it chooses the input limits in OnCreate, the
        /// extra phone checks and which request type cekTagihanPasca sends.
        /// </summary>
        private static string produck;

        /// <summary>
        /// Filled in OnCreate with the Name of each entry of CellOp.AllOp.
        /// </summary>
        private List<string> Prefix;

        /// <summary>
        /// Index of the selected list item, set by a list tap or by prefix detection.
        /// </summary>
        private int Position;

        /// <summary>
        /// Wires the views, applies per-category input rules, selects item 0 by default and loads
        /// the operator table used for prefix checks.
        /// </summary>
        protected override void OnCreate( Bundle savedInstanceState )
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.ProdukPasca);

            toolbar                 = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            LVProdukPasca           = FindViewById<ListView>(Resource.Id.lvProdukPasca);
            Header                  = FindViewById<TextView>(Resource.Id.header_namaproduk);
            txtPilihProduk          = FindViewById<TextView>(Resource.Id.txtPilihProduk);
            btnCekTagihan           = FindViewById<Button>(Resource.Id.BtnCekTagihan);
            LinearProgress          = FindViewById<LinearLayout>(Resource.Id.llprogress);
            Pbar                    = FindViewById<ProgressBar>(Resource.Id.pBar1);
            txtIdPelanggan          = FindViewById<EditText>(Resource.Id.txtIdPelanggan);
            RLProdukFIX             = FindViewById<RelativeLayout>(Resource.Id.rlprodukfix);
            txtProdukFIX            = FindViewById<TextView>(Resource.Id.txtProdukFIX);
            BtnBatal                = FindViewById<TextView>(Resource.Id.txtBatal);
            ImgProdukFIX            = FindViewById<ImageView>(Resource.Id.imgProdukFIX);
            IvIconAtas              = FindViewById<ImageView>(Resource.Id.ivIconAtas);
            ImgBack                 = FindViewById<ImageView>(Resource.Id.ivBack);
            btnContact              = FindViewById<ImageButton>(Resource.Id.btnContactPasca);

            ImgBack.Click += ImgBack_Click;

            SetSupportActionBar(toolbar);

            Utils.ChangeColorStatusBar(this);

            // The category drives every later branch, so it is read before any of the category
            // checks below.
            produck = Intent.GetStringExtra("Produk");
            Header.Text = produck;

            // These categories accept customer IDs of at most 20 characters.
            if (produck.Equals("BPJS", StringComparison.InvariantCultureIgnoreCase) ||
                produck.Equals("TELKOM GROUP", StringComparison.InvariantCultureIgnoreCase) ||
                produck.Equals("MULTIFINANCE", StringComparison.InvariantCultureIgnoreCase))
            {
                txtIdPelanggan.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(20) });
            }

            // PDAM IDs are entered as plain text rather than in the field's default input type.
            if (produck.Equals("PDAM", StringComparison.InvariantCultureIgnoreCase))
            {
                txtIdPelanggan.InputType = InputTypes.ClassText;
            }

            // The screen starts in the input state: no progress bar and no fixed-product banner.
            LinearProgress.Visibility = ViewStates.Gone;
            RLProdukFIX.Visibility = ViewStates.Gone;
            Pbar.Visibility = ViewStates.Gone;

            BtnBatal.TextFormatted = Html.FromHtml("<u>Batal Request</u> ");
            // Item 0 is the default selection: its icon, name and Kode are shown and used until
            // the user or the prefix check picks another. HpTipe is not set here, so it keeps its
            // static value until then.
            ImgProdukFIX.SetImageResource(ListProdukPasca.Items[0].Image);
            IvIconAtas.SetImageResource(ListProdukPasca.Items[0].Image);

            adapter = new CustomListPascaAdapter(ListProdukPasca.Items);

            txtPilihProduk.Text = ListProdukPasca.Items[0].NamaProduk;
            Kode = ListProdukPasca.Items[0].Kode;

            // Loads the operator table from the app's assets; the loop below, CheckPrefix and
            // BtnCekTagihan_Click read CellOp.AllOp afterwards.
            CellOp.LoadData(Assets.Open("opcode.fdt"));

            Prefix = new List<string>();
            foreach (CellOp c in CellOp.AllOp)
            {
                Prefix.Add(c.Name);
            }

            LVProdukPasca.Adapter = adapter;

            LVProdukPasca.ItemClick += LVProdukPasca_ItemClick;

            btnCekTagihan.Click += BtnCekTagihan_Click;
            BtnBatal.Click += BtnBatal_Click;
            btnContact.Click += BtnContact_Click;

            // Only the phone category gets the watcher, so AfterTextChanged runs for that category
            // alone.
            if (produck.Equals("HP Pascabayar", StringComparison.InvariantCultureIgnoreCase))
            {
                txtIdPelanggan.AddTextChangedListener(this);
            }
        }

        /// <summary>
        /// Starts the contact pick without awaiting it; the chosen number arrives later in
        /// OnActivityResult.
        /// </summary>
        private void BtnContact_Click(object sender, EventArgs e)
        {
            TryGetContactAsync();
        }

        /// <summary>
        /// Turns an international Indonesian number into local form by testing the field's current
        /// text, not the argument, for a "+62" or "62" start. For example, "+6281234567890" becomes
        /// "081234567890" and "6281234567890" becomes "081234567890"; any other text returns noHP
        /// unchanged. The field must hold at least three characters for the first Substring, which
        /// the only caller guarantees by calling it above ten characters.
        /// </summary>
        private string NoHandphone(string noHP)
        {
            string noHPFIX = string.Empty;

            if (txtIdPelanggan.Text.Substring(0, 3).Equals("+62"))
            {
                noHPFIX = "0" + txtIdPelanggan.Text.Substring(3);
            }
            else if (txtIdPelanggan.Text.Substring(0, 2).Equals("62"))
            {
                noHPFIX = "0" + txtIdPelanggan.Text.Substring(2);
            }
            else
            {
                noHPFIX = noHP;
            }

            return noHPFIX;
        }

        /// <summary>
        /// Passed to RequestPermissions by the contact permission flow.
        /// </summary>
        private readonly string[] PermissionsContact = { Android.Manifest.Permission.ReadContacts };

        /// <summary>
        /// Finds the first operator whose prefix set contains number and makes it the current
        /// selection exactly as a list tap would. If no operator matches, nothing changes.
        /// </summary>
        private void CheckPrefix(string number)
        {
            string opName = string.Empty;

            foreach (CellOp c in CellOp.AllOp)
            {
                if (c.IsPrefixMember(number))
                {
                    HpTipe = c.Name;

                    // Maps the operator name to its list index: XL 0, Telkomsel 1, Three 2,
                    // SmartFren 3, Indosat 4. This is the same mapping LVProdukPasca_ItemClick
                    // uses in reverse, so the two must stay in step with the item order of
                    // ListProdukPasca.Items. Any other name leaves such at 0, so item 0 is
                    // selected while HpTipe keeps that other name.
                    int such = 0;

                    if (HpTipe.Equals("XL" , StringComparison.InvariantCultureIgnoreCase))
                    {
                        such = 0;
                    }
                    else if ( HpTipe.Equals("Telkomsel" , StringComparison.InvariantCultureIgnoreCase))
                    {
                        such = 1;
                    }
                    else if ( HpTipe.Equals("Three" , StringComparison.InvariantCultureIgnoreCase))
                    {
                        such = 2;
                    }
                    else if ( HpTipe.Equals("SmartFren" , StringComparison.InvariantCultureIgnoreCase))
                    {
                        such = 3;
                    }
                    else if ( HpTipe.Equals("Indosat" , StringComparison.InvariantCultureIgnoreCase))
                    {
                        such = 4;
                    }

                    Position = such;
                    ListProdukPasca.Items[such].Checked = true;
                    txtPilihProduk.Text = ListProdukPasca.Items[such].NamaProduk;
                    ImgProdukFIX.SetImageResource(ListProdukPasca.Items[such].Image);
                    IvIconAtas.SetImageResource(ListProdukPasca.Items[such].Image);
                    Kode = ListProdukPasca.Items[such].Kode;

                    // Clears every other item's Checked flag so the list shows exactly one
                    // selection.
                    for (int i = 0; i < ListProdukPasca.Items.Count; i++)
                    {
                        if (i != such)
                        {
                            ListProdukPasca.Items[i].Checked = false;
                        }
                    }

                    adapter.NotifyDataSetChanged();

                    // Stops at the first matching operator, so earlier entries of CellOp.AllOp win
                    // over later ones.
                    break;
                }
            }
        }

        /// <summary>
        /// Makes the tapped item the selection: it stores the index, updates the shown name, icons
        /// and Kode, and unchecks all other items.
        /// </summary>
        private void LVProdukPasca_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Position = e.Position;
            ListProdukPasca.Items[e.Position].Checked = true;
            txtPilihProduk.Text = ListProdukPasca.Items[e.Position].NamaProduk;
            ImgProdukFIX.SetImageResource(ListProdukPasca.Items[e.Position].Image);
            IvIconAtas.SetImageResource(ListProdukPasca.Items[e.Position].Image);
            Kode = ListProdukPasca.Items[e.Position].Kode;

            for (int i = 0; i < ListProdukPasca.Items.Count; i++)
            {
                if (i != e.Position)
                {
                    ListProdukPasca.Items[i].Checked = false;
                }
            }

            // Sets HpTipe from the index with the same mapping as CheckPrefix; a position above 4
            // leaves HpTipe unchanged.
            if (e.Position == 0)
            {
                HpTipe = "XL";
            }
            else if (e.Position == 1)
            {
                HpTipe = "Telkomsel";
            }
            else if (e.Position == 2)
            {
                HpTipe = "Three";
            }
            else if (e.Position == 3)
            {
                HpTipe = "SmartFren";
            }
            else if (e.Position == 4)
            {
                HpTipe = "Indosat";
            }

            // Redraws the list so the new Checked flags become visible.
            adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Aborts a running bill check before leaving, so the worker does not go on to open the
        /// detail screen or show popups after the user has gone back.
        /// </summary>
        private void ImgBack_Click(object sender, EventArgs e)
        {
            if (th != null && th.IsAlive)
            {
                th.Abort();
            }

            base.OnBackPressed();
        }

        /// <summary>
        /// Stops the worker and puts back the same input state that LinearShow restores. It runs on
        /// the UI thread already, so no RunOnUiThread is needed.
        /// </summary>
        private void BtnBatal_Click(object sender, EventArgs e)
        {
            th.Abort();

            LinearProgress.Visibility = ViewStates.Gone;
            RLProdukFIX.Visibility = ViewStates.Gone;
            Pbar.Visibility = ViewStates.Gone;
            txtIdPelanggan.Enabled = true;
            LVProdukPasca.Visibility = ViewStates.Visible;
            btnCekTagihan.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Validates in order: an agent must be logged in, the ID must not be blank, and it must
        /// have at least four characters. Phone numbers get further checks before the PIN popup,
        /// and the first failing check shows its message and stops.
        /// </summary>
        private void BtnCekTagihan_Click(object sender, EventArgs e)
        {
            if (ListAgent.Items.Count == 0)
            {
                Utils.PopUpReplay("Silahkan daftar atau login terlebih dahulu sebelum melakukan transaksi", this, null);
                return;
            }

            if (txtIdPelanggan.Text.Trim() == "")
            {
                Utils.PopUpReplay("Nomor / Id Pelanggan Tidak Boleh Kosong", this);
                return;
            }

            // Counts the untrimmed text, so surrounding spaces count toward the four characters.
            if (txtIdPelanggan.Text.Length < 4 )
            {
                Utils.PopUpReplay("Nomor tujuan tidak valid", this);
                return;
            }

            if (produck.Equals("HP Pascabayar", StringComparison.InvariantCultureIgnoreCase))
            {
                // A phone number must have 10 to 13 characters, so "0812345678" (10) passes and
                // "081234567" (9) is refused.
                if (txtIdPelanggan.Text.Length > 13 || txtIdPelanggan.Text.Length < 10)
                {
                    Utils.PopUpReplay("Nomor handphone tidak valid", this);
                    return;
                }

                // The operator is judged by the first four characters, for example "0812" from
                // "081234567890".
                string prefix = txtIdPelanggan.Text.Remove(4);
                string prefix2 = string.Empty;

                // This loop has no break, unlike CheckPrefix, so if several operators accept the
                // prefix the last one wins.
                foreach (CellOp c in CellOp.AllOp)
                {
                    if (c.IsPrefixMember(prefix))
                    {
                        prefix2 = c.Name;
                    }
                }

                // The number's operator must match the selected one. If no operator matches,
                // prefix2 stays empty and the check passes only when HpTipe is also empty.
                if (!prefix2.Equals(HpTipe ) )
                {
                    Utils.PopUpReplay("Nomor pelanggan tidak sesuai dengan produk yang dipilih", this);
                    return;
                }
            }

            // HandleClick runs only after the user enters a PIN in the popup.
            Utils.PopUpPIN("Masukan Pin Anda",this,HandleClick);
        }

        /// <summary>
        /// Stores the PIN and starts the worker, then switches the screen to the waiting state. The
        /// worker reads the field values itself, so the input is disabled to stop edits while the
        /// request runs.
        /// </summary>
        private void HandleClick(string pin)
        {
            PIN = pin;
            th = new System.Threading.Thread(cekTagihanPasca);
            th.Start();

            LVProdukPasca.Visibility = ViewStates.Gone;
            LinearProgress.Visibility = ViewStates.Visible;
            RLProdukFIX.Visibility = ViewStates.Visible;
            Pbar.Visibility = ViewStates.Visible;
            // Shows the chosen product name in the banner while the request runs.
            txtProdukFIX.Text = txtPilihProduk.Text;
            Pbar.Indeterminate = true;
            txtIdPelanggan.Enabled = false;
            btnCekTagihan.Visibility = ViewStates.Gone;
            Utils.SetHideSoftKeyboard(txtIdPelanggan);
        }

        /// <summary>
        /// Popup callback for the unknown-category case in cekTagihanPasca.
        /// </summary>
        private void backtomain()
        {
            Utils.BackToMain(this, true);
        }

        /// <summary>
        /// Runs on th. It builds the request type for the current category from the first logged-in
        /// agent and the first record of the agent database, then blocks on Send(). LinearShow
        /// restores the input state, and the reply is split on backslashes. Each category expects
        /// its own field count for a bill (phone and TV 4, Telkom 5, PLN and BPJS 6, Multifinance
        /// and PDAM 7); only that count opens the detail screen.
        /// </summary>
        private void cekTagihanPasca()
        {
            // Supplies DeviceId and Key from its first record for every request below.
            data_agent agenCollection = new data_agent( PathDB.PathDBAgen() );

            if (produck.Equals("HP Pascabayar", StringComparison.InvariantCultureIgnoreCase) ||
                produck.Equals("TV BERLANGGANAN", StringComparison.InvariantCultureIgnoreCase))
            {
                string IQPasca = string.Empty;

                if (produck.Equals("HP Pascabayar", StringComparison.InvariantCultureIgnoreCase))
                {
                    // JenisTransaksi and JumlahBayar are both sent as 0 for every category in this
                    // method.
                    IQPasca = new HpPaska()
                    {
                        KodeAgen = ListAgent.Items[0].KodeAgent,
                        Tujuan = txtIdPelanggan.Text,
                        Pin = PIN,
                        JenisTransaksi = 0,
                        JumlahBayar = 0,
                        DeviceId = agenCollection[0].DeviceID,
                        Key = agenCollection[0].Keys,
                        KodeProduk = Kode
                    }.Send();
                }
                else if (produck.Equals("TV BERLANGGANAN", StringComparison.InvariantCultureIgnoreCase))
                {
                    IQPasca = new TVBerlangganan()
                    {
                        KodeAgen = ListAgent.Items[0].KodeAgent,
                        Tujuan = txtIdPelanggan.Text,
                        Pin = PIN,
                        JenisTransaksi = 0,
                        JumlahBayar = 0,
                        DeviceId = agenCollection[0].DeviceID,
                        Key = agenCollection[0].Keys,
                        KodeProduk = Kode
                    }.Send();
                }

                // Restores the input state before the reply is judged, so it happens for the
                // detail screen and for every popup alike.
                LinearShow();

                // Splits on the backslash; for example "A\B\C\D" gives four fields, and an empty
                // reply gives one empty field.
                string[] Send = IQPasca.Split('\\');

                // Context for the detail screen: [0] customer ID, [1] PIN, [2] Kode, [3] category,
                // [4] chosen product name.
                string[] Collection = new string[5];

                Collection[0] = txtIdPelanggan.Text;
                Collection[1] = PIN;
                Collection[2] = Kode;
                Collection[3] = produck;
                Collection[4] = txtPilihProduk.Text;

                // Exactly four fields count as a phone or TV bill; the raw fields go out as
                // "Tagihan" and the context as "Data".
                if (Send.Length == 4)
                {
                    Intent intent = new Intent(this, typeof(DetailTagihanActivity));
                    intent.PutStringArrayListExtra("Tagihan", Send);
                    intent.PutStringArrayListExtra("Data", Collection);
                    StartActivity(intent);
                }
                else if (IQPasca.IndexOf("Produk sedang gangguan", StringComparison.InvariantCultureIgnoreCase) > 0)
                {
                    Utils.PopUpReplay("Maaf, produk sedang gangguan", this);
                }
                else if (IQPasca.IndexOf("Tagihan telah", StringComparison.InvariantCultureIgnoreCase) > 0 ||
                         IQPasca.IndexOf("Tagihan Sudah", StringComparison.InvariantCultureIgnoreCase) > 0 ||
                         IQPasca.IndexOf("Terbayar", StringComparison.InvariantCultureIgnoreCase) > 0)
                {
                    Utils.PopUpReplay("Tagihan telah dibayarkan", this);
                }
                else if ( Send[0].Equals("Pending" , StringComparison.InvariantCultureIgnoreCase))
                {
                    Utils.PopUpReplay("Mohon coba beberapa saat lagi" , this );
                }
                else if ( IQPasca.Equals("") )
                {
                    Utils.PopUpReplay("Mohon coba beberapa saat lagi" , this );
                }
                else if (Send.Length > 1)
                {
                    if (Send[1].Equals("Unautorized", StringComparison.InvariantCultureIgnoreCase))
                    {
                        Utils.PopUpReplay("Akun anda berjalan diperangkat lain", this , () => { HelperALDERIX.GotoOTP(this); });
                    }
                    else
                    {
                        Utils.PopUpReplay(Send[1], this);
                    }
                }
                else
                {
                    // A single non-empty field that matched nothing above is shown as it stands.
                    Utils.PopUpReplay(IQPasca, this);
                }


                // Returns so the unknown-category popup at the end is not reached.
                return;
            }
            else if (produck.Equals("TELKOM GROUP", StringComparison.InvariantCultureIgnoreCase))
            {
                // Telkom follows the same reply handling as above, but a bill has five fields.
                string IQPasca = string.Empty;

                IQPasca = new TelkomGroup()
                {
                    KodeAgen = ListAgent.Items[0].KodeAgent,
                    Tujuan = txtIdPelanggan.Text,
                    Pin = PIN,
                    JenisTransaksi = 0,
                    JumlahBayar = 0,
                    DeviceId = agenCollection[0].DeviceID,
                    Key = agenCollection[0].Keys,
                    KodeProduk = Kode
                }.Send();

                LinearShow();

                string[] Send = IQPasca.Split('\\');

                string[] Collection = new string[5];

                Collection[0] = txtIdPelanggan.Text;
                Collection[1] = PIN;
                Collection[2] = Kode;
                Collection[3] = produck;
                Collection[4] = txtPilihProduk.Text;

                if (Send.Length == 5)
                {
                    Intent intent = new Intent(this, typeof(DetailTagihanActivity));
                    intent.PutStringArrayListExtra("Tagihan", Send);
                    intent.PutStringArrayListExtra("Data", Collection);
                    StartActivity(intent);
                }
                else if (IQPasca.IndexOf("Produk sedang gangguan", StringComparison.InvariantCultureIgnoreCase) > 0)
                {
                    Utils.PopUpReplay("Maaf, produk sedang gangguan", this);
                }
                else if (IQPasca.IndexOf("Tagihan telah", StringComparison.InvariantCultureIgnoreCase) > 0 ||
                         IQPasca.IndexOf("Tagihan Sudah", StringComparison.InvariantCultureIgnoreCase) > 0 ||
                         IQPasca.IndexOf("Terbayar", StringComparison.InvariantCultureIgnoreCase) > 0)
                {
                    Utils.PopUpReplay("Tagihan telah dibayarkan", this);
                }
                else if (Send[0].Equals("Pending", StringComparison.InvariantCultureIgnoreCase))
                {
                    Utils.PopUpReplay("Mohon coba beberapa saat lagi", this);
                }
                else if (IQPasca.Equals(""))
                {
                    Utils.PopUpReplay("Mohon coba beberapa saat lagi", this);
                }
                else if (Send.Length > 1)
                {
                    if (Send[1].Equals("Unautorized", StringComparison.InvariantCultureIgnoreCase))
                    {
                        Utils.PopUpReplay("Akun anda berjalan diperangkat lain", this, () => { HelperALDERIX.GotoOTP(this); });
                    }
                    else
                    {
                        Utils.PopUpReplay(Send[1], this);
                    }
                }
                else
                {
                    Utils.PopUpReplay(IQPasca, this);
                }


                return;
            }
            else if (produck.Equals("PLN Pascabayar", StringComparison.InvariantCultureIgnoreCase))
            {
                // PLN follows the same reply handling, with six fields for a bill.
                string IQPasca = string.Empty;

                IQPasca = new PLN()
                {
                    KodeAgen = ListAgent.Items[0].KodeAgent,
                    Tujuan = txtIdPelanggan.Text,
                    Pin = PIN,
                    JenisTransaksi = 0,
                    JumlahBayar = 0,
                    DeviceId = agenCollection[0].DeviceID,
                    Key = agenCollection[0].Keys,
                    KodeProduk = Kode
                }.Send();

                LinearShow();

                string[] Send = IQPasca.Split('\\');

                string[] Collection = new string[5];

                Collection[0] = txtIdPelanggan.Text;
                Collection[1] = PIN;
                Collection[2] = Kode;
                Collection[3] = produck;
                Collection[4] = txtPilihProduk.Text;

                if (Send.Length == 6)
                {
                    Intent intent = new Intent(this, typeof(DetailTagihanActivity));
                    intent.PutStringArrayListExtra("Tagihan", Send);
                    intent.PutStringArrayListExtra("Data", Collection);
                    StartActivity(intent);
                }
                else if (IQPasca.IndexOf("Produk sedang gangguan", StringComparison.InvariantCultureIgnoreCase) > 0)
                {
                    Utils.PopUpReplay("Maaf, produk sedang gangguan", this);
                }
                else if (IQPasca.IndexOf("Tagihan telah", StringComparison.InvariantCultureIgnoreCase) > 0 ||
                         IQPasca.IndexOf("Tagihan Sudah", StringComparison.InvariantCultureIgnoreCase) > 0 ||
                         IQPasca.IndexOf("Terbayar", StringComparison.InvariantCultureIgnoreCase) > 0)
                {
                    Utils.PopUpReplay("Tagihan telah dibayarkan", this);
                }
                else if (Send[0].Equals("Pending", StringComparison.InvariantCultureIgnoreCase))
                {
                    Utils.PopUpReplay("Mohon coba beberapa saat lagi", this);
                }
                else if (IQPasca.Equals(""))
                {
                    Utils.PopUpReplay("Mohon coba beberapa saat lagi", this);
                }
                else if (Send.Length > 1)
                {
                    if (Send[1].Equals("Unautorized", StringComparison.InvariantCultureIgnoreCase))
                    {
                        Utils.PopUpReplay("Akun anda berjalan diperangkat lain", this, () => { HelperALDERIX.GotoOTP(this); });
                    }
                    else
                    {
                        Utils.PopUpReplay(Send[1], this);
                    }
                }
                else
                {
                    Utils.PopUpReplay(IQPasca, this);
                }


                return;
            }
            else if (produck.Equals("MULTIFINANCE", StringComparison.InvariantCultureIgnoreCase))
            {
                // Multifinance follows the same reply handling, with seven fields for a bill.
                string IQPasca = string.Empty;

                IQPasca = new Multifinance()
                {
                    KodeAgen = ListAgent.Items[0].KodeAgent,
                    Tujuan = txtIdPelanggan.Text,
                    Pin = PIN,
                    JenisTransaksi = 0,
                    JumlahBayar = 0,
                    DeviceId = agenCollection[0].DeviceID,
                    Key = agenCollection[0].Keys,
                    KodeProduk = Kode
                }.Send();

                LinearShow();

                string[] Send = IQPasca.Split('\\');

                string[] Collection = new string[5];

                Collection[0] = txtIdPelanggan.Text;
                Collection[1] = PIN;
                Collection[2] = Kode;
                Collection[3] = produck;
                Collection[4] = txtPilihProduk.Text;

                if (Send.Length == 7)
                {
                    Intent intent = new Intent(this, typeof(DetailTagihanActivity));
                    intent.PutStringArrayListExtra("Tagihan", Send);
                    intent.PutStringArrayListExtra("Data", Collection);
                    StartActivity(intent);
                }
                else if (IQPasca.IndexOf("Produk sedang gangguan", StringComparison.InvariantCultureIgnoreCase) > 0)
                {
                    Utils.PopUpReplay("Maaf, produk sedang gangguan", this);
                }
                else if (IQPasca.IndexOf("Tagihan telah", StringComparison.InvariantCultureIgnoreCase) > 0 ||
                         IQPasca.IndexOf("Tagihan Sudah", StringComparison.InvariantCultureIgnoreCase) > 0 ||
                         IQPasca.IndexOf("Terbayar", StringComparison.InvariantCultureIgnoreCase) > 0)
                {
                    Utils.PopUpReplay("Tagihan telah dibayarkan", this);
                }
                else if (Send[0].Equals("Pending", StringComparison.InvariantCultureIgnoreCase))
                {
                    Utils.PopUpReplay("Mohon coba beberapa saat lagi", this);
                }
                else if (IQPasca.Equals(""))
                {
                    Utils.PopUpReplay("Mohon coba beberapa saat lagi", this);
                }
                else if (Send.Length > 1)
                {
                    if (Send[1].Equals("Unautorized", StringComparison.InvariantCultureIgnoreCase))
                    {
                        Utils.PopUpReplay("Akun anda berjalan diperangkat lain", this, () => { HelperALDERIX.GotoOTP(this); });
                    }
                    else
                    {
                        Utils.PopUpReplay(Send[1], this);
                    }
                }
                else
                {
                    Utils.PopUpReplay(IQPasca, this);
                }


                return;
            }
            else if (produck.Equals("PDAM", StringComparison.InvariantCultureIgnoreCase))
            {
                // PDAM follows the same reply handling, with seven fields for a bill.
                string IQPasca = string.Empty;

                IQPasca = new PDAM()
                {
                    KodeAgen = ListAgent.Items[0].KodeAgent,
                    Tujuan = txtIdPelanggan.Text,
                    Pin = PIN,
                    JenisTransaksi = 0,
                    JumlahBayar = 0,
                    DeviceId = agenCollection[0].DeviceID,
                    Key = agenCollection[0].Keys,
                    KodeProduk = Kode
                }.Send();

                LinearShow();

                string[] Send = IQPasca.Split('\\');

                string[] Collection = new string[5];

                Collection[0] = txtIdPelanggan.Text;
                Collection[1] = PIN;
                Collection[2] = Kode;
                Collection[3] = produck;
                Collection[4] = txtPilihProduk.Text;


                if (Send.Length == 7)
                {
                    Intent intent = new Intent(this, typeof(DetailTagihanActivity));
                    intent.PutStringArrayListExtra("Tagihan", Send);
                    intent.PutStringArrayListExtra("Data", Collection);
                    StartActivity(intent);
                }
                else if (IQPasca.IndexOf("Produk sedang gangguan", StringComparison.InvariantCultureIgnoreCase) > 0)
                {
                    Utils.PopUpReplay("Maaf, produk sedang gangguan", this);
                }
                else if (IQPasca.IndexOf("Tagihan telah", StringComparison.InvariantCultureIgnoreCase) > 0 ||
                         IQPasca.IndexOf("Tagihan Sudah", StringComparison.InvariantCultureIgnoreCase) > 0 ||
                         IQPasca.IndexOf("Terbayar", StringComparison.InvariantCultureIgnoreCase) > 0)
                {
                    Utils.PopUpReplay("Tagihan telah dibayarkan", this);
                }
                else if (Send[0].Equals("Pending", StringComparison.InvariantCultureIgnoreCase))
                {
                    Utils.PopUpReplay("Mohon coba beberapa saat lagi", this);
                }
                else if (IQPasca.Equals(""))
                {
                    Utils.PopUpReplay("Mohon coba beberapa saat lagi", this);
                }
                else if (Send.Length > 1)
                {
                    if (Send[1].Equals("Unautorized", StringComparison.InvariantCultureIgnoreCase))
                    {
                        Utils.PopUpReplay("Akun anda berjalan diperangkat lain", this, () => { HelperALDERIX.GotoOTP(this); });
                    }
                    else
                    {
                        Utils.PopUpReplay(Send[1], this);
                    }
                }
                else
                {
                    Utils.PopUpReplay(IQPasca, this);
                }

                return;
            }
            else if (produck.Equals("BPJS", StringComparison.InvariantCultureIgnoreCase))
            {
                // BPJS follows the same reply handling, with six fields for a bill.
                string IQPasca = string.Empty;

                IQPasca = new BpjsKes()
                {
                    KodeAgen = ListAgent.Items[0].KodeAgent,
                    Tujuan = txtIdPelanggan.Text,
                    Pin = PIN,
                    JenisTransaksi = 0,
                    JumlahBayar = 0,
                    DeviceId = agenCollection[0].DeviceID,
                    Key = agenCollection[0].Keys,
                    KodeProduk = Kode
                }.Send();

                LinearShow();

                string[] Send = IQPasca.Split('\\');

                string[] Collection = new string[5];

                Collection[0] = txtIdPelanggan.Text;
                Collection[1] = PIN;
                Collection[2] = Kode;
                Collection[3] = produck;
                Collection[4] = txtPilihProduk.Text;


                if (Send.Length == 6)
                {
                    Intent intent = new Intent(this, typeof(DetailTagihanActivity));
                    intent.PutStringArrayListExtra("Tagihan", Send);
                    intent.PutStringArrayListExtra("Data", Collection);
                    StartActivity(intent);
                }
                else if (IQPasca.IndexOf("Produk sedang gangguan", StringComparison.InvariantCultureIgnoreCase) > 0)
                {
                    Utils.PopUpReplay("Maaf, produk sedang gangguan", this);
                }
                else if (IQPasca.IndexOf("Tagihan telah", StringComparison.InvariantCultureIgnoreCase) > 0 ||
                         IQPasca.IndexOf("Tagihan Sudah", StringComparison.InvariantCultureIgnoreCase) > 0 ||
                         IQPasca.IndexOf("Terbayar", StringComparison.InvariantCultureIgnoreCase) > 0)
                {
                    Utils.PopUpReplay("Tagihan telah dibayarkan", this);
                }
                else if (Send[0].Equals("Pending", StringComparison.InvariantCultureIgnoreCase))
                {
                    Utils.PopUpReplay("Mohon coba beberapa saat lagi", this);
                }
                else if (IQPasca.Equals(""))
                {
                    Utils.PopUpReplay("Mohon coba beberapa saat lagi", this);
                }
                else if (Send.Length > 1)
                {
                    if (Send[1].Equals("Unautorized", StringComparison.InvariantCultureIgnoreCase))
                    {
                        Utils.PopUpReplay("Akun anda berjalan diperangkat lain", this, () => { HelperALDERIX.GotoOTP(this); });
                    }
                    else
                    {
                        Utils.PopUpReplay(Send[1], this);
                    }
                }
                else
                {
                    Utils.PopUpReplay(IQPasca, this);
                }
                
                return;
            }

            // Reached only for a category with no branch above. LinearShow is not called on this
            // path, so the waiting state stays until the popup's callback returns to the main
            // screen.
            Utils.PopUpReplay("Produk tidak diketahui", this, backtomain);
        }

        /// <summary>
        /// Posts the restore to the UI thread because its callers run on the worker; it sets the
        /// same view states as BtnBatal_Click.
        /// </summary>
        private void LinearShow()
        {
            RunOnUiThread( () =>
            {
                LinearProgress.Visibility = ViewStates.Gone;
                RLProdukFIX.Visibility = ViewStates.Gone;
                Pbar.Visibility = ViewStates.Gone;
                txtIdPelanggan.Enabled = true;
                LVProdukPasca.Visibility = ViewStates.Visible;
                btnCekTagihan.Visibility = ViewStates.Visible;
            });
        }

        #region "akses Kontak hp dari pasca"

        /// <summary>
        /// At exactly four characters it detects the operator from what was typed. Above ten
        /// characters it normalizes an international number and detects again from the local form.
        /// Assigning Text below fires this method again; on that pass the text starts with "0" and
        /// returns early, which ends the re-entry.
        /// </summary>
        public void AfterTextChanged(IEditable s)
        {
            if (txtIdPelanggan.Text.Length == 4)
            {
                CheckPrefix(s.ToString());
            }
            else if (txtIdPelanggan.Text.Length > 10)
            {
                // For example "6281234567890" (13 characters) becomes "081234567890" and
                // CheckPrefix receives "0812".
                string noHpConvert = NoHandphone(s.ToString());

                CheckPrefix(noHpConvert.Remove(4));

                // A number already in local form is left as typed.
                if (txtIdPelanggan.Text.Substring(0, 1).Equals("0"))
                {
                    return;
                }

                // Neither "+62" nor "62" was found, so for example "81234567890" is refused and
                // the field is cleared; the clear fires this method again with length 0, which
                // does nothing.
                if (!noHpConvert.Substring(0, 1).Equals("0"))
                {
                    Utils.PopUpReplay("Nomor Hp Tidak Valid", this);
                    txtIdPelanggan.Text = "";
                    return;
                }

                txtIdPelanggan.Text = noHpConvert;

                // Moves the cursor to the end, since replacing the text would otherwise leave it
                // at the start.
                txtIdPelanggan.SetSelection(txtIdPelanggan.Text.Length);
            }
        }

        /// <summary>
        /// Required by ITextWatcher; all the work happens in AfterTextChanged.
        /// </summary>
        public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
        {
        }

        public void OnTextChanged(ICharSequence s, int start, int before, int count)
        {
        }

        /// <summary>
        /// Below API level 23, permissions are granted at install, so the picker opens at once;
        /// newer versions go through the runtime permission check. Request code 2015 is the one
        /// OnActivityResult waits for.
        /// </summary>
        private async Task TryGetContactAsync()
        {
            if ((int)Android.OS.Build.VERSION.SdkInt < 23)
            {
                Intent pickContactIntent = new Intent(Intent.ActionPick, ContactsContract.CommonDataKinds.Phone.ContentUri);
                StartActivityForResult(pickContactIntent, 2015);
            }
            else
            {
                await GetContactPermissionAsync();
            }
        }

        /// <summary>
        /// Contains no await, so it completes synchronously. With permission granted it opens the
        /// picker; otherwise it requests the permission, first showing an explanation popup whose
        /// "Izinkan" action makes the request when the system says a rationale should be shown. The
        /// outcome arrives in OnRequestPermissionsResult.
        /// </summary>
        private async Task GetContactPermissionAsync()
        {
            if (CheckSelfPermission(Android.Manifest.Permission.ReadContacts) == Permission.Granted)
            {
                Intent pickContactIntent = new Intent(Intent.ActionPick, ContactsContract.CommonDataKinds.Phone.ContentUri);
                StartActivityForResult(pickContactIntent, 2015);
            }
            else
            {
                if ( ShouldShowRequestPermissionRationale(Android.Manifest.Permission.ReadContacts) == true )
                {
                    Utils.PopUpYesNo("Izin Akses", "ALDERIX Ingin Mengakses Kontak Anda Untuk Mengambil Mengambil Nomor Handphone", "Izinkan", "Tidak", this, () => { RequestPermissions(PermissionsContact, RequestContactId);  }, null , false );
                }
                else
                {
                    RequestPermissions(PermissionsContact, RequestContactId);
                }
            }
        }

        /// <summary>
        /// Must equal the case in OnRequestPermissionsResult so the answer is recognised.
        /// </summary>
        private const int RequestContactId = 1;

        /// <summary>
        /// Handles only the contact request; other request codes are ignored.
        /// </summary>
        public override async void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            switch (requestCode)
            {
                case RequestContactId:
                {
                    // An empty result array, which happens when the request is interrupted, is
                    // treated the same as a denial.
                    if (grantResults.Length == 0 || grantResults[0] != Permission.Granted)
                    {
                        Utils.PopUpReplay("Permintaan akses kontak dibatalkan", this);
                    }
                    else
                    {
                        Intent pickContactIntent = new Intent(Intent.ActionPick, ContactsContract.CommonDataKinds.Phone.ContentUri);
                        StartActivityForResult(pickContactIntent, 2015);
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Only a successful pick with a returned URI from request 2015 fills the field; a
        /// cancelled pick leaves it untouched.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            if (requestCode == 2015)
            {
                if (resultCode == Result.Ok)
                {
                    if (data != null && data.Data != null)
                    {
                        ICursor cursor = null;

                        // Queries the single phone row the picker returned, and the first row is
                        // read.
                        cursor = ContentResolver.Query(data.Data, null, null, null, null);

                        cursor.MoveToFirst();

                        // Data1 of a phone row holds the number as stored in the contact.
                        int numberColumn = cursor.GetColumnIndex(ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Data1);

                        string noHP = cursor.GetString(numberColumn);

                        System.Text.StringBuilder res = new System.Text.StringBuilder();

                        // Keeps only digits, so "+62 812-3456-7890" becomes "6281234567890". The
                        // "+" is dropped, so such numbers reach the "62" branch of NoHandphone.
                        foreach (Match m in Regex.Matches(noHP, @"\d"))
                        {
                            res.Append(m);
                        }

                        string stringResult = res.ToString();

                        // For the phone category this assignment fires AfterTextChanged, which
                        // turns "6281234567890" into "081234567890" and selects the operator.
                        txtIdPelanggan.Text = stringResult;
                    }
                }
            }
        }

        #endregion
    }
}
