namespace Diarium
{
    /// <summary>
    /// The kind of a tag, stored as its number in Tags.Type. Trackers carry a value per entry in
    /// EntryTags.TrackingValue.
    /// </summary>
    enum DiaryTagType
    {
        Tag = 0,
        Person = 1,
        Passive = 2,
        TrackBool = 3,
        TrackNumber = 4,
        TrackText = 5,
        Rating = 6,
        Emoji = 7,
    }

    /// <summary>
    /// The order of tag suggestions (Settings.TagSorting); selected tags always come first.
    /// </summary>
    enum TagSorting
    {
        Name = 0,
        MostFrequentlyUsedFirst = 1,
        MostRecentlyUsedFirst = 2,
    }
}
