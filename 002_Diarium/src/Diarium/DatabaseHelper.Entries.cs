using System.Globalization;
using System.Text.RegularExpressions;
using SQLite;

namespace Diarium
{
    static partial class DatabaseHelper
    {
        // ---------- Reading entries

        /// <summary>
        /// The entry with exactly this id, with everything stored beside it (tags, events, media
        /// without their data), ready for the editor; null when there is none.
        /// </summary>
        public static DiaryEntry GetEntry(DateTime diaryEntryId) => Read(db =>
        {
            DiaryEntry entry = db.Query<DiaryEntry>($"SELECT {EntryColumns} FROM Entries WHERE DiaryEntryId = ?", diaryEntryId).FirstOrDefault();
            if (entry != null)
            {
                LoadRelations(db, entry);
            }
            return entry;
        });

        /// <summary>
        /// The entries with these ids (those that exist), newest first, with their tags.
        /// </summary>
        public static List<DiaryEntry> GetEntries(IEnumerable<DateTime> diaryEntryIds) => Read(db =>
        {
            List<DiaryEntry> entries = [];
            // In chunks that stay below SQLite's limit of bound parameters.
            foreach (long[] chunk in diaryEntryIds.Select(x => x.Ticks).Distinct().Chunk(500))
            {
                entries.AddRange(db.Query<DiaryEntry>($"SELECT {EntryColumns} FROM Entries WHERE DiaryEntryId IN ({Placeholders(chunk.Length)})", chunk.Cast<object>().ToArray()));
            }
            entries.Sort((a, b) => b.DiaryEntryId.CompareTo(a.DiaryEntryId));
            AttachListData(db, entries, loadTags: true, loadEvents: false);
            return entries;
        });

        /// <summary>
        /// Every entry, newest first, with its tags.
        /// </summary>
        public static List<DiaryEntry> GetAllEntries() => Read(db =>
        {
            List<DiaryEntry> entries = db.Query<DiaryEntry>($"SELECT {EntryColumns} FROM Entries ORDER BY DiaryEntryId DESC");
            AttachListData(db, entries, loadTags: true, loadEvents: false);
            return entries;
        });

        /// <summary>
        /// The entries from start up to (not including) end, oldest first; with their tags and, when
        /// asked, their stored events (weather and the like).
        /// </summary>
        public static List<DiaryEntry> EntriesBetweenDates(DateTime start, DateTime end, bool loadTags = true, bool loadEvents = false) => Read(db =>
        {
            List<DiaryEntry> entries = db.Query<DiaryEntry>($"SELECT {EntryColumns} FROM Entries WHERE DiaryEntryId >= ? AND DiaryEntryId < ? ORDER BY DiaryEntryId", start, end);
            AttachListData(db, entries, loadTags, loadEvents);
            return entries;
        });

        /// <summary>
        /// The days (midnight, as ticks) from start up to (not including) end that have an entry.
        /// </summary>
        public static List<long> LookupBetweenDates(DateTime start, DateTime end) => Read(db =>
            db.QueryScalars<long>("SELECT DISTINCT (DiaryEntryId / ?) * ? FROM Entries WHERE DiaryEntryId >= ? AND DiaryEntryId < ?",
                TicksPerDay, TicksPerDay, start, end));

        /// <summary>
        /// The ids of the day's entries, earliest first.
        /// </summary>
        public static List<DateTime> LookupForDay(DateTime day) => Read(db =>
            db.QueryScalars<long>("SELECT DiaryEntryId FROM Entries WHERE DiaryEntryId >= ? AND DiaryEntryId < ? ORDER BY DiaryEntryId", day.Date, day.Date.AddDays(1))
              .Select(x => new DateTime(x)).ToList());

        /// <summary>
        /// The entries of the seven days from weekStart (without their text), earliest first; whether
        /// they have a picture is left unknown (LoadFirstPicForEntries finds out).
        /// </summary>
        public static List<DiaryEntry> LookupForWeek(DateTime weekStart) => Read(db =>
            db.Query<DiaryEntry>($"SELECT {EntryColumnsWithoutText} FROM Entries WHERE DiaryEntryId >= ? AND DiaryEntryId < ? ORDER BY DiaryEntryId",
                weekStart.Date, weekStart.Date.AddDays(7)));

