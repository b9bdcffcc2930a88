// Stand-in for Android.Text.Style (Mono.Android): the span objects the app puts on text (style, underline,
// strikethrough, colours, links, leading margins) and the interfaces that group them. They keep the values
// they are given; nothing is drawn.
using Android.Graphics;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace Android.Text.Style
{
    [Register("android/text/style/ParagraphStyle", "", "Android.Text.Style.IParagraphStyleInvoker")]
    public partial interface IParagraphStyle : IJavaObject, IJavaPeerable
    {
    }

    [Register("android/text/style/UpdateAppearance", "", "Android.Text.Style.IUpdateAppearanceInvoker")]
    public partial interface IUpdateAppearance : IJavaObject, IJavaPeerable
    {
    }

    [Register("android/text/style/UpdateLayout", "", "Android.Text.Style.IUpdateLayoutInvoker")]
    public partial interface IUpdateLayout : IUpdateAppearance
    {
    }

    [Register("android/text/style/LeadingMarginSpan", "", "Android.Text.Style.ILeadingMarginSpanInvoker")]
    public partial interface ILeadingMarginSpan : IParagraphStyle
    {
        int GetLeadingMargin(bool first);
        void DrawLeadingMargin(Canvas? c, Paint? p, int x, int dir, int top, int baseline, int bottom, ICharSequence? text, int start, int end, bool first, Layout? layout);
    }

    /// <summary>A span that changes how characters look.</summary>
    [Register("android/text/style/CharacterStyle", DoNotGenerateAcw = true)]
    public abstract partial class CharacterStyle : Java.Lang.Object
    {
    }

    /// <summary>A character span that also changes how big characters are.</summary>
    [Register("android/text/style/MetricAffectingSpan", DoNotGenerateAcw = true)]
    public abstract partial class MetricAffectingSpan : CharacterStyle, IUpdateLayout
    {
    }

    [Register("android/text/style/StyleSpan", DoNotGenerateAcw = true)]
    public partial class StyleSpan : MetricAffectingSpan
    {
        public StyleSpan(TypefaceStyle style) { Style = style; }

        public TypefaceStyle Style { get; }
    }

    [Register("android/text/style/UnderlineSpan", DoNotGenerateAcw = true)]
    public partial class UnderlineSpan : CharacterStyle, IUpdateAppearance
    {
    }

    [Register("android/text/style/StrikethroughSpan", DoNotGenerateAcw = true)]
    public partial class StrikethroughSpan : CharacterStyle, IUpdateAppearance
    {
    }

    [Register("android/text/style/ForegroundColorSpan", DoNotGenerateAcw = true)]
    public partial class ForegroundColorSpan : CharacterStyle, IUpdateAppearance
    {
        public ForegroundColorSpan(int color) { ForegroundColor = color; }

        public int ForegroundColor { get; }
    }

    [Register("android/text/style/BackgroundColorSpan", DoNotGenerateAcw = true)]
    public partial class BackgroundColorSpan : CharacterStyle, IUpdateAppearance
    {
        public BackgroundColorSpan(int color) { BackgroundColor = color; }

        public int BackgroundColor { get; }
    }

    /// <summary>A span the user can tap; the tap itself (OnClick with the view) belongs to the view side.</summary>
    [Register("android/text/style/ClickableSpan", DoNotGenerateAcw = true)]
    public abstract partial class ClickableSpan : CharacterStyle, IUpdateAppearance
    {
    }

    [Register("android/text/style/URLSpan", DoNotGenerateAcw = true)]
    public partial class URLSpan : ClickableSpan
    {
        public URLSpan(string? url) { URL = url; }

        public string? URL { get; }
    }

    /// <summary>LeadingMarginSpan.Standard: the same margin on every line, or one for the first and one for the rest.</summary>
    [Register("android/text/style/LeadingMarginSpan$Standard", DoNotGenerateAcw = true)]
    public partial class LeadingMarginSpanStandard : Java.Lang.Object, ILeadingMarginSpan
    {
        readonly int first, rest;

        public LeadingMarginSpanStandard(int every) : this(every, every) { }

        public LeadingMarginSpanStandard(int first, int rest)
        {
            this.first = first;
            this.rest = rest;
        }

        public virtual int GetLeadingMargin(bool first) => first ? this.first : rest;

        public virtual void DrawLeadingMargin(Canvas? c, Paint? p, int x, int dir, int top, int baseline, int bottom, ICharSequence? text, int start, int end, bool first, Layout? layout)
        {
        }
    }
}
