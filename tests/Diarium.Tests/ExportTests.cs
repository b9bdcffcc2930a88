/*
 * Drives the app on a TestDevice through its export screens, the database page of its settings and
 * its import from other journal apps, then checks the files, shared intents and database contents
 * that result. Most tests start from WithFourEntries, which saves four March 2025 entries before
 * the first launch. Each UI step runs through device.Run, and background work is awaited with
 * WaitFor, which polls the device log or the database. Files to be saved go to folders queued on
 * DeviceHost.SaveTargets, and files to be opened are queued on DeviceHost.PickedFiles before the
 * step that opens the picker.
 */
using System.IO.Compression;
using System.Text.Json;
using Android.App;
using Android.BillingClient.Api;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Validation;
using MeltaRo;
using Xunit;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Diarium.Tests;

/// <summary>Export, database backup / restore / reset, import from other journal apps.</summary>
public class ExportTests
{
    /// <summary>
    /// The entries' times also serve as their ids: the picture is linked to March10 and a later
    /// test deletes March27 by its time. The minutes reappear in per-entry file names such as
    /// "20.15".
    /// </summary>
    static readonly DateTime March3 = new(2025, 3, 3, 9, 0, 0), March10 = new(2025, 3, 10, 20, 15, 0), March18 = new(2025, 3, 18, 7, 30, 0), March27 = new(2025, 3, 27, 22, 0, 0);

    /// <summary>A 4x3 PNG.</summary>
    static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAQAAAADCAIAAAA7ljmRAAAAEElEQVR4nGP4z8AARww4OQD1MQv1NXv7ggAAAABJRU5ErkJggg==");

    /// <summary>
    /// Four March entries: the 3rd with a tag, location, rating and weather, the 10th with a tag, a
    /// person and a picture; the timeline shows them (row 3 is the 10th).
    /// </summary>
    static TestDevice WithFourEntries()
    {
        // Not launched yet, so the settings and entries below are in place before the first screen
        // is built.
        var device = new TestDevice().Start(launch: false);
        // Cleared so that Said only matches log lines written from here on.
        DeviceHost.Log.Clear();
        device.Run(() =>
        {
            // With days without entries hidden, the timeline lists only these entries, which the
            // row index used by the export test depends on.
            Settings.ShowDaysWithoutEntries = false;
            Settings.StartupCount = 1;
            Settings.LoginMethod = LoginMethod.None;
            // The HTML bold, the rating of 4 and the coordinates are each checked later: the
            // coordinates let sunrise and moon phase be computed in the category test, and 52.52
            // is read back from the JSON.
            var walk = new DiaryEntry(March3) { Heading = "Walk", Text = "<p>By the <b>river</b></p>", Rating = 4, Latitude = 52.52, Longitude = 13.405 };
            walk.Tags.Add(DiaryTag.New("Outdoors", DiaryTagType.Tag));
            walk.Events.Add(new DiaryEvent(EventType.Weather) { Content = "Sunny 12°" });
            var cake = new DiaryEntry(March10) { Heading = "Cake", Text = "<p>Baked a cake</p><ul><li>flour</li><li>eggs</li></ul>" };
            cake.Tags.AddRange([DiaryTag.New("Baking", DiaryTagType.Tag), DiaryTag.New("Anna", DiaryTagType.Person)]);
            // Name and FileEnding are kept apart, and exports join them into "cake.png".
            cake.Media.Add(new DiaryMedia { DiaryMediaId = Guid.NewGuid(), Type = (int)MediaType.Image, Data = Png, Name = "cake", FileEnding = ".png", DiaryEntryId = March10 });
            foreach (var entry in new[] { walk, cake, new DiaryEntry(March18) { Text = "<p>Rainy day</p>" }, new DiaryEntry(March27) { Heading = "Late", Text = "<p>Reading</p>" } })
                DatabaseHelper.SaveEntry(entry);
        });
        // Launched only after saving, so the timeline loads all four entries.
        device.Run(DeviceHost.Launch);
        return device;
    }

    /// <summary>
    /// Directory.CreateDirectory also returns an existing folder, so calling this twice with the
    /// same name is harmless.
    /// </summary>
    static string Folder(TestDevice device, string name = "out") => Directory.CreateDirectory(Path.Combine(device.DataDirectory, name)).FullName;

