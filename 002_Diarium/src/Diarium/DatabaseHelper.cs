using System.Globalization;
using MeltaRo;
using SQLite;

namespace Diarium
{
    /// <summary>
    /// The journal database (SQLite through sqlite-net at App.DatabasePath): one connection, opened
    /// and migrated on first use, shared by the UI and background threads under one lock.
    /// Entry ids are DateTimes stored as ticks, so day and month ranges are tick ranges.
    /// </summary>
    static partial class DatabaseHelper
    {
        /// <summary>
        /// The schema version Migration brings a database to.
        /// </summary>
        public const int SchemaVersion = 4;

        /// <summary>
        /// The columns of Entries, in table order.
        /// </summary>
        public const string EntryColumns = "DiaryEntryId,Heading,Text,Rating,Latitude,Longitude";

        /// <summary>
        /// Entries without the (long) text, for lists that show no text.
        /// </summary>
        const string EntryColumnsWithoutText = "DiaryEntryId,Heading,Rating,Latitude,Longitude";

        const long TicksPerDay = TimeSpan.TicksPerDay;

        static readonly string[] EntryColumnNames = EntryColumns.Split(',');

        static readonly object sync = new();
        static SQLiteConnection connection;

        /// <summary>
        /// Days whose entries changed (saved, deleted, moved, duplicated, or everything after an
        /// import or sync: DateTime.MinValue). The map reloads while it holds any, and
        /// GetGeotaggedEntries empties it.
        /// </summary>
        public static HashSet<DateTime> DaysToReload { get; } = new();

        /// <summary>
        /// Opens (and creates or migrates) the database now rather than on first use.
        /// </summary>
        public static void Init() => Read(_ => 0);

        static SQLiteConnection Connection => connection ??= Open(App.DatabasePath);

        /// <summary>
        /// Opens a journal file, creating it when missing, and brings its schema to SchemaVersion.
        /// </summary>
        internal static SQLiteConnection Open(string path)
        {
            string folder = System.IO.Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder))
            {
                System.IO.Directory.CreateDirectory(folder);
            }

