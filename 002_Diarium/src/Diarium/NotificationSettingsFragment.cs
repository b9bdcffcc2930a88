using AndroidX.Preference;
using Google.Android.Material.TimePicker;
using MeltaRo;

namespace Diarium
{
    /// <summary>
    /// Settings screen for the daily reminder, the on-this-day notification and the sync
    /// notifications.
    /// </summary>
    internal sealed class NotificationSettingsFragment : BaseSettingsFragment
    {
        ListPreference prefToastFrequency = null!;
        Preference prefRemindingTime = null!;

        public override void OnCreatePreferences(Android.OS.Bundle savedInstanceState, string rootKey)
        {
            AddPreferencesFromResource(Resource.Xml.settings_notifications);

            // The list values are the ToastFrequency numbers, so the enum is stored as its int.
            prefToastFrequency = (ListPreference)FindPreference("pref_toastFrequency");
            prefToastFrequency.Value = ((int)Settings.ToastFrequency).ToString();
            prefToastFrequency.PreferenceChange += (_, e) =>
            {
                Settings.ToastFrequency = (ToastFrequency)int.Parse((string)e.NewValue);
                prefRemindingTime.Enabled = Settings.ToastFrequency != ToastFrequency.Off;
            };

            prefRemindingTime = FindPreference(Settings.DailyRemindingTimeKey);
            prefRemindingTime.Enabled = Settings.ToastFrequency != ToastFrequency.Off;
            SetRemindingTimeSummary();
            prefRemindingTime.PreferenceClick += (_, _) =>
            {
                // A picker already showing is not opened a second time.
                if (ChildFragmentManager.FindFragmentByTag("remindingTime") != null)
                    return;

                var time = Settings.DailyRemindingTime;
                var picker = new MaterialTimePicker.Builder()
                    .SetTimeFormat(Tools.Is24hFormat ? TimeFormat.Clock24h : TimeFormat.Clock12h)
                    .SetHour(time.Hours)
                    .SetMinute(time.Minutes)
                    .SetTitleText(Resource.String.daily_reminder_time)
                    .Build();
                picker.AddOnPositiveButtonClickListener(new OnClickListener(() =>
                {
                    Settings.DailyRemindingTime = new TimeSpan(picker.Hour, picker.Minute, 0);
                    SetRemindingTimeSummary();
                }));
                picker.Show(ChildFragmentManager, "remindingTime");
            };
        }

        /// <summary>
        /// Shows the reminder time as the device formats times, e.g. "20:00" or "8:00 PM".
        /// </summary>
        void SetRemindingTimeSummary() =>
            prefRemindingTime.Summary = DateTime.Today.Add(Settings.DailyRemindingTime).ToString("t", Tools.CurrentCulture);
    }
}
