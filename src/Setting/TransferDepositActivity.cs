/*
 * Transfers deposit balance from agent entry 0 to the downline chosen by the "Position" extra. The
 * header shows both balances. Proses checks the amount against the agent's own Saldo and asks for
 * confirmation. HandleClick then calls HelperALDERIX.TransferDeposit in the background, using the
 * PIN from the local agent database and a callback that finishes this activity.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using RenreTix.DB;
using Android.Widget;
using Android.Views;
using RenreTix.List;
using RenreTix.Helper;

namespace RenreTix.Setting
{
    [Activity(Label = "TransferDepositActivity",Theme = "@style/MyTheme.Base")]
    public class TransferDepositActivity : Activity
    {
        TextView txtSaldo;
        TextView txtNamaAgen;
        TextView txtKodeAgen;
        TextView txtMarkup;
        TextView txtSaldoDownline;
        TextView txtTransfer;
        ImageButton btnBack;
        Button btnProses;

        Android.App.ProgressDialog ProgressDialog;

        /// <summary>
        /// Index into ListDataDownline.Items, parsed from a string extra. It is used for the
        /// display, the confirmation text and the transfer call.
        /// </summary>
        int Position;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.TransferDeposit);

            btnBack = FindViewById<ImageButton>(Resource.Id.btn_back);
            txtSaldo = FindViewById<TextView>(Resource.Id.txt_saldo);
            txtNamaAgen = FindViewById<TextView>(Resource.Id.txt_nama_agen);
            txtKodeAgen = FindViewById<TextView>(Resource.Id.txt_kode_agen);
            txtMarkup = FindViewById<TextView>(Resource.Id.txt_markup);
            txtSaldoDownline = FindViewById<TextView>(Resource.Id.txt_saldo_downline);
            txtTransfer = FindViewById<TextView>(Resource.Id.txt_transfer);

            btnProses = FindViewById<Button>(Resource.Id.btn_proses);

            Utils.ChangeColorStatusBar(this);

            Position = Convert.ToInt32(Intent.GetStringExtra("Position"));

            // The first balance is agent entry 0's Saldo, while the name, code, markup and balance
            // lines below come from the selected downline.
            txtSaldo.Text = Utils.ToRupiah(Convert.ToInt32(ListAgent.Items[0].Saldo));
            txtNamaAgen.Text = ListDataDownline.Items[Position].NamaAgen;
            txtKodeAgen.Text = "Kode Agen - " + ListDataDownline.Items[Position].KodeAgen;
            txtMarkup.Text = "Markup : " + Utils.ToRupiah(Convert.ToInt32(ListDataDownline.Items[Position].Markup));
            txtSaldoDownline.Text = "Saldo : " + Utils.ToRupiah(Convert.ToInt32(ListDataDownline.Items[Position].Saldo));

            btnBack.Click += BtnBack_Click;

            btnProses.Click += BtnProses_Click;
        }

        /// <summary>
        /// The transfer amount must be filled in and be a whole number in int range before it is
        /// compared with the balance.
        /// </summary>
        private void BtnProses_Click(object sender, System.EventArgs e)
        {
            if (string.IsNullOrEmpty(txtTransfer.Text.Trim()))
            {
                Utils.PopUpReplay("jumlah Transfer Tidak Boleh Kosong", this);
                return;
            }

            int jumlahTransfer;
            // Rejects non-numeric, fractional or out-of-range text, such as "12.5" or
            // "3000000000", before the balance comparison.
            if (!int.TryParse(txtTransfer.Text, out jumlahTransfer))
            {
                Utils.PopUpReplay("Jumlah transfer tidak valid", this);
                return;
            }

            // With a Saldo of 50000, an amount of 60000 is refused and 50000 is allowed.
            if (jumlahTransfer > Convert.ToInt32(ListAgent.Items[0].Saldo))
            {
                Utils.PopUpReplay("Jumlah transfer saldo tidak boleh lebih besar dari saldo anda", this);
                return;
            }
            
            
            // The transfer starts only from the Ya callback, and no action is given for Tidak.
            Utils.PopUpYesNo("Konfirmasi", "Yakin ingin mentransfer deposit ke agen " + ListDataDownline.Items[Position].NamaAgen + " sebesar " + txtTransfer.Text, "Ya", "Tidak", this, delegate
            {
                HandleClick();
            },null, false);

            

        }

        /// <summary>
        /// Runs after confirmation. The amount is sent as the original txtTransfer text, not as the
        /// parsed integer.
        /// </summary>
        void HandleClick()
        {
            ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, false);
            System.Threading.Tasks.Task.Run(() =>
            {
                // The PIN comes from the first row of the local agent database, opened here on the
                // background thread.
                data_agent DB = new data_agent(PathDB.PathDBAgen());

                HelperALDERIX.TransferDeposit(ProgressDialog, this, ListAgent.Items[0].KodeAgent, DB[0].Pin,
                ListDataDownline.Items[Position].KodeAgen, txtTransfer.Text, Position, () => { this.Finish(); }
                , ListDataDownline.Items[Position].NamaAgen);

            });
        }

        private void BtnBack_Click(object sender, System.EventArgs e)
        {
            OnBackPressed();
        }
    }
}
