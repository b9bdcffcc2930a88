/*
 * Pages through months with a TimelineMonthAdapter and calls its IncreaseSize whenever the user
 * lands on the first or last page. The pager starts at the adapter's initial position without
 * animation. Once a swipe has settled on a page from a different month, it passes that month to
 * TimelineFragment.Instance. SetSelectedDay extends the adapter until the selected day's page is
 * in range and then jumps to it.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Support.V4.View;
using System;

namespace Diarium
{
  [Android.Runtime.Register("zenvafen.diarium.CalendarViewPager")]
  public class CalendarViewPager : ViewPager
  {
    /// <summary>
    /// Month of the page last reported to the timeline, so that only real month changes are passed
    /// on.
    /// </summary>
    private DateTime currentMonth;
    private TimelineMonthAdapter monthAdapter;

    public CalendarViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
    {
      monthAdapter = new TimelineMonthAdapter(Context);

      currentMonth = monthAdapter.GetDayForPosition(TimelineMonthAdapter.INITIAL_POSITION);

      Adapter = monthAdapter;
      OffscreenPageLimit = 1;
      SetCurrentItem(TimelineMonthAdapter.INITIAL_POSITION, false);

      PageSelected += (s, e) =>
      {
        // Landing on either end extends the adapter on that side, so the user can keep swiping
        // without hitting a limit.
        if (CurrentItem == 0)
        {
          monthAdapter.IncreaseSize(true);
        }
        else if (CurrentItem == monthAdapter.Count - 1)
        {
          monthAdapter.IncreaseSize(false);
        }
      };

      PageScrollStateChanged += (s, e) =>
      {
        // 0 is the idle state: the month is compared only after a swipe has fully settled, not for
        // each page passed on the way.
        if (e.State != 0)
        {
          return;
        }

        var date = monthAdapter.GetDayForPosition(CurrentItem);
        if (!DateUtils.IsSameMonth(currentMonth, date))
        {
          currentMonth = date;
          TimelineFragment.Instance.SetDay(currentMonth, true);
        }
      };
    }

    public void SetSelectedDay()
    {
      // Each IncreaseSize call must move SelectedDayPosition toward the valid range or these loops
      // never end; the front side is extended while the position is negative and the back side
      // while it is past the last index.
      while (monthAdapter.SelectedDayPosition < 0)
      {
        monthAdapter.IncreaseSize(true);
      }
      while (monthAdapter.SelectedDayPosition > monthAdapter.Count - 1)
      {
        monthAdapter.IncreaseSize(false);
      }
      SetCurrentItem(monthAdapter.SelectedDayPosition, false);
      monthAdapter.NotifyDayWasSelected();
    }

    public void UpdateDate(DateTime date)
    {
      monthAdapter.UpdateDate(date);
    }
  }
}
