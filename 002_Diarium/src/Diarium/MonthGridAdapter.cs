/*
 * Supplies the day cells of a month calendar grid. SetMonth swaps in the list of days, clears the
 * entry list and loads that span's entries on a background task. Until the load finishes, GetView
 * returns cells without any data. When the load completes, the adapter is reassigned to the grid
 * on the UI thread so every cell is rebuilt with entry colours, today's highlight and a
 * Glide-loaded preview image.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Graphics;
using Bumptech.Glide;
using MeltaRo;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Diarium
{
  class MonthGridAdapter : BaseAdapter<DateTime>
  {
    /// <summary>
    /// Days shown in the grid from first cell to last; index 6 also serves as the reference for the
    /// month being shown.
    /// </summary>
    List<DateTime> monthDays = new List<DateTime>();
    /// <summary>
    /// Null while a load is pending; GetView then returns cells without styling them.
    /// </summary>
    List<DiaryEntry> presentEntries;
    RequestManager glide;
    Color backgroundColor;
    LayoutInflater layoutInflater;
    float separatorWidth;

    public MonthGridAdapter(RequestManager glide, Context context)
    {
      this.glide = glide;
      layoutInflater = LayoutInflater.From(context);
      TypedValue backgroundValue = new TypedValue();
      context.Theme.ResolveAttribute(Resource.Attribute.calendarBackground, backgroundValue, true);
      backgroundColor = new Color(backgroundValue.Data);
      // Six gaps of 2 dp each; at density 3 this is 6 * 6 = 36 px.
      separatorWidth = (2 * 3) * TypedValue.ApplyDimension(ComplexUnitType.Dip, 2, context.Resources.DisplayMetrics);
    }

    public override DateTime this[int position] => monthDays[position];

    public override int Count => monthDays.Count;

    /// <summary>
    /// Ticks give every date in the grid a distinct id.
    /// </summary>
    public override long GetItemId(int position) => monthDays[position].Ticks;

    public override View GetView(int position, View convertView, ViewGroup parent)
    {
      convertView = convertView ?? layoutInflater.Inflate(Resource.Layout.calendar_day, parent, false);

      if (presentEntries == null)
      {
        return convertView;
      }

      var day = monthDays[position];
      var entry = presentEntries.Find(x => x.DiaryEntryId.Date == day);
      // A cell counts as part of the shown month when it shares the month of the seventh cell, so
      // the list needs at least seven days.
      var hasEntryInMonth = Helper.IsSameMonth(day, monthDays[6]);
      var text = convertView.FindViewById<TextView>(Resource.Id.text);
      var dayImage = convertView.FindViewById<ImageView>(Resource.Id.dayImage);
      dayImage.SetBackgroundColor(entry != null && hasEntryInMonth ? ColorHelper.ThemeColor : backgroundColor);
      text.SetBackgroundResource(hasEntryInMonth && day.Date == DateTime.Today ? Resource.Drawable.day_highlight : 0);
      // Days with an entry get white text and other days the foreground colour; days outside the
      // month are drawn at alpha 120 instead of 255.
      text.SetTextColor(new Color(ColorUtils.SetAlphaComponent((entry != null ? Color.White : ColorHelper.ForegroundColor).ToArgb(), hasEntryInMonth ? 255 : 120)));
      text.BackgroundTintList = text.TextColors;

      var txt = day.Day.ToString();
      // Skips reassigning the text when a recycled cell already shows this day.
      if (text.Text != txt)
      {
        text.Text = txt;
      }

      if (entry?.HasPreviewPic != true)
      {
        // Clearing cancels any earlier Glide load into this recycled image view, so a picture from
        // a previous day cannot appear.
        glide.Clear(dayImage);
      }
      else
      {
        // One seventh of the screen width after the separators: a screen 1080 px wide at density 3
        // gives (1080 - 36) / 7 = 149 px.
        int displaySize = (int)((parent.Context.Resources.DisplayMetrics.WidthPixels - separatorWidth) / 7f);
        glide.AsBitmap().Load(entry.FirstImageMedia.Data).Override(displaySize).Into(dayImage);
      }
      return convertView;
    }

    public void SetMonth(List<DateTime> dateTimes, GridView monthViewCalendar)
    {
      monthDays = dateTimes;
      presentEntries = null; // stop getting gridview from using it too later
      // The query runs off the UI thread, and the grid is refreshed only after its results have
      // been stored.
      Task.Run(() =>
      {
        // Queries every day shown in the grid, first cell to last.
        presentEntries = DatabaseHelper.GetDaysWithEntries(dateTimes[0], dateTimes[dateTimes.Count - 1]);
        if (monthViewCalendar.Adapter == this) // stop updating when it changed
        {
          (monthViewCalendar.Context as Activity)?.RunOnUiThread(() =>
          {
            // Reassigning the same adapter makes the grid drop and rebuild all its cells, now with
            // presentEntries filled.
            monthViewCalendar.Adapter = this;
          });
        }
      });
    }
  }
}
