/*
 * Keeps the app's preferences as typed static properties over a key-value store reached through
 * SettingsHelper, with each property reading or writing one string key. Init seeds a default for
 * every key it lists and then records CurrentSettingsVersion, so later starts skip the seeding
 * until that number is raised. Enum-valued preferences are stored as ints and cast back on read.
 * The SyncMode setter is the one property with side effects: it can clear stored encryption data
 * and the IsV5Sync flag, and it always clears CloudUser.
 */
using System;
using MeltaRo;

namespace Diarium;

static class Settings
{
    /// <summary>
    /// Version stamp for the default list in Init. Raising it makes the next Init run every
    /// CheckSetting call again, because the stored SettingsVersion no longer matches.
    /// </summary>
    const int CurrentSettingsVersion = 27;

    /// <summary>
    /// Public keys can also be passed straight to GetSetting and SetSetting from outside this
    /// class. The SyncedTimestamp group holds one local and one cloud key per provider, and
    /// GetAllSyncTimestamptKeys lists them all. Changing a key string points it at a different
    /// stored slot, so values saved under the old string are no longer read.
    /// </summary>
    public const string SyncedTimestamp_OneDriveKey = "syncedDatabaseTimestamp";
    public const string SyncedTimestamp_GoogleDriveKey = "syncedDatabaseTimestampGoogleDrive";
    public const string SyncedTimestamp_DropboxKey = "syncedDatabaseTimestampDropbox";
    public const string SyncedTimestamp_WebDavKey = "syncedDatabaseTimestampWebDAV";
    public const string SyncedTimestamp_iCloudKey = "syncedDatabaseTimestampiCloud";
    public const string SyncedTimestampCloud_OneDriveKey = "syncedDatabaseTimestampCloudOneDrive";
    public const string SyncedTimestampCloud_GoogleDriveKey = "syncedDatabaseTimestampCloudGoogleDrive";
    public const string SyncedTimestampCloud_DropboxKey = "syncedDatabaseTimestampCloudDropbox";
    public const string SyncedTimestampCloud_WebDavKey = "syncedDatabaseTimestampCloudWebDAV";
    public const string SyncedTimestampCloud_iCloudKey = "syncedDatabaseTimestampCloudiCloud";
    /// <summary>
    /// Private keys are reached only through the properties and Init in this class.
    /// </summary>
    const string CrossPromoLinkClickedKey = "crossPromoLinkClicked";
    const string StartupCountKey = "startupCount";
    const string LastStartupPromptIdKey = "lastStartupPromptId";
    const string SettingsVersionKey = "settingsVersion";
    const string RatingGivenKey = "rating_given";
    const string ReviewPromptShownKey = "reviewPromptShown";
    const string UnaskedReviewPromptShownKey = "unaskedReviewPromptShown";
    const string MoreAppsShownKey = "moreAppsShown";
    const string CrossPlatformPromptShownKey = "crossPlatformPromptShown";
    public const string ToastFrequencyKey = "toastFrequency";
    public const string DailyRemindingTimeKey = "dailyRemindingTime";
    public const string ThemeKey = "theme";
    const string DefaultViewKey = "defaultView";
    public const string DefaultTemplateIdKey = "defaultTemplateId";
    public const string IntegrateWeatherKey = "integrateWeather";
    public const string LunarphaseKey = "lunarphase";
    public const string SunriseSunsetKey = "sunriseSunset";
    public const string GoogleTimelineKey = "googleTimeline";
    public const string WeatherUnitsKey = "weatherUnits";
    public const string IntegrateSystemCalendarKey = "integrateSystemCalendar";
    public const string IntegrateCameraRollKey = "integrateCameraRoll";
    public const string LastfmUserKey = "lastfmUser";
    public const string AccentColorKey = "accentColor";
    const string LastBackupPromptShownKey = "lastBackupPromptShown";
    const string NewDatabaseDateKey = "newDatabaseDate";
    public const string ShowSyncNotificationKey = "showSyncNotification";
    public const string ShowEntryHeadingKey = "showEntryHeading";
    public const string UseExpandedTimelineStyleKey = "useExpandedTimelineStyle";
    public const string ShowWorkingHoursKey = "showWorkingHours";
    public const string ShowWordCountKey = "showWordCount";
    public const string LoginMethodKey = "loginMethod";
    const string SyncNotificationShownKey = "syncNotificationShown";
    public const string IsAppBoughtKey = "isAppBought";
    public const string FirstDayOfWeekKey = "firstDayOfWeek";
    const string ShowCalendarKey = "showCalendar";
    public const string SyncModeKey = "syncMode";
    public const string IsV5SyncKey = "isv5sync";
    public const string AutoSyncKey = "autoSync";
    public const string AttachmentCompressionKey = "attachmentCompression";
    public const string AddFoundGeotagKey = "addFoundGeotag";
    const string CloudUserKey = "cloudUser";
    public const string OnThisDayKey = "onthisday";
    const string LastOnThisDayKey = "lastOnThisDayDate";
    const string LastToastDateKey = "lastToastDate";
    const string ShowDaysOfTheYearKey = "showDaysOfTheYear";
    public const string FontFamilyKey = "fontFamily";
    public const string FontSizeKey = "fontSize";
    public const string TagsInTimelineKey = "tagsInTimeline";
    const string HiddenCalendarsKey = "hiddenCalendars";
    const string TagSortingKey = "tagSorting";
    const string ExportFormatKey = "exportFormat";
    public const string ShowEntryTimeKey = "showEntryTime";
    public const string EntryPreviewModeKey = "entryPreviewMode";
    public const string PitchBlackBackgroundKey = "pitchBlackBackground";
    public const string ShowBlockedBackgroundTaskWarningKey = "showBlockedBackgroundTaskWarning";
    const string LastBackgroundTaskExecutionKey = "lastBackgroundTaskExecution";
    public const string ShowDaysWithoutEntriesKey = "showDaysWithoutEntries";
    const string Enablee2eeKey = "enablee2ee";

