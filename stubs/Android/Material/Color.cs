// Stand-in for the colour helpers of Material Components (Xamarin.Google.Android.Material): theme colours
// come from the app's theme attributes through the stand-in's resource table; colour roles are tones of the
// given colour (lighter containers on a light theme, darker on a dark one); the device has no dynamic colour.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Views;
using AndroidX.Core.Graphics;

namespace Google.Android.Material.Color
{
    public partial class MaterialColors : Java.Lang.Object
    {
        static int? Attribute(int attr) => ResourceTable.ThemeAttribute(attr);

        public static int GetColor(View view, int colorAttributeResId) => Attribute(colorAttributeResId) ?? unchecked((int)0xFF000000);
        public static int GetColor(View view, int colorAttributeResId, int defaultValue) => Attribute(colorAttributeResId) ?? defaultValue;
        public static int GetColor(Context context, int colorAttributeResId, int defaultValue) => Attribute(colorAttributeResId) ?? defaultValue;
        public static ColorStateList GetColorStateList(Context context, int colorAttributeResId, ColorStateList defaultValue) => GetColorStateListOrNull(context, colorAttributeResId) ?? defaultValue;
        public static ColorStateList GetColorStateListOrNull(Context context, int colorAttributeResId) =>
            Attribute(colorAttributeResId) is int c ? ColorStateList.ValueOf(new global::Android.Graphics.Color(c)) : null;

        /// <summary>The overlay colour drawn over the background colour.</summary>
        public static int Layer(int backgroundColor, int overlayColor) => ColorUtils.CompositeColors(overlayColor, backgroundColor);
        public static int Layer(int backgroundColor, int overlayColor, float overlayAlpha)
        {
            int alpha = (int)Math.Round(((overlayColor >> 24) & 0xFF) * overlayAlpha);
            return Layer(backgroundColor, (overlayColor & 0x00FFFFFF) | (alpha << 24));
        }

        public static bool IsColorLight(int color) => color != 0 && Luminance(color) > 0.5;
        static double Luminance(int c)
        {
            double L(int v) { var s = v / 255.0; return s < 0.03928 ? s / 12.92 : Math.Pow((s + 0.055) / 1.055, 2.4); }
            return 0.2126 * L((c >> 16) & 0xFF) + 0.7152 * L((c >> 8) & 0xFF) + 0.0722 * L(c & 0xFF);
        }

        /// <summary>The accent roles of a colour: accent, on-accent, container and on-container tones of its hue.</summary>
        public static ColorRoles GetColorRoles(int color, bool isLightTheme) => isLightTheme
            ? new ColorRoles(Tone(color, 40), Tone(color, 100), Tone(color, 90), Tone(color, 10))
            : new ColorRoles(Tone(color, 80), Tone(color, 20), Tone(color, 30), Tone(color, 90));
        public static ColorRoles GetColorRoles(Context context, int color) => GetColorRoles(color, !context.Resources.Configuration.IsNightModeActive);

        /// <summary>The colour's hue and saturation at a lightness of tone percent.</summary>
        static int Tone(int color, int tone)
        {
            var hsl = new float[3];
            ColorUtils.ColorToHSL(color, hsl);
            hsl[2] = tone / 100f;
            return ColorUtils.HSLToColor(hsl);
        }
    }

    public sealed partial class ColorRoles : Java.Lang.Object
    {
        internal ColorRoles(int accent, int onAccent, int accentContainer, int onAccentContainer) { Accent = accent; OnAccent = onAccent; AccentContainer = accentContainer; OnAccentContainer = onAccentContainer; }
        public int Accent { get; }
        public int OnAccent { get; }
        public int AccentContainer { get; }
        public int OnAccentContainer { get; }
    }

    public partial class DynamicColors : Java.Lang.Object
    {
        /// <summary>The device offers no wallpaper colours.</summary>
        public static bool IsDynamicColorAvailable => false;
    }
}
