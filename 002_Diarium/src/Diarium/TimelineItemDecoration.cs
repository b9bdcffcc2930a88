/*
 * Puts thin dividers between timeline rows. GetItemOffsets reserves a one-dp strip below every
 * item. OnDraw paints a tinted bar in that strip under each visible child whose next visible
 * sibling exists, provided neither of the two is a month header. Bars run from 56 dp off the left
 * edge to 8 dp short of the right.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MeltaRo;

using Math = System.Math;

namespace Diarium;

internal sealed class TimelineItemDecoration : RecyclerView.ItemDecoration
{
	private int insetStart;
	private int insetEnd;
	private int dividerThickness = 1f.DpToPxRounded();
	private ShapeDrawable dividerDrawable = new();
	private Rect tempRect = new();

	public TimelineItemDecoration(Context context)
	{
		insetStart = 56f.DpToPxRounded();
		insetEnd = 8f.DpToPxRounded();
		dividerDrawable.SetTint((int)context.SurfaceColorWithElevation(20f));
	}

	public override void OnDraw(Canvas canvas, RecyclerView parent, RecyclerView.State state)
	{
		int left = insetStart;
		int right = parent.Width - insetEnd;

		for (int i = 0, c = parent.ChildCount; i < c; i++)
		{
			View child = parent.GetChildAt(i);
			// GetChildAt returns null past the last child, so the bottom visible row gets no bar,
			// and no bar touches a month header.
			if (parent.GetChildViewHolder(child) is not MonthHolder && parent.GetChildAt(i + 1) is { } nextChild && parent.GetChildViewHolder(nextChild) is not MonthHolder)
			{
				parent.GetDecoratedBoundsWithMargins(child, tempRect);

				// Adding TranslationY keeps the bar attached to a row while it is animated.
				int bottom = tempRect.Bottom + (int)Math.Round(child.TranslationY);
				int top = bottom - dividerThickness;
				dividerDrawable.SetBounds(left, top, right, bottom);
				dividerDrawable.Draw(canvas);
			}
		}
	}

	public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
	{
		// Every row, headers included, gets the strip, so spacing stays even whether or not a bar
		// is drawn.
		outRect.Bottom = dividerThickness;
	}
}
