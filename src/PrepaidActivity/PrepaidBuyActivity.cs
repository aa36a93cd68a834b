/*
 * Shows the prepaid products held in ListGlobalPembelian.Items and collects the target number for
 * a purchase. OnCreate clears NoTelepon, lets CekProduk set the title, icon, input hint and the
 * static type from the first item's KodeOperator, then binds the same list to the adapter. Tapping
 * a product checks the login, the balance and the target number, stores the tapped index in
 * Position and asks for a PIN. HandleClick then sends the purchase on a background task using
 * Position, NoTelepon and type. The contact button runs a permission flow that ends in a phone
 * picker, and the picked number, reduced to digits, fills the input.
 */
using Android;
using Android.Widget;
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Text.Style;
using Android.Graphics;
using RenreTix.List;
using RenreTix.Helper;
using ZXing.Mobile;
using RenreTix.DB;
using Android.Support.V4.App;
using System.Threading.Tasks;
using Android.Database;

using System.Text.RegularExpressions;
using System.Text;
using System.Linq;
using RenreTix.Adapter;

namespace RenreTix.PrepaidActivity
{
    [Activity(Label = "Prepaid_Produk", WindowSoftInputMode = SoftInput.StateHidden, Theme = "@style/MyTheme.Base")]
    public class PrepaidBuyActivity : Activity, ActivityCompat.IOnRequestPermissionsResultCallback
    {
        private ImageView IvIconAtas;
        private TextView txtHintProduk, txtTitleProduk, txtProdukBar;
        private EditText txtNoProduk;
        private ListView LvProduk;
        private ImageButton btnBack;
        private ImageButton btnContact;        

        /// <summary>
        /// Wraps ListGlobalPembelian.Items directly, so a list row's position is also the index
        /// into that list used by the click handler and HandleClick.
        /// </summary>
        public CustomListProdukPrepaidAdapter adapter;



        /// <summary>
        /// Index of the tapped product, written by LvProduk_ItemClick only after every check passes
        /// and read later by HandleClick; being static, it is shared by every instance of this
        /// activity.
        /// </summary>
        public static int Position;
        /// <summary>
        /// Kind code set by CekProduk; it is sent with the purchase and decides in
        /// LvProduk_ItemClick whether an empty input may fall back to the agent's number.
        /// </summary>
        public static string type;

        /// <summary>
        /// Target number of the purchase: reset in OnCreate, possibly preset by CekProduk, then
        /// taken from the input or the agent at item click.
        /// </summary>
        public static string NoTelepon;       
        
        /// <summary>
        /// Matched in OnRequestPermissionsResult; it is separate from the request code 2015 that
        /// the contact picker uses with StartActivityForResult.
        /// </summary>
        const int RequestContactId = 1;
        /// <summary>
        /// The single permission asked for at run time; both the direct request and the rationale
        /// popup pass this array to RequestPermissions.
        /// </summary>
        readonly string[] PermissionsContact =
        {
            Manifest.Permission.ReadContacts
        };

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.PrepaidBuy);
            IvIconAtas = FindViewById<ImageView>(Resource.Id.iv_mobile_operator);
            txtHintProduk = FindViewById<TextView>(Resource.Id.txt_hint);
            txtTitleProduk = FindViewById<TextView>(Resource.Id.txt_title_produk);
            txtProdukBar = FindViewById<TextView>(Resource.Id.txt_produk);
            LvProduk = FindViewById<ListView>(Resource.Id.lv_list_produk);
            txtNoProduk = FindViewById<EditText>(Resource.Id.txt_input);
            btnBack = FindViewById<ImageButton>(Resource.Id.toolbar_button_back);
            btnContact = FindViewById<ImageButton>(Resource.Id.lv_button_contact);           
            Utils.ChangeColorStatusBar(this);

            // Must run before CekProduk, which may preset the agent's number for some kinds;
            // without the reset, a number left in this static by an earlier screen would carry
            // over.
            NoTelepon = string.Empty;
            // CekProduk and the adapter both rely on ListGlobalPembelian.Items being filled before
            // this activity starts; an empty list throws at Items[0].
            CekProduk();
            
            adapter = new CustomListProdukPrepaidAdapter(ListGlobalPembelian.Items);
            
            LvProduk.Adapter = adapter;



