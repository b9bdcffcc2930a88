using Android.Content.PM;
using Android.Hardware.Fingerprints;
using Google.Android.Material.Button;
using Google.Android.Material.TextField;
using MeltaRo;

namespace Diarium;

/// <summary>
/// The lock screen: the password or PIN is checked against the one saved in the secure storage, or a
/// fingerprint unlocks (with no fingerprint hardware the password field is the way in). Unlocking
/// opens the screen that was asked for (ShowInstead), else the main screen with the launch's action
/// and extras; with no lock set it opens it at once.
/// </summary>
[Activity(Theme = "@style/MyTheme", NoHistory = true, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.ScreenSize)]
public sealed class LoginActivity : AppCompatActivity
{
    TextInputEditText passwordBox;

    /// <summary>When the lock screen is due, shows it in place of the activity, which finishes; unlocking opens the intent that opened the activity.</summary>
    public static bool ShowInstead(Activity activity)
    {
        if (!MainApplication.ShowLogin(activity))
            return false;
        activity.StartActivity(new Intent(activity, typeof(LoginActivity)).PutExtra(Intent.ExtraIntent, activity.Intent));
        activity.Finish();
        return true;
    }

    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        var method = Settings.LoginMethod;
        if (method == LoginMethod.None)
        {
            Unlock();
            return;
        }

        SetContentView(Resource.Layout.activity_login);
        passwordBox = FindViewById<TextInputEditText>(Resource.Id.password_box);
        var unlockButton = FindViewById<MaterialButton>(Resource.Id.unlock_button);
        if (method == LoginMethod.Pin)
        {
            passwordBox.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberVariationPassword;
            passwordBox.GetInputLayout().Hint = Localized.L(Resource.String.Pin);
        }
        else
            passwordBox.GetInputLayout().Hint = Localized.L(Resource.String.Password);

        unlockButton.Click += (_, _) => CheckPassword();
        passwordBox.EditorAction += (_, e) =>
        {
            if (e.EnterClicked())
                CheckPassword();
        };

        if (method == LoginMethod.Biometric)
            StartFingerprint();
        passwordBox.FocusTextView();
    }

    [Obsolete]
    void StartFingerprint()
    {
        var manager = (FingerprintManager)GetSystemService(FingerprintService);
        if (manager?.IsHardwareDetected == true && manager.HasEnrolledFingerprints)
            manager.Authenticate(null, new Android.OS.CancellationSignal(), 0, new MyAuthCallback(this), null);
    }

    void CheckPassword()
    {
        var saved = SecureStorage.Get("UnlockPassword");
        if (saved != null && passwordBox.Text == saved)
            Unlock();
        else
        {
            passwordBox.Text = "";
            Tools.ShowToast(Resource.String.WrongPassword, Android.Widget.ToastLength.Short);
        }
    }

    public void FingerprintSucceeded() => Unlock();

    void Unlock()
    {
        MainApplication.Unlocked = true;
        StartActivity(Intent.GetParcelableExtra(Intent.ExtraIntent) as Intent ?? new Intent(this, typeof(MainActivity)).SetAction(Intent.Action).PutExtras(Intent));
        Finish();
    }
}
