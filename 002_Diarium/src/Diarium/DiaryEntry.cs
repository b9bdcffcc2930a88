using System.Globalization;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using HtmlAgilityPack;
using MeltaRo;
using SQLite;

namespace Diarium
{
    /// <summary>
    /// One journal entry, a row of Entries. Its id is the moment it is written for (a DateTime kept
    /// as ticks), so a day may have several entries. Tags, events and media are loaded beside it by
    /// DatabaseHelper and are not columns.
    /// </summary>
    [Table("Entries"), Preserve(AllMembers = true)]
    public sealed class DiaryEntry : ObservableBase
    {
        /// <summary>
        /// Bit rate of recorded voice memos (AudioRecordDialog caps a recording at 27 MB of it).
        /// </summary>
        public const int AudioAttachmentBitrate = 128_000;

        /// <summary>
        /// The cache file a recording is written to before it is attached (AAC in an MPEG-4
        /// container).
        /// </summary>
        public const string AudioRecordingFileName = "AudioRecording.m4a";

        /// <summary>
        /// The start of an entry's link; Helper.GetEntryFromLink reads it back.
        /// </summary>
        public const string LinkPrefix = "diarium://view?date=";

        /// <summary>
        /// Marks the heading element in Html (the search preview never crops it away).
        /// </summary>
        public const string HeadingAttribute = "heading";

        /// <summary>
        /// Marks a search hit in HtmlWithHighlights (MyHtml paints it yellow).
        /// </summary>
        public const string HighlightAttribute = "highlight";

        private static readonly Regex WordRegex = new(@"[\p{L}\p{N}]+(?:['’\-_.][\p{L}\p{N}]+)*", RegexOptions.Compiled);

        private DiaryMedia firstImageMedia;
        private bool firstImageLoaded;

        public DiaryEntry()
        {
        }

        public DiaryEntry(DateTime diaryEntryId)
        {
            DiaryEntryId = diaryEntryId;
        }

        // ---------- Columns

        [PrimaryKey, NotNull]
        public DateTime DiaryEntryId { get; set; }

        [NotNull]
        public string Heading { get; set; } = "";

        /// <summary>
        /// The entry's text as HTML (paragraphs, lists, inline formatting).
        /// </summary>
        [NotNull]
        public string Text { get; set; } = "";

        /// <summary>
        /// 0 (none) to 5 stars.
        /// </summary>
        [NotNull]
        public int Rating { get; set; }

        /// <summary>
        /// 0 together with Longitude 0 means the entry has no location.
        /// </summary>
        [NotNull]
        public double Latitude { get; set; }

        [NotNull]
        public double Longitude { get; set; }

        // ---------- Loaded beside the row

        /// <summary>
        /// The entry's tags, people and trackers (a tracker's value in TrackingValue).
        /// </summary>
        [Ignore]
        internal List<DiaryTag> Tags { get; set; } = [];

        /// <summary>
        /// The events kept with the entry (rows of Events); SaveEntry writes exactly these.
        /// </summary>
        [Ignore]
        public List<DiaryEvent> Events { get; set; } = [];

        /// <summary>
        /// Everything the editor shows as events: the kept ones and those the feeds, the calendar
        /// and the entry itself add while it is open.
        /// </summary>
        [Ignore]
        public ObservableRangeCollection<DiaryEvent> AllEvents { get; } = new();

        /// <summary>
        /// The stored attachments (SaveEntry writes exactly these); null when not loaded.
        /// </summary>
        [Ignore]
        internal List<DiaryMedia> Media { get; set; } = [];

        /// <summary>
        /// Everything the editor shows as media: the attachments and the day's suggestions.
        /// </summary>
        [Ignore]
        internal ObservableRangeCollection<DiaryMedia> AllMedia { get; } = new();

        /// <summary>
        /// Set when the entry was changed since it was loaded or saved.
        /// </summary>
        [Ignore]
        public bool PendingChanges { get; set; }

        /// <summary>
        /// The search that found the entry; its hits are highlighted by HtmlWithHighlights.
        /// </summary>
        [Ignore]
        public Regex SearchRegex { get; set; }

        /// <summary>
        /// Whether the entry has a picture for previews: null when not yet known (nothing was
        /// looked up), then true or false.
        /// </summary>
        [Ignore]
        public bool? HasPreviewPic { get; set; }

        /// <summary>
        /// The number of words of heading and text, counted by InitWordCount.
        /// </summary>
        [Ignore]
        public int WordCount { get; private set; }

        /// <summary>
        /// True when Tags, Events and Media hold everything stored for the entry (GetEntry loads
        /// them so); only then does SaveEntry rewrite the stored relations of an existing entry.
        /// </summary>
        [Ignore]
        internal bool RelationsLoaded { get; set; }

        // ---------- Derived values

        [Ignore]
        public bool HeaderVisible => Settings.ShowEntryHeading && !string.IsNullOrWhiteSpace(Heading);

        /// <summary>
        /// The heading, or the time of day for an entry without one (menus of a day's entries).
        /// </summary>
        [Ignore]
        public string HeadingOrTime => string.IsNullOrWhiteSpace(Heading) ? DiaryEntryId.ToString("t", Tools.CurrentCulture) : Heading;

