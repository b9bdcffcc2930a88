/*
 * Binds one calendar week row: it marks days outside the row's month as disabled and, in image
 * preview mode, loads entry pictures in the background. A generation counter, advanced on every
 * bind and every recycle, lets an unfinished load tell that its row now shows something else and
 * drop its result. Bitmaps are sized so their shorter side roughly matches one tile's width.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Color;
using Google.Android.Material.TextView;
using MeltaRo;
using System.Linq;
using System.Runtime.CompilerServices;
using static AndroidX.RecyclerView.Widget.RecyclerView;

namespace Diarium;

internal sealed class CalendarDayHolder : ViewHolder
{
	private readonly List<CalendarDayView> days;

	public CalendarDayHolder(View itemView, List<CalendarDayView> days) : base(itemView)
	{
		this.days = days;
	}

	public void BindView(DateTime weekStart, List<DiaryEntry> entriesOfWeek, float shadowRadius)
	{
		var aWeekBuffer = false;
		// An odd tick count means this row is a month's first week that starts in the previous
		// month.
		if (weekStart.Ticks % 2 != 0)
		{
			aWeekBuffer = true;
			weekStart = weekStart.AddTicks(-1);
		}
		// For a spill-over week, the week start plus seven days is in the new month, so its month
		// start is the first enabled day. For other weeks the range is clipped at the next month's
		// start, which disables the days past the month's end.
		var inclStart = aWeekBuffer ? weekStart.AddDays(7).StartOfMonth() : weekStart;
		var exclEnd = inclStart.AddDays(7);
		if (!inclStart.IsSameMonth(exclEnd))
		{
			exclEnd = exclEnd.StartOfMonth();
		}
		for (var i = 0; i < 7; i++)
		{
			var day = weekStart.AddDays(i);
			var disabled = day < inclStart || day >= exclEnd;
			days[i].BindDay(day, disabled ? null : entriesOfWeek.Where(x => x.DiaryEntryId.Date == day).ToList());
		}
		if (Settings.EntryPreviewMode == (int)EntryPreviewMode.Image)
		{
			// Only enabled days count, and entries whose HasPreviewPic is null are included as
			// well as those where it is true.
			var entries = entriesOfWeek.Where(x => x.DiaryEntryId >= inclStart && x.DiaryEntryId < exclEnd && x.HasPreviewPic != false).ToList();
			if (entries.Count > 0)
			{
				// Each stage of the task and the UI-thread step compare localCount with count and
				// stop as soon as a newer bind or a recycle has advanced it.
				var localCount = ++this.count;
				Task.Run(() =>
				{
					if (localCount != this.count)
					{
						return;
					}
					var previews = DatabaseHelper.LoadFirstPicForEntries(entries);
					if (previews.Count == 0 || localCount != this.count)
					{
						return;
					}
					var bmpData = new Dictionary<DateTime, Bitmap>(previews.Count);
					foreach (var (date, data) in previews)
					{
						if (localCount != this.count)
						{
							return;
						}
						var options = new BitmapFactory.Options
						{
							InJustDecodeBounds = true,
						};

						BitmapFactory.DecodeByteArray(data, 0, data.Length, options);

						var height = options.OutHeight;
						var width = options.OutWidth;

						var inSampleSize = 1;

						// Before layout the tile width is 0, so it is estimated from the row
						// width, or else the screen width, minus six 2 dp gaps, divided by 7.
						float dayWidth = days[0].Width;

						if (dayWidth == 0)
						{
							var testWidth = ItemView.Width;
							if (testWidth == 0)
							{
								testWidth = ItemView.Resources.DisplayMetrics.WidthPixels;
							}
							dayWidth = (testWidth - (Tools.DpToPxRounded(2) * 6)) / 7f;
						}

						float wScale;
						{
							var minSize = Math.Min(width, height);
							// The shorter side is scaled to the tile width, and the scale is never
							// below 1 so images are never enlarged.
							wScale = Math.Max(1f, minSize / dayWidth);
						}

						var reqWidth = (int)Math.Round(width / wScale);
						var reqHeight = (int)Math.Round(height / wScale);

						// Worked example: a 4000x3000 image with a 150 px tile gives wScale 20 and
						// a target of 200x150. The loop doubles inSampleSize to 16, and the
						// density pair then scales the 250x187 sample by 3200/4000, giving about
						// 200x150.
						if (height > reqHeight || width > reqWidth)
						{
							var halfHeight = height / 2;
							var halfWidth = width / 2;

							while (halfHeight / inSampleSize >= reqHeight && halfWidth / inSampleSize >= reqWidth)
							{
								inSampleSize *= 2;
							}
						}
						options.InSampleSize = inSampleSize;
						options.InJustDecodeBounds = false;
						options.InDensity = width;
						options.InTargetDensity = reqWidth * inSampleSize;
						options.InPreferredConfig = OperatingSystem.IsAndroidVersionAtLeast(28) ? Bitmap.Config.Hardware : Bitmap.Config.Rgb565;

						bmpData[date] = BitmapFactory.DecodeByteArray(data, 0, data.Length, options);
					}
					Tools.RunOnUiThread(() =>
					{
						if (localCount != this.count)
						{
							return;
						}
						for (var i = 0; i < 7; i++)
						{
							// Keys must equal a day's midnight date to match.
							if (bmpData.TryGetValue(weekStart.AddDays(i), out var bmp))
							{
								var cd = days[i];
								cd.previewImg.SetImageBitmap(bmp);
								cd.previewImg.Foreground = CalendarAdapter.scrim;
								cd.dayText.SetShadowLayer(shadowRadius, 0, 0, Helper.IsDarkTheme ? Color.White : Color.Black);
							}

						}
					});
				});
			}
		}
	}

	/// <summary>
	/// This is the generation counter. It is only ever incremented, by BindView and by
	/// OnViewRecycled.
	/// </summary>
	private long count = 0;

	public void OnViewRecycled()
	{
		// Advancing count ensures that no pending load matches, because generations only ever
		// increase.
		++count;
		for (var i = 0; i < 7; i++)
		{
			days[i].previewImg.SetImageBitmap(null);
		}
	}
}
