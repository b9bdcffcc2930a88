/*
 * Wraps the Play Billing client in one shared instance that loads product details, launches
 * purchase flows, verifies purchases and turns the stored pro setting on or off. Init must run
 * first, because signature checks and durable lookups read the key bytes and the product id it
 * stores. Every query first awaits EnsureSuccessfulConnect, which builds the client on first use
 * and turns the connection callbacks into a shared TaskCompletionSource. Purchases from the client
 * callback or from queries pass through ProcessPurchase, which checks the RSA signature, stores
 * the purchase JSON in settings and acknowledges it. CheckVoidedIap later reads that stored JSON
 * to decide whether to revoke pro.
 */
namespace MeltaRo;

using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using Android.BillingClient.Api;
using Java.Security;
using Java.Security.Spec;
using Application = Android.App.Application;
using Exception = System.Exception;
using Uri = Android.Net.Uri;
using Android.App;
using PurchaseState = Android.BillingClient.Api.PurchaseState;

/// <summary>
/// Carries the failing BillingResult out of the connect and purchase code; it is null when raised
/// from OnBillingServiceDisconnected, and ProcessErrorResult returns early on a null result.
/// </summary>
sealed class BillingException(BillingResult? billingResult) : Exception
{
    public BillingResult? BillingResult = billingResult;
}

/// <summary>
/// Registered as both the purchase listener and the connection listener of the client it builds, so
/// the purchase and setup callbacks below land on this instance.
/// </summary>
sealed class GoogleBillingHelper : Java.Lang.Object, IPurchasesUpdatedListener, IBillingClientStateListener
{
    /// <summary>
    /// Raised after an Ok or already-owned purchase result so an open purchase dialog can close.
    /// </summary>
    public static event EventHandler? DismissDialog;
    /// <summary>
    /// Set to true when ProcessErrorResult meets an error that has no dedicated message; nothing
    /// here sets it back to false.
    /// </summary>
    public static bool ShowGumroadOption;

    /// <summary>
    /// CheckVoidedIap uses this shared instance for its durable purchase check.
    /// </summary>
    public static GoogleBillingHelper Instance = new();

    /// <summary>
    /// Key bytes decoded once in Init; ProcessPurchase wraps them in an X.509 key spec for every
    /// signature check.
    /// </summary>
    static byte[] BASE64_PUBLIC_KEY = null!;
    static Action? ReloadSubscriptionCallback;
    static string DURABLE_SKU = null!;
    /// <summary>
    /// Created on the first EnsureSuccessfulConnect call and reused afterwards.
    /// </summary>
    BillingClient billingClient = null!;
    /// <summary>
    /// Shared by concurrent connect calls: OnBillingSetupFinished completes it with the setup
    /// result, and OnBillingServiceDisconnected faults it with a BillingException.
    /// </summary>
    TaskCompletionSource<BillingResult?>? connectTcs;

    /// <summary>
    /// Must run before any member that reads the key or the durable product id; FromBase64String
    /// throws FormatException on input that is not Base64.
    /// </summary>
    public static void Init(string base64_public_key, string durable_sku, Action? callback = null)
    {
        BASE64_PUBLIC_KEY = Convert.FromBase64String(base64_public_key);
        DURABLE_SKU = durable_sku;
        ReloadSubscriptionCallback = callback;
    }

