// Stand-in for Android.Widget adapters (BaseAdapter, ArrayAdapter, BaseExpandableListAdapter).
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public partial interface IAdapter
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }
    public partial interface IListAdapter : IAdapter { }
    public partial interface ISpinnerAdapter : IAdapter { }

    public abstract partial class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        internal event Action Changed;
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual int GetItemViewType(int position) => 0;
        public virtual int ViewTypeCount => 1;
        public virtual void NotifyDataSetChanged() => Changed?.Invoke();
        internal static Java.Lang.Object ToJava(object item) => item as Java.Lang.Object ?? (item == null ? null : new Java.Lang.String(item.ToString()));
    }

    public abstract partial class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
        public override Java.Lang.Object GetItem(int position) => ToJava(this[position]);
    }

    public partial class ArrayAdapter : BaseAdapter
    {
        readonly Context context;
        // Like Xamarin, the adapter keeps its own copy of the items it was given.
        protected readonly List<object> items = new List<object>();
        public ArrayAdapter(Context context, int resource, IList objects)
        {
            this.context = context;
            foreach (var o in objects) items.Add(o);
        }
        public override int Count => items.Count;
        public override Java.Lang.Object GetItem(int position) => ToJava(items[position]);
        public override long GetItemId(int position) => position;
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // The resource given to the constructor is ignored: each row is a plain TextView
            // holding the item's ToString. Android's ArrayAdapter inflates that layout and fills
            // its TextView.
            var text = convertView as TextView ?? new TextView(context);
            text.Text = items[position]?.ToString();
            return text;
        }
        /// <summary>
        /// Does nothing in this stub; Android uses that layout for the spinner's dropdown rows.
        /// </summary>
        public void SetDropDownViewResource(int resource) { }
        public void Clear() { items.Clear(); NotifyDataSetChanged(); }
    }

    public partial class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int resource, IList<T> objects) : base(context, resource, new List<T>(objects)) { }
    }

    public partial interface IExpandableListAdapter
    {
        int GroupCount { get; }
        int GetChildrenCount(int groupPosition);
        long GetGroupId(int groupPosition);
        long GetChildId(int groupPosition, int childPosition);
        View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
        View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
    }

    public abstract partial class BaseExpandableListAdapter : Java.Lang.Object, IExpandableListAdapter
    {
        public abstract int GroupCount { get; }
        public abstract int GetChildrenCount(int groupPosition);
        public abstract Java.Lang.Object GetGroup(int groupPosition);
        public abstract Java.Lang.Object GetChild(int groupPosition, int childPosition);
        public abstract long GetGroupId(int groupPosition);
        public abstract long GetChildId(int groupPosition, int childPosition);
        public abstract bool HasStableIds { get; }
        public abstract bool IsChildSelectable(int groupPosition, int childPosition);
        public abstract View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
        public abstract View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
    }
}
