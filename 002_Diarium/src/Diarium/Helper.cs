using Android.Content.Res;
using Android.Graphics;
using AndroidX.Activity.Result;
using AndroidX.AppCompat.App;
using Google.Android.Material.Dialog;
using Google.Android.Material.Snackbar;
using HtmlAgilityPack;
using MeltaRo;
using Color = Android.Graphics.Color;

namespace Diarium;

/// <summary>
/// App-level helpers: theme, dates, notifications, permissions, confirmations, links and HTML.
/// </summary>
static partial class Helper
{
    public const string DefaultNotificationChannelId = "my_notification_channel";
    public const string OnThisDayNotificationChannelId = "onthisday_notification_channel";
    public const string SyncNotificationChannelId = "sync_notification_channel";

    public static readonly List<int> FontSizes = [10, 11, 12, 13, 14, 15, 16, 17, 18, 20, 22, 24, 26, 28];
    public static readonly List<string> HighlightColors = ["#FFF59D", "#FFCC80", "#EF9A9A", "#CE93D8", "#90CAF9", "#80DEEA", "#A5D6A7", "#E6EE9C", "#BCAAA4", "#B0BEC5"];

    public static NotificationManager NotificationManager => (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);

    /// <summary>Dark when the setting says so, or when it follows a device that is in night mode.</summary>
    public static bool IsDarkTheme => Settings.Theme switch
    {
        (int)Theme.Dark => true,
        (int)Theme.Light => false,
        _ => Application.Context.Resources.Configuration.IsNightModeActive,
    };

    /// <summary>Text and icons on the accent colour: white on a dark accent, black on a light one.</summary>
    public static ColorStateList ColorOnPrimary => ColorStateList.ValueOf(App.IsDarkAccentColor ? Color.White : Color.Black);

    /// <summary>Applies the theme setting to the app's night mode.</summary>
    public static void UpdateTheme() => AppCompatDelegate.SetDefaultNightMode(Settings.Theme switch
    {
        (int)Theme.Dark => AppCompatDelegate.ModeNightYes,
        (int)Theme.Light => AppCompatDelegate.ModeNightNo,
        _ => AppCompatDelegate.ModeNightFollowSystem,
    });

    public static DateTime StartOfWeek(this DateTime date)
    {
        int diff = (7 + (date.DayOfWeek - Settings.FirstDayOfWeek)) % 7;
        return date.Date.AddDays(-diff);
    }

    public static bool IsSameMonth(this DateTime date, DateTime other) => date.Year == other.Year && date.Month == other.Month;

    /// <summary>Whole months from the month of start up to (not including) the month of end.</summary>
    public static int MonthsBetweenDates(DateTime start, DateTime end) => (end.Year - start.Year) * 12 + end.Month - start.Month;

    /// <summary>Entries grouped by month, newest month first, each month's entries newest first.</summary>
    public static List<DateGroup> ToDateGroupList(IEnumerable<DiaryEntry> entries) =>
        entries.GroupBy(e => e.DiaryEntryId.StartOfMonth())
            .OrderByDescending(g => g.Key)
            .Select(g => new DateGroup { GroupingDate = g.Key, Dates = g.OrderByDescending(e => e.DiaryEntryId).ToList() })
            .ToList();

    /// <summary>Starts an activity from any context: outside an activity it needs a task of its own.</summary>
    public static void LaunchActivityIntent(this Context context, Intent intent)
    {
        if (context is not Activity) intent.AddFlags(ActivityFlags.NewTask);
        context.StartActivity(intent);
    }

