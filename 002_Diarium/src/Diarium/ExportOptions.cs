/*
 * Holds the choices for exporting diary entries in a date range: include flags with matching
 * localized titles, file-splitting options and an optional tag filter. LoadEntries reads from the
 * database on a background thread, then keeps only entries that share a tag with FilterTags when
 * filtering is on.
 */
using System.Collections.ObjectModel;
using MeltaRo;
using static MeltaRo.Localized;

namespace Diarium;

sealed class ExportOptions
{
    public DateTime Start { get; set; }
    public DateTime End { get; set; }
    /// <summary>
    /// Indexed in step with DataTitles; the Incl properties read fixed positions 0 to 8, so the
    /// order must stay the same.
    /// </summary>
    public List<bool> DataFlags;
    public List<string> DataTitles;
    public bool InclMedia { get => DataFlags[0]; }
    public bool InclTags { get => DataFlags[1]; }
    public bool InclPeople { get => DataFlags[2]; }
    public bool InclTracker { get => DataFlags[3]; }
    public bool InclLoc { get => DataFlags[4]; }
    public bool InclRating { get => DataFlags[5]; }
    public bool InclWeather { get => DataFlags[6]; }
    public bool InclSunrise { get => DataFlags[7]; }
    public bool InclLunar { get => DataFlags[8]; }
    public bool SeparateFiles { get; set; }
    public bool SeparateMediaFiles { get; set; }
    public bool FilterByTags { get; set; }
    public string ExportTypeExtension { get; set; }
    public ObservableCollection<DiaryTag> FilterTags { get; }
    public List<DiaryEntry> Entries { get; set; }
    /// <summary>
    /// Reads Entries, so LoadEntries must have run first.
    /// </summary>
    public bool SeparateEntryFiles => SeparateFiles && Entries.Count > 1;
    public bool MakeZip => SeparateMediaFiles || SeparateEntryFiles;
    public string FileName => $"Diarium_{Start:yyyy-MM-dd}_{End:yyyy-MM-dd}";

    public async Task LoadEntries() => await Task.Run(() =>
    {
        // The end bound is the day after End, so the whole End day is included. The third argument
        // must be true when filtering, because the tag filter below reads e.Tags.
        Entries = DatabaseHelper.EntriesBetweenDates(Start.Date, End.Date.AddDays(1),
            InclTags || InclPeople || InclTracker || FilterByTags, InclWeather);
        if (FilterByTags)
        {
            var filterTagIds = new HashSet<long>(FilterTags.Select(t => t.DiaryTagId));
            Entries = Entries.Where(e => e.Tags.Any(x => filterTagIds.Contains(x.DiaryTagId))).ToList();
        }
    });

    public ExportOptions()
    {
        // Weather, sunrise and lunar flags start from the app settings.
        DataFlags =
        [
            true,
            true,
            true,
            true,
            true,
            true,
            Settings.IntegrateWeather,
            Settings.SunriseSunset,
            Settings.Lunarphase
        ];
        DataTitles =
        [
            L("Attachments"),
            L("Tags"),
            L("People"),
            L("Tracker"),
            L("Location"),
            L("Rating"),
            L("Weather"),
            L("SunriseSunset"),
            L("Lunarphase")
        ];
        FilterTags = [new AddDiaryTag(DiaryTagType.Tag)];
    }
}
