/*
 * Supplies the timeline list: one flat list of month headers, empty-day rows and entry rows,
 * newest first. In timeline mode it keeps a window of months, startPeriod inclusive to endPeriod
 * exclusive. When days without entries are shown, the window grows one month at either end as
 * needed; otherwise all entries are loaded at once. UpdateData rebuilds the list from grouped
 * dates, GetDatePosition maps a date to a row, and UpdateDate patches the rows of one date after
 * an edit. Every change is reported to the RecyclerView.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using MeltaRo;

namespace Diarium;

internal sealed class TimelineListAdapter : RecyclerView.Adapter, ICalendarListAdapter
{
	public int LoadingThreshold => 8;
	public List<ListItemModel> listItems;

	private const int LOADING_MONTHS_AMOUNT = 1;
	private RecyclerView.RecycledViewPool recycledViewPool = new();
	private bool timeline;
	private DateTime startPeriod;
	private DateTime endPeriod;
	private RequestManager glide;

	public TimelineListAdapter(RequestManager glide, bool timeline = false)
	{
		this.glide = glide;
		this.timeline = timeline;
		// This pool is shared by all EventHolders; up to 50 recycled views of view type 0 are
		// kept.
		recycledViewPool.SetMaxRecycledViews(0, 50);
		if (timeline)
		{
			DateTime currentMonth = DateTime.Today.StartOfMonth();
			// Without empty days the window is made huge: in 2024 the offset is (2024-2)*12 =
			// 24264 months, about 2022 years back and forward. Nearly every date therefore falls
			// inside it.
			int monthsOffset = Settings.ShowDaysWithoutEntries ? 1 : (currentMonth.Year - 2) * 12;
			startPeriod = currentMonth.AddMonths(-monthsOffset);
			endPeriod = currentMonth.AddMonths(monthsOffset + 1);
			listItems = PrepareListItems(startPeriod, Helper.MonthsBetweenDates(startPeriod, endPeriod));
		}
	}

	public void UpdateData(List<DateGroup> items)
	{
		listItems = [];
		foreach (DateGroup group in items)
		{
			listItems.Add(new ListItemModel(group.GroupingDate, ListItemType.Month));
			listItems.AddRange(group.Dates.Select(x => new ListItemModel(x)));
		}
		NotifyDataSetChanged();
	}

	public void LoadMoreEvents()
	{
		// Newer months go to the front because the list is newest first. endPeriod is then moved
		// to the next month not yet loaded.
		List<ListItemModel> list = PrepareListItems(endPeriod, LOADING_MONTHS_AMOUNT);
		endPeriod = endPeriod.AddMonths(LOADING_MONTHS_AMOUNT);
		listItems.InsertRange(0, list);
		NotifyItemRangeInserted(0, list.Count);
	}

	public void LoadBefore()
	{
		// The start moves back first, so startPeriod stays the first loaded month. The older month
		// is appended at the end.
		startPeriod = startPeriod.AddMonths(-LOADING_MONTHS_AMOUNT);
		List<ListItemModel> list = PrepareListItems(startPeriod, LOADING_MONTHS_AMOUNT);
		listItems.InsertRange(listItems.Count, list);
		NotifyItemRangeInserted((listItems.Count - list.Count), list.Count);
	}

	public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
	{
		LayoutInflater inflater = LayoutInflater.From(parent.Context);

		return (ListItemType)viewType switch
		{
			ListItemType.Day => new DayHolder(inflater.Inflate(Resource.Layout.holder_day, parent, false)),
			ListItemType.Month => new MonthHolder(inflater.Inflate(Resource.Layout.holder_month, parent, false)),
			ListItemType.Event => new EventHolder(inflater.Inflate(Resource.Layout.holder_item, parent, false), recycledViewPool, glide),
			_ => throw new ArgumentOutOfRangeException(nameof(viewType))
		};
	}

	public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position) => (holder as ListHolder).BindView(listItems[position]);

	public override int ItemCount => listItems.Count;

	public int GetDatePosition(DateTime date)
	{
		// Loads one month per pass until the date lies strictly inside the window. This only
		// happens when empty days are shown.
		while (Settings.ShowDaysWithoutEntries)
		{
			// Extend loaded dates if the requested item is yet to be loaded
			if (date >= endPeriod)
				LoadMoreEvents();
			else if (date <= startPeriod)
				LoadBefore();
			else
				break;
		}

		// In newest-first order, the last row at or after the date is the oldest row on or above
		// it. The loop then climbs to the first row of that day. Example: [Mar header, Mar 5
		// 10:00, Mar 5 08:00, Mar 3] with Mar 5 gives index 2, then 1. If nothing is found the
		// result is 0.
		int i = listItems.FindLastIndex(x => x.Type != ListItemType.Month && x.Date >= date);
		for (; i > 0 && listItems[i - 1].Date.Date == date.Date; i--);
		return i != -1 ? i : 0;
	}

	public override int GetItemViewType(int position) => (int)listItems[position].Type;

	private static List<ListItemModel> PrepareListItems(DateTime startPeriod, int capacityMonth)
	{
		bool showDayWithoutEntries = Settings.ShowDaysWithoutEntries;
		// Groups the entries by the first day of their month: only the window's entries when empty
		// days are shown, otherwise all of them.
		Dictionary<DateTime, List<DiaryEntry>> monthSplitEntries = (showDayWithoutEntries ? DatabaseHelper.EntriesBetweenDates(startPeriod, startPeriod.AddMonths(capacityMonth)) : DatabaseHelper.GetAllEntries())
			.GroupBy(x => x.DiaryEntryId.StartOfMonth(), x => x, (x, y) => new { Key = x, Dates = y.ToList() })
			.ToDictionary(k => k.Key, v => v.Dates);

		// Every month in the window gets a header, even one without entries.
		if (showDayWithoutEntries)
			for (int i = 0; i < capacityMonth; i++)
			{
				DateTime month = startPeriod.AddMonths(i);
				if (!monthSplitEntries.ContainsKey(month))
					monthSplitEntries[month] = [];
			}

		List<ListItemModel> items = [];
		foreach (KeyValuePair<DateTime, List<DiaryEntry>> month in monthSplitEntries.OrderByDescending(x => x.Key))
		{
			items.Add(new ListItemModel(month.Key, ListItemType.Month));
			// Walks from the month's last day back to its first, so days come out descending. For
			// example, February 2024 runs from the 29th and stops on reaching January.
			for (DateTime monthIterator = month.Key.AddMonths(1).AddDays(-1); monthIterator.Month == month.Key.Month; monthIterator = monthIterator.AddDays(-1))
			{
				List<DiaryEntry> dayEntries = month.Value.Where(x => x.DiaryEntryId.Date == monthIterator.Date).OrderByDescending(x => x.DiaryEntryId).ToList();

				if (dayEntries.Count == 0 & showDayWithoutEntries)
					items.Add(new ListItemModel(monthIterator, ListItemType.Day));

				foreach (DiaryEntry entry in dayEntries)
					items.Add(new ListItemModel(entry));
			}
		}

		return items;
	}

	public void UpdateDate(DateTime date)
	{
		// In timeline mode, dates outside the window are ignored, since those rows are not loaded.
		if (timeline && (date < startPeriod || date > endPeriod))
			return;

		// The exact timestamp finds the entry's own row. allAdapterItemsForDate gathers every
		// non-header row on the same calendar day.
		int adapterIndex = listItems.FindIndex(x => x.Date == date && x.Type != ListItemType.Month);
		List<ListItemModel> allAdapterItemsForDate = listItems.FindAll(x => x.Date.Date == date.Date && x.Type != ListItemType.Month);
		DiaryEntry entry = DatabaseHelper.GetEntry(date);
		if (adapterIndex != -1)
		{
			if (entry != null)
			{
				// Updating an existing item
				listItems[adapterIndex] = new ListItemModel(entry);
				NotifyItemChanged(adapterIndex);
			}
			else if (allAdapterItemsForDate.Count == 1 && timeline && Settings.ShowDaysWithoutEntries)
			{
				// Updating an existing item - Empty Day
				listItems[adapterIndex] = new ListItemModel(date.Date, ListItemType.Day);
				NotifyItemChanged(adapterIndex);
			}
			else
			{
				// Removing an existing item
				listItems.RemoveAt(adapterIndex);
				NotifyItemRemoved(adapterIndex);
				// If no other row of the month is left, its header, which sat directly above the
				// removed row, is removed as well.
				if (!listItems.Any(x => x.Type != ListItemType.Month && x.Date.IsSameMonth(date)))
				{
					listItems.RemoveAt(adapterIndex - 1);
					NotifyItemRemoved(adapterIndex - 1);
				}
			}
		}
		else if (entry != null)
		{
			// A new entry on a day shown as an empty-day row replaces that row in place.
			if (allAdapterItemsForDate.Count == 1 && allAdapterItemsForDate[0].Type == ListItemType.Day)
			{
				// Replacing an existing Empty Day item
				int emptyDayAdapterIndex = listItems.IndexOf(allAdapterItemsForDate[0]);
				listItems[emptyDayAdapterIndex] = new ListItemModel(entry);
				NotifyItemChanged(emptyDayAdapterIndex);
			}
			else if (!timeline || !Settings.ShowDaysWithoutEntries || (date >= startPeriod && date < endPeriod)) // Just in case Show Days Without Entries is turned on mid update
			{
				// Inserting a new item
				int insertIndex = listItems.FindLastIndex(x => x.Date > date || (x.Type == ListItemType.Month && x.Date.IsSameMonth(date))) + 1;
				// insertIndex follows the last row newer than the date, or follows its month's
				// header. For example, in [Apr header, Mar header, Mar 20, Mar 2] an entry on Mar
				// 10 goes to index 3. If the month has no rows at all, a header goes there first
				// and the entry follows it.
				if (!listItems.Any(x => date.IsSameMonth(x.Date)))
				{
					listItems.Insert(insertIndex, new ListItemModel(date.StartOfMonth(), ListItemType.Month));
					NotifyItemInserted(insertIndex++);
				}

				listItems.Insert(insertIndex, new ListItemModel(entry));
				NotifyItemInserted(insertIndex);
			}
		}
	}
}
