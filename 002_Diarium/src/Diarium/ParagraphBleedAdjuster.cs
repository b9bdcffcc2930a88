/*
 * Records where a list span ended before a deletion at the end of the text, and puts the end back
 * there when text is next inserted. This keeps a paragraph span from growing over the new text.
 * The state is held in each span's endBeforeBleed, where -1 means nothing is recorded.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Text;
using Java.Lang;
using MeltaRo;

namespace Diarium
{
	internal sealed class ParagraphBleedAdjuster : Java.Lang.Object, ITextWatcher, INoCopySpan
	{
		public void BeforeTextChanged(ICharSequence? s, int start, int before, int after)
		{
			if (start == 0 || before == 0 || (s as ISpannable) is not { } spannable)
				return;

			// Only deletions that reach the end of the text count. Example: "ab\nc" with "c"
			// deleted gives start 3 + before 1 = 4, the full length.
			if (start + before < spannable.Length())
				return;

			if (spannable.CharAt(start - 1) != '\n')
				return;

			// Selects spans that close exactly at the newline's end, such as a span at [0,3) in
			// "ab\nc", which records 3.
			foreach (var span in ListFormatter.GetListSpans(spannable, start - 1, start).Where(x => spannable.GetSpanStart(x) < start && spannable.GetSpanEnd(x) == start))
				span.endBeforeBleed = start;
		}

		// after the character is deleted, text watchers are notified again:
		public void OnTextChanged(ICharSequence? s, int start, int before, int after)
		{
			if (after == 0 || (s as ISpannable) is not { } spannable)
				return;

			foreach (var span in ListFormatter.GetListSpans(spannable, start, start).Where(x => x.endBeforeBleed != -1))
			{
				try
				{
					spannable.SetSpan(span, spannable.GetSpanStart(span), span.endBeforeBleed, SpanTypes.Paragraph);
				}
				catch (IllegalArgumentException rx)
				{
					MeltaRo.Tools.LogException(rx, nameof(ParagraphBleedAdjuster) + '.' + nameof(OnTextChanged), new Dictionary<string, object?>
					{
						["spannable.Length"] = spannable.Length()
					}, true);
				}
				catch (RuntimeException rx)
				{
					MeltaRo.Tools.LogException(rx, nameof(ParagraphBleedAdjuster) + '.' + nameof(OnTextChanged), new Dictionary<string, object?>
					{
						["spannable.Length"] = spannable.Length()
					}, true);
				}

				// The value is cleared even when SetSpan threw, so a failed end is not retried.
				span.endBeforeBleed = -1;
			}
		}

		public void AfterTextChanged(IEditable? e)
		{
		}
	}
}
