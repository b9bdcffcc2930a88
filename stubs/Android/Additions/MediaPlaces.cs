// Stand-in additions for media and places (Mono.Android, AndroidX ExifInterface, Material chips, Play services maps):
// - Bitmap.Compress as JPEG encodes the bitmap's pixels with the asked quality (BitMiracle.LibJpeg.NET): the
//   pixels of the PNG or JPEG it was decoded from (transparency over black), black for a bitmap without them.
// - ExifInterface.GetLatLong: the GPS position in a JPEG's EXIF block, null without one.
// - Geocoder: the places the device knows, a JSON file in its data folder (places.json: [{"name", "address",
//   "lat", "lon"}]): a name lookup gives the places whose name and address hold every word of it, a position
//   lookup the places within a kilometre, nearest first. Each address has the name and the address as lines.
// - ChipGroup: `row` N taps chip N. MapView: the screen shows its map's camera and markers; DeviceHost.TapMarker
//   (the start's `marker N`) taps marker N of the map on screen.
// - AutoCompleteTextView: the screen shows the suggestions of its open drop-down (the texts of each row).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;
using Android.App;
using BitMiracle.LibJpeg;

namespace Android.Graphics
{
    static class JpegFiles
    {
        /// <summary>The bitmap as a JPEG of that quality.</summary>
        public static byte[] Encode(Bitmap bitmap, int quality)
        {
            int w = bitmap.Width, h = bitmap.Height;
            SampleRow[] rows = null;
            Colorspace colorspace = Colorspace.RGB;
            if (bitmap.Encoded != null && bitmap.MimeType == "image/jpeg")
            {
                var source = new JpegImage(new MemoryStream(bitmap.Encoded));
                rows = Enumerable.Range(0, source.Height).Select(source.GetRow).ToArray();
                colorspace = source.Colorspace;
            }
            else if (bitmap.Encoded != null && bitmap.MimeType == "image/png" && Png(bitmap.Encoded) is { } rgb)
                rows = Enumerable.Range(0, h).Select(y => new SampleRow(rgb.AsSpan(y * w * 3, w * 3).ToArray(), w, 8, 3)).ToArray();
            rows ??= Enumerable.Range(0, h).Select(_ => new SampleRow(new byte[w * 3], w, 8, 3)).ToArray();
            using var output = new MemoryStream();
            new JpegImage(rows, colorspace).WriteJpeg(output, new CompressionParameters { Quality = quality });
            return output.ToArray();
        }

        /// <summary>The RGB pixels of an 8 or 16 bit PNG that is not interlaced, else null.</summary>
        static byte[] Png(byte[] d)
        {
            int w = 0, h = 0, depth = 0, type = 0, interlace = 0;
            byte[] palette = null;
            var packed = new MemoryStream();
            for (int pos = 8; pos + 8 <= d.Length;)
            {
                int length = ImageFiles.BE32(d, pos);
                string chunk = System.Text.Encoding.ASCII.GetString(d, pos + 4, 4);
                if (pos + 12 + length > d.Length) break;
                if (chunk == "IHDR") (w, h, depth, type, interlace) = (ImageFiles.BE32(d, pos + 8), ImageFiles.BE32(d, pos + 12), d[pos + 16], d[pos + 17], d[pos + 20]);
                else if (chunk == "PLTE") palette = d.AsSpan(pos + 8, length).ToArray();
                else if (chunk == "IDAT") packed.Write(d, pos + 8, length);
                pos += 12 + length;
            }
            int channels = type switch { 0 => 1, 2 => 3, 3 => 1, 4 => 2, 6 => 4, _ => 0 };
            if (channels == 0 || depth is not (8 or 16) || interlace != 0 || (type == 3 && palette == null)) return null;
            int bpp = channels * depth / 8, stride = w * bpp;
            var raw = new byte[(stride + 1) * h];
            packed.Position = 0;
            using (var zlib = new ZLibStream(packed, CompressionMode.Decompress)) zlib.ReadExactly(raw);

            var rgb = new byte[w * h * 3];
            var prev = new byte[stride];
            var cur = new byte[stride];
            for (int y = 0; y < h; y++)
            {
                int filter = raw[y * (stride + 1)];
                for (int i = 0; i < stride; i++)
                {
                    int x = raw[y * (stride + 1) + 1 + i], a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
                    int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
                    cur[i] = (byte)(x + filter switch { 1 => a, 2 => b, 3 => (a + b) / 2, 4 => pa <= pb && pa <= pc ? a : pb <= pc ? b : c, _ => 0 });
                }
                for (int x = 0; x < w; x++)
                {
                    int S(int k) => cur[x * bpp + k * depth / 8];
                    (int r, int g, int b, int alpha) = type switch
                    {
                        0 => (S(0), S(0), S(0), 255),
                        2 => (S(0), S(1), S(2), 255),
                        3 => (palette[S(0) * 3], palette[S(0) * 3 + 1], palette[S(0) * 3 + 2], 255),
                        4 => (S(0), S(0), S(0), S(1)),
                        _ => (S(0), S(1), S(2), S(3)),
                    };
                    rgb[(y * w + x) * 3] = (byte)(r * alpha / 255);
                    rgb[(y * w + x) * 3 + 1] = (byte)(g * alpha / 255);
                    rgb[(y * w + x) * 3 + 2] = (byte)(b * alpha / 255);
                }
                (prev, cur) = (cur, prev);
            }
            return rgb;
        }
    }
}