        [Ignore]
        public bool HasLocation => Latitude != 0 || Longitude != 0;

        /// <summary>
        /// The entry as one HTML document: the heading (when shown) as a first bold paragraph whose
        /// element carries the heading attribute, then the text.
        /// </summary>
        [Ignore]
        public string Html => HeaderVisible
            ? $"<p><strong {HeadingAttribute}=\"\">{Tools.HtmlEncode(Heading.Trim(), false)}</strong></p>{Text}"
            : Text ?? "";

        /// <summary>
        /// The text without markup, one line per paragraph or list item.
        /// </summary>
        [Ignore]
        public string PlainText => ToPlainText(Text);

        [Ignore]
        public string ShortDayOfWeekString => DiaryEntryId.ToString("ddd", Tools.CurrentCulture);

        /// <summary>
        /// The entry's date as notification ids are made from it (yyyyMMdd).
        /// </summary>
        [Ignore]
        public string NotificationString => DiaryEntryId.ToNotificationId();

        /// <summary>
        /// diarium://view?date=TICKS, which opens the entry.
        /// </summary>
        [Ignore]
        public string Link => GetLink(DiaryEntryId);

        /// <summary>
        /// The first picture attachment (with its data), null when there is none. Read from the
        /// database the first time and kept.
        /// </summary>
        [Ignore]
        internal DiaryMedia FirstImageMedia
        {
            get
            {
                if (!firstImageLoaded)
                {
                    firstImageMedia = HasPreviewPic == false ? null : DatabaseHelper.GetFirstImageMedia(DiaryEntryId);
                    firstImageLoaded = true;
                    HasPreviewPic = firstImageMedia != null;
                }
                return firstImageMedia;
            }
            set
            {
                firstImageMedia = value;
                firstImageLoaded = true;
                HasPreviewPic = value != null;
            }
        }

        /// <summary>
        /// The tags as the entry lists show them: by kind, then by name.
        /// </summary>
        [Ignore]
        internal IList<DiaryTag> ListViewTags => Tags
            .OrderBy(x => x.Type)
            .ThenBy(x => x.Value, StringComparer.CurrentCultureIgnoreCase)
            .ToList();

        /// <summary>
        /// True when the entry holds nothing worth keeping.
        /// </summary>
        [Ignore]
        public bool IsEmpty => string.IsNullOrWhiteSpace(Heading) && string.IsNullOrWhiteSpace(PlainText)
            && Rating == 0 && !HasLocation && Tags.Count == 0 && (Media?.Count ?? 0) == 0;

        public byte[] GetFirstImageMediaData() => FirstImageMedia?.GetData();

        /// <summary>
        /// Forgets the cached first picture, so the next look-up reads it again.
        /// </summary>
        internal void ResetPreview()
        {
            firstImageMedia = null;
            firstImageLoaded = false;
            HasPreviewPic = null;
        }

        /// <summary>
        /// Html with every hit of SearchRegex in its text wrapped in &lt;span highlight=""&gt;.
        /// Without a search it is Html.
        /// </summary>
        public string HtmlWithHighlights()
        {
            string html = Html;
            if (SearchRegex == null || string.IsNullOrEmpty(html))
            {
                return html;
            }

            HtmlDocument document = new();
            document.LoadHtml(html);
            bool changed = false;
            foreach (HtmlTextNode textNode in document.DocumentNode.Descendants().OfType<HtmlTextNode>().ToList())
            {
                string text = WebUtility.HtmlDecode(textNode.Text);
                MatchCollection matches = SearchRegex.Matches(text);
                if (matches.Count == 0)
                {
                    continue;
                }

                StringBuilder sb = new();
                int position = 0;
                foreach (Match match in matches)
                {
                    if (match.Length == 0)
                    {
                        continue;
                    }
                    sb.Append(Tools.HtmlEncode(text[position..match.Index], false));
                    sb.Append("<span ").Append(HighlightAttribute).Append("=\"\">");
                    sb.Append(Tools.HtmlEncode(match.Value, false));
                    sb.Append("</span>");
                    position = match.Index + match.Length;
                }
                sb.Append(Tools.HtmlEncode(text[position..], false));

                HtmlNode replacement = HtmlNode.CreateNode("<span>" + sb + "</span>");
                foreach (HtmlNode child in replacement.ChildNodes.ToList())
                {
                    textNode.ParentNode.InsertBefore(child, textNode);
                }
                textNode.Remove();
                changed = true;
            }

            return changed ? document.DocumentNode.InnerHtml : html;
        }

        /// <summary>
        /// Counts the words of heading and text and shows the count as an event of the day.
        /// </summary>
        public void InitWordCount()
        {
            WordCount = CountWords(Heading) + CountWords(PlainText);
            RaisePropertyChanged(nameof(WordCount));

            string content = $"{Localized.L("Words")}: {WordCount.ToString("N0", Tools.CurrentCulture)}";
            DiaryEvent wordCountEvent = AllEvents.FirstOrDefault(x => x.Type == EventType.WordCount);
            if (wordCountEvent == null)
            {
                AllEvents.Add(new DiaryEvent(EventType.WordCount) { DiaryEntryId = DiaryEntryId, Content = content });
            }
            else if (wordCountEvent.Content != content)
            {
                // Replaced rather than changed in place, so a bound list redraws the chip.
                wordCountEvent.Content = content;
                AllEvents[AllEvents.IndexOf(wordCountEvent)] = wordCountEvent;
            }
        }

