/*
 * Builds the general settings screen: default template, font size, theme, accent and font family,
 * and the login method that guards the app. Font size and font family need the pro version, and
 * changes to font size, accent and font family set MainActivity.SettingChanged. Choosing a
 * password or PIN method does not take effect at once. The login method is reset to None, and
 * SavePassword commits the method only after a matching, non-empty entry is stored. OnResume
 * refreshes the default template list from the database.
 */
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using AndroidX.Preference;
using Google.Android.Material.Dialog;
using Google.Android.Material.TextField;
using MeltaRo;

namespace Diarium
{
    internal sealed class GeneralSettingsFragment : BaseSettingsFragment
    {
        /// <summary>
        /// Set in OnCreatePreferences and read by the login method handler, which resets the
        /// selection to index 0 on a rejected change.
        /// </summary>
        ListPreference prefLoginMethod = null!;

        public override void OnCreatePreferences(Android.OS.Bundle savedInstanceState, string rootKey)
        {
            AddPreferencesFromResource(Resource.Xml.settings_general);

            FindPreference("pref_template").PreferenceClick += (_, _) =>
            {
                new TemplatesDialog().ShowAllowStateLoss(ChildFragmentManager, "templates");
            };

            ((ListPreference)FindPreference("pref_defaultTemplate")).PreferenceChange += (_, e) =>
            {
                // Entry values are template ids as strings, filled in by OnResume.
                Settings.DefaultTemplateId = int.Parse((string)e.NewValue);
            };

            var prefFontSize = (ListPreference)FindPreference("pref_fontSize");
            prefFontSize.SetEntryValues(Helper.FontSizes.Select(x => x.ToString()).ToArray());
            prefFontSize.SetEntries(Helper.FontSizes.Select(x => x.ToString()).ToArray());
            // Entries and values are the same font size numbers, so the selected index is the
            // position of the current size in Helper.FontSizes.
            prefFontSize.SetValueIndex(Helper.FontSizes.IndexOf((int)Settings.FontSize));
            prefFontSize.PreferenceChange += (_, e) =>
            {
                if (!App.IsProVersion)
                {
                    IapHelper.ShowFeatureLockedPrompt();
                    // Setting Handled to false rejects the change, so the list keeps its previous
                    // size.
                    e.Handled = false;
                }
                else
                {
                    Settings.FontSize = int.Parse((string)e.NewValue);
                    MainActivity.SettingChanged = true;
                }
            };

            FindPreference("accentColor").PreferenceChange += (_, _) =>
            {
                MainActivity.SettingChanged = true;
            };

            FindPreference("fontFamily").PreferenceChange += (_, _) =>
            {
                MainActivity.SettingChanged = true;
            };

            prefLoginMethod = (ListPreference)FindPreference("pref_login_method");
            // The enum value is used as the list index, so the list entries must stay in the same
            // order as LoginMethod.
            prefLoginMethod.SetValueIndex((int)Settings.LoginMethod);
            prefLoginMethod.PreferenceChange += PrefLoginMethod_PreferenceChange;

            var biometricManager = AndroidX.Biometric.BiometricManager.From(Context);
            // Without weak biometric authentication, the last entry and value are dropped. This
            // runs after the selection is set from the stored method.
            if (biometricManager.CanAuthenticate(AndroidX.Biometric.BiometricManager.Authenticators.BiometricWeak) != AndroidX.Biometric.BiometricManager.BiometricSuccess)
            {
                prefLoginMethod.SetEntries(prefLoginMethod.GetEntries().ToList().SkipLast(1).ToArray());
                prefLoginMethod.SetEntryValues(prefLoginMethod.GetEntryValues().ToList().SkipLast(1).ToArray());
            }

            FindPreference("pref_theme").PreferenceChange += (_, e) =>
            {
                Settings.Theme = int.Parse((string)e.NewValue);
                Helper.UpdateTheme();
            };
        }

        public override void OnDisplayPreferenceDialog(Preference preference)
        {
            // Font preferences open a custom dialog. An existing fragment tagged "font" means one
            // is already showing, so a second tap does nothing.
            if (preference is FontPreference)
            {
                if (ParentFragmentManager.FindFragmentByTag("font") != null)
                    return;

                if (!App.IsProVersion)
                {
                    IapHelper.ShowFeatureLockedPrompt();
                    // Non-pro users get the locked prompt, and the stored font family is cleared
                    // instead of a dialog being opened.
                    Settings.FontFamily = null;
                }
                else
                {
                    var dialogFragment = FontPreferenceFragment.NewInstance(preference.Key);
                    dialogFragment.SetTargetFragment(this, 0);
                    dialogFragment.Show(ParentFragmentManager, "font");
                }
            }
            else
            {
                base.OnDisplayPreferenceDialog(preference);
            }
        }

