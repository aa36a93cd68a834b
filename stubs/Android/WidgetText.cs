// Stand-in for Android.Text (watchers, editables, spanned text, Html, input types and filters),
// Android.Text.Method and Android.Text.Style.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Java.Lang;

namespace Android.Text
{
    public partial interface ITextWatcher : IDisposable
    {
        void AfterTextChanged(IEditable s);
        void BeforeTextChanged(ICharSequence s, int start, int count, int after);
        void OnTextChanged(ICharSequence s, int start, int before, int count);
    }
    public partial interface ISpanned : ICharSequence { }
    public partial interface IEditable : ISpanned { }

    public partial class SpannableString : Java.Lang.Object, ISpanned
    {
        readonly string text;
        public SpannableString(string text) { this.text = text ?? ""; }
        public override string ToString() => text;
        public IEnumerator<char> GetEnumerator() => text.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
    public partial class SpannableStringBuilder : SpannableString, IEditable { public SpannableStringBuilder(string text) : base(text) { } }

    public partial interface IInputFilter : IDisposable { string Filter(string text); }
    public partial class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int max) { Max = max; }
        public int Max { get; }
        public string Filter(string text) => text.Length > Max ? text.Substring(0, Max) : text;
    }

    public partial class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(ICharSequence text, int start, int before, int after) { Text = text; Start = start; BeforeCount = before; AfterCount = after; }
        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }
    public partial class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
        public IEditable Editable { get; }
    }

    public static partial class Html
    {
        /// <summary>Keeps the text: line breaks for br/p, other tags dropped, entities decoded.</summary>
        public static ISpanned FromHtml(string source)
        {
            // Only plain text results here, with one newline per br or closing p; Android's
            // Html.fromHtml keeps styling and links as spans and spaces paragraphs further apart.
            var s = Regex.Replace(source ?? "", @"<br\s*/?>|</p>", "\n", RegexOptions.IgnoreCase);
            return new SpannableString(WebUtility.HtmlDecode(Regex.Replace(s, "<[^>]*>", "")));
        }
    }

    [Flags] public enum InputTypes { Null = 0, ClassText = 1, ClassNumber = 2, ClassPhone = 3, ClassDatetime = 4, NumberVariationPassword = 0x10, TextVariationEmailAddress = 0x20, TextVariationPassword = 0x80 }
}

namespace Android.Text.Method
{
    public partial interface IMovementMethod : IDisposable { }
    public partial class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static LinkMovementMethod Instance { get; } = new LinkMovementMethod();
    }
}

namespace Android.Text.Style
{
    public partial class CharacterStyle : Java.Lang.Object { }
}
