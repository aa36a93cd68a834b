/*
 * Shows the sub-products of one prepaid category, chosen by the "Produk" string extra. On a tap it
 * narrows the global product list to that sub-product and then opens the purchase screen. OnCreate
 * picks one SetMenu method by exact string match, that method fills ListMenu, and the list view is
 * bound to ListMenu. The tap handler reads ListMenu by position, so the list and the adapter must
 * keep the same order. The shared ListGlobalPembelian is cleared and refilled from
 * ListProduct.Items on each valid tap, then PrepaidBuyActivity is started with the sub-product
 * name and icon.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using RenreTix.Adapter;
using RenreTix.Helper;
using RenreTix.List;
using RenreTix.PrepaidActivity;
using System;
using System.Collections.Generic;


namespace RenreTix.PrepaidActivity
{
    [Activity(Label = "ProdukListActivity",Theme = "@style/MyTheme.Base")]
    public class ProdukListActivity : Activity
    {
        ImageButton btnBack;
        TextView txtProdukBar;
        ListView LvProduk;
        /// <summary>
        /// Menu entries shown in the list; each SetMenu method replaces its contents, and the item
        /// click handler indexes it by the tapped position.
        /// </summary>
        List<Menu> ListMenu = new List<Menu>();
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.ProdukListLayout);


            txtProdukBar = FindViewById<TextView>(Resource.Id.txtProdukBar);
            btnBack = FindViewById<ImageButton>(Resource.Id.btnBack);
            LvProduk = FindViewById<ListView>(Resource.Id.LvProduk);
            Utils.ChangeColorStatusBar(this);

            // Matching is exact and case-sensitive. A missing extra, or one that matches none of
            // the six cases, leaves ListMenu empty and the title unchanged, so the list shows
            // nothing.
            var getData = Intent.GetStringExtra("Produk");


            if (getData == "Go-Jek")
            {
                SetMenuGojek();
                txtProdukBar.Text = "Go-Jek";
            }
            if (getData == "E-TOLL")
            {
                // The E-TOLL category also holds wallets such as Dana and OVO, and its bar title
                // reads E-Money rather than the extra's text.
                SetMenuEToll();
                txtProdukBar.Text = "E-Money";
            }
            if (getData == "Grab")
            {
                SetMenuGrab();
                txtProdukBar.Text = "Grab";
            }
            if (getData == "Saldo Bioskop")
            {
                SetMenuTIX();
                txtProdukBar.Text = "Saldo Bioskop";
            }
            if (getData == "Voucher TV")
            {
                SetMenuVoucherTV();
                txtProdukBar.Text = "Voucher TV";
            }
           
            if (getData == "Voucher Deal")
            {
                SetMenuVoucherDeal();
                txtProdukBar.Text = "Voucher Deal";
            }
            // The adapter is built once, after the menu is filled; ListMenu is not changed
            // afterwards, so positions stay stable for the click handler.
            LvProduk.Adapter = new CustomListOperatorAdapter(ListMenu);


            btnBack.Click += BtnBack_Click;

            LvProduk.ItemClick += LvProduk_ItemClick;
        }

        private void LvProduk_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // An empty operator code stops the purchase with a message before any product lookup
            // is done.
            if (ListMenu[e.Position].KodeOperator == "")
            {
                Utils.PopUpReplay("Mohon maaf,produk tidak tersedia saat ini", this);
            }
            else
            {
                // Rebuilds the shared purchase list from scratch with every product in
                // ListProduct.Items whose KodeOperator equals the tapped code; for example,
                // tapping Go-Jek Driver keeps only products with code GJD.
                ListGlobalPembelian.Items.Clear();
                for (int i = 0; i < ListProduct.Items.Count; i++)
                {
                    if (ListMenu[e.Position].KodeOperator.Equals(ListProduct.Items[i].KodeOperator))
                    {
                        ListGlobalPembelian.Items.Add(ListProduct.Items[i]);
                    }
                }
                // No matching product means the operator has nothing to sell at the moment, so the
                // buy screen is not opened.
                if (ListGlobalPembelian.Items.Count==0)
                {
                    Utils.PopUpReplay("Produk tidak tersedia", this);
                }
                else
                {
                    var ActPrepaidBuy = new Intent(this, typeof(PrepaidBuyActivity));
                    ActPrepaidBuy.PutExtra("NamaProduk", ListMenu[e.Position].NamaMenu);
                    // The drawable resource id is sent as the decimal string form of its int
                    // value, not as an int extra.
                    ActPrepaidBuy.PutExtra("IntImage", ListMenu[e.Position].Image.ToString());
                    
                    StartActivity(ActPrepaidBuy);
                }
                
            }

            
        }

        private void BtnBack_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }

        /// <summary>
        /// Each SetMenu method clears ListMenu first so entries never pile up, then adds the
        /// sub-products with the operator code later used to filter ListProduct.Items.
        /// </summary>
        private void SetMenuGojek()
        {
            ListMenu.Clear();
            ListMenu.Add(new Menu { NamaMenu = "Go-Jek Customer", Image = Resource.Drawable.GojekCustomerIcon, KodeOperator = "GJC" });
            ListMenu.Add(new Menu { NamaMenu = "Go-Jek Driver", Image = Resource.Drawable.GojekDriverIcon, KodeOperator = "GJD" });
        }


        private void SetMenuEToll()
        {
            ListMenu.Clear();
            ListMenu.Add(new Menu { NamaMenu = "E-TOLL Mandiri", Image = Resource.Drawable.EMoney, KodeOperator = "E-MONEY" });
            ListMenu.Add(new Menu { NamaMenu = "E-TOLL BNI", Image = Resource.Drawable.BNI, KodeOperator = "TCH" });
            ListMenu.Add(new Menu { NamaMenu = "Dana", Image = Resource.Drawable.DanaLogo, KodeOperator = "DANA" });
            ListMenu.Add(new Menu { NamaMenu = "OVO", Image = Resource.Drawable.OVO, KodeOperator = "OVO" });
            ListMenu.Add(new Menu { NamaMenu = "BRIZZI", Image = Resource.Drawable.BRIZZI, KodeOperator = "HBRZ" });
        }


        private void SetMenuGrab()
        {
            ListMenu.Clear();
            ListMenu.Add(new Menu { NamaMenu = "Grab Customer", Image = Resource.Drawable.GrabCustomerIcon, KodeOperator = "GRC" });

        }



        private void SetMenuTIX()
        {
            ListMenu.Clear();
            ListMenu.Add(new Menu { NamaMenu = "Tix.id", Image = Resource.Drawable.tixid, KodeOperator = "TBT" });
            ListMenu.Add(new Menu { NamaMenu = "M-Tix", Image = Resource.Drawable.mTix, KodeOperator = "TBM" });
        }

        private void SetMenuVoucherTV()
        {
            ListMenu.Clear();
            ListMenu.Add(new Menu { NamaMenu = "K-Vision", Image = Resource.Drawable.kvision, KodeOperator = "K" });
            ListMenu.Add(new Menu { NamaMenu = "Topas TV", Image = Resource.Drawable.topas_tv, KodeOperator = "TP" });
        }

        private void SetMenuVoucherDeal()
        {
            ListMenu.Clear();
            ListMenu.Add(new Menu { NamaMenu = "Excelso", Image = Resource.Drawable.EXCELSO, KodeOperator = "VDEXCE" });
            ListMenu.Add(new Menu { NamaMenu = "Es Teller 77", Image = Resource.Drawable.EsTeler77, KodeOperator = "VDET" });
            ListMenu.Add(new Menu { NamaMenu = "Hop Hop Drink", Image = Resource.Drawable.HopHopDrink, KodeOperator = "VDHP" });
            ListMenu.Add(new Menu { NamaMenu = "KFC", Image = Resource.Drawable.KFC, KodeOperator = "VDKFC" });
            ListMenu.Add(new Menu { NamaMenu = "Burger KING", Image = Resource.Drawable.BurgerKing, KodeOperator = "VDBK" });
            ListMenu.Add(new Menu { NamaMenu = "Lotteria", Image = Resource.Drawable.Lotteria, KodeOperator = "VDLOT" });
            ListMenu.Add(new Menu { NamaMenu = "Bread Life", Image = Resource.Drawable.BreadLife, KodeOperator = "VDBREAD" });
        }

    }
}