    /// <summary>yyyyMMdd of the date: one notification per day.</summary>
    public static string ToNotificationId(this DateTime date) => date.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);

    public static bool TryParseNotificationDate(string text, out DateTime date) =>
        DateTime.TryParseExact(text, ["yyyyMMdd", "yyyy-MM-dd", "o"], System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date);

    public static void EnsureNotificationChannel() => EnsureNotificationChannel(NotificationManager);

    /// <summary>Creates the app's notification channels (reminders, on this day, sync) once.</summary>
    public static void EnsureNotificationChannel(NotificationManager manager)
    {
        if (manager.GetNotificationChannel(DefaultNotificationChannelId) != null) return;
        manager.CreateNotificationChannel(new NotificationChannel(DefaultNotificationChannelId, Localized.L(Resource.String.app_name), NotificationImportance.Default));
        manager.CreateNotificationChannel(new NotificationChannel(OnThisDayNotificationChannelId, Localized.L("OnThisDay"), NotificationImportance.Default));
        manager.CreateNotificationChannel(new NotificationChannel(SyncNotificationChannelId, Localized.L("Sync"), NotificationImportance.Low));
    }

    static readonly Random random = new();

    /// <summary>A writing prompt for the reminder notification.</summary>
    public static string GetRandomPrompt() => Localized.L("Prompt" + random.Next(1, 6));

    /// <summary>A hint for the empty editor.</summary>
    public static string GetRandomPlaceholder() => Localized.L("Placeholder" + random.Next(1, 4));

    /// <summary>The title of the on-this-day notification: with one entry it names the day, else it counts years.</summary>
    public static string GetOnThisDateString(DateTime date, bool singleEntry) =>
        Localized.L("OnThisDay") + (singleEntry ? ": " + date.ToString("M", Tools.CurrentCulture) : "");

    /// <summary>A default template that no longer exists falls back to none.</summary>
    public static void CheckDefaultEntry()
    {
        if (Settings.DefaultTemplateId != 0 && DatabaseHelper.GetTemplate(Settings.DefaultTemplateId) == null)
            Settings.DefaultTemplateId = 0;
    }

    public static string CameraRollPermission => Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu ? Android.Manifest.Permission.ReadMediaImages : Android.Manifest.Permission.ReadExternalStorage;

    public static bool HasCameraRollPermission => Tools.HasPermission(CameraRollPermission);

    /// <summary>Asks for the camera roll; true when the request could not be made (so the caller resets its switch).</summary>
    public static bool RequestCameraRollPermission(ActivityResultLauncher launcher)
    {
        try
        {
            launcher.Launch(new[] { CameraRollPermission });
            return false;
        }
        catch (Exception ex)
        {
            ex.LogException();
            return true;
        }
    }

    /// <summary>Tells that a permission was refused, with a way to the app's system settings.</summary>
    public static void ShowPermissionSnackBar(Activity activity, bool longDuration)
    {
        var root = activity?.FindViewById(Android.Resource.Id.Content) ?? activity?.Window?.DecorView;
        if (root == null) return;
        Snackbar.Make(root, Localized.L(Resource.String.permission_denied), longDuration ? Snackbar.LengthLong : Snackbar.LengthShort)
            .SetAction(Localized.L("Settings"), _ => AppInfo.ShowSettingsUI())
            .Show();
    }

    /// <summary>Asks before deleting something named by what; yes runs the action.</summary>
    public static void ConfirmDelete(string what, Action onDelete)
    {
        if (Tools.RunningActivity is not { } activity) return;
        new MaterialAlertDialogBuilder(activity)
            .SetTitle(Localized.L("AreYouSure"))
            .SetMessage(string.Format(Localized.L("ConfirmDelete"), what))
            .SetPositiveButton(Localized.L("Delete"), (_, _) => onDelete())
            .SetNegativeButton(Localized.L("Cancel"), (EventHandler<DialogClickEventArgs>)null)
            .Show();
    }

    public static void ConfirmDeleteEntry(DiaryEntry entry, Action onDeleted) =>
        ConfirmDelete(entry.DiaryEntryId.ToString("D", Tools.CurrentCulture), () =>
        {
            DatabaseHelper.DeleteEntry(entry);
            onDeleted?.Invoke();
        });

    /// <summary>Asks twice, then empties the journal.</summary>
    public static void ConfirmDatabaseReset()
    {
        if (Tools.RunningActivity is not { } activity) return;
        new MaterialAlertDialogBuilder(activity)
            .SetTitle(Localized.L("AreYouSure"))
            .SetMessage(Localized.L("ResetDiaryConfirmation"))
            .SetPositiveButton(Localized.L("Continue"), (_, _) =>
            {
                DatabaseHelper.ResetDatabase();
                Tools.ShowToast(Resource.String.done);
            })
            .SetNegativeButton(Localized.L("Cancel"), (EventHandler<DialogClickEventArgs>)null)
            .Show();
    }

    /// <summary>
    /// The entry a diarium://view link names (diarium://view?date=TICKS or diarium://view/yyyy-MM-ddTHH:mm:ss);
    /// created tells that no entry had that date.
    /// </summary>
    public static DiaryEntry GetEntryFromLink(string link, out bool created)
    {
        created = false;
        if (string.IsNullOrEmpty(link)) return null;
        var uri = Android.Net.Uri.Parse(link);
        DateTime date;
        if (long.TryParse(uri.GetQueryParameter("date"), out long ticks)) date = new DateTime(ticks);
        else if (!DateTime.TryParse(Uri.Decode(uri.LastPathSegment ?? uri.SchemeSpecificPart.TrimStart('/').Replace("view/", "")), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date)) return null;
        var entry = DatabaseHelper.GetEntry(date);
        if (entry == null)
        {
            created = true;
            entry = new DiaryEntry { DiaryEntryId = date };
        }
        return entry;
    }

    /// <summary>The display name of a picked file, with its extension (lower case, with dot) and size.</summary>
    public static string GetFileName(Android.Net.Uri uri, out string extension, out long size)
    {
        string name = null;
        size = -1;
        using (var cursor = Application.Context.ContentResolver.Query(uri, ["_display_name", "_size"], null, null, null))
            if (cursor != null && cursor.MoveToFirst())
            {
                name = cursor.GetString(0);
                size = cursor.IsNull(1) ? -1 : cursor.GetLong(1);
            }
        name ??= uri.LastPathSegment ?? "file";
        if (size < 0 && uri.Scheme == "file" && File.Exists(uri.Path)) size = new FileInfo(uri.Path).Length;
        extension = System.IO.Path.GetExtension(name).ToLowerInvariant();
        return System.IO.Path.GetFileNameWithoutExtension(name);
    }

    /// <summary>The bitmap as JPEG bytes of the given quality.</summary>
    public static byte[] Compress(Bitmap bitmap, int quality)
    {
        using var stream = new MemoryStream();
        bitmap.Compress(Bitmap.CompressFormat.Jpeg, quality, stream);
        return stream.ToArray();
    }

    /// <summary>The first picture of the first entry that has one.</summary>
    public static byte[] GetFirstImageData(IEnumerable<DiaryEntry> entries) => entries.Select(e => e.GetFirstImageMediaData()).FirstOrDefault(d => d != null);

    public static string GetAddressText(Android.Locations.Address address) =>
        address == null ? null : string.Join(", ", Enumerable.Range(0, address.MaxAddressLineIndex + 1).Select(address.GetAddressLine).Where(l => !string.IsNullOrEmpty(l)));

    public static string HtmlEncodeAttribute(string text) => System.Net.WebUtility.HtmlEncode(text);

    public static HtmlNode ParseHtml(string html)
    {
        var doc = new HtmlDocument();
        doc.LoadHtml(html ?? "");
        return doc.DocumentNode;
    }

    /// <summary>Plain text as HTML: one paragraph per line, special characters encoded.</summary>
    public static string MakeHtml(string text) =>
        string.Concat((text ?? "").Replace("\r\n", "\n").Split('\n').Select(line => "<p>" + Tools.HtmlEncode(line, false) + "</p>"));
}