    /// <summary>
    /// Passes every listed key and its default to CheckSetting, but only on a start where the
    /// stored version differs from CurrentSettingsVersion.
    /// </summary>
    public static void Init()
    {
        // try loading any value to check if settings are initialized already
        CheckSetting(SettingsVersionKey, 0);

        // On a matching version, neither the install date nor any default is touched. A store
        // seeded with 0 never matches 27, so it falls through to the full list.
        if (SettingsVersion == CurrentSettingsVersion)
            return;

        // The install date is recorded with the current UTC time, and only on this version-gated
        // path.
        InstallationDateHelper.SetInstallDate(DateTimeOffset.UtcNow, false);

        CheckSetting(LastStartupPromptIdKey, 90);
        CheckSetting(StartupCountKey, 0);
        CheckSetting(RatingGivenKey, false);
        CheckSetting(ReviewPromptShownKey, false);
        CheckSetting(CrossPromoLinkClickedKey, false);
        CheckSetting(UnaskedReviewPromptShownKey, false);
        CheckSetting(MoreAppsShownKey, false);
        CheckSetting(CrossPlatformPromptShownKey, false);
        // Enum defaults are cast to int because the matching properties read them with
        // GetSetting<int> and cast back.
        CheckSetting(LoginMethodKey, (int)Diarium.LoginMethod.Unset);
        CheckSetting(OnThisDayKey, true);
        // The explicit type argument is needed because null alone gives CheckSetting no type to
        // infer.
        CheckSetting<string?>(LastOnThisDayKey, null);
        CheckSetting(DefaultViewKey, 0);
        CheckSetting(DefaultTemplateIdKey, 0);
        CheckSetting(ShowDaysOfTheYearKey, false);
        CheckSetting(ToastFrequencyKey, (int)Diarium.ToastFrequency.Daily);
        // The default reminder time is 20:00, built as TimeSpan.FromHours(20).
        CheckSetting(DailyRemindingTimeKey, TimeSpan.FromHours(20));
        CheckSetting(IntegrateSystemCalendarKey, false);
        // IsCalendarVisible and ToggleCalendarID in SystemCalendar read and rewrite the array
        // stored under this key.
        CheckSetting<string[]>(HiddenCalendarsKey, [""]);
        CheckSetting(IntegrateCameraRollKey, false);
        CheckSetting(IntegrateWeatherKey, true);
        CheckSetting(LunarphaseKey, false);
        CheckSetting(SunriseSunsetKey, false);
        CheckSetting(GoogleTimelineKey, false);
        // The unit system is chosen from the device region at seeding time: a metric region gets
        // "si", any other gets "us".
        CheckSetting(WeatherUnitsKey, System.Globalization.RegionInfo.CurrentRegion.IsMetric ? "si" : "us");
        CheckSetting(ShowSyncNotificationKey, true);
        CheckSetting(ShowEntryHeadingKey, true);
        CheckSetting(UseExpandedTimelineStyleKey, false);
        CheckSetting(ShowWorkingHoursKey, false);
        CheckSetting(ShowWordCountKey, false);
        // Starts from Tools.FirstDayOfWeek, stored as the int value of a DayOfWeek, which the
        // FirstDayOfWeek property casts back.
        CheckSetting(FirstDayOfWeekKey, (int)Tools.FirstDayOfWeek);
        CheckSetting(TagSortingKey, (int)Diarium.TagSorting.Name);
        CheckSetting(ShowEntryTimeKey, false);
        CheckSetting(EntryPreviewModeKey, (int)Diarium.EntryPreviewMode.Partial);
        CheckSetting(AttachmentCompressionKey, (int)Diarium.AttachmentCompression.High);
        CheckSetting(AddFoundGeotagKey, (int)Diarium.AddFoundGeotag.Off);
        CheckSetting(ExportFormatKey, (int)SimpleExport.JSON);
        // Both dates are seeded with the time of this Init run rather than a fixed value.
        CheckSetting(NewDatabaseDateKey, DateTimeOffset.UtcNow);
        CheckSetting(LastBackupPromptShownKey, DateTimeOffset.UtcNow);
        CheckSetting(SyncNotificationShownKey, false);
        CheckSetting(SyncModeKey, (int)Diarium.SyncMode.Unset); // Unset
        CheckSetting(AutoSyncKey, (int)Diarium.AutoSync.Quick); // Quick
        CheckSetting(IsV5SyncKey, false);
        CheckSetting(Enablee2eeKey, false);

        // Each of the ten sync timestamp keys starts one year after DateTimeOffset.MinValue, which
        // is earlier than any real sync time.
        var minValue = DateTimeOffset.MinValue.AddYears(1);
        foreach (var key in GetAllSyncTimestamptKeys())
            CheckSetting(key, minValue);

        CheckSetting(TagsInTimelineKey, false);
        CheckSetting(ThemeKey, (int)Diarium.Theme.SystemDefault);
        CheckSetting(PitchBlackBackgroundKey, false);
        CheckSetting(AccentColorKey, "");

        // The double literal 15d matters. With 15 alone, T would be int, while FontSize reads with
        // GetSetting<double>.
        CheckSetting(FontSizeKey, 15d);
        CheckSetting<string?>(FontFamilyKey, null);

        CheckSetting(ShowCalendarKey, true);
        CheckSetting(LastBackgroundTaskExecutionKey, DateTimeOffset.UtcNow);
        CheckSetting(ShowBlockedBackgroundTaskWarningKey, true);
        CheckSetting(ShowDaysWithoutEntriesKey, true);
        CheckSetting(IsAppBoughtKey, false);

        // Runs after every default above has been passed to CheckSetting, so the settings seeded
        // here come first.
        Helper.CheckDefaultEntry();

        // Written last, so if anything above throws, the version stays old and the next Init
        // repeats the whole list.
        SettingsVersion = CurrentSettingsVersion;
    }

