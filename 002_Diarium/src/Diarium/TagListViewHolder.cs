/*
 * A list row holder that shows either a diary event or a tag as a tinted chip with an icon and
 * text. The constructor wires a click that reports the row's position, or disables the row when no
 * listener is given. Each SetContext call recolours the background, icon and text.
 */
using Android.Content.Res;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Color;
using MeltaRo;
using System;
namespace Diarium
{
	internal sealed class TagListViewHolder : RecyclerView.ViewHolder
	{
		private readonly TextView text;
		private readonly ImageView icon;

		public TagListViewHolder(Android.Views.View itemView, ImageView icon, TextView text, Action<Android.Views.View, int>? clickListener) : base(itemView)
		{
			this.icon = icon;
			this.text = text;
			if (clickListener != null)
				itemView.Click += (sender, e) => clickListener(itemView, BindingAdapterPosition);
			else
				itemView.Enabled = false;
		}

		public void SetContext(DiaryEvent _event)
		{
			text.Text = _event.Content;
			if (_event.HasIcon)
				icon.SetImageResource(_event.Drawable);
			// The icon is hidden when the event has none; the image resource is set only when it
			// is shown.
			icon.Visibility = Tools.SetVisible(_event.HasIcon);
			ItemView.BackgroundTintList = ColorStateList.ValueOf(_event.Background);
			// On a dark background the foreground is white; otherwise it is the accent-container
			// role derived from that same background.
			Android.Graphics.Color color = _event.DarkColor ? Android.Graphics.Color.White : new(MaterialColors.GetColorRoles(_event.Background, false).AccentContainer);
			icon.ImageTintList = ColorStateList.ValueOf(color);
			text.SetTextColor(color);
		}

		public void SetContext(DiaryTag tag)
		{
			text.Text = tag.ValueFormatted;
			icon.SetImageResource(tag.TypeIconSmall);
			if (tag.Color != null)
			{
				ItemView.BackgroundTintList = ColorStateList.ValueOf(tag.PlatformColor);
				Android.Graphics.Color color = tag.DarkColor ? Android.Graphics.Color.White : new((int)MaterialColors.GetColorRoles(tag.PlatformColor, false).AccentContainer);
				icon.ImageTintList = ColorStateList.ValueOf(color);
			}
			else
			{
				// Without a tag colour, the chip uses the app accent and the on-primary tint.
				ItemView.BackgroundTintList = ColorStateList.ValueOf(App.AccentColor);
				icon.ImageTintList = Helper.ColorOnPrimary;
			}
			// In both branches the text takes the icon's tint, so the text and icon always match.
			text.SetTextColor(icon.ImageTintList);
		}
	}
}
