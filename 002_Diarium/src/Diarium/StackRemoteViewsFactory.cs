namespace Diarium;

/// <summary>
/// The rows of the widgets' entry stack below Android 12 (StackWidgetService): one row per entry of
/// the given ids, in that order, as BaseWidget draws it. Ids without an entry are left out.
/// </summary>
sealed class StackRemoteViewsFactory(List<DateTime> dates) : Java.Lang.Object, RemoteViewsService.IRemoteViewsFactory
{
    List<DiaryEntry> entries = [];

    public int Count => entries.Count;

    public bool HasStableIds => true;

    /// <summary>The default loading row.</summary>
    public RemoteViews LoadingView => null;

    public int ViewTypeCount => 1;

    public long GetItemId(int position) => position >= 0 && position < entries.Count ? entries[position].DiaryEntryId.Ticks : position;

    public RemoteViews GetViewAt(int position) =>
        position >= 0 && position < entries.Count ? BaseWidget.GetViewForEntry(Application.Context, entries[position]) : null;

    public void OnCreate() => OnDataSetChanged();

    /// <summary>
    /// Reads the entries again (the widget's data changed).
    /// </summary>
    public void OnDataSetChanged()
    {
        Dictionary<DateTime, DiaryEntry> found = DatabaseHelper.GetEntries(dates).ToDictionary(x => x.DiaryEntryId);
        entries = dates.Where(found.ContainsKey).Select(x => found[x]).ToList();
    }

    public void OnDestroy() => entries = [];
}
