/*
 * Hosts the Pulsa and Data tabs for topping up a phone number. It detects the operator from the
 * first four digits typed, loads that operator's prepaid products, and splits them into the static
 * ProdukPulsa and ProdukData lists that the tab fragments read. Detection uses CellOp prefix data
 * loaded from an asset, matched by name against a fixed ListOperator menu. The number, operator
 * name and tab strip are static so the fragments and changecolourtab can reach them. The contact
 * button picks a phone number, asking for the contacts permission at runtime on API level 23 and
 * later; the picked number is normalized and written to the text box, which reruns detection.
 */
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Database;
using RenreTix.Adapter;
using RenreTix.Helper;
using RenreTix.List;
using RenreTix.PrepaidActivity;
using static Android.App.ActionBar;
using Fragment = Android.Support.V4.App.Fragment;
using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;
using System;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Android.Support.V7.App;
using System.Collections.Generic;
using Android.Support.V4.Content;
using System.Text.RegularExpressions;
using System.Text;

namespace RenreTix.PrepaidActivity
{
    [Activity(Label = "PulsaDataActivity", WindowSoftInputMode = SoftInput.StateHidden, Theme = "@style/MyTheme.Base")]
    public class PulsaDataActivity : FragmentActivity, ActivityCompat.IOnRequestPermissionsResultCallback
    {
        ImageButton btnBack, btnContact;
        ImageView IvIconAtas;
        EditText txtNoTelepon;
        Android.Support.V4.View.ViewPager viewPager;
        Android.Support.V4.App.Fragment[] fragments;
        Java.Lang.ICharSequence[] titles;
        Adapter.TabsFragmentPagerAdapter adapter;
        /// <summary>
        /// Operator names copied from CellOp.AllOp in OnCreate.
        /// </summary>
        List<string> Prefix;
        List<Menu> ListOperator;
        /// <summary>
        /// Replaced with new lists on each operator lookup; the fragments read whichever lists are
        /// current when they build their adapters.
        /// </summary>
        public static List<Produk> ProdukPulsa;
        public static List<Produk> ProdukData;
        public static TabLayout tabLayout;
        public static string NamaOperator;
        /// <summary>
        /// Target number for a purchase; it starts as the hint text and then follows every edit of
        /// the text box.
        /// </summary>
        public static string NoTelepon;
        /// <summary>
        /// Request code for the contacts permission; the contact picker itself uses 2015.
        /// </summary>
        const int RequestContactId = 1;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.PulsaDataPrepaidLayout);

            txtNoTelepon = FindViewById<EditText>(Resource.Id.txtNoTelepon);
            IvIconAtas = FindViewById<ImageView>(Resource.Id.IvIconAtas);
            btnBack = FindViewById<ImageButton>(Resource.Id.btnBack);
            btnContact = FindViewById<ImageButton>(Resource.Id.btnContact);
            Utils.ChangeColorStatusBar(this);


            // Prefix data must be loaded before any call to ImageOperatorChange, which scans
            // CellOp.AllOp.
            CellOp.LoadData(Assets.Open("opcode.fdt"));


            Prefix = new List<string>();
            ListOperator = new List<Menu>();

            
            foreach (var item in CellOp.AllOp)
            {
                Prefix.Add(item.Name);
            }


            string[] ar = { "Pulsa", "Data" };
            titles = CharSequence.ArrayFromStringArray(ar);
            // The same two fragment instances are reused by every pager adapter created later, in
            // the same order as the titles.
            fragments = new Android.Support.V4.App.Fragment[]
            {

                new PrepaidActivity.Pulsa(),
                new PrepaidActivity.Data()

            };

            viewPager = FindViewById<Android.Support.V4.View.ViewPager>(Resource.Id.viewpager);
            adapter = new Adapter.TabsFragmentPagerAdapter(SupportFragmentManager, fragments, titles);
            viewPager.Adapter = adapter;
            tabLayout = FindViewById<TabLayout>(Resource.Id.tabs);
            tabLayout.SetupWithViewPager(viewPager);





