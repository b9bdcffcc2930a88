/*
 * Animates a view's layout height between zero and 221 dp, opening when expand is true and closing
 * otherwise; a closing animation also sets the toolbar's elevation to 4 once it has ended.
 */
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

namespace Diarium
{
  public class DropDownAnim : Animation
  {
    private bool expand;
    private View view;
    private int toHeight;

    public DropDownAnim(View view, bool expand, Toolbar toolbar)
    {
      this.view = view;
      this.expand = expand;
      toHeight = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 221, view.Resources.DisplayMetrics);

      if (!expand)
      {
        AnimationEnd += (object s, AnimationEndEventArgs e) =>
        {
          toolbar.Elevation = 4;
        };
      }
    }

    protected override void ApplyTransformation(float interpolatedTime, Transformation t)
    {
      // Example at density 2: toHeight is 442 px, so at interpolatedTime 0.25 an opening view is
      // 110 px tall and a closing one 331 px.
      view.LayoutParameters.Height = (int)(toHeight * (expand ? interpolatedTime : (1 - interpolatedTime)));
      view.RequestLayout();
    }

    public override bool WillChangeBounds()
    {
      return true;
    }
  }
}
