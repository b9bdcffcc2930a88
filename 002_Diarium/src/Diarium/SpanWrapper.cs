/*
 * Lets a list span on Android spannable text be read and moved through integer start and end
 * properties; GetSpans wraps each list span found within a range together with its text.
 */
using Android.Text;
using Android.Text.Style;
using System.Collections.Generic;
using System.Linq;

namespace Diarium;

// https://stackoverflow.com/questions/54096469/get-all-spans-from-all-classes-xamarin-android
internal sealed class SpanWrapper
{
	public ListSpan span;
	public ISpannable spannable;

	public SpanWrapper(ISpannable spannable, ListSpan span)
	{
		this.span = span;
		this.spannable = spannable;
	}

	public int start
	{
		get => spannable.GetSpanStart(span);
		// Setting re-attaches the same span with the other bound unchanged, always flagged as a
		// paragraph span.
		set => spannable.SetSpan(span, value, end, SpanTypes.Paragraph);
	}
	public int end
	{
		get => spannable.GetSpanEnd(span);
		set => spannable.SetSpan(span, start, value, SpanTypes.Paragraph);
	}
	public static IEnumerable<SpanWrapper> GetSpans(ISpannable spannable, int start, int end)
	{
		return spannable.GetSpans(start, end, ListSpan.JavaClass).Select(x => new SpanWrapper(spannable, x as ListSpan));
	}
}
