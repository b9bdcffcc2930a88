/*
 * Checks the day feeds in the entry editor. Service tests put records into the shared
 * Services.Store, sign in through the feed settings, open the day in DetailsActivity, and compare
 * the rows of its event list or its media with what should be picked out of the records. Each test
 * gets its own service app and device from the constructor, and Dispose takes them down again,
 * disconnecting every feed client first. Feeds load in the background, so Until polls for a
 * limited time and the assertions after it decide the outcome. Pro is bought only where a feed
 * needs it.
 */
using System.Globalization;
using Android.App;
using Android.BillingClient.Api;
using Android.Content;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MeltaRo;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace Diarium.Tests;

/// <summary>
/// The day's events and media from outside services (stubs/Services, started here on a free
/// port and reached through DIARIUM_REDIRECT), from the device, and computed for the entry's place.
/// </summary>
public sealed class FeedsTests : IDisposable
{
    /// <summary>
    /// Relative to today, so the records always fall on past days; OtherDay is the day just before
    /// Day and checks that records of a neighbouring day stay out.
    /// </summary>
    static readonly DateTime Day = DateTime.Today.AddDays(-10), OtherDay = DateTime.Today.AddDays(-11);
    const double BerlinLat = 52.52, BerlinLon = 13.405;

    /// <summary>
    /// Shared with the service app, so records added by a test are what the services answer with.
    /// </summary>
    readonly Services.Store store = new();
    readonly WebApplication services;
    readonly TestDevice device;

    public FeedsTests()
    {
        (services, string address) = Services.ServicesApp.Start(store);
        // Makes the app's HTTP handler send its service requests to the local service app.
        Environment.SetEnvironmentVariable(Xamarin.Android.Net.AndroidMessageHandler.RedirectVariable, address);
        device = new TestDevice().StartPastOnboarding();
    }

    public void Dispose()
    {
        // The clients are the process's; a new test is a new process.
        device.Run(() => FeedClient.AllClients.ForEach(x => x.Disconnect()));
        device.Dispose();
        BillingClient.StandInForgetPurchases();
        // Cleared so that nothing after this test still reaches the stopped service app.
        Environment.SetEnvironmentVariable(Xamarin.Android.Net.AndroidMessageHandler.RedirectVariable, null);
        Task.Run(() => services.StopAsync(new CancellationToken(true))).Wait();
    }

    // ---------- acting as the user

    /// <summary>The test's own purchase, then the store's answer through the app's purchase check.</summary>
    void BuyPro()
    {
        TestDevice.BuyPro();
        // Confirms that the app itself now reports Pro, not just that the test recorded a
        // purchase.
        Assert.True(App.IsProVersion);
    }

    void OpenFeedSettings()
    {
        device.Run(() => device.Top.StartActivity(new Intent(device.Top, typeof(SettingsActivity))));
        // Tab 3 of the settings is the feed list.
        device.Run(() => DeviceHost.PickRow("tabs", 3));
    }

    /// <summary>
    /// Searches only the holders the list has built; First throws if no row shows that title.
    /// </summary>
    RecyclerView.ViewHolder Row(string title) => ((RecyclerView)DeviceHost.FindView("android:list")).Holders
        .First(h => h.ItemView.Walk().OfType<TextView>().Any(t => t.Text == title));

    void Tap(string title) => device.Run(() => Row(title).ItemView.PerformClick());

    /// <summary>
    /// Each row has exactly one switch; Single throws otherwise.
    /// </summary>
    bool On(string title) => Row(title).ItemView.Walk().OfType<CompoundButton>().Single().Checked;

    /// <summary>A service's switch is disabled while it connects.</summary>
    bool Done(string title) => Row(title).ItemView.Walk().OfType<CompoundButton>().Single().Enabled;

    void Answer(string text)
    {
        // Types into the first text field of the newest dialog, then confirms it.
        device.Run(() => DeviceHost.Dialogs[^1].contentView.Walk().OfType<EditText>().First().Type(text));
        device.Run(() => DeviceHost.DialogButton("positive"));
    }

