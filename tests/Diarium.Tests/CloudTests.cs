using System.Text.RegularExpressions;
using Android.App;
using Android.BillingClient.Api;
using Android.Content;
using MeltaRo;
using Microsoft.AspNetCore.Builder;
using Xunit;
using static Diarium.Tests.SyncTests;

namespace Diarium.Tests;

/// <summary>
/// Cloud sync with Google Drive, Dropbox, OneDrive and iCloud: devices (data folders) that pick the cloud in the
/// database settings, sign in on its page (the redirect delivered to the app's interceptor) and sync with
/// stubs/Services, started here and reached through DIARIUM_REDIRECT.
/// </summary>
public sealed class CloudTests : IDisposable
{
    static readonly DateTime Day1 = DateTime.Today.AddDays(-3).AddHours(8), Day2 = DateTime.Today.AddDays(-2).AddHours(8);
    static readonly byte[] Photo = [0xFF, 0xD8, 0xFF, 0xE0, 7, 7, 7];
    readonly Guid photoId = Guid.NewGuid();

    readonly Services.Store store = new();
    readonly WebApplication services;
    readonly List<TestDevice> devices = [];

    public CloudTests()
    {
        (services, string address) = Services.ServicesApp.Start(store);
        Environment.SetEnvironmentVariable(Xamarin.Android.Net.AndroidMessageHandler.RedirectVariable, address);
    }

    public void Dispose()
    {
        devices.ForEach(d => d.Dispose());
        ForgetLogins();
        BillingClient.StandInForgetPurchases();
        Environment.SetEnvironmentVariable(Xamarin.Android.Net.AndroidMessageHandler.RedirectVariable, null);
        Task.Run(() => services.StopAsync(new CancellationToken(true))).Wait();
    }

    // ---------- acting as the user

    /// <summary>The settings list's clouds, by item: the sign-in page's redirect back to the app ({state} is the page's, {token} a new one).</summary>
    static readonly Dictionary<int, string> Clouds = new()
    {
        [1] = "zenvafen.diarium://onedrive_callback?code=any&state={state}",
        [2] = "com.googleusercontent.apps.YOUR-GOOGLE-CLIENT-ID:/oauth2redirect?code=any&state={state}",
        [3] = "db-YOUR-DROPBOX-APP-KEY://dropbox_callback#access_token={token}&token_type=bearer&expires_in=14400&state={state}",
        [5] = "zenvafen.diarium://icloud_callback?ckWebAuthToken={token}",
    };

    /// <summary>A new device past onboarding, Pro bought through the app's purchase listener.</summary>
    TestDevice NewDevice()
    {
        ForgetLogins();
        var device = new TestDevice().Start();
        devices.Add(device);
        device.Run(() => DeviceHost.DialogButton("positive"));
        TestDevice.BuyPro();
        Assert.True(App.IsProVersion);
        Settings.LoginMethod = LoginMethod.None;
        return device;
    }

    /// <summary>Another device's process: what a process keeps in memory is gone.</summary>
    static void Use(TestDevice device)
    {
        ForgetLogins();
        SwitchTo(device);
    }

    static void ForgetLogins() => new SyncFeedbackHost[] { new GoogleDriveHelper(), new DropboxHelper(), new OneDriveHelper(), new ICloudHelper() }.ToList().ForEach(h => h.ClearCachedLogin());

    static void OpenSyncSettings()
    {
        DeviceHost.Run(() => DeviceHost.TopActivity.StartActivity(new Intent(DeviceHost.TopActivity, typeof(SettingsActivity))));
        DeviceHost.Run(() => DeviceHost.PickRow("tabs", 1));
    }

    /// <summary>Picks the cloud in the settings, which syncs at once; signs in on its page when it opens.</summary>
    static void Sync(int cloud)
    {
        int said = DeviceHost.Log.Count;
        OpenSyncSettings();
        DeviceHost.Run(() => DeviceHost.PickRow("android:list", 0));
        DeviceHost.Run(() => DeviceHost.DialogItem(cloud));
        RunUntil(() => SignInPage(said) != null || DeviceHost.Dialogs.Count > 0 || SyncManager.SyncFeedbackHost == null);
        if (SignInPage(said) is string page)
            Return(Clouds[cloud].Replace("{state}", Regex.Match(page, "[?&]state=([^&]*)").Groups[1].Value).Replace("{token}", Guid.NewGuid().ToString("N")));
        WaitForSync();
    }

