/*
 * Collects the app's shared Android helpers: custom dialogs built from layout resources, input and
 * date checks, Indonesian formatting, gzip packing, a date picker whose limits follow a shared
 * static setting, and QR code rendering through ZXing. Most dialog helpers move onto the UI thread
 * with RunOnUiThread, inflate a layout, wire button clicks and hand the result to a callback
 * supplied by the caller. Several dialogs read and write the first item of static collections on
 * List (passenger counts, flight schedule, hotel search), so the chosen values persist for the
 * calling screen. Callers set typeDate before showing DatePickerFragment, because OnCreateDialog
 * reads it only when the dialog is built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using ZXing;
using ZXing.Common;
using ZXing.Rendering;
using Android.Widget;
using Android.Views;
using Android.Views.InputMethods;
using System.Threading.Tasks;
using ZXing.Mobile;
using System.Threading;

namespace RenreTix
{
    /// <summary>
    /// Holds static helpers only. typeDate is public and writable, and DatePickerFragment reads it
    /// whenever it builds its dialog.
    /// </summary>
    static class Utils
    {
        #region Variable
        /// <summary>
        /// Selects the range DatePickerFragment allows. 0 leaves the picker unbounded. 3 allows
        /// about the last 1095 days up to today. 1 or 2 allow from now up to about 547 or 90 days
        /// ahead (see SetMaxDate). Being static, the value stays between dialogs until a caller
        /// changes it.
        /// </summary>
        public static int typeDate = 0;
        /// <summary>
        /// The Unix epoch in UTC, so CurrentTimeMillis yields epoch milliseconds. That is the unit
        /// Android's DatePicker.MinDate and MaxDate use.
        /// </summary>
        private static readonly DateTime Jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// Indonesian culture. ToRupiah uses it for the thousands separator and DateFormat uses it
        /// for day and month names.
        /// </summary>
        static System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("id-ID");

        /// <summary>
        /// Date picker dialog fragment that reports the chosen date through the callback stored by
        /// NewInstance. Its allowed range comes from Utils.typeDate at the moment the dialog is
        /// created.
        /// </summary>
        public class DatePickerFragment : DialogFragment, DatePickerDialog.IOnDateSetListener
        {
            /// <summary>
            /// Fragment tag built from the class name, giving "X:DATEPICKERFRAGMENT".
            /// </summary>
            public static readonly string TAG = "X:" + typeof(DatePickerFragment).Name.ToUpper();
            /// <summary>
            /// Starts as an empty delegate, so OnDateSet can invoke it even when the fragment was
            /// created without NewInstance.
            /// </summary>
            Action<DateTime> _dateSelectedHandler = delegate { };

            /// <summary>
            /// Creates the fragment and stores the callback. Passing null replaces the no-op
            /// default with null.
            /// </summary>
            public static DatePickerFragment NewInstance(Action<DateTime> onDateSelected)
            {
                DatePickerFragment frag = new DatePickerFragment();
                frag._dateSelectedHandler = onDateSelected;
                return frag;
            }

            public override Dialog OnCreateDialog(Bundle savedInstanceState)
            {
                // Android months are zero-based, so Month - 1 opens the dialog on today. OnDateSet
                // adds the 1 back.
                DatePickerDialog dialog = new DatePickerDialog(Activity, this, DateTime.Now.Year, DateTime.Now.Month - 1, DateTime.Now.Day);
                if (Utils.typeDate != 0)
                {
                    // Mode 3 bounds a past range: the earliest date is about three years back and
                    // the latest is today.
                    if (typeDate == 3)
                    {
                        dialog.DatePicker.MinDate = SetMaxDate(typeDate);
                        // Local now minus an epoch of unspecified kind, cut to whole days, gives
                        // today's midnight in epoch milliseconds. This matches the whole-day
                        // arithmetic in SetMaxDate.
                        TimeSpan ts = DateTime.Now - new DateTime(1970, 1, 1);
                        dialog.DatePicker.MaxDate = (long)TimeSpan.FromDays(ts.Days).TotalMilliseconds;
                    }
                    else
                    {
                        // The other nonzero modes start at the current instant, so past days are
                        // disabled, and end SetMaxDate days ahead.
                        dialog.DatePicker.MinDate = CurrentTimeMillis();
                        dialog.DatePicker.MaxDate = SetMaxDate(typeDate);
                    }
                }
                return dialog;
            }

            /// <summary>
            /// Receives Android's zero-based month and builds a DateTime at 00:00 with Unspecified
            /// kind before passing it on.
            /// </summary>
            public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
            {
                DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
                _dateSelectedHandler(selectedDate);
            }
        }

        /// <summary>
        /// Non-generic comparer that orders strings by splitting them into runs of digits and
        /// non-digits. Digit runs are compared by numeric value, so "file2" sorts before "file10".
        /// </summary>
        public class AlphanumComparatorFast : IComparer
        {
            /// <summary>
            /// Returns 0 when either argument is not a string, so nulls and other types compare
            /// equal to everything. Worked example for "file2" against "file10": the first runs
            /// "file" and "file" are equal, then 2 and 10 are parsed and 2.CompareTo(10) is
            /// negative.
            /// </summary>
            public int Compare(object x, object y)
            {
                string s1 = x as string;
                if (s1 == null)
                {
                    return 0;
                }
                string s2 = y as string;
                if (s2 == null)
                {
                    return 0;
                }

                int len1 = s1.Length;
                int len2 = s2.Length;
                int marker1 = 0;
                int marker2 = 0;

                // Walk through two the strings with two markers.
                while (marker1 < len1 && marker2 < len2)
                {
                    // ch1 and ch2 hold the first character of the next run. Whether that character
                    // is a digit decides whether the run collects digits or non-digits.
                    char ch1 = s1[marker1];
                    char ch2 = s2[marker2];

                    // Some buffers we can build up characters in for each chunk.
                    char[] space1 = new char[len1];
                    // loc1 and loc2 count how many characters of each buffer belong to the current
                    // run. The buffers are sized to the whole string, so a run can never overflow
                    // them, and a fresh pair is made for each run.
                    int loc1 = 0;
                    char[] space2 = new char[len2];
                    int loc2 = 0;

                    // Walk through all following characters that are digits or
                    // characters in BOTH strings starting at the appropriate marker.
                    // Collect char arrays.
                    do
                    {
                        // The run ends when the next character's digit-ness differs from the run's
                        // first character, or when the string ends. The character that ended the
                        // run is read again as the start of the next pass.
                        space1[loc1++] = ch1;
                        marker1++;

                        if (marker1 < len1)
                        {
                            ch1 = s1[marker1];
                        }
                        else
                        {
                            break;
                        }
                    } while (char.IsDigit(ch1) == char.IsDigit(space1[0]));

                    // The same run extraction for the second string, independent of how long the
                    // first string's run was.
                    do
                    {
                        space2[loc2++] = ch2;
                        marker2++;

                        if (marker2 < len2)
                        {
                            ch2 = s2[marker2];
                        }
                        else
                        {
                            break;
                        }
                    } while (char.IsDigit(ch2) == char.IsDigit(space2[0]));

                    // If we have collected numbers, compare them numerically.
                    // Otherwise, if we have strings, compare them alphabetically.
                    string str1 = new string(space1);
                    string str2 = new string(space2);

                    int result;

                    // Numeric comparison applies only when both runs are digits. A digit run
                    // against a text run falls back to string comparison. A digit run too large
                    // for int makes int.Parse throw.
                    if (char.IsDigit(space1[0]) && char.IsDigit(space2[0]))
                    {
                        int thisNumericChunk = int.Parse(str1);
                        int thatNumericChunk = int.Parse(str2);
                        result = thisNumericChunk.CompareTo(thatNumericChunk);
                    }
                    else
                    {
                        // string.CompareTo is culture-sensitive, so text runs follow the current
                        // culture's ordering rather than ordinal code points.
                        result = str1.CompareTo(str2);
                    }

                    // The first unequal pair of runs decides the result. Equal runs move both
                    // markers on to the next pair.
                    if (result != 0)
                    {
                        return result;
                    }
                }
                // When one string runs out with all runs equal, the shorter string sorts first.
                // For "a1" against "a1b", 2 - 3 is negative.
                return len1 - len2;
            }
        }

        /// <summary>
        /// ZXing renderer that turns a BitMatrix into an Android ARGB_8888 Bitmap, one pixel per
        /// matrix cell. The matrix size set by EncodingOptions is therefore the bitmap size.
        /// </summary>
        public class BitmapRenderer : IBarcodeRenderer<Bitmap>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="BitmapRenderer"/> class.
            /// </summary>
            public BitmapRenderer()
            {
                // Defaults give dark modules on a light background, the usual contrast for
                // scanners.
                Foreground = Color.Black;
                Background = Color.White;
            }

            /// <summary>
            /// Gets or sets the foreground color.
            /// </summary>
            /// <value>The color of the foreground.</value>
            public Color Foreground { get; set; }

            /// <summary>
            /// Gets or sets the background color.
            /// </summary>
            /// <value>The color of the background.</value>
            public Color Background { get; set; }

            /// <summary>
            /// Renders the specified matrix.
            /// </summary>
            public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content)
            {
                // Uses default EncodingOptions. The rendering overload never reads its options
                // argument.
                return Render(matrix, format, content, new EncodingOptions());
            }

            /// <summary>
            /// Renders the specified matrix.
            /// </summary>
            public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
            {
                // Pixels are filled row by row, matching the stride of width that SetPixels
                // expects. A set cell takes Foreground and a clear cell takes Background.
                var width = matrix.Width;
                var height = matrix.Height;
                var pixels = new int[width * height];
                int pos = 0;
                var blackInt = Foreground.ToArgb();
                var whiteInt = Background.ToArgb();
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        pixels[pos] = matrix[x, y] ? blackInt : whiteInt;
                        pos++;
                    }
                }
                // Argb8888 stores the full 32-bit colors from ToArgb without loss.
                var bitmap = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
                // Copies the array into the bitmap from offset 0 with a stride of one row.
                bitmap.SetPixels(pixels, 0, width, 0, 0, width, height);
                return bitmap;
            }
        }
        #endregion
        #region Mobile App
        /// <summary>
        /// Turns a leading 0 into the +62 prefix, so "0812" becomes "+62812". Other numbers return
        /// unchanged. An empty string makes Substring throw, and a null argument throws on the
        /// call.
        /// </summary>
        internal static string CekPhoneNumber(string phoneNum)
        {
            if (phoneNum.Substring(0, 1).Equals("0"))
            {
                phoneNum = "+62" + phoneNum.Substring(1);
            }
            return phoneNum;
        }

        /// <summary>
        /// Runs the text through Md5.Encrypt with the flag true and returns the result as UTF-8
        /// bytes. Null input returns null without calling Md5. UnpackageData performs the same
        /// steps in reverse order.
        /// </summary>
        internal static byte[] PackData(string data)
        {
            #region Logic
            if (data == null)
            {
                return null;
            }

            string resData = Md5.Encrypt(data, true);
            byte[] bytecode = Encoding.UTF8.GetBytes(resData);
            return bytecode;
            #endregion
        }

        /// <summary>
        /// Decodes the bytes as UTF-8 and passes them to Md5.Decrypt with the same true flag
        /// PackData uses. Null returns null.
        /// </summary>
        internal static string UnpackageData(byte[] data)
        {
            #region Logic
            if (data == null)
            {
                return null;
            }
            string result = Md5.Decrypt(Encoding.UTF8.GetString(data), true);
            return result;
            #endregion
        }

        /// <summary>
        /// Case-insensitive ordinal equality. A null first argument throws; a null second argument
        /// returns false.
        /// </summary>
        internal static bool stringKomper(string a, string b)
        {
            if (a.Equals(b, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Compresses the whole buffer into gzip format in memory.
        /// </summary>
        public static byte[] CompressGzip(byte[] data)
        {
            using (var output = new MemoryStream())
            {
                using (var compressor = new GZipStream(output, CompressionMode.Compress))
                {
                    compressor.Write(data, 0, data.Length);
                    // Closing the GZipStream flushes the last compressed block and the gzip
                    // footer; reading output before that would give truncated data.
                    // MemoryStream.ToArray still works after the stream is closed.
                    compressor.Close();
                    return output.ToArray();
                }
            }
        }
        /// <summary>
        /// Inflates gzip data such as CompressGzip produces back to the original bytes. Input that
        /// is not valid gzip makes CopyTo throw.
        /// </summary>
        public static byte[] DecompressGzip(byte[] data)
        {
            using (var input = new MemoryStream(data))
            using (var decompressor = new GZipStream(input, CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                // CopyTo reads to the end of the gzip stream, so output holds every decompressed
                // byte.
                decompressor.CopyTo(output);
                return output.ToArray();
            }
        }
        ///<summary>
        ///Check Kutip
        ///</summary>
        public static bool CekKutip(Activity act, string value, string field)
        {
            // A single apostrophe anywhere in value fails the check.
            if (value.IndexOf("'", StringComparison.OrdinalIgnoreCase) != -1)
            {
                // The warning names the field. The method returns false at once without waiting
                // for the dialog to close.
                PopUpReplay(field + " Tidak Boleh Mengandung Simbol ' (kutip)", act);
                return false;
            }
            return true;
        }

        public static string ToRupiah(int angka)
        {
            // N0 with the Indonesian culture groups thousands with dots and shows no decimals, so
            // 1500000 becomes "Rp. 1.500.000".
            return string.Format(culture, "Rp. {0:N0}", angka);
        }

        public static void ChangeColorStatusBar(Activity act)
        {
            // Status bar coloring needs API 21 or later; older versions are left untouched.
            // TranslucentStatus must be cleared and DrawsSystemBarBackgrounds set for
            // SetStatusBarColor to take effect.
            if ((int)Build.VERSION.SdkInt >= 21)
            {
                act.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                act.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                // Fixed status bar color parsed from a hex color string.
                act.Window.SetStatusBarColor(Color.ParseColor("#000066"));
            }
        }

        /// <summary>
        /// Reformats a dd-MM-yyyy string; input in any other shape makes ParseExact throw. type
        /// selects the output format, and any value outside 0 to 4 returns an empty string.
        /// </summary>
        public static string DateFormat(string Date, int type)
        {
            var newDate = DateTime.ParseExact(Date, "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
            string result = string.Empty;
            if (type == 0)
            {
                // Keeps the first three letters of the Indonesian day name, then adds the full
                // date with the month name.
                result = newDate.ToString("dddd", culture).Remove(3) + ", " + newDate.ToString("dd MMMM yyyy", culture);
            }
            if (type == 1)
            {
                // Types 1 and 4 produce the same dd-MM-yyyy text. Type 1 formats with the current
                // culture and type 4 with the Indonesian one.
                result = string.Format("{0:dd-MM-yyyy}", newDate).ToString();
            }
            if (type == 2)
            {
                result = string.Format("{0:yyyy-MM-dd}", newDate).ToString();
            }
            if (type == 3)
            {
                // The parsed date has no time and hh is a 12-hour field, so the time part always
                // prints as 12:00.
                result = newDate.ToString("dd MMMM yyyy hh:mm", culture);
            }
            if (type == 4)
            {
                result = newDate.ToString("dd-MM-yyyy", culture);
            }
            return result;
        }

        /// <summary>
        /// Shows a ProgressDialog at once. By default it is indeterminate and cannot be cancelled,
        /// so the caller must close it, for example with CloseProgressDialog.
        /// </summary>
        public static ProgressDialog SetProgressDialog(Context ctx, string Title, string Message, bool indetermidate = true, bool cancleable = false)
        {
            return ProgressDialog.Show(ctx, Title, Message, indetermidate, cancleable);
        }

        #endregion

        /// <summary>
        /// Shows the message dialog with no follow-up action, so its button only dismisses it.
        /// </summary>
        public static void PopUpReplay(string pesan, Activity act)
        {
            Utils.PopUpReplay(pesan, act, null);
        }
        /// <summary>
        /// Message dialog with one button. When action is given, the button finishes the activity
        /// and then runs action; without it, the button only dismisses the dialog.
        /// </summary>
        public static void PopUpReplay(string pesan, Activity act, Action action)
        {
            // All view work happens inside RunOnUiThread, so callers on a background thread can
            // use this method.
            act.RunOnUiThread(() =>
            {
                AlertDialog.Builder builderWarning = new AlertDialog.Builder(act);
                // Inflated with a null parent, so the inflater does not apply layout parameters
                // from the root of popup_replay.
                View customView = act.LayoutInflater.Inflate(Resource.Layout.popup_replay, null);
                AlertDialog builder = new AlertDialog.Builder(act).Create();

                TextView txtReplay = customView.FindViewById<TextView>(Resource.Id.txtReplay);
                Button btnReplay = customView.FindViewById<Button>(Resource.Id.btnReplay);


                builder.SetView(customView);
                // Touching outside does not close it; the button is the way out.
                builder.SetCanceledOnTouchOutside(false);
                txtReplay.Text = pesan;

                #region Event
                btnReplay.Click += (a, b) =>
                {
                    // The activity is asked to finish before action runs, so action runs while the
                    // current screen is closing.
                    if (action != null)
                    {
                        act.Finish();
                        action();
                    }
                    else
                    {
                        builder.Dismiss();
                    }
                };
                #endregion

                // Showing a dialog on a finishing activity can fail with a window or bad-token
                // error, so the dialog is skipped in that case.
                if (!act.IsFinishing)
                    builder.Show();
            });
        }

        /// <summary>
        /// Two-button confirmation dialog. Each button runs its action when one is given, finishing
        /// the activity first when IsFinish is true. With no action, a button only dismisses the
        /// dialog.
        /// </summary>
        public static void PopUpYesNo(string title, string pesan, string txtYa, string txtNo, Activity act, Action actionYa, Action actionNo = null, bool IsFinish = false)
        {
            act.RunOnUiThread(() =>
            {
                AlertDialog.Builder builderWarning = new AlertDialog.Builder(act);
                View customView = act.LayoutInflater.Inflate(Resource.Layout.popup_yesno, null);
                AlertDialog builder = new AlertDialog.Builder(act).Create();

                TextView txtReplay = customView.FindViewById<TextView>(Resource.Id.txtReplay);
                TextView txtJudul = customView.FindViewById<TextView>(Resource.Id.txtJudul);
                Button btnYa = customView.FindViewById<Button>(Resource.Id.btnYa);
                Button btnTidak = customView.FindViewById<Button>(Resource.Id.btnTidak);
                btnYa.Text = txtYa;
                btnTidak.Text = txtNo;
                txtJudul.Text = title;

                builder.SetView(customView);
                builder.SetCanceledOnTouchOutside(false);
                txtReplay.Text = pesan;
                #region Event
                // The yes path runs actionYa before Dismiss, so the action runs while the dialog
                // is still showing.
                btnYa.Click += (a, b) =>
                {
                    if (actionYa != null)
                    {
                        if (IsFinish)
                        {
                            act.Finish();
                        }

                        actionYa();
                        builder.Dismiss();
                    }
                    else
                    {
                        builder.Dismiss();
                    }
                };
                // Without actionNo the no button only dismisses. Otherwise it finishes the
                // activity when IsFinish is set and then runs actionNo.
                btnTidak.Click += (a, b) =>
                {
                    if (actionNo != null)
                    {
                        if (IsFinish)
                        {
                            act.Finish();
                        }
                        actionNo();
                    }
                    else
                    {
                        builder.Dismiss();
                    }
                };
                #endregion
                builder.Show();
            });
        }

        /// <summary>
        /// PIN entry dialog that passes the typed PIN, untrimmed, to action. An empty or blank PIN
        /// shows a warning instead of calling action. Both outcomes hide the keyboard and close
        /// this dialog.
        /// </summary>
        public static void PopUpPIN(string pesan, Activity act, Action<string> action)
        {
            act.RunOnUiThread(() =>
            {
                AlertDialog.Builder builderWarning = new AlertDialog.Builder(act);
                View customView = act.LayoutInflater.Inflate(Resource.Layout.popup_pin, null);
                AlertDialog builder = new AlertDialog.Builder(act).Create();

                TextView txtReplay = customView.FindViewById<TextView>(Resource.Id.txtReplay);
                EditText txtPIN = customView.FindViewById<EditText>(Resource.Id.txtPIN);
                Button btnProses = customView.FindViewById<Button>(Resource.Id.btnProses);

                builder.SetView(customView);
                // Tapping outside closes the dialog without calling action.
                builder.SetCanceledOnTouchOutside(true);
                txtReplay.Text = pesan;
                #region Event
                btnProses.Click += (a, b) =>
                {
                    if (action != null)
                    {
                        if (txtPIN.Text.Trim() == "")
                        {
                            PopUpReplay("Pin Tidak Boleh Kosong", act);
                        }
                        else
                        {
                            action(txtPIN.Text);
                        }
                        // The keyboard is hidden before Dismiss, while txtPIN still has a window
                        // token to hide against.
                        SetHideSoftKeyboard(txtPIN);
                        builder.Dismiss();
                    }
                    else
                    {
                        SetHideSoftKeyboard(txtPIN);
                        builder.Dismiss();
                    }
                };
                #endregion
                builder.Show();
            });
        }
        /// <summary>
        /// The same PIN dialog with a fixed prompt. Nominal is not shown; it is handed back
        /// unchanged as the second callback argument.
        /// </summary>
        public static void PopUpPIN(string Nominal, Activity act, Action<string, string> action)
        {
            act.RunOnUiThread(() =>
            {
                AlertDialog.Builder builderWarning = new AlertDialog.Builder(act);
                View customView = act.LayoutInflater.Inflate(Resource.Layout.popup_pin, null);
                AlertDialog builder = new AlertDialog.Builder(act).Create();

                TextView txtReplay = customView.FindViewById<TextView>(Resource.Id.txtReplay);
                EditText txtPIN = customView.FindViewById<EditText>(Resource.Id.txtPIN);
                Button btnProses = customView.FindViewById<Button>(Resource.Id.btnProses);

                builder.SetView(customView);
                builder.SetCanceledOnTouchOutside(true);
                txtReplay.Text = "Masukan Pin Anda";
                #region Event
                btnProses.Click += (a, b) =>
                {
                    if (action != null)
                    {
                        if (txtPIN.Text.Trim() == "")
                        {
                            PopUpReplay("Pin Tidak Boleh Kosong", act);
                        }
                        else
                        {
                            action(txtPIN.Text, Nominal);
                        }
                        SetHideSoftKeyboard(txtPIN);
                        builder.Dismiss();
                    }
                    else
                    {
                        SetHideSoftKeyboard(txtPIN);
                        builder.Dismiss();
                    }
                };
                #endregion
                builder.Show();
            });
        }

        /// <summary>
        /// Dialog for adult, child and infant passenger counts, read from and written back to the
        /// first item of List.ListDataPenumpangPesawat as strings. Adults stay between 1 and 6.
        /// Children and infants stay between 0 and 6 and never above the adult count.
        /// </summary>
        public static void PopUpPenumpangPst(string pesan, Activity act, string JmlPenumpang, Action<string> action)
        {
            act.RunOnUiThread(() =>
            {
                AlertDialog.Builder builderWarning = new AlertDialog.Builder(act);
                View customView = act.LayoutInflater.Inflate(Resource.Layout.popup_penumpang_pst, null);
                AlertDialog builder = new AlertDialog.Builder(act).Create();

                TextView txtJmlDewasa = customView.FindViewById<TextView>(Resource.Id.txtJmlDewasa);
                TextView txtJmlAnak = customView.FindViewById<TextView>(Resource.Id.txtJmlAnak);
                TextView txtJmlBayi = customView.FindViewById<TextView>(Resource.Id.txtJmlBayi);
                ImageButton btnDewasaTambah = customView.FindViewById<ImageButton>(Resource.Id.btnDewasaTambah);
                ImageButton btnAnakTambah = customView.FindViewById<ImageButton>(Resource.Id.btnAnakTambah);
                ImageButton btnBayiTambah = customView.FindViewById<ImageButton>(Resource.Id.btnBayiTambah);
                ImageButton btnDewasaKurang = customView.FindViewById<ImageButton>(Resource.Id.btnDewasaKurang);
                ImageButton btnAnakKurang = customView.FindViewById<ImageButton>(Resource.Id.btnAnakKurang);
                ImageButton btnBayiKurang = customView.FindViewById<ImageButton>(Resource.Id.btnBayiKurang);
                Button btnProses = customView.FindViewById<Button>(Resource.Id.btnProses);

                builder.SetView(customView);
                builder.SetCanceledOnTouchOutside(true);


                // Items[0] must exist before this dialog opens, and its count strings must parse
                // as integers for the buttons to work.
                txtJmlDewasa.Text = List.ListDataPenumpangPesawat.Items[0].JmlDewasa;
                txtJmlAnak.Text = List.ListDataPenumpangPesawat.Items[0].JmlAnak;
                txtJmlBayi.Text = List.ListDataPenumpangPesawat.Items[0].JmlBayi;

                btnDewasaTambah.Click += (a, b) =>
                {
                    // Upper limit of 6 adults.
                    if (Convert.ToInt32(txtJmlDewasa.Text) == 6)
                    {
                        return;
                    }

                    txtJmlDewasa.Text = (Convert.ToInt32(txtJmlDewasa.Text) + 1).ToString();
                };

                btnAnakTambah.Click += (a, b) =>
                {

                    if (Convert.ToInt32(txtJmlAnak.Text) == 6)
                    {
                        return;
                    }
                    // A child can be added only while there are fewer children than adults. With 2
                    // adults and 2 children, this click is ignored.
                    if (Convert.ToInt32(txtJmlAnak.Text) >= Convert.ToInt32(txtJmlDewasa.Text))
                    {
                        return;
                    }


                    txtJmlAnak.Text = (Convert.ToInt32(txtJmlAnak.Text) + 1).ToString();
                };
                btnBayiTambah.Click += (a, b) =>
                {
                    if (Convert.ToInt32(txtJmlBayi.Text) == 6)
                    {
                        return;
                    }
                    if (Convert.ToInt32(txtJmlBayi.Text) >= Convert.ToInt32(txtJmlDewasa.Text))
                    {
                        return;
                    }
                    txtJmlBayi.Text = (Convert.ToInt32(txtJmlBayi.Text) + 1).ToString();
                };
                btnDewasaKurang.Click += (a, b) =>
                {
                    // At least one adult always remains.
                    if (Convert.ToInt32(txtJmlDewasa.Text) == 1)
                    {
                        return;
                    }
                    txtJmlDewasa.Text = (Convert.ToInt32(txtJmlDewasa.Text) - 1).ToString();

                    // After adults go down, any child or infant count above the new adult count is
                    // cut to it. With 3 adults, 3 children and 2 infants, one decrease gives 2 of
                    // each.
                    if (Convert.ToInt32(txtJmlBayi.Text) > Convert.ToInt32(txtJmlDewasa.Text))
                    {
                        txtJmlBayi.Text = txtJmlDewasa.Text;
                    }
                    if (Convert.ToInt32(txtJmlAnak.Text) > Convert.ToInt32(txtJmlDewasa.Text))
                    {
                        txtJmlAnak.Text = txtJmlDewasa.Text;
                    }
                };
                btnAnakKurang.Click += (a, b) =>
                {
                    // Children and infants may go down to zero.
                    if (Convert.ToInt32(txtJmlAnak.Text) == 0)
                    {
                        return;
                    }
                    txtJmlAnak.Text = (Convert.ToInt32(txtJmlAnak.Text) - 1).ToString();
                };
                btnBayiKurang.Click += (a, b) =>
                {
                    if (Convert.ToInt32(txtJmlBayi.Text) == 0)
                    {
                        return;
                    }
                    txtJmlBayi.Text = (Convert.ToInt32(txtJmlBayi.Text) - 1).ToString();
                };

                btnProses.Click += (a, b) =>
                {
                    // Rechecks the adult rule before saving, even though the plus and minus
                    // handlers already keep it.
                    if (Convert.ToInt32(txtJmlAnak.Text) > Convert.ToInt32(txtJmlDewasa.Text) || Convert.ToInt32(txtJmlBayi.Text) > Convert.ToInt32(txtJmlDewasa.Text))
                    {
                        PopUpReplay("Penumpang anak atau bayi tidak boleh lebih besar dari penumpang dewasa", act);
                    }
                    else
                    {
                        // Counts reach the shared item only on confirm, so dismissing the dialog
                        // any other way keeps the earlier counts.
                        List.ListDataPenumpangPesawat.Items[0].JmlDewasa = txtJmlDewasa.Text;
                        List.ListDataPenumpangPesawat.Items[0].JmlAnak = txtJmlAnak.Text;
                        List.ListDataPenumpangPesawat.Items[0].JmlBayi = txtJmlBayi.Text;
                        string Robot = string.Empty;
                        // Builds the summary text for the caller and leaves out zero counts. 2
                        // adults, 0 children and 1 infant gives "2 Dewasa, 1 Bayi".
                        Robot = List.ListDataPenumpangPesawat.Items[0].JmlDewasa + " Dewasa";

                        if (txtJmlAnak.Text != "0")
                        {
                            Robot = Robot + ", " + List.ListDataPenumpangPesawat.Items[0].JmlAnak + " Anak";
                        }
                        if (txtJmlBayi.Text != "0")
                        {
                            Robot = Robot + ", " + List.ListDataPenumpangPesawat.Items[0].JmlBayi + " Bayi";
                        }
                        action(Robot);
                        builder.Dismiss();
                    }
                };
                builder.Show();
            });
        }

        /// <summary>
        /// Selection dialog whose list depends on Jenis: country names from
        /// List.ListDataNationality for the two passport kinds, or six baggage options. The
        /// callback receives Jenis, the chosen text and its position.
        /// </summary>
        public static void PopUpNational(Activity act, int Position, string Jenis, Action<string, string, int> action)
        {
            act.RunOnUiThread(() =>
            {
                AlertDialog.Builder builderWarning = new AlertDialog.Builder(act);
                View customView = act.LayoutInflater.Inflate(Resource.Layout.popup_national, null);
                AlertDialog builder = new AlertDialog.Builder(act).Create();

                TextView txtJudul = customView.FindViewById<TextView>(Resource.Id.txtJudul);
                Spinner SpinNegara = customView.FindViewById<Spinner>(Resource.Id.SpinNegara);
                Button btnOke = customView.FindViewById<Button>(Resource.Id.btnOke);

                if (Jenis == "passportnationality")
                {
                    List<string> lNationality = new List<string>();
                    for (int a = 0; a < List.ListDataNationality.Items.Count; a++)
                    {
                        lNationality.Add(List.ListDataNationality.Items[a].Nama);
                    }
                    txtJudul.Text = "Passport Nationality";

                    ArrayAdapter<string> adapterNationality = new ArrayAdapter<string>(act, Android.Resource.Layout.SimpleSpinnerItem, lNationality);
                    adapterNationality.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                    SpinNegara.Adapter = adapterNationality;
                    // Preselects position 102 of the nationality list. Which name sits there
                    // depends on the order of List.ListDataNationality.
                    SpinNegara.SetSelection(102);
                }
                else if (Jenis == "passportissuing")
                {
                    List<string> lNationality = new List<string>();
                    for (int a = 0; a < List.ListDataNationality.Items.Count; a++)
                    {
                        lNationality.Add(List.ListDataNationality.Items[a].Nama);
                    }
                    ArrayAdapter<string> adapterNationality = new ArrayAdapter<string>(act, Android.Resource.Layout.SimpleSpinnerItem, lNationality);
                    adapterNationality.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                    SpinNegara.Adapter = adapterNationality;
                    txtJudul.Text = "Passport Issuing";
                    SpinNegara.SetSelection(102);
                }
                else if (Jenis == "dcheckinbaggage" || Jenis == "rcheckinbaggage")
                {
                    // Labels and ids are parallel lists, so spinner position n matches id[n].
                    List<string> items = new List<string>
                    {
                        "Bagasi 0 KG",
                        "Bagasi 15 KG",
                        "Bagasi 20 KG",
                        "Bagasi 25 KG" ,
                        "Bagasi 30 KG",
                        "Bagasi 40 KG"
                    };
                    List<string> id = new List<string>
                    {
                        "0",
                        "15",
                        "20",
                        "25",
                        "30",
                        "40"
                    };

                    // List.ListDataBagasi is rebuilt on every open so its positions line up with
                    // the spinner. The caller can then map SelectedItemPosition back to a baggage
                    // id such as "20".
                    List.ListDataBagasi.Items.Clear();
                    for (int a = 0; a < items.Count; a++)
                    {
                        List.ListDataBagasi.Items.Add(new List.Bagasi { id = id[a], Nama = items[a] });
                    }
                    txtJudul.Text = "Bagasi";
                    ArrayAdapter<string> adapterNationality = new ArrayAdapter<string>(act, Android.Resource.Layout.SimpleSpinnerItem, items);
                    adapterNationality.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                    SpinNegara.Adapter = adapterNationality;
                    SpinNegara.SetSelection(0);
                }

                builder.SetView(customView);
                builder.SetCanceledOnTouchOutside(true);
                #region Event
                btnOke.Click += (a, b) =>
                {
                    // Position is passed with the text so callers can index
                    // List.ListDataNationality or List.ListDataBagasi directly.
                    action(Jenis, SpinNegara.SelectedItem.ToString(), SpinNegara.SelectedItemPosition);
                    builder.Dismiss();
                };
                #endregion
                builder.Show();
            });
        }

        /// <summary>
        /// Date dialog built from year, month and day spinners, used for passenger birth dates and
        /// passport dates. Jenis sets the year range and which rule the confirm button checks. When
        /// the rules pass, it returns the date as yyyy-MM-dd together with Jenis.
        /// </summary>
        public static void PopUpTglLahirPst(Activity act, string Jenis, string tglLahir, Action<string, string> action, int Position)
        {
            act.RunOnUiThread(() =>
            {
                AlertDialog.Builder builderWarning = new AlertDialog.Builder(act);
                View customView = act.LayoutInflater.Inflate(Resource.Layout.popup_tgllahir_pst, null);
                AlertDialog builder = new AlertDialog.Builder(act).Create();

                Spinner SpinTahun = customView.FindViewById<Spinner>(Resource.Id.SpinTahun);
                Spinner SpinBulan = customView.FindViewById<Spinner>(Resource.Id.SpinBulan);
                Spinner SpinTanggal = customView.FindViewById<Spinner>(Resource.Id.SpinTanggal);
                TextView txtJudul = customView.FindViewById<TextView>(Resource.Id.txtJudul);
                TextView txtJudulBln = customView.FindViewById<TextView>(Resource.Id.txtJudulBln);
                TextView txtJudulHari = customView.FindViewById<TextView>(Resource.Id.txtJudulHari);
                Button btnOke = customView.FindViewById<Button>(Resource.Id.btnOke);

                List<string> Tahun = new List<string>();
                List<string> Bulan = new List<string>();
                List<string> Tanggal = new List<string>();
                // Year ranges: Dewasa, IssuedDate and ExpiredDate start at 1945, and ExpiredDate
                // runs 7 years past the current year. Anak covers the last 19 years plus this one,
                // and Bayi the last 3 plus this one. A Jenis that matches none of these leaves the
                // year list empty.
                if (string.Equals(Jenis, "Dewasa", StringComparison.OrdinalIgnoreCase))
                {
                    txtJudul.Text = "Tahun Lahir";
                    txtJudulBln.Text = "Bulan Lahir";
                    txtJudulHari.Text = "Tanggal Lahir";
                    for (int a = 1945; a <= System.DateTime.Now.Year; a++)
                    {
                        Tahun.Add(a.ToString());
                    }
                }
                else if (string.Equals(Jenis, "Anak", StringComparison.OrdinalIgnoreCase))
                {
                    txtJudul.Text = "Tahun Lahir";
                    txtJudulBln.Text = "Bulan Lahir";
                    txtJudulHari.Text = "Tanggal Lahir";
                    for (int a = (System.DateTime.Now.Year - 19); a <= System.DateTime.Now.Year; a++)
                    {
                        Tahun.Add(a.ToString());
                    }
                }
                else if (string.Equals(Jenis, "Bayi", StringComparison.OrdinalIgnoreCase))
                {
                    txtJudul.Text = "Tahun Lahir";
                    txtJudulBln.Text = "Bulan Lahir";
                    txtJudulHari.Text = "Tanggal Lahir";
                    for (int a = (System.DateTime.Now.Year - 3); a <= System.DateTime.Now.Year; a++)
                    {
                        Tahun.Add(a.ToString());
                    }
                }
                else if (string.Equals(Jenis, "IssuedDate", StringComparison.OrdinalIgnoreCase))
                {
                    for (int a = 1945; a <= System.DateTime.Now.Year; a++)
                    {
                        Tahun.Add(a.ToString());
                    }
                }
                else if (string.Equals(Jenis, "ExpiredDate", StringComparison.OrdinalIgnoreCase))
                {
                    for (int a = 1945; a <= (System.DateTime.Now.Year + 7); a++)
                    {
                        Tahun.Add(a.ToString());
                    }
                }

                // Months and days are zero-padded to two digits so they match the parts of a
                // yyyy-MM-dd string.
                for (int i = 1; i <= 12; i++)
                {
                    if (i.ToString().Length == 1)
                    {
                        Bulan.Add("0" + i.ToString());
                    }
                    else
                    {
                        Bulan.Add(i.ToString());
                    }
                }

                // Starts with 31 days; the month listener below trims the list to the real month
                // length.
                for (int i = 1; i <= 31; i++)
                {
                    if (i.ToString().Length == 1)
                    {
                        Tanggal.Add("0" + i.ToString());
                    }
                    else
                    {
                        Tanggal.Add(i.ToString());
                    }
                }
                // tglLahir is expected as yyyy-MM-dd, and its parts are matched as text against
                // the padded lists. A value whose month part is 03 and day part is 07 selects
                // month 03 and day 07.
                string[] getData = tglLahir.Split('-');

                ArrayAdapter<string> adaptertahun = new ArrayAdapter<string>(act, Android.Resource.Layout.SimpleSpinnerItem, Tahun);
                adaptertahun.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                SpinTahun.Adapter = adaptertahun;
                // The placeholder text means no date has been chosen yet, so the spinners keep
                // their first entries. A year outside the range for Jenis also leaves the first
                // year selected.
                if (!tglLahir.Equals("<Pilih Tanggal Lahir>"))
                {
                    for (int a = 0; a < Tahun.Count; a++)
                    {
                        if (getData[0] == Tahun[a])
                        {
                            SpinTahun.SetSelection(a);
                            break;
                        }
                    }
                }
                ArrayAdapter<string> adapterbulan = new ArrayAdapter<string>(act, Android.Resource.Layout.SimpleSpinnerItem, Bulan);
                adapterbulan.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                SpinBulan.Adapter = adapterbulan;
                if (!tglLahir.Equals("<Pilih Tanggal Lahir>"))
                {
                    for (int a = 0; a < Bulan.Count; a++)
                    {
                        if (getData[1] == Bulan[a])
                        {
                            SpinBulan.SetSelection(a);
                            break;
                        }
                    }
                }
                ArrayAdapter<string> adaptertanggal = new ArrayAdapter<string>(act, Android.Resource.Layout.SimpleSpinnerItem, Tanggal);
                adaptertanggal.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                SpinTanggal.Adapter = adaptertanggal;
                if (!tglLahir.Equals("<Pilih Tanggal Lahir>"))
                {
                    for (int a = 0; a < Tanggal.Count; a++)
                    {
                        if (getData[2] == Tanggal[a])
                        {
                            SpinTanggal.SetSelection(a);
                            break;
                        }
                    }
                }

                builder.SetView(customView);
                builder.SetCanceledOnTouchOutside(true);
                #region Event
                btnOke.Click += (a, b) =>
                {
                    bool IsFaid = false;
                    // Decides whether the stricter carrier rules apply. For TipePerjalanan "0"
                    // only the first flight's NamaPesawat is checked; otherwise any flight in
                    // List.ListDataJadwalPenerbanganFIX with the matching carrier name turns the
                    // stricter rules on.
                    if (List.ListDataCorePesawat.Items[0].TipePerjalanan == "0")
                    {
                        if (List.ListDataJadwalPenerbanganFIX.Items[0].NamaPesawat.Equals("Scoot", StringComparison.OrdinalIgnoreCase))
                        {
                            IsFaid = true;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < List.ListDataJadwalPenerbanganFIX.Items.Count; i++)
                        {
                            if (List.ListDataJadwalPenerbanganFIX.Items[i].NamaPesawat.Equals("Scoot", StringComparison.OrdinalIgnoreCase))
                            {
                                IsFaid = true;
                            }
                        }
                    }

                    if (string.Equals(Jenis, "Dewasa", StringComparison.OrdinalIgnoreCase))
                    {
                        // The third |-separated field of the first flight's DetailPenerbangan is
                        // taken as the departure date. Formatting it to yyyy-MM-dd and parsing
                        // again drops the time of day.
                        var Tgldatang = List.ListDataJadwalPenerbanganFIX.Items[0].DetailPenerbangan.Split('|');
                        DateTime startDate = DateTime.Parse(SpinTahun.SelectedItem.ToString() + "-" + SpinBulan.SelectedItem.ToString() + "-" + SpinTanggal.SelectedItem.ToString());
                        DateTime endDate = DateTime.Parse(DateTime.Parse(Tgldatang[2]).ToString("yyyy-MM-dd"));
                        // Ages are whole years on the departure date, as computed by AgeInYears.
                        int count = AgeInYears(startDate, endDate);
                        if (IsFaid)
                        {
                            // Under the stricter rules an adult must be 18. Ages below 18 fail,
                            // and an age of 18 fails only when the 18th birthday falls on or after
                            // the departure date, since the difference is then zero or more days.
                            // Otherwise the adult minimum is 12.
                            if (count < 19)
                            {
                                if (count == 18)
                                {
                                    TimeSpan difference = startDate.AddYears(18) - endDate;
                                    if (difference.Days >= 0)
                                    {
                                        PopUpReplay("Usia penumpang dewasa kurang dari 18 tahun pada hari penerbangan", act);
                                        return;
                                    }
                                }
                                else
                                {
                                    PopUpReplay("Usia penumpang dewasa kurang dari 18 tahun pada hari penerbangan", act);
                                    return;
                                }
                            }
                        }
                        else
                        {
                            if (count < 12)
                            {
                                PopUpReplay("Usia penumpang dewasa <12 tahun pada hari penerbangan", act);
                                return;
                            }
                        }
                    }
                    if (string.Equals(Jenis, "Anak", StringComparison.OrdinalIgnoreCase))
                    {
                        var Tgldatang = List.ListDataJadwalPenerbanganFIX.Items[0].DetailPenerbangan.Split('|');
                        DateTime startDate = DateTime.Parse(SpinTahun.SelectedItem.ToString() + "-" + SpinBulan.SelectedItem.ToString() + "-" + SpinTanggal.SelectedItem.ToString());
                        DateTime endDate = DateTime.Parse(DateTime.Parse(Tgldatang[2]).ToString("yyyy-MM-dd"));
                        int count = AgeInYears(startDate, endDate);
                        if (IsFaid)
                        {
                            // Under the stricter rules a child must be 2 to 17; an age of 18
                            // passes only when the 18th birthday is exactly the departure day.
                            // Otherwise a child must be 2 to 11. The | operator evaluates both
                            // comparisons and gives the same result as ||.
                            if (count < 2 | count >= 18)
                            {
                                if (count == 18)
                                {
                                    TimeSpan difference = startDate.AddYears(18) - endDate;
                                    if (difference.Days != 0)
                                    {
                                        PopUpReplay("Usia penumpang anak <2 tahun atau > 18 tahun pada hari penerbangan", act);
                                        return;
                                    }
                                }
                                else
                                {
                                    PopUpReplay("Usia penumpang anak <2 tahun atau > 18 tahun pada hari penerbangan", act);
                                    return;
                                }
                            }
                        }
                        else
                        {
                            if (count < 2 | count > 11)
                            {
                                PopUpReplay("Usia penumpang anak <2 tahun atau =>12 tahun pada hari penerbangan", act);
                                return;
                            }
                        }
                    }
                    // Infant checks work from the birth date and the departure date. The stricter
                    // rules use a one-month minimum; the others use a 10-day minimum.
                    if (string.Equals(Jenis, "Bayi", StringComparison.OrdinalIgnoreCase))
                    {
                        var Tgldatang = List.ListDataJadwalPenerbanganFIX.Items[0].DetailPenerbangan.Split('|');
                        string endDate = SpinTahun.SelectedItem.ToString() + "-" + SpinBulan.SelectedItem.ToString() + "-" + SpinTanggal.SelectedItem.ToString();
                        DateTime date2 = DateTime.Parse(DateTime.Parse(Tgldatang[2]).ToString("yyyy-MM-dd")); // Daparture
                        DateTime date1 = DateTime.Parse(endDate); // Birth Date
                        // datebefore is midnight one calendar month before departure, so
                        // before.Subtract(datebefore) is the length of that month span in days,
                        // from 28 to 31.
                        DateTime start = date2.AddMonths(-1);
                        DateTime after = new DateTime(date1.Ticks); // added ticks
                        DateTime before = new DateTime(date2.Ticks);
                        DateTime datebefore = new DateTime(new DateTime(start.Year, start.Month, start.Day, 0, 0, 0).Ticks);

                        if (IsFaid)
                        {
                            var count = AgeInYears(date1, date2);
                            TimeSpan difference = before - after;
                            // total keeps the infant's age in days only when it reaches that month
                            // span; otherwise it is 0. For a 30-day span, an infant 24 days old
                            // gives total 0 and fails the one-month minimum, while one 40 days old
                            // passes.
                            double total = difference.TotalDays >= before.Subtract(datebefore).TotalDays ? difference.TotalDays : 0;
                            if (count <= 0)
                            {
                                if (Convert.ToInt32(total) < Convert.ToInt32(before.Subtract(datebefore).TotalDays))
                                {
                                    PopUpReplay("Minimum Usia penumpang bayi 1 bulan pada hari penerbangan", act);
                                    return;
                                }
                            }
                            else if (count > 1)
                            {
                                // An AgeInYears result of 2 or more fails; 1 is still accepted for
                                // an infant.
                                PopUpReplay("Maksimal Usia penumpang bayi tidak lebih dari 2 tahun", act);
                                return;
                            }
                        }
                        else
                        {
                            // Today at midnight, used to reject birth dates later than today.
                            DateTime dtNow = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month,
                            System.DateTime.Now.Day, 0, 0, 0);
                            var count = AgeInYears(date1, date2);
                            if (count <= 0)
                            {
                                TimeSpan d = dtNow.Subtract(after);
                                if (d.TotalDays < 0)
                                {
                                    PopUpReplay("Bayi belum lahir", act);
                                    return;
                                }
                                else
                                {
                                    // Without the stricter rules, an infant must be at least 10
                                    // whole days old on the departure date. difference.Days drops
                                    // any partial day.
                                    TimeSpan difference = before - after;
                                    if (difference.Days < 10)
                                    {
                                        PopUpReplay("Minimum Usia penumpang bayi 10 hari pada hari penerbangan", act);
                                        return;
                                    }
                                }
                            }
                            else if (count > 1)
                            {
                                PopUpReplay("Maksimal Usia penumpang bayi tidak lebih dari 2 tahun", act);
                                return;
                            }
                        }
                    }

                    if (string.Equals(Jenis, "IssuedDate", StringComparison.OrdinalIgnoreCase))
                    {
                        var Tgldatang = List.ListDataJadwalPenerbanganFIX.Items[0].DetailPenerbangan.Split('|');
                        TimeSpan diff;
                        // The selected date at midnight minus the current time. Today gives a
                        // negative fraction of a day whose Days is 0, so today is rejected along
                        // with future dates; only yesterday or earlier passes.
                        diff = DateTime.Parse(SpinTahun.SelectedItem.ToString() + "-" + SpinBulan.SelectedItem.ToString() + "-" + SpinTanggal.SelectedItem.ToString()) - DateTime.Now;
                        if (diff.Days >= 0)
                        {
                            PopUpReplay("Passport issued date harus kurang dari hari ini", act);
                            return;
                        }
                    }
                    if (string.Equals(Jenis, "ExpiredDate", StringComparison.OrdinalIgnoreCase))
                    {
                        var Tgldatang = List.ListDataJadwalPenerbanganFIX.Items[0].DetailPenerbangan.Split('|');
                        // Reads the issued date already stored for the passenger at Position. It
                        // must parse as a date, or DateTime.Parse throws.
                        string PassportIssued = List.ListDataDetailPenumpangPesawat.Items[Position].PasportIssuedDate;

                        DateTime dtExpiredDate = DateTime.Parse(SpinTahun.SelectedItem.ToString() + "-" +
                            SpinBulan.SelectedItem.ToString() + "-" + SpinTanggal.SelectedItem.ToString());
                        // Departure plus 6 calendar months, cut to midnight below, is the earliest
                        // accepted expiry.
                        DateTime dtDeparture = DateTime.Parse(Tgldatang[2]).
                            AddMonths(6);
                        DateTime dtIssuedDate = DateTime.Parse(PassportIssued);

                        // Only the years are compared here, so an expiry earlier in the same year
                        // as the issue date still passes this step.
                        int difExpIssued = dtExpiredDate.Year - dtIssuedDate.Year;
                        DateTime dteExpiredDate = new DateTime(dtExpiredDate.Ticks);
                        DateTime dteDepMonth = new DateTime(dtDeparture.Year, dtDeparture.Month, dtDeparture.Day, 0, 0, 0);
                        DateTime dtenewDepmonth = new DateTime(dteDepMonth.Ticks);
                        TimeSpan difExpDate = dteExpiredDate - dtenewDepmonth;
                        // Negative when the expiry falls before the six-month mark. For departure
                        // on the 10th of a month, expiry on the 9th of the month six months later
                        // fails and expiry on the 10th passes.
                        double getDay = difExpDate.TotalDays;
                        if (difExpIssued < 0)
                        {
                            PopUpReplay("Tahun expired tidak lebih kecil dari tahun issued", act);
                            return;
                        }
                        else
                        {
                            // Checked only once the year test has passed.
                            if (getDay < 0)
                            {
                                PopUpReplay("Minimum Pasport Expired Date 6 Bulan dari tanggal keberangkatan", act);
                                return;
                            }
                        }
                    }
                    // Reaching this line means every rule for Jenis passed. The date is returned
                    // as yyyy-MM-dd with Jenis, so the caller knows which field to fill.
                    action(SpinTahun.SelectedItem.ToString() + "-" + SpinBulan.SelectedItem.ToString() + "-" + SpinTanggal.SelectedItem.ToString(), Jenis);

                    builder.Dismiss();
                };
                // Picking a month rebuilds the day list to that month's real length, for example
                // 29 days for month 2 in a leap year. The day choice is kept, or moved to the last
                // day when the month is shorter.
                SpinBulan.ItemSelected += (object sender, AdapterView.ItemSelectedEventArgs e) => {
                    var hari = SpinTanggal.SelectedItemPosition;
                    // DaysInMonth uses the year currently selected, which decides between 28 and
                    // 29 days for month 02.
                    var tahun = Convert.ToInt32(SpinTahun.SelectedItem.ToString());
                    var bulan = Convert.ToInt32(Bulan[e.Position]);
                    var days = DateTime.DaysInMonth(tahun, bulan);
                    // The same list object is refilled and a new adapter is attached, so the
                    // spinner shows the new length.
                    Tanggal.Clear();
                    for (int i = 1; i <= days; i++)
                    {
                        if (i.ToString().Length == 1)
                        {
                            Tanggal.Add("0" + i.ToString());
                        }
                        else
                        {
                            Tanggal.Add(i.ToString());
                        }
                    }
                    ArrayAdapter<string> adaptertanggal = new ArrayAdapter<string>(act, Android.Resource.Layout.SimpleSpinnerItem, Tanggal);
                    adaptertanggal.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                    SpinTanggal.Adapter = adaptertanggal;
                    // hari is the old zero-based position. For day 31 (position 30), moving to a
                    // 30-day month gives Math.Min(30, 29) = 29, which is the 30th.
                    SpinTanggal.SetSelection(Math.Min(hari, days - 1));
                };
                #endregion

                builder.Show();
            });
        }

        /// <summary>
        /// Shows kode as a square QR code sized to half the real screen width.
        /// </summary>
        public static void PopUpQR(Activity act, string kode)
        {
            act.RunOnUiThread(() =>
            {
                AlertDialog.Builder builderWarning = new AlertDialog.Builder(act);
                View customView = act.LayoutInflater.Inflate(Resource.Layout.popup_qrcode, null);
                AlertDialog builder = new AlertDialog.Builder(act).Create();

                ImageView imgQrCode = customView.FindViewById<ImageView>(Resource.Id.imgQrCode);
                builder.SetView(customView);
                builder.SetCanceledOnTouchOutside(true);

                #region Get Display Size

                var displayMetrics = new DisplayMetrics();
                // GetRealMetrics includes system bars, so the width is the full physical display
                // width.
                act.WindowManager.DefaultDisplay.GetRealMetrics(displayMetrics);

                int width = displayMetrics.WidthPixels / 2;

                #endregion

                #region Render QRCode
                // ZXing encodes kode into a BitMatrix of the requested size, and BitmapRenderer
                // turns it into a black-on-white Bitmap.
                var write = new BarcodeWriter<Bitmap>
                {
                    Format = BarcodeFormat.QR_CODE,
                    Options = new EncodingOptions
                    {
                        Width = width,
                        Height = width
                    },
                    Renderer = new BitmapRenderer()
                };
                // Write encodes and renders in one call and returns the Bitmap from
                // BitmapRenderer.
                var bitmap = write.Write(kode);
                #endregion
                #region Set Image
                imgQrCode.SetImageBitmap(bitmap);
                #endregion

                builder.Show();
            });
        }

        /// <summary>
        /// Amount dialog that hands the typed text to action once it is non-blank, not exactly "0",
        /// and parses as an int. Each failure shows a message and leaves this dialog open.
        /// </summary>
        public static void PopUpSedekah(Activity act, Action<string> action)
        {
            act.RunOnUiThread(() =>
            {
                AlertDialog.Builder builderWarning = new AlertDialog.Builder(act);
                View customView = act.LayoutInflater.Inflate(Resource.Layout.popup_sedekah, null);
                AlertDialog builder = new AlertDialog.Builder(act).Create();

                EditText txtNominal = customView.FindViewById<EditText>(Resource.Id.txtNominal);
                Button btnCekAkun = customView.FindViewById<Button>(Resource.Id.btnCekAkun);

                builder.SetView(customView);
                builder.SetCanceledOnTouchOutside(true);
                #region Event
                btnCekAkun.Click += (a, b) =>
                {
                    if (action != null)
                    {
                        // IsNullOrWhiteSpace already covers the empty case; | evaluates both
                        // checks.
                        if (string.IsNullOrEmpty(txtNominal.Text) | string.IsNullOrWhiteSpace(txtNominal.Text))
                        {
                            PopUpReplay("Nominal tidak boleh kosong", act);
                            return;
                        }
                        // Compares against the exact text "0".
                        if (txtNominal.Text == "0")
                        {
                            PopUpReplay("Tidak dapat bersedekah 0 Rupiah", act);
                            return;
                        }
                        int nominal;
                        if (!int.TryParse(txtNominal.Text, out nominal))
                        {
                            PopUpReplay("Nominal tidak valid", act);
                            return;
                        }
                        // The raw text is passed on, not the parsed value.
                        action(txtNominal.Text);
                        SetHideSoftKeyboard(txtNominal);
                        builder.Dismiss();
                    }
                    else
                    {
                        SetHideSoftKeyboard(txtNominal);
                        builder.Dismiss();
                    }
                };
                #endregion
                builder.Show();
            });
        }

        /// <summary>
        /// Approximate age in whole years that treats every month as 31 days and every year as 372,
        /// then truncates. For a birthday on the 20th of month 5 and a date on the 19th of month 5
        /// eighteen years later: (18*372 + 0*31 - 1) / 372 = 6695 / 372 = 17. A birth date a few
        /// days after today gives a small negative numerator that truncates to 0.
        /// </summary>
        public static int AgeInYears(DateTime birthday, DateTime today)
        {
            return ((today.Year - birthday.Year) * 372 + (today.Month - birthday.Month) * 31 + (today.Day - birthday.Day)) / 372;
        }

        /// <summary>
        /// Markup dialog that accepts whole numbers up to 100 and passes the text to action.
        /// </summary>
        public static void PopUpMarkup(Activity act, Action<string> action)
        {
            act.RunOnUiThread(() =>
            {
                AlertDialog.Builder builderWarning = new AlertDialog.Builder(act);
                View customView = act.LayoutInflater.Inflate(Resource.Layout.popup_markup, null);
                AlertDialog builder = new AlertDialog.Builder(act).Create();

                EditText txtNominal = customView.FindViewById<EditText>(Resource.Id.txtNominal);
                Button btnCekAkun = customView.FindViewById<Button>(Resource.Id.btnCekAkun);

                builder.SetView(customView);
                builder.SetCanceledOnTouchOutside(true);
                #region Event
                btnCekAkun.Click += (a, b) =>
                {
                    if (action != null)
                    {
                        if (string.IsNullOrEmpty(txtNominal.Text) || string.IsNullOrWhiteSpace(txtNominal.Text))
                        {
                            PopUpReplay("Nominal Tidak Boleh Kosong", act);
                            return;
                        }

                        // The markup must be a whole number of at most 100.
                        int markup;
                        if (!int.TryParse(txtNominal.Text, out markup))
                        {
                            PopUpReplay("Nominal tidak valid", act);
                            return;
                        }
                        if (markup > 100)
                        {
                            PopUpReplay("Nominal Tidak Boleh Lebih Dari 100", act);
                            return;
                        }

                        action(txtNominal.Text);
                        SetHideSoftKeyboard(txtNominal);
                        builder.Dismiss();
                    }
                    else
                    {
                        SetHideSoftKeyboard(txtNominal);
                        builder.Dismiss();
                    }
                };
                #endregion
                builder.Show();
            });
        }

        /// <summary>
        /// PIN dialog with yes and no buttons. Yes behaves like PopUpPIN; no only closes.
        /// </summary>
        public static void PopUpPrepaid(string pesan, Activity act, Action<string> action)
        {
            act.RunOnUiThread(() =>
            {
                AlertDialog.Builder builderWarning = new AlertDialog.Builder(act);
                View customView = act.LayoutInflater.Inflate(Resource.Layout.popup_pin_prepaid, null);
                AlertDialog builder = new AlertDialog.Builder(act).Create();

                TextView txtReplay = customView.FindViewById<TextView>(Resource.Id.txtReplay);
                EditText txtPIN = customView.FindViewById<EditText>(Resource.Id.txtPIN);
                Button btnNo = customView.FindViewById<Button>(Resource.Id.btnNo);
                Button btnYes = customView.FindViewById<Button>(Resource.Id.btnYes);

                builder.SetView(customView);
                builder.SetCanceledOnTouchOutside(true);
                txtReplay.Text = pesan;
                #region Event
                btnYes.Click += (a, b) =>
                {
                    if (action != null)
                    {
                        if (txtPIN.Text.Trim() == "")
                        {
                            PopUpReplay("Pin Tidak Boleh Kosong", act);
                        }
                        else
                        {
                            action(txtPIN.Text);
                        }
                        SetHideSoftKeyboard(txtPIN);
                        builder.Dismiss();
                    }
                    else
                    {
                        SetHideSoftKeyboard(txtPIN);
                        builder.Dismiss();
                    }
                };

                btnNo.Click += (a, b) =>
                {
                    if (action != null)
                    {
                        // With an action, no closes the dialog without hiding the keyboard;
                        // without one, it hides the keyboard first.
                        builder.Dismiss();
                    }
                    else
                    {
                        SetHideSoftKeyboard(txtPIN);
                        builder.Dismiss();
                    }
                };
                #endregion
                builder.Show();
            });
        }

        /// <summary>
        /// Number picker drawn as a grid of round buttons, for guests (type 0), rooms (type 1) or
        /// nights (type 2). For rooms and nights, supplier picks which static hotel list holds the
        /// current value: 0 the ListDataGetListHotel item, 1 the other hotel search list. Buttons
        /// up to the chosen number are highlighted, and Oke writes the number back and calls action
        /// with it and the type.
        /// </summary>
        public static void PopUpHotelDialog(string pesan, Activity act, int kolom, int baris, int type, Action<string, int> action, int supplier = 0)
        {
            // Every button in creation order. Ids run 1, 2, 3 and so on with no gaps, so button id
            // n sits at index n - 1.
            List<Button> Listbtn = new List<Button>();
            // The current choice as text. The click handlers capture and update it, and Oke reads
            // it; it starts from the stored value set below.
            string Jumlah = "1";
            AlertDialog.Builder builderWarning = new AlertDialog.Builder(act);
            View customView = act.LayoutInflater.Inflate(Resource.Layout.popup_matrix_hotel, null);
            AlertDialog builder = new AlertDialog.Builder(act).Create();

            TextView txtJudul = customView.FindViewById<TextView>(Resource.Id.txtJudul);
            TextView txtJumlah = customView.FindViewById<TextView>(Resource.Id.txtJumlah);
            TableLayout tblMatrik = customView.FindViewById<TableLayout>(Resource.Id.tblMatrik);
            Button btnOke = customView.FindViewById<Button>(Resource.Id.btnOke);

            builder.SetView(customView);
            builder.SetCanceledOnTouchOutside(true);
            txtJudul.Text = pesan;
            #region Create Matrix

            tblMatrik.RemoveAllViews();
            TableRow.LayoutParams lytParams = new TableRow.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            TableRow lytRow = new TableRow(act);
            lytRow.SetGravity(GravityFlags.CenterHorizontal);

            var displayMetrics = new DisplayMetrics();
            act.WindowManager.DefaultDisplay.GetRealMetrics(displayMetrics);
            // Each button is a square one tenth of the real screen width.
            int Width = (displayMetrics.WidthPixels / 10);

            int start = 0;
            // Jumlah starts from the stored value for the chosen type and supplier; any other
            // combination leaves it at "1".
            if (type == 0)
            {
                Jumlah = List.ListDataGetListHotel.Items[0].JmlTamu;
            }
            else if (type == 1 && supplier == 0)
            {
                Jumlah = List.ListDataGetListHotel.Items[0].JmlKamar;
            }
            else if (type == 2 && supplier == 0)
            {
                Jumlah = List.ListDataGetListHotel.Items[0].LamaMenginap;
            }
            else if (type == 1 && supplier == 1)
            {
                Jumlah = List.ListDataCariHotelRaldania.Items[0].JumlahKamar.ToString();
            }
            else if (type == 2 && supplier == 1)
            {
                Jumlah = List.ListDataCariHotelRaldania.Items[0].LamaMenginap;
            }

            // kolom is the number of table rows and baris the number of buttons per row.
            var id = 0;
            for (int x = 0; x < kolom; x++)
            {
                // For nights, rows after the first start at 1 and so hold one button fewer. With
                // kolom 2 and baris 5, the first row holds ids 1 to 5 and the second ids 6 to 9.
                if (x == 1 && type == 2)
                {
                    start = 1;
                }
                for (int y = start; y < baris; y++)
                {
                    Button btn = new Button(act);
                    btn.LayoutParameters = new TableRow.LayoutParams(Width, Width);
                    btn.SetTypeface(btn.Typeface, TypefaceStyle.Bold);
                    btn.SetTextColor(Color.Black);

                    // Ids follow creation order across rows starting at 1, and a button's id is
                    // the number it represents.
                    btn.Id = id + 1;
                    #region Option
                    if (type == 0)
                    {
                        // A button is highlighted when its number is at most the stored count, so
                        // a count of 3 colors ids 1 to 3.
                        if (btn.Id <= Convert.ToInt32(List.ListDataGetListHotel.Items[0].JmlTamu))
                        {
                            btn.SetBackgroundResource(Resource.Drawable.circle_teal);
                        }
                        else
                        {
                            btn.SetBackgroundResource(Resource.Drawable.circle_primary);
                        }
                        txtJumlah.Text = List.ListDataGetListHotel.Items[0].JmlTamu + " Tamu";
                    }
                    else if (type == 1 && supplier == 0)
                    {
                        if (btn.Id <= Convert.ToInt32(List.ListDataGetListHotel.Items[0].JmlKamar))
                        {
                            btn.SetBackgroundResource(Resource.Drawable.circle_orange);
                        }
                        else
                        {
                            btn.SetBackgroundResource(Resource.Drawable.circle_yellow);
                        }
                        txtJumlah.Text = List.ListDataGetListHotel.Items[0].JmlKamar + " Kamar";
                    }
                    else if (type == 1 && supplier == 1)
                    {
                        if (btn.Id <= Convert.ToInt32(List.ListDataCariHotelRaldania.Items[0].JumlahKamar))
                        {
                            btn.SetBackgroundResource(Resource.Drawable.circle_orange);
                        }
                        else
                        {
                            btn.SetBackgroundResource(Resource.Drawable.circle_yellow);
                        }
                        txtJumlah.Text = List.ListDataCariHotelRaldania.Items[0].JumlahKamar + " Kamar";
                    }
                    else if (type == 2 && supplier == 0)
                    {
                        if (btn.Id <= Convert.ToInt32(List.ListDataGetListHotel.Items[0].LamaMenginap))
                        {
                            btn.SetBackgroundResource(Resource.Drawable.circle_purple);
                        }
                        else
                        {
                            btn.SetBackgroundResource(Resource.Drawable.circle_accent);
                        }
                        txtJumlah.Text = List.ListDataGetListHotel.Items[0].LamaMenginap + " Malam";
                    }
                    else if (type == 2 && supplier == 1)
                    {
                        if (btn.Id <= Convert.ToInt32(List.ListDataCariHotelRaldania.Items[0].LamaMenginap))
                        {
                            btn.SetBackgroundResource(Resource.Drawable.circle_purple);
                        }
                        else
                        {
                            btn.SetBackgroundResource(Resource.Drawable.circle_accent);
                        }
                        txtJumlah.Text = List.ListDataCariHotelRaldania.Items[0].LamaMenginap + " Malam";
                    }
                    #endregion
                    // Picking a number first resets every button to its unselected color, then
                    // colors the first btn.Id buttons and stores the number in Jumlah.
                    btn.Click += (a, b) =>
                    {
                        #region Remove Background
                        for (int i = 0; i < Listbtn.Count; i++)
                        {
                            if (type == 0)
                            {
                                // For guests, tapping 1 returns before any reset, so this grid
                                // cannot set the guest count to 1.
                                if (btn.Id == 1)
                                {
                                    return;
                                }
                                Listbtn[i].SetBackgroundResource(Resource.Drawable.circle_primary);
                            }
                            else if (type == 1)
                            {
                                Listbtn[i].SetBackgroundResource(Resource.Drawable.circle_yellow);
                            }
                            else if (type == 2)
                            {
                                Listbtn[i].SetBackgroundResource(Resource.Drawable.circle_accent);
                            }
                        }
                        #endregion
                        #region Set Background
                        // Listbtn[i] for i below btn.Id is exactly buttons 1 to btn.Id, because
                        // the ids have no gaps.
                        for (int i = 0; i < btn.Id; i++)
                        {
                            if (type == 0)
                            {
                                if (btn.Id == 1)
                                {
                                    return;
                                }
                                Listbtn[i].SetBackgroundResource(Resource.Drawable.circle_teal);
                                txtJumlah.Text = btn.Id + " Tamu";
                            }
                            else if (type == 1)
                            {
                                Listbtn[i].SetBackgroundResource(Resource.Drawable.circle_orange);
                                txtJumlah.Text = btn.Id + " Kamar";
                            }
                            else if (type == 2)
                            {
                                Listbtn[i].SetBackgroundResource(Resource.Drawable.circle_purple);
                                txtJumlah.Text = btn.Id + " Malam";
                            }
                        }
                        // Stored as text so Oke can write it straight into the string fields.
                        Jumlah = btn.Id.ToString();
                        #endregion
                    };
                    lytRow.AddView(btn);
                    Listbtn.Add(btn);
                    id++;
                }
                // Adds the finished row and starts an empty one for the next pass.
                tblMatrik.AddView(lytRow, new TableLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent));
                lytRow = new TableRow(act);
                lytRow.SetGravity(GravityFlags.CenterHorizontal);
                lytRow.LayoutParameters = lytParams;
            }
            #endregion
            #region Event
            // The stored value changes only on Oke. Closing the dialog any other way keeps the
            // earlier value even if the grid was changed.
            btnOke.Click += (a, b) =>
            {
                if (action != null)
                {
                    if (type == 0)
                    {
                        // For guests, supplier is not checked, so the value always goes to
                        // ListDataGetListHotel.
                        List.ListDataGetListHotel.Items[0].JmlTamu = Jumlah;
                        action(Jumlah, 0);
                    }
                    else if (type == 1 && supplier == 0)
                    {
                        List.ListDataGetListHotel.Items[0].JmlKamar = Jumlah;
                        action(Jumlah, 1);
                    }
                    else if (type == 1 && supplier == 1)
                    {
                        // This list keeps the room count as an int, so the text is converted.
                        List.ListDataCariHotelRaldania.Items[0].JumlahKamar = Convert.ToInt32(Jumlah);
                        action(Jumlah, 1);
                    }
                    else if (type == 2 && supplier == 0)
                    {
                        List.ListDataGetListHotel.Items[0].LamaMenginap = Jumlah;
                        action(Jumlah, 2);
                    }
                    else if (type == 2 && supplier == 1)
                    {
                        List.ListDataCariHotelRaldania.Items[0].LamaMenginap = Jumlah;
                        action(Jumlah, 2);
                    }
                }

                builder.Dismiss();
            };
            #endregion

            // The views are built on the calling thread; only Show is posted to the UI thread.
            act.RunOnUiThread(() =>
            {
                builder.Show();
            });
        }

        /// <summary>
        /// Clears focus and asks the input method to hide the keyboard attached to the view's
        /// window.
        /// </summary>
        public static void SetHideSoftKeyboard(EditText view)
        {
            view.ClearFocus();
            // Looks up the input method service through the application context, so a view from
            // any activity can be passed.
            InputMethodManager imm = (InputMethodManager)Application.Context.GetSystemService(Context.InputMethodService);
            imm.HideSoftInputFromWindow(view.WindowToken, 0);
        }

        /// <summary>
        /// Tolerates null: a missing or already hidden dialog is left alone.
        /// </summary>
        public static void CloseProgressDialog(ProgressDialog progressDialog)
        {
            if (progressDialog != null && progressDialog.IsShowing)
            {
                progressDialog.Dismiss();
            }
        }

        /// <summary>
        /// Opens MainActivity. With ClearTop, an existing MainActivity in the task is brought
        /// forward and the activities above it are closed.
        /// </summary>
        public static void BackToMain(Activity act, bool clear = true)
        {
            Intent intent;
            intent = new Intent(act, typeof(MainActivity));
            if (clear)
            {
                intent.AddFlags(ActivityFlags.ClearTop);
            }
            act.StartActivity(intent);
        }

        /// <summary>
        /// type 1 opens hotel details, 2 the flight home and 3 the hotel list. Any other value
        /// leaves an Intent with no target.
        /// </summary>
        public static void BackToMain(Activity act, int type)
        {
            Intent intent = new Intent();
            if (type == 1)
            {
                intent = new Intent(act, typeof(Hotel.DetailHotelActivity));
            }
            if (type == 2)
            {
                intent = new Intent(act, typeof(Pesawat.HomePesawatActivity));
            }
            if (type == 3)
            {
                intent = new Intent(act, typeof(Hotel.ListHotelActivity));
            }
            // ClearTop closes the activities above an existing instance of the target.
            intent.AddFlags(ActivityFlags.ClearTop);
            act.StartActivity(intent);
        }

        /// <summary>
        /// Milliseconds since the Unix epoch in UTC, the form DatePicker.MinDate expects.
        /// </summary>
        private static long CurrentTimeMillis()
        {
            return (long)(DateTime.UtcNow - Jan1st1970).TotalMilliseconds;
        }

        /// <summary>
        /// Returns local today's midnight shifted by a day count, as epoch milliseconds: +547 days
        /// for type 1, +90 for type 2 and -1095 for type 3. Other types add 0. If today is day
        /// 20000 since the epoch, type 2 returns 20090 days in milliseconds.
        /// </summary>
        private static long SetMaxDate(int type)
        {
            DateTime now = DateTime.Now;
            DateTime UnixEpoch = new DateTime(1970, 1, 1);
            TimeSpan t = now - UnixEpoch;
            int count = 0;
            if (type == 1)
            {
                count = 365 + 182;
            }
            else if (type == 2)
            {
                count = 30 + 30 + 30;
            }
            else if (type == 3)
            {
                count = (365 + 365 + 365);
            }

            int total = 0;
            // Type 3 subtracts because its result serves as a minimum date.
            if (type == 3)
                total = t.Days - count;
            else
                total = t.Days + count;

            return (long)TimeSpan.FromDays(total).TotalMilliseconds;
        }

        /// <summary>
        /// True only when name is non-empty and every character is an ASCII letter or a space. "Ab
        /// C" passes; "A1" and "" fail, and so do accented letters. A null name throws on Length.
        /// </summary>
        public static bool isAlfabet(string name)
        {
            bool res = false;
            for (int i = 0; i < name.Length; i++)
            {
                char ch = name[i];
                // Digits, punctuation and whitespace other than the space character end the loop
                // with false.
                if ((ch >= 'a' && ch <= 'z') || (ch >= 'A' && ch <= 'Z') || ch == ' ')
                {
                    res = true;
                }
                else
                {
                    res = false;
                    break;
                }
            }
            return res;
        }

        /// <summary>
        /// Both arguments are DateTime tick counts of 100 nanoseconds, not milliseconds; 600000000
        /// ticks apart gives 1. Convert.ToInt32 rounds the minutes to the nearest integer and
        /// throws OverflowException beyond the int range.
        /// </summary>
        internal static int CountTimeMinutes(long startTime, long endTime)
        {
            DateTime date1 = new DateTime(startTime);
            DateTime date2 = new DateTime(endTime);
            return Convert.ToInt32((date2 - date1).TotalMinutes);
        }

        internal static void ValidateDate(ref DateTime dtBerangkat, ref DateTime dtPulang, string date1, string date2)
        {
            // ParseExact throws on a string not in dd-MM-yyyy form, so the TryParseExact around it
            // never receives bad text. The round trip yields a date at midnight.
            DateTime.TryParseExact(DateTime.ParseExact(date1, "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture).ToString("dd-MM-yyyy"), "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dtBerangkat);
            // An empty date2 leaves dtPulang at whatever value the caller passed in.
            if (date2 != "")
            {
                DateTime.TryParseExact(DateTime.ParseExact(date2, "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture).ToString("dd-MM-yyyy"), "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dtPulang);
            }
        }

        /// <summary>
        /// Two-button dialog on popup_tukar_komisi: yes runs actionYa and then closes, no only
        /// closes. Touching outside does not close it.
        /// </summary>
        public static void PopUpTukarKomisi(string txtYa, string txtNo, Activity act, Action actionYa)
        {
            act.RunOnUiThread(() =>
            {
                AlertDialog.Builder builderWarning = new AlertDialog.Builder(act);
                View customView = act.LayoutInflater.Inflate(Resource.Layout.popup_tukar_komisi, null);
                AlertDialog builder = new AlertDialog.Builder(act).Create();

                Button btnYa = customView.FindViewById<Button>(Resource.Id.btnYa);
                Button btnTidak = customView.FindViewById<Button>(Resource.Id.btnTidak);
                btnYa.Text = txtYa;
                btnTidak.Text = txtNo;

                builder.SetView(customView);
                builder.SetCanceledOnTouchOutside(false);
                #region Event
                btnYa.Click += (a, b) =>
                {
                    if (actionYa != null)
                    {
                        actionYa();
                        builder.Dismiss();
                    }
                    else
                    {
                        builder.Dismiss();
                    }
                };
                btnTidak.Click += (a, b) =>
                {
                    builder.Dismiss();
                };
                #endregion
                builder.Show();
            });
        }

        /// <summary>
        /// Starts th and then blocks the calling thread in a busy loop until Timeout milliseconds
        /// have passed, whether or not th has finished. It then aborts th and closes the progress
        /// dialog.
        /// </summary>
        public static void OnThread(Thread th, int Timeout, ProgressDialog progressDialog)
        {
            var stopwatch = Stopwatch.StartNew();
            // th must not already be started, or Start throws.
            th.Start();
            while (stopwatch.IsRunning)
            {
                // Equivalent to ElapsedMilliseconds >= Timeout. Stopping the stopwatch ends the
                // loop.
                if (stopwatch.ElapsedMilliseconds == Timeout || stopwatch.ElapsedMilliseconds > Timeout)
                {
                    stopwatch.Stop();
                    th.Abort();
                    CloseProgressDialog(progressDialog);
                }
            }
        }
        /// <summary>
        /// Waits Timeout milliseconds on the calling thread without starting th, then closes the
        /// progress dialog.
        /// </summary>
        public static void OnThread(Task th, int Timeout, ProgressDialog progressDialog)
        {
            var stopwatch = Stopwatch.StartNew();

            while (stopwatch.IsRunning)
            {
                // Sleeps for the time still remaining, so the loop normally runs once. A zero or
                // negative Timeout sleeps 0 ms and exits on the first check.
                Thread.Sleep(Math.Max(0, Timeout - (int)stopwatch.ElapsedMilliseconds));
                if (stopwatch.ElapsedMilliseconds == Timeout || stopwatch.ElapsedMilliseconds > Timeout)
                {
                    stopwatch.Stop();
                    // Disposal happens only when the task has completed, because disposing an
                    // unfinished task throws InvalidOperationException.
                    if (th.IsCompleted)
                        th.Dispose();
                    CloseProgressDialog(progressDialog);
                }
            }
        }
    }
}
