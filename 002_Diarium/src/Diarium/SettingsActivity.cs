/*
 * Hosts the settings pages in a ViewPager2 whose tabs it configures itself, keeps the toolbar
 * title in step with the selected tab, and reacts to preference changes. MigrateFrom stores the
 * source app in a static field and opens a file picker. The result callback registered in OnCreate
 * reads that field and streams the picked file into MigrationHelper.Migrate under a progress
 * dialog. Any exception is reported through MigrationHelper.ShowError.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using AndroidX.Activity;
using AndroidX.Activity.Result;
using AndroidX.Activity.Result.Contract;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Preference;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.AppBar;
using Google.Android.Material.Tabs;
using MeltaRo;
using static AndroidX.AppCompat.Widget.Toolbar;
using static Google.Android.Material.Tabs.TabLayoutMediator;

namespace Diarium {
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.ScreenSize)]
    internal sealed class SettingsActivity : AppCompatActivity, ISharedPreferencesOnSharedPreferenceChangeListener, ITabConfigurationStrategy {
        ActivityResultLauncher migrateLauncher;

        protected override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);

            EdgeToEdge.Enable(this);
            SetContentView(Resource.Layout.activity_settings);

            MaterialToolbar toolbar = FindViewById<MaterialToolbar>(Resource.Id.toolbar);
            toolbar.NavigationClick += (_, _) => OnBackPressedDispatcher.OnBackPressed();

            Tools.SetWindowInsetsListener(toolbar, (v, insets) => v.SetPadding(insets.Left, 0, insets.Right, 0));

            ViewPager2 viewpager = FindViewById<ViewPager2>(Resource.Id.pager);
            viewpager.Adapter = new SettingsPagerAdapter(this);

            TabLayout tabLayout = FindViewById<TabLayout>(Resource.Id.tabs);
            new TabLayoutMediator(tabLayout, viewpager, this).Attach();

            // Activity result launchers must be registered before the activity starts, hence
            // OnCreate. The catch does not rethrow, so the progress dialog is dismissed after both
            // success and failure.
            migrateLauncher = RegisterForActivityResult(new ActivityResultContracts.GetContent(), new ContentResultCallback(async uri => {
                MyProgressDialog.Show(SupportFragmentManager, "", Resource.String.PleaseWait);

                try {
                    Helper.GetFileName(uri, out string extension, out _);
                    using System.IO.Stream stream = await IOUtil.GetStream(uri);
                    await MigrationHelper.Migrate(stream, extension, migrateFrom, MyProgressDialog.SetMessage);
                } catch (System.Exception ex) {
                    MigrationHelper.ShowError(ex);
                }

                MyProgressDialog.DismissDialog();
            }, (int)Result.Ok));

            tabLayout.TabSelected += (_, e) => toolbar.SetTitle(SettingsPagerAdapter.TabTitles[e.Tab.Position]);
            // TabSelected fires only on later changes, so the title for the tab selected at start
            // is set here once.
            toolbar.SetTitle(SettingsPagerAdapter.TabTitles[tabLayout.SelectedTabPosition]);

            // Registered here and unregistered in OnDestroy, so the listener lasts exactly as long
            // as the activity.
            PreferenceManager.GetDefaultSharedPreferences(this).RegisterOnSharedPreferenceChangeListener(this);
        }

        /// <summary>
        /// Positions 0 to 4 each get an icon; any other position throws, so the pager can have at
        /// most five pages.
        /// </summary>
        public void OnConfigureTab(TabLayout.Tab tab, int position) => tab.SetIcon(position switch {
            0 => Resource.Drawable.home_outline_indicator,
            1 => Resource.Drawable.ic_format,
            2 => Resource.Drawable.ic_cloud_outline,
            3 => Resource.Drawable.ic_devices,
            4 => Resource.Drawable.hammer_screwdriver_indicator,
            _ => throw new System.NotImplementedException()
        });

        protected override void OnDestroy() {
            base.OnDestroy();
            PreferenceManager.GetDefaultSharedPreferences(this).UnregisterOnSharedPreferenceChangeListener(this);
        }

        public void OnSharedPreferenceChanged(ISharedPreferences sharedPreferences, string key) {
            // The cached value for the key is dropped first so later reads see the new setting.
            // Accent colour, pitch-black background and font changes then recreate the activity so
            // it is restyled.
            SettingsHelper.RemoveFromCache(key);
            if (key is "accentColor" or "pitchBlackBackground" or "fontFamily")
                Recreate();
        }

        static string migrateFrom;
        public void MigrateFrom(string app) {
            // Daylio and Evernote exports may be any file type; every other source is picked as a
            // zip archive.
            Tools.PickFile(migrateLauncher, (migrateFrom = app) is "Daylio" or "Evernote" ? "*/*" : "application/zip");
        }
    }
}
