/*
 * Syncs journals between devices through a WebDAV server started for each test, covering upload,
 * download, merging, conflicts, login errors and end-to-end encryption. Each device has its own
 * data folder while DeviceHost is shared, so SwitchTo points the host at a device's folder and
 * restarts it. A sync starts from the settings' database tab, and WaitForSync pumps the main loop
 * until a dialog asks something or SyncManager.SyncFeedbackHost is null. Answer presses a dialog
 * button and then waits again. The last test checks the status logic directly against set file
 * times.
 */
using System.Diagnostics;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using Android.App;
using Android.Content;
using Google.Android.Material.TextField;
using MeltaRo;
using Xunit;

namespace Diarium.Tests;

/// <summary>
/// Cloud sync with WebDAV, end-to-end encryption: devices (data folders) that sync with a
/// local apache2 WebDAV server, chosen and logged in through the database settings.
/// </summary>
public class SyncTests
{
    /// <summary>
    /// Both entries predate today, so they never clash with the "third" entry made today at 8:00.
    /// </summary>
    static readonly DateTime Day1 = DateTime.Today.AddDays(-2).AddHours(9), Day2 = DateTime.Today.AddDays(-1).AddHours(9);
    static readonly byte[] Picture = [0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 1, 2, 3];
    /// <summary>
    /// Each run gets a new id, which also names the picture's file on the server.
    /// </summary>
    static readonly Guid PictureId = Guid.NewGuid();

    /// <summary>Debian's apache2 with mod_dav and basic authentication on a free 127.0.0.1 port (stubs/webdav/start-webdav.sh).</summary>
    sealed class WebDavServer : IDisposable
    {
        public string Dir { get; } = Path.Combine(Path.GetTempPath(), "diarium-dav-" + Guid.NewGuid().ToString("N"));
        public string Url { get; }

        public WebDavServer()
        {
            // Port 0 lets the system pick a free port, which is released again so the server
            // script can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // The script takes the folder, the port, a user name and a password.
            using var start = Process.Start("bash", [Path.Combine(SourceFolder(), "../../stubs/webdav/start-webdav.sh"), Dir, port.ToString(), "alice", "secret"]);
            start.WaitForExit();
            Assert.Equal(0, start.ExitCode);
            Url = $"http://127.0.0.1:{port}/dav";
        }

        /// <summary>
        /// CallerFilePath supplies this source file's path at compile time, and the script path is
        /// relative to its folder.
        /// </summary>
        static string SourceFolder([System.Runtime.CompilerServices.CallerFilePath] string file = "") => Path.GetDirectoryName(file);

        public byte[] Read(string path) => File.ReadAllBytes(Path.Combine(Dir, "www/dav/Diarium", path));

        public void Dispose()
        {
            // On TERM apache2 stops its workers too (after a KILL they would go on serving).
            if (File.Exists(Path.Combine(Dir, "httpd.pid")) && int.TryParse(File.ReadAllText(Path.Combine(Dir, "httpd.pid")).Trim(), out int pid))
            {
                Process.Start("kill", ["-TERM", pid.ToString()]).WaitForExit();
                // GetProcessById throws ArgumentException when the process has already exited.
                try { Process.GetProcessById(pid).WaitForExit(10000); } catch (ArgumentException) { }
            }
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }

    /// <summary>A started device past onboarding, with Pro bought through the app's own purchase listener.</summary>
    static TestDevice NewDevice()
    {
        var device = new TestDevice().Start();
        // The positive button dismisses the onboarding dialog.
        device.Run(() => DeviceHost.DialogButton("positive"));
        TestDevice.BuyPro();
        Assert.True(App.IsProVersion);
        // The settings' first tab can't show an unset app lock (a fresh install's) yet.
        Settings.LoginMethod = LoginMethod.None;
        return device;
    }

    internal static void SwitchTo(TestDevice device)
    {
        // The host's data folder must be set before Restart, so that the app comes back up on this
        // device's data.
        DeviceHost.DataDirectory = device.DataDirectory;
        device.Restart();
    }

    internal static void RunUntil(Func<bool> done)
    {
        // Unlike the RunUntil in the reminder tests, this does not assert on time-out: callers
        // check the outcome themselves.
        var until = Environment.TickCount64 + 30000;
        while (!done() && Environment.TickCount64 < until) DeviceHost.RunUntilIdle(50, 1500, 200);
        // A last idle run lets work queued by the final step finish.
        DeviceHost.RunUntilIdle();
    }

    /// <summary>Until the sync ends or asks something.</summary>
    internal static void WaitForSync() => RunUntil(() => DeviceHost.Dialogs.Count > 0 || SyncManager.SyncFeedbackHost == null);

