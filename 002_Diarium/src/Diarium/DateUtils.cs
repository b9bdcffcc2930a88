/*
 * Month helpers for DateTime values that ignore the day and the time of day.
 */
using System;
using Android.Graphics;
using MeltaRo;
using static Xamarin.Essentials.Platform;

namespace Diarium
{
	public static class DateUtils
	{
		public static bool IsSameMonth(DateTime date1, DateTime date2)
		{
			return date1.Year == date2.Year && date1.Month == date2.Month;
		}

		public static int MonthBetweenPure(DateTime start, DateTime end)
		{
			// Counts calendar month boundaries, not elapsed time: the 31st of one month to the 1st
			// of the next gives 1, and December to the next January gives 1 - 12 + 12 = 1. The
			// result is negative when end is earlier than start.
			return end.Month - start.Month + 12 * (end.Year - start.Year);
		}
	}
}
