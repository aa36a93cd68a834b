// Stand-in for Android.Widget adapter views (AdapterView, ListView, GridView, Spinner, ExpandableListView).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
    public abstract partial class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context) { }
        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        IAdapter adapter;
        bool pending;
        protected IAdapter RawAdapter
        {
            get => adapter;
            set
            {
                // Only a BaseAdapter's NotifyDataSetChanged reaches the view in this stub. Android
                // registers a data set observer on any adapter set on an AdapterView.
                if (adapter is BaseAdapter old) old.Changed -= DataChanged;
                adapter = value;
                if (adapter is BaseAdapter now) now.Changed += DataChanged;
                RemoveAllViews();
                OnAdapterSet();
                DataChanged();
            }
        }
        public int Count => adapter?.Count ?? 0;
        protected virtual void OnAdapterSet() { }
        protected void DataChanged()
        {
            if (pending) return;
            pending = true;
            Host.Post(LayoutRows);
        }
        /// <summary>Builds the child views from the adapter as Android's layout pass does (also run by the device before it reads rows).</summary>
        public void LayoutRows()
        {
            pending = false;
            var old = new List<View>();
            for (int i = 0; i < ChildCount; i++) old.Add(GetChildAt(i));
            RemoveAllViews();
            int n = RowCount;
            // Row i is handed the old child at index i as its convertView, whatever
            // GetItemViewType says. Android's list views recycle views by view type, so a row only
            // gets back a view of its own type.
            for (int i = 0; i < n; i++) AddView(RowView(i, i < old.Count ? old[i] : null));
            OnLaidOut();
        }
        protected virtual void OnLaidOut() { }
        protected virtual int RowCount => adapter?.Count ?? 0;
        protected virtual View RowView(int position, View convertView) => adapter.GetView(position, convertView, this);
        protected virtual long RowId(int position) => adapter.GetItemId(position);

        /// <summary>The device's "item LIST N": clicks row N (ItemClick with position, row view and id).</summary>
        public virtual bool PerformItemClick(int position)
        {
            if (pending) LayoutRows();
            if (position < 0 || position >= ChildCount) return false;
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, GetChildAt(position), position, RowId(position)));
            return true;
        }
        protected void OnItemSelected(View view, int position) =>
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, view, position, RowId(position)));

        public partial class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
        public partial class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    public abstract partial class AbsListView : AdapterView
    {
        protected AbsListView(Context context) : base(context) { }
        public IListAdapter Adapter { get => (IListAdapter)RawAdapter; set => RawAdapter = value; }
    }

    public partial class ListView : AbsListView
    {
        public ListView(Context context) : base(context) { }
        public int DividerHeight { get; set; } = 1;
    }

    public partial class GridView : AbsListView
    {
        public GridView(Context context) : base(context) { }
    }

    public abstract partial class AbsSpinner : AdapterView
    {
        protected AbsSpinner(Context context) : base(context) { }
        public ISpinnerAdapter Adapter { get => (ISpinnerAdapter)RawAdapter; set => RawAdapter = value; }
        int notified = -1;
        public int SelectedItemPosition { get; private set; } = -1;
        public Java.Lang.Object SelectedItem => SelectedItemPosition < 0 ? null : RawAdapter.GetItem(SelectedItemPosition);
        protected override void OnAdapterSet() { notified = -1; SelectedItemPosition = RawAdapter?.Count > 0 ? 0 : -1; }
        /// <summary>Selects item N; ItemSelected follows on the next layout pass, as on Android (the device's "item SPINNER N").</summary>
        public void SetSelection(int position)
        {
            if (RawAdapter == null || position < 0 || position >= RawAdapter.Count) return;
            SelectedItemPosition = position;
            DataChanged();
        }
        public override bool PerformItemClick(int position) { SetSelection(position); return RawAdapter != null && position < RawAdapter.Count; }
        // A spinner shows only its selected item.
        protected override int RowCount => SelectedItemPosition < 0 ? 0 : 1;
        protected override View RowView(int position, View convertView) => base.RowView(SelectedItemPosition, convertView);
        protected override void OnLaidOut()
        {
            if (SelectedItemPosition < 0 || SelectedItemPosition == notified) return;
            notified = SelectedItemPosition;
            OnItemSelected(GetChildAt(0), SelectedItemPosition);
        }
    }

    public partial class Spinner : AbsSpinner
    {
        public Spinner(Context context) : base(context) { }
    }

    public partial class ExpandableListView : ListView
    {
        public ExpandableListView(Context context) : base(context) { }
        public event EventHandler<GroupExpandEventArgs> GroupExpand;
        public event EventHandler<GroupCollapseEventArgs> GroupCollapse;
        public event EventHandler<ChildClickEventArgs> ChildClick;
        IExpandableListAdapter expAdapter;
        readonly HashSet<int> expanded = new HashSet<int>();
        // Flat rows: each group, followed by its children when expanded.
        readonly List<(int group, int child)> rows = new List<(int, int)>();

        public void SetAdapter(IExpandableListAdapter adapter)
        {
            expAdapter = adapter;
            expanded.Clear();
            // After this, Adapter reads null and Count reads 0 in this stub. Android's
            // ExpandableListView wraps the expandable adapter in a list adapter of flat rows, so
            // Adapter gives that wrapper and Count gives its row count.
            RawAdapter = null;
        }
        public bool IsGroupExpanded(int groupPosition) => expanded.Contains(groupPosition);
        public bool ExpandGroup(int groupPosition)
        {
            if (!expanded.Add(groupPosition)) return false;
            DataChanged();
            GroupExpand?.Invoke(this, new GroupExpandEventArgs(groupPosition));
            return true;
        }
        public bool CollapseGroup(int groupPosition)
        {
            if (!expanded.Remove(groupPosition)) return false;
            DataChanged();
            GroupCollapse?.Invoke(this, new GroupCollapseEventArgs(groupPosition));
            return true;
        }
        protected override int RowCount
        {
            get
            {
                rows.Clear();
                for (int g = 0; expAdapter != null && g < expAdapter.GroupCount; g++)
                {
                    rows.Add((g, -1));
                    if (expanded.Contains(g))
                        for (int c = 0; c < expAdapter.GetChildrenCount(g); c++) rows.Add((g, c));
                }
                return rows.Count;
            }
        }
        // Android recycles group and child views apart; here rows are simply not recycled (convertView null).
        protected override View RowView(int position, View convertView)
        {
            var (g, c) = rows[position];
            if (c < 0) return expAdapter.GetGroupView(g, expanded.Contains(g), null, this);
            return expAdapter.GetChildView(g, c, c == expAdapter.GetChildrenCount(g) - 1, null, this);
        }
        protected override long RowId(int position)
        {
            var (g, c) = rows[position];
            return c < 0 ? expAdapter.GetGroupId(g) : expAdapter.GetChildId(g, c);
        }
        /// <summary>Row N of the flat list: a group header toggles it, a child raises ChildClick.</summary>
        public override bool PerformItemClick(int position)
        {
            LayoutRows();
            if (position < 0 || position >= rows.Count) return false;
            var (g, c) = rows[position];
            if (c >= 0)
                ChildClick?.Invoke(this, new ChildClickEventArgs(this, GetChildAt(position), g, c, RowId(position)));
            else if (!CollapseGroup(g)) ExpandGroup(g);
            return true;
        }

        public partial class GroupExpandEventArgs : EventArgs
        {
            public GroupExpandEventArgs(int groupPosition) { GroupPosition = groupPosition; }
            public int GroupPosition { get; }
        }
        public partial class GroupCollapseEventArgs : EventArgs
        {
            public GroupCollapseEventArgs(int groupPosition) { GroupPosition = groupPosition; }
            public int GroupPosition { get; }
        }
        public partial class ChildClickEventArgs : EventArgs
        {
            public ChildClickEventArgs(ExpandableListView parent, View clickedView, int groupPosition, int childPosition, long id)
            { Parent = parent; ClickedView = clickedView; GroupPosition = groupPosition; ChildPosition = childPosition; Id = id; }
            public ExpandableListView Parent { get; }
            public View ClickedView { get; }
            public int GroupPosition { get; }
            public int ChildPosition { get; }
            public long Id { get; }
            public bool Handled { get; set; }
        }
    }
}
