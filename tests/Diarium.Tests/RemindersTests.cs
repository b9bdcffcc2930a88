/*
 * Checks the daily reminder, the on-this-day notification, the periodic job and the home-screen
 * widgets on a device whose process runs with no screen open. Closed clears the host's alarms,
 * notifications and widgets, which are shared across devices, before it starts a device and stores
 * entries. RunJob fires job 123 and waits for a fresh "Job 123 finished" log line. RunUntil pumps
 * the main loop until a condition holds or time runs out. Notification ids are built from the day
 * by TodayId: kind 1 is the reminder, kind 2 on-this-day, and yesterday's reminder uses kind 0.
 */
using Android.App;
using Android.Content;
using Android.Widget;
using MeltaRo;
using Xunit;

namespace Diarium.Tests;

/// <summary>On-this-day notification, daily reminder and the periodic job, widgets.</summary>
public class RemindersTests
{
    /// <summary>
    /// This is taken once, and every id and date below is built from it.
    /// </summary>
    static readonly DateTime Today = DateTime.Today;
    /// <summary>
    /// If ToNotificationId gives N, the reminder's id is 10N + 1 and the on-this-day id is 10N + 2.
    /// </summary>
    static int TodayId(int kind) => int.Parse(Today.ToNotificationId()) * 10 + kind;

    /// <summary>The app's process started with no screen open (as when the job scheduler wakes it); the device's alarms, notifications and widgets are cleared.</summary>
    static TestDevice Closed(params (DateTime date, string text)[] entries)
    {
        // This takes the same lock that Notification takes when reading.
        lock (DeviceHost.Alarms) DeviceHost.Alarms.Clear();
        lock (DeviceHost.Notifications) DeviceHost.Notifications.Clear();
        // Widgets stay registered in the host across devices, so each one is removed by its id.
        foreach (var w in DeviceHost.Widgets) DeviceHost.RemoveWidget(w.Id);
        var device = new TestDevice().Start(launch: false);
        device.Run(() => { foreach (var (date, text) in entries) DatabaseHelper.SaveEntry(new DiaryEntry(date) { Text = $"<p>{text}</p>" }); });
        return device;
    }

    static void RunUntil(Func<bool> done, long maxDelay = 1500, int millis = 20000)
    {
        // TickCount64 is unaffected by changes to the wall clock.
        var until = Environment.TickCount64 + millis;
        while (!done() && Environment.TickCount64 < until) DeviceHost.RunUntilIdle(50, maxDelay, 200);
        Assert.True(done(), "timed out");
    }

    /// <summary>Runs the job the app scheduled, as the scheduler does, until it reports it finished.</summary>
    static void RunJob()
    {
        // Counting the earlier finish lines keeps a previous run from satisfying the wait.
        int finished = DeviceHost.Log.Count(l => l == "Job 123 finished");
        DeviceHost.FireJob(123);
        RunUntil(() => DeviceHost.Log.Count(l => l == "Job 123 finished") > finished, 0);
    }

    /// <summary>
    /// Returns null when no notification has that id, and the tests use this to mean "not posted".
    /// </summary>
    static DeviceHost.PostedNotification Notification(int id) { lock (DeviceHost.Notifications) return DeviceHost.Notifications.FirstOrDefault(n => n.Id == id); }

    /// <summary>Pro bought through the app's own purchase check; no lock.</summary>
    static void BuyPro()
    {
        TestDevice.BuyPro();
        // With LoginMethod None no lock hides the widgets. The lock test later sets a PIN
        // explicitly.
        DeviceHost.Run(() => Settings.LoginMethod = LoginMethod.None);
        Assert.True(App.IsProVersion);
    }

    static RemoteViews Views(int widget) => DeviceHost.Widgets.Single(w => w.Id == widget).Views;
    /// <summary>
    /// Returns null when the view has no text set.
    /// </summary>
    static string Text(RemoteViews views, int id) => views.views.TryGetValue(id, out var v) ? v.Text : null;

    [Fact]
    public void TheReminderComesThroughTheAlarmAtTheSetTimeAndOpensTodaysEntry()
    {
        using var device = Closed();
        // Starting the process scheduled job 123, which runs PeriodicTask.
        Assert.Equal(typeof(PeriodicTask), DeviceHost.ScheduledJobs[123].Service.Type);
        // Setting the time 3 seconds ahead lets the job run before it and the alarm fire within
        // RunUntil's wait.
        var at = DateTime.Now.AddSeconds(3);
        device.Run(() => Settings.DailyRemindingTime = new TimeSpan(at.Hour, at.Minute, at.Second));
        RunJob();

        // Before the time, the job sets the alarm and shows nothing.
        var alarm = Assert.Single(DeviceHost.Alarms);
        // The trigger is today's midnight plus the reminding time, in local time, expressed as
        // Unix milliseconds.
        Assert.Equal(new DateTimeOffset(Today + Settings.DailyRemindingTime).ToUnixTimeMilliseconds(), alarm.TriggerAtMillis);
        // The alarm carries the id of the notification it will post.
        Assert.Equal(TodayId(1), alarm.Operation.intent.GetIntExtra(NotificationPublisher.NOTIFICATION_ID, 0));
        Assert.Null(Notification(TodayId(1)));

        // The device fires it when the time comes.
        RunUntil(() => Notification(TodayId(1)) != null);
        var reminder = Notification(TodayId(1));
        // The title is one of the five texts Prompt1 to Prompt5.
        Assert.Contains(reminder.Notification.Title, Enumerable.Range(1, 5).Select(i => Localized.L("Prompt" + i)));
        Assert.Equal(Today.ToLongDateStringFixed(), reminder.Notification.Text);
        // Firing the alarm uses it up.
        Assert.Empty(DeviceHost.Alarms);

        device.Run(() => DeviceHost.TapNotification(reminder));
        var details = Assert.IsType<DetailsActivity>(device.Top);
        // The editor opens at today's date plus the reminding time, not at midnight.
        Assert.Equal((Today + Settings.DailyRemindingTime).Ticks, details.Intent.GetLongExtra("date", 0));
        // The main screen sits at the bottom of the activity stack, beneath the editor.
        Assert.IsType<MainActivity>(DeviceHost.Activities[0]);
    }

