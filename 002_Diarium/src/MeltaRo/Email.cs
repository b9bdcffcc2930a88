using Android.App;
using Android.OS;

namespace MeltaRo;

/// <summary>
/// Writing to the developer from the app.
/// </summary>
static class Email
{
    /// <summary>
    /// Opens the mail app with a feedback mail: the subject names the app and its version, and the
    /// body ends with the device details that help answer it.
    /// </summary>
    public static void SendFeedbackMail()
    {
        string subject = $"Feedback {AppInfo.Name} (Android - v{Tools.AppVersion})";
        string body = "\n\n\n----------\n"
            + $"App: {AppInfo.Name} {Tools.AppVersion}\n"
            + $"Android: {Build.VERSION.Release} (API {(int)Build.VERSION.SdkInt})\n"
            + $"Device: {Build.Manufacturer} {Build.Model}{(Tools.IsChromeOS ? " (ChromeOS)" : "")}\n"
            + $"Language: {Tools.CurrentCulture.Name}";
        Tools.SendMail(subject, body);
    }
}
