// Stand-in for ZXing.Net.Mobile (camera QR scanner, ZXing.Mobile.BitmapRenderer) and
// Plugin.Clipboard: the device answers an open scan and can print the clipboard.
using System.Threading.Tasks;
using Android.Graphics;
using ZXing.Common;
using ZXing.Rendering;

namespace ZXing.Mobile
{
    public partial class MobileBarcodeScanner
    {
        public static void Initialize(Android.App.Application app) { }

        public string TopText { get; set; }
        public string BottomText { get; set; }
        public bool UseCustomOverlay { get; set; }

        // The scanner waiting for the device's `scan` answer, or null.
        public static MobileBarcodeScanner Open { get; private set; }
        static TaskCompletionSource<Result> pending;

        public Task<Result> Scan()
        {
            TaskCompletionSource<Result> old, tcs = new TaskCompletionSource<Result>();
            lock (typeof(MobileBarcodeScanner)) { old = pending; pending = tcs; Open = this; }
            old?.TrySetResult(null);
            return tcs.Task;
        }

        // The camera's answer: the scanned text, or null when cancelled. The app's code after
        // `await Scan()` runs on the UI thread. False if no scanner is open.
        public static bool Answer(string text)
        {
            TaskCompletionSource<Result> tcs;
            lock (typeof(MobileBarcodeScanner)) { tcs = pending; pending = null; Open = null; }
            if (tcs == null) return false;
            var result = text == null ? null : new Result(text, null, null, BarcodeFormat.QR_CODE);
            Android.Runtime.Host.Post(() => tcs.TrySetResult(result));
            return true;
        }
    }

    public partial class BitmapRenderer : IBarcodeRenderer<Bitmap>
    {
        public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content) => Render(matrix, format, content, null);

        public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
        {
            var bitmap = Bitmap.CreateBitmap(matrix.Width, matrix.Height, Bitmap.Config.Argb8888);
            var pixels = new int[matrix.Width * matrix.Height];
            for (int y = 0; y < matrix.Height; y++)
                for (int x = 0; x < matrix.Width; x++)
                    pixels[y * matrix.Width + x] = matrix[x, y] ? Color.Black : Color.White;
            bitmap.SetPixels(pixels, 0, matrix.Width, 0, 0, matrix.Width, matrix.Height);
            return bitmap;
        }
    }
}

namespace Plugin.Clipboard
{
    public interface IClipboard
    {
        void SetText(string text);
        Task<string> GetTextAsync();
    }

    public static partial class CrossClipboard
    {
        public static IClipboard Current { get; } = new MemoryClipboard();

        // The clipboard's text, which the device can print.
        public static string Text { get; private set; }

        class MemoryClipboard : IClipboard
        {
            public void SetText(string text)
            {
                Text = text;
                Android.Runtime.Host.Show("clipboard: " + text);
            }

            public Task<string> GetTextAsync() => Task.FromResult(Text);
        }
    }
}