    /// <summary>Lets the device run until the background work is done.</summary>
    static void WaitFor(Func<bool> done)
    {
        // Polls up to 200 times at 50 ms, about ten seconds in all, and runs the device's queued
        // work between checks so that background results can post back.
        for (int i = 0; i < 200 && !done(); i++)
        {
            Thread.Sleep(50);
            DeviceHost.RunUntilIdle();
        }
        // On timeout, the failure message carries the current screen and the whole log.
        Assert.True(done(), DeviceHost.DescribeScreen() + string.Join("\n", DeviceHost.Log));
    }

    /// <summary>
    /// Matches a whole log line, not a substring.
    /// </summary>
    static bool Said(string line) => DeviceHost.Log.Contains(line);

    static bool ProPromptShown => DeviceHost.FindView("buy_app_btn") != null;

    /// <summary>The export screen of the drawer, where a chip is tapped by its title.</summary>
    static void TapChip(string title) => DeviceHost.Run(() =>
        ((Android.Views.ViewGroup)DeviceHost.FindView("data_categories")).Children.Single(c => ((Android.Widget.TextView)c).Text == title).PerformClick());

    /// <summary>The paragraphs of a Word file, after checking it against the schema.</summary>
    static string DocxText(string path, out int pictures)
    {
        using var document = WordprocessingDocument.Open(path, false);
        // Any schema error fails the test, and its description appears in the assertion output.
        Assert.Empty(new OpenXmlValidator().Validate(document).Select(e => e.Description));
        // Each embedded picture is its own image part, so this counts pictures.
        pictures = document.MainDocumentPart.ImageParts.Count();
        // Only top-level body paragraphs are joined, one per line, so each list item shows up as
        // its own "• " line.
        return string.Join("\n", document.MainDocumentPart.Document.Body.Elements<W.Paragraph>().Select(p => p.InnerText));
    }

    [Theory]
    [InlineData(0, ".docx")]
    [InlineData(1, ".txt")]
    [InlineData(2, ".html")]
    [InlineData(3, ".json")]
    public void MarchIsExportedInEachFormatOnceProIsBought(int format, string extension)
    {
        using var device = WithFourEntries();
        var folder = Folder(device);
        try
        {
            // A long tap on the 10 March entry opens its context menu, and export from there
            // presets the range to that one day.
            device.Run(() => DeviceHost.PickRow("timeline_list", 3, longTap: true));
            device.Run(() => DeviceHost.MenuItem("entryContextExport"));
            Assert.Equal("10 Mar 2025 - 10 Mar 2025", ((Android.Widget.TextView)DeviceHost.FindView("dateRangePicker")).Text);
            // Saving without Pro must stop at the buy prompt, which is dismissed before Pro is
            // bought.
            device.Run(() => DeviceHost.Tap("saveBtn"));
            Assert.True(ProPromptShown);
            device.Run(DeviceHost.Back);
            TestDevice.BuyPro();

            // The range is widened to all of March so that all four entries are included.
            device.Run(() => DeviceHost.Tap("dateRangePicker"));
            device.Run(() => DeviceHost.SetPickerDate(new DateTime(2025, 3, 1), new DateTime(2025, 3, 31)));
            device.Run(() => DeviceHost.DialogButton("positive"));
            // The row indexes of formatBox match the InlineData pairs: 0 docx, 1 txt, 2 html, 3
            // json.
            device.Run(() => DeviceHost.PickRow("formatBox", format));
            // Queued before the tap because the save step takes the next queued folder as its
            // target.
            DeviceHost.SaveTargets.Enqueue(folder);
            device.Run(() => DeviceHost.Tap("saveBtn"));
            WaitFor(() => Said("Toast: Export finished"));
            // No dialog is left open, so the export finished without an error dialog.
            Assert.Empty(DeviceHost.Dialogs);

            string file = Assert.Single(Directory.GetFiles(folder));
            // The file name is built from the picked range, not from the dates of the entries.
            Assert.Equal("Diarium_2025-03-01_2025-03-31" + extension, Path.GetFileName(file));
            int pictures = 0;
            // Word files are read through the schema check; the other formats are read as plain
            // text.
            string text = format == 0 ? DocxText(file, out pictures) : File.ReadAllText(file);
            // Every heading or text must occur, and their positions must rise in that order, which
            // means the export is in chronological order.
            var positions = new[] { "Walk", "Cake", "Rainy day", "Late" }.Select(x => text.IndexOf(x)).ToList();
            Assert.DoesNotContain(-1, positions);
            Assert.Equal(positions.Order(), positions);
            foreach (var detail in new[] { "Outdoors", "Baking", "Anna", "Sunny 12°" })
                Assert.Contains(detail, text);
            switch (format)
            {
                case 0:
                    Assert.Equal(1, pictures);
                    Assert.Contains("• flour", text);
                    break;
                case 1:
                    Assert.Contains("Attachments: cake.png", text);
                    break;
                case 2:
                    // HTML embeds the picture inline as a base64 data URI instead of linking to
                    // it.
                    Assert.Contains("<img src=\"data:image/png;base64," + Convert.ToBase64String(Png) + "\"", text);
                    break;
                case 3:
                    var entries = JsonDocument.Parse(text).RootElement.GetProperty("entries");
                    Assert.Equal(4, entries.GetArrayLength());
                    // entries[1] is the 10 March entry because the JSON is in date order, and its
                    // attachment data decodes back to the same bytes.
                    Assert.Equal(Png, entries[1].GetProperty("attachments")[0].GetProperty("data").GetBytesFromBase64());
                    Assert.Equal(4, entries[0].GetProperty("rating").GetInt32());
                    break;
            }
        }
        finally { BillingClient.StandInForgetPurchases(); }
    }

