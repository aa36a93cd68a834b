/*
 * Lets the user pick a payment channel for a deposit whose amount arrives in the "Nominal" intent
 * extra. Three lists, virtual account, other virtual account and bank transfer, are filled from
 * shared static item lists and sized to show every row. Tapping a row checks that an agent is
 * logged in and then asks for confirmation. On "Ya", a progress dialog is shown and the matching
 * helper call runs on a background task. Virtual-account choices pass the bank code and name,
 * while a bank transfer requests a deposit ticket for the amount only.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using RenreTix.Adapter;
using RenreTix.List;
using System;
using System.Threading.Tasks;

namespace RenreTix.Deposit
{
    [Activity(Label = "PilihPembayaranDepositActivity", Theme = "@style/MyTheme.Base", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PilihPembayaranDepositActivity : Activity
    {
        ImageView ImgBack;
        ListView LvVirtualAccount, LvOtherVirtual, LvTransferBank;
        /// <summary>
        /// The field is overwritten by each confirmed choice, and the new dialog is passed to the
        /// helper call started just after.
        /// </summary>
        ProgressDialog ProgressDialog;
        TextView txtNominal;
        string nominal;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.Act_pilih_pembayaran_deposit);

            ImgBack = FindViewById<ImageView>(Resource.Id.imgBack);
            LvVirtualAccount = FindViewById<ListView>(Resource.Id.listVirtualAccount);
            LvOtherVirtual = FindViewById<ListView>(Resource.Id.listOtherVirtual);
            LvTransferBank = FindViewById<ListView>(Resource.Id.listTransferBank);
            txtNominal = FindViewById<TextView>(Resource.Id.TxtNominal);

            Utils.ChangeColorStatusBar(this);

            // double.Parse throws if the extra is missing or not numeric. With a comma-grouping
            // culture, "250000" is shown as "Rp. 250,000", but the separator follows the current
            // culture.
            nominal = Intent.GetStringExtra("Nominal");

            txtNominal.Text = "Rp. " + string.Format("{0:n0}", double.Parse(nominal));

            CustomListVirtualAccountAdapter adapter = new CustomListVirtualAccountAdapter(ListDataBankVA.Items);
            LvVirtualAccount.Adapter = adapter;

            CustomListOtherVirtualAdapter adapter2 = new CustomListOtherVirtualAdapter(ListDataOtherVA.Items);
            LvOtherVirtual.Adapter = adapter2;

            CustomListTransferBankAdapter adapter3 = new CustomListTransferBankAdapter(ListDataTransferBank.Items);
            LvTransferBank.Adapter = adapter3;

            // Each list's height is the sum of its measured rows plus the dividers between them
            // plus 10 pixels. This lets all three lists be shown in full within one layout.
            int totalHeight = 0;

            for (int i = 0; i < adapter.Count; i++)
            {
                var listItem = adapter.GetView(i, null, LvVirtualAccount);
                listItem.Measure(0, 0);
                totalHeight += listItem.MeasuredHeight;
            }
            LvVirtualAccount.LayoutParameters.Height = (totalHeight + (LvVirtualAccount.DividerHeight * (adapter.Count - 1))) + 10;


            int totalHeight2 = 0;

            for (int i = 0; i < adapter2.Count; i++)
            {
                var listItem = adapter2.GetView(i, null, LvOtherVirtual);
                listItem.Measure(0, 0);
                totalHeight2 += listItem.MeasuredHeight;
            }

            LvOtherVirtual.LayoutParameters.Height = (totalHeight2 + (LvOtherVirtual.DividerHeight * (adapter2.Count - 1))) + 10;


            int totalHeight3 = 0;

            for (int i = 0; i < adapter3.Count; i++)
            {
                var listItem = adapter3.GetView(i, null, LvTransferBank);
                listItem.Measure(0, 0);
                totalHeight3 += listItem.MeasuredHeight;
            }

            LvTransferBank.LayoutParameters.Height = (totalHeight3 + (LvTransferBank.DividerHeight * (adapter3.Count - 1))) + 10;

            LvVirtualAccount.ItemClick += LvVirtualAccount_ItemClick;
            LvOtherVirtual.ItemClick += LvOtherVirtual_ItemClick;
            LvTransferBank.ItemClick += LvTransferBank_ItemClick;
            ImgBack.Click += ImgBack_Click;
        }

        private void ImgBack_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }

        private void LvTransferBank_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (ListAgent.Items.Count == 0)
            {
                Utils.PopUpReplay("Harap login terlebih dahulu", this);
                return;
            }

            // The confirmation names the tapped bank. The position is captured, so the handler
            // runs only if the user answers "Ya".
            Utils.PopUpYesNo("Pengisian Deposit", "Yakin ingin melakukan transfer via " + ListDataTransferBank.Items[e.Position].NamaBank + "?", "Ya", "Tidak", this,
                () =>
                {
                    handleTransferClick(e.Position);
                }, null, false);
        }

        private void handleTransferClick(int Position)
        {
            // The position is not used here. Every bank-transfer row sends the same ticket request
            // for the amount.
            ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, false);
            Task.Run(() =>
            {
                Helper.HelperVirtualAccount.getTiketDeposit(ProgressDialog, this, nominal);
            });
        }

        private void LvOtherVirtual_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (ListAgent.Items.Count == 0)
            {
                Utils.PopUpReplay("Harap login terlebih dahulu", this);
                return;
            }

            Utils.PopUpYesNo("Pengisian Deposit", "Yakin ingin melakukan transfer via " + ListDataOtherVA.Items[e.Position].NamaBank + "?", "Ya", "Tidak", this,
                () =>
                {
                    handleOtherVAClick(e.Position);
                }, null, false);
        }

        private void handleOtherVAClick(int Position)
        {
            ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, false);
            Task.Run(() =>
            {
                // The bank code and name are read again from ListDataOtherVA.Items at the captured
                // position when the task runs, and are sent with the literal "1".
                Helper.HelperVirtualAccount.getVirtualAccountTrx(ProgressDialog, this, ListDataOtherVA.Items[Position].KodeBank, nominal, ListDataOtherVA.Items[Position].NamaBank, "1");
            });
        }


        private void LvVirtualAccount_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (ListAgent.Items.Count == 0)
            {
                Utils.PopUpReplay("Harap login terlebih dahulu", this);
                return;
            }

            Utils.PopUpYesNo("Pengisian Deposit", "Yakin ingin melakukan transfer via " + ListDataBankVA.Items[e.Position].NamaBank + "?", "Ya", "Tidak", this,
                () =>
                {
                    handleVAClick(e.Position);
                }, null, false);
        }

        private void handleVAClick(int Position)
        {
            ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, false);
            Task.Run(() =>
            {
                // Works the same way as the other virtual-account handler, but reads from
                // ListDataBankVA.Items and sends the literal "0".
                Helper.HelperVirtualAccount.getVirtualAccountTrx(ProgressDialog, this, ListDataBankVA.Items[Position].KodeBank, nominal, ListDataBankVA.Items[Position].NamaBank, "0");
            });
        }
    }
}
