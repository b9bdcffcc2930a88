/*
 * Tests that drive a simulated device through the calendar, search and its filters, tag overview
 * and detail, statistics and on-this-day screens. Each test seeds the database inside the
 * onboarding callback of With, navigates with Open or by starting an activity, and reads back what
 * is on screen through Rows, Days or the toolbar title. Assertions then compare both the rows
 * shown and the stored entries and tags. The device is disposed at the end of each test by its
 * using declaration.
 */
using Android.App;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Xunit;

namespace Diarium.Tests;

/// <summary>Calendar, search and filters, tag overview and tag detail, statistics, on this day.</summary>
public class FindingTests
{
    /// <summary>
    /// Each tuple becomes one saved entry keyed by its date, which later assertions use as
    /// DiaryEntryId; a null tag saves the entry with no tags. Seeding runs in the callback passed
    /// to StartPastOnboarding.
    /// </summary>
    static TestDevice With(params (DateTime Date, string Text, string Tag)[] entries)
    {
        return new TestDevice().StartPastOnboarding(() =>
        {
            foreach (var (date, text, tag) in entries)
            {
                // The text is stored wrapped in a paragraph element, while Rows reads back the
                // plain text.
                var entry = new DiaryEntry(date) { Text = $"<p>{text}</p>" };
                DatabaseHelper.SaveEntry(entry);
                if (tag != null) DatabaseHelper.SaveTags(entry, [DiaryTag.New(tag, DiaryTagType.Tag)]);
            }
        });
    }

    /// <summary>
    /// Taps the toolbar and then the item named by screen, each in its own device.Run step.
    /// </summary>
    static void Open(TestDevice device, string screen)
    {
        device.Run(() => DeviceHost.Tap("toolbar"));
        device.Run(() => DeviceHost.Tap(screen));
    }

    /// <summary>
    /// Reads entryTextView from each bound holder, trims trailing zero-width spaces and drops
    /// holders without that view, so only entry texts remain in display order.
    /// </summary>
    static List<string> Rows(string list) => ((RecyclerView)DeviceHost.FindView(list)).Holders
        .Select(h => h.ItemView.FindViewById<TextView>(Resource.Id.entryTextView)?.Text.TrimEnd('\u200b')).Where(t => t != null).ToList();

    /// <summary>The calendar's day tiles of the days inside their month.</summary>
    static Dictionary<DateTime, CalendarDayView> Days() => DeviceHost.FindView("calendarRecyclerView").Walk().OfType<CalendarDayView>().Where(d => d.Enabled).ToDictionary(d => d.BoundDay);

