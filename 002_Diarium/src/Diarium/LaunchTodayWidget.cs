/*
 * Home-screen widget provider whose single action is a tap that opens SplashActivity with the
 * action "today".
 */
using Android.App;
using Android.Appwidget;
using Android.Content;
using Java.Lang;
using Android.Runtime;
using Android.Widget;
using static Android.Appwidget.AppWidgetProvider;

namespace Diarium
{
  [BroadcastReceiver(Label = "@string/Android_LaunchTodayWidget")]
  [IntentFilter(new string[] { "android.appwidget.action.APPWIDGET_UPDATE" })]
  [MetaData("android.appwidget.provider", Resource = "@xml/launchtodaywidget_info")]
  public class LaunchTodayWidget : AppWidgetProvider
  {
    public override void OnUpdate(Context context, AppWidgetManager appWidgetManager, int[] appWidgetIds)
    {
      // Updating through the provider's ComponentName sends the same view to every placed instance
      // of this widget at once.
      var me = new ComponentName(context, Class.FromType(typeof(LaunchTodayWidget)).Name);
      var launchtodayView = new RemoteViews(context.PackageName, Resource.Layout.launchtodaywidget);

      // UpdateCurrent reuses a pending intent that already exists with request code 1 and
      // refreshes its extras instead of making a second one; Immutable keeps the launcher from
      // changing it.
      var pendingIntentLaunchToday = PendingIntent.GetActivity(context, 1, new Intent(Android.App.Application.Context, typeof(SplashActivity)).SetAction("today"), PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
      launchtodayView.SetOnClickPendingIntent(Resource.Id.launchtodaywidget, pendingIntentLaunchToday);
      appWidgetManager.UpdateAppWidget(me, launchtodayView);
    }
  }
}