            SQLiteConnection db = new(path, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex, storeDateTimeAsTicks: true);
            try
            {
                Migrate(db);
                return db;
            }
            catch
            {
                db.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Brings the journal's schema to SchemaVersion; a journal of a newer app is refused.
        /// </summary>
        static void Migrate(SQLiteConnection db)
        {
            int version = db.ExecuteScalar<int>("PRAGMA user_version");
            if (version > SchemaVersion)
            {
                throw new MigrationException($"The journal was written by a newer version of the app (schema {version}).");
            }
            Migration.MigrateIfNeeded(version, db, "main", createIndex: true);
        }

        /// <summary>
        /// Closes the connection; the next call opens it again.
        /// </summary>
        public static void Close()
        {
            lock (sync)
            {
                connection?.Close();
                connection = null;
            }
        }

        static T Read<T>(Func<SQLiteConnection, T> query)
        {
            lock (sync)
            {
                return query(Connection);
            }
        }

        /// <summary>
        /// Runs the changes in one transaction: all of them or none.
        /// </summary>
        static void Write(Action<SQLiteConnection> change)
        {
            lock (sync)
            {
                SQLiteConnection db = Connection;
                db.RunInTransaction(() => change(db));
            }
        }

        static T Write<T>(Func<SQLiteConnection, T> change)
        {
            T result = default;
            Write(db => { result = change(db); });
            return result;
        }

        static void MarkChanged(DateTime day)
        {
            lock (sync)
            {
                DaysToReload.Add(day == DateTime.MinValue ? day : day.Date);
            }
        }

        // ---------- Whole database

        /// <summary>
        /// Checks the journal file an import copied to App.DatabaseBackupPath and, when it is a
        /// usable journal, makes it the app's journal (migrating it first). Throws when it is not
        /// (not SQLite, damaged, no journal, or from a newer app); the current journal is then left
        /// as it was. The copied file is removed either way.
        /// </summary>
        public static void TestDatabase()
        {
            string path = App.DatabaseBackupPath;
            try
            {
                using (SQLiteConnection test = new(path, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.FullMutex, storeDateTimeAsTicks: true))
                {
                    string check = test.ExecuteScalar<string>("PRAGMA quick_check");
                    if (check != "ok")
                    {
                        throw new InvalidDataException("The journal file is damaged: " + check);
                    }

                    bool hasEntries = test.ExecuteScalar<int>("SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = ?", "Entries") > 0;
                    if (!hasEntries)
                    {
                        throw new InvalidDataException("The file is not a Diarium journal.");
                    }

                    Migrate(test);

                    // Reads every table once, so a journal missing one fails here and not later.
                    test.ExecuteScalar<int>("SELECT COUNT(*) FROM Entries");
                    test.ExecuteScalar<int>("SELECT COUNT(*) FROM EntryTags");
                    test.ExecuteScalar<int>("SELECT COUNT(*) FROM Tags");
                    test.ExecuteScalar<int>("SELECT COUNT(*) FROM Events");
                    test.ExecuteScalar<int>("SELECT COUNT(*) FROM Media");
                    test.ExecuteScalar<int>("SELECT COUNT(*) FROM Templates");
                }

                lock (sync)
                {
                    Close();
                    System.IO.File.Copy(path, App.DatabasePath, overwrite: true);
                    DeleteJournalFiles(App.DatabasePath);
                    _ = Connection;
                    DaysToReload.Add(DateTime.MinValue);
                }
            }
            finally
            {
                System.IO.File.Delete(path);
            }
        }

        /// <summary>
        /// Deletes the journal and starts an empty one (with the default templates).
        /// </summary>
        public static void ResetDatabase()
        {
            lock (sync)
            {
                Close();
                System.IO.File.Delete(App.DatabasePath);
                DeleteJournalFiles(App.DatabasePath);
                _ = Connection;
                DaysToReload.Add(DateTime.MinValue);
            }
        }

        static void DeleteJournalFiles(string path)
        {
            foreach (string suffix in new[] { "-journal", "-wal", "-shm" })
            {
                System.IO.File.Delete(path + suffix);
            }
        }

        /// <summary>
        /// The earliest entry's date, today when there is none.
        /// </summary>
        public static DateTime MinEntryDate => Read(db => db.ExecuteScalar<long>("SELECT MIN(DiaryEntryId) FROM Entries")) is long ticks and > 0 ? new DateTime(ticks) : DateTime.Today;

        /// <summary>
        /// The latest entry's date, today when there is none.
        /// </summary>
        public static DateTime MaxEntryDate => Read(db => db.ExecuteScalar<long>("SELECT MAX(DiaryEntryId) FROM Entries")) is long ticks and > 0 ? new DateTime(ticks) : DateTime.Today;

        // ---------- Templates

        public static List<DiaryTemplate> GetTemplates() =>
            Read(db => db.Query<DiaryTemplate>("SELECT TemplateId,Name,Heading,Text,Tags FROM Templates ORDER BY TemplateId"));

        /// <summary>
        /// The template with that id, null when there is none.
        /// </summary>
        public static DiaryTemplate GetTemplate(int templateId) =>
            Read(db => db.Query<DiaryTemplate>("SELECT TemplateId,Name,Heading,Text,Tags FROM Templates WHERE TemplateId = ?", templateId).FirstOrDefault());

        /// <summary>
        /// Stores a new template (giving it its id) or the changes of a stored one, and makes it the
        /// default template, or stops it being the default.
        /// </summary>
        public static void AddOrUpdateTemplate(DiaryTemplate template, bool isDefault)
        {
            template.Name = string.IsNullOrWhiteSpace(template.Name) ? Localized.L("NewTemplate") : template.Name.Trim();
            template.Heading ??= "";
            template.Text ??= "";
            template.Tags ??= "";

            Write(db =>
            {
                if (template.IsInDatabase && db.Execute("UPDATE Templates SET Name = ?, Heading = ?, Text = ?, Tags = ? WHERE TemplateId = ?",
                        template.Name, template.Heading, template.Text, template.Tags, template.TemplateId) > 0)
                {
                    return;
                }

                db.Execute("INSERT INTO Templates(Name,Heading,Text,Tags) VALUES (?,?,?,?)", template.Name, template.Heading, template.Text, template.Tags);
                template.TemplateId = (int)LastInsertRowId(db);
            });

            if (isDefault)
            {
                Settings.DefaultTemplateId = template.TemplateId;
            }
            else if (Settings.DefaultTemplateId == template.TemplateId)
            {
                Settings.DefaultTemplateId = 0;
            }
        }

        public static void DeleteTemplate(DiaryTemplate template)
        {
            Write(db => db.Execute("DELETE FROM Templates WHERE TemplateId = ?", template.TemplateId));
            if (template.IsInDatabase && Settings.DefaultTemplateId == template.TemplateId)
            {
                Settings.DefaultTemplateId = 0;
            }
        }

        // ---------- Statistics

        /// <summary>
        /// Figures about the whole journal, as name and value, for the statistics screen.
        /// </summary>
        public static List<DiaryInfo> GetStatistics()
        {
            CultureInfo culture = Tools.CurrentCulture;
            return Read(db =>
            {
                List<DiaryInfo> stats = [];
                List<DiaryEntry> entries = db.Query<DiaryEntry>($"SELECT {EntryColumns} FROM Entries ORDER BY DiaryEntryId");

                stats.Add(new(Localized.L("StatisticsAmountEntries"), entries.Count.ToString("N0", culture)));
                if (entries.Count > 0)
                {
                    List<DateTime> days = entries.Select(x => x.DiaryEntryId.Date).Distinct().ToList();
                    stats.Add(new(Localized.L("StatisticsAmountDays"), days.Count.ToString("N0", culture)));
                    stats.Add(new(Localized.L("StatisticsFirstEntry"), entries[0].DiaryEntryId.ToString("D", culture)));

                    int longest = 1, current = 1;
                    for (int i = 1; i < days.Count; i++)
                    {
                        current = days[i] == days[i - 1].AddDays(1) ? current + 1 : 1;
                        longest = Math.Max(longest, current);
                    }
                    stats.Add(new(Localized.L("StatisticsLongestStreak"), longest.ToString("N0", culture)));

                    int words = entries.Sum(x => DiaryEntry.CountWords(x.Heading) + DiaryEntry.CountWords(x.PlainText));
                    stats.Add(new(Localized.L("StatisticsAmountWords"), words.ToString("N0", culture)));
                    stats.Add(new(Localized.L("StatisticsAverageWords"), ((double)words / entries.Count).ToString("N0", culture)));

                    List<int> ratings = entries.Where(x => x.Rating > 0).Select(x => x.Rating).ToList();
                    if (ratings.Count > 0)
                    {
                        stats.Add(new(Localized.L("StatisticsAverageRating"), ratings.Average().ToString("0.0", culture) + " ★"));
                    }

                    stats.Add(new(Localized.L("StatisticsAmountLocations"), entries.Count(x => x.HasLocation).ToString("N0", culture)));
                }

                int tags = db.ExecuteScalar<int>("SELECT COUNT(*) FROM Tags WHERE Type IN (?,?)", (int)DiaryTagType.Tag, (int)DiaryTagType.Passive);
                int people = db.ExecuteScalar<int>("SELECT COUNT(*) FROM Tags WHERE Type = ?", (int)DiaryTagType.Person);
                stats.Add(new(Localized.L("StatisticsAmountTags"), tags.ToString("N0", culture)));
                stats.Add(new(Localized.L("StatisticsAmountPeople"), people.ToString("N0", culture)));

                // Drawings count as pictures and every other stored kind as a file.
                Dictionary<MediaType, int> media = db.Query<MediaCount>("SELECT Type, COUNT(*) AS Amount FROM Media GROUP BY Type")
                    .GroupBy(x => (MediaType)x.Type switch
                    {
                        MediaType.Image or MediaType.Drawing => MediaType.Image,
                        MediaType.Video => MediaType.Video,
                        MediaType.Audio => MediaType.Audio,
                        _ => MediaType.File,
                    })
                    .ToDictionary(x => x.Key, x => x.Sum(y => y.Amount));
                foreach (MediaType type in new[] { MediaType.Image, MediaType.Video, MediaType.Audio, MediaType.File })
                {
                    stats.Add(new(DiaryMedia.NameForType(type), media.GetValueOrDefault(type).ToString("N0", culture)));
                }

                return stats;
            });
        }

        [Preserve(AllMembers = true)]
        sealed class MediaCount
        {
            public int Type { get; set; }
            public int Amount { get; set; }
        }

        // ---------- SQL helpers

        static long LastInsertRowId(SQLiteConnection db) => db.ExecuteScalar<long>("SELECT last_insert_rowid()");

        /// <summary>
        /// "?,?,?" for count values.
        /// </summary>
        static string Placeholders(int count) => string.Join(",", Enumerable.Repeat("?", count));

        /// <summary>
        /// A caller's column list for Entries, checked against the table's columns (it is put into
        /// the SQL, so nothing else may pass); the id is always included.
        /// </summary>
        static string CheckedEntryColumns(string columns)
        {
            if (string.IsNullOrWhiteSpace(columns))
            {
                return EntryColumns;
            }

            List<string> names = [];
            foreach (string column in columns.Split(','))
            {
                string name = EntryColumnNames.FirstOrDefault(x => x.Equals(column.Trim(), StringComparison.OrdinalIgnoreCase))
                              ?? throw new ArgumentException($"Unknown column of Entries: {column.Trim()}", nameof(columns));
                if (!names.Contains(name))
                {
                    names.Add(name);
                }
            }
            if (!names.Contains(nameof(DiaryEntry.DiaryEntryId)))
            {
                names.Insert(0, nameof(DiaryEntry.DiaryEntryId));
            }
            return string.Join(",", names);
        }

        /// <summary>
        /// The text for a LIKE pattern that matches it anywhere, with % _ and \ escaped (use with
        /// ESCAPE '\').
        /// </summary>
        static string LikeContains(string text) =>
            "%" + text.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_") + "%";
    }
}
