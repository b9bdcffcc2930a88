/*
 * A GridView that measures itself tall enough to show every row, so the enclosing layout rather
 * than the grid does any scrolling.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Diarium
{
  [Android.Runtime.Register("zenvafen.diarium.CalendarGridView")]
  public class CalendarGridView : GridView
  {
    public CalendarGridView(Context context) : base(context) { }
    public CalendarGridView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    public CalendarGridView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

    /// <summary>
    /// Keeps the given width but swaps the height for an AtMost limit far larger than any screen,
    /// so the base measurement sizes the grid to its full content height.
    /// </summary>
    protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
    {
      //Pass integer value for
      //expanded HEIGHT parameter.
      var expandSpec = MeasureSpec.MakeMeasureSpec(
           0x00FFFFFF, MeasureSpecMode.AtMost);

      //Pass this expanded
      //height value to the super method.
      base.OnMeasure(widthMeasureSpec, expandSpec);
    }
  }
}
