using SQLite;

namespace Diarium
{
    static partial class DatabaseHelper
    {
        const string MediaColumns = "DiaryMediaId,Type,Data,Name,FileEnding,\"Index\",DiaryEntryId";

        /// <summary>
        /// The entry's stored attachments in their order, linked to the entry; without their data
        /// (DiaryMedia.GetData reads it when needed) unless withData, and only the pictures when
        /// imagesOnly.
        /// </summary>
        public static IEnumerable<DiaryMedia> LoadMedia(DiaryEntry entry, bool withData, bool imagesOnly) =>
            Read(db => QueryMedia(db, entry, withData, imagesOnly));

        static List<DiaryMedia> QueryMedia(SQLiteConnection db, DiaryEntry entry, bool withData, bool imagesOnly)
        {
            string columns = withData ? MediaColumns : DiaryMedia.RowsWithoutData;
            List<DiaryMedia> media = imagesOnly
                ? db.Query<DiaryMedia>($"SELECT {columns} FROM Media WHERE DiaryEntryId = ? AND Type = ? ORDER BY \"Index\"", entry.DiaryEntryId, (int)MediaType.Image)
                : db.Query<DiaryMedia>($"SELECT {columns} FROM Media WHERE DiaryEntryId = ? ORDER BY \"Index\"", entry.DiaryEntryId);
            media.ForEach(x => x.DiaryEntry = entry);
            return media;
        }

        /// <summary>
        /// The stored bytes of an attachment, null when there are none.
        /// </summary>
        public static byte[] GetMediaData(string diaryMediaId) =>
            Read(db => db.ExecuteScalar<byte[]>("SELECT Data FROM Media WHERE DiaryMediaId = ?", diaryMediaId));

        /// <summary>
        /// The entry's first picture attachment with its data, null when it has none.
        /// </summary>
        public static DiaryMedia GetFirstImageMedia(DateTime diaryEntryId) =>
            Read(db => db.Query<DiaryMedia>($"SELECT {MediaColumns} FROM Media WHERE DiaryEntryId = ? AND Type = ? ORDER BY \"Index\" LIMIT 1",
                diaryEntryId, (int)MediaType.Image).FirstOrDefault());

        /// <summary>
        /// The first picture of every entry from first to last (both included), by entry id.
        /// </summary>
        static Dictionary<DateTime, DiaryMedia> FirstImagesBetween(SQLiteConnection db, DateTime first, DateTime last, bool withData)
        {
            string columns = withData ? MediaColumns : DiaryMedia.RowsWithoutData;
            return db.Query<DiaryMedia>(
                    $"SELECT {columns} FROM Media m WHERE m.Type = ? AND m.DiaryEntryId >= ? AND m.DiaryEntryId <= ? AND m.DiaryMediaId = " +
                    "(SELECT m2.DiaryMediaId FROM Media m2 WHERE m2.DiaryEntryId = m.DiaryEntryId AND m2.Type = ? ORDER BY m2.\"Index\" LIMIT 1)",
                    (int)MediaType.Image, first, last, (int)MediaType.Image)
                .ToDictionary(x => x.DiaryEntryId);
        }

        /// <summary>
        /// The preview pictures of the calendar: for each day, the first picture of its earliest
        /// entry that has one (keyed by the day's midnight). Tells each entry whether it has a
        /// picture (HasPreviewPic), so those without are not asked again.
        /// </summary>
        public static Dictionary<DateTime, byte[]> LoadFirstPicForEntries(List<DiaryEntry> entries)
        {
            Dictionary<DateTime, byte[]> previews = [];
            if (entries.Count == 0)
            {
                return previews;
            }

            Dictionary<DateTime, DiaryMedia> pictures = Read(db => FirstImagesBetween(db, entries.Min(x => x.DiaryEntryId), entries.Max(x => x.DiaryEntryId), withData: true));
            foreach (DiaryEntry entry in entries.OrderBy(x => x.DiaryEntryId))
            {
                DiaryMedia picture = pictures.GetValueOrDefault(entry.DiaryEntryId);
                entry.HasPreviewPic = picture != null;
                if (picture?.Data != null)
                {
                    previews.TryAdd(entry.DiaryEntryId.Date, picture.Data);
                }
            }
            return previews;
        }

