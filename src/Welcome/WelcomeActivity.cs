/*
 * Builds a three-page welcome screen: a view pager fed with fixed fragment instances and a tab
 * layout that follows it. Every page inflates the same card layout and fills its title, picture
 * and description in code. The first two pages hide the register text and its view, while the
 * third keeps them and opens the OTP home screen when the register text is tapped. The activity is
 * marked NoHistory, so it is not kept on the back stack after leaving it.
 */
using Android.App;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using RenreTix.Helper;
using RenreTix.OTP;
using Android.Content;

namespace RenreTix.Welcome
{
    /// <summary>
    /// Serves a fixed array of fragments: Count is the array length and GetItem returns the same
    /// instance for a position every time, so a position outside the array throws
    /// IndexOutOfRangeException.
    /// </summary>
    public class MyPagerAdapter : FragmentPagerAdapter
    {
        private readonly Android.Support.V4.App.Fragment[] fragments;

        public MyPagerAdapter(Android.Support.V4.App.FragmentManager fm, Android.Support.V4.App.Fragment[] fragments) : base(fm)
        {
            this.fragments = fragments;
        }

        public override int Count
        {
            get { return fragments.Length; }
        }

        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            return fragments[position];
        }
    }

    /// <summary>
    /// NoHistory means pressing back from the next screen does not return here.
    /// </summary>
    [Activity(Label = "WelcomeActivity", NoHistory = true, Theme = "@style/MyTheme.Base")]
    public class WelcomeActivity : FragmentActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.SetContentView(Resource.Layout.Welcome);

            // Array order is the page order shown in the pager and its tabs.
            Android.Support.V4.App.Fragment[] fragments = { new Fragment1(), new Fragment2(), new Fragment3() };
            var viewPager = FindViewById<ViewPager>(Resource.Id.viewpager);

            viewPager.Adapter = new MyPagerAdapter(this.SupportFragmentManager, fragments);
            TabLayout tabLayout = FindViewById<TabLayout>(Resource.Id.welcome_tabLayout);
            // The second argument turns on auto refresh, so the tabs rebuild if the pager's
            // adapter changes.
            tabLayout.SetupWithViewPager(viewPager, true);

            Utils.ChangeColorStatusBar(this);
        }
    }

    public class Fragment1 : Android.Support.V4.App.Fragment
    {
        public override View OnCreateView(LayoutInflater p0, ViewGroup p1, Bundle p2)
        {
            var view = p0.Inflate(Resource.Layout.Welcome_Card, p1, false);
            var rlWelcome1 = (RelativeLayout)view.FindViewById(Resource.Id.welcome1);
            var txtTitle = (TextView)view.FindViewById(Resource.Id.txtTitle);
            var imgMain = (ImageView)view.FindViewById(Resource.Id.imgMain);
            var txtDesc = (TextView)view.FindViewById(Resource.Id.txtDesc);
            var txtRegister = (TextView)view.FindViewById(Resource.Id.txtRegister);
            var viewRegister = view.FindViewById(Resource.Id.viewRegister);

            rlWelcome1.SetBackgroundColor(Android.Graphics.Color.ParseColor("#131372"));
            // Hides the register text and its view on this page, so only the last page offers
            // registration.
            txtRegister.Visibility = ViewStates.Gone;
            viewRegister.Visibility = ViewStates.Gone;

            txtTitle.Text = "JAWARANYA\r\nISI PULSA";
            imgMain.SetImageResource(Resource.Drawable.WelcomePulsa);
            txtDesc.Text = "Isi pulsa dan data internet semua operator lebih praktis dan cepat";


            return view;
        }
    }

    public class Fragment2 : Android.Support.V4.App.Fragment
    {
        public override View OnCreateView(LayoutInflater p0, ViewGroup p1, Bundle p2)
        {
            var view = p0.Inflate(Resource.Layout.Welcome_Card, p1, false);
            var rlWelcome1 = (RelativeLayout)view.FindViewById(Resource.Id.welcome1);
            var txtTitle = (TextView)view.FindViewById(Resource.Id.txtTitle);
            var imgMain = (ImageView)view.FindViewById(Resource.Id.imgMain);
            var txtDesc = (TextView)view.FindViewById(Resource.Id.txtDesc);
            var txtRegister = (TextView)view.FindViewById(Resource.Id.txtRegister);
            var viewRegister = view.FindViewById(Resource.Id.viewRegister);

            rlWelcome1.SetBackgroundColor(Android.Graphics.Color.ParseColor("#131372"));
            txtRegister.Visibility = ViewStates.Gone;
            viewRegister.Visibility = ViewStates.Gone;

            txtTitle.Text = "JAWARANYA\r\nBAYAR TAGIHAN";
            imgMain.SetImageResource(Resource.Drawable.WelcomeBayarTagihan);
            txtDesc.Text = "Mulai dari tagihan Listrik, PDAM, BPJS Kesehatan dan lainnya bisa bayar disini";


            return view;
        }
    }

    public class Fragment3 : Android.Support.V4.App.Fragment
    {
        public override View OnCreateView(LayoutInflater p0, ViewGroup p1, Bundle p2)
        {
            var view = p0.Inflate(Resource.Layout.Welcome_Card, p1, false);
            var rlWelcome1 = (RelativeLayout)view.FindViewById(Resource.Id.welcome1);
            var txtTitle = (TextView)view.FindViewById(Resource.Id.txtTitle);
            var imgMain = (ImageView)view.FindViewById(Resource.Id.imgMain);
            var txtDesc = (TextView)view.FindViewById(Resource.Id.txtDesc);
            // No viewRegister lookup here, so this page keeps the register text and view as the
            // layout defines them.
            var txtRegister = (TextView)view.FindViewById(Resource.Id.txtRegister);

            rlWelcome1.SetBackgroundColor(Android.Graphics.Color.ParseColor("#131372"));

            txtTitle.Text = "JAWARANYA\r\nTRAVELLING";
            imgMain.SetImageResource(Resource.Drawable.logo_travellingnew);
            txtDesc.Text = "Traveling kemana aja pesan tiket pesawat, kereta, dan kamar hotel disini";

            // The only action on the welcome pages: tapping the register text opens OTP_Home.
            txtRegister.Click += (a, b) => {
                this.StartActivity(new Intent(Application.Context, typeof(OTP.OTP_Home)));
            };

            return view;
        }
    }
}
