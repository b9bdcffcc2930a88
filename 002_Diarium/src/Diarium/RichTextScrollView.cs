using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using AndroidX.Core.View;
using MeltaRo;
using Android.Text;
using Android.Views;
using static Diarium.MyHtml;
using AndroidX.Core.Text;

#nullable enable

namespace Diarium;

[Register("zenvafen.diarium.RichTextScrollView")]
sealed class RichTextScrollView : ScrollView
{
	public RichTextScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }

	/// <summary>
	/// Intentionally does not call base, so no scroll correction happens on resize.
	/// </summary>
	protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
	{
		// ScrollView has a bug in which it attempts to set the scroll Y to ((h_new + old scroll Y) - h_old).
		// This results in the scroll view scrolling to the bottom after losing focus
		// after the keyboard is shown, because the focussed view's top is at the bottom of the scrollview after having been
		// scrolled into view.
	}

	/// <summary>
	/// RichTextView is never auto-scrolled into view, and below API 29 no descendant is.
	/// </summary>
	public override void ScrollToDescendant(View? child)
	{
		if (child is not RichTextView && OperatingSystem.IsAndroidVersionAtLeast(29))
			base.ScrollToDescendant(child);
	}
}