        /// <summary>
        /// The attachments for the gallery, without their data: newest entry first and in their
        /// order within an entry. MediaType.All gives every kind, Image also the drawings.
        /// FirstIndex marks the first attachment of each day.
        /// </summary>
        public static List<DiaryAttachment> GetMediaForOverview(MediaType type)
        {
            MediaType[] types = type switch
            {
                MediaType.All => [MediaType.Image, MediaType.Drawing, MediaType.Video, MediaType.Audio, MediaType.File],
                MediaType.Image => [MediaType.Image, MediaType.Drawing],
                _ => [type],
            };

            List<DiaryAttachment> attachments = Read(db => db.Query<DiaryAttachment>(
                $"SELECT {DiaryMedia.RowsWithoutData} FROM Media WHERE Type IN ({Placeholders(types.Length)}) ORDER BY DiaryEntryId DESC, \"Index\"",
                types.Select(x => (object)(int)x).ToArray()));

            DateTime previousDay = DateTime.MinValue;
            foreach (DiaryAttachment attachment in attachments)
            {
                attachment.FirstIndex = attachment.DiaryEntryId.Date != previousDay;
                previousDay = attachment.DiaryEntryId.Date;
            }
            return attachments;
        }

        /// <summary>
        /// The name the gallery shows for an attachment without a picture: its file name, or, for
        /// one without a name, the entry's heading (else its date and time) with the file ending.
        /// </summary>
        public static string GetFullAttachmentName(DiaryAttachment media)
        {
            if (!string.IsNullOrWhiteSpace(media.Name))
            {
                return media.FullName;
            }

            string heading = Read(db => db.ExecuteScalar<string>("SELECT Heading FROM Entries WHERE DiaryEntryId = ?", media.DiaryEntryId));
            string name = string.IsNullOrWhiteSpace(heading)
                ? media.DiaryEntryId.ToString("yyyy'-'MM'-'dd HH'.'mm", System.Globalization.CultureInfo.InvariantCulture)
                : heading.Trim();
            return name + media.FileEnding;
        }

        /// <summary>
        /// Attaches a recorded audio file to the entry (its bytes are read now, the file may go
        /// afterwards): last in the entry's media, stored at once when the entry is stored.
        /// </summary>
        public static DiaryMedia AddAudio(DiaryEntry entry, string filePath)
        {
            if (string.IsNullOrEmpty(filePath) || !System.IO.File.Exists(filePath))
            {
                return null;
            }

            entry.Media ??= [];
            int index = entry.Media.Concat(entry.AllMedia).Select(x => x.Index + 1).DefaultIfEmpty(0).Max();
            string extension = System.IO.Path.GetExtension(filePath);
            DiaryMedia media = new()
            {
                DiaryMediaId = Guid.NewGuid(),
                Type = (int)MediaType.Audio,
                Data = System.IO.File.ReadAllBytes(filePath),
                Name = System.IO.Path.GetFileNameWithoutExtension(DiaryEntry.AudioRecordingFileName) + " " + DateTime.Now.ToString("yyyy'-'MM'-'dd HH'.'mm'.'ss", System.Globalization.CultureInfo.InvariantCulture),
                FileEnding = string.IsNullOrEmpty(extension) ? System.IO.Path.GetExtension(DiaryEntry.AudioRecordingFileName) : extension,
                Index = index,
                DiaryEntryId = entry.DiaryEntryId,
                DiaryEntry = entry,
            };

            media.PendingChanges = !Write(db =>
            {
                if (!EntryExists(db, entry.DiaryEntryId))
                {
                    return false;
                }
                InsertMedia(db, media);
                MarkChanged(entry.DiaryEntryId);
                return true;
            });

            entry.Media.Add(media);
            entry.AllMedia.Add(media);
            entry.PendingChanges |= media.PendingChanges;
            entry.ResetPreview();
            return media;
        }

        static void InsertMedia(SQLiteConnection db, DiaryMedia media)
        {
            db.Execute($"INSERT INTO Media({MediaColumns}) VALUES (?,?,?,?,?,?,?)",
                media.DiaryMediaId.ToString(), media.Type, media.Data, media.Name ?? "", media.FileEnding ?? "", media.Index, media.DiaryEntryId);
        }

        /// <summary>
        /// The attachments with these ids, each with its data, read one at a time while the caller
        /// goes through them (for the sync upload); ids without data are skipped.
        /// </summary>
        public static IEnumerable<DiaryMedia> GetMediaToUpload(IEnumerable<string> diaryMediaIds)
        {
            foreach (string id in diaryMediaIds)
            {
                DiaryMedia media = Read(db => db.Query<DiaryMedia>($"SELECT {MediaColumns} FROM Media WHERE DiaryMediaId = ?", id).FirstOrDefault());
                if (media?.Data != null)
                {
                    yield return media;
                }
            }
        }
    }
}
