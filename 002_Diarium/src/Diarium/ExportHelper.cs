/*
 * Exports diary entries as a Word document, plain text, HTML or JSON, written to one stream or
 * packed into a zip archive. Export chooses the layout: a single document, one document per entry,
 * or one document with a media folder. For each entry, Gather collects the chosen details and
 * attachments into an ExportedEntry, which the DocumentWriter picked by extension then writes.
 * Each writer finishes its document only when disposed. Attachments bound for the zip are written
 * as they are gathered, and their bytes are dropped so the document only names them. File names
 * stay unique through case-insensitive name sets shared by the whole export.
 */
using HtmlAgilityPack;
using MeltaRo;
using static MeltaRo.Localized;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using OX = DocumentFormat.OpenXml;
using PIC = DocumentFormat.OpenXml.Drawing.Pictures;
using DocumentFormat.OpenXml.Packaging;
using Packaging = DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Diarium;

/// <summary>
/// Writes the entries of an ExportOptions as a Word document, plain text, HTML or JSON: all in one
/// file, or one file per entry, and with the attachments embedded or as separate files; more than
/// one file (MakeZip) goes into a zip archive. Only the data categories chosen in the options are
/// written.
/// </summary>
static class ExportHelper
{
    /// <summary>
    /// The formats in the order of SimpleExport (and of Settings.ExportFormat).
    /// </summary>
    public static readonly string[] ExportFormats = ["Word (.docx)", "Text (.txt)", "HTML (.html)", "JSON (.json)"];

    /// <summary>
    /// Attachment entries in the zip get this prefix. The same relative path goes into the
    /// documents, and these sit at the zip root, so the links resolve.
    /// </summary>
    const string MediaFolder = "media/";

