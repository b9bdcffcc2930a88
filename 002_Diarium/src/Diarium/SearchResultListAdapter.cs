/*
 * Shows search results as one flat list of month headers and day items built from date groups;
 * each item's Type decides whether it is drawn with an event-row holder or a month-header holder.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using static Android.Resource;

namespace Diarium
{
    using MeltaRo;

    internal class SearchResultListAdapter : BaseRecycleViewAdapter
    {
		private readonly RequestManager glide;
		private List<ListItemModel> items;
        public IOnDayClickListener onDayClickListener;

        public SearchResultListAdapter(List<DateGroup> items, RequestManager glide, IOnDayClickListener entry_Clicked)
        {
			this.glide = glide;
	        onDayClickListener = entry_Clicked;
	        // Each group adds its header and then its dates; e.g. groups with 3 and 1 dates give 6
	        // items: header, 3 dates, header, 1 date.
	        this.items = new List<ListItemModel>();
	        foreach (var item in items)
	        {
		        this.items.Add(new ListItemModel(item.GroupingDate, ListItemType.Month));
		        this.items.AddRange(item.Dates.Select(x => new ListItemModel(x)));
	        }
        }

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			if (viewType == (int)ListItemType.Event)
			{
				View eventView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.EventRow, parent, false);
				// Each event holder gets its own new RecycledViewPool rather than a shared one.
				return new EventHolder(eventView, new RecyclerView.RecycledViewPool(), glide);
			}

			// Any view type other than Event gets a month header.
			View monthView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.CalendarMonthRow, parent, false);
			return new MonthHolder(monthView);
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			(holder as ListHolder).BindView(items[position]);
		}

		public override int GetItemViewType(int position)
		{
			return (int)items[position].Type;
		}

		public override int ItemCount => items.Count;
	}
}
