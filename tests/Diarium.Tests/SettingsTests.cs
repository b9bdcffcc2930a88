/*
 * Drives a device (a data folder) through the settings, lock, Pro, about and sign-in screens with
 * short step strings, then checks what the app stored in Settings, SecureStorage and its
 * preferences, and what it wrote to DeviceHost.Log. Tests that need the network open a Servers,
 * which starts stubs/Services on a free local port and points the device's redirect at it until
 * disposed. Until keeps the main thread running so that posted work finishes, and Said reads only
 * the log lines after an index taken before an action. Tests that record purchases or choose a
 * font undo them in finally blocks so that the next test starts without them.
 */
using Android.App;
using Android.BillingClient.Api;
using Android.Content;
using Android.Graphics;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using AndroidX.Preference;
using MeltaRo;
using Xunit;

namespace Diarium.Tests;

/// <summary>App lock, settings, fonts, Pro, about, telemetry, sign-in and secrets.</summary>
public class SettingsTests
{
    /// <summary>A device past the onboarding, on the main screen.</summary>
    static TestDevice Started() => new TestDevice().StartPastOnboarding();

    /// <summary>Runs the main thread until the condition holds (background work posts back to it).</summary>
    static void Until(Func<bool> done)
    {
        // Each round sleeps 50 ms and runs up to 50 ms of queued main-thread work, giving up after
        // 15 seconds; the assert below checks once more, so a timeout fails the test instead of
        // returning quietly.
        for (var end = DateTime.Now.AddSeconds(15); !done() && DateTime.Now < end;) { Thread.Sleep(50); DeviceHost.RunUntilIdle(50); }
        Assert.True(done());
    }

    /// <summary>
    /// Log can grow from other threads while this reads it, hence the lock and the copy; a caller
    /// takes DeviceHost.Log.Count before acting and passes it here to get just the lines that
    /// action produced.
    /// </summary>
    static string[] Said(int from) { lock (DeviceHost.Log) return DeviceHost.Log.Skip(from).ToArray(); }

    static void Do(TestDevice device, params string[] steps)
    {
        foreach (var step in steps)
        {
            // A step is a verb and the rest, split at the first space only: "set passwordBox1
            // secret" gives "set" and "passwordBox1 secret", and the field's text may hold spaces.
            // "back" has no rest, and its case never reads w[1].
            var w = step.Split(' ', 2);
            // Each step runs in its own device.Run, so the work it posts is handled before the
            // next step begins.
            device.Run(() =>
            {
                switch (w[0])
                {
                    case "tap": DeviceHost.Tap(w[1]); break;
                    // "row android:list 6" picks row 6 of the list with id android:list.
                    case "row": var r = w[1].Split(' '); DeviceHost.PickRow(r[0], int.Parse(r[1])); break;
                    case "item": DeviceHost.DialogItem(int.Parse(w[1])); break;
                    case "button": DeviceHost.DialogButton(w[1]); break;
                    case "set": var f = w[1].Split(' ', 2); DeviceHost.Type(f[0], f[1], true); break;
                    case "enter": DeviceHost.Enter(w[1]); break;
                    case "back": DeviceHost.Back(); break;
                    // An unknown verb fails the test and names the whole step.
                    default: throw new ArgumentException(step);
                }
            });
        }
    }

    static ListPreference List(string key) => (ListPreference)Find(key);

    /// <summary>
    /// Searches every preference fragment of the top activity, which must be a SettingsActivity or
    /// the cast throws, and returns the first preference with the key; First throws when no
    /// fragment has it.
    /// </summary>
    static Preference Find(string key) => ((SettingsActivity)DeviceHost.TopActivity).SupportFragmentManager.Fragments
        .OfType<PreferenceFragmentCompat>().Select(f => f.FindPreference(key)).First(p => p != null);

    /// <summary>
    /// stubs/Services on 127.0.0.1, the device's network redirected to it: the licence servers refuse every key and
    /// purchase token; the telemetry endpoint keeps the events it is sent.
    /// </summary>
    sealed class Servers : IDisposable
    {
        /// <summary>
        /// Starts empty, so the services have no accounts to answer from.
        /// </summary>
        readonly Services.Store store = new();
        readonly Microsoft.AspNetCore.Builder.WebApplication app;

        public Servers()
        {
            (app, string address) = Services.ServicesApp.Start(store);
            // Set only after the start, since the port is picked at start.
            Environment.SetEnvironmentVariable(Xamarin.Android.Net.AndroidMessageHandler.RedirectVariable, address);
        }