    [Fact]
    public void RemindersFollowTheFrequencyAndTheEntriesOfTodayAndYesterday()
    {
        using var device = Closed();
        // A reminding time of zero puts every run after the time, so only the frequency decides.
        device.Run(() => { Settings.DailyRemindingTime = TimeSpan.Zero; Settings.ToastFrequency = ToastFrequency.Off; });
        RunJob();
        Assert.Null(Notification(TodayId(1)));

        // Until entered: yesterday's missing entry is asked for as well.
        device.Run(() => Settings.ToastFrequency = ToastFrequency.UntilEntered);
        RunJob();
        Assert.NotNull(Notification(TodayId(1)));
        // Yesterday's reminder uses kind 0, and tapping it opens yesterday's date at midnight.
        var yesterdayId = int.Parse(Today.AddDays(-1).ToNotificationId()) * 10;
        Assert.Equal(Today.AddDays(-1).Ticks, Notification(yesterdayId).Notification.ContentIntent.intent.GetLongExtra("date", 0));

        // Written entries take their reminders away.
        device.Run(() =>
        {
            // An entry at 9:00 yesterday still counts as yesterday's entry.
            DatabaseHelper.SaveEntry(new DiaryEntry(Today.AddDays(-1).AddHours(9)) { Text = "<p>Yesterday</p>" });
            DatabaseHelper.SaveEntry(new DiaryEntry(Today) { Text = "<p>Today</p>" });
        });
        RunJob();
        Assert.Null(Notification(TodayId(1)));
        Assert.Null(Notification(yesterdayId));
    }

    [Fact]
    public void WithSyncOnTheJobChecksItOnlyWhileTheAppIsClosed()
    {
        using var device = Closed();
        BuyPro();
        device.Run(() => Settings.SyncMode = SyncMode.WebDAV);
        // While the app is open, the job leaves the sync notice out.
        device.Run(DeviceHost.Launch);
        RunJob();
        Assert.Null(Notification(PeriodicTask.NotificationReminderId));

        // Finishing every activity leaves the process without a screen, as when the app is closed.
        device.Run(() => { while (DeviceHost.TopActivity != null) DeviceHost.TopActivity.Finish(); });
        RunJob();
        // Not signed in to the WebDAV server: the sync needs the user.
        var notice = Notification(PeriodicTask.NotificationReminderId);
        Assert.Equal("Your latest changes are not synced yet. Open the app to upload them.", notice.Notification.Text);
        device.Run(() => DeviceHost.TapNotification(notice));
        Assert.IsType<MainActivity>(device.Top);
    }

    [Fact]
    public void OnThisDayNotificationNamesTheEntryOfAnEarlierYearAndOpensTheList()
    {
        // Four years back, so that a 29 February also has its day.
        var earlier = Today.AddYears(-4).AddHours(10);
        // Only the first entry matches today's day in an earlier year. The second falls a day
        // later, and the third is this year's.
        using var device = Closed((earlier, "A walk by the river"), (Today.AddYears(-4).AddDays(1), "Another day"), (Today.AddHours(8), "This year"));
        RunJob();
        // Before noon an alarm waits for 12:00; after noon it fires at once.
        foreach (var alarm in DeviceHost.Alarms.ToList()) device.Run(() => DeviceHost.FireAlarm(alarm));
        RunUntil(() => Notification(TodayId(2)) != null);

        var n = Notification(TodayId(2)).Notification;
        Assert.Equal("On this day: " + Today.ToString("M", Tools.CurrentCulture), n.Title);
        Assert.StartsWith("A walk by the river", n.Text);

        device.Run(() => DeviceHost.TapNotification(Notification(TodayId(2))));
        var list = Assert.IsType<EntryListActivity>(device.Top);
        Assert.Contains("A walk by the river", DeviceHost.DescribeScreen());
        Assert.DoesNotContain("Another day", DeviceHost.DescribeScreen());
        Assert.DoesNotContain("This year", DeviceHost.DescribeScreen());

        // With more than one entry the notification counts them; with the setting off there is none.
        device.Run(() => DatabaseHelper.SaveEntry(new DiaryEntry(Today.AddYears(-8).AddHours(7)) { Text = "<p>Long ago</p>" }));
        // Delivering the publisher intent directly rebuilds the on-this-day notification under the
        // same id, which replaces the earlier one.
        device.Run(() => DeviceHost.Deliver(new Intent(Application.Context, typeof(NotificationPublisher)).PutExtra(NotificationPublisher.NOTIFICATION_ID, TodayId(2))));
        // The count is 2, the four-year-old and the eight-year-old entries.
        Assert.Equal("There are 2 entries from this day in previous years.", Notification(TodayId(2)).Notification.Text);
        device.Run(() => Settings.OnThisDay = false);
        device.Run(() => DeviceHost.Deliver(new Intent(Application.Context, typeof(NotificationPublisher)).PutExtra(NotificationPublisher.NOTIFICATION_ID, TodayId(2))));
        Assert.Null(Notification(TodayId(2)));
    }

