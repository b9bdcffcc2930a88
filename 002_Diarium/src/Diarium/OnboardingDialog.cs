/*
 * Shows the first-run settings dialog. It lets the user pick a theme, a font and an accent colour,
 * and turn calendar and camera-roll integration on or off. Each picker writes its choice into
 * Settings straight away and then refreshes the UI. The two switches share one permission
 * launcher; its callback writes the result back to both the setting and the switch. A neutral
 * button resets theme, font and accent together. Closing the dialog passes control on to
 * MainActivity's notification-permission request.
 */
using System.Linq;
using System.Text.Json;
using Android;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using Google.Android.Material.Button;
using Google.Android.Material.CheckBox;
using Google.Android.Material.Dialog;
using Google.Android.Material.MaterialSwitch;
using Google.Android.Material.TextField;
using MeltaRo;
using static MeltaRo.Localized;

namespace Diarium
{
    sealed class OnboardingDialog : DialogFragment, IOnColorSelectedListener
    {
        /// <summary>
        /// Indexed by Settings.Theme, so the order is the stored value: 0 system default, 1 dark, 2
        /// light.
        /// </summary>
        readonly string[] themes = [L(Resource.String.system_default), L(Resource.String.dark), L(Resource.String.light)];

        /// <summary>
        /// One launcher serves both switches; its callback tells the two requests apart by which
        /// permission key comes back.
        /// </summary>
        AndroidX.Activity.Result.ActivityResultLauncher permissionLauncher;

        public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var view = LayoutInflater.From(Activity).Inflate(Resource.Layout.dialog_onboarding, null);

            MaterialAutoCompleteTextView themePicker = view.FindViewById<MaterialAutoCompleteTextView>(Resource.Id.themePicker);
            MaterialAutoCompleteTextView fontPicker = view.FindViewById<MaterialAutoCompleteTextView>(Resource.Id.fontPicker);
            MaterialAutoCompleteTextView colorPickerText = view.FindViewById<MaterialAutoCompleteTextView>(Resource.Id.accentBtn);
            TextInputLayout colorPicker = view.FindViewById<TextInputLayout>(Resource.Id.accentColorIcon);
            MaterialSwitch cameraRollToggle = view.FindViewById<MaterialSwitch>(Resource.Id.backupToggle);
            MaterialSwitch calendarToggle = view.FindViewById<MaterialSwitch>(Resource.Id.calendarToggle);

            // The colour field's start icon is tinted with the current accent, so it works as a
            // preview.
            colorPicker.SetStartIconTintList(App.AccentColor.ToColorStateList());
            colorPickerText.Click += (_, _) =>
            {
                ColorDialog dialog = ColorDialog.NewInstance("accent", Settings.AccentColor);
                dialog.SetOnColorSelectedListener(this);
                Tools.ShowAllowStateLoss(dialog, ChildFragmentManager, "color");
            };

            var fonts = FontDownloadHelper.Fonts.Keys.ToArray();

            fontPicker.SetText(L(Resource.String.device_default), false);
            fontPicker.Adapter = new FontAdapter(fontPicker, [..fonts]);
            fontPicker.ItemClick += (_, e) =>
            {
                // Slot 0 means the device font and is stored as null; any other position indexes
                // the font keys directly, so position 3 stores fonts[3].
                string font = e.Position == 0 ? null : fonts[e.Position];
                // Picking the font already in use does nothing, which avoids a needless activity
                // recreation.
                if (Settings.FontFamily == font) return;

                Settings.FontFamily = font;
                FontDownloadHelper.OverrideFont(false, false);
                (Activity as MainActivity)?.Recreate();
            };

            themePicker.SetText(themes[Settings.Theme], false);
            themePicker.Adapter = new NoFilterArrayAdapter(themePicker, [.. themes]);
            themePicker.ItemClick += (_, e) =>
            {
                if (Settings.Theme == e.Position) return;

                // The theme is written both to the "pref_theme" preference, as a string, and to
                // Settings.Theme, as an int.
                Settings.SetSetting("pref_theme", e.Position.ToString());
                Settings.Theme = e.Position;

                // The intent is flagged with "recreate" before the theme update runs.
                Activity.Intent.PutExtra("recreate", true);
                Helper.UpdateTheme();
            };

