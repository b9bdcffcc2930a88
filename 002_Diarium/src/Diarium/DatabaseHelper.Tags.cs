using System.Globalization;
using MeltaRo;
using SQLite;

namespace Diarium
{
    static partial class DatabaseHelper
    {
        /// <summary>
        /// Tags with how often (Occurrences) and how recently (MaxDiaryEntryId, ticks) they are
        /// used; append WHERE, GROUP BY t.DiaryTagId and ORDER BY.
        /// </summary>
        const string TagsWithUsage =
            "SELECT t.DiaryTagId, t.Value, t.Type, t.Color, t.Icon, COUNT(et.DiaryEntryId) AS Occurrences, IFNULL(MAX(et.DiaryEntryId), 0) AS MaxDiaryEntryId " +
            "FROM Tags t LEFT JOIN EntryTags et ON et.DiaryTagId = t.DiaryTagId";

        /// <summary>
        /// The tag with that id (with its usage), null when there is none.
        /// </summary>
        public static DiaryTag FindTag(long diaryTagId) => Read(db =>
            db.Query<DiaryTag>($"{TagsWithUsage} WHERE t.DiaryTagId = ? GROUP BY t.DiaryTagId", diaryTagId).FirstOrDefault());

        /// <summary>
        /// The tags of the given kinds (all kinds when none are given) with their usage, by name.
        /// </summary>
        public static List<DiaryTag> GetAllTags(params DiaryTagType[] types) => Read(db =>
        {
            string where = types is { Length: > 0 } ? $" WHERE t.Type IN ({Placeholders(types.Length)})" : "";
            return db.Query<DiaryTag>($"{TagsWithUsage}{where} GROUP BY t.DiaryTagId ORDER BY t.Value COLLATE NOCASE, t.DiaryTagId",
                types?.Select(x => (object)(int)x).ToArray() ?? []);
        });

        /// <summary>
        /// Every tag, person and tracker, by name.
        /// </summary>
        public static List<DiaryTag> GetAllTagsAlphabetically() => GetAllTags();

        /// <summary>
        /// Every tag by name, without those given (compared by id).
        /// </summary>
        public static List<DiaryTag> GetAllTagsAlphabeticallyExcept(IEnumerable<DiaryTag> except)
        {
            HashSet<long> ids = except.Select(x => x.DiaryTagId).ToHashSet();
            return GetAllTags().Where(x => !ids.Contains(x.DiaryTagId)).ToList();
        }

        /// <summary>
        /// The plain tags, people and passive activities the entry does not have, in the chosen tag
        /// order (trackers need a value, so they are added elsewhere).
        /// </summary>
        public static List<DiaryTag> GetAddableTagsForEntry(DiaryEntry entry)
        {
            HashSet<long> has = entry.Tags.Select(x => x.DiaryTagId).ToHashSet();
            List<DiaryTag> tags = GetAllTags(DiaryTagType.Tag, DiaryTagType.Person, DiaryTagType.Passive).Where(x => !has.Contains(x.DiaryTagId)).ToList();
            tags.Sort();
            return tags;
        }

        /// <summary>
        /// The entries that carry the tag, grouped by month, newest first.
        /// </summary>
        public static List<DateGroup> GetEntriesByTag(DiaryTag tag)
        {
            List<DiaryEntry> entries = Read(db =>
            {
                List<DiaryEntry> found = db.Query<DiaryEntry>(
                    $"SELECT {EntryColumns} FROM Entries WHERE DiaryEntryId IN (SELECT DiaryEntryId FROM EntryTags WHERE DiaryTagId = ?) ORDER BY DiaryEntryId DESC", tag.DiaryTagId);
                AttachListData(db, found, loadTags: true, loadEvents: false);
                return found;
            });
            return Helper.ToDateGroupList(entries);
        }

        // ---------- Tags of an entry

