// Stand-in for the smaller Android namespaces the app imports: Android.Net (Uri), Android.Provider
// (contacts), Android.Database (the picked contact's cursor), Android.Media (media scanner),
// Android.Util (with the Java.Util.Regex pattern of Patterns), Android.Locations, and the ones
// imported with nothing used (one placeholder each).
using System;

namespace Android.Net
{
    public partial class Uri : Java.Lang.Object
    {
        readonly string text;
        Uri(string text) { this.text = text; }
        public static Uri Parse(string uriString) => new Uri(uriString ?? throw new ArgumentNullException(nameof(uriString)));
        public string Scheme { get { int i = text.IndexOf(':'); return i > 0 ? text.Substring(0, i) : null; } }
        public override string ToString() => text;
    }
}

namespace Android.Net.Wifi
{
    public partial class WifiManager : Java.Lang.Object { }
}

namespace Android.Provider
{
    public static partial class ContactsContract
    {
        public static partial class CommonDataKinds
        {
            public static partial class Phone
            {
                public static readonly Android.Net.Uri ContentUri = Android.Net.Uri.Parse("content://com.android.contacts/data/phones");
                public const string Number = InterfaceConsts.Data1;
                public static partial class InterfaceConsts { public const string Data1 = "data1"; }
            }
        }
    }

    public static partial class MediaStore { }
}

namespace Android.Database
{
    public partial interface ICursor : IDisposable
    {
        bool MoveToFirst();
        int GetColumnIndex(string columnName);
        string GetString(int columnIndex);
    }

    // The contacts picker's answer: one row holding the number the device's `pick NUMBER` gave.
    public partial class ContactCursor : Java.Lang.Object, ICursor
    {
        public static string PickedNumber;
        readonly string number = PickedNumber;
        int row = -1;
        public bool MoveToFirst() { row = 0; return number != null; }
        public int GetColumnIndex(string columnName) => columnName == Android.Provider.ContactsContract.CommonDataKinds.Phone.Number ? 0 : -1;
        public string GetString(int columnIndex)
        {
            if (row != 0 || number == null || columnIndex != 0) throw new InvalidOperationException("no such row or column");
            return number;
        }
    }
}

namespace Android.Media
{
    public partial class MediaScannerConnection : Java.Lang.Object
    {
        public partial interface IOnScanCompletedListener { }

        public static void ScanFile(Android.Content.Context context, string[] paths, string[] mimeTypes, IOnScanCompletedListener callback)
        {
            // The listener is never called and mimeTypes are ignored, whereas Android calls
            // OnScanCompleted for each path.
            foreach (var p in paths) Android.Runtime.Host.Show("media scanned: " + p);
        }
    }
}

namespace Android.Util
{
    public partial class DisplayMetrics : Java.Lang.Object
    {
        /// <summary>
        /// These are fixed values for a 1080 by 1920 screen at density 3, where a new Android
        /// DisplayMetrics holds zeros until it is filled from a display.
        /// </summary>
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
        public float Density { get; set; } = 3f;
    }

    [Flags]
    public enum Base64Flags { Default = 0 }

    public static partial class Patterns
    {
        public static readonly Java.Util.Regex.Pattern EmailAddress = new Java.Util.Regex.Pattern(
            @"[a-zA-Z0-9+._%\-]{1,256}@[a-zA-Z0-9][a-zA-Z0-9\-]{0,64}(\.[a-zA-Z0-9][a-zA-Z0-9\-]{0,25})+");
    }

    public static partial class Base64
    {
        public static byte[] Decode(string str, Base64Flags flags)
        {
            // .NET's FromBase64String rejects input whose length is not a multiple of four, so
            // input without '=' padding, which Android's decoder takes, gives ArgumentException
            // here.
            try { return Convert.FromBase64String(str); }
            catch (FormatException e) { throw new ArgumentException("bad base-64", e); }
        }
    }
}

namespace Android.Locations
{
    public partial class LocationManager : Java.Lang.Object { }
    public partial class Location : Java.Lang.Object { }
    public partial class Geocoder : Java.Lang.Object { }
}

namespace Android.Renderscripts
{
    public partial class RenderScript : Java.Lang.Object { }
}

namespace Android.Opengl
{
    public partial class GLES20 : Java.Lang.Object { }
}

namespace Android.Nfc
{
    public partial class NfcAdapter : Java.Lang.Object { }
}

namespace Android.Nfc.Tech
{
    public partial class IsoDep : Java.Lang.Object { }
}

namespace Android.Telecom
{
    public partial class TelecomManager : Java.Lang.Object { }
}

namespace Android.Appwidget
{
    public partial class AppWidgetManager : Java.Lang.Object { }
}

namespace Xamarin.Android.Net
{
    public partial class AndroidClientHandler : System.Net.Http.HttpClientHandler { }
}

namespace Java.Util.Regex
{
    public sealed partial class Pattern : Java.Lang.Object
    {
        readonly System.Text.RegularExpressions.Regex whole;
        internal Pattern(string regex) { whole = new System.Text.RegularExpressions.Regex(@"\A(?:" + regex + @")\z"); }
        public Matcher Matcher(string input) => new Matcher(whole, input);
    }

    public sealed partial class Matcher : Java.Lang.Object
    {
        readonly System.Text.RegularExpressions.Regex whole;
        readonly string input;
        internal Matcher(System.Text.RegularExpressions.Regex whole, string input) { this.whole = whole; this.input = input; }
        public bool Matches() => whole.IsMatch(input);
    }
}
