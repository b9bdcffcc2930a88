/*
 * A horizontal brightness bar whose gradient runs from black to an end color. The thumb position
 * barOffset (0..1) picks a blend of the two colors. Every change recomputes that color, notifies
 * ColorChangeListener and redraws. SetColor takes the end color from a ColorWheel and moves the
 * thumb to match a given color.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.Core.Graphics;
using View = Android.Views.View;

namespace MeltaRo;

/// <summary>
/// A gradient from <see cref="Color.Black"/> to <see cref="endColor"/>.
/// </summary>
internal sealed class GradientSeekBar : View
{
	public Action<Color>? ColorChangeListener;

	private readonly GradientDrawable gradientDrawable = new();
	private readonly int barSize = Tools.DpToPxRounded(10);
	private Color rgb, endColor;
	private float barOffset;

	public GradientSeekBar(Context context) : base(context)
	{
		gradientDrawable.SetOrientation(GradientDrawable.Orientation.LeftRight);
		gradientDrawable.SetCornerRadius(barSize / 2f);
	}

	protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
	{
		int width = MeasureSpec.GetSize(widthMeasureSpec);
		// Tall enough for both the bar and the full thumb diameter.
		int height = Math.Max(barSize, ColorWheelUtils.Radius * 2);
		int desiredWidth = width + PaddingLeft + PaddingRight;
		int desiredHeight = height + PaddingTop + PaddingBottom;
		int measuredWidth = ResolveSize(desiredWidth, widthMeasureSpec);
		int measuredHeight = ResolveSize(desiredHeight, heightMeasureSpec);
		SetMeasuredDimension(measuredWidth, measuredHeight);
	}

	protected override void OnDraw(Canvas canvas)
	{
		int barOriginY = Height - PaddingTop - PaddingBottom;
		// The bar is inset by the thumb radius on both sides, so the thumb stays inside the view
		// at either end.
		int left = ColorWheelUtils.Radius + PaddingLeft;
		int right = Width - ColorWheelUtils.Radius - PaddingRight;
		// barOriginY is the content height, so this centers the bar vertically inside the padding.
		int top = PaddingTop + (barOriginY - barSize) / 2;
		int bottom = top + barSize;
		gradientDrawable.Bounds = new Rect(left, top, right, bottom);
		gradientDrawable.Draw(canvas);

		var bounds = gradientDrawable.Bounds;
		float thumbX = bounds.Left + barOffset * bounds.Width();
		float thumbY = Height / 2f;
		ColorWheelUtils.DrawThumb(canvas, rgb, thumbX, thumbY);
	}

	public override bool OnTouchEvent(MotionEvent ev)
	{
		if(ev.ActionMasked == MotionEventActions.Down)
		{
			Parent!.RequestDisallowInterceptTouchEvent(true);
			CalculateOffsetOnMotionEvent(ev);
		}
		else if(ev.ActionMasked == MotionEventActions.Move)
		{
			CalculateOffsetOnMotionEvent(ev);
		}
		return true;
	}

	private void CalculateOffsetOnMotionEvent(MotionEvent ev)
	{
		var bounds = gradientDrawable.Bounds;
		// The touch is clamped to the bar. Example: with the bar's left edge at 30 and a width of
		// 200, a touch at 130 gives 0.5.
		float fullX = Math.Clamp(ev.GetX(), bounds.Left, bounds.Right) - bounds.Left;
		SetBarOffset(fullX / bounds.Width());
	}

	private void SetBarOffset(float value)
	{
		barOffset = Math.Clamp(value, 0, 1);
		CalculateArgb();
	}

	public void SetEndColor(Color newEndColor)
	{
		endColor = newEndColor;
		gradientDrawable.SetColors([
			Color.Black,
			endColor
		]);
		CalculateArgb();
	}

	private void CalculateArgb()
	{
		// Blends linearly by barOffset: 0 gives black and 1 gives endColor.
		rgb = new(ColorUtils.BlendARGB(
			Color.Black,
			endColor,
			barOffset
		));
		ColorChangeListener?.Invoke(rgb);
		Invalidate();
	}

	public void SetColor(Color color, ColorWheel wheel)
	{
		endColor = wheel.Rgb;
		gradientDrawable.SetColors([
			Color.Black,
			endColor
		]);

		// The offset is the mean ratio of each channel of color to the end color. A channel that
		// is 0 in both gives NaN and is left out of the mean. Example: (100, 50, 0) against (200,
		// 100, 0) gives 0.5 and 0.5, blue is dropped, and the result is 1.0 / 2 = 0.5.
		int divisor = 3;
		float redPercent = (float)color.R / endColor.R;
		float greenPercent = (float)color.G / endColor.G;
		float bluePercent = (float)color.B / endColor.B;
		if(float.IsNaN(redPercent))
		{
			redPercent = 0;
			divisor--;
		}
		if(float.IsNaN(greenPercent))
		{
			greenPercent = 0;
			divisor--;
		}
		if(float.IsNaN(bluePercent))
		{
			bluePercent = 0;
			divisor--;
		}
		SetBarOffset((redPercent + greenPercent + bluePercent) / divisor);
	}
}
