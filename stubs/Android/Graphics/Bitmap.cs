// Stand-in for Android.Graphics.Bitmap and BitmapFactory (Mono.Android). No pixels are held or drawn: a
// bitmap is its size and config. Decoding reads the size from the PNG, JPEG, GIF, WebP or BMP header and
// keeps the encoded bytes; Compress writes those bytes back when the size is unchanged, else a blank
// (transparent) PNG of the bitmap's size; as JPEG it encodes the pixels (Additions/MediaPlaces.cs).
using System;
using System.IO;
using System.IO.Compression;
using Android.Runtime;

namespace Android.Graphics
{
    [Register("android/graphics/Bitmap", DoNotGenerateAcw = true)]
    public sealed partial class Bitmap : Java.Lang.Object
    {
        readonly Config? config;

        internal Bitmap(int width, int height, Config? config, byte[]? encoded = null, string? mimeType = null)
        {
            Width = width;
            Height = height;
            this.config = config;
            Encoded = encoded;
            MimeType = mimeType;
        }

        public int Width { get; }
        public int Height { get; }

        /// <summary>The encoded image this bitmap was decoded from, when it has that image's size (stand-in only).</summary>
        internal byte[]? Encoded { get; }
        internal string? MimeType { get; }

        public static Bitmap CreateBitmap(int width, int height, Config? config)
        {
            if (width <= 0 || height <= 0) throw new Java.Lang.IllegalArgumentException("width and height must be > 0");
            if (config == Config.Hardware) throw new Java.Lang.IllegalArgumentException("can't create mutable bitmap with Config.HARDWARE");
            return new Bitmap(width, height, config ?? throw new Java.Lang.NullPointerException("config is null"));
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            if (dstWidth <= 0 || dstHeight <= 0) throw new Java.Lang.IllegalArgumentException("width and height must be > 0");
            return dstWidth == src.Width && dstHeight == src.Height ? src : new Bitmap(dstWidth, dstHeight, src.config);
        }

        /// <summary>Writes the bitmap to the stream: the bytes it was decoded from, else a blank PNG of its size.</summary>
        public bool Compress(CompressFormat? format, int quality, Stream? stream)
        {
            if (format == null || stream == null) throw new Java.Lang.NullPointerException();
            if (quality < 0 || quality > 100) throw new Java.Lang.IllegalArgumentException("quality must be 0..100");
            // Any format other than JPEG writes the decoded source bytes unchanged, whatever their
            // encoding, or a blank PNG. Android instead encodes the real pixels in the requested
            // format, at the requested quality where that format uses it.
            if (format == CompressFormat.Jpeg) stream.Write(JpegFiles.Encode(this, quality));
            else if (Encoded != null) stream.Write(Encoded);
            else ImageFiles.WriteBlankPng(stream, Width, Height);
            return true;
        }

        public override string ToString() => $"Bitmap({Width}x{Height}, {config})";

        /// <summary>Bitmap.Config: how pixels would be stored.</summary>
        [Register("android/graphics/Bitmap$Config", DoNotGenerateAcw = true)]
        public sealed partial class Config : Java.Lang.Object
        {
            readonly string name;
            Config(string name) { this.name = name; }

            public static Config Rgb565 { get; } = new("RGB_565");
            public static Config Argb8888 { get; } = new("ARGB_8888");
            public static Config Hardware { get; } = new("HARDWARE");

            public override string ToString() => name;
        }

        /// <summary>Bitmap.CompressFormat: the encoding Compress is asked for.</summary>
        [Register("android/graphics/Bitmap$CompressFormat", DoNotGenerateAcw = true)]
        public sealed partial class CompressFormat : Java.Lang.Object
        {
            readonly string name;
            CompressFormat(string name) { this.name = name; }

            public static CompressFormat Jpeg { get; } = new("JPEG");
            public static CompressFormat Png { get; } = new("PNG");

            public override string ToString() => name;
        }
    }

    [Register("android/graphics/BitmapFactory", DoNotGenerateAcw = true)]
    public partial class BitmapFactory : Java.Lang.Object
    {
        public static Bitmap? DecodeByteArray(byte[] data, int offset, int length) => DecodeByteArray(data, offset, length, null);

