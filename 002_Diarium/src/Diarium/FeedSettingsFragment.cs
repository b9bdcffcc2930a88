/*
 * Builds the feed settings screen from an XML preference resource and wires each switch to the
 * setting, permission request or external feed client behind it. Two launchers for permission
 * results are registered while the screen is created, and the calendar and camera roll switches
 * use them when turned on without permission. Most switches for external feeds start from their
 * client's login state and go through ConnectToFeed. Several handlers reject a change by posting
 * Checked = false, so the reset runs after the framework has applied the user's new value.
 */
using AndroidX.Preference;
using MeltaRo;

namespace Diarium
{
    internal sealed class FeedSettingsFragment : BaseSettingsFragment
    {
        /// <summary>
        /// Assigned in OnCreatePreferences after the change handler that uses it, which is fine
        /// because that handler only reads the field when the user toggles the switch, and that
        /// cannot happen before creation has finished.
        /// </summary>
        AndroidX.Activity.Result.ActivityResultLauncher requestCalendarPermission;
        AndroidX.Activity.Result.ActivityResultLauncher requestCameraRollPermission;

        public override void OnCreatePreferences(Android.OS.Bundle savedInstanceState, string rootKey)
        {
            AddPreferencesFromResource(Resource.Xml.settings_feed);

            var calendarPref = (SwitchPreferenceCompat)FindPreference("integrateSystemCalendar");
            var selectSystemCalendarPref = FindPreference("pref_selectSystemCalendars");
            selectSystemCalendarPref.PreferenceClick += (_, _) =>
            {
                Tools.ShowAllowStateLoss(new SelectCalendarsDialog(), ChildFragmentManager, "cals");
            };
            // The switch shows on only when the stored setting is on and read permission is still
            // granted, so a revoked permission displays as off without changing the stored
            // setting. The calendar picker is visible exactly when the switch is on.
            selectSystemCalendarPref.Visible = calendarPref.Checked = Settings.IntegrateSystemCalendar && Tools.HasPermission(Android.Manifest.Permission.ReadCalendar);
            calendarPref.PreferenceChange += (_, e) =>
            {
                // Turning on without permission launches the request and writes no setting here.
                // Turning off, or turning on with permission, stores the value and shows or hides
                // the picker to match.
                if ((bool)e.NewValue && !Tools.HasPermission(Android.Manifest.Permission.ReadCalendar))
                    requestCalendarPermission.Launch(Android.Manifest.Permission.ReadCalendar);
                else
                    Settings.IntegrateSystemCalendar = selectSystemCalendarPref.Visible = (bool)e.NewValue;
            };
            requestCalendarPermission = RegisterForActivityResult(new AndroidX.Activity.Result.Contract.ActivityResultContracts.RequestPermission(),
                                                                  new RequestPermissionCallback(granted =>
            {
                // The result decides both the switch and the picker, and a denial also shows the
                // permission snackbar.
                calendarPref.Checked = selectSystemCalendarPref.Visible = granted;
                if (!granted)
                    Helper.ShowPermissionSnackBar(Activity, false);
            }));

            var cameraRollPref = (SwitchPreferenceCompat)FindPreference("integrateCameraRoll");
            requestCameraRollPermission = RegisterForActivityResult(new AndroidX.Activity.Result.Contract.ActivityResultContracts.RequestMultiplePermissions(),
                                                            new RequestMultiplePermissionCallback(x =>
            {
                // If the result map has no entry for the camera roll permission, TryGetValue
                // leaves granted false, so the switch turns off and the snackbar still shows.
                cameraRollPref.Checked = x.TryGetValue(Helper.CameraRollPermission, out bool granted) && granted;
                if (!granted)
                    Helper.ShowPermissionSnackBar(Activity, false);
            }));
            cameraRollPref.PreferenceChange += (_, e) =>
            {
                if ((bool)e.NewValue && !Helper.HasCameraRollPermission)
                {
                    // When the helper returns true, the switch is reset after the change is
                    // applied. The permission callback above then sets the final state once a
                    // result arrives.
                    if (Helper.RequestCameraRollPermission(requestCameraRollPermission))
                        View.Post(() => cameraRollPref.Checked = false);
                }
            };

            var workingHoursPref = (SwitchPreferenceCompat)FindPreference("showWorkingHours");
            workingHoursPref.PreferenceChange += (a, e) =>
            {
                if (!(bool)e.NewValue)
                    return;

                // Enabling only checks that some receiver answers the broadcast built for today;
                // turning off does nothing further.
                Android.Content.Intent intent = Helper.GetWorkingHoursBroadcast(DateTime.Today);
                // From API 33, Tiramisu, QueryBroadcastReceivers takes ResolveInfoFlags; older
                // versions use the int flags overload with the same Receivers value.
                var resolveInfo = OperatingSystem.IsAndroidVersionAtLeast((int)Android.OS.BuildVersionCodes.Tiramisu) ? Activity.PackageManager.QueryBroadcastReceivers(
                    intent, Android.Content.PM.PackageManager.ResolveInfoFlags.Of((long)Android.Content.PM.PackageInfoFlags.Receivers)) :
                    Activity.PackageManager.QueryBroadcastReceivers(intent, Android.Content.PM.PackageInfoFlags.Receivers);
                // No matching receiver means nothing can answer the broadcast, so the switch is
                // reset and a dialog offers a download link instead.
                if (resolveInfo == null || resolveInfo.Count == 0)
                {
                    View.Post(() => workingHoursPref.Checked = false);
                    new Google.Android.Material.Dialog.MaterialAlertDialogBuilder(Activity).SetTitle(Resource.String.WorkingHoursDevex)
                                                                                           .SetMessage(Resource.String.WorkingHoursDevexExpl)
                                                                                           .SetPositiveButton(Resource.String.DownloadAndroidCam, (_, _) =>
                    {
                        Tools.LaunchUri("https://play.google.com/store/apps/details?id=zenvafen.workinghours");
                    }).SetNegativeButton(Resource.String.Cancel).Show();
                }
            };

            var weatherPref = (SwitchPreferenceCompat)FindPreference("integrateWeather");
            var temperaturePref = (ListPreference)FindPreference("weatherUnits");
            // The units list is shown only while weather integration is on, both at start and
            // after each accepted change.
            temperaturePref.Visible = weatherPref.Checked;
            weatherPref.PreferenceChange += (_, e) =>
            {
                // Without the pro version, turning on shows the locked-feature prompt and reverts
                // the switch, leaving the units list unchanged.
                if ((bool)e.NewValue && !App.IsProVersion)
                {
                    IapHelper.ShowFeatureLockedPrompt();
                    View.Post(() => weatherPref.Checked = false);
                }
                else
                {
                    temperaturePref.Visible = (bool)e.NewValue;
                }
            };

            var untappdPref = (SwitchPreferenceCompat)FindPreference("pref_untappd");
            // Each feed switch starts from its client's current login state, not from a stored
            // setting.
            untappdPref.Checked = UntappdClient.Current.IsLoggedIn;
            untappdPref.PreferenceChange += async (_, e) => await ConnectToFeed(untappdPref, UntappdClient.Current, (bool)e.NewValue);

            var facebookPref = (SwitchPreferenceCompat)FindPreference("pref_facebook");
            facebookPref.Checked = FacebookClient.Current.IsLoggedIn;
            facebookPref.PreferenceChange += async (_, e) => await ConnectToFeed(facebookPref, FacebookClient.Current, (bool)e.NewValue);

            var googleFitPref = (SwitchPreferenceCompat)FindPreference("pref_googlefit");
            googleFitPref.Checked = GoogleFitClient.Current.IsLoggedIn;
            googleFitPref.PreferenceChange += async (_, e) => await ConnectToFeed(googleFitPref, GoogleFitClient.Current, (bool)e.NewValue);

            var timelinePref = (SwitchPreferenceCompat)FindPreference("pref_googletimeline");
            // The timeline switch connects no client and only stores the setting.
            timelinePref.Checked = Settings.GoogleTimeline;
            timelinePref.PreferenceChange += (_, e) => Settings.GoogleTimeline = (bool)e.NewValue;

            var stravaPref = (SwitchPreferenceCompat)FindPreference("pref_strava");
            stravaPref.Checked = StravaClient.Current.IsLoggedIn;
            stravaPref.PreferenceChange += async (_, e) => await ConnectToFeed(stravaPref, StravaClient.Current, (bool)e.NewValue);

            var fitbitPref = (SwitchPreferenceCompat)FindPreference("pref_fitbit");
            fitbitPref.Checked = FitbitClient.Current.IsLoggedIn;
            fitbitPref.PreferenceChange += async (_, e) => await ConnectToFeed(fitbitPref, FitbitClient.Current, (bool)e.NewValue);

            var todoPref = (SwitchPreferenceCompat)FindPreference("pref_todo");
            todoPref.Checked = TodoClient.Current.IsLoggedIn;
            todoPref.PreferenceChange += async (_, e) => await ConnectToFeed(todoPref, TodoClient.Current, (bool)e.NewValue);

            var githubPref = (SwitchPreferenceCompat)FindPreference("pref_github");
            githubPref.Checked = GitHubClient.Current.IsLoggedIn;
            githubPref.PreferenceChange += async (_, e) => await ConnectToFeed(githubPref, GitHubClient.Current, (bool)e.NewValue);

            var traktPref = (SwitchPreferenceCompat)FindPreference("pref_trakt");
            traktPref.Checked = TraktClient.Current.IsLoggedIn;
            traktPref.PreferenceChange += async (_, e) => await ConnectToFeed(traktPref, TraktClient.Current, (bool)e.NewValue);

            var lastfmPref = (SwitchPreferenceCompat)FindPreference("pref_lastfm");
            lastfmPref.Checked = LastfmClient.Current.IsLoggedIn;
            lastfmPref.PreferenceChange += async (_, e) => await ConnectToFeed(lastfmPref, LastfmClient.Current, (bool)e.NewValue);

            var daysOfTheYearPref = (SwitchPreferenceCompat)FindPreference("pref_daysoftheyear");
            daysOfTheYearPref.Checked = Settings.ShowDaysOfTheYear;
            daysOfTheYearPref.PreferenceChange += (_, e) => Settings.ShowDaysOfTheYear = (bool)e.NewValue;
        }

        /// <summary>
        /// Disables the switch while a connect or disconnect runs so it cannot be toggled again
        /// midway. After Connect is awaited, a client that is still not logged in has its switch
        /// reset. View?.Post skips the reset if the fragment's view has gone during the wait.
        /// Disconnect is called without awaiting.
        /// </summary>
        private async Task ConnectToFeed(SwitchPreferenceCompat btn, FeedClient client, bool newVal)
        {
            btn.Enabled = false;
            if (newVal)
            {
                await client.Connect();
                if (!client.IsLoggedIn)
                    View?.Post(() => btn.Checked = false);
            }
            else
                client.Disconnect();

            btn.Enabled = true;
        }
    }
}
