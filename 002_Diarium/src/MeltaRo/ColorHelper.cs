namespace MeltaRo;

/// <summary>
/// The colour helpers the code calls that ColorConverters.cs does not hold: hex text and the theme's colours.
/// </summary>
internal static partial class ColorHelper
{
    /// <summary>"#RRGGBB", or "#AARRGGBB" with alpha when the colour is not opaque (the palettes' form for opaque ones).</summary>
    public static string ToHex(this System.Drawing.Color color, bool withAlpha) =>
        withAlpha && color.A != 255 ? $"#{color.A:X2}{color.R:X2}{color.G:X2}{color.B:X2}" : $"#{color.R:X2}{color.G:X2}{color.B:X2}";

    /// <summary>The theme's primary colour.</summary>
    public static Android.Graphics.Color ThemeColor => ThemeAttribute(Resource.Attribute.colorPrimary);

    /// <summary>The theme's text colour on surfaces.</summary>
    public static Android.Graphics.Color ForegroundColor => ThemeAttribute(Resource.Attribute.colorOnSurface);

    static Android.Graphics.Color ThemeAttribute(int attribute) => ThemeAttributeColor(Application.Context, attribute);

    public static Android.Graphics.Color ThemeAttributeColor(Android.Content.Context context, int attribute)
    {
        var value = new Android.Util.TypedValue();
        return context.Theme.ResolveAttribute(attribute, value, true) ? new Android.Graphics.Color(value.Data) : Android.Graphics.Color.Black;
    }
}
