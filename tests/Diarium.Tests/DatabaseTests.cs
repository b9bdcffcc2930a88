/*
 * Checks the database layer through TestDevice. One test saves an entry with a heading, text and
 * tags, restarts the device and reads the entry back by its exact date. The other test builds a
 * version-one database by hand before the device starts, lets Start upgrade it, and then reopens
 * the file with a raw SQLite connection to read user_version and the table layout.
 */
using SQLite;
using Xunit;

namespace Diarium.Tests;

/// <summary>The database core: saving and reading entries, and upgrading older databases.</summary>
public class DatabaseTests
{
    [Fact]
    public void AnEntrySavedIsReadBackByItsDateWithTextAndTags()
    {
        // No screen is needed here, so the device is started without launching; the test calls
        // DatabaseHelper directly.
        using var device = new TestDevice().Start(launch: false);
        var date = new DateTime(2024, 5, 6, 7, 8, 0);
        device.Run(() =>
        {
            var entry = new DiaryEntry(date) { Heading = "Walk", Text = "<p>By the river</p>" };
            DatabaseHelper.SaveEntry(entry);
            DatabaseHelper.SaveTags(entry, [DiaryTag.New("Outdoors", DiaryTagType.Tag), DiaryTag.New("Anna", DiaryTagType.Person)]);
        });

        // The restart drops what the process held in memory, so the reads below come from the
        // stored database.
        device.Restart(launch: false);
        var read = DatabaseHelper.GetEntry(date);
        Assert.Equal("Walk", read.Heading);
        Assert.Equal("<p>By the river</p>", read.Text);
        // Order sorts the values, so the check does not depend on the order in which the tags are
        // read back.
        Assert.Equal(["Anna", "Outdoors"], read.Tags.Select(t => t.Value).Order());
        // Entries are keyed by their exact date and time, so one minute later finds nothing.
        Assert.Null(DatabaseHelper.GetEntry(date.AddMinutes(1)));
    }

    [Fact]
    public void AVersionOneDatabaseIsUpgradedAtStart()
    {
        // The device is not started yet: the old database has to be on disk before Start runs the
        // upgrade.
        using var device = new TestDevice();
        var path = Path.Combine(device.DataDirectory, "files", "diarium.db");
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        var date = new DateTime(2020, 1, 2, 3, 4, 0);
        using (var old = new SQLiteConnection(path))
        {
            // These are the tables as version one laid them out; EntryTags has no TrackingValue
            // column, and the upgrade has to add it.
            old.Execute("CREATE TABLE Entries(DiaryEntryId bigint primary key not null, Heading varchar not null, Text varchar not null, Rating integer not null, Latitude float not null, Longitude float not null)");
            old.Execute("CREATE TABLE EntryTags(DiaryEntryId bigint not null, DiaryTagId integer not null)");
            old.Execute("CREATE TABLE Events(DiaryEventId integer primary key autoincrement not null, Type integer not null, Content varchar not null, Tag varchar, DiaryEntryId bigint not null )");
            old.Execute("CREATE TABLE Media(DiaryMediaId varchar(36) primary key not null, Type integer not null, Data blob, Name varchar not null, FileEnding varchar not null, \"Index\" integer not null, DiaryEntryId bigint not null)");
            old.Execute("CREATE TABLE Tags(DiaryTagId integer primary key autoincrement not null, Value varchar not null, Type integer not null, Color varchar, Icon varchar)");
            // The entry id is the date's Ticks. The text is plain, with a line break and a bare
            // ampersand, which the upgrade has to turn into HTML.
            old.Execute("INSERT INTO Entries VALUES (?, '', ?, 0, 0, 0)", date.Ticks, "Line one\nA & B");
            // user_version is what marks this schema as version one.
            old.Execute("PRAGMA user_version = 1");
        }

        device.Start(launch: false);
        // Each line became its own paragraph, and & was escaped to &amp;.
        Assert.Equal("<p>Line one</p><p>A &amp; B</p>", DatabaseHelper.GetEntry(date).Text);
        // The upgrade also seeds three templates.
        Assert.Equal(3, DatabaseHelper.GetTemplates().Count);
        using var db = new SQLiteConnection(path);
        Assert.Equal(4, db.ExecuteScalar<int>("PRAGMA user_version"));
        Assert.Contains(db.GetTableInfo("EntryTags"), c => c.Name == "TrackingValue");
    }
}