    [Fact]
    public void WithoutProTheWidgetsShowTheProPromptWhichOpensTheProPage()
    {
        using var device = Closed((Today.AddYears(-1), "Hidden"));
        int id = 0;
        device.Run(() => id = DeviceHost.AddWidget(typeof(FlashbackWidget)));
        // Without Pro the widget gets the base layout with the Pro prompt instead of any entry.
        Assert.Equal(Resource.Layout.WidgetBase, Views(id).LayoutId);
        Assert.Equal("Widgets are a Pro feature", Text(Views(id), Android.Resource.Id.Text1));
        Assert.DoesNotContain("Hidden", DeviceHost.DescribeWidgets());

        device.Run(() => DeviceHost.TapWidget(id, "android:background"));
        var main = Assert.IsType<MainActivity>(device.Top);
        // The tap opens the main screen with the Pro dialog on it.
        Assert.IsType<ProVersionDialog>(main.SupportFragmentManager.FindFragmentByTag("proversion"));
    }

    [Fact]
    public void WithProTheFlashbackWidgetShowsAnEntryAndItsTapOpensIt()
    {
        var date = new DateTime(2021, 6, 5, 18, 30, 0);
        using var device = Closed((date, "Picnic in the park"));
        BuyPro();
        int id = 0;
        device.Run(() => id = DeviceHost.AddWidget(typeof(FlashbackWidget)));
        // The only stored entry fills the widget's one row.
        var row = Assert.Single(Views(id).Rows(Android.Resource.Id.Background));
        Assert.StartsWith("Picnic in the park", Text(row, Resource.Id.TextView));

        device.Run(() => DeviceHost.TapWidget(id, "android:background", 0));
        var details = Assert.IsType<DetailsActivity>(device.Top);
        Assert.Equal(date.Ticks, details.Intent.GetLongExtra("date", 0));
        Assert.Contains("Picnic in the park", DeviceHost.DescribeScreen());

        // The launch-today widget opens today's entry.
        device.Run(() => id = DeviceHost.AddWidget(typeof(LaunchTodayWidget)));
        device.Run(() => DeviceHost.TapWidget(id, "launchtodaywidget"));
        // Only the date is compared, because the intent carries a time of day too.
        Assert.Equal(Today, new DateTime(Assert.IsType<DetailsActivity>(device.Top).Intent.GetLongExtra("date", 0)).Date);
    }

    [Fact]
    public void OnThisDayWidgetStacksEarlierYearsNewestFirstAndTheLockHidesThem()
    {
        using var device = Closed((Today.AddYears(-8).AddHours(9), "Eight years ago"), (Today.AddYears(-4).AddHours(9), "Four years ago"), (Today.AddDays(-1), "Yesterday"));
        BuyPro();
        int id = 0;
        device.Run(() => id = DeviceHost.AddWidget(typeof(OnThisDayWidget)));
        // Yesterday is not on this day, and earlier years come newest first. TrimEnd removes the
        // zero-width spaces the row text ends with.
        Assert.Equal(["Four years ago", "Eight years ago"], Views(id).Rows(Android.Resource.Id.Background).Select(r => Text(r, Resource.Id.TextView).TrimEnd('\u200B')));

        // The job refreshes the widgets: with a lock set they only count the entries.
        device.Run(() => { SecureStorage.Set("UnlockPassword", "2468"); Settings.LoginMethod = LoginMethod.Pin; });
        RunJob();
        Assert.Equal(Resource.Layout.WidgetBase, Views(id).LayoutId);
        // Only the two entries from earlier years are counted.
        Assert.Equal("2 entries. Open the app to see them.", Text(Views(id), Android.Resource.Id.Text2));
        Assert.DoesNotContain("years ago", DeviceHost.DescribeWidgets());
        // Its tap asks for the PIN first, then shows the list.
        device.Run(() => DeviceHost.TapWidget(id, "android:background"));
        Assert.IsType<LoginActivity>(device.Top);
        device.Run(() => DeviceHost.Type("password_box", "2468", true));
        device.Run(() => DeviceHost.Tap("unlock_button"));
        Assert.IsType<EntryListActivity>(device.Top);
    }
}
