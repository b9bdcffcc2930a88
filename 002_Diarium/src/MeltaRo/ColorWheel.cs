/*
 * A square hue/saturation picker. OnDraw paints a sweep of hues under a radial
 * white-to-transparent layer and puts a thumb at the current color. A touch maps the finger's
 * angle to hue and its distance from the center to saturation. Value stays at 1, and every change,
 * by touch or through the Rgb setter, notifies ColorChangeListener and redraws.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using View = Android.Views.View;

namespace MeltaRo;

internal sealed class ColorWheel : View
{
	public Action<Color>? ColorChangeListener;

	/// <summary>
	/// Red sits at both ends so the sweep closes without a seam at 0/360 degrees.
	/// </summary>
	private int[] HUE_COLORS = [
		Color.Red,
		Color.Yellow,
		Color.Green,
		Color.Cyan,
		Color.Blue,
		Color.Magenta,
		Color.Red
	];
	/// <summary>
	/// Opaque white at the center fades to transparent at the rim, so saturation grows outward.
	/// </summary>
	private int[] SATURATION_COLORS = [
		Color.White,
		Color.White.WithAlpha(0)
	];

	/// <summary>
	/// Hue in degrees, saturation 0..1 and value, laid out as Color.HSVToColor expects.
	/// </summary>
	private readonly float[] hsv = [0, 0, 1];
	private readonly GradientDrawable hueGradient = new(), saturationGradient = new();

	private int wheelCenterX;
	private int wheelCenterY;
	private int wheelRadius;

	public ColorWheel(Context context) : base(context)
	{
		saturationGradient.SetGradientType(GradientType.RadialGradient);
		saturationGradient.SetShape(ShapeType.Oval);
		saturationGradient.SetColors(SATURATION_COLORS);

		hueGradient.SetGradientType(GradientType.SweepGradient);
		hueGradient.SetShape(ShapeType.Oval);
		hueGradient.SetColors(HUE_COLORS);
	}

	protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
	{
		var squareSize = Math.Min(MeasureSpec.GetSize(widthMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec));
		SetMeasuredDimension(
			ResolveSize(squareSize, widthMeasureSpec),
			ResolveSize(squareSize, heightMeasureSpec)
		);
	}

	protected override void OnDraw(Canvas canvas)
	{
		var wheelWidth = Width - PaddingLeft - PaddingRight;
		var wheelHeight = Height - PaddingTop - PaddingBottom;
		// Center and radius are recomputed on every draw, and touch handling reuses them.
		wheelCenterX = PaddingLeft + wheelWidth / 2;
		wheelCenterY = PaddingTop + wheelHeight / 2;
		wheelRadius = Math.Max(Math.Min(wheelWidth, wheelHeight) / 2, 0);

		var left = wheelCenterX - wheelRadius;
		var top = wheelCenterY - wheelRadius;
		var right = wheelCenterX + wheelRadius;
		var bottom = wheelCenterY + wheelRadius;
		hueGradient.SetBounds(left, top, right, bottom);
		saturationGradient.SetBounds(left, top, right, bottom);
		saturationGradient.SetGradientRadius(wheelRadius);

		hueGradient.Draw(canvas);
		saturationGradient.Draw(canvas);

		var sat = hsv[1] * wheelRadius;
		// Converts degrees to radians. Because y grows downward, hue 90 puts the thumb below the
		// center.
		var hue = hsv[0] / 180f * Math.PI;
		var thumbX = (float)Math.Cos(hue) * sat + wheelCenterX;
		var thumbY = (float)Math.Sin(hue) * sat + wheelCenterY;

		ColorWheelUtils.DrawThumb(canvas, Rgb, thumbX, thumbY);
	}

	public override bool OnTouchEvent(MotionEvent ev)
	{
		if(ev.ActionMasked == MotionEventActions.Down)
		{
			// Keeps a scrolling parent from taking over the drag. Returning true claims the whole
			// gesture so Move events keep arriving.
			Parent!.RequestDisallowInterceptTouchEvent(true);
			UpdateColorOnMotionEvent(ev);
		}
		else if(ev.ActionMasked == MotionEventActions.Move)
		{
			UpdateColorOnMotionEvent(ev);
		}
		return true;
	}

	private void UpdateColorOnMotionEvent(MotionEvent ev)
	{
		var distFromCenterX = ev.GetX() - wheelCenterX;
		var distFromCenterY = ev.GetY() - wheelCenterY;
		// Distance is capped at the radius, so a touch outside the wheel gives full saturation.
		var dist = Math.Min(Math.Sqrt(Math.Pow(distFromCenterX, 2) + Math.Pow(distFromCenterY, 2)), wheelRadius);

		var rad = Math.Atan2(distFromCenterY, distFromCenterX);
		// Atan2 gives -180..180 degrees, and adding 360 before the remainder maps that to 0..360.
		// Example: a touch 50px left of center on a 100px radius gives hue 180 and saturation 0.5.
		var newHue = (rad * 180 / Math.PI + 360) % 360;
		var newSat = dist / wheelRadius;
		hsv[0] = (float)Math.Min(Math.Max(newHue, 0), 360);
		hsv[1] = (float)Math.Min(Math.Max(newSat, 0), 1);

		FireColorListener();
		Invalidate();
	}

	private void FireColorListener() => ColorChangeListener?.Invoke(Rgb);

	public Color Rgb
	{
		get => Color.HSVToColor(hsv);
		set
		{
			Color.ColorToHSV(value, hsv);
			// The incoming brightness is dropped, so the wheel shows value 1.
			hsv[2] = 1;
			FireColorListener();
			Invalidate();
		}
	}
}
