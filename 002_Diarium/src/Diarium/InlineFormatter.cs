using Android.Text;
using Android.Text.Style;
using Java.Lang;

namespace Diarium
{
    /// <summary>
    /// The inline formatting of editor text: which character spans count as formatting (spans
    /// flagged Composing are the keyboard's or the search preview's marks, not the user's), joining
    /// spans of the same format, and switching a format on or off for a range.
    /// </summary>
    internal static class InlineFormatter
    {
        /// <summary>
        /// The Java class of every character span (the base of bold, italic, underline,
        /// strikethrough, colour and link spans).
        /// </summary>
        public static readonly Class CharacterStyleClass = Class.FromType(typeof(CharacterStyle));

        public static bool IsComposing(Java.Lang.Object span, ISpanned text) =>
            (text.GetSpanFlags(span) & SpanTypes.Composing) == SpanTypes.Composing;

        /// <summary>
        /// The span as user underline, or null (for other spans and the keyboard's composing
        /// underline).
        /// </summary>
        public static UnderlineSpan AsUnderlineSpan(Java.Lang.Object span, ISpanned text) =>
            span is UnderlineSpan underline && !IsComposing(span, text) ? underline : null;

        /// <summary>
        /// The span as user highlight (a background colour), or null; search hits are marked with
        /// composing background spans and are not highlights.
        /// </summary>
        public static BackgroundColorSpan AsHighlightSpan(Java.Lang.Object span, ISpanned text) =>
            span is BackgroundColorSpan background && !IsComposing(span, text) ? background : null;

        /// <summary>
        /// The span as user text colour, or null (the search preview's text colour is composing).
        /// </summary>
        public static ForegroundColorSpan AsForegroundSpan(Java.Lang.Object span, ISpanned text) =>
            span is ForegroundColorSpan foreground && !IsComposing(span, text) ? foreground : null;

        /// <summary>
        /// What makes two spans the same format (null for spans that are no formatting).
        /// </summary>
        private static string FormatKey(Java.Lang.Object span) => span switch
        {
            StyleSpan style => "style:" + (int)style.Style,
            UnderlineSpan => "u",
            StrikethroughSpan => "s",
            ForegroundColorSpan foreground => "color:" + foreground.ForegroundColor,
            BackgroundColorSpan background => "background:" + background.BackgroundColor,
            URLSpan url => "a:" + url.URL,
            _ => null,
        };

        /// <summary>
        /// Whether two spans are the same format (kind and value).
        /// </summary>
        public static bool IsSameFormat(Java.Lang.Object a, Java.Lang.Object b) => FormatKey(a) is { } key && key == FormatKey(b);

        /// <summary>
        /// Joins the spans of one format that touch or overlap into one, so e.g. two bold runs
        /// written next to each other become one run (and one element when written as HTML).
        /// </summary>
        public static void MergeInlineSpans(ISpannable text)
        {
            var groups = text.GetSpans(0, text.Length(), CharacterStyleClass)
                .Where(span => !IsComposing(span, text) && FormatKey(span) != null)
                .GroupBy(FormatKey);

            foreach (var group in groups)
            {
                var spans = group.OrderBy(text.GetSpanStart).ThenByDescending(text.GetSpanEnd).ToList();
                Java.Lang.Object current = spans[0];
                int start = text.GetSpanStart(current), end = text.GetSpanEnd(current);

                foreach (var span in spans.Skip(1))
                {
                    int spanStart = text.GetSpanStart(span), spanEnd = text.GetSpanEnd(span);
                    if (spanStart <= end)
                    {
                        text.RemoveSpan(span);
                        if (spanEnd > end)
                        {
                            end = spanEnd;
                            text.SetSpan(current, start, end, text.GetSpanFlags(current));
                        }
                    }
                    else
                    {
                        current = span;
                        start = spanStart;
                        end = spanEnd;
                    }
                }
            }
        }

        /// <summary>
        /// The user formatting spans of the format that cover the whole range (for an empty range:
        /// that touch the position).
        /// </summary>
        public static List<Java.Lang.Object> GetFormatSpans(ISpanned text, Java.Lang.Object format, int start, int end)
        {
            return SpansOf(text, FormatKey(format), start, end)
                .Where(span => text.GetSpanStart(span) <= start && text.GetSpanEnd(span) >= end)
                .ToList();
        }

        /// <summary>
        /// The user formatting spans of the format (its FormatKey) that lie in the range or touch it.
        /// </summary>
        private static IEnumerable<Java.Lang.Object> SpansOf(ISpanned text, string key, int start, int end) =>
            text.GetSpans(start, end, CharacterStyleClass).Where(span => !IsComposing(span, text) && FormatKey(span) == key);

        /// <summary>
        /// Whether the whole range already has the format.
        /// </summary>
        public static bool HasFormat(ISpanned text, Java.Lang.Object format, int start, int end) =>
            start < end
                ? CoveredLength(text, format, start, end) == end - start
                : GetFormatSpans(text, format, start, end).Any(span => text.GetSpanStart(span) < start || text.GetSpanEnd(span) > end || start == text.GetSpanEnd(span));

        private static int CoveredLength(ISpanned text, Java.Lang.Object format, int start, int end)
        {
            var covered = new bool[end - start];
            foreach (var span in SpansOf(text, FormatKey(format), start, end))
                for (int i = System.Math.Max(start, text.GetSpanStart(span)); i < System.Math.Min(end, text.GetSpanEnd(span)); i++)
                    covered[i - start] = true;
            return covered.Count(x => x);
        }

        /// <summary>
        /// Switches the format for the range: off where the whole range has it, else on for the whole
        /// range. Spans reaching outside the range keep their outside parts. format is a template
        /// span; a new span of its kind is set.
        /// </summary>
        public static void ToggleFormat(ISpannable text, Java.Lang.Object format, int start, int end)
        {
            if (start >= end)
                return;

            bool remove = HasFormat(text, format, start, end);

            // Clip every span of the format out of the range, keeping the parts before and after.
            foreach (var span in SpansOf(text, FormatKey(format), start, end).ToList())
            {
                int spanStart = text.GetSpanStart(span), spanEnd = text.GetSpanEnd(span);
                if (spanEnd <= start || spanStart >= end)
                    continue;
                text.RemoveSpan(span);
                if (spanStart < start)
                    text.SetSpan(Copy(span), spanStart, start, SpanTypes.ExclusiveExclusive);
                if (spanEnd > end)
                    text.SetSpan(Copy(span), end, spanEnd, SpanTypes.ExclusiveExclusive);
            }

            if (!remove)
                text.SetSpan(Copy(format), start, end, SpanTypes.ExclusiveExclusive);

            MergeInlineSpans(text);
        }

        /// <summary>
        /// A new span of the same format.
        /// </summary>
        public static CharacterStyle Copy(Java.Lang.Object span) => span switch
        {
            StyleSpan style => new StyleSpan(style.Style),
            UnderlineSpan => new UnderlineSpan(),
            StrikethroughSpan => new StrikethroughSpan(),
            ForegroundColorSpan foreground => new ForegroundColorSpan(foreground.ForegroundColor),
            BackgroundColorSpan background => new BackgroundColorSpan(background.BackgroundColor),
            URLSpan url => new URLSpan(url.URL),
            _ => throw new ArgumentException("Not a formatting span: " + span?.GetType().Name, nameof(span)),
        };
    }
}