namespace AndroidX.ExifInterface.Media
{
    public partial class ExifInterface
    {
        /// <summary>Latitude and longitude in degrees from the GPS tags, null when the image has none.</summary>
        public double[] GetLatLong()
        {
            if (exif == null) return null;
            var d = exif;
            const int tiff = 6;
            bool little = d[tiff] == 'I';
            int U16(int o) => little ? d[o] | (d[o + 1] << 8) : (d[o] << 8) | d[o + 1];
            long U32(int o) => (uint)(little ? U16(o) | (U16(o + 2) << 16) : (U16(o) << 16) | U16(o + 2));
            int Entry(int ifd, int tag) => Enumerable.Range(0, U16(ifd)).Select(i => ifd + 2 + i * 12).FirstOrDefault(e => e + 12 <= d.Length && U16(e) == tag, -1);
            try
            {
                int gpsPointer = Entry(tiff + (int)U32(tiff + 4), 0x8825);
                if (gpsPointer < 0) return null;
                int gps = tiff + (int)U32(gpsPointer + 8);
                double? Degrees(int refTag, int tag, char negative)
                {
                    int r = Entry(gps, refTag), v = Entry(gps, tag);
                    if (r < 0 || v < 0) return null;
                    int o = tiff + (int)U32(v + 8);
                    double value = Enumerable.Range(0, 3).Sum(i => (double)U32(o + i * 8) / U32(o + i * 8 + 4) / Math.Pow(60, i));
                    return d[r + 8] == negative ? -value : value;
                }
                return Degrees(1, 2, 'S') is { } lat && Degrees(3, 4, 'W') is { } lon ? new[] { lat, lon } : null;
            }
            catch (IndexOutOfRangeException) { return null; }
        }
    }
}

namespace Android.Locations
{
    public sealed partial class Geocoder
    {
        sealed record Place(string name, string address, double lat, double lon);

        static List<Place> Places()
        {
            var file = Path.Combine(DeviceHost.DataDirectory, "places.json");
            return File.Exists(file) ? JsonSerializer.Deserialize<List<Place>>(File.ReadAllText(file)) ?? new() : new();
        }

        static IList<Address> Addresses(IEnumerable<Place> places, int maxResults) => places.Take(maxResults).Select(p =>
        {
            var address = new Address(Java.Util.Locale.Default) { FeatureName = p.name, Latitude = p.lat, Longitude = p.lon };
            address.SetAddressLine(0, p.name);
            if (!string.IsNullOrEmpty(p.address)) address.SetAddressLine(1, p.address);
            return address;
        }).ToList();

        static IList<Address> Named(string text, int maxResults)
        {
            Check(maxResults);
            var words = (text ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            return Addresses(Places().Where(p => words.Length > 0 && words.All(w => (p.name + " " + p.address).Contains(w, StringComparison.CurrentCultureIgnoreCase))), maxResults);
        }

        static IList<Address> Near(double latitude, double longitude, int maxResults)
        {
            Check(maxResults);
            static double Rad(double x) => x * Math.PI / 180;
            double Meters(Place p) => 2 * 6371008.8 * Math.Asin(Math.Min(1, Math.Sqrt(Math.Pow(Math.Sin(Rad(p.lat - latitude) / 2), 2)
                + Math.Cos(Rad(latitude)) * Math.Cos(Rad(p.lat)) * Math.Pow(Math.Sin(Rad(p.lon - longitude) / 2), 2))));
            return Addresses(Places().Where(p => Meters(p) <= 1000).OrderBy(Meters), maxResults);
        }

        static void Answer(IList<Address> addresses, IGeocodeListener listener) => System.Threading.Tasks.Task.Run(() => listener.OnGeocode(addresses));
    }
}

namespace Google.Android.Material.Chip
{
    public partial class ChipGroup : IPickableView
    {
        bool IPickableView.PickRow(int row, bool longTap)
        {
            if (Chips.ElementAtOrDefault(row) is not { } chip) return false;
            chip.PerformClick();
            return true;
        }
    }
}

namespace Android.Gms.Maps
{
    public partial class MapView : IDescribedView
    {
        string IDescribedView.Describe() => map?.Describe().Replace("\n  ", " | ");
    }
}

namespace Android.App
{
    public static partial class DeviceHost
    {
        /// <summary>Taps marker n (of the visible ones) of the map on screen.</summary>
        public static void TapMarker(int n)
        {
            var map = Roots().SelectMany(r => r.Walk()).OfType<Android.Gms.Maps.MapView>().FirstOrDefault(v => v.IsShown)?.Map ?? throw new InvalidOperationException("No map on screen");
            map.ClickMarker(map.Markers.Where(m => m.Visible).ElementAtOrDefault(n) ?? throw new InvalidOperationException("No marker " + n));
        }
    }
}

namespace Android.Widget
{
    public partial class AutoCompleteTextView : IDescribedView
    {
        string IDescribedView.Describe() => !IsPopupShowing || Adapter is not { Count: > 0 } adapter ? null
            : "(suggestions: " + string.Join(" | ", Enumerable.Range(0, adapter.Count).Select(i => string.Join(", ",
                adapter.GetView(i, null, null).Walk().OfType<TextView>().Where(t => t.Visibility == Android.Views.ViewStates.Visible && t.Text.Length > 0).Select(t => t.Text)))) + ")";
    }
}
