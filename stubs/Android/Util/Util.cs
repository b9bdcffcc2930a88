// Stand-in for Android.Util (Mono.Android): dimension maths (TypedValue, DisplayMetrics), the attribute set
// the inflater hands to view constructors, ArrayMap and Log (printed as "level/tag: message" to standard error).
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Util
{
    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
        Pt = 3,
        In = 4,
        Mm = 5,
    }

    /// <summary>The kinds of value a TypedValue holds.</summary>
    public enum DataType
    {
        Null = 0x00,
        Reference = 0x01,
        Attribute = 0x02,
        String = 0x03,
        Float = 0x04,
        Dimension = 0x05,
        Fraction = 0x06,
        IntDec = 0x10,
        IntHex = 0x11,
        IntBoolean = 0x12,
        IntColorArgb8 = 0x1C,
        IntColorRgb8 = 0x1D,
        IntColorArgb4 = 0x1E,
        IntColorRgb4 = 0x1F,
    }

    [Register("android/util/DisplayMetrics", DoNotGenerateAcw = true)]
    public partial class DisplayMetrics : Java.Lang.Object
    {
        public DisplayMetrics() { SetToDefaults(); }

        public float Density { get; set; }
        public int DensityDpi { get; set; }
        public float ScaledDensity { get; set; }
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
        public float Xdpi { get; set; }
        public float Ydpi { get; set; }

        /// <summary>A medium-density (160 dpi) screen of no size: density 1, font scale 1.</summary>
        public void SetToDefaults()
        {
            Density = ScaledDensity = 1f;
            DensityDpi = 160;
            Xdpi = Ydpi = 160f;
            WidthPixels = HeightPixels = 0;
        }
    }

    [Register("android/util/TypedValue", DoNotGenerateAcw = true)]
    public partial class TypedValue : Java.Lang.Object
    {
        public DataType Type { get; set; }
        public int Data { get; set; }
        public int ResourceId { get; set; }

        /// <summary>Converts a value in the given unit to pixels: dp by density, sp by scaled density, pt/in/mm by xdpi.</summary>
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics? metrics)
        {
            metrics ??= new DisplayMetrics();
            return unit switch
            {
                ComplexUnitType.Px => value,
                ComplexUnitType.Dip => value * metrics.Density,
                ComplexUnitType.Sp => value * metrics.ScaledDensity,
                ComplexUnitType.Pt => value * metrics.Xdpi / 72f,
                ComplexUnitType.In => value * metrics.Xdpi,
                ComplexUnitType.Mm => value * metrics.Xdpi / 25.4f,
                _ => 0f,
            };
        }
    }

    [Register("android/util/AttributeSet", "", "Android.Util.IAttributeSetInvoker")]
    public partial interface IAttributeSet : IJavaObject, Java.Interop.IJavaPeerable
    {
        /// <summary>The raw value of the named attribute (namespace URI or null), or null when absent.</summary>
        string? GetAttributeValue(string? namespaceURI, string? name);
    }

    /// <summary>A map that keeps its entries in the order they were first put.</summary>
    [Register("android/util/ArrayMap", DoNotGenerateAcw = true)]
    public sealed partial class ArrayMap : Java.Lang.Object
    {
        readonly List<KeyValuePair<Java.Lang.Object?, Java.Lang.Object?>> entries = new();

        public Java.Lang.Object? Put(Java.Lang.Object? key, Java.Lang.Object? value)
        {
            int i = IndexOfKey(key);
            if (i < 0) { entries.Add(new(key, value)); return null; }
            var old = entries[i].Value;
            entries[i] = new(key, value);
            return old;
        }

        public Java.Lang.Object? Get(Java.Lang.Object? key)
        {
            int i = IndexOfKey(key);
            return i < 0 ? null : entries[i].Value;
        }

        public int Size() => entries.Count;

        int IndexOfKey(Java.Lang.Object? key) => entries.FindIndex(e => Equals(e.Key, key));
    }

    [Register("android/util/Log", DoNotGenerateAcw = true)]
    public sealed partial class Log : Java.Lang.Object
    {
        public static int Verbose(string? tag, string msg) => Print('V', tag, msg);
        public static int Debug(string? tag, string msg) => Print('D', tag, msg);
        public static int Info(string? tag, string msg) => Print('I', tag, msg);
        public static int Warn(string? tag, string msg) => Print('W', tag, msg);
        public static int Error(string? tag, string msg) => Print('E', tag, msg);

        static int Print(char level, string? tag, string msg)
        {
            string line = $"{level}/{tag}: {msg}";
            Console.Error.WriteLine(line);
            return line.Length + 1;
        }
    }
}
