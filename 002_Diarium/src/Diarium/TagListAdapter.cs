/*
 * Builds chip-style items for tags and events entirely in code rather than from a layout, so that
 * they flow in a flexbox RecyclerView. The abstract base creates each chip as a LinearLayout
 * holding an icon and a single-line, end-ellipsized label, with an 18 dp tall icon for tags and a
 * 13 dp one for events. The two subclasses only bind an entry by passing it to
 * TagViewHolder.SetContext. Chips are created disabled when no listener is given.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Flexbox;
using Google.Android.Material.TextView;
using MeltaRo;
using System.Collections.Generic;
using static MeltaRo.Tools;

namespace Diarium
{
	internal abstract class TagListBaseAdapter : RecyclerView.Adapter
	{
		private readonly RecyclerViewClickListener? listener;
		private readonly bool isTags;
		/// <summary>
		/// Converted from dp once per adapter: a 2 dp margin around each chip, 4 dp padding and a
		/// 22 dp minimum height.
		/// </summary>
		private readonly int margin, padding, minHeight;

		/// <summary>
		/// These params objects are created once and reused for every created view; only the item
		/// params are copied for each chip.
		/// </summary>
		private readonly RecyclerView.LayoutParams layoutParams;
		private readonly LinearLayout.LayoutParams textParams, iconParams;

		protected TagListBaseAdapter(RecyclerViewClickListener? listener, bool isTags)
		{
			this.listener = listener;
			this.isTags = isTags;
			margin = DpToPxRounded(2);
			padding = DpToPxRounded(4);
			minHeight = DpToPxRounded(22);
			layoutParams = new(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
			textParams = new(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
			iconParams = new(ViewGroup.LayoutParams.WrapContent, DpToPxRounded(isTags ? 18 : 13))
			{
				MarginEnd = DpToPxRounded(4),
			};
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			Context context = parent.Context!;
			// The copy gives each chip its own FlexboxLayoutManager params object, so SetMargins
			// changes only that chip.
			FlexboxLayoutManager.LayoutParams itemParams = new(layoutParams);
			SetMargins(itemParams, margin);

			LinearLayout view = new(context)
			{
				LayoutParameters = itemParams
			};
			view.SetGravity(GravityFlags.CenterVertical);
			view.SetMinimumHeight(minHeight);
			view.SetPadding(padding, 0);
			view.SetBackgroundResource(Resource.Drawable.cat_chip_bg);

			// Without a listener the chip is disabled.
			if (listener == null)
				view.Enabled = false;

			ImageView icon = new(context);
			icon.SetAdjustViewBounds(true);
			view.AddView(icon, iconParams);

			MaterialTextView text = new(context, null, 2130969939)
			{
				Ellipsize = Android.Text.TextUtils.TruncateAt.End
			};
			text.SetTextSize(Android.Util.ComplexUnitType.Sp, 13);
			text.SetMaxLines(1);
			view.AddView(text, textParams);

			// isTags becomes the holder's HasTag flag.
			return new TagViewHolder(view, icon, text, listener, isTags);
		}
	}

	internal sealed class TagListAdapter(IList<DiaryTag> tags, RecyclerViewClickListener? listener)
		: TagListBaseAdapter(listener, true)
	{
		/// <summary>
		/// The cast expects holders made by OnCreateViewHolder; any other holder type makes the
		/// null-forgiving access throw.
		/// </summary>
		public override void OnBindViewHolder(RecyclerView.ViewHolder h, int position)
		{
			(h as TagViewHolder)!.SetContext(tags[position]);
		}

		public override int ItemCount => tags.Count;
	}

	internal sealed class EventListAdapter(IList<DiaryEvent> items, RecyclerViewClickListener? listener)
		: TagListBaseAdapter(listener, false)
	{
		public override void OnBindViewHolder(RecyclerView.ViewHolder h, int position)
		{
			(h as TagViewHolder)!.SetContext(items[position]);
		}

		public override int ItemCount => items.Count;
	}
}
