/*
 * Hosts a three-tab pager for a hotel's facilities, general info and policies, each tab a
 * fragment. Titles and fragments are paired by array index and handed to TabsFragmentPagerAdapter.
 * The tab layout is then bound to the pager, so swiping and tapping tabs stay in step.
 */
using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Graphics;
using Java.Lang;
using RenreTix.Adapter;
using RenreTix.FragmentCollection;

namespace RenreTix.Hotel
{
    [Activity(Label = "DetailFasilitasHotelActivity", Theme = "@style/MyTheme.Base")]
    public class DetailFasilitasHotelActivity : FragmentActivity
    {
        /// <summary>
        /// Static, so it refers to the pager of the most recently created instance.
        /// </summary>
        public static ViewPager viewPager;
        TabLayout tabLayout;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.SetContentView(Resource.Layout.activity_detail_fasilitas_hotel);

            Utils.ChangeColorStatusBar(this);

            var Title = new[]{
                "Fasilitas",
                "Info Hotel",
                "Kebijakan"
            };

            var fragments = new Android.Support.V4.App.Fragment[]{
                new FasilitasFragment(),
                new InfoHotelFragment(),
                new KebijakanHotelFragment()
            };

            var titles = CharSequence.ArrayFromStringArray(Title);

            viewPager = FindViewById<ViewPager>(Resource.Id.vpFasilitasHotelPages);
            viewPager.Adapter = new TabsFragmentPagerAdapter(SupportFragmentManager, fragments, titles);

            tabLayout = FindViewById<TabLayout>(Resource.Id.tabLayout);
            tabLayout.SetupWithViewPager(viewPager);

            // The first color is for unselected tab labels, the second for the selected one.
            tabLayout.SetTabTextColors(Color.ParseColor("#FDC330"), Color.ParseColor("#FFFFFF"));
        }
    }
}