    /// <summary>
    /// Builds a new array on each call: ten keys, a local and a cloud timestamp key for each of
    /// five providers. Init seeds all of them with the same early value.
    /// </summary>
    public static string[] GetAllSyncTimestamptKeys() =>
    [
        SyncedTimestamp_OneDriveKey,
        SyncedTimestampCloud_OneDriveKey,
        SyncedTimestamp_GoogleDriveKey,
        SyncedTimestampCloud_GoogleDriveKey,
        SyncedTimestamp_DropboxKey,
        SyncedTimestampCloud_DropboxKey,
        SyncedTimestamp_WebDavKey,
        SyncedTimestampCloud_WebDavKey,
        SyncedTimestamp_iCloudKey,
        SyncedTimestampCloud_iCloudKey,
    ];

    /// <summary>
    /// Each property below pairs GetSetting&lt;T&gt; and SetSetting with one key and one type T,
    /// and that T matches the type Init seeds for the key.
    /// </summary>
    public static bool CrossPromoLinkClicked
    {
        get => GetSetting<bool>(CrossPromoLinkClickedKey);
        set => SetSetting(CrossPromoLinkClickedKey, value);
    }
    public static int StartupCount
    {
        get => GetSetting<int>(StartupCountKey);
        set => SetSetting(StartupCountKey, value);
    }
    public static int LastStartupPromptId
    {
        get => GetSetting<int>(LastStartupPromptIdKey);
        set => SetSetting(LastStartupPromptIdKey, value);
    }
    public static int SettingsVersion
    {
        get => GetSetting<int>(SettingsVersionKey);
        set => SetSetting(SettingsVersionKey, value);
    }
    public static bool RatingGiven
    {
        get => GetSetting<bool>(RatingGivenKey);
        set => SetSetting(RatingGivenKey, value);
    }
    public static bool ReviewPromptShown
    {
        get => GetSetting<bool>(ReviewPromptShownKey);
        set => SetSetting(ReviewPromptShownKey, value);
    }
    public static bool UnaskedReviewPromptShown
    {
        get => GetSetting<bool>(UnaskedReviewPromptShownKey);
        set => SetSetting(UnaskedReviewPromptShownKey, value);
    }
    public static bool MoreAppsShown
    {
        get => GetSetting<bool>(MoreAppsShownKey);
        set => SetSetting(MoreAppsShownKey, value);
    }
    public static bool CrossPlatformPromptShown
    {
        get => GetSetting<bool>(CrossPlatformPromptShownKey);
        set => SetSetting(CrossPlatformPromptShownKey, value);
    }
    /// <summary>
    /// Stored as an int. The cast back does not check the value, so an int outside the enum's
    /// members comes back as an undefined ToastFrequency.
    /// </summary>
    public static ToastFrequency ToastFrequency
    {
        get
        {
            return (ToastFrequency)GetSetting<int>(ToastFrequencyKey);
        }
        set
        {
            SetSetting(ToastFrequencyKey, (int)value);
        }
    }
    public static TimeSpan DailyRemindingTime
    {
        get => GetSetting<TimeSpan>(DailyRemindingTimeKey);
        set => SetSetting(DailyRemindingTimeKey, value);
    }
    /// <summary>
    /// Exposed as the raw int seeded from Diarium.Theme, unlike the enum-typed properties.
    /// </summary>
    public static int Theme
    {
        get => GetSetting<int>(ThemeKey);
        set => SetSetting(ThemeKey, value);
    }
    public static int DefaultView
    {
        get => GetSetting<int>(DefaultViewKey);
        set => SetSetting(DefaultViewKey, value);
    }
    public static int DefaultTemplateId
    {
        get => GetSetting<int>(DefaultTemplateIdKey);
        set => SetSetting(DefaultTemplateIdKey, value);
    }
    public static bool IntegrateWeather
    {
        get => GetSetting<bool>(IntegrateWeatherKey);
        set => SetSetting(IntegrateWeatherKey, value);
    }
    public static bool Lunarphase
    {
        get => GetSetting<bool>(LunarphaseKey);
        set => SetSetting(LunarphaseKey, value);
    }
    public static bool SunriseSunset
    {
        get => GetSetting<bool>(SunriseSunsetKey);
        set => SetSetting(SunriseSunsetKey, value);
    }
    public static bool GoogleTimeline
    {
        get => GetSetting<bool>(GoogleTimelineKey);
        set => SetSetting(GoogleTimelineKey, value);
    }
    /// <summary>
    /// Seeded with "si" or "us" by Init, but the setter accepts any string.
    /// </summary>
    public static string WeatherUnits
    {
        get => GetSetting<string>(WeatherUnitsKey);
        set => SetSetting(WeatherUnitsKey, value);
    }
    public static bool IntegrateSystemCalendar
    {
        get => GetSetting<bool>(IntegrateSystemCalendarKey);
        set => SetSetting(IntegrateSystemCalendarKey, value);
    }
    public static bool IntegrateCameraRoll
    {
        get => GetSetting<bool>(IntegrateCameraRollKey);
        set => SetSetting(IntegrateCameraRollKey, value);
    }
    public static string LastfmUser
    {
        get => GetSetting<string>(LastfmUserKey);
        set => SetSetting(LastfmUserKey, value);
    }
    public static string AccentColor
    {
        get => GetSetting<string>(AccentColorKey);
        set => SetSetting(AccentColorKey, value);
    }
    public static DateTimeOffset LastBackupPromptShown
    {
        get => GetSetting<DateTimeOffset>(LastBackupPromptShownKey);
        set => SetSetting(LastBackupPromptShownKey, value);
    }
    public static DateTimeOffset NewDatabaseDate
    {
        get => GetSetting<DateTimeOffset>(NewDatabaseDateKey);
        set => SetSetting(NewDatabaseDateKey, value);
    }
    public static bool ShowSyncNotification
    {
        get => GetSetting<bool>(ShowSyncNotificationKey);
        set => SetSetting(ShowSyncNotificationKey, value);
    }
    public static bool ShowEntryHeading
    {
        get => GetSetting<bool>(ShowEntryHeadingKey);
        set => SetSetting(ShowEntryHeadingKey, value);
    }
    public static bool UseExpandedTimelineStyle
    {
        get => GetSetting<bool>(UseExpandedTimelineStyleKey);
        set => SetSetting(UseExpandedTimelineStyleKey, value);
    }
    public static bool ShowWorkingHours
    {
        get => GetSetting<bool>(ShowWorkingHoursKey);
        set => SetSetting(ShowWorkingHoursKey, value);
    }
    public static bool ShowWordCount
    {
        get => GetSetting<bool>(ShowWordCountKey);
        set => SetSetting(ShowWordCountKey, value);
    }
    public static LoginMethod LoginMethod
    {
        get => (LoginMethod)GetSetting<int>(LoginMethodKey);
        set => SetSetting(LoginMethodKey, (int)value);
    }
    public static bool SyncNotificationShown
    {
        get => GetSetting<bool>(SyncNotificationShownKey);
        set => SetSetting(SyncNotificationShownKey, value);
    }
    public static bool IsAppBought
    {
        get => GetSetting<bool>(IsAppBoughtKey);
        set => SetSetting(IsAppBoughtKey, value);
    }
    /// <summary>
    /// DayOfWeek ints run from 0 for Sunday to 6 for Saturday, so a stored 1 reads back as Monday.
    /// </summary>
    public static DayOfWeek FirstDayOfWeek
    {
        get => (DayOfWeek)GetSetting<int>(FirstDayOfWeekKey);
        set => SetSetting(FirstDayOfWeekKey, (int)value);
    }
    public static bool ShowCalendar
    {
        get => GetSetting<bool>(ShowCalendarKey);
        set => SetSetting(ShowCalendarKey, value);
    }
    public static SyncMode SyncMode
    {
        get => (SyncMode)GetSetting<int>(SyncModeKey);
        set
        {
            // The comparison reads the mode still stored, because SetSetting runs only after this
            // check. Assigning the current mode again therefore keeps the encryption data and
            // IsV5Sync.
            if (IsV5Sync && value != SyncMode) // reset to completely default if the sync changed, keep when just changing the database location
            {
                // Removes the data kept under this SecureStorage key and clears IsV5Sync in the
                // same branch.
                SecureStorage.Remove("DiariumSyncEncryptionData");
                IsV5Sync = false;
            }
            SetSetting(SyncModeKey, (int)value);
            // Runs on every assignment, including re-setting the same mode, so CloudUser is always
            // cleared.
            CloudUser = null;
        }
    }
    public static bool IsV5Sync
    {
        get => GetSetting<bool>(IsV5SyncKey);
        set => SetSetting(IsV5SyncKey, value);
    }
    public static AutoSync AutoSync
    {
        get => (AutoSync)GetSetting<int>(AutoSyncKey);
        set => SetSetting(AutoSyncKey, (int)value);
    }
    public static AttachmentCompression AttachmentCompression
    {
        get => (AttachmentCompression)GetSetting<int>(AttachmentCompressionKey);
        set => SetSetting(AttachmentCompressionKey, (int)value);
    }
    public static AddFoundGeotag AddFoundGeotag
    {
        get => (AddFoundGeotag)GetSetting<int>(AddFoundGeotagKey);
        set => SetSetting(AddFoundGeotagKey, (int)value);
    }
    public static string CloudUser
    {
        get => GetSetting<string>(CloudUserKey);
        set => SetSetting(CloudUserKey, value);
    }
    public static bool OnThisDay
    {
        get => GetSetting<bool>(OnThisDayKey);
        set => SetSetting(OnThisDayKey, value);
    }
    public static string LastOnThisDay
    {
        get => GetSetting<string>(LastOnThisDayKey);
        set => SetSetting(LastOnThisDayKey, value);
    }
    public static DateTime LastToastDate
    {
        get => GetSetting<DateTime>(LastToastDateKey);
        set => SetSetting(LastToastDateKey, value);
    }
    public static bool ShowDaysOfTheYear
    {
        get => GetSetting<bool>(ShowDaysOfTheYearKey);
        set => SetSetting(ShowDaysOfTheYearKey, value);
    }
    public static string FontFamily
    {
        get => GetSetting<string>(FontFamilyKey);
        set => SetSetting(FontFamilyKey, value);
    }
    public static double FontSize
    {
        get => GetSetting<double>(FontSizeKey);
        set => SetSetting(FontSizeKey, value);
    }
    public static bool TagsInTimeline
    {
        get => GetSetting<bool>(TagsInTimelineKey);
        set => SetSetting(TagsInTimelineKey, value);
    }
    /// <summary>
    /// Returns the stored array. SystemCalendar copies it into a list before changing it and writes
    /// a new array back.
    /// </summary>
    public static string[] HiddenCalendars
    {
        get => GetSetting<string[]>(HiddenCalendarsKey);
        set => SetSetting(HiddenCalendarsKey, value);
    }
    public static TagSorting TagSorting
    {
        get => (TagSorting)GetSetting<int>(TagSortingKey);
        set => SetSetting(TagSortingKey, (int)value);
    }
    /// <summary>
    /// Stored as the int of a SimpleExport value, with JSON seeded by Init.
    /// </summary>
    public static int ExportFormat
    {
        get => GetSetting<int>(ExportFormatKey);
        set => SetSetting(ExportFormatKey, value);
    }
    public static bool ShowEntryTime
    {
        get => GetSetting<bool>(ShowEntryTimeKey);
        set => SetSetting(ShowEntryTimeKey, value);
    }
    /// <summary>
    /// A raw int, seeded from Diarium.EntryPreviewMode.Partial.
    /// </summary>
    public static int EntryPreviewMode
    {
        get => GetSetting<int>(EntryPreviewModeKey);
        set => SetSetting(EntryPreviewModeKey, value);
    }
    public static bool PitchBlackBackground
    {
        get => GetSetting<bool>(PitchBlackBackgroundKey);
        set => SetSetting(PitchBlackBackgroundKey, value);
    }
    public static bool ShowBlockedBackgroundTaskWarning
    {
        get => GetSetting<bool>(ShowBlockedBackgroundTaskWarningKey);
        set => SetSetting(ShowBlockedBackgroundTaskWarningKey, value);
    }
    public static DateTimeOffset LastBackgroundTaskExecution
    {
        get => GetSetting<DateTimeOffset>(LastBackgroundTaskExecutionKey);
        set => SetSetting(LastBackgroundTaskExecutionKey, value);
    }
    public static bool ShowDaysWithoutEntries
    {
        get => GetSetting<bool>(ShowDaysWithoutEntriesKey);
        set => SetSetting(ShowDaysWithoutEntriesKey, value);
    }
    public static bool Enablee2ee
    {
        get => GetSetting<bool>(Enablee2eeKey);
        set => SetSetting(Enablee2eeKey, value);
    }

    /// <summary>
    /// GetSetting and SetSetting pass straight through to SettingsHelper, which does the storage.
    /// They are public so code elsewhere can use the public key constants directly.
    /// </summary>
    public static T GetSetting<T>(string key) => SettingsHelper.GetSetting<T>(key);

    public static void SetSetting<T>(string key, T value) => SettingsHelper.SetSetting(key, value);

    /// <summary>
    /// Private, so defaults are seeded only from Init.
    /// </summary>
    static void CheckSetting<T>(string key, T value) => SettingsHelper.CheckSetting(key, value);
}
