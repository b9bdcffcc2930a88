/*
 * A square card tile for one calendar day. It shows the day number, an accent background when the
 * day has entries, one dot per entry when there are several, and a border on today. Binding resets
 * the preview image, scrim and text shadow that CalendarDayHolder may set afterwards.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Google.Android.Material.TextView;
using MeltaRo;
using AndroidX.CardView.Widget;

namespace Diarium;

internal sealed class CalendarDayView : CardView
{
	public MaterialTextView dayText;
	public MaterialTextView multipleEntriesText;
	public ImageView previewImg;
	public CalendarDayView(Context context) : base(context) { }
	public DateTime BoundDay { get; private set; }

	private bool wasToday = false;

	protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
	{
		// The width spec is passed as the height spec, so every tile is as tall as it is wide.
		base.OnMeasure(widthMeasureSpec, widthMeasureSpec);
	}

	public void BindDay(DateTime day, List<DiaryEntry> entries)
	{
		BoundDay = day;
		dayText.Text = BoundDay.Day.ToString();
		// A null list means the day lies outside the row's month. Such a day gets the disabled
		// tile colour and is disabled, so it doesn't trigger the adapter's click handlers.
		var disable = entries is null;
		CardBackgroundColor = disable ? CalendarAdapter.tileColorDisabled : CalendarAdapter.tileColor;
		Enabled = !disable;
		var tmp = entries?.Count ?? 0;
		if (tmp > 1)
		{
			// The overlay is created on first need and then only shown or hidden. For example, 3
			// entries give three dots.
			if (multipleEntriesText is null)
			{
				multipleEntriesText = new MaterialTextView(Context)
				{
					LetterSpacing = .1f
				};
				multipleEntriesText.SetPadding(Tools.DpToPxRounded(2), 0);
				multipleEntriesText.SetTextSize(ComplexUnitType.Sp, 10);
				multipleEntriesText.SetTextColor(Color.White);
				multipleEntriesText.SetLineSpacing(0, .7f);
				multipleEntriesText.SetBackgroundColor(Color.Black.WithAlpha(136));
				AddView(multipleEntriesText, new FrameLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent)
				{
					Gravity = GravityFlags.Bottom,
				});
			}
			multipleEntriesText.Text = new string('⬤', tmp);
			multipleEntriesText.Visibility = ViewStates.Visible;
		}
		else
		{
			multipleEntriesText?.Visibility = ViewStates.Gone;
		}

		var isToday = !disable && day.Date == DateTime.Today;
		// The background resource changes only when the today state flips.
		if (isToday != wasToday)
		{
			wasToday = isToday;
			dayText.SetBackgroundResource(isToday ? Resource.Drawable.day_border : 0);
		}
		// Selected drives the day text's colour state list when the day has entries.
		dayText.Selected = tmp > 0;
		dayText.Visibility = Tools.SetVisible(!disable);
		dayText.SetShadowLayer(0, 0, 0, Color.Transparent);
		previewImg.SetBackgroundColor(tmp > 0 ? App.AccentColor : Color.Transparent);
		previewImg.SetImageBitmap(null);
		previewImg.Foreground = null;
	}
}