        /// <summary>
        /// The day's entries, earliest first, with only the given columns of Entries (comma
        /// separated; the id is always read).
        /// </summary>
        public static List<DiaryEntry> GetEntriesOfDay(DateTime day, string columns = EntryColumns)
        {
            string checkedColumns = CheckedEntryColumns(columns);
            return Read(db => db.Query<DiaryEntry>($"SELECT {checkedColumns} FROM Entries WHERE DiaryEntryId >= ? AND DiaryEntryId < ? ORDER BY DiaryEntryId",
                day.Date, day.Date.AddDays(1)));
        }

        /// <summary>
        /// The entries from the day of start to the day of end (both included, without their text),
        /// each with its first picture (FirstImageMedia, with data) already read.
        /// </summary>
        public static List<DiaryEntry> GetDaysWithEntries(DateTime start, DateTime end) => Read(db =>
        {
            List<DiaryEntry> entries = db.Query<DiaryEntry>($"SELECT {EntryColumnsWithoutText} FROM Entries WHERE DiaryEntryId >= ? AND DiaryEntryId < ? ORDER BY DiaryEntryId",
                start.Date, end.Date.AddDays(1));
            if (entries.Count > 0)
            {
                Dictionary<DateTime, DiaryMedia> pictures = FirstImagesBetween(db, entries[0].DiaryEntryId, entries[^1].DiaryEntryId, withData: true);
                foreach (DiaryEntry entry in entries)
                {
                    entry.FirstImageMedia = pictures.GetValueOrDefault(entry.DiaryEntryId);
                }
            }
            return entries;
        });

        /// <summary>
        /// True when the calendar day of date has an entry.
        /// </summary>
        public static bool HasEntryAtDate(DateTime date) => Read(db =>
            db.ExecuteScalar<int>("SELECT EXISTS(SELECT 1 FROM Entries WHERE DiaryEntryId >= ? AND DiaryEntryId < ?)", date.Date, date.Date.AddDays(1)) == 1);

        /// <summary>
        /// True when an entry has exactly this id.
        /// </summary>
        public static bool HasEntryAtDateTime(DateTime diaryEntryId) => Read(db => EntryExists(db, diaryEntryId));

        static bool EntryExists(SQLiteConnection db, DateTime diaryEntryId) =>
            db.ExecuteScalar<int>("SELECT EXISTS(SELECT 1 FROM Entries WHERE DiaryEntryId = ?)", diaryEntryId) == 1;

        /// <summary>
        /// The nearest entry after date (forward) or before it (backward) on the same day (the day
        /// the search starts in: for a backward search from midnight, the day before); that day's
        /// midnight when there is none. The "today" shortcut passes tomorrow's midnight backward and
        /// so opens today's latest entry, or today.
        /// </summary>
        public static DateTime GetNextDate(DateTime date, bool forward)
        {
            DateTime day = forward ? date.Date : date.AddTicks(-1).Date;
            long ticks = Read(db => forward
                ? db.ExecuteScalar<long>("SELECT MIN(DiaryEntryId) FROM Entries WHERE DiaryEntryId > ? AND DiaryEntryId < ?", date, day.AddDays(1))
                : db.ExecuteScalar<long>("SELECT MAX(DiaryEntryId) FROM Entries WHERE DiaryEntryId < ? AND DiaryEntryId >= ?", date, day));
            return ticks > 0 ? new DateTime(ticks) : day;
        }

        /// <summary>
        /// Up to count entries picked at random (for the flashback widget).
        /// </summary>
        public static List<DiaryEntry> GetRandomEntries(int count) => Read(db =>
            db.Query<DiaryEntry>($"SELECT {EntryColumns} FROM Entries ORDER BY RANDOM() LIMIT ?", count));

        // ---------- On this day

        /// <summary>
        /// SQL for "written on the day and month of ? in an earlier year": the day number of the
        /// ticks (days since 0001-01-01) plus the Julian day of 0001-01-01 gives the date.
        /// </summary>
        const string OnThisDayCondition = "DiaryEntryId < ? AND strftime('%m-%d', 1721425.5 + DiaryEntryId / 864000000000) = ?";

        static object[] OnThisDayArgs(DateTime date) => [date.Date, date.ToString("MM'-'dd", CultureInfo.InvariantCulture)];

