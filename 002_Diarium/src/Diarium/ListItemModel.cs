using MeltaRo;

namespace Diarium;

enum ListItemType
{
    Event = 0,
    Day = 1,
    Month = 2,
}

/// <summary>One row of an entry list: a month header, an empty day or an entry.</summary>
sealed class ListItemModel
{
    public ListItemModel(DateTime date, ListItemType type)
    {
        Date = date;
        Type = type;
    }

    public ListItemModel(DiaryEntry entry) : this(entry.DiaryEntryId, ListItemType.Event) => Entry = entry;

    public DateTime Date { get; }
    public ListItemType Type { get; }
    public DiaryEntry Entry { get; }
}

/// <summary>A list of days that pages in more months as it is scrolled (see EndlessRecyclerViewScrollListener).</summary>
interface ICalendarListAdapter
{
    int LoadingThreshold { get; }
    void LoadMoreEvents();
    void LoadBefore();
    int GetDatePosition(DateTime date);
    void UpdateDate(DateTime date);
}

/// <summary>
/// A screen that lists entries; after an entry was changed elsewhere, the screen on top updates that
/// day.
/// </summary>
interface EntryListHost
{
    void UpdateDate(DateTime date);

    static void UpdateDate(DiaryEntry entry) =>
        ((Tools.RunningActivity as MainActivity)?.CurrentFragment as EntryListHost)?.UpdateDate(entry.DiaryEntryId);
}

/// <summary>The calendar screen: its list and the selected day.</summary>
interface ICalendarHost : EntryListHost
{
    void SetDay(DateTime date, bool updateCalendar = true);
}

/// <summary>Taps on a day of an entry list.</summary>
interface IOnDayClickListener
{
    void OnDayClick(long millis);
}

/// <summary>The actions of a calendar day's long-tap menu.</summary>
enum CalendarOptions
{
    AddNote,
    OnThisDay,
}