    [Fact]
    public void OneFilePerEntryWithMediaIsSharedAsAZipOfTheEntriesAndThePicture()
    {
        using var device = WithFourEntries();
        try
        {
            // Same flow as above, but from the drawer's export screen, which uses its own view
            // ids.
            device.Run(() => DeviceHost.Tap("nav_export"));
            device.Run(() => DeviceHost.Tap("export_button"));
            Assert.True(ProPromptShown);
            device.Run(DeviceHost.Back);
            TestDevice.BuyPro();

            // Row 1 is the text format.
            device.Run(() => DeviceHost.PickRow("format_box", 1));
            device.Run(() => DeviceHost.Check("separate_files_export", true));
            device.Run(() => DeviceHost.Check("separate_media_files", true));
            device.Run(() => DeviceHost.Tap("export_button"));
            // Item 1 of the save-or-share dialog shares, which is why the log shows a SEND intent
            // instead of a write to SaveTargets.
            device.Run(() => DeviceHost.DialogItem(1));
            WaitFor(() => Said("Toast: Done"));

            // The zip is placed in cache/share and exposed through the file provider; its name
            // spans the first and last entry dates (3 to 27 March) because no range was picked.
            Assert.Contains(DeviceHost.Log, l => l.Contains("act=android.intent.action.SEND typ=application/zip")
                && l.Contains("android.intent.extra.STREAM=content://zenvafen.Diarium.fileProvider/cache/share/Diarium_2025-03-03_2025-03-27.zip"));
            using var zip = ZipFile.OpenRead(Path.Combine(device.DataDirectory, "cache", "share", "Diarium_2025-03-03_2025-03-27.zip"));
            // Each entry file is named date, time with a dot, then heading; the 18 March entry has
            // no heading, so its name ends at the time. Media go into a media/ folder.
            Assert.Equal(["2025-03-03 09.00 Walk.txt", "2025-03-10 20.15 Cake.txt", "2025-03-18 07.30.txt", "2025-03-27 22.00 Late.txt", "media/cake.png"], zip.Entries.Select(e => e.FullName).Order());
            using (var picture = new MemoryStream())
            {
                zip.GetEntry("media/cake.png").Open().CopyTo(picture);
                Assert.Equal(Png, picture.ToArray());
            }
            using var cake = new StreamReader(zip.GetEntry("2025-03-10 20.15 Cake.txt").Open());
            // With separate media files, the attachment line holds the path inside the zip.
            Assert.Contains("Attachments: media/cake.png", cake.ReadToEnd());
        }
        finally { BillingClient.StandInForgetPurchases(); }
    }

