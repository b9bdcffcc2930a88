// Stand-in for Android.Text (Mono.Android), the interfaces and constants: Spanned/Spannable/Editable,
// the span flags, input types, text watchers and the event arguments Xamarin raises for them, Layout and
// TextUtils (IndexOf, LastIndexOf, TruncateAt).
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace Android.Text
{
    /// <summary>
    /// Span flags. The low bits say how each end moves when text is inserted there: bits 4-5 for the
    /// start, bits 0-1 for the end; 1 = MARK (stays before inserted text), 2 = POINT (moves after it),
    /// 3 = PARAGRAPH (MARK, but POINT at the end of the buffer; the end must be on a paragraph boundary).
    /// </summary>
    [Flags]
    public enum SpanTypes
    {
        InclusiveExclusive = 0x11,
        MarkMark = 0x11,
        InclusiveInclusive = 0x12,
        MarkPoint = 0x12,
        ExclusiveExclusive = 0x21,
        PointMark = 0x21,
        ExclusiveInclusive = 0x22,
        PointPoint = 0x22,
        Paragraph = 0x33,
        PointMarkMask = 0x33,
        Composing = 0x100,
        Intermediate = 0x200,
        PriorityShift = 16,
        Priority = 0xFF0000,
        UserShift = 24,
        User = unchecked((int)0xFF000000),
    }

    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 0x1,
        ClassNumber = 0x2,
        ClassPhone = 0x3,
        ClassDatetime = 0x4,
        MaskClass = 0xF,
        MaskVariation = 0xFF0,
        MaskFlags = 0xFFF000,
        TextVariationNormal = 0x0,
        TextVariationUri = 0x10,
        TextVariationEmailAddress = 0x20,
        TextVariationPassword = 0x80,
        TextVariationVisiblePassword = 0x90,
        TextFlagCapCharacters = 0x1000,
        TextFlagCapWords = 0x2000,
        TextFlagCapSentences = 0x4000,
        TextFlagMultiLine = 0x20000,
        TextFlagNoSuggestions = 0x80000,
        NumberVariationNormal = 0x0,
        NumberVariationPassword = 0x10,
        NumberFlagSigned = 0x1000,
        NumberFlagDecimal = 0x2000,
    }

    [Flags]
    public enum CapitalizationMode
    {
        Characters = 0x1000,
        Words = 0x2000,
        Sentences = 0x4000,
    }

    [Register("android/text/Spanned", "", "Android.Text.ISpannedInvoker")]
    public partial interface ISpanned : ICharSequence
    {
        /// <summary>The spans of the given kind (all when null) that overlap start..end, by priority, then age.</summary>
        Java.Lang.Object[] GetSpans(int start, int end, Class? type);
        int GetSpanStart(Java.Lang.Object? tag);
        int GetSpanEnd(Java.Lang.Object? tag);
        SpanTypes GetSpanFlags(Java.Lang.Object? tag);
        /// <summary>The first offset after start where a span of the kind begins or ends, else limit.</summary>
        int NextSpanTransition(int start, int limit, Class? type);
    }

    [Register("android/text/Spannable", "", "Android.Text.ISpannableInvoker")]
    public partial interface ISpannable : ISpanned
    {
        void SetSpan(Java.Lang.Object? what, int start, int end, SpanTypes flags);
        void RemoveSpan(Java.Lang.Object? what);
    }

    [Register("android/text/Editable", "", "Android.Text.IEditableInvoker")]
    public partial interface IEditable : ISpannable
    {
        IEditable Append(char text);
        IEditable Append(ICharSequence? text);
        IEditable Append(ICharSequence? text, int start, int end);
        void Clear();
        void ClearSpans();
        IEditable Delete(int st, int en);
        IInputFilter[] GetFilters();
        void SetFilters(IInputFilter[]? filters);
        IEditable Insert(int where, ICharSequence? text);
        IEditable Insert(int where, ICharSequence? text, int start, int end);
        IEditable Replace(int st, int en, ICharSequence? text);
        IEditable Replace(int st, int en, ICharSequence? source, int start, int end);

        // Xamarin's string forms.
        IEditable Append(string? text) => Append(text == null ? null : new Java.Lang.String(text));
        IEditable Insert(int where, string? text) => Insert(where, text == null ? null : new Java.Lang.String(text));
        IEditable Replace(int st, int en, string? text) => Replace(st, en, text == null ? null : new Java.Lang.String(text));
    }

    /// <summary>A span that is not copied when its text is sliced or copied.</summary>
    [Register("android/text/NoCopySpan", "", "Android.Text.INoCopySpanInvoker")]
    public partial interface INoCopySpan : IJavaObject, IJavaPeerable
    {
    }

    /// <summary>Told of every change of an Editable it is attached to (as a span) or registered with.</summary>
    [Register("android/text/TextWatcher", "", "Android.Text.ITextWatcherInvoker")]
    public partial interface ITextWatcher : INoCopySpan
    {
        /// <summary>count characters at start are about to be replaced by after new ones.</summary>
        void BeforeTextChanged(ICharSequence? s, int start, int count, int after);
        /// <summary>count characters at start have just replaced before old ones.</summary>
        void OnTextChanged(ICharSequence? s, int start, int before, int count);
        void AfterTextChanged(IEditable? s);
    }

    [Register("android/text/InputFilter", "", "Android.Text.IInputFilterInvoker")]
    public partial interface IInputFilter : IJavaObject, IJavaPeerable
    {
        /// <summary>
        /// Called when source[start..end) is to replace dest[dstart..dend); returns what to insert instead,
        /// or null to accept the source as it is.
        /// </summary>
        ICharSequence? FilterFormatted(ICharSequence? source, int start, int end, ISpanned? dest, int dstart, int dend);
    }

    /// <summary>Xamarin's arguments of the BeforeTextChanged and TextChanged events.</summary>
    public partial class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char>? text, int start, int beforeCount, int afterCount)
        {
            Text = text;
            Start = start;
            BeforeCount = beforeCount;
            AfterCount = afterCount;
        }

        public IEnumerable<char>? Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    /// <summary>Xamarin's arguments of the AfterTextChanged event.</summary>
    public partial class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable? editable) { Editable = editable; }

        public IEditable? Editable { get; }
    }

    /// <summary>The laid-out form of a text; nothing is laid out here.</summary>
    [Register("android/text/Layout", DoNotGenerateAcw = true)]
    public abstract partial class Layout : Java.Lang.Object
    {
    }

    [Register("android/text/TextUtils", DoNotGenerateAcw = true)]
    public partial class TextUtils : Java.Lang.Object
    {
        public static int IndexOf(ICharSequence? s, char ch) => IndexOf(s, ch, 0);

        public static int IndexOf(ICharSequence? s, char ch, int start) => IndexOf(s, ch, start, s?.Length() ?? 0);

        /// <summary>The first index of ch in start..end-1, or -1.</summary>
        public static int IndexOf(ICharSequence? s, char ch, int start, int end)
        {
            string text = s?.ToString() ?? throw new NullPointerException();
            start = System.Math.Max(start, 0);
            end = System.Math.Min(end, text.Length);
            return start >= end ? -1 : text.IndexOf(ch, start, end - start);
        }

        public static int LastIndexOf(ICharSequence? s, char ch) => LastIndexOf(s, ch, (s?.Length() ?? 0) - 1);

        public static int LastIndexOf(ICharSequence? s, char ch, int last) => LastIndexOf(s, ch, 0, last);

        /// <summary>The last index of ch in start..last (both included, last clipped to the text), or -1.</summary>
        public static int LastIndexOf(ICharSequence? s, char ch, int start, int last)
        {
            string text = s?.ToString() ?? throw new NullPointerException();
            start = System.Math.Max(start, 0);
            last = System.Math.Min(last, text.Length - 1);
            return last < start ? -1 : text.LastIndexOf(ch, last, last - start + 1);
        }

        /// <summary>Where a TextView shortens text that does not fit.</summary>
        [Register("android/text/TextUtils$TruncateAt", DoNotGenerateAcw = true)]
        public sealed partial class TruncateAt : Java.Lang.Object
        {
            TruncateAt(string name) { this.name = name; }
            readonly string name;

            public static TruncateAt Start { get; } = new("START");
            public static TruncateAt Middle { get; } = new("MIDDLE");
            public static TruncateAt End { get; } = new("END");

            public string Name() => name;
            public override string ToString() => name;
        }
    }
}
