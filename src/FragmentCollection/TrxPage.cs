/*
 * Shows transaction history bound to the shared ListDataTrx.Items, with a centre text visible only
 * while that list is empty. Picking a date from the history header empties the list and runs
 * HelperALDERIX.GetDataTrx on a worker thread. HelperVirtualAccount edits rows of the same list in
 * place and then reaches this page through the static Instance. NotifDataChange redraws the page
 * on the UI thread.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using RenreTix.Adapter;
using RenreTix.List;
using Task = System.Threading.Tasks.Task;
using RenreTix.Helper;
using Java.Lang;

namespace RenreTix.FragmentCollection
{
    public class TrxPage : Android.Support.V4.App.Fragment
    {
        CustomListDataTrxAdapter adapter;
        private TextView TvMidText;
        public static TrxPage Instance;
        public override View OnCreateView(LayoutInflater p0, ViewGroup p1, Bundle p2)
        {
            View view = p0.Inflate(Resource.Layout.FragmentMainTrx, p1, false);
            LinearLayout Categoru = view.FindViewById<LinearLayout>(Resource.Id.LinCategoryTrx);
            ListView listView = view.FindViewById<ListView>(Resource.Id.listView1);
            LinearLayout linearHistory = view.FindViewById<LinearLayout>(Resource.Id.linearListView1);
            TvMidText = view.FindViewById<TextView>(Resource.Id.midTV);

            Categoru.Visibility = ViewStates.Gone;
            // Set on every view creation, so helpers reach the page whose view was built last; it
            // stays null before that.
            Instance = this;
            // The adapter gets the host Activity as well as the shared list.
            adapter = new CustomListDataTrxAdapter(ListDataTrx.Items, Activity);
            listView.Adapter = adapter;
            // DividerHeight is in pixels, so rows are separated by a 10-pixel gap.
            listView.DividerHeight = 10;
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
                // The list is emptied before the fetch, so rows from the previous date do not mix
                // with the new ones.
                ListDataTrx.Items.Clear();
                adapter.NotifyDataSetChanged();
                ProgressDialog ProgressDialog = Utils.SetProgressDialog(Activity, "", "Mohon Tunggu...", true, true);
                Task.Run(() => {
                    // The date is sent in the yyyy-MM-dd pattern.
                    HelperALDERIX.GetDataTrx(ProgressDialog, Activity, time.ToString("yyyy-MM-dd"));
                });
            });
            dt.Show(Activity.FragmentManager, Utils.DatePickerFragment.TAG);
        }

        public void NotifDataChange()
        {
            // Activity is read once, so the null check and RunOnUiThread use the same reference
            // even if the page detaches in between.
            var activity = Activity;
            if (activity == null)
            {
                return;
            }
            activity.RunOnUiThread(() =>
            {
               
                // Relies on OnCreateView having set adapter and TvMidText. Instance is only
                // assigned there, so any call made through Instance meets that condition.
                adapter.NotifyDataSetChanged();
                if(adapter.Count > 0)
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
