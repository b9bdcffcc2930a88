/*
 * Foreground service that shows sync feedback while SyncManager exposes a SyncFeedbackHost.
 * CheckForegroundService starts it, and each start posts the notification, then stops again right
 * away when no host exists.
 */
using Android.App;
using Android.Content;
using Android.OS;
using static Diarium.SyncManager;

namespace Diarium
{
    [Service(Name = "zenvafen.Diarium.SyncBackgroundService")]
    public class SyncBackgroundService : Service
    {
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            var notificationManager = (NotificationManager)Application.Context.GetSystemService(NotificationService);

            Helper.EnsureNotificationChannel(notificationManager);

            // StartForeground comes before the null check because a service started as foreground
            // must call it promptly. JobSchedulerService is qualified since the bare name would
            // resolve to the inherited Context constant.
            StartForeground(Diarium.JobSchedulerService.NotificationSyncId, GetNotification(SyncManager.SyncFeedbackHost?.Message ?? string.Empty));

            if (SyncManager.SyncFeedbackHost == null)
            {
                StopForeground(true);
                StopSelf();
            }

            return StartCommandResult.Sticky;
        }

        public static void CheckForegroundService()
        {
            var context = Application.Context;

            AndroidX.Core.Content.ContextCompat.StartForegroundService(context, new Intent(context, typeof(SyncBackgroundService)));
        }
    }
}
