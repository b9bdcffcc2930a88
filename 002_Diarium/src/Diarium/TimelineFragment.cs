using Android.Views;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using Google.Android.Material.AppBar;
using MeltaRo;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace Diarium;

/// <summary>
/// The timeline: a strip of month grids (days with entries marked) above the list of entries, newest
/// first, grouped by month. Tapping a day of the strip scrolls the list there; scrolling the list
/// moves the strip along and pages in more months.
/// </summary>
sealed class TimelineFragment : Fragment, EntryListHost
{
    public static TimelineFragment Instance { get; private set; }

    /// <summary>The day the timeline is at; the month strip marks it.</summary>
    public static DateTime SelectedDay { get; private set; } = DateTime.Today;

    RecyclerView list, months;
    TimelineListAdapter listAdapter;
    TimelineMonthAdapter monthAdapter;
    View emptyView;
    MaterialToolbar toolbar;

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        Instance = this;
        var view = inflater.Inflate(Resource.Layout.fragment_timeline, container, false);
        toolbar = view.FindViewById<MaterialToolbar>(Resource.Id.toolbar);
        toolbar.NavigationClick += (_, _) => (Activity as MainActivity)?.OpenDrawer();
        emptyView = view.FindViewById(Resource.Id.empty_view);

        months = view.FindViewById<RecyclerView>(Resource.Id.month_list);
        months.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Horizontal, true));
        new PagerSnapHelper().AttachToRecyclerView(months);
        monthAdapter = new TimelineMonthAdapter(SelectedDay);
        months.SetAdapter(monthAdapter);

        list = view.FindViewById<RecyclerView>(Resource.Id.timeline_list);
        list.SetLayoutManager(new LinearLayoutManager(Context));
        list.SetItemAnimator(new MytItemAnimator());
        list.AddItemDecoration(new TimelineItemDecoration(Context));
        listAdapter = new TimelineListAdapter(Glide.With(this), timeline: true);
        list.SetAdapter(listAdapter);
        list.AddOnScrollListener(new EndlessRecyclerViewScrollListener(list));

        SetDay(SelectedDay, true);
        ShowEmptyState();
        return view;
    }

    public override void OnResume()
    {
        base.OnResume();
        // Days changed elsewhere (the editor, a sync) are rebuilt when the timeline shows again;
        // DateTime.MinValue asks for everything.
        var days = DatabaseHelper.DaysToReload.ToList();
        DatabaseHelper.DaysToReload.Clear();
        if (days.Contains(DateTime.MinValue))
        {
            listAdapter = new TimelineListAdapter(Glide.With(this), timeline: true);
            list.SwapAdapter(listAdapter, true);
            monthAdapter = new TimelineMonthAdapter(SelectedDay);
            months.SwapAdapter(monthAdapter, true);
            SetDay(SelectedDay, true);
            ShowEmptyState();
            return;
        }
        foreach (var day in days)
            foreach (var entry in DatabaseHelper.LookupForDay(day).Union(listAdapter.listItems.Where(x => x.Type == ListItemType.Event && x.Date.Date == day).Select(x => x.Date)).ToList())
                UpdateDate(entry);
    }

    public override void OnDestroyView()
    {
        base.OnDestroyView();
        if (Instance == this) Instance = null;
    }

    // The journal is empty, not just the loaded months.
    void ShowEmptyState() => emptyView.Visibility = (!listAdapter.listItems.Any(x => x.Type == ListItemType.Event) && DatabaseHelper.GetRandomEntries(1).Count == 0).SetVisible();

    /// <summary>Moves the timeline to a day: the month strip shows its month, and with updateList the list scrolls there.</summary>
    public void SetDay(DateTime day, bool updateList)
    {
        SelectedDay = day.Date;
        toolbar.Title = day.ToMonthYearStringFixed();
        int monthPosition = monthAdapter.GetDatePosition(day, true, out _);
        months.ScrollToPosition(monthPosition);
        monthAdapter.NotifyDataSetChanged();
        if (updateList)
            list.ScrollToPosition(listAdapter.GetDatePosition(day));
    }

    public void UpdateDate(DateTime date)
    {
        listAdapter.UpdateDate(date);
        monthAdapter.UpdateDate(date.Date);
        monthAdapter.NotifyDataSetChanged();
        ShowEmptyState();
    }
}
