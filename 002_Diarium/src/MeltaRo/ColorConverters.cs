/*
 * Parses hex color strings into System.Drawing colors and converts colors between the
 * System.Drawing and Android types. FromHex skips an optional leading '#' and chooses a layout by
 * the remaining digit count. Each channel is built from ToHex, which reads one digit, or ToHexD,
 * which repeats one digit. Both IsDarkColor overloads pass the channels to Tools.IsDarkColor.
 */
namespace MeltaRo;

/* Provides color converter methods for .Net and the Android Color class. */
internal static partial class ColorHelper
{
    public static System.Drawing.Color FromHex(string hex)
    {
        // Strings shorter than three characters, and digit counts other than 3, 4, 6 or 8, give
        // opaque black.
        if (hex.Length < 3) return System.Drawing.Color.Black;

        int i = hex[0] == '#' ? 1 : 0;

        switch (hex.Length - i)
        {
            // Short forms repeat each digit, so "#f80" gives r=0xff, g=0x88, b=0x00.
            case 3:
                var r = ToHexD(hex[i++]);
                var g = ToHexD(hex[i++]);
                var b = ToHexD(hex[i]);
                return System.Drawing.Color.FromArgb(r, g, b);

            // The 4-digit and 8-digit forms put alpha first (ARGB order), not last.
            case 4:
                var a = ToHexD(hex[i++]);
                r = ToHexD(hex[i++]);
                g = ToHexD(hex[i++]);
                b = ToHexD(hex[i]);
                return System.Drawing.Color.FromArgb(a, r, g, b);

            case 6:
                r = ToHex(hex[i++]) << 4 | ToHex(hex[i++]);
                g = ToHex(hex[i++]) << 4 | ToHex(hex[i++]);
                b = ToHex(hex[i++]) << 4 | ToHex(hex[i]);
                return System.Drawing.Color.FromArgb(r, g, b);

            case 8:
                a = ToHex(hex[i++]) << 4 | ToHex(hex[i++]);
                r = ToHex(hex[i++]) << 4 | ToHex(hex[i++]);
                g = ToHex(hex[i++]) << 4 | ToHex(hex[i++]);
                b = ToHex(hex[i++]) << 4 | ToHex(hex[i]);
                return System.Drawing.Color.FromArgb(a, r, g, b);

            default:
                return System.Drawing.Color.Black;
        }
    }

    private static int ToHexD(char c)
    {
        var v = ToHex(c);
        return (v << 4) | v;
    }

    private static int ToHex(char c)
    {
        ushort x = c;
        if (x is >= '0' and <= '9')
            return x - '0';

        // Setting bit 0x20 lowercases ASCII letters so that 'A' to 'F' also match; any non-hex
        // character reads as 0 instead of throwing.
        x |= 0x20;

        if (x is >= 'a' and <= 'f')
            return x - 'a' + 10;
        return 0;
    }

    /// <summary>
    /// ToArgb packs the channels into one 32-bit ARGB int, which both color types accept.
    /// </summary>
    public static System.Drawing.Color ToSystemColor(this Android.Graphics.Color color)
    {
        return System.Drawing.Color.FromArgb(color.ToArgb());
    }

    public static Android.Graphics.Color ToPlatformColor(this System.Drawing.Color color)
    {
        return new Android.Graphics.Color(color.ToArgb());
    }

    public static Android.Content.Res.ColorStateList ToColorStateList(this Android.Graphics.Color color)
    {
        return Android.Content.Res.ColorStateList.ValueOf(color);
    }

    public static bool IsDarkColor(this Android.Graphics.Color color)
    {
        return Tools.IsDarkColor(color.A, color.R, color.G, color.B);
    }

    public static bool IsDarkColor(this System.Drawing.Color color)
    {
        return Tools.IsDarkColor(color.A, color.R, color.G, color.B);
    }
}
