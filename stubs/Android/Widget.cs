// Stand-in for Android.Widget's simple widgets (text, buttons, images, layouts, progress, Toast, PopupMenu,
// DatePicker), Android.Webkit's WebView, and the support/design library's plain views.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Views;

namespace Android.Widget
{
    public partial class TextView : View
    {
        public TextView(Context context) : base(context) { }
        string text = "";
        List<ITextWatcher> watchers;
        IInputFilter[] filters = new IInputFilter[0];

        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        /// <summary>Sets the text as typing or code does: filters apply, then watchers and events run.</summary>
        public string Text
        {
            get => text;
            set
            {
                var old = text;
                var now = value ?? "";
                foreach (var f in filters) now = f.Filter(now);
                var oldSeq = new Java.Lang.String(old);
                watchers?.ForEach(w => w.BeforeTextChanged(oldSeq, 0, old.Length, now.Length));
                BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(oldSeq, 0, old.Length, now.Length));
                text = now;
                var seq = new Java.Lang.String(now);
                watchers?.ForEach(w => w.OnTextChanged(seq, 0, old.Length, now.Length));
                TextChanged?.Invoke(this, new TextChangedEventArgs(seq, 0, old.Length, now.Length));
                var editable = new SpannableStringBuilder(now);
                watchers?.ForEach(w => w.AfterTextChanged(editable));
                AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(editable));
            }
        }
        public int Length() => text.Length;
        public Java.Lang.ICharSequence TextFormatted { get => new Java.Lang.String(text); set => Text = value?.ToString(); }
        public string Hint { get; set; }
        public Color TextColor { get; private set; } = Color.Black;
        public void SetTextColor(Color color) => TextColor = color;
        /// <summary>
        /// Ignores the color in this stub; Android keeps it and uses it for links in the text.
        /// </summary>
        public void SetLinkTextColor(Color color) { }
        public float TextSize { get; set; } = 14;
        public Typeface Typeface { get; set; } = Typeface.Default;
        /// <summary>
        /// Only TypefaceStyle.Bold changes the face here, and then always to the default bold face
        /// whatever tf is, while other styles keep tf unchanged; Android instead derives the styled
        /// face from tf, for italic as well as bold.
        /// </summary>
        public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = style == TypefaceStyle.Bold ? Typeface.DefaultBold : tf;
        public PaintFlags PaintFlags { get; set; }
        public InputTypes InputType { get; set; }
        public Android.Text.Method.IMovementMethod MovementMethod { get; set; }
        public void AddTextChangedListener(ITextWatcher watcher) => (watchers ?? (watchers = new List<ITextWatcher>())).Add(watcher);
        public void SetFilters(IInputFilter[] filters) => this.filters = filters ?? new IInputFilter[0];
    }

    public partial class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        /// <summary>
        /// Does nothing in this stub; Android moves the cursor to index and throws for an index
        /// outside the text.
        /// </summary>
        public void SetSelection(int index) { }
    }

    public partial class Button : TextView { public Button(Context context) : base(context) { } }

    public abstract partial class CompoundButton : Button
    {
        protected CompoundButton(Context context) : base(context) { }
        public partial class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
        bool isChecked;
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }
        public virtual void Toggle() => Checked = !Checked;
        public override bool PerformClick()
        {
            // Android's CompoundButton toggles on PerformClick without looking at Enabled and
            // returns whether a click listener ran; this stub refuses a disabled button with false
            // and otherwise returns true.
            if (!Enabled) return false;
            Toggle();
            base.PerformClick();
            return true;
        }
    }
    public partial class CheckBox : CompoundButton { public CheckBox(Context context) : base(context) { } }
    public partial class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
        public override void Toggle() { if (!Checked) Checked = true; }
    }

    public partial class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public enum ScaleType { Matrix, FitXy, FitStart, FitCenter, FitEnd, Center, CenterCrop, CenterInside }
        public int ImageResource { get; private set; }
        public Bitmap ImageBitmap { get; private set; }
        /// <summary>
        /// Ignores the scale type in this stub; Android stores it and scales the image by it.
        /// </summary>
        public void SetScaleType(ScaleType scaleType) { }
        public void SetImageResource(int resId) { ImageResource = resId; ImageBitmap = null; }
        public void SetImageBitmap(Bitmap bm) { ImageBitmap = bm; ImageResource = 0; }
    }
    public partial class ImageButton : ImageView { public ImageButton(Context context) : base(context) { } }

    public partial class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public bool Indeterminate { get; set; }
    }
    public partial class RatingBar : ProgressBar
    {
        public RatingBar(Context context) : base(context) { }
        public float Rating { get; set; }
    }

    public enum LayoutRules { LeftOf = 0, RightOf = 1, Above = 2, Below = 3, AlignParentLeft = 9, AlignParentTop = 10, AlignParentRight = 11, AlignParentBottom = 12, CenterInParent = 13, CenterHorizontal = 14, CenterVertical = 15 }

    public partial class FrameLayout : ViewGroup { public FrameLayout(Context context) : base(context) { } }
    public partial class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public GravityFlags Gravity { get; private set; }
        public void SetGravity(GravityFlags gravity) => Gravity = gravity;
        public new partial class LayoutParams : MarginLayoutParams { public LayoutParams(int width, int height) : base(width, height) { } }
    }
    public partial class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public new partial class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public readonly Dictionary<LayoutRules, int> Rules = new Dictionary<LayoutRules, int>();
            public void AddRule(LayoutRules verb) => Rules[verb] = -1;
            public void AddRule(LayoutRules verb, int subject) => Rules[verb] = subject;
        }
    }
    public partial class TableLayout : LinearLayout
    {
        public TableLayout(Context context) : base(context) { }
        public new partial class LayoutParams : LinearLayout.LayoutParams { public LayoutParams(int width, int height) : base(width, height) { } }
    }
    public partial class TableRow : LinearLayout
    {
        public TableRow(Context context) : base(context) { }
        public new partial class LayoutParams : LinearLayout.LayoutParams { public LayoutParams(int width, int height) : base(width, height) { } }
    }
    public partial class HorizontalScrollView : FrameLayout { public HorizontalScrollView(Context context) : base(context) { } }

    public partial class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context) { var d = DateTime.Today; UpdateDate(d.Year, d.Month - 1, d.Day); }
        public int Year { get; private set; }
        public int Month { get; private set; }
        public int DayOfMonth { get; private set; }
        public long MinDate { get; set; }
        public long MaxDate { get; set; }
        /// <summary>
        /// Stores the date as given; Android's DatePicker also keeps the date between MinDate and
        /// MaxDate, which this stub never applies.
        /// </summary>
        public void UpdateDate(int year, int month, int dayOfMonth) { Year = year; Month = month; DayOfMonth = dayOfMonth; }
    }

    public partial class Toast : Java.Lang.Object
    {
        readonly string text;
        Toast(string text) { this.text = text; }
        /// <summary>
        /// Context and duration are ignored in this stub; only the text is kept, for Show.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
        public void Show() => Host.Show("toast: " + text);
    }
    public enum ToastLength { Short = 0, Long = 1 }

    /// <summary>A menu shown next to a view; the device lists the open one (Current) and clicks its items.</summary>
    public partial class PopupMenu : Java.Lang.Object
    {
        public static PopupMenu Current { get; private set; }
        public PopupMenu(Context context, View anchor) { Anchor = anchor; }
        public View Anchor { get; }
        public IMenu Menu { get; } = new MenuBuilder();
        public partial class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item) { Handled = handled; Item = item; }
            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }
        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;
        public void Show() => Current = this;
        public void Dismiss() { if (Current == this) Current = null; }
        /// <summary>What the device does to tap an item: the menu closes and MenuItemClick runs.</summary>
        public void PerformItemClick(IMenuItem item) { Dismiss(); MenuItemClick?.Invoke(this, new MenuItemClickEventArgs(true, item)); }
    }
}

