// Stand-in for Android.Views: View (ids, state, events, subtree search, size once shown), ViewGroup and its
// LayoutParams, input events, Window, menus; Android.Views.InputMethods and Android.Animation.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;

namespace Android.Views
{
    public partial class View
    {
        public partial interface IOnClickListener : IDisposable { void OnClick(View v); }
        public partial interface IOnTouchListener : IDisposable { bool OnTouch(View v, MotionEvent e); }
        public static partial class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3fffffff) | (int)mode;
        }

        bool attached;
        Dictionary<int, Java.Lang.Object> keyedTags;
        IOnClickListener clickListener;

        public ViewGroup Parent { get; internal set; }
        public View RootView => Parent == null ? this : Parent.RootView;
        public virtual ViewStates Visibility { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public bool Activated { get; set; }
        public bool Focusable { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; } = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        public Drawable Background { get; set; }
        public int BackgroundResource { get; private set; }
        public bool DrawingCacheEnabled { get; set; }
        /// <summary>
        /// Always null here, even when attached; on Android an attached view gives its window's
        /// token.
        /// </summary>
        public Android.OS.IBinder WindowToken => null;

        public event EventHandler Click;

        /// <summary>True once the view's root is shown in a window; the activity or dialog showing a root sets it there.</summary>
        public bool IsAttachedToWindow { get => Parent != null ? Parent.IsAttachedToWindow : attached; set => attached = value; }
        /// <summary>
        /// Fixed at 1080 by 100 once attached, and 0 before, whatever the layout; Android gives the
        /// size its last layout pass set.
        /// </summary>
        public int Width => IsAttachedToWindow ? 1080 : 0;
        public int Height => IsAttachedToWindow ? 100 : 0;
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }
        /// <summary>
        /// Measuring ignores the spec's mode and the content: width is the spec's size, or 1080 for
        /// a zero spec, and height is always 100.
        /// </summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            MeasuredWidth = widthMeasureSpec == 0 ? 1080 : widthMeasureSpec & 0x3fffffff;
            MeasuredHeight = 100;
        }

        public bool IsShown => Visibility == ViewStates.Visible && (Parent == null ? IsAttachedToWindow : Parent.IsShown);

        /// <summary>What the device does to click the view: an enabled view raises Click and its click listener.</summary>
        public virtual bool PerformClick()
        {
            // A disabled view gives false here and calls nothing; Android's PerformClick calls the
            // listener whatever Enabled is.
            if (!Enabled || Click == null && clickListener == null) return false;
            Click?.Invoke(this, EventArgs.Empty);
            clickListener?.OnClick(this);
            return true;
        }
        public void SetOnClickListener(IOnClickListener l) => clickListener = l;

        /// <summary>
        /// Any key is taken here; Android throws unless the key is an app resource id.
        /// </summary>
        public void SetTag(int key, Java.Lang.Object tag) => (keyedTags ?? (keyedTags = new Dictionary<int, Java.Lang.Object>()))[key] = tag;
        public Java.Lang.Object GetTag(int key) => keyedTags != null && keyedTags.TryGetValue(key, out var t) ? t : null;

        public void SetBackgroundColor(Color color) { Background = new ColorDrawable(color); BackgroundResource = 0; }
        public void SetBackgroundResource(int resid) { BackgroundResource = resid; Background = null; }
        public void ClearFocus() { }
        public virtual void Draw(Canvas canvas) => Background?.Draw(canvas);
        /// <summary>
        /// Does nothing here; GetDrawingCache draws a new bitmap on every call instead of keeping
        /// one.
        /// </summary>
        public void BuildDrawingCache(bool autoScale) { }
        public Bitmap GetDrawingCache(bool autoScale)
        {
            if (Width <= 0 || Height <= 0) return null;
            var b = Bitmap.CreateBitmap(Width, Height, Bitmap.Config.Argb8888);
            Draw(new Canvas(b));
            return b;
        }

        public Bitmap DrawingCache => GetDrawingCache(false);

        public bool Post(Action action) { Host.Post(action); return true; }
        public bool PostDelayed(Action action, long delayMillis) { Task.Delay((int)delayMillis).ContinueWith(_ => Host.Post(action)); return true; }

        public View FindViewById(int id) => id == Id ? this : FindChild(id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        internal virtual View FindChild(int id) => null;
    }

    public partial class ViewGroup
    {
        public partial class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1, FillParent = -1, WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }
        public partial class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
            public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
        }

        public int ChildCount => Children.Count;
        public View GetChildAt(int index) => index >= 0 && index < Children.Count ? Children[index] : null;
        public virtual void AddView(View child) => AddView(child, -1);
        public void AddView(View child, LayoutParams lp) { child.LayoutParameters = lp; AddView(child, -1); }
        public virtual void AddView(View child, int index)
        {
            if (child.Parent != null) throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.Parent = this;
            if (index < 0 || index > Children.Count) Children.Add(child); else Children.Insert(index, child);
        }
        public virtual void RemoveView(View child) { if (child != null && Children.Remove(child)) child.Parent = null; }
        public virtual void RemoveAllViews() { foreach (var c in Children) c.Parent = null; Children.Clear(); }
        internal override View FindChild(int id)
        {
            foreach (var c in Children) { var v = c.FindViewById(id); if (v != null) return v; }
            return null;
        }
    }

    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
    public enum MeasureSpecMode { Unspecified = 0, AtMost = int.MinValue, Exactly = 1 << 30 }
    [Flags] public enum GravityFlags { NoGravity = 0, CenterHorizontal = 1, Left = 3, Right = 5, CenterVertical = 16, Center = 17, Top = 48, Bottom = 80 }
    [Flags] public enum WindowManagerFlags { TranslucentStatus = 0x04000000, DrawsSystemBarBackgrounds = int.MinValue }
    [Flags] public enum SoftInput { StateUnspecified = 0, StateHidden = 2, StateVisible = 4, StateAlwaysVisible = 5, AdjustResize = 0x10, AdjustPan = 0x20 }
    public enum Keycode { Back = 4 }
    public enum KeyEventActions { Down = 0, Up = 1 }

    public partial class MotionEvent : Java.Lang.Object { }
    public partial class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
    }
    public partial class GestureDetector : Java.Lang.Object
    {
        /// <summary>
        /// Always false here, so no touch is ever taken as a gesture.
        /// </summary>
        public virtual bool OnTouchEvent(MotionEvent e) => false;
    }

    public partial class Window : Java.Lang.Object
    {
        public WindowManagerFlags Flags { get; private set; }
        public Color StatusBarColor { get; private set; }
        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
        public void SetStatusBarColor(Color color) => StatusBarColor = color;
    }
    public partial interface IWindowManager : IDisposable { Display DefaultDisplay { get; } }
    public partial class Display : Java.Lang.Object
    {
        /// <summary>
        /// Fixed metrics here, 1080 by 1920 at density 3, whatever the display.
        /// </summary>
        public void GetRealMetrics(Android.Util.DisplayMetrics outMetrics) { outMetrics.WidthPixels = 1080; outMetrics.HeightPixels = 1920; outMetrics.Density = 3f; }
    }

    public partial interface IMenuItem : IDisposable
    {
        int ItemId { get; }
        int GroupId { get; }
        Java.Lang.ICharSequence TitleFormatted { get; }
        bool IsChecked { get; }
        IMenuItem SetChecked(bool check);
    }
    public partial interface IMenu : IDisposable
    {
        IMenuItem Add(string title);
        IMenuItem Add(int groupId, int itemId, int order, string title);
        int Size();
        IMenuItem GetItem(int index);
        IMenuItem FindItem(int id);
    }

    public partial class MenuItemImpl : Java.Lang.Object, Android.Views.IMenuItem
    {
        readonly string title;
        public MenuItemImpl(int groupId, int itemId, int order, string title) { GroupId = groupId; ItemId = itemId; Order = order; this.title = title; }
        public int ItemId { get; }
        public int GroupId { get; }
        public int Order { get; }
        public Java.Lang.ICharSequence TitleFormatted => new Java.Lang.String(title);
        public bool IsChecked { get; private set; }
        public Android.Views.IMenuItem SetChecked(bool check) { IsChecked = check; return this; }
    }
    public partial class MenuBuilder : Java.Lang.Object, Android.Views.IMenu
    {
        public readonly List<MenuItemImpl> Items = new List<MenuItemImpl>();
        public Android.Views.IMenuItem Add(string title) => Add(0, 0, 0, title);
        public Android.Views.IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItemImpl(groupId, itemId, order, title);
            int i = Items.FindLastIndex(x => x.Order <= order);
            Items.Insert(i + 1, item);
            return item;
        }
        public int Size() => Items.Count;
        public Android.Views.IMenuItem GetItem(int index) => Items[index];
        public Android.Views.IMenuItem FindItem(int id) => Items.Find(x => x.ItemId == id);
    }
}

namespace Android.Views.InputMethods
{
    public partial class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => true;
    }
    [Flags] public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }
}

namespace Android.Animation
{
    public partial class Animator : Java.Lang.Object { }
}