    [Fact]
    public void OnlyTheChosenCategoriesOfTheEntriesWithTheChosenTagsAreExported()
    {
        using var device = WithFourEntries();
        var folder = Folder(device);
        try
        {
            // Bought up front, so no prompt gets in the way.
            TestDevice.BuyPro();
            device.Run(() => DeviceHost.Tap("nav_export"));
            device.Run(() => DeviceHost.PickRow("format_box", 3));
            // Sunrise and moon phase are off in the settings, so their chips start unchecked.
            foreach (var chip in new[] { "Attachments", "People", "Sunrise and sunset", "Moon phase" })
                TapChip(chip);
            // Turns on the tag filter, then fills its first two rows from each row's menu.
            device.Run(() => DeviceHost.Check("tag_box", true));
            device.Run(() => DeviceHost.PickRow("tag_list", 0));
            device.Run(() => DeviceHost.MenuItem("Baking"));
            device.Run(() => DeviceHost.PickRow("tag_list", 1));
            device.Run(() => DeviceHost.MenuItem("Outdoors"));
            DeviceHost.SaveTargets.Enqueue(folder);
            device.Run(() => DeviceHost.Tap("export_button"));
            // Item 0 saves to the queued folder instead of sharing.
            device.Run(() => DeviceHost.DialogItem(0));
            WaitFor(() => Said("Toast: Done"));

            var entries = JsonDocument.Parse(File.ReadAllText(Path.Combine(folder, "Diarium_2025-03-03_2025-03-27.json"))).RootElement.GetProperty("entries");
            // Only the two entries that carry Baking or Outdoors are exported, and their order
            // follows the date.
            Assert.Equal(["Walk", "Cake"], entries.EnumerateArray().Select(e => e.GetProperty("heading").GetString()));
            var (walk, cake) = (entries[0], entries[1]);
            Assert.Equal("Outdoors", walk.GetProperty("tags")[0].GetString());
            Assert.Equal("Sunny 12°", walk.GetProperty("weather")[0].GetString());
            // Sunrise and moon phase are computed from the entry's date and place, not stored on
            // the entry.
            Assert.Contains("Sunrise", walk.GetProperty("sunriseSunset").GetString());
            Assert.True(walk.TryGetProperty("lunarPhase", out _));
            Assert.Equal(52.52, walk.GetProperty("latitude").GetDouble());
            // The unchecked categories are left out entirely, not written as empty values.
            Assert.False(cake.TryGetProperty("people", out _));
            Assert.False(cake.TryGetProperty("attachments", out _));
        }
        finally { BillingClient.StandInForgetPurchases(); }
    }

    /// <summary>The database page of the settings: 1 export, 2 import, 3 other apps, 5 reset (without a cloud login).</summary>
    static void OpenDatabaseSettings(TestDevice device)
    {
        // Opened from the current top activity; tab 1 is the database page.
        device.Run(() => device.Top.StartActivity(new Android.Content.Intent(device.Top, typeof(SettingsActivity))));
        device.Run(() => DeviceHost.PickRow("tabs", 1));
    }

    /// <summary>
    /// Reads the database directly, without going through the screen.
    /// </summary>
    static int EntryCount() => DatabaseHelper.GetAllEntries().Count;

    [Fact]
    public void TheExportedDatabaseImportedBringsBackADeletedEntry()
    {
        using var device = WithFourEntries();
        var folder = Folder(device);
        OpenDatabaseSettings(device);
        DeviceHost.SaveTargets.Enqueue(folder);
        // Row 1 exports; dialog item 0 saves into the queued folder as Diarium.diary, and item 1
        // shares the live database file under that display name.
        device.Run(() => DeviceHost.PickRow("android:list", 1));
        device.Run(() => DeviceHost.DialogItem(0));
        WaitFor(() => Said("Toast: Diary exported"));
        device.Run(() => DeviceHost.PickRow("android:list", 1));
        device.Run(() => DeviceHost.DialogItem(1));
        Assert.Contains(DeviceHost.Log, l => l.Contains("android.intent.extra.STREAM=content://zenvafen.Diarium.fileProvider/files/diarium.db?displayName=Diarium.diary"));

        // Deleting the 27 March entry leaves a state that only the import can undo.
        device.Run(() => DatabaseHelper.DeleteEntry(March27));
        Assert.Equal(3, EntryCount());
        device.Run(() => DeviceHost.PickRow("android:list", 2));
        // Row 2 opens the import confirmation; the file is queued first, and the positive button
        // imports it.
        DeviceHost.PickedFiles.Enqueue(Path.Combine(folder, "Diarium.diary"));
        device.Run(() => DeviceHost.DialogButton("positive"));
        WaitFor(() => DatabaseHelper.GetEntry(March27) != null);
        Assert.Equal(4, EntryCount());
        // The backup taken for the import does not remain after a successful import.
        Assert.False(File.Exists(App.DatabaseBackupPath));

        device.Run(DeviceHost.Back);
        // After going back, the timeline shows the restored entry again.
        Assert.Contains("Late", DeviceHost.DescribeScreen());
    }

