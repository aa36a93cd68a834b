/*
 * Feeds a view pager a fixed set of fragments and tab titles that the caller passes in as parallel
 * arrays. The page count comes from the fragment array alone, so the titles array must be at least
 * as long, or asking for the title of the last page throws.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Opengl;
using Android.Renderscripts;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Graphics;
using Android.Views;
using Android.Widget;
using Com.Bumptech.Glide;
using Com.Bumptech.Glide.Load;
using Com.Bumptech.Glide.Request;
using Com.Bumptech.Glide.Request.Target;
using Java.Lang;
using RenreTix.List;
using static Android.Graphics.BitmapFactory;

namespace RenreTix.Adapter
{
	public class TabsFragmentPagerAdapter : FragmentPagerAdapter
	{
		readonly Fragment[] fragments;
		readonly ICharSequence[] titles;

        public TabsFragmentPagerAdapter(FragmentManager fm, Fragment[] fragments, ICharSequence[] titles) : base(fm)
		{
			this.fragments = fragments;
			this.titles = titles;
		}

        public override int Count
        {
			get { return this.fragments.Length; }
		}

        public override Fragment GetItem(int position)
        {
			// This returns the same pre-built instance each time, and FragmentPagerAdapter calls
			// it only when no fragment for that position is already attached.
			return this.fragments[position];
		}

		public override ICharSequence GetPageTitleFormatted(int position)
		{
			return this.titles[position];
		}
	}
}
