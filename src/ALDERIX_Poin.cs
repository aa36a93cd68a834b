/*
 * Shows the logged-in agent's name, commission and points, lists point rewards in a grid, and lets
 * the agent exchange commission. Agent data comes from the first entry of ListAgent.Items, with
 * fallbacks when that list is empty. The exchange runs as a chain of callbacks: the button checks
 * login and commission, a confirm popup calls handleclick, that opens a PIN popup whose result
 * reaches handleclickReq, and handleclickReq starts HelperALDERIX.TukarKomisi on a background
 * task.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using RenreTix.Adapter;
using RenreTix.Helper;
using RenreTix.List;

namespace RenreTix
{
    [Activity(Label = "ALDERIX_Poin", Theme = "@style/MyTheme.Base")]
    public class ALDERIX_Poin : Activity
    {
        /// <summary>
        /// Commission as a whole number, 0 when no agent is loaded; Convert.ToInt32 throws if the
        /// stored Komisi text is not numeric.
        /// </summary>
        int komisi;
        TextView txtPoin, txtkomisi;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_Alderix_Point);
            var nama = FindViewById<TextView>(Resource.Id.txt_daftarpoin_nama);
            txtkomisi = FindViewById<TextView>(Resource.Id.txt_daftarpoin_komisi);
            txtPoin = FindViewById<TextView>(Resource.Id.txt_daftarpoin_point);
            var btnTukar = FindViewById<RelativeLayout>(Resource.Id.lay_btnTukar);
            var back = FindViewById<ImageButton>(Resource.Id.btn_back_poin);
            Utils.ChangeColorStatusBar(this);
            GridView gridviewHadiah = FindViewById<GridView>(Resource.Id.gridviewHadiah);
            // The points TextView is handed to the adapter along with the reward items.
            CustomGridPointAdapter customGridAdapter = new CustomGridPointAdapter(ListDataHadiahPoin.Items, this, txtPoin);
            gridviewHadiah.Adapter = customGridAdapter;

            if (ListAgent.Items.Count == 0)
            {
                nama.Text = "RenreTix";
            }
            else
            {
                nama.Text = ListAgent.Items[0].NamaAgent;
            }

            komisi = ListAgent.Items.Count == 0 ? 0 : System.Convert.ToInt32(ListAgent.Items[0].Komisi);
            txtkomisi.Text = komisi.ToString();
            // An empty Point string is shown as "0" rather than left blank.
            if (ListAgent.Items.Count == 0)
            {
                txtPoin.Text = "0";
            }
            else if (ListAgent.Items[0].Point == "")
            {
                txtPoin.Text = "0";
            }
            else
            {
                txtPoin.Text = ListAgent.Items[0].Point;
            }

            btnTukar.Click += (a, b) =>
            {
                if (ListAgent.Items.Count == 0)
                {
                    Utils.PopUpReplay("Harap login terlebih dahulu", this);
                    return;
                }

                // Reads the TextView, so it checks the commission as displayed; blank text or
                // exactly "0" stops the exchange before any popup.
                if (string.IsNullOrEmpty(txtkomisi.Text) |
                    string.IsNullOrWhiteSpace(txtkomisi.Text) | txtkomisi.Text == "0")
                {
                    Utils.PopUpReplay("Komisi anda kosong", this);
                    return;
                }
                Utils.PopUpTukarKomisi("Tukar", "Batal", this, handleclick);
            };

            back.Click += (a, b) =>
            {
                OnBackPressed();
            };
        }

        void handleclick()
        {
            // The displayed commission is the PIN popup's first argument; the popup's callback
            // receives both the PIN and the amount.
            Utils.PopUpPIN(txtkomisi.Text, this,handleclickReq);
        }

        void handleclickReq(string PIN,string Nominal)
        {
            Android.App.ProgressDialog ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, false);

            // Runs off the UI thread; the progress dialog and the commission TextView are both
            // handed to the helper.
            System.Threading.Tasks.Task.Run(() => HelperALDERIX.TukarKomisi(ProgressDialog,this, PIN, Nominal, txtkomisi));
        }
    }
}
