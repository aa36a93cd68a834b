/*
 * Shows commission history bound to the shared ListDataHistoryKomisi.Items, hiding the centre text
 * while rows exist. A tap on the history header opens a date picker. The chosen date empties the
 * list and calls HelperALDERIX.GetHistoryKomisi on a worker thread, with the progress dialog and 1
 * as the last argument. History makes the same call with no dialog and 0. The static Instance and
 * adapter let other code reach the page, and NotifDataChange redraws it on the UI thread.
 */
using System;
using Android.Content;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using RenreTix.Adapter;
using RenreTix.DB;
using RenreTix.Deposit;
using RenreTix.List;
using Task = System.Threading.Tasks.Task;
using RenreTix.Helper;

namespace RenreTix.FragmentCollection
{
    public class KomisiPage : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Unlike on the other pages, this adapter is public and static, so each view creation
        /// replaces it for every instance.
        /// </summary>
        public static CustomListALDERIXHistoryKomisi adapter;
        private TextView TvMidText;
        public static KomisiPage Instance;
        public override View OnCreateView(LayoutInflater p0, ViewGroup p1, Android.OS.Bundle p2)
        {
            var view = p0.Inflate(Resource.Layout.FragmentMainTrx, p1, false);
            LinearLayout Categoru = view.FindViewById<LinearLayout>(Resource.Id.LinCategoryTrx);
            ListView listView = view.FindViewById<ListView>(Resource.Id.listView1);
            TvMidText = view.FindViewById<TextView>(Resource.Id.midTV);
            LinearLayout linearHistory = view.FindViewById<LinearLayout>(Resource.Id.linearListView1);
            // Set on every view creation, so it points at the page whose view was built last.
            Instance = this;
            Categoru.Visibility = ViewStates.Gone;

            // The adapter wraps the shared list directly, so rows added by the fetch show once
            // NotifDataChange runs.
            adapter = new CustomListALDERIXHistoryKomisi(ListDataHistoryKomisi.Items);
            listView.Adapter = adapter;
            if (adapter.Count > 0)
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

        /// <summary>
        /// Skips the redraw until the view has been created, and once the page has left its
        /// activity.
        /// </summary>
        public void NotifDataChange()
        {
            if (adapter != null && Activity != null)
            {
                // Posts to the UI thread so callers on worker threads can trigger the redraw.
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

        private void LinearHistory_Click(object sender, System.EventArgs e)
        {
            Utils.typeDate = 0;
            var dt = Utils.DatePickerFragment.NewInstance(delegate (System.DateTime time)
            {
                // The list is emptied before the fetch, so rows from the previous date are not
                // kept beside the new ones.
                ListDataHistoryKomisi.Items.Clear();
                adapter.NotifyDataSetChanged();
                var ProgressDialog = Utils.SetProgressDialog(Activity, "", "Mohon Tunggu...", true, true);
                Task.Run(() => {
                    // The date is sent in the yyyy-MM-dd pattern.
                    HelperALDERIX.GetHistoryKomisi(ProgressDialog, Activity, time.ToString("yyyy-MM-dd"), 1);
                });
            });
            dt.Show(Activity.FragmentManager, Utils.DatePickerFragment.TAG);
        }
    }
}