    /// <summary>
    /// Returns at once when already connected; otherwise it joins or starts a connection and awaits
    /// the shared result. ServiceUnavailable and BillingUnavailable are retried after two seconds
    /// while attempt is 0 or 1, which gives at most three tries from the first call. Any other
    /// result that is not Ok throws BillingException. Example: attempt 2 with ServiceUnavailable
    /// skips the retry branch and throws.
    /// </summary>
    async Task EnsureSuccessfulConnect(int attempt = 0)
    {
        billingClient ??= BillingClient.NewBuilder(Application.Context)
            .EnablePendingPurchases(PendingPurchasesParams.NewBuilder()
                .EnableOneTimeProducts()
                .Build())
            .SetListener(this)
            .Build()!;

        var state = billingClient.ConnectionState;

        if (state == ConnectionState.Connected)
        {
            return;
        }
        if (connectTcs != null && state == ConnectionState.Disconnected)
        {
            // there is an existing TCS that can't be the active connection attempt, as we're in disconnected state
            // an exception can be thrown somewhere that we can't reproduce
            connectTcs?.TrySetCanceled();
            connectTcs = null;
        }

        // create a new TCS in case we're not connecting
        connectTcs ??= new TaskCompletionSource<BillingResult?>();

        // While a connection is already under way, the call only awaits the shared source and does
        // not start a second connection.
        if (state != ConnectionState.Connecting)
        {
            // no active connection, connect
            // when connected, the event OnBillingSetupFinished is called
            billingClient.StartConnection(this);
        }

        // wait for succesful connect
        var result = await connectTcs.Task.ConfigureAwait(false);

        if (attempt < 2 && result.ResponseCode is BillingResponseCode.ServiceUnavailable or BillingResponseCode.BillingUnavailable)
        {
            // retry max 3 times
            await Task.Delay(2000).ConfigureAwait(false);
            await EnsureSuccessfulConnect(attempt + 1).ConfigureAwait(false);
        }
        else if (result.ResponseCode != BillingResponseCode.Ok)
        {
            throw new BillingException(result);
        }
    }

    /// <summary>
    /// A disconnect faults the pending source, so an awaiting connect call throws a
    /// BillingException with a null result.
    /// </summary>
    public void OnBillingServiceDisconnected()
    {
        connectTcs!.TrySetException(new BillingException(null)); // internal exception
    }

    /// <summary>
    /// TrySetResult does nothing if the source was already completed or faulted.
    /// </summary>
    public void OnBillingSetupFinished(BillingResult result)
    {
        connectTcs!.TrySetResult(result);
    }

    // called after a purchase has been made
    // this is where pro version is enabled
    public async void OnPurchasesUpdated(BillingResult result, IList<Purchase>? purchases)
    {
        // The reload callback and dialog dismissal run before the purchases are checked. Only
        // purchases that pass ProcessPurchase and whose first product is the durable id set the
        // pro setting; subscription purchases are verified and stored here but do not set it.
        if (result.ResponseCode == BillingResponseCode.Ok)
        {
            ReloadSubscriptionCallback?.Invoke();
            DismissDialog?.Invoke(this, EventArgs.Empty);
            foreach (var purchase in purchases ?? [])
            {
                if (ProcessPurchase(purchase))
                {
                    // this is the durable version
                    if (purchase.Products[0] == DURABLE_SKU)
                    {
                        SettingsHelper.SetSetting(Tools.ProVersionSettingsKey, true);
                    }
                }
            }
        }
        else if (result.ResponseCode == BillingResponseCode.ItemAlreadyOwned)
        {
            ReloadSubscriptionCallback?.Invoke();
            DismissDialog?.Invoke(this, EventArgs.Empty);
            // check for durable purchase in case the user tries to purchase it again
            var hasDurablePurchase = await HasDurablePurchase();
            // HasDurablePurchase returns null when the query fails, so only a confirmed true sets
            // pro here.
            if (hasDurablePurchase != true)
            {
                return;
            }
            SettingsHelper.SetSetting(Tools.ProVersionSettingsKey, true);
        }
        else if (GumroadHelper.Product?.Product_Id != null && result != null && result.DebugMessage == "Billing Unavailable" && result.ResponseCode == BillingResponseCode.BillingUnavailable)
        {
            // Reached only when a GumroadHelper product is configured and the result is
            // BillingUnavailable with exactly this debug message.
            Tools.LaunchUri("https://support.google.com/googleplay/android-developer/answer/11950272");
        }
    }

    /// <summary>
    /// Product type inapp marks the one-time durable product.
    /// </summary>
    public Task<ProductDetails?> LoadDurableIap()
    {
        return LoadIaps(DURABLE_SKU, "inapp");
    }

    /// <summary>
    /// Product type subs marks a subscription.
    /// </summary>
    public Task<ProductDetails?> LoadSubscription(string sku)
    {
        return LoadIaps(sku, "subs");
    }