    /// <summary>The address the browser was last opened with since said.</summary>
    static string SignInPage(int said) => DeviceHost.Log.Skip(said).LastOrDefault(l => l.StartsWith("→ other app: Intent { act=android.intent.action.VIEW dat=https://")) is string line
        ? Regex.Match(line, "dat=(\\S+)").Groups[1].Value : null;

    /// <summary>The sign-in page returns to the app's address.</summary>
    static void Return(string address) =>
        DeviceHost.Run(() => Application.Context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(address)).AddFlags(ActivityFlags.NewTask)));

    static void NoDialog() => Assert.Equal("", string.Join("\n", DeviceHost.Dialogs.SelectMany(d => d.Describe())));

    void Write() => DeviceHost.Run(() =>
    {
        DatabaseHelper.SaveEntry(new DiaryEntry(Day1) { Text = "<p>Morning</p>" });
        DatabaseHelper.SaveEntry(new DiaryEntry(Day2) { Text = "<p>Evening</p>", Media = [new DiaryMedia { DiaryMediaId = photoId, Type = (int)MediaType.Image, Data = Photo, Name = "photo", FileEnding = ".jpg" }] });
    });

    static string Texts() => DatabaseHelper.GetEntry(Day1)?.Text + " " + DatabaseHelper.GetEntry(Day2)?.Text;

    /// <summary>A new device's first sync with the cloud: two entries and a photo go up, unencrypted.</summary>
    TestDevice FirstSync(int cloud)
    {
        var device = NewDevice();
        Write();
        Sync(cloud);
        Assert.Equal("title: " + Localized.L("cloud_sync"), DeviceHost.Dialogs[^1].Describe().First());
        Answer("positive"); // the cloud's own encryption
        return device;
    }

    /// <summary>
    /// A syncs two entries and a photo to the cloud; B signs in and gets them; B's edit and A's own are merged on A;
    /// A signs out.
    /// </summary>
    void RoundTrip(int cloud, string account, string credentials)
    {
        var b = NewDevice();
        var a = FirstSync(cloud);
        Assert.True(Toasted("SyncUploaded"));
        Assert.Equal(account, Settings.CloudUser);

        Use(b);
        Sync(cloud);
        Assert.True(Toasted("SyncDownloaded"));
        Assert.Equal("<p>Morning</p> <p>Evening</p>", Texts());
        Assert.Equal(Photo, DatabaseHelper.LoadMedia(DatabaseHelper.GetEntry(Day2), true, false).Single().Data);
        DeviceHost.Run(DeviceHost.Back);
        Assert.Contains("Evening", DeviceHost.DescribeScreen());
        WaitPastTheSyncMargins(6);
        Edit(Day2, "<p>Evening by B</p>");
        Sync(cloud);
        Assert.True(Toasted("SyncUploaded"));

        Use(a);
        Edit(Day1, "<p>Morning by A</p>");
        Thread.Sleep(2100);
        Sync(cloud);
        Assert.True(Toasted("SyncMerged"));
        Assert.Equal("<p>Morning by A</p> <p>Evening by B</p>", Texts());

        Assert.NotNull(SecureStorage.Get(credentials));
        DeviceHost.Run(() => DeviceHost.PickRow("android:list", 2)); // reset login
        Assert.True(Toasted("LoginHasBeenReset"));
        Assert.Null(SecureStorage.Get(credentials));
        Assert.Equal(SyncMode.Disabled, Settings.SyncMode);
    }

    /// <summary>The stored login's access token expired an hour ago (the process starts anew).</summary>
    static void Expire(string credentials, string field)
    {
        var login = System.Text.Json.Nodes.JsonNode.Parse(SecureStorage.Get(credentials));
        login[field] = DateTime.UtcNow.AddHours(-1);
        SecureStorage.Set(credentials, login.ToJsonString());
        ForgetLogins();
    }

    /// <summary>The sync said the login expired and removed it; the next sync opens the sign-in page.</summary>
    static void AsksToSignInAgain(int cloud, string credentials)
    {
        Assert.Equal("message: " + Localized.L("SyncLoginExpired"), Message());
        Assert.Null(SecureStorage.Get(credentials));
        Answer("positive");
        int said = DeviceHost.Log.Count;
        Sync(cloud);
        Assert.NotNull(SignInPage(said));
        NoDialog();
    }

    /// <summary>The access token (or another token) of the stored login.</summary>
    static string Token(string credentials, string field = "access_token") => System.Text.Json.Nodes.JsonNode.Parse(SecureStorage.Get(credentials))[field].ToString();

    [Fact]
    public void GoogleDriveSyncsBetweenTwoDevices()
    {
        store.Add("googledrive", "user", new { email = "anna@gmail.com" });
        RoundTrip(2, "anna@gmail.com", "GoogleDrive");
    }

    [Fact]
    public void DropboxSyncsBetweenTwoDevices()
    {
        store.Add("dropbox", "account", new { email = "anna@dropbox.test" });
        RoundTrip(3, "anna@dropbox.test", "Dropbox");
    }

    [Fact]
    public void OneDriveSyncsBetweenTwoDevices()
    {
        store.Add("onedrive", "user", new { mail = "anna@outlook.com" });
        RoundTrip(1, "anna@outlook.com", "OneDrive");
    }

    [Fact]
    public void ICloudSyncsBetweenTwoDevices()
    {
        store.Add("icloud", "user", new { email = "anna@icloud.com" });
        RoundTrip(5, "anna@icloud.com", "iCloud");
    }

    [Theory]
    [InlineData(2, "googledrive", "GoogleDrive")]
    [InlineData(1, "onedrive", "OneDrive")]
    public void GoogleDriveAndOneDriveRenewAnAccessTokenTheServiceRefuses(int cloud, string service, string credentials)
    {
        FirstSync(cloud);
        string refused = Token(credentials);
        store.Add(service, "revoked", new { token = refused });
        Sync(cloud);
        NoDialog();
        Assert.NotEqual(refused, Token(credentials));
    }

    [Fact]
    public void OneDriveAsksToSignInAgainWhenItsRefreshIsRefusedToo()
    {
        FirstSync(1);
        store.Add("onedrive", "revoked", new { token = Token("OneDrive") });
        store.Add("onedrive", "revoked", new { token = Token("OneDrive", "refresh_token") });
        Sync(1);
        AsksToSignInAgain(1, "OneDrive");
    }

    [Fact]
    public void AnExpiredOrRefusedLoginAsksToSignInAgain()
    {
        FirstSync(3);
        Expire("Dropbox", "ExpiresAt");
        int said = DeviceHost.Log.Count;
        Sync(3);
        Assert.NotNull(SignInPage(said));
        NoDialog();

        FirstSync(5);
        store.Add("icloud", "revoked", new { token = SecureStorage.Get("iCloud") });
        Sync(5);
        AsksToSignInAgain(5, "iCloud");
    }

    [Fact]
    public void AFullDropboxShowsTheInsufficientSpaceError()
    {
        store.Add("dropbox", "account", new { email = "anna@dropbox.test", quota = 100 });
        FirstSync(3);
        Assert.Equal("message: " + Localized.L("SyncInsufficientSpace"), Message());
    }

    [Fact]
    public void OneDriveTakesOverAndRenewsTheExpiredLoginOfTheOlderMicrosoftLibrary()
    {
        NewDevice();
        Write();
        long expired = DateTimeOffset.UtcNow.AddHours(-1).ToUnixTimeSeconds();
        DeviceHost.Run(() =>
        {
            Application.Context.GetSharedPreferences("com.microsoft.identity.client.accessToken", 0).Edit().PutString("at", $"{{\"secret\":\"old\",\"expires_on\":\"{expired}\"}}").Commit();
            Application.Context.GetSharedPreferences("com.microsoft.identity.client.refreshToken", 0).Edit().PutString("rt", "{\"secret\":\"old-refresh\"}").Commit();
        });
        store.Add("onedrive", "revoked", new { token = "old" });
        int said = DeviceHost.Log.Count;
        Sync(1);
        Answer("positive");
        Assert.True(Toasted("SyncUploaded"));
        Assert.Null(SignInPage(said));
        Assert.NotEqual("old", Token("OneDrive"));
        Assert.Empty(Application.Context.GetSharedPreferences("com.microsoft.identity.client.refreshToken", 0).All);
    }
}