            // The operator menu and the pager must both exist before the first ImageOperatorChange
            // below, which looks up ListOperator and rebuilds the pager adapter.
            SetMenuPulsa();

            if (ListAgent.Items.Count > 0)
            {
                txtNoTelepon.Hint = ListAgent.Items[0].NoHandphone;
                // Remove(4) keeps only the first four characters, so a hint of 081238XXXXXX is
                // looked up as 0812.
                ImageOperatorChange(txtNoTelepon.Hint.Remove(4));
                // NoTelepon starts as the hint, so a purchase made without typing goes to the
                // number shown in the hint.
                NoTelepon = txtNoTelepon.Hint;
            }
            else
            {
                txtNoTelepon.Hint = "081238XXXXXX";
                ImageOperatorChange(txtNoTelepon.Hint.Remove(4));
                NoTelepon = txtNoTelepon.Hint;
            }
            txtNoTelepon.TextChanged += TxtNoTelepon_TextChanged;
            btnBack.Click += BtnBack_Click;
            btnContact.Click += BtnContact_Click;
           
        }

        private void BtnContact_Click(object sender, EventArgs e)
        {
            TryGetContactAsync();
        }

        private void TxtNoTelepon_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            
            // Every edit, including one made by the contact picker, updates NoTelepon first.
            // Operator lookup starts at four characters; shorter input, such as while deleting,
            // leaves the previous operator and product lists in place.
            NoTelepon = txtNoTelepon.Text;
            if (txtNoTelepon.Text.Length == 4)
            {
                ImageOperatorChange(txtNoTelepon.Text);

            }
            else if (txtNoTelepon.Text.Length > 4)
            {
                ImageOperatorChange(txtNoTelepon.Text.Remove(4));
            }

        }

        private void BtnBack_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }

        private void SetMenuPulsa()
        {
            ListOperator.Clear();
            ListOperator.Add(new Menu { NamaMenu = "Telkomsel", Image = Resource.Drawable.simpaty, KodeOperator = "s" });
            ListOperator.Add(new Menu { NamaMenu = "Indosat", Image = Resource.Drawable.indosat, KodeOperator = "i" });
            ListOperator.Add(new Menu { NamaMenu = "XL", Image = Resource.Drawable.xl, KodeOperator = "x" });
            ListOperator.Add(new Menu { NamaMenu = "Three", Image = Resource.Drawable.tri, KodeOperator = "t" });
            ListOperator.Add(new Menu { NamaMenu = "SmartFren", Image = Resource.Drawable.smart, KodeOperator = "sm" });
            ListOperator.Add(new Menu { NamaMenu = "AXIS", Image = Resource.Drawable.axis, KodeOperator = "axis" });
        }


        /// <summary>
        /// Finds the operator whose prefix list contains the given four-digit prefix, shows its
        /// icon, sets NamaOperator, then reloads the product lists. Only the first matching CellOp
        /// entry is used; if its name has no entry in ListOperator, IsFound stays false.
        /// </summary>
        private void ImageOperatorChange(string number)
        {

            string operatorCode = "";
            bool IsFound = false;
            foreach (var item in CellOp.AllOp)
            {
                if (item.IsPrefixMember(number))
                {
                    string name = item.Name;
                    for (int i = 0; i < ListOperator.Count; i++)
                    {
                        if (ListOperator[i].NamaMenu.Equals(name))
                        {
                            IvIconAtas.SetImageResource(ListOperator[i].Image);
                            operatorCode = ListOperator[i].KodeOperator;
                            IsFound = true;
                            NamaOperator = ListOperator[i].NamaMenu;
                            break;
                        }
                    }
                    break;
                }

            }


            // The shared list is always cleared, so an unknown prefix leaves both tabs empty; only
            // a found operator code is passed to AlderixUtils.AddProductPrepaid.
            ListGlobalPembelian.Items.Clear();
            if (IsFound)
            {
                
                AlderixUtils.AddProductPrepaid(operatorCode);
            }
            AddListPulsaAndProduk();


        }

        /// <summary>
        /// Splits the shared purchase list into data and pulsa products by name, then sets a fresh
        /// pager adapter so the tabs are rebuilt from the new lists.
        /// </summary>
        private void AddListPulsaAndProduk()
        {
            ProdukPulsa = new List<Produk>();
            ProdukData = new List<Produk>();
            for (int i = 0; i < ListGlobalPembelian.Items.Count; i++)
            {
                // A name counts as data when data, gb or mb occurs at an index above zero,
                // ignoring case; for example, XL Data 5GB has data at index 3 and goes to
                // ProdukData, while Pulsa 10000 goes to ProdukPulsa.
                if (ListGlobalPembelian.Items[i].NamaProduk.IndexOf("data", StringComparison.CurrentCultureIgnoreCase) > 0 || ListGlobalPembelian.Items[i].NamaProduk.IndexOf("gb", StringComparison.CurrentCultureIgnoreCase) > 0 || ListGlobalPembelian.Items[i].NamaProduk.IndexOf("mb", StringComparison.CurrentCultureIgnoreCase) > 0)
                {
                    ProdukData.Add(ListGlobalPembelian.Items[i]);
                    
                }
                else
                {
                    ProdukPulsa.Add(ListGlobalPembelian.Items[i]);
                    
                }
            }
            viewPager.RemoveAllViews();
            adapter = new Adapter.TabsFragmentPagerAdapter(SupportFragmentManager, fragments, titles);
            viewPager.Adapter = adapter;
        }

        /// <summary>
        /// Static so the Pulsa fragment can call it; it reads the static NamaOperator and
        /// tabLayout, so both must already be set. The indicator and the selected tab text take the
        /// operator colour and unselected text is black; an unknown name leaves the tab strip as it
        /// is.
        /// </summary>
        public static void changecolourtab()
        {
            if (NamaOperator.Equals("Telkomsel"))
            {
                tabLayout.SetSelectedTabIndicatorColor(Color.ParseColor("#C30006"));
                tabLayout.SetTabTextColors(Color.ParseColor("#000000"), Color.ParseColor("#C30006"));
            }
            else if (NamaOperator.Equals("Indosat"))
            {
                tabLayout.SetSelectedTabIndicatorColor(Color.ParseColor("#FFC600"));
                tabLayout.SetTabTextColors(Color.ParseColor("#000000"), Color.ParseColor("#FFC600"));
            }
            else if (NamaOperator.Equals("XL"))
            {
                tabLayout.SetSelectedTabIndicatorColor(Color.ParseColor("#002CBA"));
                tabLayout.SetTabTextColors(Color.ParseColor("#000000"), Color.ParseColor("#002CBA"));
            }

            else if (NamaOperator.Equals("Three"))
            {
                tabLayout.SetSelectedTabIndicatorColor(Color.ParseColor("#FF008A"));
                tabLayout.SetTabTextColors(Color.ParseColor("#000000"), Color.ParseColor("#FF008A"));
            }

            else if (NamaOperator.Equals("SmartFren"))
            {
                tabLayout.SetSelectedTabIndicatorColor(Color.ParseColor("#C30006"));
                tabLayout.SetTabTextColors(Color.ParseColor("#000000"), Color.ParseColor("#C30006"));
            }

            else if (NamaOperator.Equals("AXIS"))
            {
                tabLayout.SetSelectedTabIndicatorColor(Color.ParseColor("#69237C"));
                tabLayout.SetTabTextColors(Color.ParseColor("#000000"), Color.ParseColor("#69237C"));
            }
            
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {

            // 2015 is the request code of every contact picker launch in this class; a cancelled
            // pick or missing data changes nothing.
            if (requestCode == 2015 && resultCode == Result.Ok)
            {
                if (data == null || data.Data == null)
                {
                    return;
                }

                // The returned URI points at the one picked phone row, so the first row of the
                // cursor holds the chosen number.
                ICursor cursor = ContentResolver.Query(data.Data, null, null, null, null);
                cursor.MoveToFirst();  

                int columnIndex = cursor.GetColumnIndex(ContactsContract.CommonDataKinds.Phone.Number);

                string contactNumber = cursor.GetString(columnIndex);

                StringBuilder sb = new StringBuilder();

                // Keeps only the digits, so +62 812-0000-0000 becomes 6281200000000.
                MatchCollection matches = Regex.Matches(contactNumber, "\\d");

                foreach (Match match in matches)
                {

                    sb.Append(match); 

                }


                string onlyDigits = sb.ToString(); 
                string phonenumber = NoHandphone(onlyDigits);

                // Setting the text fires TxtNoTelepon_TextChanged, which updates NoTelepon and
                // reruns operator detection.
                txtNoTelepon.Text = phonenumber;
            }
        }

        private async Task TryGetContactAsync()
        {
            // Before API level 23 the permission is granted at install time, so the picker opens
            // directly.
            if ((int)Android.OS.Build.VERSION.SdkInt < 23)
            {
                Intent contactIntent = new Intent(Intent.ActionPick, ContactsContract.CommonDataKinds.Phone.ContentUri);
                StartActivityForResult(contactIntent, 2015);

            }
            else
            {
                await GetContactPermissionAsync();
            }

        }

        readonly string[] PermissionsContact =
        {
            Manifest.Permission.ReadContacts
        };

        /// <summary>
        /// Opens the picker when the permission is already held. Otherwise it requests the
        /// permission, first showing an explanation dialog whose Izinkan action makes the request
        /// when the system says a rationale should be shown. The answer arrives in
        /// OnRequestPermissionsResult.
        /// </summary>
        async Task GetContactPermissionAsync()
        {
            if (CheckSelfPermission(Manifest.Permission.ReadContacts) == (int)Android.Content.PM.Permission.Granted)
            {
                Intent contactIntent = new Intent(Intent.ActionPick, ContactsContract.CommonDataKinds.Phone.ContentUri);
                StartActivityForResult(contactIntent, 2015);


            }
            else
            {
                if (ShouldShowRequestPermissionRationale(PermissionsContact[0]))
                {
                    Utils.PopUpYesNo("Izin Akses", "ALDERIX Ingin Mengakses Kontak Anda Untuk Mengambil Mengambil Nomor Handphone", "Izinkan", "Tidak", this, () =>
                    {
                        RequestPermissions(PermissionsContact, RequestContactId);
                    }, null,false);
                }
                else
                {
                    RequestPermissions(PermissionsContact, RequestContactId);

                }
            }

        }

        public async override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            switch (requestCode)
            {
                case RequestContactId:
                    {
                        // The request holds a single permission; an empty result (an interrupted
                        // request) counts as a denial.
                        if (grantResults.Length == 0 || grantResults[0] != Android.Content.PM.Permission.Granted)
                        {
                            Utils.PopUpReplay("Permintaan akses kontak dibatalkan", this);
                        }
                        else
                        {
                            // Permission granted: this opens the same picker as the other paths,
                            // so the number comes back through OnActivityResult.
                            Intent contactIntent = new Intent(Intent.ActionPick, ContactsContract.CommonDataKinds.Phone.ContentUri);
                            StartActivityForResult(contactIntent, 2015);
                        }
                    }
                    break;


            }
        }

        /// <summary>
        /// Rewrites the country code 62 to the local leading zero, so 6281200000000 becomes
        /// 081200000000; any other input is returned unchanged.
        /// </summary>
        private string NoHandphone(string noHP)
        {
            string result = string.Empty;
            if (noHP.StartsWith("+62", StringComparison.Ordinal))
            {
                
                result = "0" + noHP.Substring(3);
            }
            else if (noHP.StartsWith("62", StringComparison.Ordinal))
            {
                
                result = "0" + noHP.Substring(2);
            }
            else
            {
                result = noHP;
            }



            return result;
        }
    }
}
