namespace Diarium
{
    /// <summary>
    /// The kind of an attachment, stored as its number in Media.Type (and used as the view type of
    /// the media list and as the chip id of the attachment filter).
    /// </summary>
    enum MediaType
    {
        Image = 0,
        Video = 1,
        Audio = 2,
        File = 3,
        Drawing = 4,

        // Found for the day by the camera roll and the feeds, shown beside the attachments.
        CameraRoll_Photo = 5,
        CameraRoll_Video = 6,
        Strava_Pic = 7,
        Strava_Map = 8,
        Untappd = 9,

        Template = 10,

        /// <summary>
        /// Only a filter value (every kind of stored attachment); no media has it.
        /// </summary>
        All = 100,
    }
}
