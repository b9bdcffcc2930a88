// Stand-in for Android.Graphics (Mono.Android): Rect, Point, Paint, PorterDuff, Canvas and Typeface. Nothing is drawn: a
// paint keeps its settings and measures text with a plain estimate, a canvas takes the calls and draws
// nothing, a typeface is a family name and a style.
using System;
using System.IO;
using Android.Runtime;

namespace Android.Graphics
{
    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3,
    }

    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1,
    }

    [Register("android/graphics/Rect", DoNotGenerateAcw = true)]
    public sealed partial class Rect : Java.Lang.Object
    {
        public Rect() { }
        public Rect(int left, int top, int right, int bottom) { Set(left, top, right, bottom); }
        public Rect(Rect? r) { if (r != null) Set(r.Left, r.Top, r.Right, r.Bottom); }

        public int Left { get; set; }
        public int Top { get; set; }
        public int Right { get; set; }
        public int Bottom { get; set; }

        public int Width() => Right - Left;
        public int Height() => Bottom - Top;

        public void Set(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public override bool Equals(object? obj) => obj is Rect r && r.Left == Left && r.Top == Top && r.Right == Right && r.Bottom == Bottom;
        public override int GetHashCode() => HashCode.Combine(Left, Top, Right, Bottom);
        public override string ToString() => $"Rect({Left}, {Top} - {Right}, {Bottom})";
    }

    [Register("android/graphics/Point", DoNotGenerateAcw = true)]
    public partial class Point : Java.Lang.Object
    {
        public Point() { }
        public Point(int x, int y) { X = x; Y = y; }

        public int X { get; set; }
        public int Y { get; set; }

        public override string ToString() => $"Point({X}, {Y})";
    }

    [Register("android/graphics/Typeface", DoNotGenerateAcw = true)]
    public partial class Typeface : Java.Lang.Object
    {
        static Typeface()
        {
            // The system's family map, which the app may swap through reflection (Typeface.sSystemFontMap).
            var map = new Android.Util.ArrayMap();
            foreach (var family in new[] { "sans-serif", "sans-serif-medium", "serif", "monospace", "serif-monospace" })
                map.Put(family, new Typeface(family, TypefaceStyle.Normal, null));
            Java.Lang.Reflect.Field.Declared(typeof(Typeface), "sSystemFontMap").Set(null, map);
        }

        Typeface(string familyName, TypefaceStyle style, string? path)
        {
            FamilyName = familyName;
            Style = style;
            FilePath = path;
        }

        public static Typeface Default { get; } = new Typeface("sans-serif", TypefaceStyle.Normal, null);

        public TypefaceStyle Style { get; }
        public bool IsBold => (Style & TypefaceStyle.Bold) != 0;

        /// <summary>The family this typeface was made from (stand-in only).</summary>
        internal string FamilyName { get; }
        /// <summary>The font file it was read from, if any (stand-in only).</summary>
        internal string? FilePath { get; }

        /// <summary>The named family in the given style; a family that is in the system font map takes its face from there.</summary>
        public static Typeface Create(string? familyName, TypefaceStyle style)
        {
            var map = Java.Lang.Reflect.Field.Declared(typeof(Typeface), "sSystemFontMap").Get(null) as Android.Util.ArrayMap;
            if (familyName != null && map?.Get(familyName) is Typeface mapped) return Create(mapped, style);
            return new Typeface(familyName ?? Default.FamilyName, style, null);
        }

        public static Typeface Create(Typeface? family, TypefaceStyle style)
        {
            family ??= Default;
            return family.Style == style ? family : new Typeface(family.FamilyName, style, family.FilePath);
        }

        public static Typeface CreateFromFile(string? path)
        {
            if (path == null || !File.Exists(path)) throw new Java.Lang.RuntimeException("Font asset not found " + path);
            return new Typeface(Path.GetFileNameWithoutExtension(path), TypefaceStyle.Normal, path);
        }

        public override string ToString() => $"Typeface({FamilyName}, {Style})";
    }

    [Register("android/graphics/Paint", DoNotGenerateAcw = true)]
    public partial class Paint : Java.Lang.Object
    {
        Typeface? typeface;

        public Paint() { }
        public Paint(PaintFlags flags) { Flags = flags; }

        public PaintFlags Flags { get; set; }
        public bool AntiAlias
        {
            get => (Flags & PaintFlags.AntiAlias) != 0;
            set => Flags = value ? Flags | PaintFlags.AntiAlias : Flags & ~PaintFlags.AntiAlias;
        }
        public Color Color { get; set; } = Color.Black;
        public float StrokeWidth { get; set; }
        public float TextSize { get; set; } = 12f;

        public void SetStyle(Style? style) { }

        public Typeface? Typeface => typeface;
        public Typeface? SetTypeface(Typeface? typeface) => this.typeface = typeface;

        /// <summary>The shadow drawn under text (kept, not drawn).</summary>
        public void SetShadowLayer(float radius, float dx, float dy, Color shadowColor)
        {
            ShadowRadius = radius;
            ShadowDx = dx;
            ShadowDy = dy;
            ShadowColor = shadowColor;
        }

        internal float ShadowRadius { get; private set; }
        internal float ShadowDx { get; private set; }
        internal float ShadowDy { get; private set; }
        internal Color ShadowColor { get; private set; }

        /// <summary>An estimate of the advance: half the text size per character (0.6 when bold).</summary>
        public float MeasureText(string? text) => text == null ? 0 : text.Length * CharWidth;

        /// <summary>An estimate of the ink box: from the baseline up by 0.7 of the text size, as wide as MeasureText.</summary>
        public void GetTextBounds(string? text, int start, int end, Rect bounds)
        {
            if (text == null) throw new Java.Lang.NullPointerException();
            if (start < 0 || end > text.Length || start > end) throw new Java.Lang.IndexOutOfBoundsException();
            if (start == end) { bounds.Set(0, 0, 0, 0); return; }
            bounds.Set(0, -(int)Math.Ceiling(TextSize * 0.7f), (int)Math.Ceiling((end - start) * CharWidth), 0);
        }

        float CharWidth => TextSize * (typeface?.IsBold == true ? 0.6f : 0.5f);

        /// <summary>Paint.Style: how shapes are painted.</summary>
        [Register("android/graphics/Paint$Style", DoNotGenerateAcw = true)]
        public sealed partial class Style : Java.Lang.Object
        {
            readonly string name;
            Style(string name) { this.name = name; }

            public static Style Fill { get; } = new("FILL");
            public static Style Stroke { get; } = new("STROKE");

            public override string ToString() => name;
        }
    }

    /// <summary>PorterDuff: the ways a colour is combined with what is drawn under it (only named here).</summary>
    [Register("android/graphics/PorterDuff", DoNotGenerateAcw = true)]
    public partial class PorterDuff : Java.Lang.Object
    {
        [Register("android/graphics/PorterDuff$Mode", DoNotGenerateAcw = true)]
        public sealed partial class Mode : Java.Lang.Object
        {
            readonly string name;
            Mode(string name) { this.name = name; }

            public static Mode Clear { get; } = new("CLEAR");

            public override string ToString() => name;
        }
    }

    /// <summary>Takes drawing calls and draws nothing; a canvas made on a bitmap keeps it.</summary>
    [Register("android/graphics/Canvas", DoNotGenerateAcw = true)]
    public partial class Canvas : Java.Lang.Object
    {
        public Canvas() { }
        public Canvas(Bitmap? bitmap) { Bitmap = bitmap; }

        internal Bitmap? Bitmap { get; }

        public void DrawBitmap(Bitmap? bitmap, Rect? src, Rect? dst, Paint? paint) { }
        public void DrawCircle(float cx, float cy, float radius, Paint? paint) { }
        public void DrawText(string? text, float x, float y, Paint? paint) { }
    }
}
