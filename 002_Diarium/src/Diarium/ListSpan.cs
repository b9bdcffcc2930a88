using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Java.Lang;
using System.Collections.Generic;
using System.Linq;

namespace Diarium
{

    /// <summary>
    /// span for text in an ordered HTML list
    /// </summary>
    internal sealed class OrderedListSpan : ListSpan;

    /// <summary>
    /// span for text in an unordered HTML list
    /// </summary>
    internal sealed class UnorderedListSpan : ListSpan;

    /// <summary>
    ///  a leading margin span for ordered and unordered HTML lists
    /// <remarks>https://stackoverflow.com/a/51567252</remarks>
    /// </summary>
    internal class ListSpan : LeadingMarginSpanStandard
    {
        /// <summary>
        /// used for <see cref="MyHtml.TagHandler"/>
        /// </summary>
        public int endBeforeBleed = -1;

        /// <summary>
        /// used for <see cref="MyHtml.TagHandler"/>
        /// </summary>
        public int startBeforeCollapse = -1;

        /// <summary>
        /// the width of the gap between the lead and the text
        /// </summary>
        int leadWidth = (int)(2.2 *
            TypedValue.ApplyDimension(ComplexUnitType.Sp, (float)Settings.FontSize,
                Android.Content.Res.Resources.System.DisplayMetrics));

        /// <summary>
        /// the Java class of this instance (the override of <see cref="Java.Lang.Object.GetClass"/> makes it hard to get)
        /// </summary>
        public static readonly Class JavaClass = Class.FromType(typeof(ListSpan));

        public ListSpan() : base(0)
        {
        }

        /// <summary>
        /// see <see cref="LeadingMarginSpanStandard.GetLeadingMargin"/>
        /// </summary>
        public override int GetLeadingMargin(bool first) => leadWidth;

        /// <summary>
        /// draws the gap before the text on the first line where x is the
        /// left of margin or (in rtl) the right
        /// </summary>
        /// <remarks>
        /// See https://android.googlesource.com/platform/frameworks/base/+/master/core/java/android/text/Layout.java#2339
        /// </remarks>
        public override void DrawLeadingMargin(Canvas? c, Paint? p, int x, int dir, int top, int baseline, int bottom,
            ICharSequence? text, int start, int end, bool first, Android.Text.Layout? layout)
        {
            if (!first)
            {
                return;
            }

            // marker for unordered lists
            string? lead = "•";

            if (this is OrderedListSpan ordered)
            {
                // find number
                if (text is not Android.Text.ISpanned spanned)
                {
                    // Without span data the span start is -1, so the loop is skipped and the
                    // number stays 1.
                    spanned = new Android.Text.SpannedString(text);
                }

                int position = spanned.GetSpanStart(this);
                int number = 1;

                // Each pass jumps past the next line break, so the count grows by one per line
                // between the span start and this line; a line starting 2 breaks into the span is
                // numbered 3. A position of -1 stops the loop.
                while (position != -1 && position < start)
                {
                    // IndexOf returns -1 when no break follows, so position becomes 0 and stays
                    // below start; the number keeps growing until the condition fails.
                    position = TextUtils.IndexOf(text, '\n', position) + 1;
                    number++;
                }

                // marker for ordered lists
                lead = Java.Lang.String.Format(dir < 0 ? ".%d" : "%d.", number);
            }

            // https://stackoverflow.com/a/35367127
            float width = p.MeasureText(lead);
            // The marker ends three quarters of the way into the margin, leaving a quarter as a
            // gap before the text.
            float bulletsHorizontalShift = leadWidth * 0.75f;

            float leftPos;
            if (dir < 0)
            {
                // In right-to-left layout x is the right edge of the margin, so the marker is
                // drawn leftwards from it.
                leftPos = x - bulletsHorizontalShift;
            }
            else
            {
                // In left-to-right layout this is measured from 0 instead of from x.
                leftPos = bulletsHorizontalShift - width;
            }

            c.DrawText(lead, leftPos, baseline, p);
        }
    }

    internal static class ListFormatter
    {
        /// <summary>
        /// Gets The list type of the text
        /// </summary>
        public static ListType GetListType(
            this IEditable editable, int start, int end)
        {
            foreach (Java.Lang.Object span in editable.GetSpans(start, end, ListSpan.JavaClass))
            {
                (int spanStart, int spanEnd) = MyHtml.GetSpanBounds(editable, span);

                // list types only match the text when it fills their span
                if (spanStart > start || spanEnd < end)
                {
                    // The first span that does not cover the whole range decides the result, even
                    // if a later span would cover it.
                    return ListType.None;
                }

                // A span that ends exactly at end counts only when end reaches the text length;
                // otherwise the range stops on the span's closing edge and the span is skipped.
                if (spanEnd != end || end >= editable.Length())
                {
                    if (span is OrderedListSpan)
                    {
                        return ListType.Ordered;
                    }

                    if (span is UnorderedListSpan)
                    {
                        return ListType.Unordered;
                    }
                }
            }

            return ListType.None;
        }

