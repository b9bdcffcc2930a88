/*
 * Widget provider that shows entries written on today's calendar date in earlier years, through
 * the shared base builder with the flag set.
 */
using System.Threading.Tasks;
using Android.Content;
using Android.Widget;

namespace Diarium;

[BroadcastReceiver(Label = "@string/OnThisDay", Exported = false)]
[IntentFilter(new[] { "android.appwidget.action.APPWIDGET_UPDATE" })]
[MetaData("android.appwidget.provider", Resource = "@xml/widget_info")]
sealed class OnThisDayWidget : BaseWidget
{
	protected override Task<RemoteViews> BuildRemoteViews(Context context) => CreateWidget(context, true);
}
