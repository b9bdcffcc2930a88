/*
 * Fingerprint callback for LoginActivity: a match calls its FingerprintSucceeded, while errors,
 * help hints and unrecognized fingers are shown as short toasts.
 */
using Android.Hardware.Fingerprints;
using MeltaRo;
using static Android.Hardware.Fingerprints.FingerprintManager;

namespace Diarium
{
  public class MyAuthCallback : AuthenticationCallback
  {
    private LoginActivity loginActivity;

    public MyAuthCallback(LoginActivity loginActivity)
    {
      this.loginActivity = loginActivity;
    }

    [System.Obsolete]
    public override void OnAuthenticationSucceeded(AuthenticationResult result)
    {
      loginActivity.FingerprintSucceeded();
    }

    [System.Obsolete]
    public override void OnAuthenticationError(FingerprintState errMsgId, Java.Lang.ICharSequence errString)
    {
      // Shows the system-supplied error text unchanged.
      Tools.ShowToast(errString, Android.Widget.ToastLength.Short);
    }

    [System.Obsolete]
    public override void OnAuthenticationFailed()
    {
      // A finger that was read but not recognized shows the app's permission_denied text instead
      // of a system message.
      Tools.ShowToast(Resource.String.permission_denied, Android.Widget.ToastLength.Short);
    }

    [System.Obsolete]
    public override void OnAuthenticationHelp(FingerprintState helpMsgId, Java.Lang.ICharSequence helpString)
    {
      Tools.ShowToast(helpString, Android.Widget.ToastLength.Short);
    }
  }
}