    /// <summary>
    /// First day of the month two months before today; with today in mid-June this is April 1, so
    /// Month.AddDays(-1) is March 31.
    /// </summary>
    static readonly DateTime Month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-2);

    [Fact]
    public void TheCalendarMarksExactlyTheDaysWithEntriesAndAnEntryWrittenFromItMarksItsDay()
    {
        // Two entries fall on the second day of Month, one on the fifteenth and one on the last
        // day of the previous month.
        using var device = With((Month.AddDays(1).AddHours(9), "Morning", null), (Month.AddDays(1).AddHours(20), "Evening", null),
            (Month.AddDays(14).AddHours(8), "Mid", null), (Month.AddDays(-1).AddHours(8), "Before", null));
        Open(device, "nav_calendar");
        var calendar = (RecyclerView)DeviceHost.FindView("calendarRecyclerView");
        // The first visible calendar page must hold enabled days of the current month.
        var shown = calendar.Holders[((LinearLayoutManager)calendar.GetLayoutManager()).FindFirstVisibleItemPosition()].ItemView.Walk().OfType<CalendarDayView>();
        Assert.Contains(shown, d => d.Enabled && d.BoundDay.Month == DateTime.Today.Month);

        var days = Days();
        // A selected day number marks a day with entries; keys are BoundDay values at midnight, so
        // times on the entries do not matter.
        Assert.Equal([Month.AddDays(-1), Month.AddDays(1), Month.AddDays(14)], days.Where(d => d.Value.dayText.Selected).Select(d => d.Key).Order());
        // The day with two entries shows two dots.
        Assert.Equal("⬤⬤", days[Month.AddDays(1)].multipleEntriesText?.Text);
        // A day with one entry either hides the dots view or has none, which the null fallback
        // also treats as Gone.
        Assert.Equal(Android.Views.ViewStates.Gone, days[Month.AddDays(14)].multipleEntriesText?.Visibility ?? Android.Views.ViewStates.Gone);

        // Tapping the empty twenty-first opens an editor; typing and going back saves the entry,
        // so a freshly read Days() shows the day as marked.
        device.Run(() => days[Month.AddDays(20)].PerformClick());
        device.Run(() => DeviceHost.Type("richtext_view", "Written from the calendar", false));
        device.Run(DeviceHost.Back);
        Assert.True(Days()[Month.AddDays(20)].dayText.Selected);
    }

    [Fact]
    public void ACalendarDayOpensItsEntryANewEntryOrTheListAndItsLongTapOffersTheChoices()
    {
        using var device = With((Month.AddDays(1).AddHours(9), "Morning", null), (Month.AddDays(1).AddHours(20), "Evening", null), (Month.AddDays(14).AddHours(8), "Mid", null));
        Open(device, "nav_calendar");

        // A day with exactly one entry opens that entry directly.
        device.Run(() => Days()[Month.AddDays(14)].PerformClick());
        Assert.Equal(Month.AddDays(14).AddHours(8), Assert.IsType<DetailsActivity>(device.Top).Entry.DiaryEntryId);
        device.Run(DeviceHost.Back);

        device.Run(() => Days()[Month.AddDays(3)].PerformClick());
        var details = Assert.IsType<DetailsActivity>(device.Top);
        Assert.Equal(Month.AddDays(3), details.Entry.DiaryEntryId.Date);
        // An empty day opens a new entry for that date that has not been saved yet.
        Assert.Null(DatabaseHelper.GetEntry(details.Entry.DiaryEntryId));
        device.Run(DeviceHost.Back);

        device.Run(() => Days()[Month.AddDays(1)].PerformClick());
        Assert.IsType<EntryListActivity>(device.Top);
        // A day with two entries opens a list with the later entry first.
        Assert.Equal(["Evening", "Morning"], Rows("resultList"));
        device.Run(DeviceHost.Back);

        device.Run(() => Days()[Month.AddDays(1)].PerformLongClick());
        // The long-tap menu lists each entry time in ascending order, followed by the two day
        // actions.
        Assert.Equal(["09:00", "20:00", "Add note", "Show entries from this day"], ((Android.Views.Menu)DeviceHost.Popup.Menu).items.Select(i => i.TitleFormatted.ToString()));
        device.Run(() => DeviceHost.MenuItem("20:00"));
        Assert.Equal(Month.AddDays(1).AddHours(20), Assert.IsType<DetailsActivity>(device.Top).Entry.DiaryEntryId);
        device.Run(DeviceHost.Back);
        device.Run(() => Days()[Month.AddDays(1)].PerformLongClick());
        device.Run(() => DeviceHost.MenuItem("Show entries from this day"));
        // The list receives the day itself, at midnight, as ticks in the onthisday extra.
        Assert.Equal(Month.AddDays(1).Ticks, Assert.IsType<EntryListActivity>(device.Top).Intent.GetLongExtra("onthisday", 0));
    }

    [Fact]
    public void SearchListsTheEntriesWithTheWordHighlightedAndTheFiltersNarrowIt()
    {
        using var device = With((new(2025, 12, 13, 9, 0, 0), "Walk by the river", "Outdoors"), (new(2026, 12, 2, 10, 0, 0), "Swim in the River", null),
            (new(2026, 12, 2, 20, 0, 0), "Reading", "Outdoors"), (new(2024, 7, 14, 12, 0, 0), "Picnic", "Family"));
        Open(device, "nav_search");
        // With no search text all entries appear, newest first.
        Assert.Equal(["Reading", "Swim in the River", "Walk by the river", "Picnic"], Rows("result"));

        device.Run(() => DeviceHost.Type("searchField", "river", false));
        // Waits after typing so the search has run before the rows are read.
        device.Run(() => Thread.Sleep(600));
        Assert.Equal(["Swim in the River", "Walk by the river"], Rows("result"));
        // Holders[1] is the Swim entry, and the highlight spans "River" in its original case
        // although "river" was typed.
        var text = (Android.Text.ISpanned)((RecyclerView)DeviceHost.FindView("result")).Holders[1].ItemView.FindViewById<TextView>(Resource.Id.entryTextView).TextFormatted;
        var hit = Assert.Single(text.GetSpans(0, text.Length(), Java.Lang.Class.FromType(typeof(Android.Text.Style.BackgroundColorSpan))));
        Assert.Equal("River", text.ToString()[text.GetSpanStart(hit)..text.GetSpanEnd(hit)]);

        device.Run(() => DeviceHost.MenuItem("action_filter"));
        device.Run(() => DeviceHost.PickRow("tagsFilterList", 1));
        // The filter dialog offers an unchecked "Without tags" chip.
        Assert.Contains(DeviceHost.Dialogs[0].contentView.Walk().OfType<Google.Android.Material.Chip.Chip>(), c => c.Text == "Without tags" && !c.Checked);
        device.Run(() => DeviceHost.DialogButton("positive"));
        // After confirming, only the tagged river entry remains.
        Assert.Equal(["Walk by the river"], Rows("result"));

        device.Run(() => DeviceHost.PickRow("result", 1));
        var details = Assert.IsType<DetailsActivity>(device.Top);
        Assert.Equal(new DateTime(2025, 12, 13, 9, 0, 0), details.Entry.DiaryEntryId);
        // The opened entry carries the search text as its regex.
        Assert.Equal("river", details.Entry.SearchRegex.ToString());
    }

    [Fact]
    public void SearchRulesCaseBeyondAsciiEscapesRatingsAndTagOperators()
    {
        using var device = With((new(2025, 1, 1, 9, 0, 0), "Über den Fluss", "A"), (new(2025, 1, 2, 9, 0, 0), "Tom &amp; Jerry", "B"),
            (new(2025, 1, 3, 9, 0, 0), "100% done", null), (new(2025, 1, 4, 9, 0, 0), "Both tags", "A"));
        DatabaseHelper.SaveTags(DatabaseHelper.GetEntry(new(2025, 1, 4, 9, 0, 0)), [DiaryTag.New("B", DiaryTagType.Tag)]);
        var rated = DatabaseHelper.GetEntry(new(2025, 1, 3, 9, 0, 0));
        rated.Rating = 4;
        DatabaseHelper.SaveEntry(rated);
        // Collects the day of month of every matching entry across all result groups, sorted.
        List<int> Found(string text, SearchFilter filter = null) => DatabaseHelper.SearchEntries(text, filter).SelectMany(g => g.Dates).Select(e => e.DiaryEntryId.Day).Order().ToList();
        long Id(string tag) => DatabaseHelper.GetAllTags().Single(t => t.Value == tag).DiaryTagId;

        // Matching ignores case for non-ASCII letters, so "über" and "ÜBER" both find day 1.
        Assert.Equal([1], Found("über"));
        Assert.Equal([1], Found("ÜBER"));
        // "tom & j" finds the entry stored as "&amp;", so search compares the unescaped text.
        Assert.Equal([2], Found("tom & j"));
        // A percent sign in the query is matched literally.
        Assert.Equal([3], Found("0%"));
        // Day 1 has no "a" in its text and is found only through its tag A; day 4 also has "a" in
        // "tags".
        Assert.Equal([1, 4], Found("a"));

        var filter = new SearchFilter();
        filter.Rating[0] = false;
        // Clearing Rating[0] leaves only day 3, the entry given rating 4; every other entry keeps
        // its default rating.
        Assert.Equal([3], Found("", filter));
        Assert.Equal([3], Found("", new SearchFilter { HasNoTags = true }));
        filter = new SearchFilter();
        filter.TagFilter.AddRange([Id("A"), Id("B")]);
        // By default the tag filter matches entries with any of the tags: A on days 1 and 4, B on
        // days 2 and 4.
        Assert.Equal([1, 2, 4], Found("", filter));
        filter.TagFilterAndOperator = true;
        // With the AND operator only day 4, which has both tags, remains.
        Assert.Equal([4], Found("", filter));
        // Excluding both entries with and without a location leaves nothing.
        Assert.Empty(Found("", new SearchFilter { HasLoc = false, HasNoLoc = false }));
    }

    [Fact]
    public void TagsAreListedRenamedRecolouredMergedAndDeleted()
    {
        var walk = new DateTime(2025, 12, 13, 9, 0, 0);
        using var device = With((walk, "Walk", "Outdoors"), (new(2026, 12, 2, 20, 0, 0), "Reading", "Outdoors"), (new(2024, 7, 14, 12, 0, 0), "Picnic", "Family"));
        Open(device, "nav_tags");
        var list = (RecyclerView)DeviceHost.FindView("resultList");
        string Tags() => string.Join(", ", list.Holders.Select(h => h.ItemView.FindViewById<TextView>(Android.Resource.Id.Text1).Text + " " + h.ItemView.FindViewById<TextView>(Android.Resource.Id.Text2).Text));
        // Rows show the tag name and its entry count, sorted by name.
        Assert.Equal("Family 1, Outdoors 2", Tags());

        device.Run(() => DeviceHost.PickRow("resultList", 1));
        // Row 1 is Outdoors, whose detail screen lists its two entries.
        Assert.Equal("Outdoors", DescribeTitle());
        Assert.Equal(["Reading", "Walk"], Rows("resultList"));
        device.Run(DeviceHost.Back);

        device.Run(() => DeviceHost.PickRow("resultList", 1, longTap: true));
        device.Run(() => DeviceHost.MenuItem("Rename tag"));
        device.Run(() => DeviceHost.Type("tagName", "Nature", true));
        device.Run(() => DeviceHost.Tap("colorLabel"));
        device.Run(() => DeviceHost.PickRow("color_grid", 3));
        device.Run(() => DeviceHost.DialogButton("positive"));
        Assert.Equal("Family 1, Nature 2", Tags());
        var tag = Assert.Single(DatabaseHelper.GetEntry(walk).Tags);
        // The rename and new colour are stored on the tag attached to the entry.
        Assert.Equal(("Nature", "#673AB7"), (tag.Value, tag.Color));

        // A rename to the name of another tag merges them.
        device.Run(() => DeviceHost.PickRow("resultList", 0, longTap: true));
        device.Run(() => DeviceHost.MenuItem("Rename tag"));
        device.Run(() => DeviceHost.Type("tagName", "nature", true));
        device.Run(() => DeviceHost.DialogButton("positive"));
        // Renaming Family to "nature", which differs only in case, merges it into Nature; the
        // merged tag takes the typed name and both counts add up, 1 + 2 = 3.
        Assert.Equal("nature 3", Tags());

        device.Run(() => DeviceHost.PickRow("resultList", 0, longTap: true));
        device.Run(() => DeviceHost.MenuItem("Delete"));
        device.Run(() => DeviceHost.DialogButton("positive"));
        Assert.Empty(list.Holders);
        // Deleting the tag also removes it from the entries.
        Assert.Empty(DatabaseHelper.GetEntry(walk).Tags);
    }

    static string DescribeTitle() => ((Android.Widget.Toolbar)DeviceHost.FindView("toolbar")).Title;

    [Fact]
    public void StatisticsCountEntriesDaysWordsStreakTagsAndPeople()
    {
        using var device = With((new(2026, 3, 1, 9, 0, 0), "One two three", "Work"), (new(2026, 3, 2, 9, 0, 0), "Four five", null),
            (new(2026, 3, 2, 21, 0, 0), "Six", null), (new(2026, 3, 3, 9, 0, 0), "It's seven-eight", null), (new(2026, 3, 9, 9, 0, 0), "Nine", null));
        DatabaseHelper.SaveTags(DatabaseHelper.GetEntry(new(2026, 3, 9, 9, 0, 0)), [DiaryTag.New("Anna", DiaryTagType.Person)]);
        Open(device, "nav_statistics");
        // The rows are read from the ListView children.
        var list = Assert.IsType<StatisticsActivity>(device.Top).FindViewById<ListView>(Resource.Id.list);
        var rows = Enumerable.Range(0, list.Count).Select(i => ((TextView)list.GetChildAt(i)).Text).ToList();
        // Four distinct days (March 1, 2, 3, 9); the streak is March 1–3; words are 3+2+1+2+1 = 9,
        // so "It's seven-eight" counts as two; 9/5 = 1.8 is shown as 2.
        Assert.Equal(["Entries: 5", "Days with entries: 4", "First entry: Sunday, 01 March 2026", "Longest streak (days): 3", "Words: 9", "Average words per entry: 2"], rows.Take(6));
        Assert.Contains("Tags: 1", rows);
        // The person tag is counted under People, separately from the Work tag.
        Assert.Contains("People: 1", rows);
    }

    [Fact]
    public void OnThisDayListsTheEntriesOfTheSameDayInEarlierYearsAlsoOnTheTwentyNinthOfFebruary()
    {
        using var device = With((new(2024, 2, 29, 9, 0, 0), "Leap day", null), (new(2027, 2, 28, 9, 0, 0), "Day before", null), (new(2025, 3, 1, 9, 0, 0), "Day after", null),
            (new(2028, 2, 29, 8, 0, 0), "Today", null), (new(2020, 2, 29, 9, 0, 0), "Older leap day", null));
        device.Run(() => device.Top.StartActivity(EntryListActivity.GetOnThisDayIntent(device.Top, new DateTime(2028, 2, 29, 15, 0, 0))));
        // The time of day in the requested date is ignored for the title.
        Assert.Equal("On this day: February 29", DeviceHost.FindView("toolbar") is AndroidX.AppCompat.Widget.Toolbar t ? t.Title : null);
        // For February 29, 2028 only earlier leap days match, newest first; the 2028 entry,
        // February 28 and March 1 are left out.
        Assert.Equal(["Leap day", "Older leap day"], Rows("resultList"));

        device.Run(() => device.Top.StartActivity(new Android.Content.Intent(device.Top, typeof(OnThisDayActivity)).PutExtra("date", new DateTime(2028, 2, 28).Ticks)));
        // For February 28 only that exact date matches; the leap day and March 1 entries do not
        // appear.
        Assert.Equal(["Day before"], Rows("resultList"));
        device.Run(() => DeviceHost.PickRow("resultList", 1));
        Assert.Equal(new DateTime(2027, 2, 28, 9, 0, 0), Assert.IsType<DetailsActivity>(device.Top).Entry.DiaryEntryId);
    }
}
