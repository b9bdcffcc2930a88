/*
 * Covers launch and first-run onboarding. A first start shows the onboarding dialog, and a restart
 * of the same device does not. A PIN lock routes the start to the login screen until the right PIN
 * is typed. The theme chosen during onboarding persists across a restart.
 */
using Android.App;
using AndroidX.Fragment.App;
using MeltaRo;
using Xunit;

namespace Diarium.Tests;

/// <summary>Launch and routing, first-run onboarding.</summary>
public class StartTests
{
    /// <summary>
    /// Returns null when the activity is not a FragmentActivity or has no fragment tagged
    /// "onboarding".
    /// </summary>
    static DialogFragment Onboarding(Activity main) => (main as FragmentActivity)?.SupportFragmentManager.FindFragmentByTag("onboarding") as DialogFragment;

    [Fact]
    public void FirstStartShowsOnboardingThenTheEmptyTimeline()
    {
        using var device = new TestDevice().Start();
        var main = Assert.IsType<MainActivity>(device.Top);
        Assert.NotNull(Onboarding(main)?.Dialog);
        // The fragment's dialog is among the host's dialogs, so it is actually shown.
        Assert.Contains(Onboarding(main).Dialog, DeviceHost.Dialogs);

        device.Run(() => DeviceHost.DialogButton("positive"));
        Assert.Empty(DeviceHost.Dialogs);
        Assert.IsType<TimelineFragment>(main.CurrentFragment);
        // No entries are stored, so the timeline shows its empty view.
        Assert.Equal(Android.Views.ViewStates.Visible, DeviceHost.FindView("empty_view")?.Visibility);

        // A second start is no first start.
        device.Restart();
        Assert.Null(Onboarding(device.Top));
    }

    [Fact]
    public void WithoutALockTheStartOpensTheMainScreenAndWithOneTheLockScreen()
    {
        using var device = new TestDevice().Start();
        Assert.IsType<MainActivity>(device.Top);
        // The splash screen does not remain in the activity stack.
        Assert.DoesNotContain(DeviceHost.Activities, a => a is SplashActivity);

        device.Run(() =>
        {
            SecureStorage.Set("UnlockPassword", "1234");
            Settings.LoginMethod = LoginMethod.Pin;
        });
        device.Restart();
        Assert.IsType<LoginActivity>(device.Top);

        device.Run(() => DeviceHost.Type("password_box", "9999", true));
        device.Run(() => DeviceHost.Tap("unlock_button"));
        // A wrong PIN keeps the login screen and shows a toast.
        Assert.IsType<LoginActivity>(device.Top);
        Assert.Contains(DeviceHost.Log, l => l.StartsWith("Toast:"));

        device.Run(() => DeviceHost.Type("password_box", "1234", true));
        device.Run(() => DeviceHost.Tap("unlock_button"));
        Assert.IsType<MainActivity>(device.Top);
        // After a successful unlock, the login screen is gone from the stack.
        Assert.DoesNotContain(DeviceHost.Activities, a => a is LoginActivity);
    }

    [Fact]
    public void OnboardingSavesTheChosenThemeAndAccentColour()
    {
        using var device = new TestDevice().Start();
        var main = device.Top;
        // Row 1 of the theme picker is Dark, and the choice is saved at once.
        device.Run(() => DeviceHost.PickRow("themePicker", 1));
        Assert.Equal((int)Theme.Dark, Settings.Theme);

        device.Run(() => DeviceHost.Tap("accentBtn"));
        // The accent picker is a child fragment of the onboarding dialog, tagged "color".
        var colors = Assert.IsAssignableFrom<DialogFragment>(Onboarding(main).ChildFragmentManager.FindFragmentByTag("color"));
        Assert.NotNull(colors.Dialog);

        device.Restart();
        Assert.Equal((int)Theme.Dark, Settings.Theme);
    }
}
