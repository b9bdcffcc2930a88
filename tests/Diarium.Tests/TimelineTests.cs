/*
 * Tests the timeline screen on a fresh device started past onboarding. WithThreeEntries saves
 * three entries in two months before the icon is tapped, and the tests read the list's adapter,
 * its rows, the empty view and the activity a tap opens.
 */
using Android.App;
using AndroidX.RecyclerView.Widget;
using Xunit;

namespace Diarium.Tests;

/// <summary>Timeline: entries grouped by month, newest first; a tap opens the entry.</summary>
public class TimelineTests
{
    /// <summary>
    /// March3 and March20 fall in one month and April2 in the next, giving two month groups.
    /// </summary>
    static readonly DateTime March3 = new(2025, 3, 3, 9, 0, 0), March20 = new(2025, 3, 20, 21, 30, 0), April2 = new(2025, 4, 2, 8, 15, 0);

    static TestDevice WithThreeEntries()
    {
        return new TestDevice().StartPastOnboarding(() =>
        {
            // Hiding empty days leaves only month headers and entries: two plus three makes five
            // items.
            Settings.ShowDaysWithoutEntries = false;
            foreach (var (date, text) in new[] { (March3, "First"), (March20, "Second"), (April2, "Third") })
                DatabaseHelper.SaveEntry(new DiaryEntry(date) { Text = $"<p>{text}</p>" });
        });
    }

    [Fact]
    public void EntriesOfTwoMonthsShowAsTwoGroupsNewestFirst()
    {
        using var device = WithThreeEntries();
        var list = Assert.IsType<RecyclerView>(DeviceHost.FindView("timeline_list"));
        var adapter = Assert.IsType<TimelineListAdapter>(list.GetAdapter());
        Assert.Equal(
            [(ListItemType.Month, new DateTime(2025, 4, 1)), (ListItemType.Event, April2), (ListItemType.Month, new DateTime(2025, 3, 1)), (ListItemType.Event, March20), (ListItemType.Event, March3)],
            adapter.listItems.Select(x => (x.Type, x.Date)));
        Assert.Equal(5, list.ChildCount);
        Assert.Equal(Android.Views.ViewStates.Gone, device.Top.FindViewById(Resource.Id.empty_view).Visibility);
        Assert.Contains("Second", DeviceHost.DescribeScreen());
    }

    [Fact]
    public void TappingAnEntryOpensItInTheEditor()
    {
        using var device = WithThreeEntries();
        // Rows run April header, April2, March header, March20, so row 3 is March20.
        device.Run(() => DeviceHost.PickRow("timeline_list", 3));
        var details = Assert.IsType<DetailsActivity>(device.Top);
        // The editor gets the entry's date as ticks; 0 would mean no such extra.
        Assert.Equal(March20.Ticks, details.Intent.GetLongExtra("date", 0));
    }

    [Fact]
    public void WithEmptyDaysShownAnOlderEntryOutsideTheLoadedMonthsIsNoEmptyJournal()
    {
        // These are the same steps as StartPastOnboarding, but the empty-days setting is left
        // untouched.
        using var device = new TestDevice().Start(launch: false);
        device.Run(() =>
        {
            Settings.StartupCount = 1;
            DatabaseHelper.SaveEntry(new DiaryEntry(DateTime.Today.AddYears(-1)) { Text = "<p>Old</p>" });
        });
        device.Run(DeviceHost.Launch);
        Assert.Equal(Android.Views.ViewStates.Gone, device.Top.FindViewById(Resource.Id.empty_view).Visibility);
    }
}
