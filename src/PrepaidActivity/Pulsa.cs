/*
 * Fragment for the Pulsa tab of PulsaDataActivity: it lists the activity's static ProdukPulsa
 * products and tints its header by the detected operator. On a tap it checks login, target number
 * and balance before asking for the transaction PIN. The PIN dialog calls HandleClick later, so
 * the tapped index is kept in the static Position field between the two steps. HandleClick shows a
 * progress dialog and hands the transaction, with that dialog, to HelperALDERIX.TrxPrepaid on a
 * background task.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using RenreTix.Adapter;
using RenreTix.Helper;
using RenreTix.List;
using RenreTix.PrepaidActivity;
using System;
using System.Threading.Tasks;


namespace RenreTix.PrepaidActivity
{
    public class Pulsa : Android.Support.V4.App.Fragment
    {
        ListView ListProduk;
        TextView txtTitle, txtError;

        public Adapter.CustomListProdukPrepaidAdapter adapter;

        /// <summary>
        /// Set to this instance each time OnCreateView runs, giving static access to the most
        /// recently created fragment.
        /// </summary>
        public static Pulsa PulsaAct;


        ProgressDialog ProgressDialog;

        LinearLayout LinearPulsa;
        /// <summary>
        /// Index into PulsaDataActivity.ProdukPulsa of the product awaiting PIN entry; it is
        /// written in the item click just before the PIN popup.
        /// </summary>
        public static int Position;

        public override View OnCreateView(LayoutInflater p0, ViewGroup p1, Bundle p2)
        {
            View view = p0.Inflate(Resource.Layout.PulsaLayout, p1, false);
            ListProduk = view.FindViewById<ListView>(Resource.Id.LvProduk);
            txtTitle = view.FindViewById<TextView>(Resource.Id.txtPageTitle);
            txtError = view.FindViewById<TextView>(Resource.Id.txtErrorMsg);
            LinearPulsa = view.FindViewById<LinearLayout>(Resource.Id.LinearPulsa);

            PulsaAct = this;

            // NamaOperator stays null until a number prefix has been matched to an operator, so
            // the default title and colours remain until then.
            if (PulsaDataActivity.NamaOperator != null)
            {
                txtTitle.Text = "Pulsa " + PulsaDataActivity.NamaOperator;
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

                // Tints the shared tab strip to match the header; this line is only reached with a
                // non-null operator name, which changecolourtab needs.
                PulsaDataActivity.changecolourtab();

            }

            // Built from the static list as it is when the view is created, so it reflects the
            // activity's last operator lookup.
            adapter = new CustomListProdukPrepaidAdapter(PulsaDataActivity.ProdukPulsa);




            ListProduk.Adapter = adapter;

            if (adapter.Count > 0)
            {
                txtError.Visibility = ViewStates.Gone;
            }
            else
            {
                // An empty list shows the error text and drops the operator name from the title.
                txtError.Visibility = ViewStates.Visible;
                txtTitle.Text = "Pulsa";
            }

            ListProduk.ItemClick += ListProduk_ItemClick;

            return view;
        }

        private void ListProduk_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {

            // Checks run in order: logged-in agent, non-blank number, number length from 10 to 13
            // characters inclusive, then balance. The first check that fails shows its message and
            // stops.
            if (ListAgent.Items.Count == 0)
            {
                Utils.PopUpReplay("Harap login atau daftar terlebih dahulu", Activity);
            }
            else if (PulsaDataActivity.NoTelepon.Trim() == "")
            {
                Utils.PopUpReplay("Nomor tujuan tidak boleh kosong", Activity);
            }
            else if (PulsaDataActivity.NoTelepon.Length < 10 || PulsaDataActivity.NoTelepon.Length > 13)
            {
                Utils.PopUpReplay("Nomor tujuan tidak valid", Activity);
            }
            else
            {
                // Balance and price are compared as whole numbers; for example, a balance of 9000
                // against a price of 10500 stops with the insufficient balance message.
                int saldoAwal = Convert.ToInt32(ListAgent.Items[0].Saldo);
                int hargaproduk = Convert.ToInt32(PulsaDataActivity.ProdukPulsa[e.Position].HargaJual);
                if (saldoAwal < hargaproduk)
                {
                    Utils.PopUpReplay("Saldo Tidak Mencukupi", Activity);
                }
                else
                {
                    Position = e.Position;

                    Utils.PopUpPrepaid("Anda akan melakukan pengisian pulsa " + PulsaDataActivity.ProdukPulsa[e.Position].NamaProduk + " ke nomor " + PulsaDataActivity.NoTelepon + ".\r\nSilahkan masukan PIN Transaksi", Activity, HandleClick);
                }
            }

        }

        private void HandleClick(string pin)
        {
            ProgressDialog = ProgressDialog.Show(Activity, "", "Mohon Tunggu...", true, false);

            // Runs the transaction off the UI thread with the progress dialog passed along; it
            // reads the static number and the product at Position as they are when the task runs.
            Task.Run(() =>
            {
                HelperALDERIX.TrxPrepaid(ProgressDialog, Activity, ListAgent.Items[0].KodeAgent, pin, PulsaDataActivity.NoTelepon, PulsaDataActivity.ProdukPulsa[Position].kodeProduk, "pulsa", PulsaDataActivity.ProdukPulsa[Position].NamaProduk, PulsaDataActivity.ProdukPulsa[Position].HargaJual);
            });
        }
    }
}