    /// <summary>Settings, database tab, cloud sync: picks WebDAV, which syncs at once.</summary>
    static void SyncWithWebDav(TestDevice device)
    {
        device.Run(() => device.Top.StartActivity(new Intent(device.Top, typeof(SettingsActivity))));
        device.Run(() => DeviceHost.PickRow("tabs", 1));
        device.Run(() => DeviceHost.PickRow("android:list", 0));
        // In the provider dialog, item 4 is WebDAV.
        device.Run(() => DeviceHost.DialogItem(4));
        WaitForSync();
    }

    internal static void Answer(string button)
    {
        DeviceHost.Run(() => DeviceHost.DialogButton(button));
        WaitForSync();
    }

    /// <summary>Types into a field of the dialog on top, found by its hint.</summary>
    static void TypeField(string hint, string text)
    {
        // The top dialog's field is found by the hint of its parent TextInputLayout. First throws
        // if no field has that hint.
        var field = DeviceHost.Dialogs[^1].contentView.Walk().OfType<TextInputEditText>().First(f => ((TextInputLayout)f.Parent).Hint == hint);
        DeviceHost.Run(() => { field.RequestFocus(); field.SelectAll(); field.Type(text); });
    }

    static void LogIn(string url, string password)
    {
        Assert.Equal("title: WebDAV", DeviceHost.Dialogs[^1].Describe().First());
        TypeField("URL", url);
        TypeField("Username", "alice");
        TypeField("Password", password);
        Answer("positive");
    }

    /// <summary>
    /// Returns null when no dialog is open or the top dialog has no message.
    /// </summary>
    internal static string Message() => DeviceHost.Dialogs.LastOrDefault()?.Describe().FirstOrDefault(l => l.StartsWith("message: "));

    static void WriteTwoEntries() => DeviceHost.Run(() =>
    {
        DatabaseHelper.SaveEntry(new DiaryEntry(Day1) { Text = "<p>First</p>" });
        // The fixed PictureId lets the test find the picture on the server and compare it after
        // download.
        DatabaseHelper.SaveEntry(new DiaryEntry(Day2) { Text = "<p>Second</p>", Media = [new DiaryMedia { DiaryMediaId = PictureId, Type = (int)MediaType.Image, Data = Picture, Name = "pic", FileEnding = ".png" }] });
    });

    internal static void Edit(DateTime id, string text) => DeviceHost.Run(() =>
    {
        var entry = DatabaseHelper.GetEntry(id);
        entry.Text = text;
        DatabaseHelper.SaveEntry(entry);
    });

    /// <summary>
    /// A missing entry adds an empty string, giving for example " &lt;p&gt;Second&lt;/p&gt;".
    /// </summary>
    static string Texts() => DatabaseHelper.GetEntry(Day1)?.Text + " " + DatabaseHelper.GetEntry(Day2)?.Text;

    /// <summary>
    /// Single fails unless the entry has exactly one attachment.
    /// </summary>
    static byte[] StoredPicture() => DatabaseHelper.LoadMedia(DatabaseHelper.GetEntry(Day2), true, false).Single().Data;

    internal static bool Toasted(string name) => DeviceHost.Log.Contains("Toast: " + Localized.L(name));

    /// <summary>The sync compares file times with a few seconds' margin: waits until the device's journal counts as changed.</summary>
    internal static void WaitPastTheSyncMargins(double seconds) => Thread.Sleep(Math.Max(0, (int)(Settings.NewDatabaseDate.AddSeconds(seconds) - DateTimeOffset.UtcNow).TotalMilliseconds));

    [Fact]
    public void TheFirstSyncUploadsTheJournalAndASecondDeviceGetsIt()
    {
        using var server = new WebDavServer();
        using var b = NewDevice();
        // a is started last, and the entries written next without a SwitchTo are expected on a.
        using var a = NewDevice();
        WriteTwoEntries();
        SyncWithWebDav(a);
        LogIn(server.Url, "secret");
        Assert.Equal("title: " + Localized.L("cloud_sync"), DeviceHost.Dialogs[^1].Describe().First());
        Answer("positive"); // the cloud provider's own encryption
        Assert.True(Toasted("SyncUploaded"));
        // The upload reported its media progress in the sync notification, and the next line
        // checks that this notification was then removed.
        Assert.Contains($"Notification #{JobSchedulerService.NotificationSyncId}: " + Localized.L("cloud_sync") + ": " + Localized.L("UploadingMedia") + " 1/1", DeviceHost.Log);
        Assert.DoesNotContain(DeviceHost.Notifications, n => n.Id == JobSchedulerService.NotificationSyncId);

        // The uploaded journal is gzip-compressed, and unpacked it begins with SQLite's file
        // header.
        using (var journal = new GZipStream(new MemoryStream(server.Read("Diarium_v5_database")), CompressionMode.Decompress))
            Assert.Equal("SQLite format 3", System.Text.Encoding.ASCII.GetString(new BinaryReader(journal).ReadBytes(15)));
        Assert.Equal(Picture, server.Read("Media/" + PictureId));
        // The media index on the server lists the picture's id.
        Assert.Equal([PictureId.ToString()], SyncFeedbackHost.GetMediaIndex(server.Read("Diarium_media_index"), AppJsonContext.Default.ListString));

        SwitchTo(b);
        SyncWithWebDav(b);
        LogIn(server.Url, "secret");
        Assert.True(Toasted("SyncDownloaded"));
        // Back leaves the settings, so the timeline shows the downloaded entries.
        b.Run(DeviceHost.Back);
        Assert.IsType<MainActivity>(b.Top);
        Assert.Contains("First", DeviceHost.DescribeScreen());
        Assert.Contains("Second", DeviceHost.DescribeScreen());
        Assert.Equal(Picture, StoredPicture());
    }

