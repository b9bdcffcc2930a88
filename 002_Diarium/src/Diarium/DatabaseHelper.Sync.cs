using System.Collections.Concurrent;
using SQLite;

namespace Diarium
{
    static partial class DatabaseHelper
    {
        /// <summary>
        /// Applies a journal downloaded by the cloud sync. bytes is the downloaded journal file,
        /// already decrypted by the host's DownloadFile: a SQLite file as
        /// Migration.InitDatabaseForSync makes it (attachments without their data), gzip- or
        /// zip-compressed or not. The attachments this device lacks are fetched first through
        /// downloadMedia, which calls addMedia for each one it fetched (with Data set; from several
        /// threads).
        /// Without merge the local journal becomes the downloaded one (attachments that did not
        /// arrive are left out). With merge each entry is taken from the side that changed it since
        /// the last sync (PlanMerge), and the tags and templates only the download has are added.
        /// When some attachment could not be fetched, deleteMediaIndex removes the
        /// remote media index so the next upload writes it afresh. Returns merge: true when the
        /// merged journal still has to be uploaded.
        /// </summary>
        public static async Task<bool> ApplyDownloadedDatabaseAsync(byte[] bytes, SyncFeedbackHost host, bool merge,
            Func<Action<DiaryMedia>, List<DiaryMedia>, Task> downloadMedia, Func<Task> deleteMediaIndex)
        {
            byte[] database = Unpack(bytes);
            string path = App.DatabasePath + ".download";
            await System.IO.File.WriteAllBytesAsync(path, database).ConfigureAwait(false);
            try
            {
                List<DiaryMedia> remoteMedia;
                (HashSet<long> take, HashSet<long> delete) plan = default;
                using (SQLiteConnection remote = new(path, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.FullMutex, storeDateTimeAsTicks: true))
                {
                    int version = remote.ExecuteScalar<int>("PRAGMA user_version");
                    if (version > SchemaVersion)
                    {
                        throw new MigrationException($"The synced journal was written by a newer version of the app (schema {version}).");
                    }
                    Migration.MigrateIfNeeded(version, remote, "main", createIndex: false);
                    remoteMedia = remote.Query<DiaryMedia>($"SELECT {DiaryMedia.RowsWithoutData} FROM Media");
                    if (merge)
                    {
                        plan = await PlanMerge(Signatures(remote), host).ConfigureAwait(false);
                    }
                }

                HashSet<string> localMedia = Read(db => db.QueryScalars<string>("SELECT DiaryMediaId FROM Media WHERE Data IS NOT NULL").ToHashSet());
                List<DiaryMedia> toDownload = remoteMedia.Where(x => !localMedia.Contains(x.DiaryMediaId.ToString())).ToList();

                ConcurrentDictionary<Guid, DiaryMedia> downloaded = new();
                if (toDownload.Count > 0)
                {
                    await downloadMedia(media =>
                    {
                        if (media?.Data != null)
                        {
                            downloaded[media.DiaryMediaId] = media;
                        }
                    }, toDownload).ConfigureAwait(false);
                }

                lock (sync)
                {
                    SQLiteConnection db = Connection;
                    // ATTACH is not allowed inside a transaction, so it wraps it.
                    db.Execute("ATTACH DATABASE ? AS REMOTE", path);
                    try
                    {
                        db.RunInTransaction(() =>
                        {
                            if (merge)
                            {
                                MergeDownloaded(db, downloaded.Values, plan.take, plan.delete);
                            }
                            else
                            {
                                ReplaceWithDownloaded(db, downloaded.Values);
                            }
                        });
                    }
                    finally
                    {
                        db.Execute("DETACH DATABASE REMOTE");
                    }
                    DaysToReload.Add(DateTime.MinValue);
                }

                if (toDownload.Any(x => !downloaded.ContainsKey(x.DiaryMediaId)))
                {
                    await deleteMediaIndex().ConfigureAwait(false);
                }

                return merge;
            }
            finally
            {
                System.IO.File.Delete(path);
                System.IO.File.Delete(path + "-journal");
            }
        }

        /// <summary>
        /// The SQLite file inside a gzip or zip package (the first file of a zip), else the bytes
        /// themselves.
        /// </summary>
        static byte[] Unpack(byte[] bytes)
        {
            if (bytes is [0x1F, 0x8B, ..])
            {
                using System.IO.Compression.GZipStream gzip = new(new MemoryStream(bytes), System.IO.Compression.CompressionMode.Decompress);
                using MemoryStream unpacked = new();
                gzip.CopyTo(unpacked);
                return unpacked.ToArray();
            }

            if (bytes is [0x50, 0x4B, 0x03, 0x04, ..])
            {
                using System.IO.Compression.ZipArchive zip = new(new MemoryStream(bytes), System.IO.Compression.ZipArchiveMode.Read);
                using Stream entry = zip.Entries.First(x => x.Length > 0).Open();
                using MemoryStream unpacked = new();
                entry.CopyTo(unpacked);
                return unpacked.ToArray();
            }

            return bytes;
        }

