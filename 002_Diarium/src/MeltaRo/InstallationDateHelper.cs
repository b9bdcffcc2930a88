/*
 * Keeps the installation date in two stores, the SettingsHelper setting and a private "roaming"
 * SharedPreferences file holding UTC ticks, and the roaming copy wins when read. A date not
 * earlier than now is treated as invalid: both stores are reset to now and the event is logged.
 */
using System;
using System.Collections.Generic;

namespace MeltaRo
{
    static class InstallationDateHelper
    {
        public const string Key = "installationDate";

        /// <summary>
        /// Reads only the SettingsHelper copy, without the roaming override or the date check; the
        /// cast truncates, so 2.9 days gives 2.
        /// </summary>
        public static int DaysSinceInstallation => (int)(DateTimeOffset.UtcNow - SettingsHelper.GetSetting<DateTimeOffset>(Key)).TotalDays;

        public static DateTimeOffset GetInstallDate()
        {
            DateTimeOffset installDate = SettingsHelper.GetSetting<DateTimeOffset>(Key);
            Android.Content.ISharedPreferences roamingSettings = Android.App.Application.Context.GetSharedPreferences("roaming", Android.Content.FileCreationMode.Private);
            if (roamingSettings.Contains(Key))
            {
                installDate = new DateTimeOffset(roamingSettings.GetLong(Key, 0), TimeSpan.Zero);
            }
            // Only a date strictly in the past is accepted, so an equal or future date falls
            // through to the reset below.
            if (installDate < DateTimeOffset.UtcNow)
            {
                return installDate;
            }

            // something seems wrong, wrongfully installed earlier (use utcnow instead)
            SetInstallDate(DateTimeOffset.UtcNow, true);
            Tools.LogEvent("detected invalid installation date",
                new Dictionary<string, object>()
                {
                    { "date", $"now: {DateTimeOffset.UtcNow:d}, installation: {installDate:d}" }
                });
            return DateTimeOffset.UtcNow;
        }

        public static void SetInstallDate(DateTimeOffset date, bool force_set)
        {
            // Without force, each store is written only if it lacks the key, so the first recorded
            // date stays; force overwrites both.
            if (force_set || !SettingsHelper.HasSetting(Key))
            {
                SettingsHelper.SetSetting<DateTimeOffset>(Key, date);
            }
            Android.Content.ISharedPreferences roamingSettings = Android.App.Application.Context.GetSharedPreferences("roaming", Android.Content.FileCreationMode.Private);
            if (force_set || !roamingSettings.Contains(Key))
            {
                Android.Content.ISharedPreferencesEditor editor = roamingSettings.Edit();
                editor.PutLong(Key, date.UtcTicks);
                editor.Apply();
            }
        }
    }
}