    [Fact]
    public void ChangesOnBothDevicesAreMergedAndAConflictAsked()
    {
        using var server = new WebDavServer();
        using var b = NewDevice();
        using var a = NewDevice();
        WriteTwoEntries();
        var third = DateTime.Today.AddHours(8);
        // The third entry exists only on a until the first sync uploads it.
        a.Run(() => DatabaseHelper.SaveEntry(new DiaryEntry(third) { Text = "<p>Third</p>" }));
        SyncWithWebDav(a);
        LogIn(server.Url, "secret");
        Answer("positive");
        SwitchTo(b);
        SyncWithWebDav(b);
        LogIn(server.Url, "secret");
        // Waiting past the margins makes B's next edits count as changes.
        WaitPastTheSyncMargins(5.5);

        // B changes the second entry, deletes the third and syncs in the background while the app is closed.
        Edit(Day2, "<p>Second by B</p>");
        b.Run(() => DatabaseHelper.DeleteEntry(third));
        // Restarting without launching leaves the app closed, so the job syncs in the background.
        b.Restart(launch: false);
        // Clearing the log lets the checks see only this job's run.
        DeviceHost.Log.Clear();
        DeviceHost.Run(() => DeviceHost.FireJob(123));
        RunUntil(() => DeviceHost.Log.Contains("Job 123 finished"));
        Assert.Contains($"Notification #{JobSchedulerService.NotificationSyncId}: " + Localized.L("cloud_sync") + ": " + Localized.L("UploadingDatabase"), DeviceHost.Log);
        Assert.DoesNotContain(DeviceHost.Notifications, n => n.Id == JobSchedulerService.NotificationSyncId);

        // A changes both; the second is a conflict, settled for the cloud's version.
        SwitchTo(a);
        WaitPastTheSyncMargins(6);
        Edit(Day1, "<p>First by A</p>");
        Edit(Day2, "<p>Second by A</p>");
        Thread.Sleep(2100);
        SyncWithWebDav(a);
        // Only the second entry changed on both sides, so exactly one conflict is asked. The
        // first, changed only on A, merges without a question.
        Assert.Equal("message: " + string.Format(Localized.L("SyncConflictQuestion"), 1), Message());
        Answer("negative");
        Assert.True(Toasted("SyncMerged"));
        Assert.Equal("<p>First by A</p> <p>Second by B</p>", Texts());
        // B's deletion of the third entry reached A through the merge.
        Assert.Null(DatabaseHelper.GetEntry(third));

        SwitchTo(b);
        SyncWithWebDav(b);
        Assert.True(Toasted("SyncDownloaded"));
        Assert.Equal("<p>First by A</p> <p>Second by B</p>", Texts());
        Assert.Equal(Picture, StoredPicture());
    }

    [Fact]
    public void AWrongLoginOrNoServerEndsInAnErrorAndKeepsTheJournal()
    {
        using var server = new WebDavServer();
        using var device = NewDevice();
        WriteTwoEntries();
        SyncWithWebDav(device);
        LogIn(server.Url, "wrong");
        Assert.Contains("401", Message());
        // After the 401, sync mode stays Disabled and nothing was created on the server.
        Assert.Equal(SyncMode.Disabled, Settings.SyncMode);
        Assert.False(Directory.Exists(Path.Combine(server.Dir, "www/dav/Diarium")));
        Answer("negative");

        // Stopping the server deletes its folder too, so the Dispose at the end of the using block
        // finds no pid file and stops nothing.
        server.Dispose();
        SyncWithWebDav(device);
        LogIn(server.Url, "secret");
        Assert.Equal("message: " + Localized.L("SyncNoConnection"), Message());
        // A failed connection leaves the local entries as they were.
        Assert.Equal("<p>First</p> <p>Second</p>", Texts());
    }

