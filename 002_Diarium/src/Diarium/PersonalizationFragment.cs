using AndroidX.Preference;
using MeltaRo;

namespace Diarium
{
    /// <summary>
    /// Settings screen for how entries, the timeline and the calendar look, the day's sun and moon
    /// events, and what happens to new attachments and found places.
    /// </summary>
    internal sealed class PersonalizationFragment : BaseSettingsFragment
    {
        public override void OnCreatePreferences(Android.OS.Bundle savedInstanceState, string rootKey)
        {
            AddPreferencesFromResource(Resource.Xml.settings_personalization);

            // The switches are stored under the settings' own keys; the main screen is rebuilt to
            // show a change.
            foreach (string key in new[] { Settings.ShowEntryHeadingKey, Settings.UseExpandedTimelineStyleKey, Settings.ShowEntryTimeKey,
                Settings.ShowWordCountKey, Settings.TagsInTimelineKey, Settings.ShowDaysWithoutEntriesKey, Settings.PitchBlackBackgroundKey,
                Settings.LunarphaseKey, Settings.SunriseSunsetKey })
            {
                FindPreference(key).PreferenceChange += (_, _) => MainActivity.SettingChanged = true;
            }

            // The lists store enum settings as ints, so they keep their own keys and write the
            // setting on change.
            BindList("pref_entryPreviewMode", Settings.EntryPreviewMode, value => Settings.EntryPreviewMode = value);
            BindList("pref_firstDayOfWeek", (int)Settings.FirstDayOfWeek, value => Settings.FirstDayOfWeek = (DayOfWeek)value);
            BindList("pref_attachmentCompression", (int)Settings.AttachmentCompression, value => Settings.AttachmentCompression = (AttachmentCompression)value);
            BindList("pref_addFoundGeotag", (int)Settings.AddFoundGeotag, value => Settings.AddFoundGeotag = (AddFoundGeotag)value);
        }

        void BindList(string key, int current, Action<int> store)
        {
            var list = (ListPreference)FindPreference(key);
            list.Value = current.ToString();
            list.PreferenceChange += (_, e) =>
            {
                store(int.Parse((string)e.NewValue));
                MainActivity.SettingChanged = true;
            };
        }
    }
}
