using Android.App;
using Android.BillingClient.Api;
using Diarium;
using MeltaRo;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Diarium.Tests;

/// <summary>
/// A fresh device for one test: an empty data folder, the app's process started on it (as the start
/// does), and the main thread run by the test.
/// </summary>
sealed class TestDevice : IDisposable
{
    public string DataDirectory { get; } = Path.Combine(Path.GetTempPath(), "diarium-test-" + Guid.NewGuid().ToString("N"));

    public TestDevice()
    {
        DeviceHost.Kill();
        DatabaseHelper.Close();
        MainApplication.Unlocked = false;
        DeviceHost.DataDirectory = DataDirectory;
        DeviceHost.BecomeMainThread();
    }

    /// <summary>Starts the app's process; with launch, taps its icon too.</summary>
    public TestDevice Start(bool launch = true)
    {
        DeviceHost.Run(() => DeviceHost.CreateApplication(typeof(MainApplication).Assembly));
        if (launch) DeviceHost.Run(DeviceHost.Launch);
        return this;
    }

    /// <summary>Starts the app's process past its first start (no onboarding), runs data on its main thread, then taps its icon.</summary>
    public TestDevice StartPastOnboarding(Action data = null)
    {
        Start(launch: false);
        Run(() =>
        {
            Settings.StartupCount = 1;
            data?.Invoke();
        });
        Run(DeviceHost.Launch);
        return this;
    }

    /// <summary>Ends the process, as the system does; the data folder stays, so a new start finds it.</summary>
    public void Restart(bool launch = true)
    {
        DeviceHost.Kill();
        DatabaseHelper.Close();
        MainApplication.Unlocked = false;
        Start(launch);
    }

    public Activity Top => DeviceHost.TopActivity;

    /// <summary>Play reports the purchase of Pro, which the app checks (signature) and records.</summary>
    public static void BuyPro() => DeviceHost.Run(() => GoogleBillingHelper.Instance.OnPurchasesUpdated(new BillingResult(BillingResponseCode.Ok), [BillingClient.StandInRecordPurchase("diarium_pro")]));

    public void Run(Action action) => DeviceHost.Run(action);

    public void Dispose()
    {
        DeviceHost.Kill();
        DatabaseHelper.Close();
        try { Directory.Delete(DataDirectory, true); } catch (IOException) { }
    }
}
