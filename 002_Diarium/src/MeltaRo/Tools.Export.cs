using System.Globalization;
using Android.Views;

namespace MeltaRo;

public static partial class Tools
{
    /// <summary>
    /// The same padding on all four sides.
    /// </summary>
    public static void SetPadding(this View view, int padding) => view.SetPadding(padding, padding, padding, padding);

    /// <summary>
    /// The same margin left and right, and the same at top and bottom.
    /// </summary>
    public static void SetMargins(this ViewGroup.MarginLayoutParams layoutParams, int horizontal, int vertical) => layoutParams.SetMargins(horizontal, vertical, horizontal, vertical);

    /// <summary>
    /// The date in the culture's medium form: the long date without the weekday and with the short
    /// month name, e.g. "Jan 5, 2024" or "5. Jan. 2024".
    /// </summary>
    public static string ToMediumDateStringFixed(this DateTime date)
    {
        var format = CurrentCulture.DateTimeFormat;
        string pattern = format.LongDatePattern;
        // Drops the weekday with the separator that follows it ("dddd, " or "dddd ").
        pattern = Regex.Replace(pattern, @"d{4}[,.]?\s*", "").Trim();
        pattern = Regex.Replace(pattern, "M{4}", "MMM");
        return date.ToString(string.IsNullOrEmpty(pattern) ? format.ShortDatePattern : pattern, CurrentCulture);
    }
}
