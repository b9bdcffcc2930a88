// Stand-in for Java.Lang (Mono.Android), the text and value side: ICharSequence, String and the boxed
// values (Boolean, Integer, Long, Float, Double, Character), Math, the runtime exceptions, Class type tests
// for span queries, and the conversions Xamarin gives Java.Lang.Object to and from .NET values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    [Register("java/lang/CharSequence", "", "Java.Lang.ICharSequenceInvoker")]
    public partial interface ICharSequence : IJavaObject, IJavaPeerable, IEnumerable<char>
    {
        char CharAt(int index);
        int Length();
        ICharSequence? SubSequenceFormatted(int start, int end);
        string ToString();

        /// <summary>Xamarin's string form of subSequence.</summary>
        string? SubSequence(int start, int end) => SubSequenceFormatted(start, end)?.ToString();

        IEnumerator<char> IEnumerable<char>.GetEnumerator()
        {
            for (int i = 0; i < Length(); i++) yield return CharAt(i);
        }

        IEnumerator IEnumerable.GetEnumerator() => ((IEnumerable<char>)this).GetEnumerator();
    }

    public partial class Object
    {
        // Xamarin lets .NET values stand where a java.lang.Object is wanted, boxed in their Java peers.
        public static implicit operator Object?(string? value) => value == null ? null : new String(value);
        public static implicit operator Object(bool value) => new Boolean(value);
        public static implicit operator Object(char value) => new Character(value);
        public static implicit operator Object(int value) => new Integer(value);
        public static implicit operator Object(long value) => new Long(value);
        public static implicit operator Object(float value) => new Float(value);
        public static implicit operator Object(double value) => new Double(value);

        public static explicit operator string?(Object? value) => value?.ToString();
        public static explicit operator bool(Object value) => value is Boolean b ? b.BooleanValue() : throw new InvalidCastException($"{value?.GetType()} is not a java.lang.Boolean");
        public static explicit operator int(Object value) => value is Number n ? n.IntValue() : throw new InvalidCastException($"{value?.GetType()} is not a java.lang.Number");
        public static explicit operator long(Object value) => value is Number n ? n.LongValue() : throw new InvalidCastException($"{value?.GetType()} is not a java.lang.Number");
        public static explicit operator float(Object value) => value is Number n ? n.FloatValue() : throw new InvalidCastException($"{value?.GetType()} is not a java.lang.Number");
        public static explicit operator double(Object value) => value is Number n ? n.DoubleValue() : throw new InvalidCastException($"{value?.GetType()} is not a java.lang.Number");
    }

    [Register("java/lang/String", DoNotGenerateAcw = true)]
    public sealed partial class String : Object, ICharSequence, IComparable
    {
        readonly string value;

        public String() : this("") { }
        public String(string value) { this.value = value ?? throw new ArgumentNullException(nameof(value)); }
        public String(char[] value) : this(new string(value)) { }

        public char CharAt(int index) => index >= 0 && index < value.Length ? value[index] : throw new StringIndexOutOfBoundsException($"index {index}, length {value.Length}");
        public int Length() => value.Length;
        public ICharSequence SubSequenceFormatted(int start, int end) => new String(Slice(value, start, end));
        public string SubSequence(int start, int end) => Slice(value, start, end);
        public override string ToString() => value;
        public override bool Equals(object? obj) => obj is String s && s.value == value;
        public override int GetHashCode() => value.GetHashCode();
        public int CompareTo(object? obj) => string.CompareOrdinal(value, obj?.ToString());

        /// <summary>java.lang.String.format: %[index$][flags][width][.precision]conversion.</summary>
        public static string Format(string format, params Object?[]? args) => JavaFormatter.Format(format, args ?? System.Array.Empty<Object?>());

        static string Slice(string s, int start, int end)
        {
            if (start < 0 || end > s.Length || start > end) throw new StringIndexOutOfBoundsException($"begin {start}, end {end}, length {s.Length}");
            return s.Substring(start, end - start);
        }
    }

    [Register("java/lang/Number", DoNotGenerateAcw = true)]
    public abstract partial class Number : Object
    {
        public abstract int IntValue();
        public abstract long LongValue();
        public abstract float FloatValue();
        public abstract double DoubleValue();
    }

    [Register("java/lang/Integer", DoNotGenerateAcw = true)]
    public sealed partial class Integer : Number
    {
        readonly int value;
        public Integer(int value) { this.value = value; }
        public override int IntValue() => value;
        public override long LongValue() => value;
        public override float FloatValue() => value;
        public override double DoubleValue() => value;
        public override string ToString() => value.ToString(CultureInfo.InvariantCulture);
        public override bool Equals(object? obj) => obj is Integer i && i.value == value;
        public override int GetHashCode() => value;
    }

    [Register("java/lang/Long", DoNotGenerateAcw = true)]
    public sealed partial class Long : Number
    {
        readonly long value;
        public Long(long value) { this.value = value; }
        public override int IntValue() => (int)value;
        public override long LongValue() => value;
        public override float FloatValue() => value;
        public override double DoubleValue() => value;
        public override string ToString() => value.ToString(CultureInfo.InvariantCulture);
        public override bool Equals(object? obj) => obj is Long l && l.value == value;
        public override int GetHashCode() => value.GetHashCode();
    }

    [Register("java/lang/Float", DoNotGenerateAcw = true)]
    public sealed partial class Float : Number
    {
        readonly float value;
        public Float(float value) { this.value = value; }
        public override int IntValue() => (int)value;
        public override long LongValue() => (long)value;
        public override float FloatValue() => value;
        public override double DoubleValue() => value;
        public override string ToString() => JavaFormatter.JavaDouble(value, true);
        /// <summary>
        /// Java's Float.equals compares bits, so 0.0f and -0.0f differ there; float.Equals counts
        /// them equal, so Float(0f) equals Float(-0f) in this stub.
        /// </summary>
        public override bool Equals(object? obj) => obj is Float f && f.value.Equals(value);
        public override int GetHashCode() => value.GetHashCode();
    }

    [Register("java/lang/Double", DoNotGenerateAcw = true)]
    public sealed partial class Double : Number
    {
        readonly double value;
        public Double(double value) { this.value = value; }
        public override int IntValue() => (int)value;
        public override long LongValue() => (long)value;
        public override float FloatValue() => (float)value;
        public override double DoubleValue() => value;
        public override string ToString() => JavaFormatter.JavaDouble(value, false);
        /// <summary>
        /// As with Float, 0.0 and -0.0 are equal here but not under Java's Double.equals.
        /// </summary>
        public override bool Equals(object? obj) => obj is Double d && d.value.Equals(value);
        public override int GetHashCode() => value.GetHashCode();
    }

    [Register("java/lang/Boolean", DoNotGenerateAcw = true)]
    public sealed partial class Boolean : Object
    {
        readonly bool value;
        public Boolean(bool value) { this.value = value; }
        public bool BooleanValue() => value;
        public override string ToString() => value ? "true" : "false";
        public override bool Equals(object? obj) => obj is Boolean b && b.value == value;
        public override int GetHashCode() => value ? 1231 : 1237;
    }

    [Register("java/lang/Character", DoNotGenerateAcw = true)]
    public sealed partial class Character : Object
    {
        readonly char value;
        public Character(char value) { this.value = value; }
        public char CharValue() => value;
        public override string ToString() => value.ToString();
        public override bool Equals(object? obj) => obj is Character c && c.value == value;
        public override int GetHashCode() => value;
    }

    [Register("java/lang/Math", DoNotGenerateAcw = true)]
    public sealed partial class Math : Object
    {
        /// <summary>
        /// Only this Max(int, int) of java.lang.Math is here.
        /// </summary>
        public static int Max(int a, int b) => a >= b ? a : b;
    }

    [Register("java/lang/RuntimeException", DoNotGenerateAcw = true)]
    public partial class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string? message) : base(message) { }
    }

    [Register("java/lang/IllegalArgumentException", DoNotGenerateAcw = true)]
    public partial class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException() { }
        public IllegalArgumentException(string? message) : base(message) { }
    }

    [Register("java/lang/IllegalStateException", DoNotGenerateAcw = true)]
    public partial class IllegalStateException : RuntimeException
    {
        public IllegalStateException() { }
        public IllegalStateException(string? message) : base(message) { }
    }

    [Register("java/lang/IndexOutOfBoundsException", DoNotGenerateAcw = true)]
    public partial class IndexOutOfBoundsException : RuntimeException
    {
        public IndexOutOfBoundsException() { }
        public IndexOutOfBoundsException(string? message) : base(message) { }
    }

    [Register("java/lang/StringIndexOutOfBoundsException", DoNotGenerateAcw = true)]
    public partial class StringIndexOutOfBoundsException : IndexOutOfBoundsException
    {
        public StringIndexOutOfBoundsException(string? message) : base(message) { }
    }

    [Register("java/lang/NullPointerException", DoNotGenerateAcw = true)]
    public partial class NullPointerException : RuntimeException
    {
        public NullPointerException() { }
        public NullPointerException(string? message) : base(message) { }
    }

    [Register("java/lang/ReflectiveOperationException", DoNotGenerateAcw = true)]
    public partial class ReflectiveOperationException : Exception
    {
        public ReflectiveOperationException() { }
        public ReflectiveOperationException(string? message) : base(message) { }
    }

    public sealed partial class Class
    {
        /// <summary>Whether the object is an instance of the class (a null class, or one of no type, takes everything).</summary>
        internal static bool Accepts(Class? kind, object? obj) => obj != null && (kind?.Type == null || kind.Type.IsInstanceOfType(obj));
    }

    /// <summary>The printf of java.util.Formatter, for the conversions d, s, S, f, e, x, X, o, c, b, n and %.</summary>
    static class JavaFormatter
    {
        public static string Format(string format, Object?[] args)
        {
            var sb = new StringBuilder();
            int next = 0;
            for (int i = 0; i < format.Length; i++)
            {
                char c = format[i];
                if (c != '%') { sb.Append(c); continue; }
                int j = i + 1;
                int index = -1;
                int k = j;
                while (k < format.Length && char.IsDigit(format[k])) k++;
                // The relative index of %<s is not read: '<' is taken as the conversion, which
                // then throws, where java.util.Formatter reuses the previous argument.
                if (k < format.Length && format[k] == '$' && k > j) { index = int.Parse(format.AsSpan(j, k - j), CultureInfo.InvariantCulture) - 1; j = k + 1; }
                string flags = "";
                while (j < format.Length && "-#+ 0,(".IndexOf(format[j]) >= 0) flags += format[j++];
                int width = -1, precision = -1;
                k = j;
                while (k < format.Length && char.IsDigit(format[k])) k++;
                if (k > j) { width = int.Parse(format.AsSpan(j, k - j), CultureInfo.InvariantCulture); j = k; }
                if (j < format.Length && format[j] == '.')
                {
                    k = ++j;
                    while (k < format.Length && char.IsDigit(format[k])) k++;
                    precision = k > j ? int.Parse(format.AsSpan(j, k - j), CultureInfo.InvariantCulture) : 0;
                    j = k;
                }
                // Java throws specific subclasses of IllegalArgumentException here and below
                // (UnknownFormatConversionException, MissingFormatArgumentException,
                // IllegalFormatConversionException); this stub throws IllegalArgumentException
                // itself.
                if (j >= format.Length) throw new IllegalArgumentException("Unterminated format specifier: " + format.Substring(i));
                char conv = format[j];
                i = j;
                string text;
                switch (conv)
                {
                    case '%': text = "%"; break;
                    case 'n': sb.Append('\n'); continue;
                    default:
                        if (index < 0) index = next++;
                        if (index >= args.Length) throw new IllegalArgumentException("Format specifier '%" + conv + "' has no argument");
                        text = Convert(conv, flags, precision, args[index]);
                        break;
                }
                // Flags are not checked against the width or the conversion: "%-s" or "%0d"
                // without a width, and "%+s", pass here, where java.util.Formatter throws
                // MissingFormatWidthException or FormatFlagsConversionMismatchException.
                if (width > text.Length)
                {
                    if (flags.Contains('-')) text = text.PadRight(width);
                    else if (flags.Contains('0') && text.Length > 0 && (text[0] == '-' || text[0] == '+')) text = text[0] + text.Substring(1).PadLeft(width - 1, '0');
                    else text = text.PadLeft(width, flags.Contains('0') ? '0' : ' ');
                }
                sb.Append(text);
            }
            return sb.ToString();
        }

        static string Convert(char conv, string flags, int precision, Object? arg)
        {
            switch (conv)
            {
                case 's':
                case 'S':
                    string s = arg?.ToString() ?? "null";
                    if (precision >= 0 && precision < s.Length) s = s.Substring(0, precision);
                    return conv == 'S' ? s.ToUpperInvariant() : s;
                case 'b':
                case 'B':
                    string b = arg == null ? "false" : arg is Boolean bo ? (bo.BooleanValue() ? "true" : "false") : "true";
                    return conv == 'B' ? b.ToUpperInvariant() : b;
                case 'c':
                    // An Integer that is not a valid code point makes char.ConvertFromUtf32 throw
                    // ArgumentOutOfRangeException, where Java throws
                    // IllegalFormatCodePointException.
                    return arg is Character ch ? ch.CharValue().ToString() : arg is Integer code ? char.ConvertFromUtf32(code.IntValue()) : arg == null ? "null" : throw Mismatch(conv, arg);
                case 'd':
                    if (arg == null) return "null";
                    if (arg is not (Integer or Long)) throw Mismatch(conv, arg);
                    long v = ((Number)arg).LongValue();
                    // Digits, grouping and the decimal point are always invariant (1,234 and
                    // 1.50), while Java's String.format follows the default locale, which can use
                    // other separators.
                    string d = System.Math.Abs((decimal)v).ToString(flags.Contains(',') ? "#,0" : "0", CultureInfo.InvariantCulture);
                    return Sign(v < 0, flags, d);
                case 'x':
                case 'X':
                case 'o':
                    if (arg == null) return "null";
                    string r = arg switch
                    {
                        Integer i => conv == 'o' ? System.Convert.ToString(i.IntValue(), 8) : i.IntValue().ToString("x", CultureInfo.InvariantCulture),
                        Long l => conv == 'o' ? System.Convert.ToString(l.LongValue(), 8) : l.LongValue().ToString("x", CultureInfo.InvariantCulture),
                        _ => throw Mismatch(conv, arg),
                    };
                    if (flags.Contains('#')) r = (conv == 'o' ? "0" : "0x") + r;
                    return conv == 'X' ? r.ToUpperInvariant() : r;
                case 'f':
                case 'e':
                case 'E':
                    if (arg == null) return "null";
                    if (arg is not (Float or Double)) throw Mismatch(conv, arg);
                    double f = ((Number)arg).DoubleValue();
                    if (double.IsNaN(f) || double.IsInfinity(f)) return double.IsNaN(f) ? "NaN" : f > 0 ? "Infinity" : "-Infinity";
                    int p = precision < 0 ? 6 : precision;
                    string body = conv == 'f'
                        ? System.Math.Abs(f).ToString((flags.Contains(',') ? "#,0" : "0") + (p > 0 ? "." + new string('0', p) : ""), CultureInfo.InvariantCulture)
                        : System.Math.Abs(f).ToString((p > 0 ? "0." + new string('0', p) : "0") + "e+00", CultureInfo.InvariantCulture);
                    return Sign(f < 0 || (f == 0 && double.IsNegative(f)), flags, conv == 'E' ? body.ToUpperInvariant() : body);
                default:
                    // Conversions that java.util.Formatter also has, such as g, a, h, C and the
                    // date and time conversions t and T, throw here.
                    throw new IllegalArgumentException("Conversion = '" + conv + "'");
            }
        }

        static string Sign(bool negative, string flags, string digits)
        {
            if (negative) return flags.Contains('(') ? "(" + digits + ")" : "-" + digits;
            return flags.Contains('+') ? "+" + digits : flags.Contains(' ') ? " " + digits : digits;
        }

        static IllegalArgumentException Mismatch(char conv, Object arg) => new IllegalArgumentException(conv + " != " + arg.GetType().FullName);

        /// <summary>Double.toString / Float.toString: shortest digits, at least one decimal, E notation outside 1e-3..1e7.</summary>
        public static string JavaDouble(double value, bool single)
        {
            if (double.IsNaN(value)) return "NaN";
            if (double.IsInfinity(value)) return value > 0 ? "Infinity" : "-Infinity";
            string r = single ? ((float)value).ToString("R", CultureInfo.InvariantCulture) : value.ToString("R", CultureInfo.InvariantCulture);
            double a = System.Math.Abs(value);
            if (a != 0 && (a < 1e-3 || a >= 1e7))
            {
                // For a float the "E" format keeps seven significant digits, where Float.toString
                // keeps as many as it needs to tell the value from its neighbours; for a double,
                // E16 gives 17 significant digits and only trailing zeros are trimmed, so the
                // result can be longer than the shortest digits Double.toString gives.
                string e = single ? ((float)value).ToString("E", CultureInfo.InvariantCulture) : value.ToString("E16", CultureInfo.InvariantCulture);
                var parts = e.Split('E');
                string mantissa = parts[0].TrimEnd('0');
                if (mantissa.EndsWith(".")) mantissa += "0";
                return mantissa + "E" + int.Parse(parts[1], CultureInfo.InvariantCulture);
            }
            return r.Contains('.') || r.Contains('E') ? r : r + ".0";
        }
    }
}
