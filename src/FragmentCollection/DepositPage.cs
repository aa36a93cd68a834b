/*
 * Shows the deposit balance-movement history as a list bound to the shared
 * ListDataMutasiDeposit.Items, with a centre text shown only while that list is empty. A tap on
 * the history header opens a date picker. The chosen date empties the list and starts
 * HelperALDERIX.MutasiSaldo on a worker thread, passing this page's adapter and text view. The
 * static Instance lets other code call NotifDataChange, which redraws the list on the UI thread.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using RenreTix.Adapter;
using RenreTix.DB;
using RenreTix.Deposit;
using RenreTix.Helper;
using RenreTix.List;
using Java.Lang;
using Task = System.Threading.Tasks.Task;

namespace RenreTix.FragmentCollection
{
    public class DepositPage : Android.Support.V4.App.Fragment
    {
        CustomListMutasiHistorySaldoAdapter adapter;
        private TextView TvMidText;
        /// <summary>
        /// Set on every view creation, so it points at the page whose view was built last and is
        /// null until the first one exists.
        /// </summary>
        public static DepositPage Instance;
        public override View OnCreateView(LayoutInflater p0, ViewGroup p1, Bundle p2)
        {
            View view = p0.Inflate(Resource.Layout.FragmentMainTrx, p1, false);
            LinearLayout Categoru = view.FindViewById<LinearLayout>(Resource.Id.LinCategoryTrx);
            LinearLayout linearHistory = view.FindViewById<LinearLayout>(Resource.Id.linearListView1);

            Instance = this;
            // The shared FragmentMainTrx layout has a category bar that this page hides.
            Categoru.Visibility = ViewStates.Gone;

            ListView listView = view.FindViewById<ListView>(Resource.Id.listView1);

            TvMidText = view.FindViewById<TextView>(Resource.Id.midTV);
            // The adapter wraps the shared list itself, so rows added elsewhere appear after a
            // NotifyDataSetChanged.
            adapter = new CustomListMutasiHistorySaldoAdapter(ListDataMutasiDeposit.Items);
            listView.Adapter = adapter;
            if(adapter.Count > 0)
            {
                TvMidText.Visibility = ViewStates.Gone;
            }
            else
            {
                TvMidText.Visibility = ViewStates.Visible;
            }

            linearHistory.Click += LinearHistory_Click;

            return view;
        }

        private void LinearHistory_Click(object sender, System.EventArgs e)
        {
            Utils.typeDate = 0;
            var dt = Utils.DatePickerFragment.NewInstance(delegate (System.DateTime time)
            {
                // The list is emptied and redrawn before the fetch, so rows from the previous date
                // never sit beside the new ones.
                ListDataMutasiDeposit.Items.Clear();
                adapter.NotifyDataSetChanged();
                ProgressDialog ProgressDialog = Utils.SetProgressDialog(Activity, "", "Mohon Tunggu...", true, true);
                Task.Run(() => {
                    // The picked date is sent as year, month and day joined by hyphens, in the
                    // yyyy-MM-dd pattern.
                    HelperALDERIX.MutasiSaldo(ProgressDialog, Activity, time.ToString("yyyy-MM-dd"), false, adapter, TvMidText);
                });  
            });
            dt.Show(Activity.FragmentManager, Utils.DatePickerFragment.TAG);
        }

        public void NotifDataChange()
        {
            // Skips the redraw until a view has created the adapter, and while the page has no
            // activity.
            if (adapter != null && Activity != null)
            {
                // Posts to the UI thread so it can be called from any thread, including those
                // started by Task.Run.
                Activity.RunOnUiThread(() =>
                {
                    adapter.NotifyDataSetChanged();
                    if (adapter.Count > 0)
                    {
                        TvMidText.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        TvMidText.Visibility = ViewStates.Visible;
                    }
                });
            }
        }
    }
}