        /// <summary>
        /// None and Biometric are stored directly. Password and PIN reset the stored method and
        /// selection to None and reject the change. A dialog then asks for the secret twice, and
        /// SavePassword sets the method. Cancelling therefore leaves the login method at None.
        /// </summary>
        private void PrefLoginMethod_PreferenceChange(object? sender, Preference.PreferenceChangeEventArgs e)
        {
            var loginMethod = (LoginMethod)int.Parse((string)e.NewValue);

            if (loginMethod.IsOneOf(LoginMethod.None, LoginMethod.Biometric))
            {
                Settings.LoginMethod = loginMethod;
            }
            else
            {
                Settings.LoginMethod = LoginMethod.None;
                prefLoginMethod.SetValueIndex(0);

                e.Handled = false;

                var inflaterView = Android.Views.LayoutInflater.From(Activity).Inflate(Resource.Layout.passwordboxes, (Android.Views.ViewGroup)null);
                var passwordBox1 = inflaterView!.FindViewById<TextInputEditText>(Resource.Id.passwordBox1);
                var passwordBox2 = inflaterView.FindViewById<TextInputEditText>(Resource.Id.passwordBox2);
                passwordBox1!.GetInputLayout()!.Hint = Localized.L(loginMethod == LoginMethod.Password ? Resource.String.Password : Resource.String.Pin);
                passwordBox2!.GetInputLayout()!.Hint = Localized.L(loginMethod == LoginMethod.Password ? Resource.String.RepeatPassword : Resource.String.RepeatPin);
                if (loginMethod == LoginMethod.Pin)
                {
                    // A PIN uses numeric password input in both boxes, while a password keeps the
                    // layout's own input type.
                    passwordBox1!.InputType = passwordBox2!.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberVariationPassword;
                }

                var dialog = new MaterialAlertDialogBuilder(Activity).SetTitle(Resource.String.UnlockPasswordExpl)
                         .SetView(inflaterView)
                         .SetCancelable(false)
                         .SetPositiveButton(Resource.String.Save)
                         .SetNegativeButton(Resource.String.Cancel).Show();

                // A Click handler on the button replaces the dialog's default dismiss-on-click, so
                // mismatched entries keep the dialog open until SavePassword dismisses it.
                var saveButton = dialog.GetButton((int)Android.Content.DialogButtonType.Positive);
                saveButton!.Click += (_, _) => SavePassword(passwordBox1!, passwordBox2!, loginMethod, dialog);
                passwordBox1.FocusTextView();
                // Pressing Enter in the second box saves the same way as the Save button.
                passwordBox2.EditorAction += (_, ev) =>
                {
                    if (ev.EnterClicked())
                        SavePassword(passwordBox1!, passwordBox2!, loginMethod, dialog);
                };
            }
        }

        public override void OnResume()
        {
            base.OnResume();

            var prefDefaultTemplate = (ListPreference)FindPreference("pref_defaultTemplate");
            // The disabled template comes first in the list. Union also drops duplicates, and the
            // list is rebuilt on every resume, so template changes show without recreating the
            // screen.
            var templates = new[] { DiaryTemplate.DisabledTemplate }.Union(DatabaseHelper.GetTemplates());
            prefDefaultTemplate.SetEntries(templates.Select(x => x.Name).ToArray());
            prefDefaultTemplate.SetEntryValues(templates.Select(x => x.TemplateId.ToString()).ToArray());
            prefDefaultTemplate.Value = Settings.DefaultTemplateId.ToString();
        }

        private void SavePassword(Android.Widget.EditText passwordBox1, Android.Widget.EditText passwordBox2, LoginMethod loginMethod, AlertDialog dialog)
        {
            // Both entries must match and be non-empty. Otherwise a toast is shown, and the method
            // stays None.
            if (passwordBox1.Text == passwordBox2.Text && passwordBox1.Text.Length > 0)
            {
                // The secret is stored before the login method is switched, so the method only
                // changes once a secret exists.
                SecureStorage.Set("UnlockPassword", passwordBox1.Text!);
                var prefLoginMethod = (ListPreference)FindPreference("pref_login_method");
                prefLoginMethod.SetValueIndex((int)loginMethod);
                Settings.LoginMethod = loginMethod;
                dialog.Dismiss();
            }
            else
                Tools.ShowToast(Resource.String.PasswordError, Android.Widget.ToastLength.Short);
        }
    }
}
