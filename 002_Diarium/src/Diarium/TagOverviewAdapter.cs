/*
 * Lists tags with their occurrence counts, inflating tag_overview_item and putting the tag value
 * in Text1 and the count in Text2. The count badge is tinted with the tag's color and given a
 * readable text color. An uncolored tag keeps the layout's default badge and uses colorOnPrimary
 * for its text.
 */
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Color;
using MeltaRo;
using System.Collections.Generic;
using static MeltaRo.ColorHelper;

namespace Diarium
{
	internal sealed class TagOverviewAdapter(List<DiaryTag> tags, RecyclerViewClickListener? listener) : RecyclerView.Adapter
	{
		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			View inflate = LayoutInflater.From(parent.Context!)!
				.Inflate(Resource.Layout.tag_overview_item, parent, false)!;

			return new TagOverviewViewHolder(inflate, listener);
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			DiaryTag tag = tags[position];
			TagOverviewViewHolder viewHolder = (holder as TagOverviewViewHolder)!;

			viewHolder.TagText.Text = tag.Value;
			viewHolder.TagCount.Text = tag.Occurrences.ToString();
			// A null tint lets the badge keep its layout background, which fits the colorOnPrimary
			// text chosen below.
			viewHolder.TagCount.BackgroundTintList = tag.Color != null ? tag.PlatformColor.ToColorStateList() : null;

			// There are three cases: no color uses colorOnPrimary, a dark color uses white, and
			// any other color uses the accent-container role derived from the tag color.
			Color tagCountColor = tag.Color == null ? new(MaterialColors.GetColor(viewHolder.TagCount, Resource.Attribute.colorOnPrimary))
				: tag.DarkColor ? Color.White : new(MaterialColors.GetColorRoles(tag.PlatformColor, false).AccentContainer);

			viewHolder.TagCount.SetTextColor(tagCountColor);
		}

		public override int ItemCount => tags.Count;
	}

	internal sealed class TagOverviewViewHolder(View itemView, RecyclerViewClickListener? listener)
		: MeltaRo.ClickableViewHolder(itemView, listener, true)
	{
		public Android.Widget.TextView TagText { get; } = itemView.FindViewById<Android.Widget.TextView>(Android.Resource.Id.Text1)!;

		public Android.Widget.TextView TagCount { get; } = itemView.FindViewById<Android.Widget.TextView>(Android.Resource.Id.Text2)!;
	}
}