        public static Bitmap? DecodeByteArray(byte[] data, int offset, int length, Options? opts)
        {
            if (data == null) throw new Java.Lang.NullPointerException();
            if ((offset | length) < 0 || data.Length < offset + length) throw new Java.Lang.IndexOutOfBoundsException();
            return Decode(data.AsSpan(offset, length).ToArray(), opts);
        }

        public static Bitmap? DecodeFile(string? pathName) => DecodeFile(pathName, null);

        public static Bitmap? DecodeFile(string? pathName, Options? opts)
        {
            byte[] data;
            try { data = File.ReadAllBytes(pathName!); }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException or ArgumentException)
            {
                Android.Util.Log.Error("BitmapFactory", $"Unable to decode stream: {e.Message}");
                return Decode(Array.Empty<byte>(), opts);
            }
            return Decode(data, opts);
        }

        /// <summary>
        /// Reads the image size; InSampleSize (rounded down to a power of two) divides it, InDensity to
        /// InTargetDensity scales it (not in bounds-only mode). Returns null when only bounds were asked for
        /// or the data is no image, with OutWidth/OutHeight -1 in the latter case.
        /// </summary>
        static Bitmap? Decode(byte[] data, Options? opts)
        {
            // Only PNG, GIF, JPEG, WebP and BMP headers are read, so data that Android can decode,
            // such as ICO or WBMP, gives null here.
            if (!ImageFiles.TryReadSize(data, out int width, out int height, out string mimeType))
            {
                if (opts != null) { opts.OutWidth = opts.OutHeight = -1; opts.OutMimeType = null; }
                return null;
            }
            int sample = 1;
            while (opts != null && sample * 2 <= opts.InSampleSize) sample *= 2;
            int w = (width + sample - 1) / sample, h = (height + sample - 1) / sample;
            if (opts != null)
            {
                opts.OutMimeType = mimeType;
                if (opts.InJustDecodeBounds)
                {
                    opts.OutWidth = w;
                    opts.OutHeight = h;
                    return null;
                }
                if (opts.InScaled && opts.InDensity != 0 && opts.InTargetDensity != 0 && opts.InDensity != opts.InTargetDensity)
                {
                    float scale = (float)opts.InTargetDensity / opts.InDensity;
                    w = Math.Max(1, (int)(w * scale + 0.5f));
                    h = Math.Max(1, (int)(h * scale + 0.5f));
                }
                opts.OutWidth = w;
                opts.OutHeight = h;
            }
            bool sameSize = w == width && h == height;
            return new Bitmap(w, h, opts?.InPreferredConfig ?? Bitmap.Config.Argb8888, sameSize ? data : null, mimeType);
        }

