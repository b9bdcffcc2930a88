/*
 * Styles one chip from either an event or a tag. Events always use their own background color and
 * hide the icon when they have none. Tags always show their small type icon and fall back to the
 * app accent when uncolored. Icon tint and text share one foreground color: white on dark colors,
 * else an accent-container role derived from the background.
 */
using Android.Graphics;
using Android.Widget;
using Google.Android.Material.Color;
using MeltaRo;

namespace Diarium
{
	internal sealed class TagViewHolder : ClickableViewHolder
	{
		private ImageView icon;
		private TextView text;

		public TagViewHolder(Android.Views.View itemView, ImageView icon, TextView text, RecyclerViewClickListener? listener,
			bool isTags) : base(itemView, listener, false)
		{
			this.icon = icon;
			this.text = text;
			HasTag = isTags;
		}

		public bool HasTag { get; }

		public void SetContext(DiaryEvent _event)
		{
			text.Text = _event.Content;

			// The image is set only when present; otherwise the icon is hidden, so an image left
			// from an earlier bind is not shown.
			if (_event.HasIcon)
				icon.SetImageResource(_event.Drawable);
			icon.Visibility = Tools.SetVisible(_event.HasIcon);

			ItemView.BackgroundTintList = ColorHelper.ToColorStateList(_event.Background);
			Color colorFg = _event.DarkColor ? Color.White : new(MaterialColors.GetColorRoles(_event.Background, false).AccentContainer);

			icon.ImageTintList = ColorHelper.ToColorStateList(colorFg);
			text.SetTextColor(colorFg);
		}

		public void SetContext(DiaryTag tag)
		{
			text.Text = tag.ValueFormatted;
			icon.SetImageResource(tag.TypeIconSmall);

			if (tag.Color != null)
			{
				ItemView.BackgroundTintList = ColorHelper.ToColorStateList(tag.PlatformColor);
				Color colorFg = tag.DarkColor ? Color.White : new(MaterialColors.GetColorRoles(tag.PlatformColor, false).AccentContainer);
				// The assignment sets the icon tint and passes that same ColorStateList on as the
				// text color.
				text.SetTextColor(icon.ImageTintList = ColorHelper.ToColorStateList(colorFg));
			}
			else
			{
				ItemView.BackgroundTintList = ColorHelper.ToColorStateList(App.AccentColor);
				text.SetTextColor(icon.ImageTintList = Helper.ColorOnPrimary);
			}
		}
	}
}
