/*
 * Holds one event row's text and icon views and turns taps and long presses on the row into the
 * given callbacks.
 */
using System;
using Android.Text;
using Android.Views;
using Android.Widget;
using Bumptech.Glide;
using DocumentFormat.OpenXml.Drawing.Diagrams;
using Google.Android.Material.TextField;

namespace Diarium
{
	using AndroidX.RecyclerView.Widget;
	
	public class EventListViewHolder : RecyclerView.ViewHolder
	{
		public TextView EventText
		{
			get;
			set;
		}

		public ImageView Icon
		{
			get;
			set;
		} 

		public EventListViewHolder(View itemView, Action<MeltaRo.RecyclerClickEventArgs> clickListener,
			Action<MeltaRo.RecyclerClickEventArgs> longClickListener) : base(itemView)
		{
			EventText = itemView.FindViewById<TextView>(Android.Resource.Id.Text1);
			Icon = itemView.FindViewById<ImageView>(Android.Resource.Id.Icon);
			// AdapterPosition is read when the tap happens, not at construction, so a recycled or
			// moved row reports its current position; both callbacks are called directly and must
			// not be null.
			itemView.Click += (sender, e) => clickListener(new MeltaRo.RecyclerClickEventArgs {View = itemView, Position = AdapterPosition});
			itemView.LongClick += (sender, e) => longClickListener(new MeltaRo.RecyclerClickEventArgs { View = itemView, Position = AdapterPosition });
		}
	}
}
