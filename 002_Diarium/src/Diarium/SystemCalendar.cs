/*
 * Holds a device calendar's name, color and ID, and tracks which calendar IDs are hidden through
 * the HiddenCalendars setting.
 */
using Android;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using AndroidX.Core.App;
using AndroidX.Core.Widget;
using Google.Android.Material.Chip;
using Google.Android.Material.FloatingActionButton;
using Java.Util;
using MeltaRo;
using Tools = MeltaRo.Tools;

namespace Diarium;

sealed class SystemCalendar
{
    public string? Name { get; set; }
    public Android.Graphics.Color Color { get; set; }
    public string? ID { get; set; }

    public static bool IsCalendarVisible(string id) => !Settings.HiddenCalendars.Contains(id);

    public static void ToggleCalendarID(string calId)
    {
        var hiddenCals = Settings.HiddenCalendars.ToList();
        // Remove returns false when the ID was absent, so one call hides a visible calendar or
        // shows a hidden one. Only the first matching copy is removed.
        if (!hiddenCals.Remove(calId))
            hiddenCals.Add(calId);
        Settings.HiddenCalendars = hiddenCals.ToArray();
    }
}
