using System;
using System.Linq;
using Android.Text;
using Android.Text.Style;
using Java.Lang;
using MeltaRo;

namespace Diarium
{
	/// <summary>
	/// Before a deletion, removes list spans that start right after a removed newline and end
	/// within the kept paragraph, so they don't attach to the merged paragraph.
	/// </summary>
	sealed class ParagraphCollapseRemover : Java.Lang.Object, ITextWatcher, INoCopySpan
	{
		// pretty much copied from ParagraphBleedAdjuster, as it adjusts spans after the end of the paragraph off the paragraph text (opposite of bleeding), too
		public void BeforeTextChanged(ICharSequence? s, int start, int before, int after)
		{
			var removedText = s?.SubSequenceFormatted(start, start + before) as ISpanned;
			var spannable = s as ISpannable;

			var existingSpans = spannable!.GetSpans(start, start + before, ListSpan.JavaClass);

			if (existingSpans.Length == 0 && start + before >= s!.Length())
				return;

			// collapsed = the char(s) removed don't include the end of the paragraph
			int endOfTextToKeepIndex = TextUtils.IndexOf(s!, '\n', start + before);

			if (endOfTextToKeepIndex == -1)
				endOfTextToKeepIndex = s!.Length();

			// START BY GOING BACKWARDS - EVERY <SPAN_START> IS THE FIRST CHARACTER AFTER THE <LAST NEWLINE> + `1`!
			int lastNewlineIndex = removedText!.Length();
			do
			{
				// .end is one after the text it applies to
				lastNewlineIndex = TextUtils.LastIndexOf(removedText!, '\n', lastNewlineIndex - 1);

				if (lastNewlineIndex == -1)
					break;

				// Needs at least one character after the newline in the current text.
				if (start + lastNewlineIndex + 2 <= s!.Length())
				{
					var spans = start + lastNewlineIndex + 1 < s!.Length()
						// collapsed reply
						? (((s as ISpanned)!.SubSequenceFormatted(start + lastNewlineIndex + 1, start + lastNewlineIndex + 2) as ISpanned)!.GetSpans(0, 1, ListSpan.JavaClass))
						// 'regular' previously undeleted reply
						: removedText.GetSpans(lastNewlineIndex + 1, lastNewlineIndex + 1, ListSpan.JavaClass);

					// For example, if endOfTextToKeepIndex is 10, spans ending at 11 or earlier
					// are removed.
					var spanEnd = endOfTextToKeepIndex + 1; // +1 because the span can start after the final newline of the paragraph (because of the nbsp)

					// remove the existing spans
					foreach (var span in spans.Where(x => spannable.GetSpanStart(x) == start + lastNewlineIndex + 1))
						if (spannable.GetSpanEnd(span) <= spanEnd)
							spannable.RemoveSpan(span);
				}

			} while (lastNewlineIndex > -1);
		}

		public void OnTextChanged(ICharSequence? s, int start, int before, int after) { }
		public void AfterTextChanged(IEditable? s)
		{
			const char NonBreakingSpace = '\u200B';

			var count = s!.Length();

			// Only acts when the text ends in the marker character. Empty text maps to '\n' and
			// exits.
			if ((count == 0 ? '\n' : s.CharAt(count - 1)) != NonBreakingSpace)
				return;

			var spans = (s as ISpanned)!.GetSpans(0, count, ListSpan.JavaClass);

			// Keeps one list span per end offset, which drops duplicates left at the marker.
			foreach (var duplicateGroup in spans.GroupBy(s.GetSpanEnd))
				foreach (var duplicate in duplicateGroup.Skip(1))
					s.RemoveSpan(duplicate);
		}
	}
}
