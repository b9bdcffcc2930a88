/*
 * Feeds an endless month calendar to a RecyclerView from one flat list of DateTime rows. A default
 * value marks a month header, and every other value is a week start shown as a row of seven
 * CalendarDayView tiles. Rows are added three months at a time at either end, and GetDatePosition
 * keeps loading until a date's week is present. Week entries are fetched through DatabaseHelper on
 * first bind and cached per week start. Clicks and long clicks on every tile come back here and
 * open the matching activity.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.View;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Color;
using Google.Android.Material.TextView;
using MeltaRo;
using static Android.Views.View;
using Color = Android.Graphics.Color;
using PopupMenu = AndroidX.AppCompat.Widget.PopupMenu;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;

namespace Diarium;

internal sealed class CalendarAdapter : RecyclerView.Adapter, ICalendarListAdapter, IOnClickListener, IOnLongClickListener
{
	/// <summary>
	/// Months added by each LoadBefore or LoadMoreEvents call.
	/// </summary>
	private const int LOADING_COUNT = 3;
	public int LoadingThreshold => 25;

	/// <summary>
	/// Each month is stored as a default header, then its first week, then every later week start
	/// inside the month. When the first week starts in the previous month, it is stored one tick
	/// later. A midnight value has an even tick count, so an odd count marks this spill-over week.
	/// The same week start also appears unshifted as the previous month's last week.
	/// </summary>
	List<DateTime> rows = new();

	/// <summary>
	/// Keyed by the unshifted week start, so both rows of a shared week use one entry. Entries are
	/// filled on bind and dropped only by UpdateDate.
	/// </summary>
	Dictionary<DateTime, List<DiaryEntry>> entriesOfWeek = new();

	// Colors
	public static ColorStateList tileColor;
	public static ColorStateList tileColorDisabled;
	public static GradientDrawable scrim;
	private readonly ColorStateList dayItemColor;
	private readonly ColorStateList rippleColor;
	/// <summary>
	/// Alpha 0 makes it an invisible 2 dp gap between tiles. CalendarDayHolder's fallback tile
	/// width subtracts the same six gaps.
	/// </summary>
	private readonly ShapeDrawable divider;

	// Dimensions
	private readonly int rowPadding = Tools.DpToPxRounded(1);
	private readonly float shadowRadius = Tools.DpToPx(2);

	// Layout Params
	private readonly ViewGroup.MarginLayoutParams monthParams = new ViewGroup.MarginLayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
	{
		TopMargin = Tools.DpToPxRounded(18),
		BottomMargin = Tools.DpToPxRounded(8),
	};
	private readonly LinearLayout.LayoutParams dayItemParams = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent, 1);
	private readonly FrameLayout.LayoutParams previewImgParams = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
	private readonly FrameLayout.LayoutParams textParams = new FrameLayout.LayoutParams(Tools.DpToPxRounded(32), Tools.DpToPxRounded(32))
	{
		Gravity = GravityFlags.Center
	};

	public CalendarAdapter(CalendarFragment fragment)
	{
		// Appending starts one month after the given date, so the 40 months run from 19 before the
		// current month to 20 after it.
		AddMonths(DateTime.Today.AddMonths(-20), false, 40);
		tileColor = MaterialColors.GetColorStateListOrNull(fragment.Context, Resource.Attribute.cardBackgroundColor);
		tileColorDisabled = MaterialColors.GetColorStateListOrNull(fragment.Context, Resource.Attribute.colorControlHighlight);
		divider = new ShapeDrawable();
		divider.SetIntrinsicWidth(Tools.DpToPxRounded(2));
		divider.SetAlpha(0);
		scrim = new GradientDrawable();
		scrim.SetColors([(int)(Helper.IsDarkTheme ? Color.White.WithAlpha(68) : Color.Black.WithAlpha(51)), (int)Color.Transparent]);
		scrim.SetGradientType(GradientType.RadialGradient);
		scrim.SetGradientRadius(Tools.DpToPx(16));
		dayItemColor = fragment.Context.GetColorStateList(Resource.Color.calendar_day_selector);
		rippleColor = MaterialColors.GetColorStateList(fragment.Context, Resource.Attribute.colorPrimary, null);
	}

	/// <summary>
	/// When appending, it starts with the month after dateTime. When inserting before, it starts
	/// with dateTime's own month, which is why LoadBefore passes a date three months before the
	/// first loaded month.
	/// </summary>
	private void AddMonths(DateTime dateTime, bool insertBefore = false, int monthsToLoad = LOADING_COUNT)
	{
		var tmp = new List<DateTime>();
		for (var i = 0; i < monthsToLoad; i++)
		{
			var dateInMonth = Tools.StartOfMonth(dateTime).AddMonths(insertBefore ? i : i + 1);
			var dateFrom = dateInMonth.StartOfWeek();
			var list = new List<DateTime>
			{
				default
			};
			// For example, if day 1 falls on the fourth weekday, the first pass runs only because
			// the list holds just the header, and it adds that week's start plus one tick. Later
			// passes add week starts while they stay in the month.
			while (dateFrom.IsSameMonth(dateInMonth) || list.Count == 1) // Slight trick to add the first week that is already in the previous month
			{
				list.Add(list.Count > 1 || dateFrom == dateInMonth ? dateFrom : dateFrom.AddTicks(1));
				dateFrom = dateFrom.AddDays(7);
			}
			tmp.AddRange(list);
		}
		var insertIndex = insertBefore ? 0 : rows.Count;
		rows.InsertRange(insertIndex, tmp);
		NotifyItemRangeInserted(insertIndex, tmp.Count);
	}

	public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
	{
		if (viewType == 0)
		{
			var context = parent.Context;
			var wrapper = new LinearLayout(context)
			{
				LayoutParameters = new RecyclerView.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
				ShowDividers = ShowDividers.Middle,
			};
			wrapper.SetPadding(0, rowPadding);
			wrapper.SetDividerDrawable(divider);
			var list = new List<CalendarDayView>(7);
			for (var k = 0; k < 7; k++)
			{
				var calendarDayWrapper = new CalendarDayView(context)
				{
					CardElevation = 0,
					Foreground = new RippleDrawable(rippleColor, null, null)
				};

				var previewImg = calendarDayWrapper.previewImg = new ImageView(context);
				previewImg.SetScaleType(ImageView.ScaleType.CenterCrop);

				calendarDayWrapper.AddView(previewImg, previewImgParams);

				var dayText = calendarDayWrapper.dayText = new MaterialTextView(context, null, Resource.Attribute.textAppearanceTitleSmall)
				{
					Gravity = GravityFlags.Center
				};
				dayText.SetTextColor(dayItemColor);

				calendarDayWrapper.AddView(dayText, textParams);

				list.Add(calendarDayWrapper);

				wrapper.AddView(calendarDayWrapper, dayItemParams);
				calendarDayWrapper.SetOnClickListener(this);
				calendarDayWrapper.SetOnLongClickListener(this);
			}
			return new CalendarDayHolder(wrapper, list);
		}

		var textView = new MaterialTextView(parent.Context, null, Resource.Attribute.textAppearanceTitleMedium)
		{
			LayoutParameters = monthParams,
			Gravity = GravityFlags.CenterHorizontal
		};
		textView.SetTextSize(ComplexUnitType.Sp, 18);
		textView.SetTextColor(new Color(MaterialColors.GetColor(textView, 2130968901)));
		return new CalendarMonthHolder(textView);
	}

	public void UpdateDate(DateTime date)
	{
		// The lookup uses the unshifted week start, so a spill-over week is found through the
		// previous month's last row. If that month isn't loaded, the call does nothing.
		if (rows.IndexOf(date.StartOfWeek()) == -1)
		{
			return;
		}

		// Dropping the cached week makes the next bind query the database again. Only the one row
		// chosen by GetDatePosition is notified.
		entriesOfWeek.Remove(date.StartOfWeek());
		NotifyItemChanged(GetDatePosition(date));
	}

	/// <summary>
	/// A default value (tick count 0) is a header and gets view type 1. Every week start gets view
	/// type 0.
	/// </summary>
	public override int GetItemViewType(int position) => rows[position] == default ? 1 : 0;

	public override void OnViewRecycled(Java.Lang.Object holder)
	{
		base.OnViewRecycled(holder);
		(holder as CalendarDayHolder)?.OnViewRecycled();
	}

	public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
	{
		// Headers are the only other holder type. Their title comes from the row two after the
		// header, the month's second week start, which always lies inside that month, unlike a
		// first week that may start in the previous month.
		var dayHolder = holder as CalendarDayHolder;

		if (dayHolder is not null)
		{
			var date = rows[position];
			// The odd tick is removed only for the cache key and the query. The raw row value goes
			// to BindView so the holder can tell which days belong to the month.
			if (date.Ticks % 2 != 0)
			{
				date = date.AddTicks(-1);
			}
			List<DiaryEntry> entries;
			if (!entriesOfWeek.TryGetValue(date, out entries))
			{
				this.entriesOfWeek[date] = entries = DatabaseHelper.LookupForWeek(date);
			}
			dayHolder.BindView(rows[position], entries, shadowRadius);
		}
		else
		{
			(holder.ItemView as TextView).Text = rows[position + 2].ToMonthYearStringFixed();
		}
	}

	public override int ItemCount => rows.Count;

	public void LoadBefore()
	{
		// rows[2] is the first loaded month's second week start. Three months earlier, inserted
		// before, fills exactly the three preceding months.
		AddMonths(rows[2].AddMonths(-LOADING_COUNT), true);
	}

	public void LoadMoreEvents()
	{
		var lastRow = rows;
		// The second-to-last row is a week start inside the last loaded month, so appending
		// continues with the month after it.
		AddMonths(lastRow[lastRow.Count - 2], false);
	}

	/// <summary>
	/// On each miss this loads three more months toward the date and retries. A distant date can
	/// therefore insert many rows before the method returns.
	/// </summary>
	public int GetDatePosition(DateTime date)
	{
		// We search for a datetime in the calendar.
		date = date.Date;
		while (true)
		{
			var position = rows.IndexOf(date.StartOfWeek());
			if (position != -1)
			{
				// A date with Day below 7 whose plain row is followed by a header lies in a
				// spill-over week. It maps to the next month's first-week row, past that header.
				if (date.Day < 7 && rows.Count > position + 1 && rows[position + 1] == default)
				{
					// If the month changed within this week, consider the adapter position of the second month
					return position + 2;
				}
				return position;
			}

			// not found, compare to see how far away we are
			// Able to assume rows[2] is not default, because only default if there is only one entry
			if (date < rows[2])
			{
				LoadBefore();
			}
			else
			{
				LoadMoreEvents();
			}
		}
	}

	public void OnClick(View view)
	{
		var date = (view as CalendarDayView).BoundDay;
		var entries = DatabaseHelper.LookupForDay(date);
		var ctx = view.Context;
		// With no entry it opens a new entry for that day, with one entry it opens that entry, and
		// with more it opens a list filtered by the day's ticks.
		var intent = entries.Count switch
		{
			0 => DetailsActivity.GetIntent(date),
			1 => DetailsActivity.GetIntent(entries[0]),
			_ => new Intent(view.Context, typeof(EntryListActivity)).PutExtra("day", date.Ticks),
		};
		ctx.StartActivity(intent);
	}

	public bool OnLongClick(View view)
	{
		var date = (view as CalendarDayView).BoundDay;
		var popup = new PopupMenu(view.Context, view);
		popup.SetForceShowIcon(true);
		MenuCompat.SetGroupDividerEnabled(popup.Menu, true);
		// Only the id and heading members are named, which are all that the menu and the handler
		// read.
		var entries = DatabaseHelper.GetEntriesOfDay(date, $"{nameof(DiaryEntry.DiaryEntryId)},{nameof(DiaryEntry.Heading)}");
		foreach (var (index, entry) in entries.Index())
		{
			// Entry items use their list index as the item id, running from 0 up to the count
			// minus one.
			popup.Menu.Add(0, index, 0, entry.HeadingOrTime).SetIcon(Resource.Drawable.ic_add_note_24px);
		}
		// A fixed option with enum value v gets item id -v-1, which is negative and cannot collide
		// with entry indices. The handler's -(id+1) turns it back, for example id -1 becomes value
		// 0.
		popup.Menu.Add(0, -(int)CalendarOptions.AddNote - 1, 0, Localized.L(Resource.String._AddNote)).SetIcon(Resource.Drawable.ic_note_add_24px);
		// Group 1 is set apart from the entries by the group divider enabled above.
		popup.Menu.Add(1, -(int)CalendarOptions.OnThisDay - 1, 0, Localized.L(Resource.String._OnThisDay)).SetIcon(Resource.Drawable.calendar_check_24px);
		popup.MenuItemClick += (_, e) =>
		{
			var ctx = view.Context;
			Intent intent;
			switch ((CalendarOptions)(-(e.Item.ItemId + 1)))
			{
				case CalendarOptions.AddNote:
					intent = DetailsActivity.GetIntent(date, true);
					break;
				case CalendarOptions.OnThisDay:
					intent = EntryListActivity.GetOnThisDayIntent(view.Context, date);
					break;
				default:
					// Any other id is an index into the entries captured when the menu was built.
					intent = DetailsActivity.GetIntent(entries[e.Item.ItemId].DiaryEntryId);
					break;
			}
			ctx.StartActivity(intent);
		};
		popup.Show();
		// Returning true consumes the long press, so no click follows it.
		return true;
	}
}
