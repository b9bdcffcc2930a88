using System.Net.Http;
using System.Text.Json;

namespace MeltaRo;

/// <summary>
/// A product sold on Gumroad: its id (what licence keys are checked against) and its page.
/// </summary>
sealed class GumroadProduct(string productId, string url)
{
    public string Product_Id { get; } = productId;

    public string Url { get; } = url;

    public void OpenPage() => Tools.LaunchUri(Url);
}

/// <summary>
/// The Pro version bought outside the Play Store: a Gumroad licence key, checked against Gumroad's
/// licence API when it is entered and again on later starts (GoogleBillingHelper.CheckVoidedIap),
/// so a refunded or cancelled purchase ends Pro.
/// </summary>
static class GumroadHelper
{
    const string LicenseKeySetting = "licenseKey";
    const string VerifyUrl = "https://api.gumroad.com/v2/licenses/verify";

    public static GumroadProduct Product { get; } = new("YOUR_GUMROAD_PRODUCT_ID", "https://gumroad.com/l/YOUR_GUMROAD_PRODUCT_ID");

    /// <summary>
    /// Checks a licence key: the one given (typed in by the user) or, without one, the stored key.
    /// A valid key is stored and turns Pro on. A key the server refuses shows why when it was typed
    /// in, and when it was the stored key, the key is forgotten and Pro turned off. Without an
    /// answer from the server nothing changes (the app stays usable offline). Returns whether the
    /// key is valid.
    /// </summary>
    public static async Task<bool> CheckLicense(string? licenseKey = null)
    {
        bool entered = licenseKey != null;
        licenseKey = (licenseKey ?? SettingsHelper.GetSetting<string>(LicenseKeySetting))?.Trim();
        if (string.IsNullOrEmpty(licenseKey))
        {
            if (entered)
            {
                Tools.ShowToast(Localized.L(Resource.String.license_key_missing), null, false);
            }
            return false;
        }

        GumroadLicense? license;
        try
        {
            using var content = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["product_id"] = Product.Product_Id,
                ["license_key"] = licenseKey,
                // Only the activation counts as a use; the checks on later starts do not.
                ["increment_uses_count"] = entered ? "true" : "false",
            });
            using var response = await Tools.HttpClient.PostAsync(VerifyUrl, content).ConfigureAwait(false);
            // A refused key comes with an error status and a JSON body that says why.
            string json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            license = JsonSerializer.Deserialize(json, GumroadJsonContext.Default.GumroadLicense);
            if (license == null)
            {
                throw new HttpRequestException(((int)response.StatusCode).ToString());
            }
        }
        catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException or JsonException or IOException)
        {
            ex.LogException(nameof(CheckLicense));
            if (entered)
            {
                Tools.ShowToast(ex.Message, Localized.L(Resource.String.license_check_failed), true);
            }
            return false;
        }

        var purchase = license.purchase;
        bool valid = license.success && purchase != null && !purchase.refunded && !purchase.chargebacked
            && purchase.subscription_ended_at == null && purchase.subscription_cancelled_at == null && purchase.subscription_failed_at == null;
        Tools.LogEvent("Gumroad license check", new() { { "valid", valid }, { "entered", entered }, { "uses", license.uses } });

        if (valid)
        {
            SettingsHelper.SetSetting(LicenseKeySetting, licenseKey);
            SettingsHelper.SetSetting(Tools.ProVersionSettingsKey, true);
            if (entered)
            {
                Tools.ShowToast("🎉 " + Localized.L(Resource.String.pro_version_activated), duration: false);
            }
            return true;
        }

        if (entered)
        {
            string reason = !string.IsNullOrEmpty(license.message) ? license.message : Localized.L(Resource.String.license_invalid);
            Tools.ShowToast(reason, Localized.L(Resource.String.license_check_failed), true);
        }
        else
        {
            SettingsHelper.RemoveSetting(LicenseKeySetting);
            GoogleBillingHelper.SetNoProVersion();
        }
        return false;
    }
}
