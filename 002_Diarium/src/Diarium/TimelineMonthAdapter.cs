/*
 * Feeds the month-grid pager. Each item is a list of 42 consecutive days, six weeks laid out
 * around one month, and its index-7 day names that month. The list starts as eight months around
 * the selected day and grows by one month at either end as needed. A set of ticks for days with
 * entries is loaded for the initial range and extended with each added month. That same set is
 * passed to every MonthViewHolder.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.TextView;
using MeltaRo;

namespace Diarium;

internal sealed class TimelineMonthAdapter : RecyclerView.Adapter
{
	/// <summary>
	/// The initial loop runs from -4 to 3, giving four months before the selected month, that month
	/// itself, and three after it.
	/// </summary>
	public const int InitialCacheOffset = 4;

	private List<List<DateTime>> months = [];
	private HashSet<long> eventLookup;
	private FrameLayout.LayoutParams textViewParams = new((int)32f.DpToPxRounded(), (int)32f.DpToPxRounded(), GravityFlags.Center);
	private FrameLayout.LayoutParams smallViewParams = new((int)4f.DpToPxRounded(), (int)4f.DpToPxRounded(), GravityFlags.CenterHorizontal) { TopMargin = (int)25f.DpToPxRounded() };

	public TimelineMonthAdapter(DateTime selectedDay)
	{
		for (int i = -InitialCacheOffset; i < InitialCacheOffset; i++)
			AddMonths(selectedDay.StartOfMonth().AddMonths(i), updateLookup: false);

		// Covers the first cell of the first page through one day past the last cell of the last
		// page.
		eventLookup = DatabaseHelper.LookupBetweenDates(months[0][0], months.Last().Last().AddDays(1)).ToHashSet();
	}

	private void AddMonths(DateTime startOfMonth, bool insertBefore = false, bool updateLookup = true)
	{
		List<DateTime> month = [];
		DateTime dayItr = startOfMonth.StartOfWeek();
		// If the week start still falls inside the month after its 1st, the grid starts a week
		// earlier so that the 1st is shown.
		if (dayItr.Month == startOfMonth.Month && dayItr.Day > 1)
			dayItr = dayItr.AddDays(-7);

		const int COLUMNS = 7;
		for (int i = 0; i < COLUMNS * 6; i++) // 42 Days per month layout
		{
			month.Add(dayItr);
			dayItr = dayItr.AddDays(1);
		}

		if (updateLookup)
		{
			// Queries only the new page's span. When prepending, that is from its first cell to
			// the old first page; when appending, from the old last cell to its last cell.
			// UnionWith ignores repeats where pages overlap.
			DateTime before = insertBefore ? month.First() : months.Last().Last();
			DateTime after = insertBefore ? months.First().First() : month.Last();
			eventLookup.UnionWith(DatabaseHelper.LookupBetweenDates(before, after.AddDays(1)));
		}
		int insertPosition = insertBefore ? 0 : months.Count;
		months.Insert(insertPosition, month);
		NotifyItemInserted(insertPosition);
	}

	public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
	{
		(holder as MonthViewHolder).BindMonth(months[position]);
	}

	public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
	{
		Context context = parent.Context;

		RecyclerView.LayoutParams layoutParams = new(-1, -1);
		// -1 for both sizes fills the parent; six rows by seven columns hold the 42 days.
		GridLayout gridLayout = new(context) { LayoutParameters = layoutParams, RowCount = 6, ColumnCount = 7 };
		MonthItemView[] items = new MonthItemView[42];
		for (int row = 0; row < gridLayout.RowCount; row++)
			for (int column = 0; column < gridLayout.ColumnCount; column++)
			{
				MaterialTextView materialTextView = new(context, null, 2130969939) { Gravity = GravityFlags.Center };
				materialTextView.SetBackgroundResource(Resource.Drawable.month_item_background);

				View background = new(context);
				FrameLayout container = new(context);
				container.AddView(materialTextView, textViewParams);
				container.AddView(background, smallViewParams);
				gridLayout.AddView(container, new GridLayout.LayoutParams(GridLayout.InvokeSpec(row, 1, 1f), GridLayout.InvokeSpec(column, 1, 1f)));
				// row*7+column matches the day-list order that BindMonth walks.
				items[row * 7 + column] = new MonthItemView() { Container = container, TextView = materialTextView, Background = background };
			}

		return new MonthViewHolder(gridLayout, items, eventLookup);
	}

	public override int ItemCount => months.Count;

	public int GetDatePosition(DateTime day, bool expandIfNeeded, out bool collectionChanged)
	{
		collectionChanged = false;
		while (true)
		{
			// The index is recomputed on every pass, because LoadBefore shifts all positions by
			// one.
			int index = months.FindIndex(x => day.IsSameMonth(x[7]));
			if (!expandIfNeeded)
				return index;

			// Loads toward the date until it is found, then keeps at least two pages on each side
			// of it. For example, with 8 pages, index 6 exceeds 8-2-1=5, so one month is added and
			// 6 is returned. collectionChanged reports whether anything was added.
			if (index == -1)
			{
				DateTime firstDate = months.First()[7].StartOfMonth();
				if (day < firstDate)
					LoadBefore();
				else
					LoadMore();
			}
			else if (index < InitialCacheOffset - 2)
				LoadBefore();
			else if (index > ItemCount - (InitialCacheOffset - 2) - 1)
				LoadMore();
			else
				return index;

			collectionChanged = true;
		}
	}

	/// <summary>
	/// Returns the first page on which the day appears as an overflow cell rather than in its own
	/// month, or -1 if none.
	/// </summary>
	public int GetOutsideMonthDatePosition(DateTime day) => months.FindIndex(x => x.Contains(day) && !day.IsSameMonth(x[7]));

	public void LoadBefore()
	{
		AddMonths(months.First()[7].StartOfMonth().AddMonths(-1), true);
	}

	public void LoadMore()
	{
		AddMonths(months.Last()[7].StartOfMonth().AddMonths(1));
	}

	public DateTime GetMonthForPosition(int position) => months[position][7].StartOfMonth();

	/// <summary>
	/// Only syncs the shared tick set with the database; holders show the change the next time they
	/// bind that day.
	/// </summary>
	public void UpdateDate(DateTime day)
	{
		bool alreadyExists = eventLookup.Contains(day.Ticks);
		bool entryExists = DatabaseHelper.HasEntryAtDate(day);

		if (alreadyExists && !entryExists)
			eventLookup.Remove(day.Ticks);
		else if (!alreadyExists && entryExists)
			eventLookup.Add(day.Ticks);
	}
}
