/*
 * Maps rows of the Media table to a bindable object for one diary attachment, with its kind stored
 * as an int and cast to MediaType by the classification properties the UI binds to. SetIndex and
 * SetName mark both the attachment and its owning DiaryEntry as having pending changes, so
 * DiaryEntry must be set before either is called. The bytes come from Data or, when that is null,
 * from DatabaseHelper. WithGlide chooses where to load an image from, in this order: camera roll
 * path, social media URI, cached drawing file, in-memory data, then a background fetch.
 * DiaryAttachment adds month and name strings for attachment lists.
 */
using MeltaRo;
using SQLite;

namespace Diarium
{
    [Table("Media"), Preserve(AllMembers = true)]
    class DiaryMedia : ObservableBase
    {
        public const int ThumbnailSize = 100;
        public const int AttachmentCellSize = 160;
        /// <summary>
        /// Every column except Data, for queries that skip the blob:
        /// "DiaryEntryId,Type,\"Index\",DiaryMediaId,Name,FileEnding". Index is quoted because it
        /// is an SQL keyword.
        /// </summary>
        public const string RowsWithoutData = nameof(DiaryEntryId) + "," + nameof(Type) + ",\"" + nameof(Index) + "\"," + nameof(DiaryMediaId) + "," + nameof(Name) + "," + nameof(FileEnding);

        /// <summary>
        /// Order of the filter choices offered for attachments, starting with All.
        /// </summary>
        public static MediaType[] AttachmentFilterTypes = [ MediaType.All, MediaType.Image, MediaType.Video, MediaType.Audio, MediaType.File ];

        [PrimaryKey, AutoIncrement]
        public Guid DiaryMediaId { get; set; }

        [NotNull]
        public int Type { get; set; }

        /// <summary>
        /// May be null when the row was read without its data; GetData then fetches it by id.
        /// </summary>
        public byte[] Data { get; set; }

        [NotNull]
        public string Name { get; set; }

        [NotNull]
        public string FileEnding { get; set; }

        [NotNull]
        public int Index { get; set; }

        [NotNull]
        public DateTime DiaryEntryId { get; set; }

        internal DiaryEntry DiaryEntry { get; set; }

        internal bool PendingChanges { get; set; }

        internal string ImageUri { get; set; }

        internal string Link { get; set; }

        public string FullName
        {
            get { return Name + FileEnding; }
        }

        public string FileAudioGlyph => (MediaType)Type == MediaType.Audio ? "\uE7FC" : "\uE4D8";

        public void SetIndex(int newIndex)
        {
            // Setting the same index again leaves both pending-change flags untouched.
            if (Index == newIndex)
            {
                return;
            }

            Index = newIndex;
            // Flags the entry as well, so saving the entry picks up this media change.
            DiaryEntry.PendingChanges = PendingChanges = true;
        }

        public void SetName(string newName)
        {
            // The check uses the raw input, so a name that only differs before Tools.CleanFileName
            // still counts as a change; blank names are ignored.
            if (Name == newName || string.IsNullOrWhiteSpace(newName))
            {
                return;
            }

            Name = Tools.CleanFileName(newName);
            RaisePropertyChanged(nameof(FullName));
            DiaryEntry.PendingChanges = PendingChanges = true;
            // Audio and file items are removed and reinserted at the same position in AllMedia,
            // keeping their order while the collection reports the item again.
            if (!HasThumbnail)
            {
                int index = DiaryEntry.AllMedia.IndexOf(this);
                DiaryEntry.AllMedia.Remove(this);
                DiaryEntry.AllMedia.Insert(index, this);
            }
        }

        public bool HasText => IsSocialMedia && !string.IsNullOrEmpty(Name);

        public bool ShowSourceIcon => IsSocialMedia || IsCameraRoll;

        public bool IsCameraRoll => (MediaType)Type == MediaType.CameraRoll_Photo || (MediaType)Type == MediaType.CameraRoll_Video;

        public bool IsVideo => (MediaType)Type == MediaType.Video || (MediaType)Type == MediaType.CameraRoll_Video;

        public bool IsFile => (MediaType)Type == MediaType.File;

        public bool IsPlayable => (MediaType)Type == MediaType.Video || (MediaType)Type == MediaType.CameraRoll_Video || (MediaType)Type == MediaType.Audio;

        public bool HasThumbnail => (MediaType)Type != MediaType.Audio && (MediaType)Type != MediaType.File;

        public bool IsSocialMedia => (MediaType)Type == MediaType.Strava_Pic || (MediaType)Type == MediaType.Strava_Map || (MediaType)Type == MediaType.Untappd;

        /// <summary>
        /// An image at index 0 cannot be offered as cover photo; only images with a positive index
        /// qualify.
        /// </summary>
        public bool CanBeCoverPhoto => (MediaType)Type == MediaType.Image && Index > 0;

        public string BackgroundColor
        {
            get
            {
                switch ((MediaType)Type)
                {
                    case MediaType.Strava_Pic:
                    case MediaType.Strava_Map:
                        return "#FC4C02";

                    case MediaType.Untappd:
                        return "#FFC000";
                }
                // Null for every other type, which makes DarkColor fall back to
                // App.IsDarkAccentColor.
                return null;
            }
        }

