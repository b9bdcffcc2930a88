/*
 * Hosts a scrolling calendar list and moves it to a given date. The CalendarAdapter maps dates to
 * positions. Acting as its ICalendarHost, this fragment scrolls to a date in SetDay and forwards
 * date updates to the adapter in UpdateDate.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.Chip;
using MeltaRo;
using static MeltaRo.Tools;

namespace Diarium;

internal sealed class CalendarFragment : Fragment, ICalendarHost
{
    RecyclerView recyclerView;
    CalendarAdapter adapter;

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        var v = inflater.Inflate(Resource.Layout.fragment_calendar, container, false)!;
        var weekDayHeader = v.FindViewById(Resource.Id.weekDayHeader);

        adapter = new CalendarAdapter(this);
        recyclerView = v.FindViewById<RecyclerView>(Resource.Id.calendarRecyclerView)!;
        recyclerView.SetItemAnimator(null);
        recyclerView.HasFixedSize = true;
        recyclerView.SetAdapter(adapter);
        recyclerView.AddOnScrollListener(new EndlessRecyclerViewScrollListener(recyclerView));

        var dm = Android.Content.Res.Resources.System!.DisplayMetrics;
        // In portrait (width not larger than height) the calendar starts at the last day of the
        // current month, e.g. the 31st when today is 14 March; in landscape it starts at today.
        var cd = dm.WidthPixels <= dm.HeightPixels ? DateTime.Today.StartOfMonth().AddMonths(1).AddDays(-1) : DateTime.Today;
        SetDay(cd);

        recyclerView.SetWindowInsetsListener(delegate (View v, AndroidX.Core.Graphics.Insets insets)
       {
           weekDayHeader.SetPadding(insets.Left, 0, insets.Right, DpToPxRounded(2));
           v.SetPadding(insets.Left, 0, insets.Right, insets.Bottom);
       });

        return v;
    }

    public override void OnDestroyView()
    {
        recyclerView.SetAdapter(null);
        base.OnDestroyView();
    }

    public void UpdateDate(DateTime date) => adapter.UpdateDate(date);

    public void SetDay(DateTime date, bool updateCalendar = true)
    {
        // Stopping any running fling first keeps it from carrying the list past the target
        // position.
        recyclerView.StopScroll();
        recyclerView.ScrollToPosition(adapter.GetDatePosition(date));
    }
}