        /// <summary>
        /// Puts the entry's link on the clipboard.
        /// </summary>
        public void CopyLink()
        {
            Context context = Application.Context;
            if (context.GetSystemService(Context.ClipboardService) is ClipboardManager clipboard)
            {
                clipboard.PrimaryClip = ClipData.NewPlainText("Diarium", Link);
            }
        }

        /// <summary>
        /// The date as a title: longDate gives the long form with the weekday, includeTime adds the
        /// time of day, and without includeYear the year is left out.
        /// </summary>
        public string GetTitleDate(bool longDate, bool includeTime, bool includeYear)
        {
            CultureInfo culture = Tools.CurrentCulture;
            string date;
            if (includeYear)
            {
                date = DiaryEntryId.ToString(longDate ? "D" : "d", culture);
            }
            else
            {
                date = DiaryEntryId.ToString("M", culture);
                if (longDate)
                {
                    date = DiaryEntryId.ToString("dddd", culture) + ", " + date;
                }
            }

            return includeTime ? date + " " + DiaryEntryId.ToString("t", culture) : date;
        }

        public void SetLocation(double latitude, double longitude)
        {
            if (Latitude == latitude && Longitude == longitude)
            {
                return;
            }

            Latitude = latitude;
            Longitude = longitude;
            // The weather was that of the old place; the editor loads the new place's (LoadPlaceData).
            Events.RemoveAll(x => x.Type == EventType.Weather);
            AllEvents.RemoveRange(AllEvents.Where(x => x.Type == EventType.Weather));
            PendingChanges = true;
            RaisePropertyChanged(nameof(Latitude));
            RaisePropertyChanged(nameof(Longitude));
        }

        /// <summary>
        /// Sets 0 (none) to 5 stars; other values are clamped.
        /// </summary>
        public void SetRating(int rating)
        {
            rating = Math.Clamp(rating, 0, 5);
            if (Rating == rating)
            {
                return;
            }

            Rating = rating;
            PendingChanges = true;
            RaisePropertyChanged(nameof(Rating));
        }

        /// <summary>
        /// Adds the tags the entry does not have yet (same id, or for new tags the same kind and
        /// name). Stored when the entry is saved.
        /// </summary>
        internal void AddTags(IEnumerable<DiaryTag> tags)
        {
            foreach (DiaryTag tag in tags)
            {
                if (tag == null || Tags.Any(x => IsSameTag(x, tag)))
                {
                    continue;
                }

                Tags.Add(tag);
                PendingChanges = true;
            }
            RaisePropertyChanged(nameof(Tags));
        }

        internal void RemoveTag(DiaryTag tag)
        {
            if (Tags.RemoveAll(x => IsSameTag(x, tag)) > 0)
            {
                PendingChanges = true;
                RaisePropertyChanged(nameof(Tags));
            }
        }

        internal static bool IsSameTag(DiaryTag a, DiaryTag b) =>
            a.DiaryTagId != 0 && b.DiaryTagId != 0 ? a.DiaryTagId == b.DiaryTagId : a.IsSameAs(b);

        public override string ToString() => $"{DiaryEntryId:yyyy-MM-dd HH:mm} {HeadingOrTime}";

        // ---------- Helpers

        public static string GetLink(DateTime diaryEntryId) => LinkPrefix + diaryEntryId.Ticks.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// HTML to plain text: paragraphs, list items and line breaks become lines, entities are
        /// decoded.
        /// </summary>
        public static string ToPlainText(string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return "";
            }

            HtmlDocument document = new();
            document.LoadHtml(html);
            StringBuilder sb = new();
            AppendPlainText(document.DocumentNode, sb);
            return sb.ToString().Trim('\n');
        }

        private static void AppendPlainText(HtmlNode node, StringBuilder sb)
        {
            foreach (HtmlNode child in node.ChildNodes)
            {
                if (child is HtmlTextNode text)
                {
                    sb.Append(WebUtility.HtmlDecode(text.Text));
                    continue;
                }

                if (child.Name == "br")
                {
                    sb.Append('\n');
                    continue;
                }

                bool block = child.Name is "p" or "li" or "div" or "h1" or "h2" or "h3" or "h4" or "h5" or "h6" or "blockquote" or "pre";
                if (block && sb.Length > 0 && sb[^1] != '\n')
                {
                    sb.Append('\n');
                }
                AppendPlainText(child, sb);
                if (block && (sb.Length == 0 || sb[^1] != '\n'))
                {
                    sb.Append('\n');
                }
            }
        }

        public static int CountWords(string text) => string.IsNullOrEmpty(text) ? 0 : WordRegex.Matches(text).Count;
    }
}
