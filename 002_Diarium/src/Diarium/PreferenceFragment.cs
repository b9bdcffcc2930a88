/*
 * Runs Diarium's background work and builds the timeline's list rows. A periodic job records when
 * it last ran, posts or reschedules the "on this day" notification and refreshes widgets; only
 * while the app is not open does it also check the daily reminders and start a sync check.
 * Reminder and "on this day" notifications share one id scheme, with a date-based number times ten
 * plus a suffix digit. NotificationPublisher's alarms feed those ids back into the same check
 * methods with forcing enabled. The view holders bind ListItemModel data to month headers, day
 * rows and entry rows, and CalendarHelper loads a day's calendar events into an entry off the UI
 * thread.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Widget;
using Android.Content;
using Android.Provider;
using Android.OS;
using Android.Net;
using Android.Graphics;
using Android.Views;
using Android.Text;
using Android.Util;
using Java.Text;
using Android.Graphics.Drawables;
using Android.Content.PM;
using Android.Content.Res;
using Android.Runtime;
using Android.Text.Style;
using AndroidX.Fragment.App;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Lifecycle;
using AndroidX.Core.Content.PM;
using AndroidX.Core.Content;
using AndroidX.Preference;
using Google.Android.Material.Button;
using Google.Android.Material.Chip;
using Google.Android.Material.TextView;
using Google.Android.Material.TextField;
using Google.Android.Material.SwitchMaterial;
using Bumptech.Glide;
using Bumptech.Glide.Request;
using Bumptech.Glide.Load.Engine;
using MeltaRo;
using static MeltaRo.Tools;
using static MeltaRo.Localized;
using Parcelable = Android.OS.IParcelable;
using Charset = System.Text.Encoding;
using Font = Android.Graphics.Fonts.Font;

namespace Diarium
{
    /// <summary>
    /// The job scheduler binds to this service only with the bind-job permission. ScheduleJob
    /// registers it as a persisted periodic job.
    /// </summary>
    [Service(Permission = "android.permission.BIND_JOB_SERVICE")]
    sealed class PeriodicTask : Android.App.Job.JobService
    {
        /// <summary>
        /// The reminder id doubles as the request code of the sync reminder's content intent. It
        /// must not collide with the date-based reminder ids.
        /// </summary>
        public const int NotificationReminderId = 111;
        /// <summary>
        /// This is the id of the group summary notification. CancelNotifications removes the
        /// summary once no other notification in its group remains.
        /// </summary>
        public const int NotificationGroupId = 222;
        public const string NotificationGroup = "DiariumNotificationGroup";

        /// <summary>
        /// Returning true tells the scheduler that work continues on another thread. The task must
        /// therefore call JobFinished itself when it is done.
        /// </summary>
        public override bool OnStartJob(Android.App.Job.JobParameters param)
        {
            // The work runs on the thread pool so that the job callback returns at once. The
            // main-thread hop below is needed only for SyncManager.CheckSync.
            _ = Task.Run(async () =>
            {
                // The timestamp is stored before any checks run, so it is recorded even if a later
                // step throws.
                Settings.LastBackgroundTaskExecution = DateTimeOffset.UtcNow;

                CheckOnThisDayNotifications();
                BaseWidget.UpdateWidgets();

                // Reminder checks and sync are skipped while the app is open.
                if (!IsAppOpen)
                {
                    CheckReminderNotifications();
                    await MainThread.InvokeOnMainThreadAsync(SyncManager.CheckSync);
                }

                // Passing false means the run is not rescheduled as failed. The next periodic run
                // still happens.
                JobFinished(param, false);
            });

            // The job is still running on the background task.
            return true;
        }

        /// <summary>
        /// Returning false asks the scheduler not to retry when the system stops the job early.
        /// </summary>
        public override bool OnStopJob(Android.App.Job.JobParameters param)
        {
            return false;
        }

        public static void ScheduleJob()
        {
            // SetPeriodic takes milliseconds, so 1800000 asks for a run every 30 minutes. The
            // fixed job id makes a second call replace the earlier schedule instead of adding
            // another one. SetPersisted keeps the job across reboots.
            Android.App.Job.JobInfo jobInfo = new Android.App.Job.JobInfo.Builder(123, new ComponentName(Android.App.Application.Context, Java.Lang.Class.FromType(typeof(PeriodicTask)))).SetPeriodic(1800000).SetRequiredNetworkType(Android.App.Job.NetworkType.Any).SetPersisted(true).Build();
            ((Android.App.Job.JobScheduler)Android.App.Application.Context.GetSystemService(Context.JobSchedulerService)).Schedule(jobInfo);
        }

        /// <summary>
        /// A DownloadPending status selects the download text, and any other status selects the
        /// upload text. Because the notification id is fixed, a newer sync reminder replaces an
        /// older one.
        /// </summary>
        public static void ShowSyncReminderNotification(SyncStatus syncStatus)
        {
            Context context = Android.App.Application.Context;
            string message = L(syncStatus == SyncStatus.DownloadPending ? Resource.String.SyncDownReminder : Resource.String.SyncUpReminder);

            var builder = new AndroidX.Core.App.NotificationCompat.Builder(context, "sync_notification_channel")
                .SetAutoCancel(true)
                .SetSubText(L(Resource.String.Sync))
                .SetContentText(message)
                .SetContentIntent(MainActivity.GetStackBuilder(context).GetPendingIntent(NotificationReminderId, Android.App.PendingIntentFlags.Immutable))
                .SetStyle(new AndroidX.Core.App.NotificationCompat.BigTextStyle().BigText(message).SetSummaryText(L(Resource.String.Sync)))
                .SetSmallIcon(Resource.Drawable.ic_notification)
                .SetLargeIcon(GetBitmap(Resource.Mipmap.diarium, context))

                .SetGroup(NotificationGroup)
                .SetGroupAlertBehavior(AndroidX.Core.App.NotificationCompat.GroupAlertChildren);

            // The channel and the group summary are created or refreshed before the child is
            // posted, so the child lands inside the summary's group.
            Helper.EnsureNotificationChannel();
            EnsureGroupNotification(context);

            Helper.NotificationManager.Notify(NotificationReminderId, builder.Build());
        }

        /// <summary>
        /// Forcing skips the "once a date, already past reminder time" cutoff. The alarm receiver
        /// passes true because it fires exactly at the reminder time.
        /// </summary>
        public static void CheckReminderNotifications(bool forceShowFromReceiver = false)
        {
            DateTime today = DateTime.Today;
            DateTime yesterday = today.AddDays(-1);

            // Ids are the parsed date id times ten plus a suffix. Suffix 1 marks the reminder for
            // that date as "today", and suffix 0 marks a reminder shown on the next day as
            // "yesterday". For a base of N, today's id is 10N+1, yesterday's is 10(N-1), and
            // 10(N-1)+1 is yesterday's own "today" reminder.
            int todayId = int.Parse(today.ToNotificationId()) * 10 + 1;
            int yesterdayId = int.Parse(yesterday.ToNotificationId()) * 10;

            bool hasYesterdayEntry = DatabaseHelper.HasEntryAtDate(yesterday);
            bool hasTodayEntry = DatabaseHelper.HasEntryAtDate(today);

            var toCancel = new List<int>();

            // A null array of active notifications is treated as empty.
            Android.Service.Notification.StatusBarNotification[] notfications = Helper.NotificationManager.GetActiveNotifications();
            List<int> activeIds = notfications?.Select(x => x.Id).ToList() ?? [];

            
            // Nine-digit ids ending in 0 or 1 belong to reminders. Any of them that are not
            // today's or yesterday's are left over from earlier dates and get cancelled. "On this
            // day" ids end in 2 and are kept.
            foreach (int id in activeIds.Where(n => n != todayId && n != yesterdayId && n != yesterdayId + 1 && n.ToString().Length == 9 && (n % 10 == 0 || n % 10 == 1))) // clear all remaining old notifications (that were not deleted when posting a new one)
            {
                toCancel.Add(id);
            }

            // Once yesterday has an entry, both reminder forms for yesterday are cancelled.
            if (hasYesterdayEntry)
            {
                toCancel.Add(yesterdayId);
                toCancel.Add(yesterdayId + 1);
            }

            if (hasTodayEntry)
            {
                toCancel.Add(todayId);
            }

            // A scheduled alarm for today's reminder is cancelled only when today already has an
            // entry. Otherwise the pending alarm stays in place.
            CancelNotifications(toCancel, hasTodayEntry ? todayId : -1);

            DateTime dailyReminderTime = today + Settings.DailyRemindingTime;
            ToastFrequency toastFrequency = Settings.ToastFrequency;

            // With OnceADate, the periodic job stops reposting once the reminder time has passed.
            // At the reminder time itself, only the forced call from the alarm shows it.
            if (toastFrequency == ToastFrequency.Off || (toastFrequency == ToastFrequency.OnceADate && DateTime.Now > dailyReminderTime && !forceShowFromReceiver))
                return;

            // Ids cancelled above no longer count as showing, so they cannot block a new reminder.
            activeIds = [.. activeIds.Except(toCancel)];

            bool highlevelIndicatorShownForToday = activeIds.Contains(todayId);
            bool highlevelIndicatorShownForYesterday = activeIds.Any(x => x == yesterdayId || x == yesterdayId + 1);

            // A reminder is shown only when the date has no entry and no reminder for it is
            // visible. Yesterday's reminder also requires the UntilEntered frequency.
            bool showAnnoyingIndicatorForToday = !hasTodayEntry && !highlevelIndicatorShownForToday;
            bool showAnnoyingIndicatorForYesterday = !hasYesterdayEntry && !highlevelIndicatorShownForYesterday && toastFrequency == ToastFrequency.UntilEntered;

            if (showAnnoyingIndicatorForToday)
            {
                ShowReminderNotification(todayId, dailyReminderTime);
            }

            if (showAnnoyingIndicatorForYesterday)
            {
                ShowReminderNotification(yesterdayId, yesterday);
            }
        }

        /// <summary>
        /// For today the date passed in is the reminder time, and for yesterday it is yesterday's
        /// midnight. A yesterday reminder is therefore always posted at once, while today's is
        /// posted only after the reminder time.
        /// </summary>
        static void ShowReminderNotification(int notificationId, DateTime date)
        {
            // The tap intent opens the details screen for that date on top of the main activity's
            // back stack. The notification id is used as the request code, so each date gets its
            // own pending intent.
            if (date < DateTime.Now)
            {
                Context context = Android.App.Application.Context;
                var stackBuilder = MainActivity.GetStackBuilder(context).AddNextIntent(DetailsActivity.GetIntent(date, false, null));
                Android.App.PendingIntent pendingIntent = stackBuilder.GetPendingIntent(notificationId, Android.App.PendingIntentFlags.Immutable);

                // The day of the month is drawn in bold 60px text onto the date icon. The text
                // bounds are measured first so the number can be centred.
                Bitmap largeIcon = GetBitmap(Resource.Drawable.ic_notification_date, context);
                string dayString = date.Day.ToString();
                Rect textBounds = new Rect();
                Paint textPaint = new Paint
                {
                    AntiAlias = true,
                    TextSize = 60f
                };
                textPaint.SetTypeface(Typeface.Create(CurrentTypeface, TypefaceStyle.Bold));
                textPaint.GetTextBounds(dayString, 0, dayString.Length, textBounds);

                Canvas canvas = new Canvas(largeIcon);
                // x centres the text horizontally: half the icon width, minus half the text width,
                // minus the left bearing. y puts the text's vertical centre at height/1.7,
                // slightly below the middle, and corrects for the baseline with the bottom bound.
                canvas.DrawText(dayString, largeIcon.Width / 2f - textBounds.Width() / 2f - textBounds.Left, largeIcon.Height / 1.7f + textBounds.Height() / 2f - textBounds.Bottom, textPaint);

                var builder = new AndroidX.Core.App.NotificationCompat.Builder(context, "my_notification_channel")
                    .SetAutoCancel(true)
                    .SetContentIntent(pendingIntent)
                    .SetContentTitle(Helper.GetRandomPrompt())
                    .SetContentText(date.ToLongDateStringFixed())
                    .SetSmallIcon(Resource.Drawable.ic_notification)
                    .SetLargeIcon(largeIcon)

                    .SetGroup(NotificationGroup)
                    .SetGroupAlertBehavior(AndroidX.Core.App.NotificationCompat.GroupAlertChildren);

                Helper.EnsureNotificationChannel();
                EnsureGroupNotification(context);

                Helper.NotificationManager.Notify(notificationId, builder.Build());
            }
            else
            {
                // Before the reminder time, an alarm is set for today's reminder time. When it
                // fires, the receiver reruns CheckReminderNotifications with forcing enabled.
                NotificationPublisher.ScheduleNotification(notificationId, Settings.DailyRemindingTime);
            }
        }

        /// <summary>
        /// Without force, this runs at most once per calendar day, tracked by a date string in
        /// settings. Forced calls come from the alarm receiver.
        /// </summary>
        public static void CheckOnThisDayNotifications(bool force = false)
        {
            DateTime today = DateTime.Today;
            string todayStr = today.ToString("yyyy'-'MM'-'dd");

            // The day is marked as handled before any work is done, so later periodic runs that
            // day skip it even if no notification results.
            if (!force && Settings.LastOnThisDay == todayStr) return;
            Settings.LastOnThisDay = todayStr;

            // Suffix 2 marks the "on this day" notification. NotificationPublisher routes by this
            // suffix.
            int notificationId = int.Parse(today.ToNotificationId()) * 10 + 2;

            // Any earlier notification and pending alarm for this id are cleared first, so turning
            // the setting off also removes them.
            CancelNotifications([notificationId], notificationId);
            if (!Settings.OnThisDay) return;

            OnThisDayDiaryEntry entry = DatabaseHelper.GetOnThisDayEntry(today, out int count);
            // Nothing is posted when there is neither a featured entry nor any count of
            // earlier-year entries.
            if (entry == null && count == 0) return;

            // The notification is posted when forced or when the time test passes. Otherwise an
            // alarm at 12:00 today calls back here with force set.
            if (force || today.TimeOfDay > TimeSpan.FromHours(12))
            {
                Context context = Android.App.Application.Context;
                var builder = new AndroidX.Core.App.NotificationCompat.Builder(context, "onthisday_notification_channel")
                                .SetAutoCancel(true)
                                .SetContentIntent(EntryListActivity.GetOnThisDayPendingIntent(context, today, notificationId))
                                .SetSmallIcon(Resource.Drawable.ic_notification);

                string title = Helper.GetOnThisDateString(today, entry != null);

                if (entry != null)
                {
                    if (entry.HeaderVisible)
                    {
                        builder.SetSubText(title).SetContentTitle(entry.Heading);
                    }
                    else
                    {
                        builder.SetContentTitle(title);
                    }

                    // The entry's HTML is converted once and reused both for the collapsed text
                    // and for the expanded text style.
                    SpannableStringBuilder text = MyHtml.FromHtml(entry.Text, true, false);
                    builder.SetContentText(text);

                    // The bytes are decoded into a bitmap and shown expanded as a big picture.
                    // Without image data, the full text is shown expanded instead.
                    byte[] imageData = entry.Data;
                    if (imageData != null)
                    {
                        Bitmap picture = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length);
                        builder.SetStyle(new AndroidX.Core.App.NotificationCompat.BigPictureStyle().BigPicture(picture));
                    }
                    else
                    {
                        builder.SetStyle(new AndroidX.Core.App.NotificationCompat.BigTextStyle().BigText(text));
                    }
                }
                else
                {
                    string more = string.Format(L(Resource.String.OThereAreEntriesFromThisDayInPreviousYears), count);
                    builder.SetContentTitle(title).SetContentText(more).SetStyle(new AndroidX.Core.App.NotificationCompat.BigTextStyle().BigText(more));
                }

                Helper.EnsureNotificationChannel();
                Helper.NotificationManager.Notify(notificationId, builder.Build());
            }
            else
            {
                // ScheduleNotification adds the span to today's midnight, so this sets the alarm
                // for 12:00 today.
                NotificationPublisher.ScheduleNotification(notificationId, TimeSpan.FromHours(12).Duration());
            }
        }

        /// <summary>
        /// Each listed id is cancelled. A non-negative cancelScheduled also removes that id's
        /// pending alarm, and -1 means no alarm is touched.
        /// </summary>
        public static void CancelNotifications(List<int> ids, int cancelScheduled = -1)
        {
            foreach (int id in ids)
            {
                Helper.NotificationManager.Cancel(id);
            }

            if (cancelScheduled != -1)
            {
                NotificationPublisher.CancelScheduledNotification(cancelScheduled);
            }

            // With no ids cancelled, the group membership is unchanged and the summary check is
            // skipped.
            if (ids.Count == 0) return;

            // The list holds the notifications still active apart from the ids just cancelled,
            // since the active list may still include them.
            var diff = Helper.NotificationManager.GetActiveNotifications().ExceptBy(ids, x => x.Id).ToArray();
            foreach (var item in diff)
            {
                // The group summary is cancelled when no other remaining notification shares its
                // group key, so an empty summary does not linger.
                if (item.Id == NotificationGroupId && !diff.Any(x => item.Id != x.Id && item.GroupKey == x.GroupKey))
                    Helper.NotificationManager.Cancel(item.Id);
            }
        }

        /// <summary>
        /// The summary is reposted under its fixed id each time a child is shown, so it is created
        /// or replaced as needed. Its sound is cleared and only children alert, so the summary
        /// itself stays silent.
        /// </summary>
        static void EnsureGroupNotification(Context context)
        {
            var groupBuilder = new AndroidX.Core.App.NotificationCompat.Builder(context, "my_notification_channel")
                .SetGroupSummary(true)
                .SetGroup(NotificationGroup)
                .SetGroupAlertBehavior(AndroidX.Core.App.NotificationCompat.GroupAlertChildren)
                .SetAutoCancel(true)
                .SetSound(null)
                .SetSmallIcon(Resource.Drawable.ic_notification)
                .SetContentIntent(MainActivity.GetStackBuilder(context).GetPendingIntent(NotificationGroupId, Android.App.PendingIntentFlags.Immutable));

            Helper.NotificationManager.Notify(NotificationGroupId, groupBuilder.Build());
        }
    }

    /// <summary>
    /// The receiver is exported and accepts this action from other apps. It forwards working-hours
    /// data to an open details screen.
    /// </summary>
    [BroadcastReceiver(Exported = true)]
    [IntentFilter(["zenvafen.Diarium.RECEIVE_WORKINGHOURS"])]
    sealed class WorkingHoursReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            // Nothing happens if the Date extra does not parse or no DetailsActivity is in front.
            if (Helper.TryParseNotificationDate(intent.GetStringExtra("Date"), out DateTime date))
            {
                if (Platform.CurrentActivity is DetailsActivity activity)
                {
                    // The date is removed from the extras so that only the working-hours values
                    // are passed on.
                    intent.RemoveExtra("Date");
                    activity.ReceiveWorkingHours(date, intent.Extras);
                }
            }
        }
    }

    /// <summary>
    /// This receiver handles the alarms set by ScheduleNotification and reruns the matching check
    /// with forcing enabled.
    /// </summary>
    [BroadcastReceiver()]
    sealed class NotificationPublisher : BroadcastReceiver
    {
        internal const string NOTIFICATION_ID = "notification-id";

        public override void OnReceive(Context context, Intent intent)
        {
            // Ids ending in 2 are "on this day" notifications, and all other ids go to the
            // reminder check. A missing id reads as 0 and is treated as a reminder.
            if (intent.GetIntExtra(NOTIFICATION_ID, 0) % 10 == 2)
            {
                PeriodicTask.CheckOnThisDayNotifications(true);
            }
            else
            {
                PeriodicTask.CheckReminderNotifications(true);
            }
        }

        /// <summary>
        /// The notification id serves as both the request code and an extra. A matching call
        /// therefore rebuilds an equal pending intent, which lets AlarmManager replace or cancel
        /// the alarm for that id.
        /// </summary>
        static Android.App.PendingIntent GetPendingIntent(int notificationId)
        {
            Context context = Android.App.Application.Context;

            Intent intent = new Intent(context, typeof(NotificationPublisher)).PutExtra(NOTIFICATION_ID, notificationId);
            return Android.App.PendingIntent.GetBroadcast(context, notificationId, intent, Android.App.PendingIntentFlags.Immutable);
        }

        /// <summary>
        /// The time is an offset from today's midnight. A time already past makes AlarmManager
        /// deliver the alarm right away. RtcWakeup wakes the device to deliver it.
        /// </summary>
        public static void ScheduleNotification(int notificationId, TimeSpan time)
        {
            var alarmManager = (Android.App.AlarmManager)Android.App.Application.Context.GetSystemService(Context.AlarmService);
            long nextAlarmTimeMilliseconds = (DateTime.Today + time).ToUnixTimeMilliseconds();
            alarmManager.Set(Android.App.AlarmType.RtcWakeup, nextAlarmTimeMilliseconds, GetPendingIntent(notificationId));
        }

        public static void CancelScheduledNotification(int notificationId)
        {
            var alarmManager = (Android.App.AlarmManager)Android.App.Application.Context.GetSystemService(Context.AlarmService);
            // Cancelling works only because GetPendingIntent rebuilds the same intent and request
            // code that were used when the alarm was set.
            alarmManager.Cancel(GetPendingIntent(notificationId));
        }
    }

    /// <summary>
    /// Returning true makes change animations reuse the existing view holder rather than
    /// cross-fading between two copies.
    /// </summary>
    sealed class MytItemAnimator : DefaultItemAnimator
    {
        public override bool CanReuseUpdatedViewHolder(RecyclerView.ViewHolder viewHolder) => true;
    }

    /// <summary>
    /// Each timeline row type binds a ListItemModel through BindView.
    /// </summary>
    abstract class ListHolder : RecyclerView.ViewHolder
    {
        public ListHolder(View itemView) : base(itemView)
        {
        }

        public abstract void BindView(ListItemModel item);
    }

    /// <summary>
    /// The holder registers itself as the click listener for its whole row, so subclasses only
    /// implement OnClick.
    /// </summary>
    abstract class ClickableListHolder : ListHolder, View.IOnClickListener
    {
        public ClickableListHolder(View itemView) : base(itemView)
        {
            itemView.SetOnClickListener(this);
        }

        public abstract void OnClick(View view);
    }

    /// <summary>
    /// This row's root view must itself be a TextView. It shows the month and year of its date.
    /// </summary>
    sealed class MonthHolder : ListHolder
    {
        TextView header;

        public MonthHolder(View itemView) : base(itemView)
        {
            header = itemView as TextView;

            // The background is tinted with the theme's primary container color at alpha 140 out
            // of 255.
            var color = Google.Android.Material.Color.MaterialColors.GetColor(itemView, Resource.Attribute.colorPrimaryContainer);
            itemView.BackgroundTintList = new Android.Graphics.Color(color).WithAlpha(140).ToColorStateList();
        }

        public override void BindView(ListItemModel item)
        {
            header.Text = item.Date.ToMonthYearStringFixed();
        }
    }

    /// <summary>
    /// The holder keeps the bound date so a click opens the details screen for that day.
    /// </summary>
    sealed class DayHolder : ClickableListHolder
    {
        DateTime day;
        TextView dayLabel1, dayLabel2;

        public DayHolder(View itemView) : base(itemView)
        {
            dayLabel1 = itemView.FindViewById<TextView>(Resource.Id.dayLabel1);
            dayLabel2 = itemView.FindViewById<TextView>(Resource.Id.dayLabel2);
        }

        public override void BindView(ListItemModel item)
        {
            day = item.Date;
            dayLabel1.Text = day.Day.ToString();
            dayLabel2.Text = day.GetAbbreviatedDayName();
        }

        /// <summary>
        /// The bound day is used to open its details screen.
        /// </summary>
        public override void OnClick(View view) => view.Context.StartActivity(DetailsActivity.GetIntent(day));
    }

    /// <summary>
    /// A short click opens the entry, and a long click shows a context menu whose actions refresh
    /// the date in EntryListHost.
    /// </summary>
    sealed class EventHolder : ClickableListHolder, View.IOnLongClickListener
    {
        DiaryEntry entry;
        RequestManager glide;
        ImageView imageView;
        View imageWrapper;
        TextView dayLabel1, dayLabel2, eventText, dayLabel3;
        RecyclerView tagList;

        public EventHolder(View view, RecyclerView.RecycledViewPool recycledViewPool, RequestManager glide) : base(view)
        {
            this.glide = glide;
            view.SetOnLongClickListener(this);

            dayLabel1 = view.FindViewById<TextView>(Resource.Id.dayLabel1);
            dayLabel2 = view.FindViewById<TextView>(Resource.Id.dayLabel2);
            dayLabel3 = view.FindViewById<TextView>(Resource.Id.dayLabel3);
            eventText = view.FindViewById<TextView>(Resource.Id.entryTextView);
            imageView = view.FindViewById<ImageView>(Resource.Id.ivImage);
            imageWrapper = view.FindViewById<View>(Resource.Id.imageWrapper);

            // When tags are shown, a tag list is built in code. It is anchored below the entry
            // text and aligned with its start, and it shares the timeline's recycled view pool.
            if (Settings.TagsInTimeline)
            {
                tagList = new RecyclerView(view.Context) { HasFixedSize = true };
                var tagListerams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                tagListerams.AddRule(LayoutRules.AlignStart, Resource.Id.entryTextView);
                tagListerams.AddRule(LayoutRules.Below, Resource.Id.entryTextView);
                tagListerams.AddRule(LayoutRules.AlignParentBottom);
                tagListerams.TopMargin = DpToPxRounded(2);
                tagListerams.MarginStart = DpToPxRounded(-2);
                tagListerams.MarginEnd = DpToPxRounded(-4);
                tagList.LayoutParameters = tagListerams;
                tagList.SetLayoutManager(new Google.Android.Flexbox.FlexboxLayoutManager(tagList.Context));
                tagList.SetRecycledViewPool(recycledViewPool);
                (view as RelativeLayout).AddView(tagList);
            }

            double entryFontSize = Settings.FontSize;
            // The preview text is one point smaller than the entry font size.
            eventText.TextSize = (float)entryFontSize - 1;
            eventText.SetLineSpacing(DpToPx(1), 1);
            dayLabel3.Visibility = Settings.ShowEntryTime.SetVisible();
                
            // In the compact style, the line limit shrinks as the font grows. A size below 12
            // gives 7 lines, a size below 14 gives 6, and anything larger gives 5; for example, 13
            // gives 6 lines.
            if (!Settings.UseExpandedTimelineStyle)
                eventText.SetMaxLines(entryFontSize < 12 ? 7 : entryFontSize < 14 ? 6 : 5);
        }

        public override void BindView(ListItemModel item)
        {
            entry = item.Entry;
            // Search highlights are rendered into the HTML, and a trailing empty paragraph is
            // trimmed so the preview ends without a blank line.
            eventText.TextFormatted = MyHtml.FromHtml(entry.HtmlWithHighlights().TrimEnd("<p></p>"), false, true);
            dayLabel1.Text = entry.ShortDayOfWeekString;
            dayLabel2.Text = entry.DiaryEntryId.Day.ToString();
            dayLabel3.Text = entry.DiaryEntryId.ToShortTimeStringFixed();

            // With no tags, the adapter is swapped to null and the list hidden, so a recycled row
            // does not show the previous entry's tags.
            if (tagList != null)
            {
                var tags = entry.ListViewTags;
                tagList.Visibility = (tags.Count > 0).SetVisible();
                tagList.SwapAdapter(tags.Count > 0 ? new TagListAdapter(tags, null) : null, true);
                if (tags.Count > 0)
                {
                    tagList.SuppressLayout(true);
                }
            }

            // Preview mode 0 turns images off. Otherwise the first image of the entry, if any, is
            // loaded.
            byte[] imageData = Settings.EntryPreviewMode == 0 ? null : entry.GetFirstImageMediaData();
            imageWrapper.Visibility = (imageData != null).SetVisible();

            // Glide is cleared when there is no image, so a recycled row does not keep showing a
            // stale image.
            if (imageData == null)
                glide.Clear(imageView);
            else
                glide.AsBitmap().Load(imageData).Into(imageView);
        }

        public override void OnClick(View view) => view.Context.StartActivity(DetailsActivity.GetIntent(entry.DiaryEntryId, false, entry.SearchRegex?.ToString()));

        /// <summary>
        /// Menu items in group 1 add a tag and those in group 2 remove one. In both groups the item
        /// id is the tag id.
        /// </summary>
        public bool OnLongClick(View view)
        {
            var popupMenu = ShowContextMenu(view, Resource.Menu.diaryListContextMenu, (_, e) =>
            {
                if (e.Item.ItemId == Resource.Id.entryContextCopy)
                {
                    entry.CopyLink();
                }
                else if (e.Item.ItemId == Resource.Id.entryContextExport)
                {
                    ExportDialog.Show(entry);
                }
                else if (e.Item.ItemId == Resource.Id.entryContextShare)
                {
                    // Media is loaded just for sharing and then reset to null, so the list entry
                    // does not keep the loaded media.
                    entry.Media = DatabaseHelper.LoadMedia(entry, false, false).ToList();
                    Helper.ShareEntry(entry);
                    entry.Media = null;
                }
                else if (e.Item.ItemId == Resource.Id.entryContextDelete)
                {
                    Helper.ConfirmDeleteEntry(entry, () => EntryListHost.UpdateDate(entry));
                }
                else if (e.Item.ItemId == Resource.Id.entryContextDuplicate)
                {
                    DatabaseHelper.DuplicateEntry(entry, EntryListHost.UpdateDate);
                }
                else if (e.Item.GroupId == 1)
                {
                    DatabaseHelper.AddTagRelation(entry, e.Item.ItemId, null, () => EntryListHost.UpdateDate(entry));
                }
                else if (e.Item.GroupId == 2)
                {
                    DatabaseHelper.DeleteTagRelation(entry, e.Item.ItemId, () => EntryListHost.UpdateDate(entry));
                }
            });

            // Tag submenus are filled only when tags are shown in the timeline. Any submenu left
            // without items is removed from the menu.
            var menu = popupMenu.Menu;
            IMenuItem addTag = menu.FindItem(Resource.Id.entryContextAddTag);
            IMenuItem removeTag = menu.FindItem(Resource.Id.entryContextRemoveTag);
            if (Settings.TagsInTimeline)
            {
                foreach (DiaryTag tag in DatabaseHelper.GetAddableTagsForEntry(entry))
                {
                    addTag.SubMenu.Add(1, (int)tag.DiaryTagId, 0, tag.Value).SetIcon(tag.TypeIcon);
                }

                foreach (DiaryTag tag in entry.Tags)
                {
                    removeTag.SubMenu.Add(2, (int)tag.DiaryTagId, 0, tag.ValueFormatted).SetIcon(tag.TypeIcon);
                }
            }

            if (addTag.SubMenu.Size() == 0) menu.RemoveItem(Resource.Id.entryContextAddTag);
            if (removeTag.SubMenu.Size() == 0) menu.RemoveItem(Resource.Id.entryContextRemoveTag);

            return true;
        }
    }

    /// <summary>
    /// The view is registered under this Java name so that layouts can reference it.
    /// </summary>
    [Register("zenvafen.diarium.WeekDayHeader")]
    sealed class WeekDayHeader : LinearLayout
    {
        public WeekDayHeader(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // The seven labels start at the first day of the current week from Helper.StartOfWeek.
            // Each shows an abbreviated day name in the current culture.
            DateTime firstDayOfWeek = Helper.StartOfWeek(DateTime.Today);

            for (int i = 0; i < 7; i++)
            {
                var dayLabel = new MaterialTextView(context, null, Resource.Attribute.timelineWeekDayHeaderStyle) { Gravity = GravityFlags.Center, Text = firstDayOfWeek.AddDays(i).ToString("ddd", CurrentCulture) };

                // Zero width with weight 1 gives each day label an equal share of the row.
                AddView(dayLabel, new LayoutParams(0, LayoutParams.WrapContent) { Weight = 1 });
            }
        }
    }

    static class CalendarHelper
    {
        /// <summary>
        /// The calendar query runs on the thread pool. Results are appended to the entry's events
        /// on the UI thread, and only when there is at least one.
        /// </summary>
        public static void GetCalendars(DiaryEntry entry)
        {
            Task.Run(() =>
            {
                List<DiaryEvent> events = new List<DiaryEvent>();

                // One placeholder is built per hidden calendar id, and the ids are passed as
                // selection arguments.
                string whereCalendar = string.Join(',', Settings.HiddenCalendars.Select(x => "?"));
                long dateInMilliseconds = entry.DiaryEntryId.Date.ToUnixTimeMilliseconds();
                // The local midnight bounds the instance query, from local midnight to 24 hours
                // later. The same date taken as UTC midnight is the begin value of all-day
                // instances for that date.
                long dateInMillisecondsUTC = DateTime.SpecifyKind(entry.DiaryEntryId.Date, DateTimeKind.Utc).ToUnixTimeMilliseconds();
                var builder = CalendarContract.Instances.ContentUri.BuildUpon();
                ContentUris.AppendId(builder, dateInMilliseconds);
                ContentUris.AppendId(builder, dateInMilliseconds + (long)TimeSpan.FromDays(1).TotalMilliseconds);
                var cursor = Android.App.Application.Context.ContentResolver.Query(builder.Build(), eventsProjection, "calendar_id NOT IN (" + whereCalendar + ")", Settings.HiddenCalendars, $"begin ASC");
                if (cursor != null)
                {
                    int coulumnIdIndex = cursor.GetColumnIndexOrThrow(CalendarContract.Instances.EventId);
                    int coulumnBeginIndex = cursor.GetColumnIndexOrThrow(CalendarContract.Instances.Begin);
                    int coulumnTitleIndex = cursor.GetColumnIndexOrThrow(CalendarContract.Instances.InterfaceConsts.Title);
                    int coulumnColorIndex = cursor.GetColumnIndexOrThrow(CalendarContract.Instances.InterfaceConsts.DisplayColor);
                    int coulumnAllDayIndex = cursor.GetColumnIndexOrThrow(CalendarContract.Instances.InterfaceConsts.AllDay);

                    while (cursor.MoveToNext())
                    {
                        long startDate = cursor.GetLong(coulumnBeginIndex);
                        string title = cursor.GetString(coulumnTitleIndex);
                        if (string.IsNullOrWhiteSpace(title)) continue;
                        // All-day events that start at a different UTC midnight belong to a
                        // neighbouring day that only overlaps the local range, so they are
                        // skipped. Events with a blank title are skipped too.
                        if (cursor.GetInt(coulumnAllDayIndex) == 1 && startDate != dateInMillisecondsUTC) continue;

                        Android.Graphics.Color color = new Android.Graphics.Color(cursor.GetInt(coulumnColorIndex));

                        events.Add(new DiaryEvent(EventType.Calendar) { Link = cursor.GetInt(coulumnIdIndex).ToString(), Content = title, Tag = ColorHelper.ToHex(color.ToSystemColor(), false) });
                    }
                    cursor.Close();
                }

                if (events.Count > 0)
                {
                    // AllEvents is changed only on the UI thread.
                    RunOnUiThread(() => entry.AllEvents.AddRange(events));
                }
            });
        }

        /// <summary>
        /// The column order here matches the indexes looked up by name in GetCalendars.
        /// </summary>
        static string[] eventsProjection =
        [
            CalendarContract.Instances.EventId,
            CalendarContract.Instances.Begin,
            CalendarContract.Instances.InterfaceConsts.Title,
            CalendarContract.Instances.InterfaceConsts.DisplayColor,
            CalendarContract.Instances.InterfaceConsts.AllDay];
    }
}