        /// <summary>
        /// The entries of earlier years on the day and month of date, newest first, with only the
        /// given columns of Entries.
        /// </summary>
        public static List<DiaryEntry> GetOnThisDay(DateTime date, string columns = EntryColumns)
        {
            string checkedColumns = CheckedEntryColumns(columns);
            return Read(db => db.Query<DiaryEntry>($"SELECT {checkedColumns} FROM Entries WHERE {OnThisDayCondition} ORDER BY DiaryEntryId DESC", OnThisDayArgs(date)));
        }

        /// <summary>
        /// The entries of earlier years on the day and month of date, newest first, with their
        /// tags.
        /// </summary>
        public static List<DiaryEntry> GetOnThisDayEntries(DateTime date) => Read(db =>
        {
            List<DiaryEntry> entries = db.Query<DiaryEntry>($"SELECT {EntryColumns} FROM Entries WHERE {OnThisDayCondition} ORDER BY DiaryEntryId DESC", OnThisDayArgs(date));
            AttachListData(db, entries, loadTags: true, loadEvents: false);
            return entries;
        });

        /// <summary>
        /// The latest entry of an earlier year on the day and month of date, with its tags and media
        /// (the first picture with its data); null when there is none.
        /// </summary>
        public static DiaryEntry GetOnThisDayEntry(DateTime date) => Read(db =>
        {
            DiaryEntry entry = db.Query<DiaryEntry>($"SELECT {EntryColumns} FROM Entries WHERE {OnThisDayCondition} ORDER BY DiaryEntryId DESC LIMIT 1", OnThisDayArgs(date)).FirstOrDefault();
            if (entry == null)
            {
                return null;
            }

            LoadRelations(db, entry);
            DiaryMedia picture = entry.Media.Where(x => (MediaType)x.Type == MediaType.Image).MinBy(x => x.Index);
            if (picture != null)
            {
                picture.Data = db.ExecuteScalar<byte[]>("SELECT Data FROM Media WHERE DiaryMediaId = ?", picture.DiaryMediaId);
            }
            return entry;
        });

        /// <summary>
        /// For the on-this-day notification: count is the number of entries of earlier years on the
        /// day and month of date; when it is exactly one, that entry is returned (else null).
        /// </summary>
        public static OnThisDayDiaryEntry GetOnThisDayEntry(DateTime date, out int count)
        {
            object[] args = OnThisDayArgs(date);
            (int found, OnThisDayDiaryEntry entry) = Read(db =>
            {
                int amount = db.ExecuteScalar<int>($"SELECT COUNT(*) FROM Entries WHERE {OnThisDayCondition}", args);
                if (amount != 1)
                {
                    return (amount, (OnThisDayDiaryEntry)null);
                }

                OnThisDayDiaryEntry single = db.Query<OnThisDayDiaryEntry>(
                    $"SELECT e.DiaryEntryId, e.Heading, e.Text, (SELECT m.Data FROM Media m WHERE m.DiaryEntryId = e.DiaryEntryId AND m.Type = ? ORDER BY m.\"Index\" LIMIT 1) AS Data " +
                    $"FROM Entries e WHERE {OnThisDayCondition}",
                    [(int)MediaType.Image, .. args]).FirstOrDefault();
                return (amount, single);
            });
            count = found;
            return entry;
        }

        // ---------- Map

        /// <summary>
        /// The entries that have a location (without their text), whether they have a picture
        /// known. Empties DaysToReload, since this is the map's full reload.
        /// </summary>
        public static Task<List<DiaryEntry>> GetGeotaggedEntries() => Task.Run(() => Read(db =>
        {
            DaysToReload.Clear();
            List<DiaryEntry> entries = db.Query<DiaryEntry>($"SELECT {EntryColumnsWithoutText} FROM Entries WHERE NOT (Latitude = 0 AND Longitude = 0) ORDER BY DiaryEntryId");
            AttachPreviewFlags(db, entries);
            return entries;
        }));

        /// <summary>
        /// Where the map opens: the middle of the place (a cell of about 10 km) with the most
        /// geotagged entries, the latest breaking ties; null when no entry has a location.
        /// </summary>
        public static EntryLocation GetMapCenter() => Read(db =>
        {
            GroupedLocation place = db.Query<GroupedLocation>(
                "SELECT AVG(Latitude) AS Lat, AVG(Longitude) AS Lon FROM Entries WHERE NOT (Latitude = 0 AND Longitude = 0) " +
                "GROUP BY ROUND(Latitude, 1), ROUND(Longitude, 1) ORDER BY COUNT(*) DESC, MAX(DiaryEntryId) DESC LIMIT 1").FirstOrDefault();
            return place == null ? null : new EntryLocation { Latitude = place.Lat, Longitude = place.Lon };
        });

