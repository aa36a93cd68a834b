// Stand-in for the support library's ViewPager, PagerAdapter and FragmentPagerAdapter/FragmentStatePagerAdapter.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Support.V4.View
{
    public partial class ViewPager : ViewGroup
    {
        public ViewPager(Context context) : base(context) { }
        PagerAdapter adapter;
        int current;
        bool pending;
        // The pages made so far: position -> the key InstantiateItem returned.
        readonly Dictionary<int, Java.Lang.Object> pages = new Dictionary<int, Java.Lang.Object>();
        internal event Action Changed;

        public PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null)
                {
                    adapter.Changed -= Refresh;
                    foreach (var p in pages) adapter.DestroyItem(this, p.Key, p.Value);
                    adapter.FinishUpdate(this);
                    pages.Clear();
                }
                adapter = value;
                current = 0;
                if (adapter != null) adapter.Changed += Refresh;
                Refresh();
            }
        }
        /// <summary>The shown page (the device's "item PAGER N" sets it).</summary>
        public int CurrentItem { get => current; set => SetCurrentItem(value, false); }
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (adapter == null || adapter.Count == 0) return;
            current = Math.Max(0, Math.Min(item, adapter.Count - 1));
            Refresh();
        }
        void Refresh()
        {
            Changed?.Invoke();
            if (pending) return;
            pending = true;
            Host.Post(Populate);
        }
        /// <summary>Makes the current page and its neighbours (offscreen limit 1) and drops the others, as Android's layout pass does.</summary>
        public void Populate()
        {
            pending = false;
            if (adapter == null) return;
            adapter.StartUpdate(this);
            foreach (var p in new List<int>(pages.Keys))
                if (Math.Abs(p - current) > 1 || p >= adapter.Count) { adapter.DestroyItem(this, p, pages[p]); pages.Remove(p); }
            for (int p = Math.Max(0, current - 1); p <= current + 1 && p < adapter.Count; p++)
                if (!pages.ContainsKey(p)) pages[p] = adapter.InstantiateItem(this, p);
            adapter.FinishUpdate(this);
        }
        /// <summary>The view of the shown page, or null before it is made.</summary>
        public Android.Views.View CurrentView
        {
            get
            {
                if (pending) Populate();
                if (adapter == null || !pages.TryGetValue(current, out var key)) return null;
                for (int i = 0; i < ChildCount; i++)
                    if (adapter.IsViewFromObject(GetChildAt(i), key)) return GetChildAt(i);
                return null;
            }
        }
    }

    public abstract partial class PagerAdapter : Java.Lang.Object
    {
        internal event Action Changed;
        public abstract int Count { get; }
        public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object);
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new NotSupportedException("InstantiateItem");
        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => throw new NotSupportedException("DestroyItem");
        public virtual void StartUpdate(ViewGroup container) { }
        public virtual void FinishUpdate(ViewGroup container) { }
        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
        public virtual void NotifyDataSetChanged() => Changed?.Invoke();
    }
}

namespace Android.Support.V4.App
{
    public abstract partial class FragmentPagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        readonly FragmentManager manager;
        protected FragmentPagerAdapter(FragmentManager fm) { manager = fm; }
        public abstract Fragment GetItem(int position);
        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position) => PagerPages.Add(manager, container, GetItem(position));
        /// <summary>
        /// Each page made here asks GetItem for a fragment again, and a dropped page's fragment is
        /// removed. The support library's FragmentPagerAdapter instead detaches the fragment, keeps
        /// it in the manager, and later reattaches the same fragment, found by tag, without calling
        /// GetItem.
        /// </summary>
        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => PagerPages.Remove(manager, container, (Fragment)@object);
        public override bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object) => ((Fragment)@object).View == view;
    }

    public abstract partial class FragmentStatePagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        readonly FragmentManager manager;
        protected FragmentStatePagerAdapter(FragmentManager fm) { manager = fm; }
        public abstract Fragment GetItem(int position);
        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position) => PagerPages.Add(manager, container, GetItem(position));
        /// <summary>
        /// The removed fragment's state is not saved here. The support library's
        /// FragmentStatePagerAdapter saves it on destroy and gives it to the next fragment made for
        /// that position.
        /// </summary>
        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => PagerPages.Remove(manager, container, (Fragment)@object);
        public override bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object) => ((Fragment)@object).View == view;
    }

    // Puts a page's fragment into the pager through the fragment machinery, and takes it out again.
    static class PagerPages
    {
        internal static Fragment Add(FragmentManager fm, ViewGroup container, Fragment fragment)
        {
            fm.BeginTransaction().Add(container.Id, fragment).CommitNow();
            return fragment;
        }
        internal static void Remove(FragmentManager fm, ViewGroup container, Fragment fragment) =>
            fm.BeginTransaction().Remove(fragment).CommitNow();
    }
}
