using Android.Graphics;
using MeltaRo;

namespace Diarium;

/// <summary>
/// App-wide values: where the journal lives, the accent colour, the Pro state and the date range
/// entries may have.
/// </summary>
static class App
{
    public const string DefaultAccentColor = "#0E7ECF";

    public static string DatabasePath => System.IO.Path.Combine(Application.Context.FilesDir.AbsolutePath, "diarium.db");

    /// <summary>Where an import copies the picked journal, so it is tested before it replaces the app's one.</summary>
    public static string DatabaseBackupPath => DatabasePath + ".backup";

    public static DateTime MinDateUtc { get; } = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    public static DateTime MaxDateUtc { get; } = new DateTime(2100, 12, 31, 23, 59, 59, DateTimeKind.Utc);

    /// <summary>True only after a verified Play purchase or an accepted licence (GoogleBillingHelper records it).</summary>
    public static bool IsProVersion => SettingsHelper.GetSetting<bool>(Tools.ProVersionSettingsKey);

    public static Color AccentColor => (string.IsNullOrEmpty(Settings.AccentColor) ? DefaultAccentColor : Settings.AccentColor).GetColor();

    public static bool IsDarkAccentColor => Tools.IsDarkColor(255, AccentColor.R, AccentColor.G, AccentColor.B);

    public static bool IsAppOpen => Tools.IsAppOpen;

    public static string GetString(int id) => Application.Context.GetString(id);

    public static void LaunchSyncFAQ() => Tools.LaunchUri("https://diary-help.example/faq?app=Diarium&topic=sync");

    /// <summary>Opens the app on a day, through the main screen, as a notification does.</summary>
    public static Intent GetLaunchDateIntent(DateTime date) => DetailsActivity.GetIntent(date).AddFlags(ActivityFlags.NewTask);
}