        // ---------- Writing entries

        /// <summary>
        /// Stores the entry (a new row or the changes of its row). For a new entry, or one read
        /// with GetEntry, its tags, events and media are written to match Tags, Events and Media
        /// (new tags are created, media without changes keep their stored data). Clears
        /// PendingChanges.
        /// </summary>
        public static void SaveEntry(DiaryEntry entry)
        {
            entry.Heading ??= "";
            entry.Text ??= "";

            Write(db =>
            {
                bool exists = db.Execute("UPDATE Entries SET Heading = ?, Text = ?, Rating = ?, Latitude = ?, Longitude = ? WHERE DiaryEntryId = ?",
                    entry.Heading, entry.Text, entry.Rating, entry.Latitude, entry.Longitude, entry.DiaryEntryId) > 0;
                if (!exists)
                {
                    db.Execute("INSERT INTO Entries(DiaryEntryId,Heading,Text,Rating,Latitude,Longitude) VALUES (?,?,?,?,?,?)",
                        entry.DiaryEntryId, entry.Heading, entry.Text, entry.Rating, entry.Latitude, entry.Longitude);
                }

                if (!exists || entry.RelationsLoaded)
                {
                    WriteTags(db, entry);
                    WriteEvents(db, entry);
                    WriteMedia(db, entry);
                    entry.RelationsLoaded = true;
                }

                MarkChanged(entry.DiaryEntryId);
            });

            entry.PendingChanges = false;
            entry.ResetPreview();
        }

        static void WriteTags(SQLiteConnection db, DiaryEntry entry)
        {
            db.Execute("DELETE FROM EntryTags WHERE DiaryEntryId = ?", entry.DiaryEntryId);
            HashSet<long> written = [];
            foreach (DiaryTag tag in entry.Tags)
            {
                EnsureTagStored(db, tag);
                if (written.Add(tag.DiaryTagId))
                {
                    db.Execute("INSERT INTO EntryTags(DiaryEntryId,DiaryTagId,TrackingValue) VALUES (?,?,?)", entry.DiaryEntryId, tag.DiaryTagId, tag.TrackingValue);
                }
            }
        }

        static void WriteEvents(SQLiteConnection db, DiaryEntry entry)
        {
            db.Execute("DELETE FROM Events WHERE DiaryEntryId = ?", entry.DiaryEntryId);
            foreach (DiaryEvent diaryEvent in entry.Events)
            {
                diaryEvent.DiaryEntryId = entry.DiaryEntryId;
                db.Execute("INSERT INTO Events(Type,Content,Tag,DiaryEntryId) VALUES (?,?,?,?)",
                    (int)diaryEvent.Type, diaryEvent.Content ?? "", diaryEvent.Tag, diaryEvent.DiaryEntryId);
                diaryEvent.DiaryEventId = LastInsertRowId(db);
            }
        }

        static void WriteMedia(SQLiteConnection db, DiaryEntry entry)
        {
            if (entry.Media == null)
            {
                return;
            }

            HashSet<string> stored = db.QueryScalars<string>("SELECT DiaryMediaId FROM Media WHERE DiaryEntryId = ?", entry.DiaryEntryId).ToHashSet();
            HashSet<string> kept = [];
            foreach (DiaryMedia media in entry.Media)
            {
                if (media.DiaryMediaId == Guid.Empty)
                {
                    media.DiaryMediaId = Guid.NewGuid();
                }
                media.DiaryEntryId = entry.DiaryEntryId;
                media.DiaryEntry ??= entry;
                string id = media.DiaryMediaId.ToString();
                kept.Add(id);

                if (!stored.Contains(id))
                {
                    InsertMedia(db, media);
                }
                else if (media.PendingChanges)
                {
                    db.Execute("UPDATE Media SET Type = ?, Name = ?, FileEnding = ?, \"Index\" = ?, DiaryEntryId = ? WHERE DiaryMediaId = ?",
                        media.Type, media.Name ?? "", media.FileEnding ?? "", media.Index, media.DiaryEntryId, id);
                    if (media.Data != null)
                    {
                        db.Execute("UPDATE Media SET Data = ? WHERE DiaryMediaId = ?", media.Data, id);
                    }
                }
                media.PendingChanges = false;
            }

            foreach (string id in stored.Except(kept))
            {
                db.Execute("DELETE FROM Media WHERE DiaryMediaId = ?", id);
            }
        }

