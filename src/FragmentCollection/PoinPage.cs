/*
 * Shows the point history held in ListDataPoin.Items, with a message view shown in place of the
 * list while it is empty. The reward action requires a logged-in agent and calls
 * HelperALDERIX.GetHadiahPoin on a background task. The history action asks for a date, clears the
 * list and calls HelperALDERIX.GetHistoryPoin for that date. NotifDataChange, reachable through
 * the static Instance, refreshes the list and the message on the UI thread.
 */
using System;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.App;

using RenreTix.DB;
using RenreTix.Adapter;
using RenreTix.Setting;
using RenreTix.Helper;
using RenreTix.List;
using Android.Support.V4.App;
using System.Threading.Tasks;

namespace RenreTix.FragmentCollection
{

    public class PoinPage : Android.Support.V4.App.Fragment
    {
        CustomListALDERIXHistoryPoint adapter;
        TextView TvMidText;
        /// <summary>
        /// Set to this fragment on every OnCreateView, so it refers to the page whose view was
        /// created most recently.
        /// </summary>
        public static PoinPage Instance;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.PointPage, container, false);
            var linear_reward = view.FindViewById<LinearLayout>(Resource.Id.linear_reward);
            var listView = view.FindViewById<ListView>(Resource.Id.list_poin);
            TvMidText = view.FindViewById<TextView>(Resource.Id.midText);
            var linear_history = view.FindViewById<LinearLayout>(Resource.Id.linear_history);
            Instance = this;
            adapter = new CustomListALDERIXHistoryPoint(ListDataPoin.Items);
            listView.Adapter = adapter;
            listView.DividerHeight = 10;


            // TvMidText is visible only while the adapter has no rows, and NotifDataChange repeats
            // this rule after each refresh.
            if (adapter.Count>0)
            {
                TvMidText.Visibility = ViewStates.Gone;
            }
            else
            {
                TvMidText.Visibility = ViewStates.Visible;
            }

            linear_reward.Click += LinearReward_Click;
            linear_history.Click += LinearHistory_Click;
            return view;
        }

        public void NotifDataChange()
        {
            // The guards cover calls made before the view exists or after the fragment has left
            // its activity. In either case nothing is refreshed.
            if (adapter != null && Activity != null)
            {
                // Posting to the UI thread lets code on background tasks call this method, since
                // adapter and view changes must run on the UI thread.
                Activity.RunOnUiThread((() => {
                    adapter.NotifyDataSetChanged();
                    if (adapter.Count > 0)
                    {
                        TvMidText.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        TvMidText.Visibility = ViewStates.Visible;
                    }
                }));
            }
        }
        void LinearReward_Click(object sender, EventArgs e)
        {
            // An empty ListAgent means no agent is logged in, so the popup is shown and no request
            // is sent.
            if (ListAgent.Items.Count == 0)
            {
                Utils.PopUpReplay("Harap login terlebih dahulu", Activity);
                return;
            }
            var ProgressDialog = Utils.SetProgressDialog(Activity, "", "Mohon Tunggu...", true);
            // The request runs off the UI thread; HelperALDERIX receives the dialog and the
            // activity so it can close the dialog and update the screen itself.
            Task.Run(() => {
                HelperALDERIX.GetHadiahPoin(ProgressDialog, Activity);
            });
        }
        void LinearHistory_Click(object sender, EventArgs e)
        {
            Utils.typeDate = 0;
            Utils.DatePickerFragment.NewInstance(delegate (DateTime time)
            {
                // Clearing the list and refreshing first removes the entries from the previous
                // date before the new request fills the shared list.
                ListDataPoin.Items.Clear();
                NotifDataChange();
                var ProgressDialog = Utils.SetProgressDialog(Activity, "", "Mohon Tunggu...", true, true);
                Task.Run(() => {
                    // The date is sent as a four-digit year, a two-digit month and a two-digit day
                    // joined by hyphens.
                    HelperALDERIX.GetHistoryPoin(ProgressDialog, Activity, time.ToString("yyyy-MM-dd"));
                });
            }).Show(Activity.FragmentManager, Utils.DatePickerFragment.TAG);
        }
    }
}