    // load a product to start the purchase flow
    async Task<ProductDetails?> LoadIaps(string sku, string productType, int attempt = 0)
    {
        try
        {
            // A failed connect throws BillingException, which is handled below.
            await EnsureSuccessfulConnect();
            var products = new[] { QueryProductDetailsParams.Product.NewBuilder().SetProductId(sku).SetProductType(productType).Build() };
            var queryProductDetailsParams = QueryProductDetailsParams.NewBuilder().SetProductList(products).Build();
            var queryResult = await billingClient.QueryProductDetailsAsync(queryProductDetailsParams);

            if (queryResult.Result.ResponseCode == BillingResponseCode.Ok)
            {
                // The query asked for a single id, so this returns that product, or null if the
                // store returned none.
                return queryResult.ProductDetailsList!.FirstOrDefault(x => x.ProductId == sku);
            }

            // Error and NetworkError are retried once after two seconds; the retry runs with
            // attempt 1, so a second failure goes to ProcessErrorResult.
            if (attempt < 1 && queryResult.Result.ResponseCode is BillingResponseCode.Error or BillingResponseCode.NetworkError)
            {
                // retry max 2 times
                await Task.Delay(2000);
                return await LoadIaps(sku, productType, attempt + 1);
            }

            ProcessErrorResult(queryResult.Result);
        }
        catch (BillingException ex)
        {
            // only show this error for inapp, maybe we're just offline and can't check the subscriptions
            if (productType == "inapp")
            {
                ProcessErrorResult(ex.BillingResult!);
            }
        }
        // Every failure path ends here, so callers get null both for a missing product and for an
        // error.
        return null;
    }

    // launching the purchase flow
    public async Task PurchaseIap(Activity activity, ProductDetails productDetails)
    {
        try
        {
            // On a failed connect no flow is launched and the error dialog is shown.
            await EnsureSuccessfulConnect();

            var builder = BillingFlowParams.ProductDetailsParams.NewBuilder()
                .SetProductDetails(productDetails);

            if (productDetails.ProductType == "subs")
            {
                // Must set token for subscriptions.
                var offerToken = productDetails.GetSubscriptionOfferDetails().FirstOrDefault()?.OfferToken;
                if (offerToken != null)
                {
                    builder.SetOfferToken(offerToken);
                }
            }


            var flowParams = BillingFlowParams.NewBuilder()
                .SetProductDetailsParamsList([builder.Build()])
                .Build();

            // The purchase outcome arrives later through OnPurchasesUpdated, not as a result of
            // this call.
            billingClient.LaunchBillingFlow(activity, flowParams);
        }
        catch (BillingException ex)
        {
            ProcessErrorResult(ex.BillingResult!);
        }
    }

