/*
 * Offers a deposit top-up either from a fixed list of amounts or from a custom amount that is
 * shown once a checkbox is ticked. The list is sized to fit all of its rows. Tapping a row, or
 * pressing Lanjut with a valid custom amount, shows a progress dialog and requests a deposit
 * ticket on a background task. Both paths refuse to continue when ListAgent.Items is empty.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using RenreTix.Adapter;
using RenreTix.List;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace RenreTix.Deposit
{
    [Activity(Label = "IsiSaldoActivity", Theme = "@style/MyTheme.Base", WindowSoftInputMode = Android.Views.SoftInput.AdjustPan)]
    public class IsiSaldoActivity : Activity
    {
        CustomListTopupDepositAdapter adapter;
        List<DenomSaldo> ListDenom = new List<DenomSaldo>();

        ListView ListNominal;
        CheckBox cbDeposit;
        LinearLayout LinearSaldo;
        ImageButton ImgArrow;
        Button btnLanjut;
        TextView txtNominal;
        string nominal;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.Act_isi_saldo);

            ListNominal = FindViewById<ListView>(Resource.Id.listView1);
            cbDeposit = FindViewById<CheckBox>(Resource.Id.checkdeposit);
            LinearSaldo = FindViewById<LinearLayout>(Resource.Id.linnominal);
            ImgArrow = FindViewById<ImageButton>(Resource.Id.imgArrow);
            btnLanjut = FindViewById<Button>(Resource.Id.btnLanjut);
            txtNominal = FindViewById<TextView>(Resource.Id.TxtNominal);

            LinearSaldo.Visibility = Android.Views.ViewStates.Invisible;
            btnLanjut.Visibility = Android.Views.ViewStates.Invisible;

            ListDenom.Clear();
            ListDenom = new List<DenomSaldo>();
            // Nominal is the full amount sent with the request, and NominalText is the same amount
            // in thousands used for display. For example, 50000 is shown as "50".
            ListDenom.Add(new DenomSaldo() { Nominal = "50000", NominalText = "50" });
            ListDenom.Add(new DenomSaldo() { Nominal = "100000", NominalText = "100" });
            ListDenom.Add(new DenomSaldo() { Nominal = "250000", NominalText = "250" });
            ListDenom.Add(new DenomSaldo() { Nominal = "500000", NominalText = "500" });
            ListDenom.Add(new DenomSaldo() { Nominal = "1000000", NominalText = "1000" });

            Utils.ChangeColorStatusBar(this);

            adapter = new CustomListTopupDepositAdapter(ListDenom);
            ListNominal.Adapter = adapter;

            // Each row is measured with unspecified size constraints and the heights are added up.
            // The gaps between rows (count minus 1) and 2 extra pixels are then added, so every
            // row fits without scrolling. For example, five 100-pixel rows with a 1-pixel divider
            // give 500 + 4 + 2 = 506.
            int totalHeight = 0;

            for (int i = 0; i < adapter.Count; i++)
            {
                var listItem = adapter.GetView(i, null, ListNominal);
                listItem.Measure(0, 0);
                totalHeight += listItem.MeasuredHeight;
            }
            ListNominal.LayoutParameters.Height = (totalHeight + (ListNominal.DividerHeight * (adapter.Count - 1))) + 2;



            ListNominal.ItemClick += ListNominal_ItemClick;
            cbDeposit.CheckedChange += CbDeposit_CheckedChange;
            ImgArrow.Click += ImgArrow_Click;
            btnLanjut.Click += BtnLanjut_Click;
        }

        private void BtnLanjut_Click(object sender, EventArgs e)
        {
            // This check comes first, so a user who is not logged in gets the login popup even
            // when the amount is invalid.
            if (ListAgent.Items.Count == 0)
            {
                Utils.PopUpReplay("Harap login terlebih dahulu", this);
                return;
            }

            // The amount is only validated while the checkbox is ticked. The button itself is only
            // visible in that state.
            if (cbDeposit.Checked == true)
            {
                if(string.IsNullOrEmpty(txtNominal.Text))
                {
                    Utils.PopUpReplay("Nominal tidak boleh kosong", this);
                    return;
                }
                else
                {
                    // Text that does not parse counts as above the maximum when it is all digits,
                    // otherwise as below the minimum.
                    long jumlah;
                    if (!long.TryParse(txtNominal.Text, out jumlah))
                        jumlah = txtNominal.Text.All(char.IsDigit) ? long.MaxValue : 0;

                    // The accepted range is 10,000 to 10,000,000 inclusive. For example, "5000" is
                    // rejected as too low, and "10000001" is rejected as too high.
                    if(jumlah < 10000)
                    {
                        Utils.PopUpReplay("Transaksi tidak boleh kurang dari 10.000", this);
                        return;
                    }

                    if (jumlah > 10000000)
                    {
                        Utils.PopUpReplay("Maksimal pengisian deposit max Rp. 10.000.000", this);
                        return;
                    }
                }
            }

            ProgressDialog ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, false);
            Task.Run(() =>
            {
                Helper.HelperVirtualAccount.getTiketDeposit(ProgressDialog, this, txtNominal.Text);
            });
        }

        private void ImgArrow_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }

        private void CbDeposit_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
           
            // Invisible rather than Gone is used, so the hidden controls keep their place in the
            // layout.
            if(cbDeposit.Checked == true)
            {
                LinearSaldo.Visibility = Android.Views.ViewStates.Visible;
                btnLanjut.Visibility = Android.Views.ViewStates.Visible;
            }
            else
            {
                LinearSaldo.Visibility = Android.Views.ViewStates.Invisible;
                btnLanjut.Visibility = Android.Views.ViewStates.Invisible;
            }
        }

        private void ListNominal_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (ListAgent.Items.Count == 0)
            {
                Utils.PopUpReplay("Harap login terlebih dahulu", this);
                return;
            }

            ProgressDialog ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, false);
            Task.Run(() =>
            {
                // e.Position selects the tapped row's full amount, so the third row sends
                // "250000".
                Helper.HelperVirtualAccount.getTiketDeposit(ProgressDialog, this, ListDenom[e.Position].Nominal);
            });
        }
    }
}
