/*
 * When a deletion reaches the end of the text, records the start of any list span that begins at
 * the deletion point. On the next insertion, that start is reapplied to spans at the text's end,
 * through each span's startBeforeCollapse, where -1 means unset.
 */
using System.Linq;
using Android.Text;
using Java.Lang;

namespace Diarium
{
	internal sealed class ParagraphCollapseAdjuster : Java.Lang.Object, ITextWatcher, INoCopySpan
	{
		public void BeforeTextChanged(ICharSequence? s, int start, int before, int after)
		{
			if (before == 0 || (s as ISpannable) is not { } spannable)
				return;

			if (start + before < spannable.Length())
				return;

			foreach (var span in ListFormatter.GetListSpans(spannable, start, start).Where(x => spannable.GetSpanStart(x) == start && spannable.GetSpanEnd(x) > start))
				span.startBeforeCollapse = start;
		}

		// after the character is deleted, text watchers are notified again:
		public void OnTextChanged(ICharSequence s, int start, int before, int after)
		{
			if (after == 0 || (s as ISpannable) is not { } spannable)
				return;

			int spannableLength = spannable.Length();

			foreach (var span in ListFormatter.GetListSpans(spannable, spannableLength, spannableLength).Where(x => x.startBeforeCollapse != -1))
			{
				int existingSpanEnd = spannable.GetSpanEnd(span);

				// A span that ends before the text's end is skipped and keeps its recorded start
				// for a later insertion.
				if (spannableLength > existingSpanEnd)
					continue;

				spannable.SetSpan(span, span.startBeforeCollapse, existingSpanEnd, SpanTypes.Paragraph);
				span.startBeforeCollapse = -1;
			}
		}

		public void AfterTextChanged(IEditable? e)
		{
		}
	}
}