        public bool DarkColor => BackgroundColor is { } backgroundColor ? backgroundColor.IsDarkColor() : App.IsDarkAccentColor;

        /// <summary>
        /// Enum name up to the first underscore: Strava_Map gives "Strava", CameraRoll_Video gives
        /// "CameraRoll"; names without an underscore come back whole.
        /// </summary>
        public string SourceImageId => ((MediaType)Type).ToString().Split('_')[0];

        /// <summary>
        /// Every type not listed, including Image, Video and Drawing, falls to the Piwigo glyph.
        /// </summary>
        internal int SourceIcon => (MediaType)Type switch
        {
            MediaType.File => Glyphs.File__ic_default_filetype_idx_24,
            MediaType.Audio => Glyphs.File__audio,
            MediaType.Strava_Pic or MediaType.Strava_Map => Glyphs.File__strava,
            MediaType.CameraRoll_Photo or MediaType.CameraRoll_Video => Glyphs.File__system,
            _ => Glyphs.File__piwigo
        };

        internal Android.Net.Uri FilePath { get; set; }

        internal long Id { get; set; }

        public static string NameForType(MediaType type)
        {
            return type switch
            {
                MediaType.Image => Localized.L("StatisticsAmountMediaImage"),
                MediaType.Video => Localized.L("StatisticsAmountMediaVideo"),
                MediaType.Audio => Localized.L("StatisticsAmountMediaAudio"),
                MediaType.All => Localized.L("Attachments_All"),
                _ => Localized.L("StatisticsAmountMediaFile"),
            };
        }

        public byte[] GetData()
        {
            // Stored data wins; otherwise the database is queried with the id as a string on each
            // call.
            return Data ?? DatabaseHelper.GetMediaData(DiaryMediaId.ToString());
        }

        public void WithGlide(Bumptech.Glide.RequestManager mgr, Android.Widget.ImageView img, bool centerCrop, CancellationToken cancelToken = default)
        {
            // The builder is reused by every branch below, so the center crop applies whichever
            // source is loaded.
            var builder = mgr.AsBitmap();
            if (centerCrop)
            {
                builder = builder.CenterCrop();
            }

            if (IsCameraRoll)
            {
                builder.Load(FilePath).Into(img);
                return;
            }
            if (IsSocialMedia)
            {
                builder.Load(ImageUri).Into(img);
                return;
            }

            // Only drawings with a real id get a cache file, at CacheDir/media/<id>; for all
            // others the path is null.
            string cachePath = DiaryMediaId != Guid.Empty && (MediaType)Type == MediaType.Drawing  // only cache drawings
                             ? Path.Combine(img.Context.CacheDir.Path, "media", DiaryMediaId.ToString())
                             : null;
            // Path.Exists returns false for null, so non-drawings skip this branch.
            if (Path.Exists(cachePath))
            {
                builder.Load(cachePath).Into(img);
                return;
            }

            // Drawings skip the in-memory shortcut so they go through the background path and get
            // written to the cache.
            if ((MediaType)Type != MediaType.Drawing && Data is { } data)
            {
                builder.Load(data).Into(img);
                return;
            }

            // Passing the token to Task.Run means an already cancelled request never starts.
            Task.Run(() =>
            {
                var data = GetData();
                if (data is null || cancelToken.IsCancellationRequested)
                {
                    return;
                }

                if (cachePath is not null)
                {
                    // Decodes the bitmap synchronously through Glide on this background thread,
                    // then stores the bytes from Helper.Compress(bmp, 75), so the next call takes
                    // the cache branch.
                    var bmp = builder.Load(data).Submit().Get() as Android.Graphics.Bitmap;
                    string dirPath = Path.GetDirectoryName(cachePath);
                    if (!Directory.Exists(dirPath))
                    {
                        Directory.CreateDirectory(dirPath);
                    }
                    File.WriteAllBytes(cachePath, Helper.Compress(bmp, 75));
                    // Cancellation is checked again after the slow decode and write, before any UI
                    // work is queued.
                    if (cancelToken.IsCancellationRequested)
                    {
                        return;
                    }
                }

                // Glide's Into must run on the main thread; the token is checked once more because
                // the view may have been reused in the meantime.
                Tools.RunOnUiThread(() =>
                {
                    if (!cancelToken.IsCancellationRequested)
                    {
                        builder.Load(data).Into(img);
                    }
                });
            }, cancelToken);
        }
    }

    sealed class DiaryAttachment : DiaryMedia
    {
        /// <summary>
        /// Set by the list code, not stored in the Media table.
        /// </summary>
        public bool FirstIndex { get; set; }

        public string Month => Tools.ToMonthYearStringFixed(DiaryEntryId);

        /// <summary>
        /// Built by DatabaseHelper from this attachment rather than from Name and FileEnding alone.
        /// </summary>
        public string AttachmentName => DatabaseHelper.GetFullAttachmentName(this);
    }
}
