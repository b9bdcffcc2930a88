using SQLite;

namespace Diarium
{
    /// <summary>
    /// What the on-this-day notification shows of the one entry of the day: heading, text and the
    /// first picture.
    /// </summary>
    [Preserve(AllMembers = true)]
    sealed class OnThisDayDiaryEntry
    {
        public DateTime DiaryEntryId { get; set; }

        public string Heading { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// The first picture attachment, null when there is none.
        /// </summary>
        public byte[] Data { get; set; }

        public bool HeaderVisible => Settings.ShowEntryHeading && !string.IsNullOrWhiteSpace(Heading);
    }
}