        /// <summary>
        /// Adds the tags (people from the people dialog) to the entry; new ones are created first.
        /// A stored entry gets the relations at once, an unsaved one when it is saved.
        /// </summary>
        public static void SaveTags(DiaryEntry entry, List<DiaryTag> tags)
        {
            Write(db =>
            {
                foreach (DiaryTag tag in tags)
                {
                    EnsureTagStored(db, tag);
                }
                entry.AddTags(tags);

                if (EntryExists(db, entry.DiaryEntryId))
                {
                    foreach (DiaryTag tag in tags)
                    {
                        WriteRelation(db, entry.DiaryEntryId, tag.DiaryTagId, tag.TrackingValue);
                    }
                }
            });
        }

        /// <summary>
        /// Gives the entry the tag (with a tracker's value, else null), replacing a relation it had
        /// to that tag, then calls onDone. Stored at once when the entry is stored.
        /// </summary>
        public static void AddTagRelation(DiaryEntry entry, long diaryTagId, string trackingValue, Action onDone)
        {
            DiaryTag tag = FindTag(diaryTagId);
            if (tag == null)
            {
                return;
            }

            tag.TrackingValue = trackingValue;
            Write(db =>
            {
                if (EntryExists(db, entry.DiaryEntryId))
                {
                    WriteRelation(db, entry.DiaryEntryId, diaryTagId, trackingValue);
                }
                else
                {
                    entry.PendingChanges = true;
                }
            });

            entry.Tags.RemoveAll(x => x.DiaryTagId == diaryTagId);
            entry.Tags.Add(tag);
            entry.RaisePropertyChanged(nameof(DiaryEntry.Tags));
            onDone?.Invoke();
        }

        /// <summary>
        /// Takes the tag off the entry, then calls onDone. Stored at once when the entry is stored.
        /// </summary>
        public static void DeleteTagRelation(DiaryEntry entry, long diaryTagId, Action onDone)
        {
            Write(db =>
            {
                if (db.Execute("DELETE FROM EntryTags WHERE DiaryEntryId = ? AND DiaryTagId = ?", entry.DiaryEntryId, diaryTagId) == 0 && !EntryExists(db, entry.DiaryEntryId))
                {
                    entry.PendingChanges = true;
                }
            });

            entry.Tags.RemoveAll(x => x.DiaryTagId == diaryTagId);
            entry.RaisePropertyChanged(nameof(DiaryEntry.Tags));
            onDone?.Invoke();
        }

        static void WriteRelation(SQLiteConnection db, DateTime diaryEntryId, long diaryTagId, string trackingValue)
        {
            db.Execute("DELETE FROM EntryTags WHERE DiaryEntryId = ? AND DiaryTagId = ?", diaryEntryId, diaryTagId);
            db.Execute("INSERT INTO EntryTags(DiaryEntryId,DiaryTagId,TrackingValue) VALUES (?,?,?)", diaryEntryId, diaryTagId, trackingValue);
        }

        // ---------- Trackers

        /// <summary>
        /// Creates a tracker (for example a star or emoji rating) named name; an existing one of the
        /// same kind and name is returned instead.
        /// </summary>
        public static DiaryTag AddTrackableTag(string name, DiaryTagType type)
        {
            DiaryTag tag = DiaryTag.New(name ?? "", type);
            Write(db => EnsureTagStored(db, tag));
            return tag;
        }

        /// <summary>
        /// Gives the entry the tracker with a value: numbers are stored in invariant form ("1234.5"),
        /// other values trimmed.
        /// </summary>
        public static void AddTrackableTagRelation(DiaryTag tag, DiaryEntry entry, string value)
        {
            if (tag.DiaryTagId == 0)
            {
                Write(db => EnsureTagStored(db, tag));
            }

            string stored = value?.Trim() ?? "";
            if (tag.TypeEnum == DiaryTagType.TrackNumber && Tools.TryParse(stored, true, out decimal number))
            {
                stored = number.ToString(CultureInfo.InvariantCulture);
            }

            AddTagRelation(entry, tag.DiaryTagId, stored, null);
        }

