using MeltaRo;

namespace Diarium;

/// <summary>
/// The Pro gate's answer when a locked feature is used.
/// </summary>
static class IapHelper
{
    /// <summary>
    /// Shows the offer to buy the Pro version that the feature needs (on the UI thread, since gates
    /// are also passed in background work).
    /// </summary>
    public static void ShowFeatureLockedPrompt() => Tools.RunOnUiThread(() => ProVersionDialog.Show());
}
