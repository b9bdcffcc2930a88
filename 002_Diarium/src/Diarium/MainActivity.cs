using Android.Content.PM;
using AndroidX.Activity.Result;
using AndroidX.Activity.Result.Contract;
using Google.Android.Material.FloatingActionButton;
using Google.Android.Material.Navigation;
using Google.Android.Material.Snackbar;
using MeltaRo;
using Fragment = AndroidX.Fragment.App.Fragment;
using TaskStackBuilder = Android.App.TaskStackBuilder;

namespace Diarium;

/// <summary>
/// The main screen: a drawer leads to the timeline, calendar, search, tag overview, map and
/// attachments and export screens (and to statistics, settings and about); the button adds an entry. A first
/// start shows the onboarding.
/// </summary>
[Activity(Label = "@string/app_name", Theme = "@style/MyTheme", LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.ScreenSize)]
public sealed class MainActivity : AppCompatActivity
{
    /// <summary>Set by the settings when a change needs the main screen rebuilt; it is, when it shows again.</summary>
    public static bool SettingChanged { get; set; }

    const string ScreenKey = "screen";

    /// <summary>The drawer's screens in the order of the default-view setting.</summary>
    static readonly int[] Screens = [Resource.Id.nav_timeline, Resource.Id.nav_calendar, Resource.Id.nav_search, Resource.Id.nav_tags, Resource.Id.nav_map, Resource.Id.nav_attachments];

    DrawerLayout drawer;
    NavigationView navigation;
    ActivityResultLauncher notificationPermissionLauncher;
    int screen;

    public Fragment CurrentFragment => SupportFragmentManager.FindFragmentById(Resource.Id.main_container);

    public static Intent GetIntent(Context context) => new Intent(context, typeof(MainActivity));

    /// <summary>A back stack with the main screen at its bottom, for notifications and widgets that open a screen above it.</summary>
    public static TaskStackBuilder GetStackBuilder(Context context) => TaskStackBuilder.Create(context).AddNextIntent(GetIntent(context));

    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        if (LoginActivity.ShowInstead(this))
            return;
        Helper.UpdateTheme();
        SetContentView(Resource.Layout.activity_main);
        drawer = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
        navigation = FindViewById<NavigationView>(Resource.Id.nav_view);
        navigation.NavigationItemSelected += (_, e) =>
        {
            drawer.Close();
            Navigate(e.MenuItem.ItemId);
        };
        FindViewById<ExtendedFloatingActionButton>(Resource.Id.fab_new_entry).Click += (_, _) => StartActivity(DetailsActivity.GetIntent(DateTime.Now, false, null));
        notificationPermissionLauncher = RegisterForActivityResult(new ActivityResultContracts.RequestPermission(), new RequestPermissionCallback(_ => { }));

        int defaultScreen = Screens[Math.Clamp(Settings.DefaultView, 0, Screens.Length - 1)];
        Navigate(savedInstanceState?.GetInt(ScreenKey, defaultScreen) ?? defaultScreen);

        if (savedInstanceState == null)
        {
            // The onboarding shows on the very first start, before the count goes up.
            if (Settings.StartupCount == 0)
                Tools.ShowAllowStateLoss(new OnboardingDialog(), SupportFragmentManager, "onboarding");
            Settings.StartupCount++;
            // The periodic job notes each run; a day without one means the system keeps it from running.
            if (Settings.ShowBlockedBackgroundTaskWarning && DateTimeOffset.UtcNow - Settings.LastBackgroundTaskExecution > TimeSpan.FromDays(1))
                Snackbar.Make(drawer, Resource.String.background_tasks_blocked, Snackbar.LengthLong).Show();
            HandleAction(Intent);
        }
    }

    protected override void OnNewIntent(Intent intent)
    {
        base.OnNewIntent(intent);
        HandleAction(intent);
    }

    void HandleAction(Intent intent)
    {
        if (intent?.Action == "showPro")
            ProVersionDialog.Show();
        else if (intent?.Action == "today")
            StartActivity(DetailsActivity.GetIntent(DatabaseHelper.GetNextDate(DateTime.Today.AddDays(1), false), false, null));
    }

    protected override void OnResume()
    {
        base.OnResume();
        if (SettingChanged)
        {
            SettingChanged = false;
            Recreate();
        }
        // The calendar shows the days changed on another screen (the editor) anew.
        else if (CurrentFragment is CalendarFragment calendar)
            foreach (var day in DatabaseHelper.DaysToReload.Where(x => x != DateTime.MinValue).ToList())
                calendar.UpdateDate(day);
    }

    protected override void OnSaveInstanceState(Bundle outState)
    {
        base.OnSaveInstanceState(outState);
        outState.PutInt(ScreenKey, screen);
    }

    public override void OnBackPressed()
    {
        if (drawer.IsOpen)
            drawer.Close();
        else
            base.OnBackPressed();
    }

    public void OpenDrawer() => drawer.Open();

    /// <summary>Shows a screen of the drawer; the others start their activity.</summary>
    void Navigate(int itemId)
    {
        Fragment fragment = itemId switch
        {
            _ when itemId == Resource.Id.nav_timeline => new TimelineFragment(),
            _ when itemId == Resource.Id.nav_calendar => new CalendarFragment(),
            _ when itemId == Resource.Id.nav_search => new SearchFragment(),
            _ when itemId == Resource.Id.nav_tags => new TagOverviewFragment(),
            _ when itemId == Resource.Id.nav_map => new MapFragment(),
            _ when itemId == Resource.Id.nav_attachments => new AttachmentsFragment(),
            _ when itemId == Resource.Id.nav_export => new ExportFragment(),
            _ => null,
        };
        if (fragment == null)
        {
            Type activity = itemId == Resource.Id.nav_statistics ? typeof(StatisticsActivity)
                : itemId == Resource.Id.nav_settings ? typeof(SettingsActivity)
                : itemId == Resource.Id.nav_about ? typeof(AboutActivity) : null;
            if (activity != null) StartActivity(new Intent(this, activity));
            return;
        }
        screen = itemId;
        navigation.SetCheckedItem(itemId);
        SupportFragmentManager.BeginTransaction().Replace(Resource.Id.main_container, fragment).CommitNow();
    }

    /// <summary>Asks for notification permission where the system needs it (Android 13 on) and it was not given.</summary>
    public void RequestNotificationPermission()
    {
        if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu && !Tools.HasPermission(Android.Manifest.Permission.PostNotifications))
            notificationPermissionLauncher.Launch(Android.Manifest.Permission.PostNotifications);
    }
}