namespace Android.Webkit
{
    /// <summary>Records the pages it is asked to load (Url, history); its client hears each page start and finish.</summary>
    public partial class WebView : ViewGroup
    {
        public WebView(Context context) : base(context) { }
        readonly List<string> history = new List<string>();
        WebViewClient client = new WebViewClient();
        public WebSettings Settings { get; } = new WebSettings();
        public string Url => history.Count == 0 ? null : history[history.Count - 1];
        public void SetWebViewClient(WebViewClient client) => this.client = client ?? new WebViewClient();
        public void LoadUrl(string url) { history.Add(url); Load(url); }
        public void Reload() { if (Url != null) Load(Url); }
        public bool CanGoBack() => history.Count > 1;
        public void GoBack() { if (CanGoBack()) { history.RemoveAt(history.Count - 1); Load(Url); } }
        void Load(string url) => Host.Post(() => { client.OnPageStarted(this, url, null); client.OnPageFinished(this, url); });
    }
    public partial class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
    }
    public partial class WebSettings : Java.Lang.Object
    {
        public enum ZoomDensity { Far, Medium, Close }
        public bool JavaScriptEnabled { get; set; }
        public ZoomDensity DefaultZoom { get; set; } = ZoomDensity.Medium;
        public bool SupportZoom { get; private set; } = true;
        public void SetSupportZoom(bool support) => SupportZoom = support;
    }
}

namespace Android.Support.V4.Widget
{
    public partial class NestedScrollView : Android.Widget.FrameLayout { public NestedScrollView(Context context) : base(context) { } }
}

namespace Android.Support.V7.Widget
{
    public partial class Toolbar : ViewGroup { public Toolbar(Context context) : base(context) { } }
    public partial class CardView : Android.Widget.FrameLayout { public CardView(Context context) : base(context) { } }
}
