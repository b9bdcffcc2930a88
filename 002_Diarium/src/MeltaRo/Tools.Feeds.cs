using System.Text.Json.Serialization.Metadata;

namespace MeltaRo;

/// <summary>
/// Conversions the feeds, the weather and the place search use.
/// </summary>
public static partial class Tools
{
    /// <summary>
    /// The time in the culture's short pattern, e.g. "14:05" or "2:05 PM".
    /// </summary>
    public static string ToShortTimeStringFixed(this DateTime date) => date.ToString(CurrentCulture.DateTimeFormat.ShortTimePattern, CurrentCulture);

    /// <summary>
    /// Milliseconds since 1970 (UTC) of a date; an unspecified date counts as local time.
    /// </summary>
    public static long ToUnixTimeMilliseconds(this DateTime date) => new DateTimeOffset(date).ToUnixTimeMilliseconds();

    /// <summary>
    /// Seconds since 1970 (UTC) of a date; an unspecified date counts as local time.
    /// </summary>
    public static long ToUnixTimeSeconds(this DateTime date) => new DateTimeOffset(date).ToUnixTimeSeconds();

    /// <summary>
    /// Reads JSON text with source-generated metadata.
    /// </summary>
    internal static T Deserialize<T>(this string json, JsonTypeInfo<T> typeInfo) => JsonSerializer.Deserialize(json, typeInfo);

    /// <summary>
    /// Removes the prefix from the start of the text as often as it stands there (the counterpart
    /// of TrimEnd).
    /// </summary>
    public static string TrimStart(this string text, string prefix)
    {
        while (!string.IsNullOrEmpty(prefix) && text.StartsWith(prefix, StringComparison.Ordinal)) text = text[prefix.Length..];
        return text;
    }
}
