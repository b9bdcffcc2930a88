/*
 * Shows a month header row whose item view is itself the TextView.
 */
using System;
using Android.Views;
using Android.Widget;
using static Android.Resource;

namespace Diarium
{
    using AndroidX.RecyclerView.Widget;
    using MeltaRo;

    public class CalendarMonthHolder2 : RecyclerView.ViewHolder
	{
		private TextView header;

		public CalendarMonthHolder2(View itemView) : base(itemView)
		{
			header = itemView as TextView;
		}

		public void BindView(DateTime day)
		{
			// The month name comes from the app's current culture and the whole text is
			// uppercased, e.g. "MARCH" followed by the year.
			header.Text = string.Format("{0} {1}", Tools.CurrentCulture.DateTimeFormat.GetMonthName(day.Month), day.Year).ToUpper();
		}
	}
}