        /// <summary>
        /// The local journal becomes the downloaded one; stored attachment data is kept for the
        /// attachments both have.
        /// </summary>
        static void ReplaceWithDownloaded(SQLiteConnection db, IEnumerable<DiaryMedia> downloaded)
        {
            db.Execute("DELETE FROM main.EntryTags");
            db.Execute("DELETE FROM main.Events");
            db.Execute("DELETE FROM main.Tags");
            db.Execute("DELETE FROM main.Templates");
            db.Execute("DELETE FROM main.Entries");

            db.Execute("INSERT INTO main.Entries(DiaryEntryId,Heading,Text,Rating,Latitude,Longitude) SELECT DiaryEntryId,Heading,Text,Rating,Latitude,Longitude FROM REMOTE.Entries");
            db.Execute("INSERT INTO main.Tags(DiaryTagId,Value,Type,Color,Icon) SELECT DiaryTagId,Value,Type,Color,Icon FROM REMOTE.Tags");
            db.Execute("INSERT INTO main.EntryTags(DiaryEntryId,DiaryTagId,TrackingValue) SELECT DiaryEntryId,DiaryTagId,TrackingValue FROM REMOTE.EntryTags");
            db.Execute("INSERT INTO main.Events(DiaryEventId,Type,Content,Tag,DiaryEntryId) SELECT DiaryEventId,Type,Content,Tag,DiaryEntryId FROM REMOTE.Events");
            db.Execute("INSERT INTO main.Templates(TemplateId,Name,Heading,Text,Tags) SELECT TemplateId,Name,Heading,Text,Tags FROM REMOTE.Templates");

            // Attachments: gone ones are removed, kept ones take the downloaded description.
            db.Execute("DELETE FROM main.Media WHERE DiaryMediaId NOT IN (SELECT DiaryMediaId FROM REMOTE.Media)");
            db.Execute("UPDATE main.Media SET (Type,Name,FileEnding,\"Index\",DiaryEntryId) = " +
                       "(SELECT r.Type,r.Name,r.FileEnding,r.\"Index\",r.DiaryEntryId FROM REMOTE.Media r WHERE r.DiaryMediaId = main.Media.DiaryMediaId)");
            foreach (DiaryMedia media in downloaded)
            {
                db.Execute("DELETE FROM main.Media WHERE DiaryMediaId = ?", media.DiaryMediaId.ToString());
                InsertMedia(db, media);
            }
        }

        /// <summary>The journal as this device last synced it (Migration.InitDatabaseForSync's copy): the base of a merge.</summary>
        internal static string SyncedCopyPath => App.DatabasePath + ".synced";

        /// <summary>Keeps the journal as it is now as the one this device and the cloud share (after an upload or download).</summary>
        public static void SaveSyncedCopy()
        {
            string path = SyncedCopyPath + ".new";
            System.IO.File.Delete(path);
            using (SQLiteConnection db = new(path))
            {
                Migration.InitDatabaseForSync(db);
            }
            System.IO.File.Move(path, SyncedCopyPath, true);
        }

        sealed class EntrySignature
        {
            public long Id { get; set; }
            public string Value { get; set; }
        }

        /// <summary>Each entry of a journal with its content, tags and events as one text, to see which entries differ.</summary>
        static Dictionary<long, string> Signatures(SQLiteConnection db) => db.Query<EntrySignature>(
            "SELECT e.DiaryEntryId AS Id, e.Heading || char(0) || e.Text || char(0) || e.Rating || char(0) || e.Latitude || char(0) || e.Longitude || char(0) || " +
            "ifnull((SELECT group_concat(t.Type || ':' || lower(t.Value) || ':' || ifnull(et.TrackingValue, ''), char(1) ORDER BY t.Type, lower(t.Value)) FROM EntryTags et JOIN Tags t ON t.DiaryTagId = et.DiaryTagId WHERE et.DiaryEntryId = e.DiaryEntryId), '') || char(0) || " +
            "ifnull((SELECT group_concat(v.Type || ':' || v.Content || ':' || ifnull(v.Tag, ''), char(1) ORDER BY v.DiaryEventId) FROM Events v WHERE v.DiaryEntryId = e.DiaryEntryId), '') AS Value FROM Entries e")
            .ToDictionary(x => x.Id, x => x.Value);