    // refund is done automatically (pressing cancel purchase in Play Store)
    // and we need to undo this and disable pro version
    // but this event doesn't exist, so we check on every app start instead
    // this allows offline usage
    public static void CheckVoidedIap()
    {
        // Runs in the background; the caller does not wait for the check.
        _ = Task.Run(async () =>
        {
            // A stored license key sends the check to GumroadHelper. Otherwise the Play check runs
            // only when perm_pro is unset and HasDurablePurchase returns exactly false, so a null
            // from a failed query leaves pro unchanged.
            if (GumroadHelper.Product.Product_Id != null && SettingsHelper.HasSetting("licenseKey"))
            {
                await GumroadHelper.CheckLicense().ConfigureAwait(false);
            }
            else if (!SettingsHelper.GetSetting<bool>("perm_pro") && (await Instance.HasDurablePurchase().ConfigureAwait(false)) == false)
            {
                // remove pro version locally + remote
                var json = SettingsHelper.GetSetting<string>("purchaseJson_" + DURABLE_SKU);
                // Without stored purchase JSON there is nothing to check remotely, so pro is
                // turned off at once.
                if (json == null)
                {
                    Tools.LogEvent("GBH void license", new() { { "sku", DURABLE_SKU! } });
                    SetNoProVersion();
                    return;
                }

                var data = JsonSerializer.Deserialize<GoogleBillingJson>(json, GoogleBillingJsonContext.Default.GoogleBillingJson);

                // Example: a purchase made two days ago gives a two-day difference, which is below
                // three days, so the method returns and leaves pro as it is.
                var purchaseDiff = DateTime.UtcNow - Tools.FromAndroidMillis(data.purchaseTime);
                if (purchaseDiff < TimeSpan.FromDays(3))
                {
                    // Purchased less than X days ago. This should be reliable.
                    Tools.LogEvent("GBH void license recent purchase", new() { { "purchaseDiff", purchaseDiff }, { "orderId", data.orderId } });
                    return;
                }

                // The purchase token travels in the query string; the error log below keeps only
                // the part before &token=.
                var url = $"https://licensing.example/check_license?packageName={data.packageName}&productId={data.productId}&token={data.purchaseToken}";
                try
                {
                    var result = await Tools.HttpClient.GetFromJsonAsync(url, GoogleBillingJsonContext.Default.PlayProductPurchase)
                        .ConfigureAwait(false);
                    Tools.LogEvent("GBH void license json check", new()
                    {
                        { "purchaseState", result.purchaseState },
                        { "dateDiff", DateTime.UtcNow - Tools.FromAndroidMillis(result.purchaseTimeMillis) },
                        { "orderId", data.orderId! },
                    });
                    // A purchaseState of 0 sets perm_pro, which skips this whole Play check on
                    // later starts.
                    if (result.purchaseState == 0)
                    {
                        // purchased still valid
                        SettingsHelper.SetSetting("perm_pro", true);
                        return;
                    }
                    // purchase was refunded
                    SettingsHelper.RemoveSetting("purchaseJson_" + DURABLE_SKU);
                }
                catch (Exception ex) when (ex.Message == "Connection failure")
                {
                    // no internet, not logged
                }
                catch (Exception ex)
                {
                    Tools.LogEvent("GBH void license after exception", new()
                    {
                        { "ex", ex.Message },
                        { "url", url.Split("&token=")[0] },
                        { "orderId", data.orderId! },
                    });
                }

                // Reached after a refunded state, a connection failure or any other exception, so
                // each of these turns pro off.
                SetNoProVersion();
            }
        });
    }

    /// <summary>
    /// Clears only the pro setting; stored purchase JSON and perm_pro stay as they are.
    /// </summary>
    internal static void SetNoProVersion()
    {
        SettingsHelper.SetSetting(Tools.ProVersionSettingsKey, false);
    }

    public Task<bool?> HasDurablePurchase()
    {
        return HasPurchase(DURABLE_SKU, "inapp");
    }

    public Task<bool?> HasSubscriptionPurchase(string sku)
    {
        return HasPurchase(sku, "subs");
    }

    /// <summary>
    /// Returns null when the connect fails or the query is not Ok, true when a purchase of the
    /// product passes ProcessPurchase, and false otherwise. A null sku falls back to the durable id
    /// and a null type falls back to inapp.
    /// </summary>
    async Task<bool?> HasPurchase(string? sku, string? productType)
    {
        try
        {
            await EnsureSuccessfulConnect().ConfigureAwait(false);
            var queryPurchases = QueryPurchasesParams.NewBuilder().SetProductType(productType ?? "inapp").Build();
            var queryResult = await billingClient.QueryPurchasesAsync(queryPurchases).ConfigureAwait(false);

            if (queryResult.Result.ResponseCode != BillingResponseCode.Ok)
            {
                return null;
            }

            // ProcessPurchase runs inside Any, so a matching purchase is also stored and
            // acknowledged as a side effect; Any stops at the first verified match.
            return queryResult.Purchases!.Any(x => x.Products.Contains(sku ?? DURABLE_SKU) && ProcessPurchase(x));
        }
        catch (BillingException)
        {
            // just skip it
            return null;
        }
    }

