/*
 * Shows a fragment that lists the products in PulsaDataActivity.ProdukData for the operator picked
 * there and tints the header by operator. Tapping a product runs a chain of checks: an agent must
 * be present, the destination number must be non-blank and 10 to 13 characters long, and the
 * balance must cover the price. If every check passes, the tapped index goes into Position and a
 * PIN popup opens. HandleClick receives the PIN and starts the purchase on a background task
 * behind a blocking progress dialog.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using RenreTix.Adapter;
using RenreTix.Helper;
using RenreTix.List;

namespace RenreTix.PrepaidActivity
{
    public class Data : Android.Support.V4.App.Fragment
    {
        ListView ListProduk;
        TextView txtTitle;
        TextView txtError;
        public CustomListProdukPrepaidAdapter adapter;
        /// <summary>
        /// Points at the most recently created instance of this fragment; OnCreateView sets it.
        /// </summary>
        public static Data DataAct;
        ProgressDialog ProgressDialog;
        /// <summary>
        /// Static, so HandleClick, which only receives the PIN, can find the product chosen in the
        /// click handler.
        /// </summary>
        public static int Position;
        LinearLayout LinearPulsa;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(2130968715, container, false);
            ListProduk = view.FindViewById<ListView>(2131493485);
            txtTitle = view.FindViewById<TextView>(2131493107);
            txtError = view.FindViewById<TextView>(2131493487);
            LinearPulsa = view.FindViewById<LinearLayout>(2131493486);
            DataAct = this;

            if (PulsaDataActivity.NamaOperator != null)
            {
                txtTitle.Text = "Data " + PulsaDataActivity.NamaOperator;
                // An operator name not matched below leaves the header color unchanged, but
                // changecolourtab is still called.
                if (PulsaDataActivity.NamaOperator.Equals("Telkomsel"))
                {
                    LinearPulsa.SetBackgroundColor(Color.ParseColor("#C30006"));
                }
                else if (PulsaDataActivity.NamaOperator.Equals("Indosat"))
                {
                    LinearPulsa.SetBackgroundColor(Color.ParseColor("#FFC600"));
                }
                else if (PulsaDataActivity.NamaOperator.Equals("XL"))
                {
                    LinearPulsa.SetBackgroundColor(Color.ParseColor("#002CBA"));
                }
                else if (PulsaDataActivity.NamaOperator.Equals("Three"))
                {
                    LinearPulsa.SetBackgroundColor(Color.ParseColor("#FF008A"));
                }
                else if (PulsaDataActivity.NamaOperator.Equals("SmartFren"))
                {
                    LinearPulsa.SetBackgroundColor(Color.ParseColor("#C30006"));
                }
                else if (PulsaDataActivity.NamaOperator.Equals("AXIS"))
                {
                    LinearPulsa.SetBackgroundColor(Color.ParseColor("#69237C"));
                }
                PulsaDataActivity.changecolourtab();
            }

            adapter = new CustomListProdukPrepaidAdapter(PulsaDataActivity.ProdukData);
            ListProduk.Adapter = adapter;
            // With no products the error text shows and the title falls back to plain "Data",
            // replacing the operator title set above.
            if (adapter.Count > 0)
            {
                txtError.Visibility = ViewStates.Gone;
            }
            else
            {
                txtError.Visibility = ViewStates.Visible;
                txtTitle.Text = "Data";
            }
            ListProduk.ItemClick += ListProduk_ItemClick;
            return view;
        }

        private void ListProduk_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // An empty agent list is treated as not logged in; otherwise the first entry supplies
            // the balance here and the agent code for the purchase.
            if (ListAgent.Items.Count == 0)
            {
                Utils.PopUpReplay("Harap login atau daftar terlebih dahulu", Activity);
                return;
            }
            if (PulsaDataActivity.NoTelepon.Trim() == "")
            {
                Utils.PopUpReplay("Nomor tujuan tidak boleh kosong", Activity);
                return;
            }
            // Length counts raw characters, so a 9-character number is rejected while 10 through
            // 13 characters pass.
            if (PulsaDataActivity.NoTelepon.Length < 10 || PulsaDataActivity.NoTelepon.Length > 13)
            {
                Utils.PopUpReplay("Nomor tujuan tidak valid", Activity);
                return;
            }

            // Both strings are parsed as Int32; a balance of "50000" against a price of "65000"
            // stops here with the insufficient balance message, while equal values pass.
            int saldo = Convert.ToInt32(ListAgent.Items[0].Saldo);
            int harga = Convert.ToInt32(PulsaDataActivity.ProdukData[e.Position].HargaJual);
            if (saldo < harga)
            {
                Utils.PopUpReplay("Saldo Tidak Mencukupi", Activity);
                return;
            }

            Position = e.Position;
            Utils.PopUpPrepaid("Anda akan melakukan pengisian " + PulsaDataActivity.ProdukData[e.Position].NamaProduk + " ke nomor " + PulsaDataActivity.NoTelepon + ".\r\nSilahkan masukan PIN Transaksi", Activity, HandleClick);
        }

        private void HandleClick(string pin)
        {
            // Indeterminate and not cancelable, so the user can't dismiss it; it is handed to the
            // helper together with the activity.
            ProgressDialog = Android.App.ProgressDialog.Show(Activity, "", "Mohon Tunggu...", true, false);
            Task.Run(() =>
            {
                // Runs on a pool thread; the product fields are read through the static Position
                // when the task runs.
                HelperALDERIX.TrxPrepaid(ProgressDialog, Activity, ListAgent.Items[0].KodeAgent, pin, PulsaDataActivity.NoTelepon, PulsaDataActivity.ProdukData[Position].kodeProduk, "data", PulsaDataActivity.ProdukData[Position].NamaProduk, PulsaDataActivity.ProdukData[Position].HargaJual);
            });
        }
    }
}