            //EVENT
            btnBack.Click += BtnBack_Click;
            LvProduk.ItemClick += LvProduk_ItemClick;
            btnContact.Click += BtnContact_Click;
        }


        #region method
        /// <summary>
        /// The returned task is not awaited, so the click returns at once and the picker or
        /// permission prompt appears afterwards.
        /// </summary>
        void BtnContact_Click(object sender, EventArgs e)
        {
            TryGetContactAsync();
        }

        /// <summary>
        /// Reacts only to the picker's request code with Result.Ok; a cancel, or a result with no
        /// data URI, leaves the input as it was.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (requestCode == 2015)
            {
                if (resultCode == Result.Ok)
                {
                    if (data == null || data.Data == null)
                    {
                        return;
                    }

                    // The URI points at the chosen phone row, so the first row of the query holds
                    // the number in the Phone.Number column.
                    ICursor cursor = ContentResolver.Query(data.Data, null, null, null, null);
                    cursor.MoveToFirst();
                    int phoneIndex = cursor.GetColumnIndex(ContactsContract.CommonDataKinds.Phone.Number);
                    string phoneNumber = cursor.GetString(phoneIndex);


                    StringBuilder sb = new StringBuilder();
                    // Keeps every digit and drops everything else, for example "+12 (345) 67-8"
                    // becomes "12345678".
                    foreach (Match match in Regex.Matches(
                        phoneNumber, @"\d"))
                    {
                        sb.Append(match);
                    }

                    string StrAngka = sb.ToString();
                    // Overwrites whatever was typed; NoTelepon is only set from this text later,
                    // at item click.
                    txtNoProduk.Text = StrAngka;
                }
            }
        }

        /// <summary>
        /// Picks the screen's labels, icon, input hint and type by comparing the first product's
        /// KodeOperator, case-insensitively in the current culture, against each known code in
        /// turn. Some kinds use fixed texts and drawables; others read the display name and icon
        /// from the "NamaProduk" and "IntImage" intent extras; several voucher and wallet kinds
        /// also show the agent's number as the input hint. If no code matches, the views keep their
        /// layout defaults and the static type keeps its earlier value, since nothing here resets
        /// it.
        /// </summary>
        private void CekProduk()
        {
            if (ListGlobalPembelian.Items[0].KodeOperator.Equals("PLN", StringComparison.CurrentCultureIgnoreCase))
            {
                txtProdukBar.Text = "Token PLN";
                txtTitleProduk.Text = "Token PLN";
                IvIconAtas.SetImageResource(Resource.Drawable.account_launcher_plnprepaid_icon);
                txtHintProduk.Text = "No Meter/ID Pelanggan";
                type = "TokenPLN";
            }
            else if (ListGlobalPembelian.Items[0].KodeOperator.Equals("V-GAME", StringComparison.CurrentCultureIgnoreCase))
            {
                txtProdukBar.Text = "Voucher Game";
                txtTitleProduk.Text = "Voucher Game";
                IvIconAtas.SetImageResource(Resource.Drawable.icon_vougame);
                txtHintProduk.Text = "No Pelanggan";
                type = "V-GAME";
            } else if (ListGlobalPembelian.Items[0].KodeOperator.Equals("E-MONEY", StringComparison.CurrentCultureIgnoreCase))
            {
                // IntImage arrives as a string holding a drawable resource ID and is parsed with
                // Convert.ToInt32; a missing extra parses to 0 and non-numeric text throws
                // FormatException.
                string xNamaProduk = this.Intent.GetStringExtra("NamaProduk");
                string xiconSKU = this.Intent.GetStringExtra("IntImage");

                txtProdukBar.Text = xNamaProduk;
                txtTitleProduk.Text = xNamaProduk;
                IvIconAtas.SetImageResource(System.Convert.ToInt32(xiconSKU));
                txtHintProduk.Text = "No " + xNamaProduk;
                type = "E-MONEY";
                // Caps the input at 20 characters; SetFilters replaces the whole filter array, so
                // any filter from the layout is dropped.
                txtNoProduk.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(20) });
            } else if (ListGlobalPembelian.Items[0].KodeOperator.Equals("TCH", StringComparison.CurrentCultureIgnoreCase))
            {
                string xNamaProduk = this.Intent.GetStringExtra("NamaProduk");
                string xiconSKU = this.Intent.GetStringExtra("IntImage");

                txtProdukBar.Text = xNamaProduk;
                txtTitleProduk.Text = xNamaProduk;
                IvIconAtas.SetImageResource(System.Convert.ToInt32(xiconSKU));
                txtHintProduk.Text = "No " + xNamaProduk;
                type = "TCH";
            }
            else if (ListGlobalPembelian.Items[0].KodeOperator.Equals("GJC", StringComparison.CurrentCultureIgnoreCase))
            {
                string xNamaProduk = this.Intent.GetStringExtra("NamaProduk");
                string xiconSKU = this.Intent.GetStringExtra("IntImage");

                txtProdukBar.Text = xNamaProduk;
                txtTitleProduk.Text = xNamaProduk;
                IvIconAtas.SetImageResource(System.Convert.ToInt32(xiconSKU));
                txtHintProduk.Text = "No " + xNamaProduk;
                // For these three kinds, when an agent is logged in, the agent's number is shown
                // as the hint and also set as the default target.
                if (ListAgent.Items.Count > 0)
                {
                    txtNoProduk.Hint = ListAgent.Items[0].NoHandphone;
                    NoTelepon = ListAgent.Items[0].NoHandphone;
                }
                type = "GJC";
            }
            else if (ListGlobalPembelian.Items[0].KodeOperator.Equals("GJD", StringComparison.CurrentCultureIgnoreCase))
            {
                string xNamaProduk = this.Intent.GetStringExtra("NamaProduk");
                string xiconSKU = this.Intent.GetStringExtra("IntImage");

                txtProdukBar.Text = xNamaProduk;
                txtTitleProduk.Text = xNamaProduk;
                IvIconAtas.SetImageResource(System.Convert.ToInt32(xiconSKU));
                txtHintProduk.Text = "No " + xNamaProduk;
                if (ListAgent.Items.Count > 0)
                {
                    txtNoProduk.Hint = ListAgent.Items[0].NoHandphone;
                    NoTelepon = ListAgent.Items[0].NoHandphone;
                }
                type = "GJD";
            }
            else if (ListGlobalPembelian.Items[0].KodeOperator.Equals("GRC", StringComparison.CurrentCultureIgnoreCase))
            {
                string xNamaProduk = this.Intent.GetStringExtra("NamaProduk");
                string xiconSKU = this.Intent.GetStringExtra("IntImage");

                txtProdukBar.Text = xNamaProduk;
                txtTitleProduk.Text = xNamaProduk;
                IvIconAtas.SetImageResource(System.Convert.ToInt32(xiconSKU));
                txtHintProduk.Text = "No " + xNamaProduk;
                if (ListAgent.Items.Count > 0)
                {
                    txtNoProduk.Hint = ListAgent.Items[0].NoHandphone;
                    NoTelepon = ListAgent.Items[0].NoHandphone;
                }
                type = "GRC";
            }
            //Bolt
            else if (ListGlobalPembelian.Items[0].KodeOperator.Equals("B", StringComparison.CurrentCultureIgnoreCase))
            {
                txtProdukBar.Text = "Bolt";
                txtTitleProduk.Text = "Bolt";
                IvIconAtas.SetImageResource(Resource.Drawable.icon_Bolt);
                txtHintProduk.Text = "No Bolt";
                type = "B";
            }
            //Tiket.com Tix
            else if (ListGlobalPembelian.Items[0].KodeOperator.Equals("TBT", StringComparison.CurrentCultureIgnoreCase))
            {
                txtProdukBar.Text = "Tix";
                txtTitleProduk.Text = "Tix";
                IvIconAtas.SetImageResource(Resource.Drawable.icon_tix);
                txtHintProduk.Text = "No Tix";
                type = "TBT";
            }
            //Tiket.com M-Tix
            else if (ListGlobalPembelian.Items[0].KodeOperator.Equals("TBM", StringComparison.CurrentCultureIgnoreCase))
            {
                txtProdukBar.Text = "M-Tix";
                txtTitleProduk.Text = "M-Tix";
                IvIconAtas.SetImageResource(Resource.Drawable.M_TIX_Icon);
                txtHintProduk.Text = "No M-Tix";
                type = "TBM";
            }
            //K
            else if (ListGlobalPembelian.Items[0].KodeOperator.Equals("K", StringComparison.CurrentCultureIgnoreCase))
            {
                txtProdukBar.Text = "K-Vision";
                txtTitleProduk.Text = "K-Vision";
                IvIconAtas.SetImageResource(Resource.Drawable.KVision_icon);
                txtHintProduk.Text = "No K-Vision";
                type = "K";
            }
            //Topas TV
            else if (ListGlobalPembelian.Items[0].KodeOperator.Equals("TP", StringComparison.CurrentCultureIgnoreCase))
            {
                txtProdukBar.Text = "Topas TV";
                txtTitleProduk.Text = "Topas TV";
                IvIconAtas.SetImageResource(Resource.Drawable.Icon_Topaslogo);
                txtHintProduk.Text = "No Topas TV";
                type = "TP";
            }
            else if (ListGlobalPembelian.Items[0].KodeOperator.Equals("VDHP", StringComparison.CurrentCultureIgnoreCase))
            {
                txtProdukBar.Text = "VD Hop Hop Drink";
                txtTitleProduk.Text = "VD Hop Hop Drink";
                IvIconAtas.SetImageResource(Resource.Drawable.VoucherHHD);
                txtHintProduk.Text = "No HP";
                // Only the hint is set here, not NoTelepon, so for this kind an empty input is
                // still rejected at item click; the fixed text serves as the hint when no agent is
                // logged in.
                if (ListAgent.Items.Count > 0) { txtNoProduk.Hint = ListAgent.Items[0].NoHandphone; }
                else { txtNoProduk.Hint = "081238XXXXXX"; }
                type = "VDHP";
            }
            else if (ListGlobalPembelian.Items[0].KodeOperator.Equals("VDKFC", StringComparison.CurrentCultureIgnoreCase))
            {
                txtProdukBar.Text = "VD KFC";
                txtTitleProduk.Text = "VD KFC";
                IvIconAtas.SetImageResource(Resource.Drawable.Gambar_logokfc);
                txtHintProduk.Text = "No HP";
                if (ListAgent.Items.Count > 0) { txtNoProduk.Hint = ListAgent.Items[0].NoHandphone; }
                else { txtNoProduk.Hint = "081238XXXXXX"; }
                type = "VDKFC";
            }
            else if (ListGlobalPembelian.Items[0].KodeOperator.Equals("VDLOT", StringComparison.CurrentCultureIgnoreCase))
            {
                txtProdukBar.Text = "VD Lotteria";
                txtTitleProduk.Text = "VD Lotteria";
                IvIconAtas.SetImageResource(Resource.Drawable.icon_lotteria);
                txtHintProduk.Text = "No Pelanggan";
                if (ListAgent.Items.Count > 0) { txtNoProduk.Hint = ListAgent.Items[0].NoHandphone; }
                else { txtNoProduk.Hint = "081238XXXXXX"; }
                type = "VDLOT";
            }
            else if (ListGlobalPembelian.Items[0].KodeOperator.Equals("VDBREAD", StringComparison.CurrentCultureIgnoreCase))
            {
                txtProdukBar.Text = "VD Bread Life";
                txtTitleProduk.Text = "VD Bread Life";
                IvIconAtas.SetImageResource(Resource.Drawable.icon_breadlife);
                txtHintProduk.Text = "No Pelanggan";
                if (ListAgent.Items.Count > 0) { txtNoProduk.Hint = ListAgent.Items[0].NoHandphone; }
                else { txtNoProduk.Hint = "081238XXXXXX"; }
                type = "VDBREAD";
            }
            else if (ListGlobalPembelian.Items[0].KodeOperator.Equals("VDET", StringComparison.CurrentCultureIgnoreCase))
            {
                txtProdukBar.Text = "VD Es Teller 77";
                txtTitleProduk.Text = "VD Es Teller 77";
                IvIconAtas.SetImageResource(Resource.Drawable.icon_esteller77);
                txtHintProduk.Text = "No Pelanggan";
                if (ListAgent.Items.Count > 0) { txtNoProduk.Hint = ListAgent.Items[0].NoHandphone; }
                else { txtNoProduk.Hint = "081238XXXXXX"; }
                type = "VDET";
            }
            else if (ListGlobalPembelian.Items[0].KodeOperator.Equals("VDEXCE", StringComparison.CurrentCultureIgnoreCase))
            {
                txtProdukBar.Text = "VD Excelso";
                txtTitleProduk.Text = "VD Excelso";
                IvIconAtas.SetImageResource(Resource.Drawable.Gambar_logoexcelso);
                txtHintProduk.Text = "No Pelanggan";
                if (ListAgent.Items.Count > 0) { txtNoProduk.Hint = ListAgent.Items[0].NoHandphone; }
                else { txtNoProduk.Hint = "081238XXXXXX"; }
                type = "VDEXCE";
            }
            else if (ListGlobalPembelian.Items[0].KodeOperator.Equals("VDBK", StringComparison.CurrentCultureIgnoreCase))
            {
                txtProdukBar.Text = "VD Burger KING";
                txtTitleProduk.Text = "VD Burger KING";
                IvIconAtas.SetImageResource(Resource.Drawable.VoucherBK);
                txtHintProduk.Text = "No Pelanggan";
                if (ListAgent.Items.Count > 0) { txtNoProduk.Hint = ListAgent.Items[0].NoHandphone; }
                else { txtNoProduk.Hint = "081238XXXXXX"; }
                type = "VDKB";
            }
            else if (ListGlobalPembelian.Items[0].KodeOperator.Equals("OVO", StringComparison.CurrentCultureIgnoreCase))
            {
                txtProdukBar.Text = "Saldo OVO";
                txtTitleProduk.Text = "Saldo OVO";
                IvIconAtas.SetImageResource(Resource.Drawable.icon_ovo);
                txtHintProduk.Text = "No Pelanggan";
                if (ListAgent.Items.Count > 0) { txtNoProduk.Hint = ListAgent.Items[0].NoHandphone; }
                else { txtNoProduk.Hint = "081238XXXXXX"; }
                type = "OVO";
            }
            else if (ListGlobalPembelian.Items[0].KodeOperator.Equals("DANA", StringComparison.CurrentCultureIgnoreCase))
            {
                txtProdukBar.Text = "Saldo DANA";
                txtTitleProduk.Text = "Saldo DANA";
                IvIconAtas.SetImageResource(Resource.Drawable.icon_Dana);
                txtHintProduk.Text = "No Pelanggan";
                if (ListAgent.Items.Count > 0) { txtNoProduk.Hint = ListAgent.Items[0].NoHandphone; }
                else { txtNoProduk.Hint = "081238XXXXXX"; }
                type = "DANA";
            }
            else if (ListGlobalPembelian.Items[0].KodeOperator.Equals("HBRZ", StringComparison.CurrentCultureIgnoreCase))
            {
                string xNamaProduk = this.Intent.GetStringExtra("NamaProduk");
                string xiconSKU = this.Intent.GetStringExtra("IntImage");

                txtProdukBar.Text = xNamaProduk;
                txtTitleProduk.Text = xNamaProduk;
                IvIconAtas.SetImageResource(System.Convert.ToInt32(xiconSKU));
                txtHintProduk.Text = "No " + xNamaProduk;
                type = "HBRZ";
                // Same 20-character cap and intent-driven name and icon as the E-MONEY branch.
                txtNoProduk.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(20) });
            }
        }

       

        /// <summary>
        /// Runs three checks in order (logged in, enough balance, a target number); each failure
        /// shows a popup and returns before Position is touched, so a rejected tap never changes
        /// which product HandleClick will buy.
        /// </summary>
        private void LvProduk_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {

            if (ListAgent.Items.Count == 0)
            {
                Utils.PopUpReplay("Harap login terlebih dahulu", this);
                return;
            }

            // Both amounts are parsed from the agent and product records with Convert.ToInt32
            // before comparing.
            int xSaldo = System.Convert.ToInt32(ListAgent.Items[0].Saldo);

            int xHargaCoret = System.Convert.ToInt32(ListGlobalPembelian.Items[e.Position].HargaJual);
                        

            // For example, a balance of 50000 against a price of 51000 is refused, while equal
            // amounts pass.
            if (xSaldo < xHargaCoret)
            {
                Utils.PopUpReplay("Saldo Tidak Mencukupi", this);
                return;
            }

            // Whitespace-only input counts as empty, but non-empty input is stored below
            // untrimmed, exactly as typed.
            if (txtNoProduk.Text.Trim() == "")
            {
                // Only these three kinds may fall back to the logged-in agent's number; every
                // other kind shows the hint label followed by the "cannot be empty" text.
                if (type.Equals("GJC") || type.Equals("GJD") || type.Equals("GRC"))
                {
                    NoTelepon = ListAgent.Items[0].NoHandphone;
                }else
                {
                    Utils.PopUpReplay(txtHintProduk.Text + " tidak boleh kosong", this);
                    return;
                }
                
            }
            else
            {
                NoTelepon = txtNoProduk.Text;               
            }

            // Saved only after all checks pass; the PIN popup then hands the entered PIN to
            // HandleClick, which reads this index.
            Position = e.Position;


            //popup with input
            Utils.PopUpPrepaid("Anda akan melakukan pengisian " + ListGlobalPembelian.Items[e.Position].NamaProduk + " ke nomor " + NoTelepon + ".\r\nSilahkan masukan PIN Transaksi", this, HandleClick);

            

        }        

        void BtnBack_Click(object sender, EventArgs e)
        {
            // Behaves exactly like the system back key.
            OnBackPressed();
        }

        /// <summary>
        /// PIN callback from the confirmation popup. The purchase call runs on the thread pool, and
        /// the lambda reads Position, NoTelepon and type when it runs, not when the popup opened.
        /// </summary>
        void HandleClick(string pin)
        {
            // Indeterminate and not cancelable, so the user cannot dismiss it; it is handed to
            // TrxPrepaid, and nothing in this method closes it.
            Android.App.ProgressDialog ProgressDialog = Android.App.ProgressDialog.Show(this, "", "Mohon Tunggu...", true, false);
            System.Threading.Tasks.Task.Run(() =>
            {
                HelperALDERIX.TrxPrepaid(ProgressDialog, this, ListAgent.Items[0].KodeAgent, pin,  NoTelepon, ListGlobalPembelian.Items[Position].kodeProduk, type, ListGlobalPembelian.Items[Position].NamaProduk, ListGlobalPembelian.Items[Position].HargaJual);
            });
        }
        #endregion

        /// <summary>
        /// Below API 23, permissions are granted at install time, so the picker opens directly;
        /// from 23 on, the runtime check decides first.
        /// </summary>
        async Task TryGetContactAsync()
        {
            if ((int)Build.VERSION.SdkInt < 23)
            {
                Intent contactPickerIntent = new Intent(Intent.ActionPick, ContactsContract.CommonDataKinds.Phone.ContentUri);
                StartActivityForResult(contactPickerIntent, 2015);
                return;
            }
            else
            {
                await GetContactPermissionAsync();
                return;
            }
        }

        /// <summary>
        /// Takes one of three paths: with the permission already granted the picker opens at once;
        /// if a rationale is due, a yes/no popup runs the request on confirm; otherwise the request
        /// is made directly. A request's answer arrives in OnRequestPermissionsResult.
        /// </summary>
        async Task GetContactPermissionAsync()
        {
            if (CheckSelfPermission(Android.Manifest.Permission.ReadContacts) == Android.Content.PM.Permission.Granted)
            {
                Intent contactPickerIntent = new Intent(Intent.ActionPick, ContactsContract.CommonDataKinds.Phone.ContentUri);
                StartActivityForResult(contactPickerIntent, 2015);
                return;
            }

            if (ShouldShowRequestPermissionRationale(Android.Manifest.Permission.ReadContacts))
            {
                Utils.PopUpYesNo("Izin Akses", "ALDERIX Ingin Mengakses Kontak Anda Untuk Mengambil Mengambil Nomor Handphone", "Izinkan", "Tidak", this, () => RequestPermissions(PermissionsContact, RequestContactId));
                return;
            }

            RequestPermissions(PermissionsContact, RequestContactId);
        }

        /// <summary>
        /// Handles only RequestContactId; any other request code falls through the switch and is
        /// ignored.
        /// </summary>
        public async override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {

            switch (requestCode)
            {
                case RequestContactId:
                    {
                        // grantResults can be empty when the request is interrupted; that is
                        // treated as a denial.
                        if (grantResults.Length == 0 || grantResults[0] != Permission.Granted)
                        {
                            Utils.PopUpReplay("Permintaan akses kontak dibatalkan", this);
                            return;
                        }
                        else
                        {
                            // On a grant it opens the same picker with the same request code, so
                            // OnActivityResult handles it like the other paths.
                            Intent contactPickerIntent = new Intent(Intent.ActionPick, ContactsContract.CommonDataKinds.Phone.ContentUri);
                            StartActivityForResult(contactPickerIntent, 2015);
                            return;
                        }
                    }
            }
        }

    }


}