    [Fact]
    public void AnEncryptedJournalNeedsItsPasswordOnTheSecondDevice()
    {
        using var server = new WebDavServer();
        using var b = NewDevice();
        using var a = NewDevice();
        WriteTwoEntries();
        SyncWithWebDav(a);
        LogIn(server.Url, "secret");
        // CBC with HMAC is chosen, with the same password in both boxes.
        DeviceHost.Run(() => DeviceHost.Check("radioModeCBCHMAC", true));
        DeviceHost.Run(() => { DeviceHost.Type("passwordBox", "tulip", true); DeviceHost.Type("confirmPasswordBox", "tulip", true); });
        Answer("positive");
        Assert.True(Toasted("SyncUploaded"));
        // The uploaded file has neither gzip's header bytes nor a readable SQLite header.
        Assert.NotEqual([0x1F, 0x8B], server.Read("Diarium_v5_database")[..2]);
        Assert.DoesNotContain("SQLite", System.Text.Encoding.ASCII.GetString(server.Read("Diarium_v5_database")));
        Assert.NotEqual(Picture, server.Read("Media/" + PictureId)[..Picture.Length]);

        SwitchTo(b);
        SyncWithWebDav(b);
        LogIn(server.Url, "secret");
        // The second device is not offered a choice of mode, only the password box.
        Assert.Null(DeviceHost.FindView("radioGroupModes"));
        DeviceHost.Run(() => DeviceHost.Type("passwordBox", "rose", true));
        Answer("positive");
        Assert.True(Toasted("WrongSyncPassword"));
        // With the wrong password, nothing is downloaded.
        Assert.Null(DatabaseHelper.GetEntry(Day1));

        DeviceHost.Run(() => DeviceHost.Type("passwordBox", "tulip", true));
        Answer("positive");
        Assert.True(Toasted("SyncDownloaded"));
        Assert.Equal("<p>First</p> <p>Second</p>", Texts());
        Assert.Equal(Picture, StoredPicture());
    }

    [Fact]
    public void TheFileTimesDecideUploadDownloadMergeOrNothing()
    {
        using var device = new TestDevice().Start(launch: false);
        device.Run(() =>
        {
            DatabaseHelper.Init();
            var host = new WebDAVHelper();
            // The last sync was 10 minutes ago and the journal was created an hour earlier, so the
            // creation margin plays no part in the first cases.
            var synced = DateTimeOffset.UtcNow.AddMinutes(-10);
            Settings.NewDatabaseDate = synced.AddHours(-1);
            host.SyncedTimestamp = host.SyncedTimestampCloud = synced;
            CloudSyncStatus Status(DateTimeOffset local, DateTimeOffset? remote)
            {
                // The local time becomes the journal file's write time, and a null remote time
                // means there is no journal in the cloud.
                File.SetLastWriteTimeUtc(App.DatabasePath, local.UtcDateTime);
                return new CloudSyncStatus().UpdateSyncStatus(host, TimeSpan.Zero, remote);
            }

            Assert.Equal(SyncStatus.Synced, Status(synced, synced).SyncStatus);
            Assert.Equal(SyncStatus.UploadPending, Status(synced, null).SyncStatus);
            var status = Status(synced.AddMinutes(5), synced);
            // Only the local side changed, so it uploads without merging.
            Assert.Equal((SyncStatus.UploadPending, false), (status.SyncStatus, host.NeedsMergeOnUpload(status)));
            status = Status(synced, synced.AddMinutes(5));
            Assert.Equal((SyncStatus.DownloadPending, false), (status.SyncStatus, host.NeedsMergeOnDownload(status)));
            status = Status(synced.AddMinutes(5), synced.AddMinutes(2));
            // Both sides changed since the sync (local at +5 minutes, cloud at +2), so the newer
            // local side uploads and must merge first.
            Assert.Equal((SyncStatus.UploadPending, true), (status.SyncStatus, host.NeedsMergeOnUpload(status)));
            status = Status(synced.AddMinutes(2), synced.AddMinutes(5));
            // Here the cloud is newer (+5 against +2), so it downloads and merges.
            Assert.Equal((SyncStatus.DownloadPending, true), (status.SyncStatus, host.NeedsMergeOnDownload(status)));
            // Within seconds of the journal's creation (and of the last sync) nothing counts as a change.
            Assert.Equal(SyncStatus.Synced, Status(synced.AddSeconds(1), synced.AddSeconds(-1)).SyncStatus);
            Settings.NewDatabaseDate = synced.AddMinutes(5);
            // The local time lies 3 s after the journal's new creation date, inside the margin, so
            // it still counts as synced.
            Assert.Equal(SyncStatus.Synced, Status(synced.AddMinutes(5).AddSeconds(3), synced).SyncStatus);
        });
    }
}