        /// <summary>
        /// Deletes the entry with its tag relations, events and media.
        /// </summary>
        public static void DeleteEntry(DiaryEntry entry) => DeleteEntry(entry.DiaryEntryId);

        public static void DeleteEntry(DateTime diaryEntryId)
        {
            Write(db =>
            {
                db.Execute("DELETE FROM EntryTags WHERE DiaryEntryId = ?", diaryEntryId);
                db.Execute("DELETE FROM Events WHERE DiaryEntryId = ?", diaryEntryId);
                db.Execute("DELETE FROM Media WHERE DiaryEntryId = ?", diaryEntryId);
                db.Execute("DELETE FROM Entries WHERE DiaryEntryId = ?", diaryEntryId);
                MarkChanged(diaryEntryId);
            });
        }

        /// <summary>
        /// Moves the entry to another date and time (its stored row and everything beside it, when
        /// stored). False, and nothing changes, when another entry has that id.
        /// </summary>
        public static bool ChangeEntryDate(DiaryEntry entry, DateTime newDiaryEntryId)
        {
            DateTime oldId = entry.DiaryEntryId;
            if (oldId == newDiaryEntryId)
            {
                return true;
            }

            bool moved = Write(db =>
            {
                if (EntryExists(db, newDiaryEntryId))
                {
                    return false;
                }

                foreach (string table in new[] { "EntryTags", "Events", "Media", "Entries" })
                {
                    db.Execute($"UPDATE {table} SET DiaryEntryId = ? WHERE DiaryEntryId = ?", newDiaryEntryId, oldId);
                }
                MarkChanged(oldId);
                MarkChanged(newDiaryEntryId);
                return true;
            });

            if (moved)
            {
                entry.DiaryEntryId = newDiaryEntryId;
                entry.Events.ForEach(x => x.DiaryEntryId = newDiaryEntryId);
                entry.Media?.ForEach(x => x.DiaryEntryId = newDiaryEntryId);
            }
            return moved;
        }

        /// <summary>
        /// Copies the entry (text, rating, location, tags, events and media) to the next free
        /// minute after it, then hands the copy, read back, to onDuplicated.
        /// </summary>
        public static void DuplicateEntry(DiaryEntry entry, Action<DiaryEntry> onDuplicated)
        {
            DateTime sourceId = entry.DiaryEntryId;
            DateTime newId = Write(db =>
            {
                DateTime id = sourceId.AddMinutes(1);
                while (EntryExists(db, id))
                {
                    id = id.AddMinutes(1);
                }

                if (db.Execute("INSERT INTO Entries(DiaryEntryId,Heading,Text,Rating,Latitude,Longitude) SELECT ?,Heading,Text,Rating,Latitude,Longitude FROM Entries WHERE DiaryEntryId = ?", id, sourceId) == 0)
                {
                    // Not stored yet: the copy is made from what is in memory.
                    db.Execute("INSERT INTO Entries(DiaryEntryId,Heading,Text,Rating,Latitude,Longitude) VALUES (?,?,?,?,?,?)",
                        id, entry.Heading ?? "", entry.Text ?? "", entry.Rating, entry.Latitude, entry.Longitude);
                    foreach (DiaryTag tag in entry.Tags)
                    {
                        EnsureTagStored(db, tag);
                        db.Execute("INSERT INTO EntryTags(DiaryEntryId,DiaryTagId,TrackingValue) VALUES (?,?,?)", id, tag.DiaryTagId, tag.TrackingValue);
                    }
                }
                else
                {
                    db.Execute("INSERT INTO EntryTags(DiaryEntryId,DiaryTagId,TrackingValue) SELECT ?,DiaryTagId,TrackingValue FROM EntryTags WHERE DiaryEntryId = ?", id, sourceId);
                    db.Execute("INSERT INTO Events(Type,Content,Tag,DiaryEntryId) SELECT Type,Content,Tag,? FROM Events WHERE DiaryEntryId = ? ORDER BY DiaryEventId", id, sourceId);
                    foreach (string mediaId in db.QueryScalars<string>("SELECT DiaryMediaId FROM Media WHERE DiaryEntryId = ?", sourceId))
                    {
                        db.Execute("INSERT INTO Media(DiaryMediaId,Type,Data,Name,FileEnding,\"Index\",DiaryEntryId) SELECT ?,Type,Data,Name,FileEnding,\"Index\",? FROM Media WHERE DiaryMediaId = ?",
                            Guid.NewGuid().ToString(), id, mediaId);
                    }
                }

                MarkChanged(id);
                return id;
            });

            onDuplicated?.Invoke(GetEntry(newId));
        }

