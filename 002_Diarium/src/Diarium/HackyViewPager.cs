/*
 * A ViewPager whose touch interception catches an IllegalArgumentException thrown by the base
 * class instead of letting it propagate.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Support.V4.View;
using Java.Lang;

namespace Diarium
{
  [Android.Runtime.Register("zenvafen.diarium.HackyViewPager")]
  public class HackyViewPager : ViewPager
  {
    public HackyViewPager(Context context) : base(context) { }
    public HackyViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

    public override bool OnInterceptTouchEvent(MotionEvent ev)
    {
      try
      {
        return base.OnInterceptTouchEvent(ev);
      }
      catch (IllegalArgumentException)
      {
        // Returning false leaves the gesture to the child views rather than ending touch handling
        // with the exception.
        return false;
      }
    }
  }
}
