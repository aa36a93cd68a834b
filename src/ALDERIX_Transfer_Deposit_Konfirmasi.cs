/*
 * Confirms a balance transfer to a recipient passed in through the "Data" extra, then sends it
 * after PIN entry. OnCreate splits the extra on backslashes, shows the parts and keeps the first
 * in NoTujuan. The transfer button validates the amount and asks for confirmation. HandleClick
 * then opens the PIN popup, and handleClickPIN starts HelperALDERIX.TransferDepositMember on a
 * background task, using the sender's agent code read from the local agent database.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using RenreTix.DB;
using RenreTix.List;
using System;

namespace RenreTix
{
    [Activity(Label = "ALDERIX_Transfer_Deposit_Konfirmasi", Theme = "@style/MyTheme.Base", WindowSoftInputMode = SoftInput.StateVisible | SoftInput.AdjustPan)]
    public class ALDERIX_Transfer_Deposit_Konfirmasi : Activity
    {
        /// <summary>
        /// Static, so the recipient number is shared by every instance of this activity until the
        /// next three-part "Data" extra overwrites it.
        /// </summary>
        private static string NoTujuan;
        EditText txtNominal;
        string[] AgenInfo;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_transferkonfirmasiDepositMember);
            var back = FindViewById<ImageView>(Resource.Id.btn_back_depositKonfirmasi);
            var txtSaldo = FindViewById<TextView>(Resource.Id.txt_saldoKonfirmasiTransfer);
            var txtNamaAgen = FindViewById<TextView>(Resource.Id.txt_namaKonfirmasiTransfer);
            var txtNumber = FindViewById<TextView>(Resource.Id.txt_numberKonfirmasiTransfer);
            txtNominal = FindViewById<EditText>(Resource.Id.txt_NominalKonfirmasiTransfer);
            var btnTransfer = FindViewById<Button>(Resource.Id.btnTransfer);

            var data = Intent.GetStringExtra("Data");
            if (data != null)
            {
                // A value "num\name\info" splits into three parts, shown as "name / num" with
                // "info" in txtNumber, and "num" becomes the transfer target.
                AgenInfo = data.Split('\\');

                if (AgenInfo.Length == 3)
                {
                    txtNamaAgen.Text = AgenInfo[1] + " / " + AgenInfo[0];
                    txtNumber.Text = AgenInfo[2];
                    NoTujuan = AgenInfo[0];
                }
                else
                {
                    // With any other number of parts the raw data is shown as a message, and
                    // handleClickPIN later refuses to send.
                    Utils.PopUpReplay(data, this);
                }
            }

            Utils.ChangeColorStatusBar(this);
            // Assumes at least one agent is loaded; an empty list throws here.
            txtSaldo.Text = Utils.ToRupiah(System.Convert.ToInt32(ListAgent.Items[0].Saldo));

            back.Click += (a, b) =>
            {
                OnBackPressed();
            };

            btnTransfer.Click += (a, b) =>
            {

                // IsNullOrWhiteSpace also covers null and empty, so whitespace-only input is
                // rejected too.
                if (string.IsNullOrEmpty(txtNominal.Text) | string.IsNullOrWhiteSpace(txtNominal.Text))
                {
                    Utils.PopUpReplay("Nominal tidak boleh kosong", this);
                    return;
                }

                if (txtNominal.Text == "0")
                {
                    Utils.PopUpReplay("Tidak dapat Transfer 0 Rupiah", this);
                    return;
                }

                // Non-numeric input or amounts over int.MaxValue (2,147,483,647) are rejected here.
                int nominal;
                if (!int.TryParse(txtNominal.Text, out nominal))
                {
                    Utils.PopUpReplay("Nominal tidak valid", this);
                    return;
                }
                Utils.PopUpYesNo("Konfirmasi transfer", "Anda akan mentrasfer saldo ke " + txtNamaAgen.Text + " sebesar " + Utils.ToRupiah(nominal), "Ya", "Batal", this, HandleClick);
            };
        }

        private void HandleClick()
        {
            Utils.PopUpPIN("Silahkan masukan PIN anda", this,handleClickPIN);
        }

        void handleClickPIN(string pin)
        {
            // Needed because OnCreate may have received no data or a malformed one, and
            // AgenInfo[1] is read below.
            if (AgenInfo == null || AgenInfo.Length != 3)
            {
                Utils.PopUpReplay("Data tujuan tidak valid", this);
                return;
            }
            Android.App.ProgressDialog ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, false);

            // The sender's agent code comes from the first record of the local agent database, not
            // from ListAgent.
            data_agent dbAgent = new data_agent(PathDB.PathDBAgen());           
            // The amount goes to the helper as the field's text, not as the integer parsed during
            // validation.
            System.Threading.Tasks.Task.Run(() => Helper.HelperALDERIX.TransferDepositMember(ProgressDialog,this, dbAgent[0].KodeAgen, pin, NoTujuan, txtNominal.Text, AgenInfo[1]));     
        }
    }
}
