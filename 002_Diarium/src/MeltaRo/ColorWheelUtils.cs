/*
 * Draws the thumb shared by the picker views. It paints a white disc of 13dp radius, then a gray
 * ring inset by half the stroke width so the ring stays inside the disc, then an inner disc at 70%
 * of the radius in the given color. One Paint is reconfigured for each circle.
 */
using Android.Graphics;

namespace MeltaRo;

internal static class ColorWheelUtils
{
	private static readonly Color strokeColor = Tools.GetColor("#888");
	private static readonly Paint paint = new(PaintFlags.AntiAlias) { StrokeWidth = 2 };

	public static int Radius => Tools.DpToPxRounded(13);

	public static float EnsureWithinRange(float value, float min, float max) => Math.Clamp(value, min, max);

	public static void DrawThumb(Canvas canvas, Color color, float x, float y)
	{
		paint.Color = Color.White;
		paint.SetStyle(Paint.Style.Fill);
		canvas.DrawCircle(x, y, Radius, paint);

		float strokeRadius = Radius - paint.StrokeWidth / 2;
		paint.Color = strokeColor;
		paint.SetStyle(Paint.Style.Stroke);
		canvas.DrawCircle(x, y, strokeRadius, paint);

		float innerRadius = Radius * 0.7f;
		paint.Color = color;
		paint.SetStyle(Paint.Style.Fill);
		canvas.DrawCircle(x, y, innerRadius, paint);
	}
}
