/*
 * Runs a periodic background job that records its run time, posts or schedules on-this-day and
 * daily-reminder notifications, and starts a sync check when the app is not open. Reminder and
 * on-this-day ids are a date id times ten plus a suffix digit: 0 or 1 for reminders, 2 for
 * on-this-day. The same number serves as the PendingIntent request code, so posting, scheduling
 * and cancelling for one date all meet on one id. Notifications due later in the day go to
 * AlarmManager as broadcasts to NotificationPublisher, built identically by GetPendingIntent so
 * CancelScheduledNotification can match them. Grouped notifications share one summary, which
 * EnsureGroupNotification posts and CancelNotification removes once its group is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.App.Job;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Service.Notification;
using AndroidX.Core.App;
using MeltaRo;
using static Diarium.App;
using Math = System.Math;
using String = System.String;

namespace Diarium
{
    /// <summary>
    /// Registered under a fixed name with the job-service permission, which JobScheduler requires
    /// of the services it runs.
    /// </summary>
    [Service(Name = "zenvafen.Diarium.JobSchedulerService", Permission = "android.permission.BIND_JOB_SERVICE")]
    public class JobSchedulerService : JobService
    {
        /// <summary>
        /// Fixed four-digit ids, so the nine-digit filter in CheckReminderNotifications leaves them
        /// alone, even 1111, which ends in 1.
        /// </summary>
        public const int NotificationReminderId = 1111;
        public const int NotificationGroupId = 2222;
        public const int NotificationSyncId = 3333;

        /// <summary>
        /// Group key shared by reminders, the sync reminder and the summary from
        /// EnsureGroupNotification; on-this-day notifications are posted outside it.
        /// </summary>
        public const String NotificationGroup = "DiariumNotificationGroup";

        /// <summary>
        /// Returns true because the work goes on in DoJob after this returns; DoJob reports
        /// completion itself through JobFinished.
        /// </summary>
        public override bool OnStartJob(JobParameters param)
        {
            DoJob(param);
            return true;
        }

        /// <summary>
        /// async void, so nothing awaits it; failures are caught and logged so the job still gets
        /// finished. On-this-day runs on every pass, while reminders and sync run only when the app
        /// is not open.
        /// </summary>
        private async void DoJob(JobParameters param)
        {
            try
            {
                Settings.LastBackgroundTaskExecution = DateTimeOffset.Now;

                CheckOnThisDayNotifications(false);

                if (!IsAppOpen)
                {
                    CheckReminderNotifications(false);
                    await SyncManager.CheckSync();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

            // Reschedule is false because the periodic schedule brings the next run; an
            // ObjectDisposedException at this point is ignored.
            try
            {
                JobFinished(param, false);
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// Returning false asks the scheduler not to retry a run it stopped; the periodic schedule
        /// still applies.
        /// </summary>
        public override bool OnStopJob(JobParameters param)
        {
            return false;
        }

        /// <summary>
        /// Runs every 1,800,000 ms (30 minutes) on any network and is kept across reboots;
        /// scheduling again with job id 123 replaces the earlier job.
        /// </summary>
        public static void ScheduleJob()
        {
            var builder = new JobInfo.Builder(123, new ComponentName(Application.Context, Java.Lang.Class.FromType(typeof(JobSchedulerService))))
                .SetPeriodic(1800000L)
                .SetRequiredNetworkType(NetworkType.Any)
                .SetPersisted(true);

            var jobInfo = builder.Build();

            // Inside this class the bare name JobSchedulerService resolves to the inherited
            // Context constant naming the system service, not to this type.
            var jobScheduler = (JobScheduler)Application.Context.GetSystemService(JobSchedulerService);
            jobScheduler.Schedule(jobInfo);
        }

        /// <summary>
        /// Posts under the fixed NotificationReminderId, replacing any earlier sync reminder;
        /// DownloadPending picks the SyncPending text and any other status picks SyncUnavailable.
        /// </summary>
        internal static void ShowSyncReminderNotification(SyncStatus syncStatus)
        {
            var intent = new Intent(Application.Context, typeof(SplashActivity));
            var pendingIntent = PendingIntent.GetActivity(Application.Context, NotificationReminderId, intent, PendingIntentFlags.UpdateCurrent);

            var notification = new NotificationCompat.Builder(Application.Context, Helper.SyncNotificationChannelId)
                .SetAutoCancel(true)
                .SetSubText(Application.Context.GetString(Resource.String.SyncProfile))
                .SetContentText(Application.Context.GetString(syncStatus == SyncStatus.DownloadPending ? Resource.String.SyncPending : Resource.String.SyncUnavailable))
                .SetContentIntent(pendingIntent)
                .SetStyle(
                    new NotificationCompat.BigTextStyle()
                        .BigText(Application.Context.GetString(syncStatus == SyncStatus.DownloadPending ? Resource.String.SyncPending : Resource.String.SyncUnavailable))
                        .SetSummaryText(Application.Context.GetString(Resource.String.SyncProfile)))
                .SetLargeIcon(Tools.GetBitmap(Resource.Drawable.icon))
                .SetSmallIcon(Resource.Drawable.ic_notification_baseline)
                .SetGroup(NotificationGroup)
                .SetGroupAlertBehavior(NotificationCompat.GroupAlertChildren)
                .Build();

            var notificationManager = (NotificationManager)Application.Context.GetSystemService(Service.NotificationService);

            // The channel and group summary are ensured before Notify, so the child has both a
            // channel and a summary to group under.
            Helper.EnsureNotificationChannel(notificationManager);
            EnsureGroupNotification(notificationManager);

            notificationManager.Notify(NotificationReminderId, notification);
        }

        /// <summary>
        /// Cancels reminders that no longer apply, then posts or schedules those still due. Today's
        /// reminder is D*10+1 for today's date id D. Yesterday's reminder may be D'*10, or D'*10+1
        /// if it was posted as that day's own reminder. showOnlyOnceNotification only lifts the
        /// once-a-day limit.
        /// </summary>
        public static void CheckReminderNotifications(bool showOnlyOnceNotification = false)
        {

            var notificationManager = (NotificationManager)Application.Context.GetSystemService(Service.NotificationService);


            var today = DateTime.Today;
            var yesterday = DateTime.Today.AddDays(-1);

            // Example: if ToNotificationId gives 12345678 for today, todayId is 123456781;
            // yesterday's date id times ten gives yesterdayId with suffix 0.
            var todayId = int.Parse(Helper.ToNotificationId(today)) * 10 + 1;
            var yesterdayId = int.Parse(Helper.ToNotificationId(yesterday)) * 10;

            var diaryEntryFromYesterdayExists = DatabaseHelper.HasEntryAtDate(yesterday);
            var diaryEntryFromTodayExists = DatabaseHelper.HasEntryAtDate(today);

            // A null active list is treated as empty; the list is copied so entries can be removed
            // from it below.
            var statusBarNotifications = notificationManager.GetActiveNotifications()?.ToList() ?? new List<StatusBarNotification>();

            // Stale reminders are any nine-digit id ending in 0 or 1 other than the three ids
            // still meaningful; on-this-day ids ending in 2 are kept.
            foreach (var notification in statusBarNotifications.Where(n => (n.Id != todayId && n.Id != yesterdayId && n.Id != yesterdayId + 1) && n.Id.ToString().Length == 9 && (n.Id % 10 == 0 || n.Id % 10 == 1)).ToList())
            {
                CancelNotification(notification.Id);
                statusBarNotifications.Remove(notification);
            }

            // A written entry for yesterday makes both possible yesterday reminders obsolete.
            if (diaryEntryFromYesterdayExists)
            {
                CancelNotification(yesterdayId);
                CancelNotification(yesterdayId + 1);
            }

            // Today's entry clears the posted reminder and any alarm still pending for it.
            if (diaryEntryFromTodayExists)
            {
                CancelNotification(todayId);
                CancelScheduledNotification(todayId);
            }

            // The cancellations above run before this check, so stale reminders are cleared even
            // when reminders are turned off.
            var toastFrequency = Settings.ToastFrequency;

            // Off turns reminders off. OnceADate skips when a reminder was already shown today,
            // unless the caller asks to show it anyway.
            if (toastFrequency == ToastFrequency.Off ||
                toastFrequency == ToastFrequency.OnceADate &&
                Settings.LastToastDate == today &&
                !showOnlyOnceNotification)
            {
                return;
            }

            // Uses the list after stale removal, so a reminder already showing is not posted
            // twice.
            var notificationForToday = statusBarNotifications.Any(x => x.Id == todayId);
            var notificationForYesterday = statusBarNotifications.Any(x => x.Id == yesterdayId || x.Id == yesterdayId + 1);

            // Only UntilEntered keeps reminding about a missed yesterday; yesterday's midnight is
            // already past, so ShowReminderNotification posts it at once.
            if (!diaryEntryFromYesterdayExists && !notificationForYesterday && toastFrequency == ToastFrequency.UntilEntered)
                ShowReminderNotification(yesterdayId, yesterday);

            // Targets today's reminding time, which ShowReminderNotification posts now if already
            // passed or schedules as an alarm.
            if (!diaryEntryFromTodayExists && !notificationForToday)
                ShowReminderNotification(todayId, today + Settings.DailyRemindingTime);
        }

        /// <summary>
        /// Posts immediately when date is past, otherwise sets an alarm at DailyRemindingTime today
        /// under the same id. Example: a reminding time of 20:00 checked at 18:00 schedules;
        /// checked at 21:00 it posts. The id is also the request code, so each date keeps its own
        /// launch intent.
        /// </summary>
        public static void ShowReminderNotification(int notificationId, DateTime date)
        {
            if (date < DateTime.Now)
            {
                var notificationManager = (NotificationManager)Application.Context.GetSystemService(Service.NotificationService);

                var pendingIntent = PendingIntent.GetActivity(Application.Context, notificationId, GetLaunchDateIntent(date), PendingIntentFlags.UpdateCurrent);

                var notification = new NotificationCompat.Builder(Application.Context, Helper.DefaultNotificationChannelId)
                    .SetAutoCancel(true)
                    .SetContentIntent(pendingIntent)
                    .SetContentTitle(Helper.GetRandomPrompt())
                    .SetContentText(date.ToLongDateString())
                    .SetSmallIcon(Resource.Drawable.ic_notification_baseline)
                    .SetLargeIcon(Tools.GetBitmap(GetNotificationIconId(date.Day)))
                    .SetGroup(NotificationGroup)
                    .SetGroupAlertBehavior(NotificationCompat.GroupAlertChildren)
                    .Build();

                Helper.EnsureNotificationChannel(notificationManager);
                EnsureGroupNotification(notificationManager);

                notificationManager.Notify(notificationId, notification);

                // Recorded only when a notification is actually posted; the OnceADate check in
                // CheckReminderNotifications reads it.
                Settings.LastToastDate = DateTime.Today;
            }
            else
            {
                ScheduleNotification(notificationId, Settings.DailyRemindingTime);
            }
        }

        /// <summary>
        /// Runs at most once per day unless forced; the day is stored before any work, so a later
        /// failure is not retried until the next day or a forced call.
        /// </summary>
        public static void CheckOnThisDayNotifications(bool force = false)
        {
            try
            {
                if (!force && Settings.LastOnThisDay == DateTime.Today.ToString("yyyy'-'MM'-'dd"))
                {
                    return;
                }

                Settings.LastOnThisDay = DateTime.Today.ToString("yyyy'-'MM'-'dd");

                // Clears an on-this-day alarm keyed by today's date id with suffix 2 before
                // deciding again.
                CancelScheduledNotification(int.Parse(Helper.ToNotificationId(DateTime.Today)) * 10 + 2);

                if (!Settings.OnThisDay)
                {
                    return;
                }

                var diaryEntry = DatabaseHelper.GetOnThisDayEntry(DateTime.Today);

                if (diaryEntry == null)
                {
                    return;
                }

                var context = Application.Context;

                // Built from the entry's own NotificationString with suffix 2, which sets it apart
                // in its last digit from reminder ids.
                var notificationId = int.Parse(diaryEntry.NotificationString) * 10 + 2;

                // After noon it is posted now; before noon an alarm is set for 12:00 today under
                // the same id.
                if (DateTime.Now.TimeOfDay > TimeSpan.FromHours(12))
                {
                    // The intent carries the entry's date as ticks under the onthisday action for
                    // SplashActivity to read.
                    var activityIntent = new Intent(context, typeof(SplashActivity)).SetAction("onthisday").PutExtra("ticks", diaryEntry.DiaryEntryId.Ticks);
                    var pendingIntent = PendingIntent.GetActivity(context, notificationId, activityIntent, PendingIntentFlags.UpdateCurrent);

                    var builder = new NotificationCompat.Builder(context, Helper.OnThisDayNotificationChannelId)
                        .SetAutoCancel(true)
                        .SetContentIntent(pendingIntent)
                        .SetSmallIcon(Resource.Drawable.ic_notification_baseline)
                        .SetContentText(diaryEntry.Html);

                    // With a visible heading, the heading becomes the title and the date moves to
                    // the subtext.
                    if (diaryEntry.HeaderVisible)
                    {
                        builder.SetSubText(Application.Context.GetString(Resource.String.OnThisDay) + ": " + diaryEntry.DiaryEntryId.ToShortDateString())
                               .SetContentTitle(diaryEntry.Heading);
                    }
                    else
                    {
                        builder.SetContentTitle(Application.Context.GetString(Resource.String.OnThisDay) + ": " + diaryEntry.DiaryEntryId.ToShortDateString());
                    }

                    // The first image attachment becomes a big picture; without one the entry text
                    // is shown expanded.
                    var bitmapMedia = diaryEntry.Media.Find(x => (MediaType)x.Type == MediaType.Image);

                    if (bitmapMedia != null)
                    {
                        var bitmap = BitmapFactory.DecodeByteArray(bitmapMedia.Data, 0, bitmapMedia.Data.Length);

                        builder.SetStyle(new NotificationCompat.BigPictureStyle().BigPicture(bitmap));
                    }
                    else
                    {
                        builder.SetStyle(new NotificationCompat.BigTextStyle().BigText(diaryEntry.Html));
                    }

                    var notificationManager = (NotificationManager)context.GetSystemService(Service.NotificationService);

                    Helper.EnsureNotificationChannel(notificationManager);

                    notificationManager.Notify(notificationId, builder.Build());
                }
                else
                {
                    ScheduleNotification(notificationId, TimeSpan.FromHours(12));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Matches the alarm set by ScheduleNotification because GetPendingIntent rebuilds the same
        /// broadcast with the same request code.
        /// </summary>
        public static void CancelScheduledNotification(int id)
        {
            var alarmManager = (AlarmManager)Application.Context.GetSystemService(Service.AlarmService);

            alarmManager.Cancel(GetPendingIntent(id));
        }

        /// <summary>
        /// async void, so callers carry on before the empty-group sweep runs.
        /// </summary>
        public static async void CancelNotification(int id)
        {
            var notificationManager = (NotificationManager)Application.Context.GetSystemService(Service.NotificationService);

            notificationManager.Cancel(id);

            // Cancel Empty Groups
            if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
            {
                // Waits briefly before reading active notifications, so the one just cancelled is
                // less likely to still be listed.
                await Task.Delay(10).ConfigureAwait(false);

                var activeNotifications = notificationManager.GetActiveNotifications();

                // A group summary is removed when no other active notification shares its group
                // key.
                foreach (var notification in activeNotifications.Where(x => x.IsGroup && activeNotifications.All(y => x.Id == y.Id || y.GroupKey != x.GroupKey)))
                {
                    notificationManager.Cancel(notification.Id);
                }
            }
        }

        /// <summary>
        /// time is an offset from today's midnight; an already passed time gives a past trigger,
        /// which AlarmManager delivers at once, and RtcWakeup wakes the device.
        /// </summary>
        public static void ScheduleNotification(int notificationId, TimeSpan time)
        {
            var notificationAlarmTime = (DateTime.Today + time).ToUnixTimeMilliseconds();

            var alarmManager = (AlarmManager)Application.Context.GetSystemService(Service.AlarmService);
            alarmManager.Set(AlarmType.RtcWakeup, notificationAlarmTime, GetPendingIntent(notificationId));
        }

        /// <summary>
        /// The request code is the notification id and UpdateCurrent refreshes the extra on a
        /// match, so each id has one pending alarm.
        /// </summary>
        private static PendingIntent GetPendingIntent(int notificationId)
        {
            var notificationIntent = new Intent(Application.Context, typeof(NotificationPublisher))
                .PutExtra(NotificationPublisher.NOTIFICATION_ID, notificationId);

            return PendingIntent.GetBroadcast(Application.Context, notificationId, notificationIntent, PendingIntentFlags.UpdateCurrent);
        }

        /// <summary>
        /// Maps a day of month to its icon; DateTime.Day is always 1 to 31, so the throwing default
        /// is not reached from ShowReminderNotification.
        /// </summary>
        private static int GetNotificationIconId(int day)
        {
            return day switch
            {
                1 => Resource.Drawable.i1,
                2 => Resource.Drawable.i2,
                3 => Resource.Drawable.i3,
                4 => Resource.Drawable.i4,
                5 => Resource.Drawable.i5,
                6 => Resource.Drawable.i6,
                7 => Resource.Drawable.i7,
                8 => Resource.Drawable.i8,
                9 => Resource.Drawable.i9,
                10 => Resource.Drawable.i10,
                11 => Resource.Drawable.i11,
                12 => Resource.Drawable.i12,
                13 => Resource.Drawable.i13,
                14 => Resource.Drawable.i14,
                15 => Resource.Drawable.i15,
                16 => Resource.Drawable.i16,
                17 => Resource.Drawable.i17,
                18 => Resource.Drawable.i18,
                19 => Resource.Drawable.i19,
                20 => Resource.Drawable.i20,
                21 => Resource.Drawable.i21,
                22 => Resource.Drawable.i22,
                23 => Resource.Drawable.i23,
                24 => Resource.Drawable.i24,
                25 => Resource.Drawable.i25,
                26 => Resource.Drawable.i26,
                27 => Resource.Drawable.i27,
                28 => Resource.Drawable.i28,
                29 => Resource.Drawable.i29,
                30 => Resource.Drawable.i30,
                31 => Resource.Drawable.i31,

                _ => throw new Exception()
            };
        }

        /// <summary>
        /// Before Android N nothing is posted. Otherwise a silent summary is posted under the fixed
        /// NotificationGroupId, replacing the previous one, so children in NotificationGroup are
        /// shown together.
        /// </summary>
        internal static void EnsureGroupNotification(NotificationManager notificationManager)
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.N)
            {
                return;
            }

            var context = Application.Context;

            var notification = new NotificationCompat.Builder(context, Helper.DefaultNotificationChannelId)
                .SetGroupSummary(true)
                .SetGroup(NotificationGroup)
                .SetGroupAlertBehavior(NotificationCompat.GroupAlertChildren)
                .SetAutoCancel(true)
                .SetSound(null)
                .SetSmallIcon(Resource.Drawable.ic_notification_baseline)
                .SetContentIntent(PendingIntent.GetActivity(context, NotificationGroupId, new Intent(context, typeof(SplashActivity)), PendingIntentFlags.UpdateCurrent))
                .Build();

            notificationManager.Notify(NotificationGroupId, notification);
        }
    }
}
