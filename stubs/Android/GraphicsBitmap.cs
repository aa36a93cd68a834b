// Stand-in for Android.Graphics (Bitmap, BitmapFactory, Canvas, Color, Typeface, PaintFlags) and
// Android.Graphics.Drawables: bitmaps are ARGB pixels in memory and compress to real PNG files.
using System;
using System.IO;
using System.IO.Compression;

namespace Android.Graphics
{
    public partial class Bitmap : Java.Lang.Object
    {
        public enum Config { Argb8888 }
        public enum CompressFormat { Png }

        public int Width { get; }
        public int Height { get; }
        readonly int[] pixels;

        Bitmap(int width, int height)
        {
            if (width <= 0 || height <= 0) throw new ArgumentException("width and height must be > 0");
            Width = width; Height = height; pixels = new int[width * height];
        }

        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height);

        public static Bitmap CreateBitmap(Bitmap source)
        {
            var b = new Bitmap(source.Width, source.Height);
            Array.Copy(source.pixels, b.pixels, b.pixels.Length);
            return b;
        }

        /// <summary>
        /// Coordinates are not checked, so an x past the row end reads from the next row. Android
        /// throws IllegalArgumentException for any point outside the bitmap.
        /// </summary>
        public int GetPixel(int x, int y) => pixels[y * Width + x];

        /// <summary>
        /// The rectangle is not checked either, so rows wider than the bitmap spill into the next
        /// row, where Android throws.
        /// </summary>
        public void SetPixels(int[] colors, int offset, int stride, int x, int y, int width, int height)
        {
            for (int r = 0; r < height; r++)
                Array.Copy(colors, offset + r * stride, pixels, (y + r) * Width + x, width);
        }

        public void EraseColor(int color) { for (int i = 0; i < pixels.Length; i++) pixels[i] = color; }

        // Writes the pixels as an 8-bit RGBA PNG.
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            var raw = new MemoryStream();
            for (int y = 0; y < Height; y++)
            {
                raw.WriteByte(0);
                for (int x = 0; x < Width; x++)
                {
                    int c = pixels[y * Width + x];
                    raw.WriteByte((byte)(c >> 16)); raw.WriteByte((byte)(c >> 8)); raw.WriteByte((byte)c); raw.WriteByte((byte)(c >> 24));
                }
            }
            var z = new MemoryStream();
            z.WriteByte(0x78); z.WriteByte(0x9C);
            using (var d = new DeflateStream(z, CompressionMode.Compress, true)) raw.WriteTo(d);
            WriteInt(z, Adler32(raw.GetBuffer(), (int)raw.Length));
            var ihdr = new MemoryStream();
            WriteInt(ihdr, Width); WriteInt(ihdr, Height);
            ihdr.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            stream.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            Chunk(stream, "IHDR", ihdr.ToArray());
            Chunk(stream, "IDAT", z.ToArray());
            Chunk(stream, "IEND", new byte[0]);
            stream.Flush();
            return true;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            Array.Copy(data, 0, body, 4, data.Length);
            WriteInt(s, data.Length);
            s.Write(body, 0, body.Length);
            WriteInt(s, (int)Crc32(body));
        }

        static void WriteInt(Stream s, int v)
        {
            s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v);
        }

        static int Adler32(byte[] data, int count)
        {
            uint a = 1, b = 0;
            for (int i = 0; i < count; i++) { a = (a + data[i]) % 65521; b = (b + a) % 65521; }
            return (int)((b << 16) | a);
        }

        static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte x in data)
            {
                crc ^= x;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return ~crc;
        }

        // The size of a PNG, GIF or JPEG image from its header, or null if the bytes are no image.
        internal static Bitmap FromImageBytes(byte[] d, int offset, int length)
        {
            int end = offset + length;
            int U16(int i) => d[i] << 8 | d[i + 1];
            if (length >= 24 && d[offset] == 0x89 && d[offset + 1] == 'P' && d[offset + 2] == 'N' && d[offset + 3] == 'G')
                return new Bitmap(U16(offset + 16) << 16 | U16(offset + 18), U16(offset + 20) << 16 | U16(offset + 22));
            if (length >= 10 && d[offset] == 'G' && d[offset + 1] == 'I' && d[offset + 2] == 'F')
                return new Bitmap(d[offset + 6] | d[offset + 7] << 8, d[offset + 8] | d[offset + 9] << 8);
            if (length >= 4 && d[offset] == 0xFF && d[offset + 1] == 0xD8)
            {
                for (int i = offset + 2; i + 9 < end; )
                {
                    if (d[i] != 0xFF) { i++; continue; }
                    int m = d[i + 1];
                    if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                        return new Bitmap(U16(i + 7), U16(i + 5));
                    if (m == 0xD8 || m == 0x01 || (m >= 0xD0 && m <= 0xD7) || m == 0xFF) { i += m == 0xFF ? 1 : 2; continue; }
                    i += 2 + U16(i + 2);
                }
            }
            return null;
        }
    }

    public partial class BitmapFactory : Java.Lang.Object
    {
        /// <summary>
        /// Only the header's size is read, so every pixel of the result is 0, and formats other
        /// than PNG, GIF and JPEG give null. Android decodes the pixels and throws on an offset or
        /// length outside the array.
        /// </summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            try { return Bitmap.FromImageBytes(data, offset, length); }
            catch (Exception) { return null; }
        }
    }

    public partial class Canvas : Java.Lang.Object
    {
        public Canvas(Bitmap bitmap) { Bitmap = bitmap; }
        public Bitmap Bitmap { get; }
        /// <summary>
        /// Every pixel is overwritten, so a translucent colour replaces what was there instead of
        /// blending over it as Android's drawColor does.
        /// </summary>
        public void DrawColor(Color color) => Bitmap.EraseColor(color);
    }

    public partial struct Color
    {
        readonly int argb;
        public Color(int argb) { this.argb = argb; }
        public int ToArgb() => argb;
        public static implicit operator int(Color c) => c.argb;
        public override string ToString() => "#" + argb.ToString("X8");

        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Red => new Color(unchecked((int)0xFFFF0000));

        // "#RRGGBB" or "#AARRGGBB", as Android's Color.parseColor.
        public static Color ParseColor(string colorString)
        {
            // Colour names such as "red", which Android accepts, throw here.
            if (colorString == null || colorString.Length != 7 && colorString.Length != 9 || colorString[0] != '#')
                throw new ArgumentException("Unknown color");
            uint v = Convert.ToUInt32(colorString.Substring(1), 16);
            if (colorString.Length == 7) v |= 0xFF000000;
            return new Color(unchecked((int)v));
        }
    }

    public partial class Typeface : Java.Lang.Object
    {
        public static readonly Typeface Default = new Typeface(), DefaultBold = new Typeface();
    }

    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

    [Flags]
    public enum PaintFlags { UnderlineText = 8, StrikeThruText = 16 }
}

namespace Android.Graphics.Drawables
{
    public partial class Drawable : Java.Lang.Object
    {
        public virtual void Draw(Canvas canvas) { }
    }

    public partial class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { Color = color; }
        public Color Color { get; set; }
        public override void Draw(Canvas canvas) => canvas.DrawColor(Color);
    }

    public partial class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }
        public Bitmap Bitmap { get; }
    }
}

namespace Android.Graphics.Pdf
{
    public partial class PdfDocument : Java.Lang.Object { }
}

namespace Android.Support.V4.Graphics
{
    public static partial class ColorUtils { }
}
