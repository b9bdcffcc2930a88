/*
 * Supplies stack widget items on pre-Android 12 devices by turning the comma-separated ticks from
 * the intent URI into dates for the factory.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Widget;

namespace Diarium;

[Service(Permission = "android.permission.BIND_REMOTEVIEWS")]
sealed class StackWidgetService : RemoteViewsService
{
	public override IRemoteViewsFactory? OnGetViewFactory(Intent? intent)
	{
		// Splits the URI's scheme-specific part on commas and parses each part as ticks, keeping
		// the newest-first order it was given in.
		var dates = intent!.Data!.SchemeSpecificPart!.Split(',').Select(x => new DateTime(long.Parse(x))).ToList();
		
		return new StackRemoteViewsFactory(dates);
	}
}