        [Register("android/graphics/BitmapFactory$Options", DoNotGenerateAcw = true)]
        public partial class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public int InDensity { get; set; }
            public int InTargetDensity { get; set; }
            public bool InScaled { get; set; } = true;
            public Bitmap.Config? InPreferredConfig { get; set; } = Bitmap.Config.Argb8888;
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
            public string? OutMimeType { get; set; }
        }
    }

    /// <summary>Image file headers: reading the size of encoded images, writing a blank PNG.</summary>
    static class ImageFiles
    {
        public static bool TryReadSize(ReadOnlySpan<byte> d, out int width, out int height, out string mimeType)
        {
            width = height = 0;
            mimeType = "";
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G' && d[12] == 'I' && d[13] == 'H' && d[14] == 'D' && d[15] == 'R')
            {
                (width, height, mimeType) = (BE32(d, 16), BE32(d, 20), "image/png");
            }
            else if (d.Length >= 10 && d[0] == 'G' && d[1] == 'I' && d[2] == 'F' && d[3] == '8')
            {
                (width, height, mimeType) = (d[6] | d[7] << 8, d[8] | d[9] << 8, "image/gif");
            }
            else if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                for (int i = 2; i + 3 < d.Length;)
                {
                    if (d[i] != 0xFF) { i++; continue; }
                    byte marker = d[i + 1];
                    if (marker == 0xFF) { i++; continue; }
                    if (marker == 0x01 || marker is >= 0xD0 and <= 0xD9) { i += 2; continue; }
                    int length = d[i + 2] << 8 | d[i + 3];
                    if (marker is >= 0xC0 and <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        if (i + 8 >= d.Length) break;
                        (height, width, mimeType) = (d[i + 5] << 8 | d[i + 6], d[i + 7] << 8 | d[i + 8], "image/jpeg");
                        break;
                    }
                    i += 2 + length;
                }
            }
            else if (d.Length >= 30 && Ascii(d, 0, "RIFF") && Ascii(d, 8, "WEBP"))
            {
                mimeType = "image/webp";
                if (Ascii(d, 12, "VP8 ") && d[23] == 0x9D && d[24] == 0x01 && d[25] == 0x2A)
                    (width, height) = ((d[26] | d[27] << 8) & 0x3FFF, (d[28] | d[29] << 8) & 0x3FFF);
                else if (Ascii(d, 12, "VP8L") && d[20] == 0x2F)
                    (width, height) = (1 + (d[21] | (d[22] & 0x3F) << 8), 1 + (d[22] >> 6 | d[23] << 2 | (d[24] & 0x0F) << 10));
                else if (Ascii(d, 12, "VP8X"))
                    (width, height) = (1 + (d[24] | d[25] << 8 | d[26] << 16), 1 + (d[27] | d[28] << 8 | d[29] << 16));
            }
            else if (d.Length >= 26 && d[0] == 'B' && d[1] == 'M')
            {
                (width, height, mimeType) = (LE32(d, 18), Math.Abs(LE32(d, 22)), "image/bmp");
            }
            return width > 0 && height > 0;
        }

        /// <summary>A valid PNG of the given size, all pixels transparent.</summary>
        public static void WriteBlankPng(Stream stream, int width, int height)
        {
            stream.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A });
            var header = new byte[13];
            PutBE32(header, 0, width);
            PutBE32(header, 4, height);
            header[8] = 8;  // bits per channel
            header[9] = 6;  // RGBA
            WriteChunk(stream, "IHDR", header);
            var pixels = new MemoryStream();
            using (var zlib = new ZLibStream(pixels, CompressionLevel.Optimal, leaveOpen: true))
            {
                var row = new byte[1 + 4L * width];  // filter byte 0, then zero pixels
                for (int y = 0; y < height; y++) zlib.Write(row);
            }
            WriteChunk(stream, "IDAT", pixels.ToArray());
            WriteChunk(stream, "IEND", Array.Empty<byte>());
        }

        static void WriteChunk(Stream stream, string type, byte[] data)
        {
            var buffer = new byte[12 + data.Length];
            PutBE32(buffer, 0, data.Length);
            for (int i = 0; i < 4; i++) buffer[4 + i] = (byte)type[i];
            data.CopyTo(buffer, 8);
            PutBE32(buffer, 8 + data.Length, (int)Crc32(buffer.AsSpan(4, 4 + data.Length)));
            stream.Write(buffer);
        }

        static uint[]? crcTable;

        static uint Crc32(ReadOnlySpan<byte> bytes)
        {
            if (crcTable == null)
            {
                var table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ c >> 1 : c >> 1;
                    table[n] = c;
                }
                crcTable = table;
            }
            uint crc = 0xFFFFFFFF;
            foreach (byte b in bytes) crc = crcTable[(crc ^ b) & 0xFF] ^ crc >> 8;
            return crc ^ 0xFFFFFFFF;
        }

        static bool Ascii(ReadOnlySpan<byte> d, int at, string text)
        {
            for (int i = 0; i < text.Length; i++)
                if (d[at + i] != text[i]) return false;
            return true;
        }

        internal static int BE32(ReadOnlySpan<byte> d, int at) => d[at] << 24 | d[at + 1] << 16 | d[at + 2] << 8 | d[at + 3];
        static int LE32(ReadOnlySpan<byte> d, int at) => d[at] | d[at + 1] << 8 | d[at + 2] << 16 | d[at + 3] << 24;

        static void PutBE32(byte[] b, int at, int value)
        {
            b[at] = (byte)(value >> 24);
            b[at + 1] = (byte)(value >> 16);
            b[at + 2] = (byte)(value >> 8);
            b[at + 3] = (byte)value;
        }
    }
}
