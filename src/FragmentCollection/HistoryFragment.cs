/*
 * Hosts the four history pages in a tabbed ViewPager and, when an agent is loaded, starts today's
 * fetches for them. Each view creation builds fresh TrxPage, DepositPage, KomisiPage and PoinPage
 * instances. TabsPagerAdapter pairs these pages with their tab titles by index, and the TabLayout
 * is linked to the pager. The fetches fill the shared static lists that the pages bind to. Those
 * lists are cleared first, and the calls then run in parallel on worker threads.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Java.Lang;
using RenreTix.Helper;
using RenreTix.List;
using Task = System.Threading.Tasks.Task;

namespace RenreTix.FragmentCollection
{
    public class History : Android.Support.V4.App.Fragment
    {
        private ICharSequence[] titles;
        private Android.Support.V4.App.Fragment[] fragments;
        private ViewPager viewpagerhistory;
        private TabsPagerAdapter adapter;
        /// <summary>
        /// Static, so it refers to the tab bar of the most recently created view.
        /// </summary>
        public static TabLayout tabLayout;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.FragmentHistory, container, false);
            // Titles and fragments are read by the same index, so both arrays must keep the same
            // length and order.
            titles = Android.Runtime.CharSequence.ArrayFromStringArray(new[] { "History TRX", "History Deposit", "History Komisi", "History Tukar Poin" });
            fragments = new Android.Support.V4.App.Fragment[]
            {
                new TrxPage(),
                new DepositPage(),
                new KomisiPage(),
                new PoinPage()
                
            };

            viewpagerhistory = view.FindViewById<ViewPager>(Resource.Id.viewpagerhistory);
            // Uses the host fragment's ChildFragmentManager, as FragmentStatePagerAdapter requires
            // for nested pages.
            adapter = new TabsPagerAdapter(ChildFragmentManager, fragments, titles);
            viewpagerhistory.Adapter = adapter;
            tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabhistory);    
            tabLayout.SetupWithViewPager(viewpagerhistory);
            tabLayout.SetSelectedTabIndicatorColor((int)Color.ParseColor("#FFFFFF"));
            // Normal and selected text both get the same colour, so the selected tab is not told
            // apart by its text.
            tabLayout.SetTabTextColors((int)Color.ParseColor("#FFFFFF"), (int)Color.ParseColor("#FFFFFF"));

            // Nothing is fetched without a loaded agent; in that case the pages show whatever
            // their lists already hold.
            if (ListAgent.Items.Count != 0)
            {
                // Only the transaction fetch receives this dialog; the other two calls get null.
                ProgressDialog ProgressDialog = Utils.SetProgressDialog(Activity, "", "Mohon Tunggu...", true, true);
                //Var For History TRX
                ListDataTrx.Items.Clear();

                //Var For Mutasi Saldo
                ListDataMutasiDeposit.Items.Clear();

                // The three calls run at once with no order between them, and each gets today's
                // date as yyyy-MM-dd text.
                Task.Run(() => {
                    HelperALDERIX.GetDataTrx(ProgressDialog, Activity, DateTime.Now.ToString("yyyy-MM-dd"));
                });
                Task.Run(() => {
                    HelperALDERIX.MutasiSaldo(null, Activity, DateTime.Now.ToString("yyyy-MM-dd"), true, null, null);
                });
                Task.Run(() => {
                    HelperALDERIX.GetHistoryKomisi(null, Activity, DateTime.Now.ToString("yyyy-MM-dd"), 0);
                });
            }

            return view;
        }
    }

    /// <summary>
    /// Returns the pre-built fragments instead of creating them in GetItem, so each position gives
    /// back the instance passed to the constructor.
    /// </summary>
    public class TabsPagerAdapter : FragmentStatePagerAdapter
    {
        private readonly Android.Support.V4.App.Fragment[] fragments;
        private readonly ICharSequence[] titles;

        public TabsPagerAdapter(Android.Support.V4.App.FragmentManager fm, Android.Support.V4.App.Fragment[] fragments, ICharSequence[] titles) : base(fm)
        {
            this.fragments = fragments;
            this.titles = titles;
        }

        /// <summary>
        /// The page count comes from the fragment array. A titles array shorter than that would
        /// throw IndexOutOfRangeException in GetPageTitleFormatted.
        /// </summary>
        public override int Count => fragments.Length;

        public override Android.Support.V4.App.Fragment GetItem(int position) => fragments[position];

        public override ICharSequence GetPageTitleFormatted(int position) => titles[position]; 
    }
}