        /// <summary>
        /// Toggles the given list type on the selected text.
        /// </summary>
        public static void ToggleListInternal(
            this IEditable editable, ListType listType,
            int selectionStart, int selectionEnd)
        {
            // if the detected list type matches the requested type, remove it
            // intention is that if the cursor is in text, the button reads “ol”
            // and the user presses that button, the list formatting is removed
            if (listType != ListType.None &&
                editable.GetListType(selectionStart,
                selectionEnd) == listType)
            {
                // None skips adding a span below, so the same button both sets and clears a list
                // type.
                listType = ListType.None;
            }

            // set formatting start to the text after the line break before
            int listStart = TextUtils.LastIndexOf(editable, '\n', selectionStart - 1) + 1;

            // set formatting end to the next line break
            int listEnd = TextUtils.IndexOf(editable, '\n', selectionEnd) + 1;

            // if the selection is the length of the text then there is no line break there
            if (listEnd == 0)
            {
                listEnd = editable.Length();
            }

            // if the selection is empty, make sure existing formatting is removed
            if (listType != ListType.None && selectionEnd == selectionStart)
            {
                // For an empty selection the range widens to every list span touching the line, so
                // the following removal clears all of them.
                foreach (var span in editable.GetSpans(listStart, listEnd, ListSpan.JavaClass))
                {
                    listStart = System.Math.Min(listStart, editable.GetSpanStart(span));
                    listEnd = System.Math.Max(listEnd, editable.GetSpanEnd(span));
                }
            }

            // Remove any existing list spans in format range and re-add any outside the range
            foreach (var span in editable.GetSpans(listStart, listEnd, ListSpan.JavaClass))
            {
                (int start, int end) = MyHtml.GetSpanBounds(editable, span);
                // Each span touching the range is removed whole; the parts before listStart and
                // after listEnd come back as new spans of the same type.
                editable.RemoveSpan(span);
                if (start < listStart)
                {
                    var listSpan = span is OrderedListSpan
                        ? (ListSpan)new OrderedListSpan()
                        : new UnorderedListSpan();
                    // Paragraph spans must start and end at line boundaries; listStart always
                    // follows a line break or is 0.
                    editable.SetSpan(listSpan, start, listStart, SpanTypes.Paragraph);
                }
                if (end > listEnd)
                {
                    var listSpan = span is OrderedListSpan
                        ? (ListSpan)new OrderedListSpan()
                        : new UnorderedListSpan();
                    editable.SetSpan(listSpan, listEnd, end, SpanTypes.Paragraph);
                }
            }

            // add new list span
            // (list spans can and should overlap)
            ListSpan? listSpanAdd = listType switch
            {
                ListType.None => null,
                ListType.Ordered => new OrderedListSpan(),
                _ => new UnorderedListSpan()
            };

            if (listSpanAdd != null)
            {
                editable.SetSpan(listSpanAdd, listStart, listEnd, SpanTypes.Paragraph);
            }

            // Runs before merging so the spans already include any marker it adds.
            EndOfBufferMarkerAdder.EnsureEndOfTextMarker(editable, false, true);
            editable.MergeListSpans();
        }

        /// <summary>
        /// Iterate through spannable to merge consecutive list spans of the same type
        /// </summary>
        /// <remarks>
        /// based on https://android.googlesource.com/platform/frameworks/base/+/master/core/java/android/text/Html.java#2123
        /// </remarks>
        public static void MergeListSpans(this IEditable editable)
        {
            int next;
            UnorderedListSpan? lastUl = null;
            OrderedListSpan? lastOl = null;

            // next is assigned from NextSpanTransition before each step, so the loop moves from
            // one span boundary to the next.
            for (int i = 0; i < editable.Length(); i = next)
            {
                next = editable.NextSpanTransition(i, editable.Length(), ListSpan.JavaClass);
                var listSpans = editable.GetSpans(i, next, ListSpan.JavaClass);
                // One span can be returned for several consecutive ranges; TryMerge treats the
                // repeat as the same span.
                foreach (var span in listSpans)
                {
                    if (span is UnorderedListSpan unordered)
                        lastUl = editable.TryMerge(lastUl, unordered);
                    else if (span is OrderedListSpan ordered)
                        lastOl = editable.TryMerge(lastOl, ordered);
                }
            }
        }

        /// <summary>
        /// <param name="editable"></param>
        /// <param name="lastSpan">removed if the same as `span`; returned if merged with `span`</param>
        /// <param name="span">the span to merge</param>
        /// <typeparam name="T">the type of the span</typeparam>
        /// </summary>
        private static T TryMerge<T>(this IEditable editable,
            T? lastSpan, T span) where T : ListSpan
        {
            if (lastSpan == span)
            {
                // The repeat is removed here and the caller sets its own result to span, so the
                // reference lives on.
                editable.RemoveSpan(lastSpan);
            }

            if (lastSpan == span || lastSpan == null)
            {
                return span;
            }

            // Only spans that touch exactly are joined; a gap of even one character keeps them
            // apart.
            if (editable.GetSpanEnd(lastSpan) == editable.GetSpanStart(span))
            {
                int start = editable.GetSpanStart(lastSpan);
                int end = editable.GetSpanEnd(span);
                // The earlier span grows to cover both and keeps its flags, so the later span can
                // be dropped.
                editable.SetSpan(lastSpan, start, end, editable.GetSpanFlags(lastSpan));
                editable.RemoveSpan(span);
                return lastSpan;
            }
            return span;
        }

        /// <summary>
        /// Cast the array returned by <see cref="ISpanned.GetSpans(int, int, Class)"/> with JavaClass to this type
        /// <param name="spannable"></param>
        /// <param name="start">the start of the range to search</param>
        /// <param name="end">the end of the range to search</param>
        /// </summary>
        public static IEnumerable<ListSpan> GetListSpans(
            this ISpanned spannable, int start, int end) =>
                spannable.GetSpans(start, end, ListSpan.JavaClass).Cast<ListSpan>();
    }
}