        /// <summary>
        /// Compares each entry here and in the download with the journal as last synced: the side
        /// that left an entry as it was takes the other side's change (an edit, a new entry or a
        /// deletion). Entries both sides changed differently are conflicts, for which the user picks
        /// a side (SyncFeedbackHost.AskConflictAction). Gives the entries to take from the download
        /// and the ones to delete here.
        /// </summary>
        static async Task<(HashSet<long> take, HashSet<long> delete)> PlanMerge(Dictionary<long, string> remote, SyncFeedbackHost host)
        {
            Dictionary<long, string> local = Read(Signatures), synced = [];
            if (System.IO.File.Exists(SyncedCopyPath))
            {
                using SQLiteConnection db = new(SyncedCopyPath, SQLiteOpenFlags.ReadOnly);
                synced = Signatures(db);
            }

            HashSet<long> take = [], delete = [], conflicts = [];
            foreach ((long id, string value) in remote)
            {
                synced.TryGetValue(id, out string was);
                if (!local.TryGetValue(id, out string mine) ? value != was : mine != value && (mine == was || value != was))
                {
                    (mine == null || mine == was ? take : conflicts).Add(id);
                }
            }
            foreach ((long id, string mine) in local)
            {
                if (!remote.ContainsKey(id) && synced.TryGetValue(id, out string was) && mine == was)
                {
                    delete.Add(id);
                }
            }

            if (conflicts.Count > 0 && await host.AskConflictAction(conflicts.Count).ConfigureAwait(false))
            {
                take.UnionWith(conflicts);
            }
            return (take, delete);
        }

        /// <summary>
        /// Keeps the local journal with the entries of take replaced by (or added from) the
        /// download's, with their tags, events and attachments, and the entries of delete removed;
        /// adds the tags and templates that only the download has.
        /// </summary>
        static void MergeDownloaded(SQLiteConnection db, IEnumerable<DiaryMedia> downloaded, HashSet<long> take, HashSet<long> delete)
        {
            db.Execute("DROP TABLE IF EXISTS temp.NewEntries");
            db.Execute("CREATE TEMP TABLE NewEntries(DiaryEntryId bigint primary key not null)");
            foreach (long id in take.Concat(delete))
            {
                if (take.Contains(id))
                {
                    db.Execute("INSERT INTO temp.NewEntries VALUES (?)", id);
                }
                else
                {
                    db.Execute("DELETE FROM main.Media WHERE DiaryEntryId = ?", id);
                }
                db.Execute("DELETE FROM main.EntryTags WHERE DiaryEntryId = ?", id);
                db.Execute("DELETE FROM main.Events WHERE DiaryEntryId = ?", id);
                db.Execute("DELETE FROM main.Entries WHERE DiaryEntryId = ?", id);
            }

            // Tags are matched by kind and name; the missing ones are added.
            db.Execute("INSERT INTO main.Tags(Value,Type,Color,Icon) SELECT r.Value,r.Type,r.Color,r.Icon FROM REMOTE.Tags r " +
                       "WHERE NOT EXISTS (SELECT 1 FROM main.Tags t WHERE t.Type = r.Type AND t.Value = r.Value COLLATE NOCASE)");

            db.Execute("INSERT INTO main.Entries(DiaryEntryId,Heading,Text,Rating,Latitude,Longitude) " +
                       "SELECT DiaryEntryId,Heading,Text,Rating,Latitude,Longitude FROM REMOTE.Entries WHERE DiaryEntryId IN (SELECT DiaryEntryId FROM temp.NewEntries)");
            db.Execute("INSERT INTO main.EntryTags(DiaryEntryId,DiaryTagId,TrackingValue) " +
                       "SELECT ret.DiaryEntryId, (SELECT t.DiaryTagId FROM main.Tags t JOIN REMOTE.Tags rt ON t.Type = rt.Type AND t.Value = rt.Value COLLATE NOCASE WHERE rt.DiaryTagId = ret.DiaryTagId LIMIT 1), ret.TrackingValue " +
                       "FROM REMOTE.EntryTags ret WHERE ret.DiaryEntryId IN (SELECT DiaryEntryId FROM temp.NewEntries) AND ret.DiaryTagId IN (SELECT DiaryTagId FROM REMOTE.Tags)");
            db.Execute("INSERT INTO main.Events(Type,Content,Tag,DiaryEntryId) " +
                       "SELECT Type,Content,Tag,DiaryEntryId FROM REMOTE.Events WHERE DiaryEntryId IN (SELECT DiaryEntryId FROM temp.NewEntries) ORDER BY DiaryEventId");
            db.Execute("INSERT INTO main.Templates(Name,Heading,Text,Tags) SELECT r.Name,r.Heading,r.Text,r.Tags FROM REMOTE.Templates r " +
                       "WHERE NOT EXISTS (SELECT 1 FROM main.Templates t WHERE t.Name = r.Name AND t.Text = r.Text)");

            // Fetched attachments whose entry is here now (the downloaded ones are new to this device).
            foreach (DiaryMedia media in downloaded)
            {
                if (EntryExists(db, media.DiaryEntryId) && db.ExecuteScalar<int>("SELECT COUNT(*) FROM main.Media WHERE DiaryMediaId = ?", media.DiaryMediaId.ToString()) == 0)
                {
                    InsertMedia(db, media);
                }
            }

            db.Execute("DROP TABLE temp.NewEntries");
        }
    }
}