        // ---------- Search

        /// <summary>
        /// The entries that pass the filter and, for a non-empty text, contain it (ignoring case) in
        /// heading, text, tag names or tracker values, grouped by month, newest first; each found
        /// entry carries the search as SearchRegex.
        /// </summary>
        public static List<DateGroup> SearchEntries(string text, SearchFilter filter)
        {
            filter ??= new SearchFilter();
            string term = text?.Trim() ?? "";

            List<string> conditions = [];
            List<object> args = [];

            // Rating: filter.Rating[n] allows n stars (0 = none).
            if (filter.Rating.Any(x => !x))
            {
                List<object> allowed = Enumerable.Range(0, filter.Rating.Length).Where(x => filter.Rating[x]).Cast<object>().ToList();
                if (allowed.Count == 0)
                {
                    return [];
                }
                conditions.Add($"Rating IN ({Placeholders(allowed.Count)})");
                args.AddRange(allowed);
            }

            // Location.
            if (!filter.HasLoc && !filter.HasNoLoc)
            {
                return [];
            }
            if (!filter.HasLoc)
            {
                conditions.Add("(Latitude = 0 AND Longitude = 0)");
            }
            if (!filter.HasNoLoc)
            {
                conditions.Add("NOT (Latitude = 0 AND Longitude = 0)");
            }

            // Tags: none at all, or the chosen ones (all of them, or any).
            if (filter.HasNoTags)
            {
                conditions.Add("NOT EXISTS (SELECT 1 FROM EntryTags et WHERE et.DiaryEntryId = Entries.DiaryEntryId)");
            }
            else if (filter.TagFilter.Count > 0)
            {
                List<object> tagIds = filter.TagFilter.Distinct().Cast<object>().ToList();
                if (filter.TagFilterAndOperator)
                {
                    conditions.Add($"(SELECT COUNT(DISTINCT et.DiaryTagId) FROM EntryTags et WHERE et.DiaryEntryId = Entries.DiaryEntryId AND et.DiaryTagId IN ({Placeholders(tagIds.Count)})) = ?");
                    args.AddRange(tagIds);
                    args.Add(tagIds.Count);
                }
                else
                {
                    conditions.Add($"EXISTS (SELECT 1 FROM EntryTags et WHERE et.DiaryEntryId = Entries.DiaryEntryId AND et.DiaryTagId IN ({Placeholders(tagIds.Count)}))");
                    args.AddRange(tagIds);
                }
            }

            SearchTermOptions options = null;
            if (term.Length > 0)
            {
                options = new SearchTermOptions(term)
                {
                    Regex = new Regex(Regex.Escape(term), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant),
                };

                // SQLite folds only ASCII case, so LIKE narrows the rows only when that is enough;
                // the exact test on the plain text follows below in any case.
                if (options.SqliteSafe)
                {
                    string plain = LikeContains(options.SearchTerm);
                    conditions.Add("(Heading LIKE ? ESCAPE '\\' OR Text LIKE ? ESCAPE '\\' OR DiaryEntryId IN " +
                                   "(SELECT et.DiaryEntryId FROM EntryTags et JOIN Tags t ON t.DiaryTagId = et.DiaryTagId WHERE t.Value LIKE ? ESCAPE '\\' OR et.TrackingValue LIKE ? ESCAPE '\\'))");
                    args.AddRange([plain, LikeContains(options.HtmlSearchTerm), plain, plain]);
                }
            }

            string where = conditions.Count == 0 ? "" : " WHERE " + string.Join(" AND ", conditions);
            List<DiaryEntry> entries = Read(db =>
            {
                List<DiaryEntry> found = db.Query<DiaryEntry>($"SELECT {EntryColumns} FROM Entries{where} ORDER BY DiaryEntryId DESC", args.ToArray());
                AttachListData(db, found, loadTags: true, loadEvents: false);
                return found;
            });

            if (options != null)
            {
                Regex regex = options.Regex;
                entries = entries.Where(x => regex.IsMatch(x.Heading ?? "") || regex.IsMatch(x.PlainText)
                                             || x.Tags.Any(t => regex.IsMatch(t.Value ?? "") || regex.IsMatch(t.TrackingValue ?? "")))
                                 .ToList();
                entries.ForEach(x => x.SearchRegex = regex);
            }

            return Helper.ToDateGroupList(entries);
        }

