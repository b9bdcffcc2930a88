/*
 * Widget provider that shows one randomly chosen diary entry, delegating all view building to the
 * shared base with the On This Day flag off.
 */
using System.Threading.Tasks;
using Android.Content;
using Android.Widget;

namespace Diarium;

[BroadcastReceiver(Label = "@string/Android_FlashbackWidget", Exported = false)]
[IntentFilter(new[] { "android.appwidget.action.APPWIDGET_UPDATE" })]
[MetaData("android.appwidget.provider", Resource = "@xml/widget_info")]
sealed class FlashbackWidget : BaseWidget
{
	protected override Task<RemoteViews> BuildRemoteViews(Context context) => CreateWidget(context, false);
}
