/*
 * Invalidates the cached time formats in Tools whenever a broadcast arrives.
 */
using Android.Content;

namespace MeltaRo;

sealed class TimezoneBroadcastReceiver : BroadcastReceiver
{
    public override void OnReceive(Context context, Intent intent) => Tools.InvalidateTimeFormats();
}
