using System.Linq;
using Android.Text;
using Android.Text.Style;
using Java.Lang;

namespace Diarium
{
	internal sealed class EndOfBufferMarkerAdder : Java.Lang.Object, ITextWatcher, INoCopySpan
	{
		bool deletedSecondLastLine;

		public void BeforeTextChanged(ICharSequence? s, int start, int before, int after)
		{
		}

		public void OnTextChanged(ICharSequence? s, int start, int before, int after)
		{
			// determines when to preserve the final newline
			deletedSecondLastLine = before > 0 && start == s!.Length() - 1;
		}

		public void AfterTextChanged(IEditable? e) => EnsureEndOfTextMarker(e!, deletedSecondLastLine);

		/// <summary>
		/// Keeps a trailing marker character only when the final line is an empty list line;
		/// otherwise it strips markers.
		/// </summary>
		public static void EnsureEndOfTextMarker(IEditable text, bool deletedSecondLastLine, bool toggled = false)
		{
			const char NonBreakingSpace = '\u200B';

			int length = text.Length();
			char lastCharacterInText = length == 0 ? '\n' : text.CharAt(length - 1);
			// Looks at the last character, or at the last two when the marker is present, for
			// example length 5 ending in the marker checks 3 to 5.
			var sectionAfterParagraph = (text as ISpanned)!.GetSpans(length - (lastCharacterInText == NonBreakingSpace ? 2 : 1), length, ListSpan.JavaClass);

			// if a new paragraph begins with a nbsp, it just means the user continued the previous paragraph
			// exception: if the previous paragraph ends with nbsp,
			// but we don't care about that since it's a) impossible to produce a span of length 0 by the user actions this code
			// is supposed to support, and b) this method removes the spare nbsp anyway
			if (lastCharacterInText == NonBreakingSpace)
			{
				var paragraphEnd = length <= 1 ? '\n' : text.CharAt(length - 2);

				// The marker is removed if no list covers the end or it doesn't follow a newline.
				if (sectionAfterParagraph.Length == 0 || paragraphEnd != '\n')
					text.Delete(length - 1, length);

				// otherwise, the nbsp denotes that the paragraph isn't empty - the user pressed 'enter' after an empty paragraph;
				// there's no noticeable difference between the paragraph not extending that final character and extending it, so this isn't handled
			}
			else
			{
				// the section after the final paragraph is empty => no nbsp needed at the end of the text
				// will happen when pressing a newline in an empty paragraph
				var listSpan = sectionAfterParagraph.FirstOrDefault() as ListSpan;

				if (listSpan != null && lastCharacterInText == '\n')
				{
					// The append shifts the text length to length + 1, which the span-end checks
					// below rely on.
					text.Append(NonBreakingSpace);

					var (spanStart, spanEnd) = MyHtml.GetSpanBounds(text, listSpan);

					if (spanStart == -1 || spanEnd == -1)
						return;
					else if (spanStart == spanEnd)
						// in this case, the newline following the <text> represents an empty line at the end of the buffer
						(text as ISpannable)!.SetSpan(listSpan, spanStart - 1, spanEnd, SpanTypes.Paragraph);
					else if (toggled && spanEnd == length + 1)
						(text as ISpannable)!.SetSpan(listSpan, spanStart, length, SpanTypes.Paragraph);
					else if (deletedSecondLastLine && spanEnd == length + 1)
						(text as ISpannable)!.SetSpan(listSpan, spanStart, length, SpanTypes.Paragraph);
				}
				else
				{
					// remove remaining nbsp chars to get a properly collapsed empty line at the end of the document
					while (true)
					{
						int index = TextUtils.LastIndexOf(text, NonBreakingSpace);

						if (index == -1)
							break;

						text.Delete(index, index + 1);
					}
				}
			}
		}
	}
}