    /// <summary>
    /// Shows one dialog for each kind of error; an installer other than the Play Store package
    /// takes precedence over every response code.
    /// </summary>
    static void ProcessErrorResult(BillingResult result)
    {
        if (result == null)
        {
            return;
        }

        var responseCode = result.ResponseCode;
        var debugMsg = result.DebugMessage;

        if (InstallerPackage != "com.android.vending")
        {
            Tools.ShowInfoDialog("Invalid installer. Please use the Play Store to install this app.", "Error", null);
        }
        else if (responseCode is BillingResponseCode.ServiceDisconnected or BillingResponseCode.ServiceUnavailable or BillingResponseCode.NetworkError)
        {
            Tools.ShowInfoDialog("Unable to get price information. Please make sure you are connected to the internet.", "Error", null);
        }
        else if (responseCode == BillingResponseCode.FeatureNotSupported)
        {
            var msg = "Please make sure the Play Store & the Google Play Services are up to date. If the problem continues, please also try to clear the cache & data of the Play Store & the Google Play Services.";
            Tools.ShowDialog("Update Play Store", null, msg, "Error", () => Tools.LaunchUri("https://support.google.com/googleplay/answer/113412"), "Clear Play Store cache", () => Tools.LaunchUri("https://support.google.com/googleplay/answer/9037938"));
        }
        else if (responseCode == BillingResponseCode.BillingUnavailable)
        {
            if (debugMsg == "Google Play In-app Billing API version is less than 3")
            {
                var msg = "Please make sure you are logged in to the Play Store app.";
                Tools.ShowDialog("Open Play Store", null, msg, "Error", () => Tools.GoToAppUpdates(true));
            }
            else
            {
                var msg = "Please make sure the Play Store app is enabled.";
                Tools.ShowDialog("Enable Play Store", null, msg, "Error", () => AppInfo.ShowSettingsUI("com.android.vending"));
            }
        }
        else
        {
            // Errors with no dedicated message are logged with installer, code, debug text and
            // culture, and the alternative purchase option is enabled.
            Tools.LogEvent("GBH HasUnrecoverableError", new()
            { { "installer", InstallerPackage! },
                { "responseCode", responseCode },
                { "debugMsg", debugMsg! },
                { "culture", Tools.CurrentCulture.Name } });
            ShowGumroadOption = true;
        }
    }

    /// <summary>
    /// API level 30 and above use GetInstallSourceInfo; older versions use GetInstallerPackageName,
    /// whose platform warning is suppressed.
    /// </summary>
    static string? InstallerPackage
    {
        get
        {
            if (OperatingSystem.IsAndroidVersionAtLeast(30))
            {
                return Application.Context.PackageManager!.GetInstallSourceInfo(Application.Context.PackageName!)!.InstallingPackageName;
            }
#pragma warning disable CA1422
            return Application.Context.PackageManager!.GetInstallerPackageName(Application.Context.PackageName!);
#pragma warning restore CA1422
        }
    }

    /// <summary>
    /// Returns true only for a purchased state with JSON whose SHA1withRSA signature over the UTF-8
    /// JSON matches the Base64 signature; pending purchases and mismatches return false before
    /// anything is stored.
    /// </summary>
    bool ProcessPurchase(Purchase purchase)
    {
        if (purchase.PurchaseState != PurchaseState.Purchased || purchase.OriginalJson is not { } data)
        {
            return false;
        }

        // verify the signature with the already included google public key

        var sig = Signature.GetInstance("SHA1withRSA")!;
        sig.InitVerify(KeyFactory.GetInstance("RSA")!.GeneratePublic(new X509EncodedKeySpec(BASE64_PUBLIC_KEY)));
        sig.Update(Encoding.UTF8.GetBytes(data));
        if (!sig.Verify(Convert.FromBase64String(purchase.Signature)))
        {
            return false;
        }

        // store the purchase (the QueryPurchases method would say Ok even if the purchase is invalid / refunded)
        SettingsHelper.SetSetting("purchaseJson_" + purchase.Products[0], data);

        // acknowledge purchase to avoid refund
        if (!purchase.IsAcknowledged)
        {
            // Runs only for purchases not yet acknowledged, with no response listener. The toast
            // is posted to the UI thread because this method can run on a background thread.
            billingClient.AcknowledgePurchase(AcknowledgePurchaseParams.NewBuilder().SetPurchaseToken(purchase.PurchaseToken).Build(), null);
            Tools.LogEvent("Pro version purchased");
            Tools.RunOnUiThread(() => Tools.ShowToast("🎉 " + Localized.L(Resource.String.pro_version_activated), duration: false));
        }

        return true;
    }
}