    [Fact]
    public void ADamagedOrForeignFileIsNotImportedAndTheJournalStays()
    {
        using var device = WithFourEntries();
        var folder = Folder(device);
        var journal = File.ReadAllBytes(App.DatabasePath);
        File.WriteAllText(Path.Combine(folder, "notes.diary"), "These are notes, not a journal.");
        // Only the first 3000 bytes of a real journal, so the file starts like a database but is
        // cut short.
        File.WriteAllBytes(Path.Combine(folder, "cut.diary"), journal[..3000]);
        // A file with this name gets different handling: the screen refers to the Cloud Sync
        // instead of showing an import error.
        File.WriteAllText(Path.Combine(folder, "Diarium_database"), "synced data");
        OpenDatabaseSettings(device);
        // The toasts carry SQLite's own error text for a non-database file and for a truncated
        // one.
        foreach (var (file, message) in new[] { ("notes.diary", "Toast: Import failed: file is not a database"), ("cut.diary", "Toast: Import failed: database disk image is malformed") })
        {
            device.Run(() => DeviceHost.PickRow("android:list", 2));
            DeviceHost.PickedFiles.Enqueue(Path.Combine(folder, file));
            device.Run(() => DeviceHost.DialogButton("positive"));
            WaitFor(() => Said(message));
        }
        device.Run(() => DeviceHost.PickRow("android:list", 2));
        DeviceHost.PickedFiles.Enqueue(Path.Combine(folder, "Diarium_database"));
        device.Run(() => DeviceHost.DialogButton("positive"));
        WaitFor(() => DeviceHost.DescribeScreen().Contains("created by the Cloud Sync"));

        // All three attempts leave the four entries in place and no backup file behind.
        Assert.Equal(4, EntryCount());
        Assert.False(File.Exists(App.DatabaseBackupPath));
    }

    [Fact]
    public void ResetEmptiesTheJournalOnlyAfterConfirmation()
    {
        using var device = WithFourEntries();
        OpenDatabaseSettings(device);
        // Row 5 is reset. Its result is checked right after the button, without WaitFor, so the
        // reset completes within the device step.
        device.Run(() => DeviceHost.PickRow("android:list", 5));
        device.Run(() => DeviceHost.DialogButton("negative"));
        Assert.Equal(4, EntryCount());
        device.Run(() => DeviceHost.PickRow("android:list", 5));
        device.Run(() => DeviceHost.DialogButton("positive"));
        Assert.Equal(0, EntryCount());
        device.Run(DeviceHost.Back);
        // After going back, the timeline shows its empty view.
        Assert.Equal(Android.Views.ViewStates.Visible, DeviceHost.FindView("empty_view").Visibility);
    }

    [Fact]
    public void ResetLoginForgetsTheCloudAccount()
    {
        using var device = WithFourEntries();
        device.Run(() =>
        {
            // A Dropbox sync login is stored before the settings page opens, so the page is built
            // with a cloud account.
            Settings.SyncMode = SyncMode.Dropbox;
            SecureStorage.Set("Dropbox", "{}");
            Settings.CloudUser = "anna@example.org";
        });
        OpenDatabaseSettings(device);
        // With a cloud login, the page names the stored user and row 2 becomes the login reset
        // instead of import.
        Assert.Contains("Log in again with anna@example.org", DeviceHost.DescribeScreen());
        // The reset happens on the tap itself, without a confirmation dialog.
        device.Run(() => DeviceHost.PickRow("android:list", 2));
        Assert.True(Said("Toast: The login has been reset"));
        Assert.Equal(SyncMode.Disabled, Settings.SyncMode);
        Assert.Null(SecureStorage.Get("Dropbox"));
        // Once the login is gone, the reset row is no longer shown.
        Assert.DoesNotContain("Reset login", DeviceHost.DescribeScreen());
    }