        public System.Text.Json.Nodes.JsonObject Event(string name) => store.Items("mixpanel", "events").FirstOrDefault(e => (string)e["event"] == name);

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(Xamarin.Android.Net.AndroidMessageHandler.RedirectVariable, null);
            // The token is already cancelled, so StopAsync does not wait for open requests to end;
            // Task.Run keeps the wait off the device's synchronization context, as
            // ServicesApp.Start does.
            Task.Run(() => app.StopAsync(new CancellationToken(true))).Wait();
        }
    }

    // ---- app lock ----

    [Fact]
    public void APasswordSetInTheSettingsLocksTheNextStart()
    {
        using var device = Started();
        Do(device, "tap nav_settings", "row android:list 6");
        Assert.Equal(3, List("pref_login_method").GetEntries().Length); // no biometric hardware: no biometric entry

        // Choosing the PIN and cancelling leaves no half-set lock.
        Do(device, "item 2", "button negative");
        Assert.Equal(LoginMethod.None, Settings.LoginMethod);

        int log = DeviceHost.Log.Count;
        // Row 6 reopens the lock list and item 1 is the password; the second box differs, so
        // nothing is saved.
        Do(device, "row android:list 6", "item 1", "set passwordBox1 secret", "set passwordBox2 secrt", "button positive");
        Assert.Contains("Toast: The two entries do not match", Said(log));
        Assert.Equal(LoginMethod.None, Settings.LoginMethod);
        // The dialog stays open after the mismatch, so only the second box is typed again.
        Do(device, "set passwordBox2 secret", "button positive");
        Assert.Empty(DeviceHost.Dialogs);
        Assert.Equal(LoginMethod.Password, Settings.LoginMethod);
        Assert.Equal("secret", SecureStorage.Get("UnlockPassword"));

        device.Restart();
        Assert.IsType<LoginActivity>(device.Top);
        log = DeviceHost.Log.Count;
        // "Secret" differs from "secret" in case only and is refused; the Enter key on the box
        // unlocks as the button does.
        Do(device, "set password_box Secret", "tap unlock_button");
        Assert.Contains("Toast: Wrong password", Said(log));
        Do(device, "set password_box secret", "enter password_box");
        Assert.IsType<MainActivity>(device.Top);
    }

    [Fact]
    public void ABiometricLockWithoutFingerprintHardwareOpensWithThePassword()
    {
        using var device = Started();
        device.Run(() =>
        {
            SecureStorage.Set("UnlockPassword", "secret");
            Settings.LoginMethod = LoginMethod.Biometric;
        });
        device.Restart();
        var login = Assert.IsType<LoginActivity>(device.Top);
        Assert.Contains("(hint: Password)", DeviceHost.DescribeScreen());
        Do(device, "set password_box secret", "tap unlock_button");
        Assert.IsType<MainActivity>(device.Top);

        // A recognised finger unlocks as well.
        device.Restart();
        login = Assert.IsType<LoginActivity>(device.Top);
        // Calls the callback as the system would for a recognised finger, with a null result.
        device.Run(() => new MyAuthCallback(login).OnAuthenticationSucceeded(null));
        Assert.IsType<MainActivity>(device.Top);
    }

    // ---- settings ----

    [Fact]
    public void SettingsChosenOnThePagesAreSavedAndHoldAfterARestart()
    {
        using var device = Started();
        // Row 5, item 1 of the first page sets the dark theme, which shows as list value "1" after
        // the restart.
        Do(device, "tap nav_settings", "row android:list 5", "item 1");
        Assert.Equal((int)Theme.Dark, Settings.Theme);
        Assert.Equal(AppCompatDelegate.ModeNightYes, AppCompatDelegate.DefaultNightMode);

        // Turning toasts off also disables the daily reminder time preference.
        Do(device, "row tabs 2", "row android:list 0", "item 0");
        Assert.Equal(ToastFrequency.Off, Settings.ToastFrequency);
        Assert.False(List("pref_toastFrequency").PreferenceManager.FindPreference(Settings.DailyRemindingTimeKey).Enabled);

        Do(device, "row tabs 4", "row android:list 7", "item 2", "row android:list 2");
        Assert.Equal(DayOfWeek.Monday, Settings.FirstDayOfWeek);
        Assert.True(Settings.ShowEntryTime);

        device.Restart();
        Assert.Equal((int)Theme.Dark, Settings.Theme);
        Assert.Equal(AppCompatDelegate.ModeNightYes, AppCompatDelegate.DefaultNightMode);
        Assert.Equal(ToastFrequency.Off, Settings.ToastFrequency);
        Assert.Equal(DayOfWeek.Monday, Settings.FirstDayOfWeek);
        Assert.True(Settings.ShowEntryTime);
        Do(device, "tap nav_settings");
        Assert.Equal("1", List("pref_theme").Value);
    }

    [Fact]
    public void AnAccentColourPickedInTheSettingsIsStoredAndShown()
    {
        using var device = Started();
        Do(device, "tap nav_settings", "row android:list 4");
        var dialog = Assert.IsType<ColorDialog>(((FragmentActivity)device.Top).SupportFragmentManager.FindFragmentByTag("accentColor"));
        var grid = dialog.Dialog.FindViewById<Android.Widget.GridLayout>(Resource.Id.color_grid);
        device.Run(() => grid.GetChildAt(1).PerformClick());
        Assert.Equal("#F44336", Settings.AccentColor);
        Assert.Equal(Color.ParseColor("#F44336"), App.AccentColor);
        Assert.Contains("\"Red\"", DeviceHost.DescribeScreen());
    }

    // ---- fonts and Pro ----

    [Fact]
    public void FontSizeAndFontAreProOnlyAndAChosenFontIsAppliedAtEveryStart()
    {
        using var device = Started();
        try
        {
            // Without Pro, picking font size item 3 leaves 15 and brings up the buy button.
            Do(device, "tap nav_settings", "row android:list 2", "item 3");
            Assert.Equal(15d, Settings.FontSize);
            Assert.NotNull(DeviceHost.FindView("buy_app_btn"));
            Do(device, "back", "row android:list 3");
            Assert.Null(Settings.FontFamily);
            Assert.NotNull(DeviceHost.FindView("buy_app_btn"));

            BillingClient.StandInRecordPurchase("diarium_pro");
            Until(() => DeviceHost.FindView("buy_app_btn")?.Enabled == true);
            Do(device, "tap buy_app_btn");
            Until(() => App.IsProVersion);

            Do(device, "row android:list 2", "item 3");
            // With Pro, the same item 3 gives 13.
            Assert.Equal(13d, Settings.FontSize);
            Typeface atChange = null; // what the screen has when the font preference tells of the change
            // Records the typeface in use when the preference reports its change, to show the font
            // is applied before listeners hear of it.
            device.Run(() => Find("fontFamily").PreferenceChange += (_, _) => atChange = Tools.CurrentTypeface);
            Do(device, "row android:list 3", "item 10");
            Assert.Equal("Lato", Settings.FontFamily);
            Assert.Same(Tools.CurrentTypeface, atChange);
            // The downloaded font is cached in the device's data folder.
            Assert.True(File.Exists(Path.Combine(device.DataDirectory, "providers/com.google.android.gms.fonts/name=Lato&weight=400.ttf")));
            Assert.NotEqual(Typeface.Default, Tools.CurrentTypeface);
            // Asking for sans-serif yields the app's current typeface, so the chosen font stands
            // in for the system family.
            Assert.Same(Tools.CurrentTypeface, Typeface.Create("sans-serif", TypefaceStyle.Normal));

            var lato = Tools.CurrentTypeface;
            // Reset to the default as a fresh process has it; after the restart a different object
            // proves the font is loaded again at start.
            device.Run(() => Tools.CurrentTypeface = Typeface.Default); // as a new process has it
            device.Restart();
            Assert.NotSame(lato, Tools.CurrentTypeface);
            Assert.Same(Tools.CurrentTypeface, Typeface.Create("sans-serif", TypefaceStyle.Normal));
            Assert.NotEqual(Typeface.Default, Tools.CurrentTypeface);
        }
        finally
        {
            BillingClient.StandInForgetPurchases();
            // Clears the font and its override so later tests use the default typeface.
            device.Run(() => { Settings.FontFamily = null; FontDownloadHelper.OverrideFont(false); });
        }
    }

    [Fact]
    public void OnlyAPurchaseSignedByThePlayStoreTurnsProOn()
    {
        using var device = Started();
        try
        {
            device.Run(IapHelper.ShowFeatureLockedPrompt);
            Until(() => DeviceHost.FindView("buy_app_btn")?.Enabled == true);
            int log = DeviceHost.Log.Count;
            Do(device, "tap buy_app_btn");
            // Without a recorded purchase the tap only opens the Play purchase screen.
            Assert.Contains(Said(log), l => l.StartsWith("Play purchase screen for diarium_pro"));
            Assert.False(App.IsProVersion);

            BillingClient.StandInRecordPurchase("diarium_pro", data => new byte[256]);
            Do(device, "tap buy_app_btn");
            Assert.False(App.IsProVersion);
            Assert.Null(SettingsHelper.GetSetting<string>("purchaseJson_diarium_pro"));
            BillingClient.StandInForgetPurchases();

            var purchase = BillingClient.StandInRecordPurchase("diarium_pro");
            device.Run(IapHelper.ShowFeatureLockedPrompt);
            Until(() => DeviceHost.FindView("buy_app_btn")?.Enabled == true);
            Do(device, "tap buy_app_btn");
            Until(() => App.IsProVersion);
            // A valid purchase is acknowledged and its JSON is stored as given.
            Assert.True(purchase.IsAcknowledged);
            Assert.Equal(purchase.OriginalJson, SettingsHelper.GetSetting<string>("purchaseJson_diarium_pro"));
            Assert.Empty(DeviceHost.Dialogs);
        }
        finally { BillingClient.StandInForgetPurchases(); }
    }

    [Fact]
    public void ARefundedPurchaseEndsProAtAStartOnceTheLicenceServerRefusesIt()
    {
        using var services = new Servers();
        using var device = Started();
        try
        {
            BillingClient.StandInRecordPurchase("diarium_pro");
            device.Run(IapHelper.ShowFeatureLockedPrompt);
            Until(() => DeviceHost.FindView("buy_app_btn")?.Enabled == true);
            Do(device, "tap buy_app_btn");
            Until(() => App.IsProVersion);
        }
        finally { BillingClient.StandInForgetPurchases(); }

        // Refunded: a purchase of the last three days is left alone.
        device.Restart();
        // The restart comes soon after the purchase, so the app only logs an event and keeps Pro.
        Until(() => services.Event("GBH void license recent purchase") != null);
        Assert.True(App.IsProVersion);

        // Older: the licence server is asked, refuses, and Pro ends.
        device.Run(() =>
        {
            var json = SettingsHelper.GetSetting<string>("purchaseJson_diarium_pro");
            var time = System.Text.Json.Nodes.JsonNode.Parse(json)!["purchaseTime"]!.GetValue<long>();
            // purchaseTime is in milliseconds: 10 × 24 × 3600 × 1000 = 864,000,000 ms moves the
            // purchase ten days back, past the three-day window.
            SettingsHelper.SetSetting("purchaseJson_diarium_pro", json.Replace(time.ToString(), (time - 10L * 24 * 3600 * 1000).ToString()));
        });
        device.Restart();
        Until(() => !App.IsProVersion);
        // The licence check's event carries the purchaseState the refusal gave.
        Assert.Equal("1", (string)services.Event("GBH void license json check")?["properties"]?["purchaseState"]);
        Assert.False(SettingsHelper.HasSetting("purchaseJson_diarium_pro"));
    }

    [Fact]
    public void ALicenceKeyIsRefusedAndProStaysOff()
    {
        using var services = new Servers();
        using var device = Started();
        try
        {
            device.Run(() => ProVersionDialog.Show(true));
            Until(() => DeviceHost.FindView("license_key") != null);
            int log = DeviceHost.Log.Count;
            Do(device, "set license_key ABCD-1234", "enter license_key");
            // The stub service knows no licence key, so the check fails and the key field stays
            // open.
            Until(() => Said(log).Any(l => l.Contains("Licence check failed: That license does not exist")));
            Assert.False(App.IsProVersion);
            Assert.False(SettingsHelper.HasSetting("licenseKey"));
            Assert.NotNull(DeviceHost.FindView("license_key"));
        }
        finally { GoogleBillingHelper.ShowGumroadOption = false; }
    }

    // ---- about, telemetry ----

    [Fact]
    public void BothAboutScreensOpenTheirLinksReviewShareAndMail()
    {
        using var device = Started();
        Do(device, "tap nav_about");
        Assert.Contains("\"Diarium 1.0\"", DeviceHost.DescribeScreen());
        int log = DeviceHost.Log.Count;
        // Tapping rows 1, 2 and 3 and the contact button sends a mail intent, starts the review
        // flow and opens the store page.
        Do(device, "row android:list 1", "tap btnContact", "row android:list 2", "row android:list 3");
        var said = Said(log);
        Assert.Contains(said, l => l.Contains("act=android.intent.action.SENDTO dat=mailto:") && l.Contains("Feedback Diarium (Android - v1.0)"));
        Assert.Contains("In-app review flow launched (nothing shown)", said);
        Assert.Contains(said, l => l.Contains("https://play.google.com/store/apps/details?id=zenvafen.Diarium"));

        // The second about screen has its own list of links.
        device.Run(() => device.Top.StartActivity(new Intent(device.Top, typeof(MeltaRo.AboutActivity))));
        log = DeviceHost.Log.Count;
        Do(device, "row android:list 3", "row android:list 8");
        said = Said(log);
        Assert.Contains(said, l => l.Contains("dat=https://vendor.example/faq?app=Diarium"));
        Assert.Contains(said, l => l.Contains("act=android.intent.action.SEND ") && l.Contains("https://play.google.com/store/apps/details?id=zenvafen.Diarium"));
    }

    [Fact]
    public void EventsArePostedToMixpanelWithTheProjectTokenAndTheDevice()
    {
        using var services = new Servers();
        using var device = Started();
        // The count is sent as a number but read back as the string "3".
        device.Run(() => Tools.LogEvent("Test event", new() { { "count", 3 } }));
        Until(() => services.Event("Test event") != null);
        var properties = services.Event("Test event")["properties"]!;
        Assert.Equal("3", properties["count"]!.GetValue<string>());
        Assert.Equal("1.0", properties["$app_version_string"]!.GetValue<string>());
        // Only the project token's length is checked, not its value.
        Assert.Equal(32, properties["token"]!.GetValue<string>().Length);
    }

    // ---- sign-in and secrets ----

    [Fact]
    public void SecretsAreKeptEncryptedAcrossARestartUntilRemoved()
    {
        using var device = Started();
        device.Run(() => { SecureStorage.Set("token", "s3cr3t-value"); SecureStorage.Set("other", "x"); });
        // Reads every file under the data folder to show the plain value is written nowhere.
        Assert.DoesNotContain("s3cr3t-value", string.Concat(Directory.GetFiles(device.DataDirectory, "*", SearchOption.AllDirectories).Select(File.ReadAllText)));
        device.Restart();
        Assert.Equal("s3cr3t-value", SecureStorage.Get("token"));
        Assert.True(SecureStorage.Remove("token"));
        Assert.Null(SecureStorage.Get("token"));
        // A second Remove finds nothing and returns false.
        Assert.False(SecureStorage.Remove("token"));
        SecureStorage.RemoveAll();
        // RemoveAll must hold across a restart too.
        device.Restart();
        Assert.Null(SecureStorage.Get("other"));
    }

    [Fact]
    public void ASignInReturnsTheRedirectsCodeOrEndsWhenCancelled()
    {
        using var device = Started();
        Task<AuthResult> signIn = null;
        int log = DeviceHost.Log.Count;
        // The sign-in opens the page in the browser with a VIEW intent and waits for the redirect.
        device.Run(() => signIn = UnifiedAuth.AuthenticateAsync("https://auth.example/authorize?client_id=1", "zenvafen.diarium://strava_callback"));
        Assert.Contains(Said(log), l => l.Contains("act=android.intent.action.VIEW dat=https://auth.example/authorize?client_id=1"));
        Assert.False(signIn.IsCompleted);
        // The redirect's query is decoded: a%2Fb comes back as "a/b".
        device.Run(() => Application.Context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("zenvafen.diarium://strava_callback?code=a%2Fb&state=s")).AddFlags(ActivityFlags.NewTask)));
        Until(() => signIn.IsCompleted);
        Assert.Equal("a/b", signIn.Result["code"]);
        Assert.IsType<MainActivity>(device.Top);

        using var cancel = new CancellationTokenSource();
        device.Run(() => signIn = UnifiedAuth.AuthenticateAsync("https://auth.example/authorize", "zenvafen.diarium://strava_callback", cancel.Token));
        // While it waits, the app shows AuthorizationManagementActivity.
        Assert.IsType<AuthorizationManagementActivity>(device.Top);
        cancel.Cancel();
        // The task ends at once; the sign-in screen closes when the main thread next runs.
        Until(() => signIn.IsCompleted && device.Top is MainActivity);
        // Cancelling ends the task with SyncUserCancelException as its inner exception.
        Assert.IsType<SyncUserCancelException>(signIn.Exception!.InnerException);
    }
}
