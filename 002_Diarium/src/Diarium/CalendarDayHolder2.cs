/*
 * Holds one week row of a calendar grid made of seven day cells, each set up once with the image
 * loader and click handlers, then rebound whenever the row is given a new position.
 */
using System;
using System.Collections.Generic;
using Android.Media;
using Android.Text;
using Android.Views;
using Bumptech.Glide;
using static Android.Resource;

namespace Diarium
{
    using AndroidX.RecyclerView.Widget;
    using MeltaRo;

    public class CalendarDayHolder2 : RecyclerView.ViewHolder
	{
		private readonly List<CalendarDayView> days = new List<CalendarDayView>();

		public CalendarDayHolder2(View itemView, RequestManager glide, Action<RecyclerClickEventArgs> onClick,
			Action<RecyclerClickEventArgs> onLongClick) :
			base(itemView)
		{
			days.Add(itemView.FindViewById<CalendarDayView>(Resource.Id.cell1));
			days.Add(itemView.FindViewById<CalendarDayView>(Resource.Id.cell2));
			days.Add(itemView.FindViewById<CalendarDayView>(Resource.Id.cell3));
			days.Add(itemView.FindViewById<CalendarDayView>(Resource.Id.cell4));
			days.Add(itemView.FindViewById<CalendarDayView>(Resource.Id.cell5));
			days.Add(itemView.FindViewById<CalendarDayView>(Resource.Id.cell6));
			days.Add(itemView.FindViewById<CalendarDayView>(Resource.Id.cell7));
			// The count of 7 matches the seven cells added above in column order.
			for (int i = 0; i < 7; i++)
			{
				days[i].Init(glide, onClick, onLongClick);
			}
		}

		public void BindView(int position)
		{
			for (int i = 0; i < 7; i++)
			{
				// Each cell receives the row position and its column index, 0 for cell1 up to 6
				// for cell7.
				days[i].BindDay(position, i);
			}
		}
	}
}