    /// <summary>
    /// Writes the export to the stream, which is closed when done. Runs off the UI thread; progress
    /// gets a message per entry.
    /// </summary>
    public static Task Export(Stream stream, ExportOptions options, Action<string> progress) => Task.Run(() =>
    {
        // The finally block flushes and closes the caller's stream whether the export succeeds or
        // throws. The writers and the zip all leave it open, so this is the one place it is
        // closed.
        try
        {
            // A null list counts as empty. An empty export still yields a complete document, for
            // example JSON with an empty "entries" array, because the writer is still created and
            // disposed.
            List<DiaryEntry> entries = options.Entries ?? [];
            // The extension picks both the writer and the file name suffix. Any extension other
            // than .docx, .txt or .html gets the JSON writer.
            string extension = options.ExportTypeExtension;

            // Without a zip there is no place for separate files, so Gather gets no archive and
            // the attachment bytes stay in the entries for embedding.
            if (!options.MakeZip)
            {
                using DocumentWriter writer = DocumentWriter.Create(extension, stream, options.FileName);
                for (int i = 0; i < entries.Count; i++)
                {
                    writer.WriteEntry(Gather(entries[i], options, null, null));
                    Progress(progress, i, entries.Count);
                }
                // Leaving the using scope disposes the writer, which completes the document into
                // the stream, before the finally block closes that stream.
                return;
            }

            // Disposing the zip at the end of the try block writes its central directory. This
            // happens before the finally block flushes and closes the stream, which is why the zip
            // leaves the stream open.
            using var zip = new ZipArchive(stream, ZipArchiveMode.Create, leaveOpen: true);
            // Attachments go to the media folder only when asked; otherwise each document embeds its
            // own. A zip takes one file at a time, so an entry's attachments are written before its
            // document.
            var mediaNames = options.SeparateMediaFiles ? new HashSet<string>(StringComparer.OrdinalIgnoreCase) : null;

            if (options.SeparateEntryFiles)
            {
                // The set lives for the whole loop, so names differing only in letter case are
                // also numbered apart. Two unheaded entries from the same minute become
                // "2024-01-05 18.30.txt" and "2024-01-05 18.30 (2).txt".
                var fileNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < entries.Count; i++)
                {
                    ExportedEntry exported = Gather(entries[i], options, zip, mediaNames);
                    // The name is chosen after Gather has already written the entry's attachments,
                    // so only the document entry is still to be created.
                    string name = UniqueName(EntryFileName(entries[i]), extension, fileNames);
                    // The using blocks dispose the writer first, completing the document, then the
                    // zip entry stream. The writer gets the name without extension, which
                    // HtmlWriter uses as the page title.
                    using (var entryStream = zip.CreateEntry(name).Open())
                    using (DocumentWriter writer = DocumentWriter.Create(extension, entryStream, Path.GetFileNameWithoutExtension(name)))
                        writer.WriteEntry(exported);
                    Progress(progress, i, entries.Count);
                }
            }
            else
            {
                // One document beside the media folder: it is put together aside (it holds no
                // attachments) and added after them.
                using var document = new MemoryStream();
                // The zip allows only one open entry, and Gather opens media entries between
                // documents. The single document therefore collects in memory and goes into the
                // zip last.
                using (DocumentWriter writer = DocumentWriter.Create(extension, document, options.FileName))
                {
                    for (int i = 0; i < entries.Count; i++)
                    {
                        writer.WriteEntry(Gather(entries[i], options, zip, mediaNames));
                        Progress(progress, i, entries.Count);
                    }
                }
                // Rewinds the buffer, which the writer left at its end, so CopyTo reads the whole
                // document.
                document.Position = 0;
                // No uniqueness check is needed here: every other zip entry lies under the media
                // folder prefix.
                using var documentStream = zip.CreateEntry(options.FileName + extension).Open();
                document.CopyTo(documentStream);
            }
        }
        finally
        {
            stream.Flush();
            stream.Dispose();
        }
    });

    /// <summary>
    /// A null callback is allowed. The 1-based position and the count are the format arguments, so
    /// the last call reports, for example, 10 and 10.
    /// </summary>
    static void Progress(Action<string> progress, int index, int count) =>
        progress?.Invoke(string.Format(L(Resource.String.export_progress), index + 1, count));

    /// <summary>
    /// Gathers what the options include of one entry. With a zip and media names the attachments
    /// are written to the media folder of the zip at once, so only the names stay in memory.
    /// </summary>
    static ExportedEntry Gather(DiaryEntry entry, ExportOptions options, ZipArchive? zip, HashSet<string>? mediaNames)
    {
        // Details are gathered first, from the entry alone; attachments are added below only when
        // the options ask for them.
        var exported = new ExportedEntry(entry, GetDetails(entry, options));

        if (options.InclMedia)
        {
            foreach (DiaryMedia media in DatabaseHelper.LoadMedia(entry, true, false))
            {
                // An attachment without bytes is left out entirely: it is neither embedded nor
                // named.
                if (media.Data == null)
                    continue;

                // The MIME type comes only from the file ending (see MimeType), not from the
                // bytes.
                var item = new ExportedMedia(MediaName(entry, media), (MediaType)media.Type, MimeType(media.FileEnding), media.Data);
                // Both the zip and the name set are needed. In a zip without separate media files,
                // mediaNames is null and the bytes stay for the document to embed.
                if (zip != null && mediaNames != null)
                {
                    // The set is shared across all entries. "photo.jpg" and a later "Photo.jpg"
                    // become "media/photo.jpg" and "media/Photo (2).jpg".
                    item.Path = MediaFolder + UniqueName(Path.GetFileNameWithoutExtension(item.Name), Path.GetExtension(item.Name), mediaNames);
                    // The media stream is closed before the next zip entry is created, as the
                    // one-open-entry rule of the zip requires.
                    using (var mediaStream = zip.CreateEntry(item.Path, CompressionLevel.NoCompression).Open())
                        mediaStream.Write(media.Data);
                    // Written out already; the document only names it.
                    item.Data = null;
                }
                // Each kept attachment leaves here either with Data set or with Path set, never
                // both. The writers rely on this when they fall back from Path to Data.
                exported.Media.Add(item);
            }
        }
        return exported;
    }

    /// <summary>
    /// The chosen data categories the entry has, in the order of the options.
    /// </summary>
    static List<Detail> GetDetails(DiaryEntry entry, ExportOptions options)
    {
        var details = new List<Detail>();
        // Drops blank values and skips a category left with none, so no empty label reaches any
        // writer.
        void Add(string key, string label, List<string> values)
        {
            values = values.Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
            if (values.Count > 0)
                details.Add(new Detail(key, label, values));
        }

        // Tags are split by type into three categories. Any tag type outside the listed groups is
        // not exported.
        var tags = entry.ListViewTags;
        if (options.InclTags)
            Add("tags", L("Tags"), tags.Where(x => x.TypeEnum is DiaryTagType.Tag or DiaryTagType.Passive or DiaryTagType.Emoji).Select(x => x.Value).ToList());
        if (options.InclPeople)
            Add("people", L("People"), tags.Where(x => x.TypeEnum == DiaryTagType.Person).Select(x => x.Value).ToList());
        if (options.InclTracker)
            Add("tracker", L("Tracker"), tags.Where(x => x.TypeEnum is DiaryTagType.TrackBool or DiaryTagType.TrackNumber or DiaryTagType.TrackText or DiaryTagType.Rating)
                .Select(x => string.IsNullOrEmpty(x.TrackingValue) ? x.Value : x.Value + ": " + x.RelationValueFormatted).ToList());
        // Uses the invariant culture with up to six decimals and no trailing zeros, so 48.5 and
        // 9.123456789 give "48.5, 9.123457" in any locale.
        if (options.InclLoc && entry.HasLocation)
            Add("location", L("Location"), [entry.Latitude.ToString("0.######", CultureInfo.InvariantCulture) + ", " + entry.Longitude.ToString("0.######", CultureInfo.InvariantCulture)]);
        // A rating of 3 gives "★★★☆☆". Math.Max stops the empty-star count from going negative, so
        // a rating above 5 shows only filled stars.
        if (options.InclRating && entry.Rating > 0)
            Add("rating", L("Rating"), [new string('★', entry.Rating) + new string('☆', Math.Max(0, 5 - entry.Rating))]);
        if (options.InclWeather)
            Add("weather", L("Weather"), entry.Events.Where(x => x.Type == EventType.Weather).Select(x => x.Content).ToList());
        // The sun phase is computed from the entry, and it is skipped for entries without a
        // location.
        if (options.InclSunrise && entry.HasLocation)
            Add("sunriseSunset", L("SunriseSunset"), [SunMoon.GetSunPhase(entry)]);
        if (options.InclLunar)
            Add("lunarPhase", L("Lunarphase"), [WeatherHelper.LoadLunarPhase(entry)]);
        return details;
    }

    /// <summary>
    /// One data category of an entry: its JSON key, its label and its values (several for tags,
    /// people and trackers).
    /// </summary>
    sealed record Detail(string Key, string Label, List<string> Values)
    {
        public string Text => string.Join(", ", Values);
    }

    /// <summary>
    /// "2024-01-05 18.30 Heading": the date and time make the name unique in most cases and sort the
    /// files by date.
    /// </summary>
    static string EntryFileName(DiaryEntry entry)
    {
        // DiaryEntryId is used as a date with time. The quoted separators keep culture from
        // changing them, and the time uses a dot where a colon is not allowed in file names.
        string name = entry.DiaryEntryId.ToString("yyyy'-'MM'-'dd HH'.'mm", CultureInfo.InvariantCulture);
        string heading = Tools.CleanFileName(entry.Heading ?? "");
        // The heading is cut to 50 characters and then trimmed, so the name does not end in a
        // space.
        if (heading.Length > 50)
            heading = heading[..50].Trim();
        return heading.Length > 0 ? name + " " + heading : name;
    }

    static string MediaName(DiaryEntry entry, DiaryMedia media)
    {
        string name = Tools.CleanFileName(media.Name ?? "");
        // An unnamed attachment gets the entry's date plus its 1-based index. Index 2 on that
        // entry gives "2024-01-05 18.30 3".
        if (name.Length == 0)
            name = entry.DiaryEntryId.ToString("yyyy'-'MM'-'dd HH'.'mm", CultureInfo.InvariantCulture) + " " + (media.Index + 1);
        // FileEnding is appended as stored and is the same value MimeType matches, such as ".jpg".
        return name + (media.FileEnding ?? "");
    }

    /// <summary>
    /// The name, or the name with " (2)", " (3)" ... when it was taken already.
    /// </summary>
    static string UniqueName(string name, string extension, HashSet<string> taken)
    {
        // HashSet.Add returns false for a name already present, so the loop tries "a.txt", "a
        // (2).txt", "a (3).txt" and so on. The winning name is added too, and it is reserved for
        // later calls.
        string candidate = name + extension;
        for (int i = 2; !taken.Add(candidate); i++)
            candidate = $"{name} ({i}){extension}";
        return candidate;
    }

    /// <summary>
    /// Matching ignores letter case. A null or unknown ending gives the generic binary type, and
    /// such attachments are never treated as pictures.
    /// </summary>
    static string MimeType(string fileEnding) => (fileEnding ?? "").ToLowerInvariant() switch
    {
        ".jpg" or ".jpeg" => "image/jpeg",
        ".png" => "image/png",
        ".gif" => "image/gif",
        ".webp" => "image/webp",
        ".bmp" => "image/bmp",
        ".heic" => "image/heic",
        ".mp4" => "video/mp4",
        ".3gp" => "video/3gpp",
        ".webm" => "video/webm",
        ".mov" => "video/quicktime",
        ".m4a" => "audio/mp4",
        ".aac" => "audio/aac",
        ".mp3" => "audio/mpeg",
        ".ogg" => "audio/ogg",
        ".wav" => "audio/wav",
        ".amr" => "audio/amr",
        ".pdf" => "application/pdf",
        ".txt" => "text/plain",
        _ => "application/octet-stream",
    };

    /// <summary>
    /// One entry as it is exported: its title line, heading, text and chosen details and
    /// attachments.
    /// </summary>
    sealed class ExportedEntry(DiaryEntry entry, List<Detail> details)
    {
        public DiaryEntry Entry { get; } = entry;
        public string Title { get; } = entry.GetTitleDate(true, true, true);
        public string Heading { get; } = (entry.Heading ?? "").Trim();
        public List<Detail> Details { get; } = details;
        public List<ExportedMedia> Media { get; } = [];
    }

    /// <summary>
    /// An attachment: embedded (Data) or written beside the document (Path, relative to it).
    /// </summary>
    sealed class ExportedMedia(string name, MediaType type, string mimeType, byte[]? data)
    {
        public string Name { get; } = name;
        public MediaType Type { get; } = type;
        public string MimeType { get; } = mimeType;
        /// <summary>
        /// Settable so Gather can drop the bytes once they are in the zip.
        /// </summary>
        public byte[]? Data { get; set; } = data;
        public string? Path { get; set; }
        /// <summary>
        /// The type must be a picture or drawing and the MIME type an image type. A .heic picture
        /// passes this test, but DocxWriter can still only name it.
        /// </summary>
        public bool IsImage => Type is MediaType.Image or MediaType.Drawing && MimeType.StartsWith("image/");
    }

    /// <summary>
    /// One output document; entries are written one after the other and the document is completed
    /// when it is disposed. The target stream is left open.
    /// </summary>
    abstract class DocumentWriter(Stream target) : IDisposable
    {
        /// <summary>
        /// Only DocxWriter writes to it directly; the other writers wrap it in their own writers.
        /// </summary>
        protected Stream Target { get; } = target;

        /// <summary>
        /// Anything but .docx, .txt or .html becomes JSON, matching the last entry of
        /// ExportFormats.
        /// </summary>
        public static DocumentWriter Create(string extension, Stream target, string title) => extension switch
        {
            ".docx" => new DocxWriter(target),
            ".txt" => new PlainTextWriter(target),
            ".html" => new HtmlWriter(target, title),
            _ => new JsonWriter(target),
        };

        public abstract void WriteEntry(ExportedEntry entry);

        /// <summary>
        /// Completes the document. Output written before this may be partial, for example an HTML
        /// page missing its closing tags.
        /// </summary>
        public abstract void Dispose();

        /// <summary>
        /// "a.jpg, media/b.m4a": how documents that cannot embed an attachment name it.
        /// </summary>
        protected static string MediaList(IEnumerable<ExportedMedia> media) => string.Join(", ", media.Select(x => x.Path ?? x.Name));
    }

    sealed class PlainTextWriter(Stream target) : DocumentWriter(target)
    {
        /// <summary>
        /// UTF-8 without a byte-order mark and "\n" line breaks on every platform. leaveOpen keeps
        /// the target open for the caller to close.
        /// </summary>
        readonly StreamWriter writer = new(target, new UTF8Encoding(false), 65536, leaveOpen: true) { NewLine = "\n" };
        bool first = true;

        public override void WriteEntry(ExportedEntry entry)
        {
            // The separator goes only between entries, so the file neither starts nor ends with
            // one.
            if (!first)
            {
                writer.WriteLine();
                writer.WriteLine(new string('-', 40));
                writer.WriteLine();
            }
            first = false;

            writer.WriteLine(entry.Title);
            if (entry.Heading.Length > 0)
                writer.WriteLine(entry.Heading);
            writer.WriteLine();

            string text = DiaryEntry.ToPlainText(entry.Entry.Text);
            // An entry with no text adds no text line; only the blank line after the title
            // remains.
            if (text.Length > 0)
                writer.WriteLine(text);

            // A blank line separates the details and attachment list from the text only when there
            // is at least one of them.
            if (entry.Details.Count > 0 || entry.Media.Count > 0)
                writer.WriteLine();
            foreach (Detail detail in entry.Details)
                writer.WriteLine(detail.Label + ": " + detail.Text);
            if (entry.Media.Count > 0)
                writer.WriteLine(L("Attachments") + ": " + MediaList(entry.Media));
        }

        public override void Dispose() => writer.Dispose();
    }

    sealed class HtmlWriter : DocumentWriter
    {
        readonly StreamWriter writer;

        public HtmlWriter(Stream target, string title) : base(target)
        {
            // The page head is written at once, so a document without entries still begins
            // correctly.
            writer = new StreamWriter(target, new UTF8Encoding(false), 65536, leaveOpen: true) { NewLine = "\n" };
            writer.WriteLine("<!DOCTYPE html>");
            writer.WriteLine("<html><head><meta charset=\"utf-8\"><meta name=\"viewport\" content=\"width=device-width, initial-scale=1\">");
            writer.WriteLine("<title>" + Tools.HtmlEncode(title, false) + "</title>");
            writer.WriteLine("<style>body{font-family:sans-serif;max-width:50em;margin:auto;padding:1em}article{margin-bottom:2em}" +
                ".date{color:#666}.details{color:#444}img,video{max-width:100%}</style>");
            writer.WriteLine("</head><body>");
        }

        public override void WriteEntry(ExportedEntry entry)
        {
            writer.WriteLine("<article>");
            writer.WriteLine("<p class=\"date\">" + Tools.HtmlEncode(entry.Title, false) + "</p>");
            if (entry.Heading.Length > 0)
                writer.WriteLine("<h2>" + Tools.HtmlEncode(entry.Heading, false) + "</h2>");
            // The text is stored as HTML already.
            writer.WriteLine(entry.Entry.Text ?? "");

            if (entry.Details.Count > 0)
            {
                writer.WriteLine("<ul class=\"details\">");
                foreach (Detail detail in entry.Details)
                    writer.WriteLine("<li><strong>" + Tools.HtmlEncode(detail.Label, false) + ":</strong> " + Tools.HtmlEncode(detail.Text, false) + "</li>");
                writer.WriteLine("</ul>");
            }

            foreach (ExportedMedia media in entry.Media)
            {
                // Each path segment is escaped on its own, so the slashes stay: "media/My
                // photo.jpg" becomes "media/My%20photo.jpg". When Path is null, Data is set, by
                // the rule kept in Gather.
                string source = media.Path != null
                    ? Tools.HtmlEncode(string.Join("/", media.Path.Split('/').Select(System.Uri.EscapeDataString)), true)
                    : "data:" + media.MimeType + ";base64," + Convert.ToBase64String(media.Data!);
                if (media.IsImage)
                    writer.WriteLine($"<p><img src=\"{source}\" alt=\"{Tools.HtmlEncode(media.Name, true)}\"></p>");
                else
                {
                    // Every other attachment is a download link, videos and sounds with a player above it.
                    string player = media.Type switch
                    {
                        MediaType.Video => $"<video controls src=\"{source}\"></video><br>",
                        MediaType.Audio => $"<audio controls src=\"{source}\"></audio><br>",
                        _ => "",
                    };
                    writer.WriteLine($"<p>{player}<a href=\"{source}\" download=\"{Tools.HtmlEncode(media.Name, true)}\">{Tools.HtmlEncode(media.Name, false)}</a></p>");
                }
            }
            writer.WriteLine("</article>");
            // A rule follows every article, the last one included.
            writer.WriteLine("<hr>");
        }

        public override void Dispose()
        {
            // Closes the page before the stream writer flushes and releases the target.
            writer.WriteLine("</body></html>");
            writer.Dispose();
        }
    }

    /// <summary>
    /// {"entries":[...]}: per entry its date, heading, text (plain and as HTML), the chosen details
    /// and the attachments (base64 data, or the file beside the document).
    /// </summary>
    sealed class JsonWriter : DocumentWriter
    {
        readonly Utf8JsonWriter writer;

        public JsonWriter(Stream target) : base(target)
        {
            writer = new Utf8JsonWriter(target, new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
            writer.WriteStartObject();
            // The outer object and array stay open across all entries; Dispose closes them.
            writer.WriteStartArray("entries");
        }

        public override void WriteEntry(ExportedEntry exported)
        {
            DiaryEntry entry = exported.Entry;
            writer.WriteStartObject();
            // The entry's date and time in a fixed ISO-style form, without a time zone.
            writer.WriteString("date", entry.DiaryEntryId.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss", CultureInfo.InvariantCulture));
            writer.WriteString("heading", exported.Heading);
            writer.WriteString("text", DiaryEntry.ToPlainText(entry.Text));
            writer.WriteString("html", entry.Text ?? "");
            foreach (Detail detail in exported.Details)
            {
                // Location is written as two numbers taken from the entry, not from the detail
                // text. Rating is written as a number, the listed categories as string arrays, and
                // the rest (sun phase, lunar phase) as one string.
                switch (detail.Key)
                {
                    case "location":
                        writer.WriteNumber("latitude", entry.Latitude);
                        writer.WriteNumber("longitude", entry.Longitude);
                        break;
                    case "rating":
                        writer.WriteNumber("rating", entry.Rating);
                        break;
                    case "tags" or "people" or "tracker" or "weather":
                        writer.WriteStartArray(detail.Key);
                        detail.Values.ForEach(writer.WriteStringValue);
                        writer.WriteEndArray();
                        break;
                    default:
                        writer.WriteString(detail.Key, detail.Text);
                        break;
                }
            }

            if (exported.Media.Count > 0)
            {
                writer.WriteStartArray("attachments");
                foreach (ExportedMedia media in exported.Media)
                {
                    writer.WriteStartObject();
                    writer.WriteString("name", media.Name);
                    writer.WriteString("type", media.Type.ToString());
                    writer.WriteString("mimeType", media.MimeType);
                    // A file path replaces the data. When Path is null, Data is set, so base64
                    // always has bytes to encode.
                    if (media.Path != null)
                        writer.WriteString("file", media.Path);
                    else
                        writer.WriteBase64String("data", media.Data);
                    writer.WriteEndObject();
                }
                writer.WriteEndArray();
            }
            writer.WriteEndObject();
            // Written out entry by entry, so a large export is not held in memory.
            writer.Flush();
        }

        public override void Dispose()
        {
            // Closes the array and object opened in the constructor. Without this the JSON is
            // unterminated.
            writer.WriteEndArray();
            writer.WriteEndObject();
            writer.Dispose();
        }
    }

    /// <summary>
    /// A Word document: per entry the date and heading as headings, the text with its formatting
    /// (bold, italic, underline, strike-through, lists), the details and the pictures; other
    /// attachments are named. It is built in memory and written out when disposed.
    /// </summary>
    sealed class DocxWriter : DocumentWriter
    {
        /// <summary>
        /// Pictures are at most the width of the text on an A4 / Letter page (6 inches), in EMU.
        /// </summary>
        const long MaxImageWidth = 6 * 914400;
        /// <summary>
        /// 914400 EMU per inch divided by 96 pixels per inch: one pixel at 96 dpi.
        /// </summary>
        const long EmuPerPixel = 9525;

        /// <summary>
        /// The package is built in this buffer, and Target gets the finished file in one sequential
        /// copy in Dispose.
        /// </summary>
        readonly MemoryStream buffer = new();
        readonly Packaging.WordprocessingDocument document;
        readonly W.Body body = new();
        /// <summary>
        /// Incremented before use, so picture ids in the document start at 1 and never repeat.
        /// </summary>
        uint pictureId;
        bool first = true;

        public DocxWriter(Stream target) : base(target)
        {
            document = Packaging.WordprocessingDocument.Create(buffer, OX.WordprocessingDocumentType.Document);
            var main = document.AddMainDocumentPart();
            main.Document = new W.Document(body);
        }

        public override void WriteEntry(ExportedEntry entry)
        {
            // A page break before every entry but the first puts each entry on its own page.
            if (!first)
                body.Append(new W.Paragraph(new W.Run(new W.Break { Type = W.BreakValues.Page })));
            first = false;

            // Font sizes are in half-points. The title is 12 pt when a heading follows and 16 pt
            // when it stands alone; the heading is 16 pt.
            body.Append(TextParagraph(entry.Title, true, entry.Heading.Length > 0 ? 24 : 32));
            if (entry.Heading.Length > 0)
                body.Append(TextParagraph(entry.Heading, true, 32));

            AppendHtml(entry.Entry.Text ?? "");

            foreach (Detail detail in entry.Details)
                body.Append(new W.Paragraph(Run(detail.Label + ": ", bold: true), Run(detail.Text)));

            var named = new List<ExportedMedia>();
            foreach (ExportedMedia media in entry.Media)
            {
                // Pictures without bytes (written to the media folder) and unreadable ones end up
                // in the named list. ImageParagraph returning null leads there too.
                if (media.Data != null && media.IsImage && ImageParagraph(media) is { } picture)
                    body.Append(picture);
                else
                    named.Add(media);
            }
            if (named.Count > 0)
                body.Append(new W.Paragraph(Run(L("Attachments") + ": ", bold: true), Run(MediaList(named))));
        }

        public override void Dispose()
        {
            // The document XML is saved before the package is closed. Only then is the buffer
            // complete, so it is rewound and copied to the target.
            document.MainDocumentPart!.Document.Save();
            document.Dispose();
            buffer.Position = 0;
            buffer.CopyTo(Target);
            buffer.Dispose();
        }

        static W.Paragraph TextParagraph(string text, bool bold, int halfPoints)
        {
            W.Run run = Run(text, bold);
            // Run adds properties only when a format flag is set, so they may have to be created
            // here for the size.
            run.RunProperties ??= new W.RunProperties();
            run.RunProperties.Append(new W.FontSize { Val = halfPoints.ToString(CultureInfo.InvariantCulture) });
            return new W.Paragraph(run);
        }

        static W.Run Run(string text, bool bold = false, bool italic = false, bool underline = false, bool strike = false)
        {
            var properties = new W.RunProperties();
            if (bold)
                properties.Append(new W.Bold());
            if (italic)
                properties.Append(new W.Italic());
            if (strike)
                properties.Append(new W.Strike());
            if (underline)
                properties.Append(new W.Underline { Val = W.UnderlineValues.Single });
            var run = new W.Run();
            if (properties.HasChildren)
                run.Append(properties);
            // Preserve keeps leading and trailing spaces that Word would otherwise drop, such as
            // the space after "Tags:".
            run.Append(new W.Text(text) { Space = OX.SpaceProcessingModeValues.Preserve });
            return run;
        }

        /// <summary>
        /// The entry's HTML as paragraphs: each block element (paragraph, heading, list item, quote)
        /// is one, list items get a bullet or their number.
        /// </summary>
        void AppendHtml(string html)
        {
            var document = new HtmlDocument();
            document.LoadHtml(html);
            // The open paragraph is passed by reference, so text from nested inline elements joins
            // one paragraph. Whatever is still open at the end is appended here.
            W.Paragraph? paragraph = null;
            AppendNodes(document.DocumentNode, ref paragraph, default, null);
            if (paragraph != null)
                body.Append(paragraph);
        }

        readonly record struct Format(bool Bold, bool Italic, bool Underline, bool Strike);

        void AppendNodes(HtmlNode parent, ref W.Paragraph? paragraph, Format format, string? listPrefix)
        {
            // Counts the li children of this parent only, so each list, nested lists included,
            // numbers from 1.
            int number = 0;
            foreach (HtmlNode node in parent.ChildNodes)
            {
                if (node is HtmlTextNode textNode)
                {
                    // Entities are decoded because the Word text is plain. Whitespace-only text
                    // with no paragraph open is skipped, so the whitespace between block tags adds
                    // no empty paragraphs.
                    string text = WebUtility.HtmlDecode(textNode.Text);
                    if (text.Length == 0 || paragraph == null && string.IsNullOrWhiteSpace(text))
                        continue;
                    paragraph ??= new W.Paragraph();
                    paragraph.Append(Run(text, format.Bold, format.Italic, format.Underline, format.Strike));
                    continue;
                }

                string name = node.Name.ToLowerInvariant();
                if (name == "br")
                {
                    (paragraph ??= new W.Paragraph()).Append(new W.Run(new W.Break()));
                    continue;
                }

                // Formatting is inherited and only ever switched on. Bold inside italic stays
                // italic, and no element turns a flag off.
                var inner = format with
                {
                    Bold = format.Bold || name is "b" or "strong" or "h1" or "h2" or "h3" or "h4" or "h5" or "h6",
                    Italic = format.Italic || name is "i" or "em" or "blockquote",
                    Underline = format.Underline || name == "u",
                    Strike = format.Strike || name is "s" or "strike" or "del",
                };

                // The open paragraph is closed on both sides of a list, so items never merge with
                // the text around them. The children get "ul" or "ol" as their list kind.
                if (name is "ul" or "ol")
                {
                    Flush(ref paragraph);
                    AppendNodes(node, ref paragraph, inner, name);
                    Flush(ref paragraph);
                }
                else if (name is "p" or "div" or "li" or "blockquote" or "pre" or "h1" or "h2" or "h3" or "h4" or "h5" or "h6")
                {
                    // Every block element starts a fresh paragraph and closes it after its
                    // children.
                    Flush(ref paragraph);
                    if (name == "li")
                    {
                        number++;
                        // Ordered items get their number, so the third li of an ol starts with "3.
                        // "; every other li gets a bullet.
                        paragraph = new W.Paragraph(Run(listPrefix == "ol" ? number + ". " : "• "));
                    }
                    AppendNodes(node, ref paragraph, inner, listPrefix);
                    // An empty paragraph stays, as the empty line it is in the editor.
                    paragraph ??= new W.Paragraph();
                    Flush(ref paragraph);
                }
                else
                {
                    // Any other element, such as span or a, contributes only its text, in the
                    // combined formatting.
                    AppendNodes(node, ref paragraph, inner, listPrefix);
                }
            }
        }

        void Flush(ref W.Paragraph? paragraph)
        {
            if (paragraph != null)
                body.Append(paragraph);
            paragraph = null;
        }

        /// <summary>
        /// The picture in its own paragraph, scaled to the page width; null when the data is no
        /// picture that can be read.
        /// </summary>
        W.Paragraph? ImageParagraph(ExportedMedia media)
        {
            // Bounds-only decoding reads the size without allocating pixels. Unreadable data
            // leaves the sizes non-positive, which the check below turns into null.
            var bounds = new BitmapFactory.Options { InJustDecodeBounds = true };
            BitmapFactory.DecodeByteArray(media.Data!, 0, media.Data!.Length, bounds);
            // Only these four formats can become Word image parts. WebP and HEIC pictures are
            // named instead.
            Packaging.PartTypeInfo? partType = media.MimeType switch
            {
                "image/jpeg" => Packaging.ImagePartType.Jpeg,
                "image/png" => Packaging.ImagePartType.Png,
                "image/gif" => Packaging.ImagePartType.Gif,
                "image/bmp" => Packaging.ImagePartType.Bmp,
                _ => null,
            };
            if (bounds.OutWidth <= 0 || bounds.OutHeight <= 0 || partType == null)
                return null;

            var main = document.MainDocumentPart!;
            var imagePart = main.AddImagePart(partType.Value);
            using (var data = new MemoryStream(media.Data))
                imagePart.FeedData(data);
            string relationshipId = main.GetIdOfPart(imagePart);

            // Widths are capped at 5,486,400 EMU. A 1000×750 picture would be 9,525,000 EMU wide,
            // so it is capped, and its height becomes 5,486,400·750/1000 = 4,114,800 EMU. A 300 px
            // picture keeps 2,857,500 EMU.
            long width = Math.Min(bounds.OutWidth * EmuPerPixel, MaxImageWidth);
            long height = width * bounds.OutHeight / bounds.OutWidth;
            uint id = ++pictureId;

            var picture = new PIC.Picture(
                new PIC.NonVisualPictureProperties(
                    new PIC.NonVisualDrawingProperties { Id = 0U, Name = media.Name },
                    new PIC.NonVisualPictureDrawingProperties()),
                new PIC.BlipFill(
                    new A.Blip { Embed = relationshipId },
                    new A.Stretch(new A.FillRectangle())),
                new PIC.ShapeProperties(
                    new A.Transform2D(new A.Offset { X = 0L, Y = 0L }, new A.Extents { Cx = width, Cy = height }),
                    new A.PresetGeometry(new A.AdjustValueList()) { Preset = A.ShapeTypeValues.Rectangle }));

            // Inline placement keeps the picture in the text flow inside its own paragraph. The
            // extent must equal the picture's own extents, or Word shows it distorted.
            var inline = new DW.Inline(
                new DW.Extent { Cx = width, Cy = height },
                new DW.EffectExtent { LeftEdge = 0L, TopEdge = 0L, RightEdge = 0L, BottomEdge = 0L },
                new DW.DocProperties { Id = id, Name = "Picture " + id },
                new DW.NonVisualGraphicFrameDrawingProperties(new A.GraphicFrameLocks { NoChangeAspect = true }),
                new A.Graphic(new A.GraphicData(picture) { Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" }))
            {
                // With no wrap distances, nothing is added around the picture beyond its
                // paragraph.
                DistanceFromTop = 0U,
                DistanceFromBottom = 0U,
                DistanceFromLeft = 0U,
                DistanceFromRight = 0U,
            };

            return new W.Paragraph(new W.Run(new W.Drawing(inline)));
        }
    }
}
