// Stand-in for Android.App dialogs (Dialog, AlertDialog and its Builder, ProgressDialog, DatePickerDialog).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.Content
{
    public partial interface IDialogInterface
    {
        void Dismiss();
        void Cancel();
    }
    public partial interface IDialogInterfaceOnDismissListener
    {
        void OnDismiss(IDialogInterface dialog);
    }
}

namespace Android.App
{
    public partial class Dialog : Java.Lang.Object, IDialogInterface
    {
        /// <summary>The open dialogs, oldest first: the device shows them until they are dismissed.</summary>
        public static readonly List<Dialog> Showing = new List<Dialog>();
        IDialogInterfaceOnDismissListener dismissListener;

        public Dialog(Context context) { Context = context; }
        public Context Context { get; }
        public string Title { get; protected set; }
        public View ContentView { get; protected set; }
        public bool Cancelable { get; private set; } = true;
        public bool IsShowing { get; private set; }

        public virtual void SetTitle(string title) => Title = title;
        public void SetCancelable(bool flag) => Cancelable = flag;
        /// <summary>
        /// Ignored here; on Android a touch outside such a dialog cancels it.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool cancel) { }
        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => dismissListener = listener;

        public virtual void Show()
        {
            if (IsShowing) return;
            IsShowing = true;
            if (ContentView != null) ContentView.IsAttachedToWindow = true;
            lock (Showing) Showing.Add(this);
        }
        // As on Android, a dismiss from another thread is posted to the UI thread.
        public virtual void Dismiss()
        {
            if (!Host.IsUiThread) { Host.Post(Dismiss); return; }
            if (!IsShowing) return;
            IsShowing = false;
            if (ContentView != null) ContentView.IsAttachedToWindow = false;
            lock (Showing) Showing.Remove(this);
            dismissListener?.OnDismiss(this);
        }
        /// <summary>The back key on a cancelable dialog.</summary>
        public virtual void Cancel() => Dismiss();

        /// <summary>One line for the device: the kind of dialog, its title and text.</summary>
        public virtual string Describe() => Join(GetType().Name, Title);
        protected static string Join(params string[] parts)
        {
            var shown = new List<string>();
            foreach (var p in parts) if (!string.IsNullOrEmpty(p)) shown.Add(p);
            return string.Join(" | ", shown);
        }
        /// <summary>The device's "click TEXT" on a dialog: clicks the visible button or text of that text in the dialog.</summary>
        public virtual bool PressButton(string text) => Press(ContentView, text);
        static bool Press(View view, string text)
        {
            if (view == null || view.Visibility != ViewStates.Visible) return false;
            if (view is TextView t && t.Text == text) return t.PerformClick();
            if (view is ViewGroup g)
                for (int i = 0; i < g.ChildCount; i++) if (Press(g.GetChildAt(i), text)) return true;
            return false;
        }
    }

    public partial class AlertDialog : Dialog
    {
        protected AlertDialog(Context context) : base(context) { }
        public string Message { get; private set; }
        public void SetMessage(string message) => Message = message;
        public void SetView(View view) => ContentView = view;
        public override string Describe() => Join(GetType().Name, Title, Message);

        public partial class Builder : Java.Lang.Object
        {
            readonly Context context;
            string title, message;
            bool cancelable = true;
            public Builder(Context context) { this.context = context; }
            public Builder SetTitle(string title) { this.title = title; return this; }
            public Builder SetMessage(string message) { this.message = message; return this; }
            public Builder SetCancelable(bool cancelable) { this.cancelable = cancelable; return this; }
            public AlertDialog Create()
            {
                var d = new AlertDialog(context) { Title = title, Message = message };
                d.SetCancelable(cancelable);
                return d;
            }
            public AlertDialog Show()
            {
                var d = Create();
                d.Show();
                return d;
            }
        }
    }

    public partial class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }
        /// <summary>
        /// The indeterminate argument is ignored here; Android's ProgressDialog shows an
        /// indeterminate progress bar when it is true.
        /// </summary>
        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate = false, bool cancelable = false)
        {
            var d = new ProgressDialog(context);
            d.SetTitle(title);
            d.SetMessage(message);
            d.SetCancelable(cancelable);
            d.Show();
            return d;
        }
    }

    public partial class DatePickerDialog : AlertDialog
    {
        readonly IOnDateSetListener listener;
        DateTime date;
        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int month, int dayOfMonth) : base(context)
        {
            this.listener = listener;
            date = new DateTime(year, month + 1, dayOfMonth);
            DatePicker = new DatePicker(context);
        }
        public DatePicker DatePicker { get; }
        public override string Describe() => Join(GetType().Name, date.ToString("yyyy-MM-dd"));
        /// <summary>The device's "date YYYY-MM-DD": the picker takes the date (kept within its MinDate/MaxDate) and OK is pressed.</summary>
        public void SetDate(DateTime value)
        {
            date = value.Date;
            // A MinDate or MaxDate of 0 counts as no limit in this stub. On Android 0 is simply 1
            // January 1970, and an unset DatePicker keeps its own default range of 1900 to 2100.
            if (DatePicker.MinDate != 0 && date < Day(DatePicker.MinDate)) date = Day(DatePicker.MinDate);
            if (DatePicker.MaxDate != 0 && date > Day(DatePicker.MaxDate)) date = Day(DatePicker.MaxDate);
            listener?.OnDateSet(DatePicker, date.Year, date.Month - 1, date.Day);
            Dismiss();
        }
        static DateTime Day(long millis) => DateTimeOffset.FromUnixTimeMilliseconds(millis).LocalDateTime.Date;
        public partial interface IOnDateSetListener
        {
            void OnDateSet(DatePicker view, int year, int month, int dayOfMonth);
        }
    }
}
