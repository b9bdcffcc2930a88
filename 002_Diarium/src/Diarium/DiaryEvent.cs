using Android.Graphics;
using MeltaRo;
using SQLite;

namespace Diarium
{
    /// <summary>
    /// The source of a day event, stored as its number in Events.Type.
    /// </summary>
    public enum EventType
    {
        Weather = 0,
        Calendar = 1,
        MotionData = 2,
        GoogleFit = 3,
        LastFM = 4,
        Facebook = 5,
        Swarm = 6,
        DaysOfTheYear = 7,
        Moon = 8,
        GoogleTimeline = 9,
        WordCount = 10,

        // The feeds of the clients in FeedClient.AllClients that add events of their own.
        Strava = 11,
        Fitbit = 12,
        GitHub = 13,
        Trakt = 14,
        Todo = 15,
    }

    /// <summary>
    /// One line of the day's events: what a feed, the device calendar or the entry itself adds
    /// (steps, scrobbles, check-ins, moon phase, word count ...). Those kept with the entry are rows
    /// of Events; the rest live only in DiaryEntry.AllEvents while the entry is open.
    /// </summary>
    [Table("Events"), Preserve(AllMembers = true)]
    public sealed class DiaryEvent
    {
        public DiaryEvent()
        {
        }

        public DiaryEvent(EventType type)
        {
            Type = type;
        }

        [PrimaryKey, AutoIncrement]
        public long DiaryEventId { get; set; }

        [NotNull]
        public EventType Type { get; set; }

        [NotNull]
        public string Content { get; set; } = "";

        /// <summary>
        /// Extra data of the event; for calendar events the colour of its calendar (#RRGGBB).
        /// </summary>
        public string Tag { get; set; }

        [NotNull]
        public DateTime DiaryEntryId { get; set; }

        /// <summary>
        /// Where a tap on the event leads (a web page, or the calendar event id); not stored.
        /// </summary>
        [Ignore]
        public string Link { get; set; }

        /// <summary>
        /// The chip colour: the calendar's own colour for calendar events, else the colour of the
        /// source.
        /// </summary>
        [Ignore]
        public Color Background
        {
            get
            {
                if (Type == EventType.Calendar && !string.IsNullOrEmpty(Tag))
                {
                    try
                    {
                        return Tag.GetColor();
                    }
                    catch (Exception)
                    {
                        // A malformed stored colour falls back to the accent colour.
                    }
                }

                return Type switch
                {
                    EventType.Weather => "#0288D1".GetColor(),
                    EventType.MotionData or EventType.GoogleFit => "#4285F4".GetColor(),
                    EventType.LastFM => "#D51007".GetColor(),
                    EventType.Facebook => "#1877F2".GetColor(),
                    EventType.Swarm => "#F9A825".GetColor(),
                    EventType.DaysOfTheYear => "#8E24AA".GetColor(),
                    EventType.Moon => "#37474F".GetColor(),
                    EventType.GoogleTimeline => "#34A853".GetColor(),
                    EventType.WordCount => "#616161".GetColor(),
                    _ => App.AccentColor,
                };
            }
        }

        /// <summary>
        /// True when the background is dark, so the chip's text and icon are drawn white.
        /// </summary>
        [Ignore]
        public bool DarkColor
        {
            get
            {
                Color color = Background;
                return Tools.IsDarkColor(color.A, color.R, color.G, color.B);
            }
        }

        /// <summary>
        /// The icon of the source, 0 when it has none.
        /// </summary>
        [Ignore]
        public int Drawable => Type switch
        {
            EventType.Calendar => Resource.Drawable.ic_calendar,
            EventType.MotionData or EventType.GoogleFit => Resource.Drawable.ic_sport,
            EventType.GoogleTimeline or EventType.Swarm => Resource.Drawable.ic_map,
            _ => 0,
        };

        [Ignore]
        public bool HasIcon => Drawable != 0;

        public override string ToString() => Content;
    }
}