    /// <summary>Picks the other app on the import dialog and the file on the system picker.</summary>
    static void Migrate(TestDevice device, string app, string file)
    {
        // Row 3 opens the list of other apps; the file is queued before the app is tapped because
        // the tap opens the picker.
        device.Run(() => DeviceHost.PickRow("android:list", 3));
        DeviceHost.PickedFiles.Enqueue(file);
        device.Run(() => DeviceHost.Tap(app));
        // Returns on either outcome: an error dialog, or the toast that reports how many entries
        // were imported.
        WaitFor(() => DeviceHost.Dialogs.Count > 0 || DeviceHost.Log.Any(l => l.EndsWith("entries imported")));
    }

    /// <summary>
    /// Builds an export zip: Journal.json plus one photo entry whose name is made from the photo's
    /// md5 and type fields, which is how the importer finds the file for a photo.
    /// </summary>
    static string DayOneZip(string folder)
    {
        string path = Path.Combine(folder, "Export.zip");
        using var zip = ZipFile.Open(path, ZipArchiveMode.Create);
        // The first entry has a "# " heading line, bold markdown, an inline photo reference by
        // identifier, a tag, a location and a photo; the second is plain text with a dash list.
        using (var json = new StreamWriter(zip.CreateEntry("Journal.json").Open()))
            json.Write("""
                {"metadata":{"version":"1.0"},"entries":[
                 {"creationDate":"2024-05-01T08:30:00Z","timeZone":"Etc/GMT-2","text":"# Morning\nCoffee on the **balcony**\n![](dayone-moment://P1)","tags":["Home"],
                  "location":{"latitude":52.5,"longitude":13.4},"photos":[{"identifier":"P1","md5":"0a1b2c3d4e5f60718293a4b5c6d7e8f9","type":"png"}]},
                 {"creationDate":"2024-05-02T19:00:00Z","timeZone":"Etc/GMT-2","text":"Evening walk\n- river\n- park"}]}
                """);
        using (var photo = zip.CreateEntry("photos/0a1b2c3d4e5f60718293a4b5c6d7e8f9.png").Open())
            photo.Write(Png);
        return path;
    }

