// Stand-in for the input filters of Android.Text (Mono.Android: InputFilter.AllCaps, InputFilter.LengthFilter)
// and for Android.Text.Method (key listeners that accept only some characters, LinkMovementMethod).
using System;
using System.Linq;
using System.Text;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace Android.Text
{
    /// <summary>Turns lower-case letters that are typed or pasted into capitals, keeping the spans.</summary>
    [Register("android/text/InputFilter$AllCaps", DoNotGenerateAcw = true)]
    public partial class InputFilterAllCaps : Java.Lang.Object, IInputFilter
    {
        public virtual ICharSequence? FilterFormatted(ICharSequence? source, int start, int end, ISpanned? dest, int dstart, int dend)
        {
            if (source == null) return null;
            string text = source.ToString().Substring(start, end - start);
            string upper = text.ToUpperInvariant();
            if (upper == text) return null;
            var result = new SpannableString(upper);
            result.AddSpans(SpanTable.Slice(source, start, end));
            return result;
        }
    }

    /// <summary>Keeps the text at most Max characters long: what is inserted is cut to what fits.</summary>
    [Register("android/text/InputFilter$LengthFilter", DoNotGenerateAcw = true)]
    public partial class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int max) { Max = max; }

        public int Max { get; }

        public virtual ICharSequence? FilterFormatted(ICharSequence? source, int start, int end, ISpanned? dest, int dstart, int dend)
        {
            int keep = Max - ((dest?.Length() ?? 0) - (dend - dstart));
            if (keep <= 0) return new Java.Lang.String("");
            if (keep >= end - start) return null;
            keep += start;
            if (char.IsHighSurrogate(source!.CharAt(keep - 1)) && --keep == start) return new Java.Lang.String("");
            return source.SubSequenceFormatted(start, keep);
        }
    }
}

namespace Android.Text.Method
{
    [Register("android/text/method/KeyListener", "", "Android.Text.Method.IKeyListenerInvoker")]
    public partial interface IKeyListener : IJavaObject, IJavaPeerable
    {
        InputTypes InputType { get; }
    }

    [Register("android/text/method/MovementMethod", "", "Android.Text.Method.IMovementMethodInvoker")]
    public partial interface IMovementMethod : IJavaObject, IJavaPeerable
    {
    }

    [Register("android/text/method/BaseKeyListener", DoNotGenerateAcw = true)]
    public abstract partial class BaseKeyListener : Java.Lang.Object, IKeyListener
    {
        public abstract InputTypes InputType { get; }
    }

    /// <summary>A key listener that lets only its accepted characters through, as a filter of the text.</summary>
    [Register("android/text/method/NumberKeyListener", DoNotGenerateAcw = true)]
    public abstract partial class NumberKeyListener : BaseKeyListener, IInputFilter
    {
        protected abstract char[]? GetAcceptedChars();

        /// <summary>
        /// When characters are removed, a plain string is returned and the source's spans are lost;
        /// Android keeps them for spanned input.
        /// </summary>
        public virtual ICharSequence? FilterFormatted(ICharSequence? source, int start, int end, ISpanned? dest, int dstart, int dend)
        {
            if (source == null) return null;
            var accepted = GetAcceptedChars() ?? System.Array.Empty<char>();
            string text = source.ToString().Substring(start, end - start);
            if (text.All(c => System.Array.IndexOf(accepted, c) >= 0)) return null;
            var kept = new StringBuilder();
            foreach (char c in text)
                if (System.Array.IndexOf(accepted, c) >= 0) kept.Append(c);
            return new Java.Lang.String(kept.ToString());
        }
    }

    [Register("android/text/method/DigitsKeyListener", DoNotGenerateAcw = true)]
    public partial class DigitsKeyListener : NumberKeyListener
    {
        readonly char[] accepted;
        readonly InputTypes inputType;

        public DigitsKeyListener() : this(false, false) { }

        /// <summary>
        /// This stub checks only which characters are typed; Android's DigitsKeyListener also lets
        /// a sign through only at the start and allows a single decimal point.
        /// </summary>
        public DigitsKeyListener(bool sign, bool @decimal)
            : this("0123456789" + (sign ? "-+" : "") + (@decimal ? "." : ""),
                   InputTypes.ClassNumber | (sign ? InputTypes.NumberFlagSigned : 0) | (@decimal ? InputTypes.NumberFlagDecimal : 0)) { }

        DigitsKeyListener(string accepted, InputTypes inputType)
        {
            this.accepted = accepted.ToCharArray();
            this.inputType = inputType;
        }

        public static DigitsKeyListener GetInstance() => new DigitsKeyListener();

        public static DigitsKeyListener GetInstance(bool sign, bool @decimal) => new DigitsKeyListener(sign, @decimal);

        /// <summary>A listener for exactly these characters: a number keyboard when they are digits, signs and separators, else text.</summary>
        public static DigitsKeyListener GetInstance(string? accepted)
        {
            accepted ??= "";
            bool number = accepted.All(c => char.IsAsciiDigit(c) || c is '-' or '+' or '.' or ',');
            var type = !number ? InputTypes.ClassText
                : InputTypes.ClassNumber | (accepted.IndexOfAny(new[] { '-', '+' }) >= 0 ? InputTypes.NumberFlagSigned : 0) | (accepted.IndexOfAny(new[] { '.', ',' }) >= 0 ? InputTypes.NumberFlagDecimal : 0);
            return new DigitsKeyListener(accepted, type);
        }

        protected override char[]? GetAcceptedChars() => accepted;

        public override InputTypes InputType => inputType;
    }

    /// <summary>Lets links (URLSpans) in a text view be followed; the tap itself belongs to the view side.</summary>
    [Register("android/text/method/LinkMovementMethod", DoNotGenerateAcw = true)]
    public partial class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        /// <summary>
        /// No touch handling exists in this stub, so tapping a link does nothing; only the shared
        /// instance is provided.
        /// </summary>
        static LinkMovementMethod? instance;

        public static IMovementMethod Instance => instance ??= new LinkMovementMethod();
    }
}