            // Registered while the dialog is being built, so the launcher exists before either
            // switch can call Launch.
            permissionLauncher = RegisterForActivityResult(new AndroidX.Activity.Result.Contract.ActivityResultContracts.RequestMultiplePermissions(),
                new RequestMultiplePermissionCallback(x =>
                {
                    // Calendar is checked first. A result with no calendar key falls through to
                    // the camera-roll key. Whichever matches sets both the setting and the switch,
                    // and a denial also shows the permission snackbar.
                    if (x.TryGetValue(Manifest.Permission.ReadCalendar, out var calendarGranted))
                    {
                        Settings.IntegrateSystemCalendar = calendarToggle.Checked = calendarGranted;
                        if (!calendarGranted) Helper.ShowPermissionSnackBar(Activity, false);
                    }
                    else if (x.TryGetValue(Helper.CameraRollPermission, out var storageGranted))
                    {
                        Settings.IntegrateCameraRoll = cameraRollToggle.Checked = storageGranted;
                        if (!storageGranted) Helper.ShowPermissionSnackBar(Activity, false);
                    }
                }));

            calendarToggle.CheckedChange += (_, e) =>
            {
                // Turning the switch off, or on when permission is already held, saves at once.
                // Otherwise the permission is requested and the callback sets the final state.
                if (!e.IsChecked || Tools.HasPermission(Manifest.Permission.ReadCalendar))
                    Settings.IntegrateSystemCalendar = e.IsChecked;
                else
                    permissionLauncher.Launch(new[] { Manifest.Permission.ReadCalendar });
            };

            cameraRollToggle.CheckedChange += (_, e) =>
            {
                // When the helper's request returns true, the switch goes back to off for now; the
                // permission callback decides the stored value.
                if (!e.IsChecked || Helper.HasCameraRollPermission)
                    Settings.IntegrateCameraRoll = e.IsChecked;
                else if (Helper.RequestCameraRollPermission(permissionLauncher))
                    cameraRollToggle.Checked = false;
            };

            var dialog = new MaterialAlertDialogBuilder(Activity)
                .SetTitle(Resource.String.diarium_settings_screen)
                .SetView(view)
                .SetNeutralButton(Resource.String.restore_default)
                .SetPositiveButton(Resource.String.close)
                .Create();

            // The neutral button exists only once the dialog is shown, so its handler is attached
            // there; this replaces the builder's default click handling for that button.
            dialog.ShowEvent += (_, _) =>
            {
                dialog.GetButton((int)DialogButtonType.Neutral).Click += (_, _) =>
                {
                    // Reset sets accent to the fixed default, theme to 2 (light in the themes
                    // list) and font to null (device default). It updates both pickers' text, then
                    // reapplies font and theme.
                    Settings.AccentColor = "#0E7ECF";
                    Settings.SetSetting("pref_theme", "2");

                    Settings.Theme = 2;
                    Settings.FontFamily = null;
                    fontPicker.SetText(L(Resource.String.device_default), false);
                    themePicker.SetText(themes[Settings.Theme], false);

                    FontDownloadHelper.OverrideFont(false, false);
                    (Activity as MainActivity)?.Recreate();
                    Helper.UpdateTheme();
                };
            };
            return dialog;
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);

            (Tools.RunningActivity as MainActivity)?.RequestNotificationPermission();
        }

        public void OnColorSelected(string newColor, string key, bool amoledChanged)
        {
            // Nothing happens when the same colour comes back and the AMOLED option did not
            // change; any other result is saved and the activity is recreated.
            if (!amoledChanged && Settings.AccentColor == newColor) return;

            Settings.AccentColor = newColor;
            (Activity as MainActivity)?.Recreate();
        }
    }
}
