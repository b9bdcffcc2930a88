/*
 * Holds the text view shown for a calendar month header row.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Diarium;

internal sealed class CalendarMonthHolder : RecyclerView.ViewHolder
{
	public CalendarMonthHolder(View itemView) : base(itemView)
	{
	}
}
