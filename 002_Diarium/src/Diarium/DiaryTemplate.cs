/*
 * Maps Templates table rows to named templates holding a heading, HTML text and tags. New fills
 * every required column, and TemplateId stays 0 until the row is inserted, which IsInDatabase and
 * IsDefaultTemplate depend on.
 */
using MeltaRo;
using SQLite;

namespace Diarium
{
    [Table("Templates"), Preserve(AllMembers = true)]
    sealed class DiaryTemplate
    {
        public static DiaryTemplate New(string name = null)
        {
            return new DiaryTemplate
            {
                Name = name ?? Localized.L("NewTemplate"),
                Heading = "",
                Text = "<p></p>",
                Tags = ""
            };
        }

        public static DiaryTemplate DisabledTemplate => New(Localized.L("Disabled"));

        [PrimaryKey, NotNull, AutoIncrement]
        public int TemplateId { get; set; }

        [NotNull]
        public string Name { get; set; }

        [NotNull]
        public string Heading { get; set; }

        [NotNull]
        public string Text { get; set; }

        [NotNull]
        public string Tags { get; set; } = "";

        public bool IsInDatabase => TemplateId != 0;

        public bool IsDefaultTemplate => IsInDatabase && Settings.DefaultTemplateId == TemplateId;

        /// <summary>
        /// When appending, an empty paragraph is put in front as a separator unless the entry text
        /// already ends with one.
        /// </summary>
        public string GetTextToInsert(DiaryEntry entry, bool append) => (append && !entry.Text.EndsWith("<p></p>") ? "<p></p>" : "") + Text;

        public static string GetTagsPlaceholder()
        {
            // Turns "a,b" into "a, b, …" as a hint for the tag field.
            return Localized.L("DefaultEntryTags").Replace(",", ", ") + ", …";
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
