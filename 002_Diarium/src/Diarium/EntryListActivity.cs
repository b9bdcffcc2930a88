using Bumptech.Glide;
using Google.Android.Material.AppBar;
using MeltaRo;

namespace Diarium;

/// <summary>
/// A list of entries, grouped by month: the entries of one day ("day" extra, DateTime ticks), those
/// written on the same day in earlier years ("onthisday" extra, ticks), or the entries of a map
/// cluster ("ids" extra, their ticks, with the place in "lat" and "lon"). A tap opens the entry; the
/// list is read again whenever the screen shows.
/// </summary>
[Activity(Theme = "@style/MyTheme", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.ScreenSize)]
sealed class EntryListActivity : AppCompatActivity
{
    const string DayExtra = "day";
    const string OnThisDayExtra = "onthisday";
    const string IdsExtra = "ids";

    MaterialToolbar toolbar;
    RecyclerView list;
    TextView noResults;
    TimelineListAdapter adapter;

    /// <summary>
    /// The entries written on the date's day and month in earlier years.
    /// </summary>
    public static Intent GetOnThisDayIntent(Context context, DateTime date) =>
        new Intent(context, typeof(EntryListActivity)).PutExtra(OnThisDayExtra, date.Date.Ticks);

    /// <summary>
    /// The on-this-day list above the main screen, for notifications and widgets.
    /// </summary>
    public static PendingIntent GetOnThisDayPendingIntent(Context context, DateTime date, int requestCode) =>
        MainActivity.GetStackBuilder(context)
            .AddNextIntent(GetOnThisDayIntent(context, date))
            .GetPendingIntent(requestCode, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);

    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        if (LoginActivity.ShowInstead(this))
            return;
        EdgeToEdge.Enable(this);
        SetContentView(Resource.Layout.activity_entry_list);

        toolbar = FindViewById<MaterialToolbar>(Resource.Id.toolbar);
        toolbar.NavigationClick += (_, _) => Finish();
        Tools.SetWindowInsetsListener(toolbar, (v, insets) => toolbar.SetPadding(insets.Left, insets.Top, insets.Right, 0));
        toolbar.Title = GetListTitle();

        noResults = FindViewById<TextView>(Resource.Id.noResults);
        noResults.Text = Localized.L(Intent.HasExtra(OnThisDayExtra) ? Resource.String.NoEntriesOnThisDay : Resource.String.NoResultsFound);

        list = FindViewById<RecyclerView>(Resource.Id.resultList);
        list.SetLayoutManager(new LinearLayoutManager(this));
        list.AddItemDecoration(new TimelineItemDecoration(this));
        adapter = new TimelineListAdapter(Glide.With(this), false);
        adapter.UpdateData([]);
        list.SetAdapter(adapter);
    }

    protected override void OnResume()
    {
        base.OnResume();
        // Entries edited or deleted meanwhile show as they are now.
        List<DateGroup> groups = Helper.ToDateGroupList(LoadEntries());
        adapter.UpdateData(groups);
        noResults.Visibility = (groups.Count == 0).SetVisible();
    }

    protected override void OnDestroy()
    {
        list?.SetAdapter(null);
        base.OnDestroy();
    }

    List<DiaryEntry> LoadEntries()
    {
        if (Intent.HasExtra(OnThisDayExtra))
            return DatabaseHelper.GetOnThisDayEntries(new DateTime(Intent.GetLongExtra(OnThisDayExtra, DateTime.Today.Ticks)));
        if (Intent.HasExtra(IdsExtra))
            return DatabaseHelper.GetEntries((Intent.GetLongArrayExtra(IdsExtra) ?? []).Select(x => new DateTime(x)));
        return DatabaseHelper.GetEntriesOfDay(new DateTime(Intent.GetLongExtra(DayExtra, DateTime.Today.Ticks)).Date);
    }

    string GetListTitle()
    {
        if (Intent.HasExtra(OnThisDayExtra))
            return Localized.L(Resource.String.lbl_on_this_day) + ": " + new DateTime(Intent.GetLongExtra(OnThisDayExtra, DateTime.Today.Ticks)).ToString("M", Tools.CurrentCulture);
        if (Intent.HasExtra(IdsExtra))
            return string.Format(CultureInfo.InvariantCulture, "{0:F4}, {1:F4}", Intent.GetFloatExtra("lat", 0), Intent.GetFloatExtra("lon", 0));
        return new DateTime(Intent.GetLongExtra(DayExtra, DateTime.Today.Ticks)).ToString("D", Tools.CurrentCulture);
    }
}