        // ---------- Loading what lies beside entries

        /// <summary>
        /// Reads the entry's tags, events and media (without data) into it.
        /// </summary>
        static void LoadRelations(SQLiteConnection db, DiaryEntry entry)
        {
            entry.Tags = QueryTags(db, "et.DiaryEntryId = ?", entry.DiaryEntryId).Cast<DiaryTag>().ToList();

            entry.Events = QueryEvents(db, "DiaryEntryId = ?", entry.DiaryEntryId);
            entry.AllEvents.ReplaceRange(entry.Events);

            entry.Media = QueryMedia(db, entry, withData: false, imagesOnly: false);
            entry.AllMedia.ReplaceRange(entry.Media);
            entry.HasPreviewPic = entry.Media.Any(x => (MediaType)x.Type == MediaType.Image);
            entry.RelationsLoaded = true;
        }

        /// <summary>
        /// For a list of entries: their tags and, when asked, their stored events, each read with
        /// one query over the range of their ids; also whether they have a picture.
        /// </summary>
        static void AttachListData(SQLiteConnection db, List<DiaryEntry> entries, bool loadTags, bool loadEvents)
        {
            if (entries.Count == 0)
            {
                return;
            }

            Dictionary<DateTime, DiaryEntry> byId = entries.ToDictionary(x => x.DiaryEntryId);
            DateTime first = byId.Keys.Min();
            DateTime last = byId.Keys.Max();

            if (loadTags)
            {
                foreach (QueryTag tag in QueryTags(db, "et.DiaryEntryId >= ? AND et.DiaryEntryId <= ?", first, last))
                {
                    if (byId.TryGetValue(tag.DiaryEntryId, out DiaryEntry entry))
                    {
                        entry.Tags.Add(tag);
                    }
                }
            }

            if (loadEvents)
            {
                foreach (DiaryEvent diaryEvent in QueryEvents(db, "DiaryEntryId >= ? AND DiaryEntryId <= ?", first, last))
                {
                    if (byId.TryGetValue(diaryEvent.DiaryEntryId, out DiaryEntry entry))
                    {
                        entry.Events.Add(diaryEvent);
                        entry.AllEvents.Add(diaryEvent);
                    }
                }
            }

            AttachPreviewFlags(db, entries);
        }

        /// <summary>
        /// The tags of the entries the condition on EntryTags (et) picks, each with its relation's
        /// tracker value and entry id; by kind, then name.
        /// </summary>
        static List<QueryTag> QueryTags(SQLiteConnection db, string where, params object[] args) =>
            db.Query<QueryTag>(
                "SELECT t.DiaryTagId, t.Value, t.Type, t.Color, t.Icon, et.TrackingValue, et.DiaryEntryId FROM EntryTags et JOIN Tags t ON t.DiaryTagId = et.DiaryTagId " +
                $"WHERE {where} ORDER BY t.Type, t.Value COLLATE NOCASE", args);

        /// <summary>
        /// The stored events the condition picks, in the order they were written.
        /// </summary>
        static List<DiaryEvent> QueryEvents(SQLiteConnection db, string where, params object[] args) =>
            db.Query<DiaryEvent>($"SELECT DiaryEventId, Type, Content, Tag, DiaryEntryId FROM Events WHERE {where} ORDER BY DiaryEventId", args);

        /// <summary>
        /// Sets HasPreviewPic of the entries from one look at the media index.
        /// </summary>
        static void AttachPreviewFlags(SQLiteConnection db, List<DiaryEntry> entries)
        {
            if (entries.Count == 0)
            {
                return;
            }

            HashSet<long> withPicture = db.QueryScalars<long>("SELECT DISTINCT DiaryEntryId FROM Media WHERE Type = ? AND DiaryEntryId >= ? AND DiaryEntryId <= ?",
                (int)MediaType.Image, entries.Min(x => x.DiaryEntryId), entries.Max(x => x.DiaryEntryId)).ToHashSet();
            foreach (DiaryEntry entry in entries)
            {
                entry.HasPreviewPic = withPicture.Contains(entry.DiaryEntryId.Ticks);
            }
        }
    }
}