    [Fact]
    public void EachOtherAppsExportIsImportedWithItsTagsPlacesAndMedia()
    {
        // A fresh device with no entries, set up the same way as in WithFourEntries, so each
        // import can be counted.
        using var device = new TestDevice().Start(launch: false);
        DeviceHost.Log.Clear();
        device.Run(() => { Settings.StartupCount = 1; Settings.LoginMethod = LoginMethod.None; Settings.ShowDaysWithoutEntries = false; });
        device.Run(DeviceHost.Launch);
        var folder = Folder(device);
        // The header names the columns. The first row has a quoted note with doubled quotes, a
        // comma and a <br>; the second row has no activities and no note.
        File.WriteAllText(Path.Combine(folder, "daylio.csv"), "full_date,date,weekday,time,mood,activities,note_title,note\n"
            + "2024-06-01,June 1,Saturday,9:15 AM,rad,friends | sport,Great day,\"Football, then \"\"lunch\"\"<br>Tired\"\n2024-06-02,June 2,Sunday,21:00,meh,,,\n");
        // One note with HTML content, an en-media reference, a tag, coordinates and one base64
        // resource with its file name.
        File.WriteAllText(Path.Combine(folder, "notes.enex"), """
            <?xml version="1.0" encoding="UTF-8"?>
            <!DOCTYPE en-export SYSTEM "http://xml.evernote.com/pub/evernote-export3.dtd">
            <en-export><note><title>Trip</title><content><![CDATA[<?xml version="1.0"?><en-note><div>Went to the <b>sea</b></div><ul><li><div>sand</div></li></ul><en-media type="image/png" hash="x"/></en-note>]]></content>
            <created>20240615T101500Z</created><tag>Holiday</tag><note-attributes><latitude>54.1</latitude><longitude>12.1</longitude></note-attributes>
            <resource><data encoding="base64">iVBORw0KGgoAAAANSUhEUgAAAAQAAAADCAIAAAA7ljmRAAAAEElEQVR4nGP4z8AARww4OQD1MQv1NXv7ggAAAABJRU5ErkJggg==</data><mime>image/png</mime>
            <resource-attributes><file-name>shell.png</file-name></resource-attributes></resource></note></en-export>
            """);
        OpenDatabaseSettings(device);

        // Worked example: creationDate 08:30Z in Etc/GMT-2, which is UTC+2, becomes the entry at
        // 10:30 on 1 May. The "# " line becomes the heading, ** becomes strong, and the photo
        // reference leaves the text while the photo itself is attached.
        Migrate(device, "journal", DayOneZip(folder));
        Assert.True(Said("Toast: 2 entries imported"));
        var morning = DatabaseHelper.GetEntry(new DateTime(2024, 5, 1, 10, 30, 0));
        Assert.Equal(("Morning", "<p>Coffee on the <strong>balcony</strong></p>", 52.5), (morning.Heading, morning.Text, morning.Latitude));
        Assert.Equal(["Home"], morning.Tags.Select(t => t.Value));
        Assert.Equal(Png, Assert.Single(DatabaseHelper.LoadMedia(morning, true, false)).Data);
        // 19:00Z becomes 21:00 in the same way, and the dash lines become a list.
        Assert.Equal("<p>Evening walk</p><ul><li>river</li><li>park</li></ul>", DatabaseHelper.GetEntry(new DateTime(2024, 5, 2, 21, 0, 0)).Text);

        // "9:15 AM" becomes 09:15 and "21:00" is read as 24-hour time. The mood "rad" gives rating
        // 5 and "meh" gives 3, activities are split at the pipe into tags, the title becomes the
        // heading, and <br> splits the note into paragraphs.
        Migrate(device, "diarmimi", Path.Combine(folder, "daylio.csv"));
        var football = DatabaseHelper.GetEntry(new DateTime(2024, 6, 1, 9, 15, 0));
        Assert.Equal(("Great day", "<p>Football, then \"lunch\"</p><p>Tired</p>", 5), (football.Heading, football.Text, football.Rating));
        Assert.Equal(["friends", "sport"], football.Tags.Select(t => t.Value).Order());
        Assert.Equal(3, DatabaseHelper.GetEntry(new DateTime(2024, 6, 2, 21, 0, 0)).Rating);

        Migrate(device, "ekriturDairy", Path.Combine(folder, "notes.enex"));
        // The created time is in UTC, so the entry is looked up by its local time.
        var trip = DatabaseHelper.GetEntries([new DateTime(2024, 6, 15, 10, 15, 0).ToLocalTime()]).Single();
        // The en-media tag is dropped from the text, and a div inside a list item is unwrapped.
        Assert.Equal(("Trip", "<p>Went to the <strong>sea</strong></p><ul><li>sand</li></ul>", 54.1), (trip.Heading, trip.Text, trip.Latitude));
        // The attached resource is named after its file name without the extension.
        Assert.Equal("shell", Assert.Single(DatabaseHelper.LoadMedia(trip, true, false)).Name);
        // Two imported entries, then two, then one: five in all.
        Assert.Equal(5, EntryCount());
        device.Run(DeviceHost.Back);
        Assert.Equal(Android.Views.ViewStates.Gone, device.Top.FindViewById(Resource.Id.empty_view).Visibility);
        Assert.Contains("Trip", DeviceHost.DescribeScreen());
    }

    [Fact]
    public void AFileThatIsNotTheChosenAppsExportShowsTheErrorAndImportsNothing()
    {
        using var device = WithFourEntries();
        var folder = Folder(device);
        // Three wrong files: plain text, a zip holding only an empty picture, and a CSV with
        // columns the chosen app's format does not have.
        File.WriteAllText(Path.Combine(folder, "notes.txt"), "Just some text");
        File.WriteAllText(Path.Combine(folder, "moods.csv"), "day,mood\n2024-01-01,good\n");
        using (var zip = ZipFile.Open(Path.Combine(folder, "photos.zip"), ZipArchiveMode.Create))
            zip.CreateEntry("photo.png").Open().Dispose();
        OpenDatabaseSettings(device);
        foreach (var (app, file, message) in new[]
        {
            ("journal", "notes.txt", "This file type cannot be imported. Please choose the export file of Day One."),
            ("journal", "photos.zip", "No entries were found in this file. Please choose the export file of Day One."),
            ("diarmimi", "moods.csv", "This file type cannot be imported. Please choose the export file of Daylio."),
        })
        {
            // Migrate returns once the error dialog is up, since no success toast will come.
            Migrate(device, app, Path.Combine(folder, file));
            var screen = DeviceHost.DescribeScreen();
            Assert.Contains("title: Import failed", screen);
            Assert.Contains(message, screen);
            // Dismissed before the next attempt, so Migrate's dialog check does not see a stale
            // dialog.
            device.Run(() => DeviceHost.DialogButton("positive"));
        }
        Assert.Equal(4, EntryCount());
    }
}
