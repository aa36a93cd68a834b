// Stand-in for the design library's TabLayout and BottomNavigationView (with its menu and item views).
using System;
using System.IO;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;
using Android.Support.Design.Internal;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;

namespace Android.Support.Design.Widget
{
    public partial class TabLayout : HorizontalScrollView
    {
        public TabLayout(Context context) : base(context) { }
        ViewPager pager;
        /// <summary>The selected tab: the pager's current page.</summary>
        public int SelectedTabPosition => pager?.CurrentItem ?? -1;

        // One tab (a TextView with the page title) per page; clicking a tab shows its page.
        public void SetupWithViewPager(ViewPager viewPager, bool autoRefresh = true)
        {
            // The autoRefresh argument is ignored: the tabs are rebuilt on every pager change,
            // including a data set change. In the design library, passing false stops the tabs
            // from following the adapter's NotifyDataSetChanged.
            if (pager != null) pager.Changed -= Refresh;
            pager = viewPager;
            if (pager != null) pager.Changed += Refresh;
            Refresh();
        }
        void Refresh()
        {
            RemoveAllViews();
            var adapter = pager?.Adapter;
            for (int i = 0; adapter != null && i < adapter.Count; i++)
            {
                int position = i;
                var tab = new TextView(Context) { Text = adapter.GetPageTitleFormatted(i)?.ToString() ?? "" };
                tab.Activated = i == pager.CurrentItem;
                tab.Click += (s, e) => pager.CurrentItem = position;
                AddView(tab);
            }
        }
        /// <summary>
        /// Does nothing in this stub; the design library's TabLayout recolours the selected tab's
        /// indicator.
        /// </summary>
        public void SetSelectedTabIndicatorColor(int color) { }
        /// <summary>
        /// Ignored here; the design library's TabLayout sets the tab text colours for the normal
        /// and selected states.
        /// </summary>
        public void SetTabTextColors(int normalColor, int selectedColor) { }
    }

    public partial class BottomNavigationView : FrameLayout
    {
        readonly MenuBuilder menu = new MenuBuilder();
        readonly BottomNavigationMenuView menuView;
        public BottomNavigationView(Context context) : base(context) { AddView(menuView = new BottomNavigationMenuView(context)); }
        public IMenu Menu => menu;
        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        /// <summary>Reads the layout's app:menu resource (Resources/menu/NAME.xml): one item view per &lt;item android:id android:title/&gt;; the first is checked.</summary>
        public void InflateMenu(string name)
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            var ids = Host.App.GetType("RenreTix.Resource+Id");
            foreach (var e in XDocument.Load(Path.Combine(Host.ResourcesDir, "menu", name + ".xml")).Descendants("item"))
            {
                string idName = ((string)e.Attribute(android + "id"))?.Substring(((string)e.Attribute(android + "id")).IndexOf('/') + 1);
                int id = idName == null ? 0 : (int)ids.GetField(idName).GetValue(null);
                var item = (MenuItemImpl)menu.Add(0, id, menu.Size(), (string)e.Attribute(android + "title"));
                if (menu.Size() == 1) item.SetChecked(true);
                var itemView = new BottomNavigationItemView(Context, item);
                itemView.Click += (s, a) => SelectedItemId = item.ItemId;
                menuView.AddView(itemView);
            }
        }

        /// <summary>Setting it selects that item as a tap does (the device's "nav ITEM_ID"): NavigationItemSelected, then the item is checked.</summary>
        public int SelectedItemId
        {
            get => menu.Items.Find(i => i.IsChecked)?.ItemId ?? 0;
            set
            {
                var item = menu.FindItem(value);
                if (item == null) return;
                var args = new NavigationItemSelectedEventArgs(true, item);
                NavigationItemSelected?.Invoke(this, args);
                if (!args.Handled) return;
                foreach (var i in menu.Items) i.SetChecked(i == item);
                menuView.UpdateMenuView();
            }
        }

        public partial class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(bool handled, IMenuItem item) { Handled = handled; Item = item; }
            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }
    }
}

namespace Android.Support.Design.Internal
{
    public partial class BottomNavigationMenuView : ViewGroup
    {
        public BottomNavigationMenuView(Context context) : base(context) { }
        public void UpdateMenuView()
        {
            foreach (var v in Children) if (v is BottomNavigationItemView item) item.SetChecked(item.ItemData.IsChecked);
        }
    }

    public partial class BottomNavigationItemView : FrameLayout
    {
        readonly TextView label;
        internal BottomNavigationItemView(Context context, IMenuItem item) : base(context)
        {
            ItemData = item;
            Id = item.ItemId;
            AddView(label = new TextView(context) { Text = item.TitleFormatted?.ToString() });
            SetChecked(item.IsChecked);
        }
        public IMenuItem ItemData { get; }
        public void SetShiftingMode(bool enabled) { }
        public void SetChecked(bool @checked) => Activated = label.Activated = @checked;
    }
}
