/*
 * Maps Tags table rows to tag objects, including tracking types that carry a TrackingValue per
 * entry. CompareTo sorts selected tags ahead of unselected ones, then by Settings.TagSorting, and
 * finally by value ignoring case. DiaryEntryDiaryTag models the link rows between entries and
 * tags, QueryTag and SearchTag hold query results, and AddDiaryTag is a placeholder item that
 * shows an add label and icon.
 */
using MeltaRo;
using System.Globalization;
using SQLite;

namespace Diarium
{
    [Table("Tags"), Preserve(AllMembers = true)]
    class DiaryTag : ObservableBase, IComparable<DiaryTag>
    {
        public int CompareTo(DiaryTag other)
        {
            if (Selected && !other.Selected)
            {
                return -1;
            }
            if (!Selected && other.Selected)
            {
                return 1;
            }

            switch (Settings.TagSorting)
            {
                case TagSorting.MostFrequentlyUsedFirst:
                    // Descending count: this at 5 and other at 3 gives 3 - 5 = -2, so this sorts
                    // first.
                    int compare = other.Occurrences - Occurrences;
                    if (compare != 0)
                    {
                        return compare;
                    }
                    break;

                case TagSorting.MostRecentlyUsedFirst:
                    // The long difference is reduced to its sign because casting it to int could
                    // truncate or flip it.
                    long compare2 = other.MaxDiaryEntryId - MaxDiaryEntryId;
                    if (compare2 > 0)
                    {
                        return 1;
                    }
                    if (compare2 < 0)
                    {
                        return -1;
                    }
                    break;
            }

            // Tie-break and the only criterion when sorting is neither frequency nor recency.
            return string.Compare(Value, other.Value, StringComparison.OrdinalIgnoreCase);
        }

        public static DiaryTag New(string value, DiaryTagType type)
        {
            // Whitespace is trimmed so IsSameAs comparisons are not thrown off by padding.
            return new DiaryTag { Value = value.Trim(), Type = (int)type };
        }

        [PrimaryKey, AutoIncrement]
        public long DiaryTagId { get; set; }

        [NotNull]
        public string Value { get; set; }

        [NotNull]
        public int Type { get; set; }

        public string Color { get; set; }

        public string Icon { get; set; }

        public long MaxDiaryEntryId { get; set; }

        public int Occurrences { get; set; }

        public string TrackingValue { get; set; }

        internal bool Selected { get; set; }

        internal DiaryTagType TypeEnum => (DiaryTagType)Type;

        public string ValueFormatted => IsTrackingTag ? $"{Value}: {RelationValueFormatted}" : Value;

        /// <summary>
        /// Number trackers are stored in invariant form and shown in the current culture with
        /// grouping and up to 20 decimals, without trailing zeros; "1234.50" becomes "1,234.5" in
        /// English. Null counts as 0.
        /// </summary>
        public string RelationValueFormatted => TypeEnum == DiaryTagType.TrackNumber ? decimal.Parse(TrackingValue ?? "0", CultureInfo.InvariantCulture).ToString("#,0.####################", Tools.CurrentCulture) : TrackingValue;

        /// <summary>
        /// Only these types show a value after the name in ValueFormatted.
        /// </summary>
        public bool IsTrackingTag => TypeEnum is DiaryTagType.TrackBool or DiaryTagType.TrackNumber or DiaryTagType.TrackText or DiaryTagType.Rating or DiaryTagType.Emoji;

        /// <summary>
        /// A tag with no color gets a fully transparent color rather than null.
        /// </summary>
        public Android.Graphics.Color PlatformColor => (Color ?? "#00FFFFFF").GetColor();

        public bool DarkColor => Color is { } c ? c.IsDarkColor() : App.IsDarkAccentColor;

        public virtual int TypeIconSmall => TypeEnum switch
        {
            DiaryTagType.Tag => Glyphs.File__location,
            DiaryTagType.Person => Glyphs.File__smile,
            _ => Glyphs.File__ic_folder_24px
        };

        public virtual int TypeIcon => TypeEnum switch
        {
            DiaryTagType.Tag => Glyphs.Place_24,
            DiaryTagType.Person => Glyphs.Person_24,
            _ => Glyphs.Folder_24
        };

        internal bool IsSameAs(DiaryTag tag)
        {
            // Two tags match only if both type and value match, with value compared ignoring case.
            return tag.Type == Type && IsSameAs(tag.Value);
        }

        internal bool IsSameAs(string tag)
        {
            return Value.Equals(tag, StringComparison.OrdinalIgnoreCase);
        }

        public bool IsValidCustomValue(string txt, bool forInput)
        {
            // While typing, an empty field or a lone minus sign is accepted as an unfinished
            // entry.
            if (forInput && txt is "" or "-")
            {
                return true;
            }
            // On final check, number trackers must parse; other types just need non-empty text.
            return TypeEnum == DiaryTagType.TrackNumber ? txt != "" && txt != "-" && Tools.TryParse(txt, true, out _) : txt != "";
        }
    }

    [Table("EntryTags"), Preserve(AllMembers = true)]
    sealed class DiaryEntryDiaryTag
    {
        [NotNull]
        public DateTime DiaryEntryId { get; set; }

        [NotNull]
        public long DiaryTagId { get; set; }

        public string TrackingValue { get; set; }
    }


    [Preserve(AllMembers = true)]
    sealed class QueryTag : DiaryTag
    {
        public DateTime DiaryEntryId { get; set; }
    }

    [Preserve(AllMembers = true)]
    sealed class SearchTag
    {
        public string Value { get; set; }

        public string TrackingValue { get; set; }

        public string EntryIds { get; set; }
    }

    sealed class AddDiaryTag : DiaryTag
    {
        public AddDiaryTag(DiaryTagType type = DiaryTagType.Tag)
        {
            Type = (int)type;
            // Plain tags get the add-tags label; every other type gets the new-tracker label.
            Value = Localized.L(type == DiaryTagType.Tag ? "AddTags" : "NewTracker");
        }

        public override int TypeIconSmall => Glyphs.File__ic_add_24px;
    }
}