    /// <summary>The sign-in page the browser shows returns to this address.</summary>
    void Return(string address) =>
        device.Run(() => Application.Context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(address)).AddFlags(ActivityFlags.NewTask)));

    /// <summary>Taps a service's switch and signs in on its page, which returns to the app's address.</summary>
    void SignIn(string title, string callback)
    {
        Tap(title);
        // The tap opens the service's sign-in page as a VIEW intent to another app, and the log
        // records it.
        Assert.Contains(DeviceHost.Log, l => l.StartsWith("→ other app: Intent { act=android.intent.action.VIEW dat=https://"));
        Return(callback + "?code=any");
        // Waits until the switch is enabled again, which means the connection attempt has
        // finished.
        Until(() => Done(title));
        Assert.True(On(title));
    }

    /// <summary>Lets the device run (and the services answer) until done, at most a few seconds.</summary>
    static void Until(Func<bool> done, int millis = 8000)
    {
        // Stops when done is true or the deadline passes. It never asserts, so callers must check
        // the outcome themselves.
        for (var end = Environment.TickCount64 + millis; !done() && Environment.TickCount64 < end; Thread.Sleep(50))
            DeviceHost.RunUntilIdle(100);
    }

    DiaryEntry Open(DateTime date, Func<DiaryEntry, bool> done = null)
    {
        device.Run(() => device.Top.StartActivity(DetailsActivity.GetIntent(date)));
        var entry = ((DetailsActivity)device.Top).Entry;
        // Without a condition, done is treated as false, so this always waits the full 1.5 s, long
        // enough for a feed that should stay empty to show anything wrong.
        Until(() => done?.Invoke(entry) ?? false, done == null ? 1500 : 8000);
        return entry;
    }

    /// <summary>The rows of the editor's event list as shown.</summary>
    static List<string> Events() => DeviceHost.FindView("event_list") is RecyclerView list
        ? list.Holders.Select(h => string.Join(" ", h.ItemView.Walk().OfType<TextView>().Select(t => t.Text))).ToList()
        : [];

    /// <summary>
    /// Writes the local time with its offset. Hours may fall outside 0 to 24: -1 is 23:00 of the
    /// day before, and 30 is 06:00 of the day after.
    /// </summary>
    static string At(DateTime day, double hours) => new DateTimeOffset(day.AddHours(hours)).ToString("o", CultureInfo.InvariantCulture);

    DiaryEntry Saved(DateTime id, double lat, double lon)
    {
        // A saved entry with a place, which weather, sun and moon need.
        var entry = new DiaryEntry(id) { Text = "<p>Out</p>", Latitude = lat, Longitude = lon };
        device.Run(() => DatabaseHelper.SaveEntry(entry));
        return entry;
    }

    // ---------- the feed framework

    [Fact]
    public void WithoutProConnectingShowsTheProPromptAndTheSwitchStaysOff()
    {
        OpenFeedSettings();
        Tap("Last.fm");
        Assert.NotNull(DeviceHost.FindView("buy_app_btn"));
        Assert.False(On("Last.fm"));
        // The client stays logged out, not just the switch off.
        Assert.False(LastfmClient.Current.IsLoggedIn);
    }

    [Fact]
    public void ASignInIsKeptInTheKeyStoreAcrossARestartUntilDisconnected()
    {
        // A record on Day, so the editor has something to show after the restart.
        store.Add("strava", "activities", new { id = 7, name = "Ride", distance = 0, moving_time = 0, start = At(Day, 9) });
        BuyPro();
        OpenFeedSettings();
        SignIn("Strava", "zenvafen.diarium://strava_callback");
        // The token is kept in SecureStorage under the service's name, which is why it survives
        // the restart.
        Assert.Contains("access_token", SecureStorage.Get("Strava"));

        device.Restart();
        Assert.True(StravaClient.Current.IsLoggedIn);
        Open(Day, _ => Events().Contains("Ride"));
        Assert.Contains("Ride", Events());

        OpenFeedSettings();
        Assert.True(On("Strava"));
        // Tapping a switch that is on disconnects the service and deletes the stored token.
        Tap("Strava");
        Assert.Null(SecureStorage.Get("Strava"));
        device.Restart();
        OpenFeedSettings();
        Assert.False(On("Strava"));
    }

    // ---------- the services

    [Fact]
    public void LastfmShowsTheDaysScrobblesAndRefusesAnUnknownUser()
    {
        for (int i = 0; i < 3; i++)
            store.Add("lastfm", "scrobbles", new { user = "anna", artist = "Air", track = "Playground Love", time = At(Day, 10 + i) });
        // Dated the day before OtherDay, so OtherDay's list stays empty.
        store.Add("lastfm", "scrobbles", new { user = "anna", artist = "Moby", track = "Porcelain", time = At(OtherDay.AddDays(-1), 10) });
        BuyPro();
        OpenFeedSettings();
        Tap("Last.fm");
        Answer("bob");
        // An unknown user is refused: the log records the error and the switch goes back off.
        Until(() => Done("Last.fm") && !On("Last.fm"));
        Assert.False(On("Last.fm"));
        Assert.Contains(DeviceHost.Log, l => l.Contains("User not found"));

        Tap("Last.fm");
        Answer("anna");
        Until(() => Done("Last.fm"));
        Assert.True(On("Last.fm"));
        Open(Day, _ => Events().Count == 3);
        // Three plays of the same track give a count, a top artist and a top track, all with 3.
        Assert.Equal(["3 scrobbles", "Top artist: Air (3 scrobbles)", "Top track: Air - Playground Love (3 scrobbles)"], Events());
        Open(OtherDay);
        Assert.Empty(Events());
    }

    [Fact]
    public void FacebookShowsTheDaysPostsFromOlderPages()
    {
        // Thirty newer posts two days later, half an hour apart, fill the first pages, so the
        // day's post is only reached by paging back.
        for (int i = 0; i < 30; i++)
            store.Add("facebook", "posts", new { id = "1_" + i, message = "Recent " + i, time = At(Day.AddDays(2), i / 2.0) });
        store.Add("facebook", "posts", new { id = "1_99", message = "At the lake\nwith friends", time = At(Day, 15) });
        BuyPro();
        OpenFeedSettings();
        SignIn("Facebook", "fbFACEBOOK_APP_ID://authorize");
        var entry = Open(Day, _ => Events().Count > 0);
        // The line break in the message is shown as a space.
        Assert.Equal(["At the lake with friends"], Events());
        // The link is built from the id's two parts, split at the underscore.
        Assert.Equal("https://facebook.com/1/posts/99", entry.AllEvents.Single().Link);
    }

    [Fact]
    public void GoogleFitShowsTheSleepEndingThatDayAndTheDaysSteps()
    {
        // Sleep from 23:00 before Day to 06:30 ends on Day and is shown; sleep from 23:00 on Day
        // to 06:00 the next day ends on the next day and is not.
        store.Add("googlefit", "sleep", new { start = At(Day, -1), end = At(Day, 6.5) });
        store.Add("googlefit", "sleep", new { start = At(Day, 23), end = At(Day, 30) });
        // The day's steps are summed: 4000 + 3500 = 7,500. The 999 on OtherDay are kept apart.
        store.Add("googlefit", "steps", new { time = At(Day, 9), count = 4000 });
        store.Add("googlefit", "steps", new { time = At(Day, 18), count = 3500 });
        store.Add("googlefit", "steps", new { time = At(OtherDay, 18), count = 999 });
        BuyPro();
        OpenFeedSettings();
        Tap("Google Fit");
        string page = DeviceHost.Log.Last(l => l.Contains("accounts.google.com"));
        // The sign-in page's state value is copied from the logged URL, up to the next space or
        // "&", and handed back with the code.
        string state = page[(page.IndexOf("state=") + 6)..].Split(' ', '&')[0];
        Return("com.googleusercontent.apps.YOUR-GOOGLE-CLIENT-ID:/oauth2redirect?code=any&state=" + state);
        Until(() => GoogleFitClient.Current.IsLoggedIn);

        Open(Day, _ => Events().Count == 2);
        // Sorted, because these two rows can arrive in either order.
        Assert.Equal(["7,500 steps", $"Sleep: {Day.AddHours(-1).ToShortTimeStringFixed()} - {Day.AddHours(6.5).ToShortTimeStringFixed()}"], Events().Order());
        // A day without sleep still shows its steps; the service's answer then has no session list.
        Open(OtherDay, _ => Events().Count == 1);
        Assert.Equal(["999 steps"], Events());
    }

    [Fact]
    public void UntappdShowsTheDaysCheckInsAsPicturesFromOlderPages()
    {
        // Sixty later check-ins on the next day, six minutes apart, so the day's two are only
        // found on older pages.
        for (int i = 0; i < 60; i++)
            store.Add("untappd", "checkins", new { id = 1000 + i, user = "anna", beer = "Later " + i, label = "https://labels.example/l.png", time = At(Day.AddDays(1), i / 10.0) });
        store.Add("untappd", "checkins", new { id = 501, user = "anna", beer = "Pils", brewery = "Hops & Co", label = "https://labels.example/pils.png", photo = "https://photos.example/1.jpg", rating = 4.25, time = At(Day, 19) });
        store.Add("untappd", "checkins", new { id = 502, user = "anna", beer = "Stout", label = "https://labels.example/stout.png", time = At(Day, 21) });
        BuyPro();
        OpenFeedSettings();
        SignIn("Untappd", "zenvafen.diarium://untappd_callback");

        var entry = Open(Day, e => e.AllMedia.Count == 2);
        // A check-in with a photo uses the photo over the label and adds the brewery and the
        // rating; one without a photo uses its label and has no brewery part.
        Assert.Equal([("Pils (Hops & Co) ★ 4.25", "https://photos.example/1.jpg"), ("Stout", "https://labels.example/stout.png")],
            entry.AllMedia.Select(x => (x.Name, x.ImageUri)));
        Assert.Equal(2, ((RecyclerView)DeviceHost.FindView("media_list")).Holders.Count);
    }

    [Fact]
    public void StravaShowsTheDaysActivityWithItsRouteAndPhoto()
    {
        // Worked example: 5200 m is 5.2 km, and 1680 s moving time is 28 minutes, shown as "0:28
        // h". The OtherDay ride is left out.
        store.Add("strava", "activities", new { id = 42, name = "Morning Run", distance = 5200, moving_time = 1680, start = At(Day, 7), polyline = "_p~iF~ps|U_ulLnnqC", photo = "https://photos.example/run.jpg" });
        store.Add("strava", "activities", new { id = 43, name = "Evening Ride", distance = 20000, moving_time = 3600, start = At(OtherDay, 18) });
        BuyPro();
        OpenFeedSettings();
        SignIn("Strava", "zenvafen.diarium://strava_callback");

        var entry = Open(Day, e => e.AllMedia.Count == 2);
        Assert.Equal(["Morning Run: 5.2 km, 0:28 h"], Events());
        // The map media keeps the encoded route as its ImageUri, and the photo comes second.
        Assert.Equal([(MediaType.Strava_Map, "_p~iF~ps|U_ulLnnqC"), (MediaType.Strava_Pic, "https://photos.example/run.jpg")],
            entry.AllMedia.Select(x => ((MediaType)x.Type, x.ImageUri)));
        // The route decodes to two points.
        Assert.Equal(2, StravaClient.Decode(entry.AllMedia[0].ImageUri).Count);
    }

    [Fact]
    public void FitbitShowsTheDaysStepsDistanceAndSleep()
    {
        // Steps and distance come from a record keyed by the date string, and sleep from its own
        // record.
        store.Add("fitbit", "days", new { date = Day.ToString("yyyy-MM-dd"), steps = 9120, distance = 6.44 });
        store.Add("fitbit", "sleep", new { start = At(Day, -0.5), end = At(Day, 6.75) });
        BuyPro();
        OpenFeedSettings();
        SignIn("Fitbit", "zenvafen.diarium://fitbit_callback");

        Open(Day, _ => Events().Count == 2);
        Assert.Equal(["9,120 steps, 6.44 km", $"Sleep: {Day.AddHours(-0.5).ToShortTimeStringFixed()} - {Day.AddHours(6.75).ToShortTimeStringFixed()}"], Events());
    }

    [Fact]
    public void GitHubShowsTheIssuesAndPullRequestsTheUserOpenedThatDay()
    {
        store.Add("github", "users", new { login = "octo" });
        store.Add("github", "issues", new { author = "octo", repo = "octo/lamp", number = 12, title = "Light flickers", time = At(Day, 12) });
        store.Add("github", "issues", new { author = "octo", repo = "acme/site", number = 3, title = "Fix typo", pull_request = true, time = At(Day, 13) });
        store.Add("github", "issues", new { author = "mona", repo = "octo/lamp", number = 13, title = "Not mine", time = At(Day, 12) });
        store.Add("github", "issues", new { author = "octo", repo = "octo/lamp", number = 11, title = "Older", time = At(OtherDay, 12) });
        BuyPro();
        OpenFeedSettings();
        Tap("GitHub");
        // The padded, upper-case name still matches the user "octo".
        Answer(" OCTO ");
        Until(() => Done("GitHub"));
        Assert.True(On("GitHub"));

        var entry = Open(Day, _ => Events().Count == 2);
        // Another author's issue and an issue from OtherDay are left out; the issue and the pull
        // request keep the order of their times.
        Assert.Equal(["octo/lamp#12: Light flickers", "acme/site#3: Fix typo"], Events());
        // A pull request links under /pull/.
        Assert.Equal("https://github.com/acme/site/pull/3", entry.AllEvents[1].Link);
    }

    [Fact]
    public void TraktShowsWhatWasWatchedThatDayOnce()
    {
        var inception = new { title = "Inception", year = 2010, ids = new { trakt = 1, slug = "inception-2010" } };
        store.Add("trakt", "history", new { time = At(Day, 20), movie = inception });
        // The same movie watched twice on Day is listed once.
        store.Add("trakt", "history", new { time = At(Day, 22), movie = inception });
        store.Add("trakt", "history", new { time = At(Day, 21), show = new { title = "Breaking Bad", ids = new { slug = "breaking-bad" } }, episode = new { season = 1, number = 2, title = "Cat's in the Bag..." } });
        store.Add("trakt", "history", new { time = At(OtherDay, 21), movie = new { title = "Up", year = 2009 } });
        BuyPro();
        OpenFeedSettings();
        SignIn("Trakt", "zenvafen.diarium://trakt_callback");

        Open(Day, _ => Events().Count == 2);
        // Episodes show season and number padded to two digits, followed by the episode title.
        Assert.Equal(["Inception (2010)", "Breaking Bad: S01E02 Cat's in the Bag..."], Events());
    }

    [Fact]
    public void MicrosoftToDoShowsTheTasksCompletedThatDayInEveryList()
    {
        store.Add("todo", "folders", new { id = "f1", name = "Tasks" });
        store.Add("todo", "folders", new { id = "f2", name = "Shopping" });
        // Completion times are written without an offset, as local time.
        string Local(DateTime t) => t.ToString("yyyy-MM-dd'T'HH:mm:ss");
        store.Add("todo", "tasks", new { folder = "f1", id = "t1", subject = "File taxes", status = "completed", completed = Local(Day.AddHours(11)) });
        store.Add("todo", "tasks", new { folder = "f2", id = "t2", subject = "Buy milk", status = "completed", completed = Local(Day.AddHours(17)) });
        store.Add("todo", "tasks", new { folder = "f1", id = "t3", subject = "Call mum", status = "notStarted" });
        store.Add("todo", "tasks", new { folder = "f1", id = "t4", subject = "Yesterday's", status = "completed", completed = Local(OtherDay.AddHours(11)) });
        BuyPro();
        OpenFeedSettings();
        SignIn("Microsoft To Do", "zenvafen.diarium://todo_callback");

        Open(Day, _ => Events().Count == 2);
        // Completed tasks from both lists are shown; the unstarted task and the one completed on
        // OtherDay are not.
        Assert.Equal(["File taxes", "Buy milk"], Events());
    }

    [Fact]
    public void DaysOfTheYearShowsTheDaysObservancesWithoutPro()
    {
        // No Pro is bought in this test. The name contains an HTML entity that should be shown
        // decoded.
        store.Add("daysoftheyear", "days", new { date = Day.ToString("yyyy-MM-dd"), name = "Mac &amp; Cheese Day", url = "https://www.daysoftheyear.com/days/mac-cheese/", type = "day" });
        store.Add("daysoftheyear", "days", new { date = Day.ToString("MM-dd"), name = "Picnic Week", type = "week" });
        store.Add("daysoftheyear", "days", new { date = OtherDay.ToString("MM-dd"), name = "Yesterday Day", type = "day" });
        OpenFeedSettings();
        Tap("Days of the Year");
        // Tapping the row turns the setting on directly, without a sign-in.
        Assert.True(Settings.ShowDaysOfTheYear);

        var entry = Open(Day, _ => Events().Count > 0);
        // The week record with a month-and-day date and the OtherDay record are not listed.
        Assert.Equal(["Mac & Cheese Day"], Events());
        Assert.Equal("https://www.daysoftheyear.com/days/mac-cheese/", entry.AllEvents.Single().Link);
    }

    // ---------- links and the Working Hours app

    [Fact]
    public void GoogleTimelineLinksToTheDay()
    {
        OpenFeedSettings();
        Tap("Google Timeline");
        Open(Day, _ => Events().Count > 0);
        Assert.Equal(["Google Timeline"], Events());
        device.Run(() => DeviceHost.PickRow("event_list", 0));
        // The doubled brace is a literal "}" that closes the logged intent description.
        Assert.EndsWith($"dat=https://maps.google.com/maps/timeline?pb=!1m2!1m1!1s{Day:yyyy-MM-dd} }}", DeviceHost.Log[^1]);
    }

    [Fact]
    public void WorkingHoursNeedsTheAppAndAddsTheHoursItSends()
    {
        OpenFeedSettings();
        Tap("Working hours");
        // Without the other app installed, the switch stays off and a dialog offers the store
        // page.
        Assert.False(On("Working hours"));
        device.Run(() => DeviceHost.DialogButton("positive"));
        Assert.Contains(DeviceHost.Log, l => l.Contains("play.google.com/store/apps/details?id=zenvafen.workinghours"));

        // With the app installed the switch stays on; the app answers the entry's request.
        device.Run(() => Settings.ShowWorkingHours = true);
        Open(Day);
        // Broadcasts carry the date as yyyyMMdd; the one for OtherDay is ignored by the open Day
        // entry.
        device.Run(() => DeviceHost.Deliver(new Intent("zenvafen.Diarium.RECEIVE_WORKINGHOURS").PutExtra("Date", Day.ToString("yyyyMMdd")).PutExtra("Hours", "7:45 h worked")));
        device.Run(() => DeviceHost.Deliver(new Intent("zenvafen.Diarium.RECEIVE_WORKINGHOURS").PutExtra("Date", OtherDay.ToString("yyyyMMdd")).PutExtra("Hours", "3:00 h worked")));
        Assert.Equal(["7:45 h worked"], Events());
    }

    // ---------- weather, sun and moon

    [Fact]
    public void WeatherShowsTheDaysTemperaturesInTheChosenUnitsWithPro()
    {
        DateTime old = new(2020, 6, 21);
        // Records for Berlin on Day and on a past date, and one for Munich on Day, which a later
        // test moves an entry to.
        store.Add("weather", "days", new { lat = 52.52, lon = 13.4, date = Day.ToString("yyyy-MM-dd"), max = 24.3, min = 13.1, condition = "Clear" });
        store.Add("weather", "days", new { lat = 52.52, lon = 13.4, date = "2020-06-21", max = 20.0, min = 10.0, condition = "Rain" });
        store.Add("weather", "days", new { lat = 48.14, lon = 11.58, date = Day.ToString("yyyy-MM-dd"), max = 30, min = 20, condition = "Clear" });
        var recent = Saved(Day.AddHours(20), BerlinLat, BerlinLon);
        var older = Saved(old.AddHours(20), BerlinLat, BerlinLon);
        device.Run(() => Settings.WeatherUnits = "si");
        Open(recent.DiaryEntryId);
        // Without Pro, an entry that has a place still shows no temperature.
        Assert.DoesNotContain(Events(), x => x.Contains("°"));

        // A new entry gets the weather once it has a place (as the place search sets it).
        BuyPro();
        var entry = Open(Day);
        Assert.Empty(Events());
        device.Run(() => entry.SetLocation(BerlinLat, BerlinLon));
        Until(() => Events().Count > 0);
        // 24.3 and 13.1 are rounded to 24 and 13 °C, and the clear condition shows the sun icon.
        Assert.Equal(["☀️ 24 °C / 13 °C"], Events());
        OpenFeedSettings();
        Tap("Temperature unit");
        // Item 1 of the unit dialog sets "us".
        device.Run(() => DeviceHost.DialogItem(1));
        Assert.Equal("us", Settings.WeatherUnits);
        Open(older.DiaryEntryId, _ => Events().Count > 0);
        // Worked example: 20 °C × 9/5 + 32 = 68 °F, and 10 °C gives 50 °F.
        Assert.Equal(["🌧️ 68 °F / 50 °F"], Events());
        // A day that is over keeps its weather with the entry.
        device.Run(DeviceHost.Back);
        // After leaving the editor, the weather is stored as one of the entry's events.
        Assert.Equal("🌧️ 68 °F / 50 °F", DatabaseHelper.GetEntry(older.DiaryEntryId).Events.Single(x => x.Type == EventType.Weather).Content);
    }

    [Fact]
    public void MovingAPastEntryToAnotherPlaceGivesItThatPlacesWeather()
    {
        store.Add("weather", "days", new { lat = 52.52, lon = 13.4, date = Day.ToString("yyyy-MM-dd"), max = 24.3, min = 13.1, condition = "Clear" });
        store.Add("weather", "days", new { lat = 48.14, lon = 11.58, date = Day.ToString("yyyy-MM-dd"), max = 30, min = 20, condition = "Rain" });
        device.Run(() => Settings.WeatherUnits = "si");
        BuyPro();
        var entry = Open(Saved(Day.AddHours(20), BerlinLat, BerlinLon).DiaryEntryId, _ => Events().Count > 0);
        Assert.Equal(["☀️ 24 °C / 13 °C"], Events());

        // As the place search sets it: Munich.
        device.Run(() => entry.SetLocation(48.137, 11.575));
        // The Munich record takes the place of the Berlin one; Single checks that only one weather
        // event remains.
        Until(() => Events().Contains("🌧️ 30 °C / 20 °C"));
        Assert.Equal(["🌧️ 30 °C / 20 °C"], Events());
        device.Run(DeviceHost.Back);
        Assert.Equal("🌧️ 30 °C / 20 °C", DatabaseHelper.GetEntry(entry.DiaryEntryId).Events.Single(x => x.Type == EventType.Weather).Content);
    }

    [Fact]
    public void SunriseSunsetAndMoonPhaseForBerlin()
    {
        string zone = Environment.GetEnvironmentVariable("TZ");
        // Switching the process time zone needs the cleared cache so that local time is read
        // again; the old value is restored in finally.
        Environment.SetEnvironmentVariable("TZ", "Europe/Berlin");
        TimeZoneInfo.ClearCachedData();
        try
        {
            device.Run(() => Settings.SunriseSunset = Settings.Lunarphase = true);
            Open(Saved(new DateTime(2026, 6, 21, 12, 0, 0), BerlinLat, BerlinLon).DiaryEntryId, _ => Events().Count >= 2);
            var sun = Events().Single(x => x.Contains("Sunrise"));
            // Finds the times in either 24-hour or AM/PM form and parses them in the current
            // culture.
            var times = System.Text.RegularExpressions.Regex.Matches(sun, @"\d+:\d\d( [AP]M)?").Select(m => DateTime.Parse(m.Value, CultureInfo.CurrentCulture).TimeOfDay).ToList();
            // Sunrise near 4:43 and sunset near 21:33 Berlin time, each allowed within two
            // minutes.
            Assert.InRange(Math.Abs((times[0] - new TimeSpan(4, 43, 0)).TotalMinutes), 0, 2);
            Assert.InRange(Math.Abs((times[1] - new TimeSpan(21, 33, 0)).TotalMinutes), 0, 2);

            Open(Saved(new DateTime(2026, 12, 24, 12, 0, 0), BerlinLat, BerlinLon).DiaryEntryId, _ => Events().Count >= 2);
            Assert.Contains(Events(), x => x.StartsWith("🌕 Full moon"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();
        }
    }

    [Fact]
    public void SunHasNoRiseInPolarDayOrNightAndRisesInTheMorningOnBothSidesOfTheDateLine()
    {
        string Sun(DateTime date, double lat, double lon)
        {
            string text = null;
            // Calls the sun calculation directly on the device thread, without opening the editor.
            device.Run(() => text = SunMoon.GetSunPhase(new DiaryEntry(date) { Latitude = lat, Longitude = lon }));
            return text;
        }

        // At 78.22° north, the solstice days in June and December give no sunrise text at all,
        // while the equinox gives one.
        Assert.Null(Sun(new DateTime(2026, 6, 21, 12, 0, 0), 78.22, 15.65));
        Assert.Null(Sun(new DateTime(2026, 12, 21, 12, 0, 0), 78.22, 15.65));
        Assert.NotNull(Sun(new DateTime(2026, 3, 20, 12, 0, 0), 78.22, 15.65));
        // Just east and just west of the date line at 17.7° south, the times must fall in the
        // morning and evening, not be shifted by a day.
        foreach (double lon in new[] { 179.5, -179.5 })
        {
            var times = System.Text.RegularExpressions.Regex.Matches(Sun(new DateTime(2026, 3, 20, 12, 0, 0), -17.7, lon), @"\d+:\d\d( [AP]M)?")
                .Select(m => DateTime.Parse(m.Value, CultureInfo.CurrentCulture).TimeOfDay).ToList();
            // Near the equinox the sun rises about 6:00 and sets about 18:00 of the place's own hour zone.
            Assert.InRange(times[0].TotalHours, 5, 7.5);
            Assert.InRange(times[1].TotalHours, 17, 19.5);
        }
    }

    // ---------- the device's calendar and camera roll

    [Fact]
    public void CalendarEventsOfTheDayShowExceptThoseOfHiddenCalendars()
    {
        long Ms(DateTime t) => new DateTimeOffset(t).ToUnixTimeMilliseconds();
        // All-day events are stored at UTC midnight, while timed events are stored at local times.
        long UtcMs(DateTime d) => new DateTimeOffset(d, TimeSpan.Zero).ToUnixTimeMilliseconds();
        // The device's calendar provider reads its calendars and event instances from these JSON
        // files.
        string dir = Path.Combine(device.DataDirectory, "content", "com.android.calendar");
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "calendars.json"), """[{"_id": 1, "name": "Home", "account_name": "anna", "calendar_color": -16776961}, {"_id": 2, "name": "Work", "account_name": "anna", "calendar_color": -65536}]""");
        File.WriteAllText(Path.Combine(dir, "instances_when.json"), System.Text.Json.JsonSerializer.Serialize(new object[]
        {
            new { event_id = 10, calendar_id = 1, title = "Dentist", begin = Ms(Day.AddHours(9)), end = Ms(Day.AddHours(10)), allDay = 0, displayColor = -16776961 },
            new { event_id = 11, calendar_id = 1, title = "Holiday", begin = UtcMs(Day), end = UtcMs(Day.AddDays(1)), allDay = 1, displayColor = -16776961 },
            new { event_id = 12, calendar_id = 2, title = "Standup", begin = Ms(Day.AddHours(9.5)), end = Ms(Day.AddHours(9.75)), allDay = 0, displayColor = -65536 },
            new { event_id = 13, calendar_id = 1, title = "Yesterday", begin = Ms(OtherDay.AddHours(9)), end = Ms(OtherDay.AddHours(10)), allDay = 0, displayColor = -16776961 },
            new { event_id = 14, calendar_id = 1, title = "Before", begin = UtcMs(OtherDay), end = UtcMs(Day), allDay = 1, displayColor = -16776961 },
        }));
        OpenFeedSettings();
        // Turning this on takes effect at once; "Which calendars?" then unticks row 1, the Work
        // calendar.
        Tap("System calendar");
        Assert.True(Settings.IntegrateSystemCalendar);
        Tap("Which calendars?");
        device.Run(() => DeviceHost.PickRow("list_container", 1));
        device.Run(() => DeviceHost.DialogButton("positive"));

        var entry = Open(Day, _ => Events().Count == 2);
        // Standup is in the hidden Work calendar, Yesterday falls on OtherDay, and Before ends
        // exactly at Day's start, so only two events remain.
        Assert.Equal(["Dentist", "Holiday"], Events().Order());
        // The event's tag is its display color as a hex string.
        Assert.Equal("#0000FF", entry.AllEvents.First(x => x.Content == "Dentist").Tag);
    }

    [Fact]
    public void CameraRollSuggestsThePhotosAndVideosTakenThatDay()
    {
        long Ms(DateTime t) => new DateTimeOffset(t).ToUnixTimeMilliseconds();
        string dir = Path.Combine(device.DataDirectory, "content", "media");
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "external_images_media.json"), $$"""[{"_id": 5, "datetaken": {{Ms(Day.AddHours(14))}}}, {"_id": 6, "datetaken": {{Ms(OtherDay.AddHours(14))}}}]""");
        // One photo and one video on Day, and a photo on OtherDay that must not be suggested.
        File.WriteAllText(Path.Combine(dir, "external_video_media.json"), $$"""[{"_id": 8, "datetaken": {{Ms(Day.AddHours(9))}}}]""");
        OpenFeedSettings();
        Tap("Camera roll");
        Assert.True(Settings.IntegrateCameraRoll);

        var entry = Open(Day, e => e.AllMedia.Count == 2);
        // The video at 9:00 comes before the photo at 14:00, and each becomes a content URI built
        // from its _id.
        Assert.Equal([(MediaType.CameraRoll_Video, "content://media/external/video/media/8"), (MediaType.CameraRoll_Photo, "content://media/external/images/media/5")],
            entry.AllMedia.Select(x => ((MediaType)x.Type, x.FilePath?.ToString())));
    }
}
