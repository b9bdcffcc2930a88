/*
 * Handles a non-exported broadcast that carries a date and opens the details screen for that day.
 */
using Android.App;
using Android.Content;
using System;

namespace Diarium
{
	[BroadcastReceiver(Exported = false)]
	internal sealed class WidgetClickReceiver : BroadcastReceiver
	{
		public override void OnReceive(Context context, Intent intent)
		{
			long date = intent.GetLongExtra("date", 0L);
			// A missing extra yields 0, so nothing opens; otherwise the value is read as DateTime
			// ticks.
			if (date > 0L)
				Helper.LaunchActivityIntent(context, DetailsActivity.GetIntent(new DateTime(date), false));
		}
	}
}
