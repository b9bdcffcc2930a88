/*
 * Renders one page of a month calendar: 42 day cells filled from a day list. Cells mark today,
 * days that have entries, days outside the page's month and the currently selected day, and a tap
 * on a cell tells the timeline fragment to select that day. The events set is shared with the
 * adapter that created the holder, so its updates show up on the next bind.
 */
using System;
using Android.Graphics;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.TextView;
using MeltaRo;

namespace Diarium;

internal sealed class MonthItemView
{
	public FrameLayout Container { get; set; }
	public MaterialTextView TextView { get; set; }
	public Android.Views.View Background { get; set; }
}

internal sealed class MonthViewHolder : RecyclerView.ViewHolder
{
	private List<DateTime> monthDays;
	private DateTime month;

	/// <summary>
	/// One view per grid cell, in the same order as the day list, so items[i] shows monthDays[i].
	/// </summary>
	private MonthItemView[] items;
	private HashSet<long> events;

	public MonthViewHolder(GridLayout itemView, MonthItemView[] items, HashSet<long> events) : base(itemView)
	{
		this.items = items;
		this.events = events;
		for (int i = 0; i < items.Length; i++)
			items[i].Container.Click += Item_Click;
	}

	public void BindMonth(List<DateTime> days)
	{
		monthDays = days;
		// Index 7, the first cell of the second row, stands for the page's month;
		// TimelineMonthAdapter uses the same index.
		month = monthDays[7];
		for (int i = 0; i < monthDays.Count; i++)
			BindDay(i);
	}

	private void BindDay(int position)
	{
		DateTime day = monthDays[position];
		MonthItemView view = items[position];
		MaterialTextView textView = view.TextView;
		Android.Views.View background = view.Background;

		bool isToday = day.Date == DateTime.Today;
		bool isInMonth = day.IsSameMonth(month);
		// Marked only on the page whose month matches SelectedDay, so the same date shown as an
		// overflow cell on a neighbouring page stays unmarked.
		bool isCurrentlySelected = month.IsSameMonth(TimelineFragment.SelectedDay) && day.Date == TimelineFragment.SelectedDay.Date;

		// Selected marks membership in the month. The chosen day is shown instead by disabling its
		// text and background.
		view.Container.Selected = isInMonth;
		textView.Enabled = background.Enabled = !isCurrentlySelected;
		textView.Text = day.Day.ToString();
		textView.SetTypeface(textView.Typeface, isToday ? TypefaceStyle.Bold : TypefaceStyle.Normal);
		// Matches on Ticks, so a day counts only if its value equals a stored tick exactly.
		// Resource 0 removes the blot.
		background.SetBackgroundResource(events.Contains(day.Ticks) ? Resource.Drawable.blot : 0);

		// The accent colour applies only to today inside its own month when it isn't selected;
		// every other cell resets tint and colour, since holders are reused.
		if (isToday && !isCurrentlySelected && isInMonth)
		{
			background.BackgroundTintList = App.AccentColor.ToColorStateList();
			textView.SetTextColor(App.AccentColor);
		}
		else
		{
			background.BackgroundTintList = null;
			textView.SetTextColor(textView.Context.GetColorStateList(Resource.Color.text_color));
		}
	}

	public void NotifyDayChanged(DateTime day)
	{
		// IndexOf returns -1 for a day not on this page, so the caller must pass a date shown
		// here.
		BindDay(monthDays.IndexOf(day));
	}

	private void Item_Click(object sender, EventArgs e)
	{
		FrameLayout fl = sender as FrameLayout;
		// Finds the tapped cell by matching its container, then uses the same index in monthDays.
		int i = Array.FindIndex(items, x => x.Container == fl);
		((fl.Context as MainActivity)?.CurrentFragment as TimelineFragment)?.SetDay(monthDays[i], true);
	}
}