        /// <summary>
        /// The values the tracker was given so far, one tag per distinct value, most recent first
        /// (Occurrences and MaxDiaryEntryId per value).
        /// </summary>
        public static List<DiaryTag> GetAllRelationsForTag(DiaryTag tag) => Read(db =>
            db.Query<DiaryTag>(
                "SELECT t.DiaryTagId, t.Value, t.Type, t.Color, t.Icon, et.TrackingValue, COUNT(*) AS Occurrences, MAX(et.DiaryEntryId) AS MaxDiaryEntryId " +
                "FROM EntryTags et JOIN Tags t ON t.DiaryTagId = et.DiaryTagId WHERE et.DiaryTagId = ? AND IFNULL(et.TrackingValue, '') <> '' " +
                "GROUP BY et.TrackingValue ORDER BY MAX(et.DiaryEntryId) DESC", tag.DiaryTagId));

        // ---------- Editing tags

        /// <summary>
        /// Renames and recolours the tag (a null colour removes it). A new name that another tag of
        /// the same kind already has merges the two: the entries move to that tag, which takes the
        /// colour, and this one is deleted (tag then carries the other's id).
        /// </summary>
        public static void RenameTag(DiaryTag tag, string newName, string color)
        {
            string name = string.IsNullOrWhiteSpace(newName) ? tag.Value : newName.Trim();
            Write(db =>
            {
                long otherId = db.ExecuteScalar<long>("SELECT DiaryTagId FROM Tags WHERE Type = ? AND Value = ? COLLATE NOCASE AND DiaryTagId <> ? LIMIT 1",
                    tag.Type, name, tag.DiaryTagId);
                if (otherId != 0)
                {
                    db.Execute("UPDATE EntryTags SET DiaryTagId = ? WHERE DiaryTagId = ? AND DiaryEntryId NOT IN (SELECT DiaryEntryId FROM EntryTags WHERE DiaryTagId = ?)",
                        otherId, tag.DiaryTagId, otherId);
                    db.Execute("DELETE FROM EntryTags WHERE DiaryTagId = ?", tag.DiaryTagId);
                    db.Execute("DELETE FROM Tags WHERE DiaryTagId = ?", tag.DiaryTagId);
                    db.Execute("UPDATE Tags SET Value = ?, Color = ? WHERE DiaryTagId = ?", name, color, otherId);
                    tag.DiaryTagId = otherId;
                }
                else
                {
                    db.Execute("UPDATE Tags SET Value = ?, Color = ? WHERE DiaryTagId = ?", name, color, tag.DiaryTagId);
                }
            });

            tag.Value = name;
            tag.Color = color;
            tag.RaisePropertyChanged();
        }

        /// <summary>
        /// Deletes the tag and takes it off every entry.
        /// </summary>
        public static void DeleteTag(DiaryTag tag)
        {
            Write(db =>
            {
                db.Execute("DELETE FROM EntryTags WHERE DiaryTagId = ?", tag.DiaryTagId);
                db.Execute("DELETE FROM Tags WHERE DiaryTagId = ?", tag.DiaryTagId);
            });
        }

        /// <summary>
        /// Gives a new tag (id 0) its row, or the id of the stored tag of the same kind and name.
        /// </summary>
        static void EnsureTagStored(SQLiteConnection db, DiaryTag tag)
        {
            if (tag.DiaryTagId != 0)
            {
                return;
            }

            tag.Value = tag.Value?.Trim() ?? "";
            long id = db.ExecuteScalar<long>("SELECT DiaryTagId FROM Tags WHERE Type = ? AND Value = ? COLLATE NOCASE LIMIT 1", tag.Type, tag.Value);
            if (id == 0)
            {
                db.Execute("INSERT INTO Tags(Value,Type,Color,Icon) VALUES (?,?,?,?)", tag.Value, tag.Type, tag.Color, tag.Icon);
                id = LastInsertRowId(db);
            }
            tag.DiaryTagId = id;
        }
    }
}
