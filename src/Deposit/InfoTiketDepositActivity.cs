/*
 * Shows a deposit top-up amount taken from the "Nominal" intent extra. Both the back arrow and the
 * system back button go to the previous screen only when the "IsDataTrx" extra is "1", and
 * otherwise go through Utils.BackToMain.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;
using RenreTix.Helper;

namespace RenreTix.Deposit
{
    [Activity(Label = "InfoTiketDepositActivity", Theme = "@style/MyTheme.Base")]
    public class InfoTiketDepositActivity : Activity
    {
        /// <summary>
        /// Stays empty or becomes null when the extra is missing, and neither equals "1", so back
        /// then leads to the main screen.
        /// </summary>
        string IsDataTrx = string.Empty;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_infotikettopupdeposit);
            ImageButton ImgArrow = FindViewById<ImageButton>(Resource.Id.ImgArrow);
            TextView txtnominal = FindViewById<TextView>(Resource.Id.txtnominal);
            string Nominal = this.Intent.GetStringExtra("Nominal");
            IsDataTrx = this.Intent.GetStringExtra("IsDataTrx");
            txtnominal.Text = Nominal;
            Utils.ChangeColorStatusBar(this);

            ImgArrow.Click += (a, b) =>
            {
                if (IsDataTrx == "1")
                {
                    // Calls the base implementation directly, which bypasses this class's own
                    // OnBackPressed override while ending in the same result.
                    base.OnBackPressed();
                }
                else
                {
                    Utils.BackToMain(this, true);
                }
            };
        }

        public override void OnBackPressed()
        {
            if (IsDataTrx == "1")
            {
                base.OnBackPressed();
            }
            else
            {
                Utils.BackToMain(this, true);
            }
        }
    }
}
