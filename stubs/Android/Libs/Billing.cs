// Stand-in for Xamarin.Android.Google.BillingClient (Play Billing, Android.BillingClient.Api). The client
// connects at once; the store answers product details for the products asked about (no prices known) and
// the purchases this device's account holds, which is none unless a test recorded one with the stand-in-only
// BillingClient.StandInRecordPurchase. The purchase screen is not available: LaunchBillingFlow reports a
// user-cancelled result to the purchases listener (for a product the account owns: item already owned).
// Callbacks run on the main thread, as the library's do.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Runtime;

namespace Android.BillingClient.Api
{
    public enum BillingResponseCode
    {
        ServiceTimeout = -3, FeatureNotSupported = -2, ServiceDisconnected = -1, Ok = 0, UserCancelled = 1, ServiceUnavailable = 2,
        BillingUnavailable = 3, ItemUnavailable = 4, DeveloperError = 5, Error = 6, ItemAlreadyOwned = 7, ItemNotOwned = 8, NetworkError = 12,
    }

    public enum ConnectionState { Disconnected = 0, Connecting = 1, Connected = 2, Closed = 3 }

    public enum PurchaseState { UnspecifiedState = 0, Purchased = 1, Pending = 2 }

    [Register("com/android/billingclient/api/BillingClientStateListener", "", "Android.BillingClient.Api.IBillingClientStateListenerInvoker")]
    public partial interface IBillingClientStateListener : IJavaObject, Java.Interop.IJavaPeerable
    {
        void OnBillingServiceDisconnected();
        void OnBillingSetupFinished(BillingResult result);
    }

    [Register("com/android/billingclient/api/PurchasesUpdatedListener", "", "Android.BillingClient.Api.IPurchasesUpdatedListenerInvoker")]
    public partial interface IPurchasesUpdatedListener : IJavaObject, Java.Interop.IJavaPeerable
    {
        void OnPurchasesUpdated(BillingResult result, IList<Purchase> purchases);
    }

    [Register("com/android/billingclient/api/AcknowledgePurchaseResponseListener", "", "Android.BillingClient.Api.IAcknowledgePurchaseResponseListenerInvoker")]
    public partial interface IAcknowledgePurchaseResponseListener : IJavaObject, Java.Interop.IJavaPeerable
    {
        void OnAcknowledgePurchaseResponse(BillingResult result);
    }

    [Register("com/android/billingclient/api/BillingResult", DoNotGenerateAcw = true)]
    public sealed partial class BillingResult : Java.Lang.Object
    {
        internal BillingResult(BillingResponseCode code, string message = "") { ResponseCode = code; DebugMessage = message; }
        public BillingResponseCode ResponseCode { get; }
        public string DebugMessage { get; }
        public override string ToString() => $"{ResponseCode} {DebugMessage}".Trim();
    }

    [Register("com/android/billingclient/api/BillingClient", DoNotGenerateAcw = true)]
    public partial class BillingClient : Java.Lang.Object
    {
        static readonly List<Purchase> owned = new();
        static int recorded;
        readonly IPurchasesUpdatedListener listener;

        BillingClient(IPurchasesUpdatedListener listener) { this.listener = listener; }

        public static Builder NewBuilder(Context context) => new Builder();

        public ConnectionState ConnectionState { get; private set; } = ConnectionState.Disconnected;
        public bool IsReady => ConnectionState == ConnectionState.Connected;

        public void StartConnection(IBillingClientStateListener listener)
        {
            ConnectionState = ConnectionState.Connected;
            // The state is already Connected when the setup callback runs, with no Connecting
            // phase in between.
            Main(() => listener.OnBillingSetupFinished(new BillingResult(BillingResponseCode.Ok)));
        }

        public void EndConnection() => ConnectionState = ConnectionState.Closed;

        /// <summary>The purchases of that type that the device's account holds.</summary>
        public Task<QueryPurchasesResult> QueryPurchasesAsync(QueryPurchasesParams queryParams)
        {
            if (!IsReady) return Task.FromResult(new QueryPurchasesResult(new BillingResult(BillingResponseCode.ServiceDisconnected), new List<Purchase>()));
            List<Purchase> purchases;
            lock (owned) purchases = owned.Where(p => p.ProductType == queryParams.ProductType).ToList();
            return Task.FromResult(new QueryPurchasesResult(new BillingResult(BillingResponseCode.Ok), purchases));
        }

        /// <summary>Details of the products asked about, as the store lists them (no price is known here).</summary>
        public Task<QueryProductDetailsResult> QueryProductDetailsAsync(QueryProductDetailsParams queryParams)
        {
            if (!IsReady) return Task.FromResult(new QueryProductDetailsResult(new BillingResult(BillingResponseCode.ServiceDisconnected), new List<ProductDetails>()));
            // Every product asked about gets details, whatever its identifier or type, unlike
            // Play, which leaves products it does not find out of the list. Only the identifier
            // and type given in the query are kept.
            var details = queryParams.Products.Select(p => new ProductDetails(p.ProductId, p.ProductType)).ToList();
            return Task.FromResult(new QueryProductDetailsResult(new BillingResult(BillingResponseCode.Ok), details));
        }

        /// <summary>
        /// The purchase screen is not available: the purchases listener hears that the user cancelled, or, for a
        /// product the account owns already, that it is owned (as the store answers then).
        /// </summary>
        public BillingResult LaunchBillingFlow(Activity activity, BillingFlowParams flowParams)
        {
            bool owns;
            // Neither IsReady nor the activity is checked, so a client that never connected or was
            // ended still gets Ok here. Play returns a service-disconnected result in that case.
            lock (owned) owns = flowParams.ProductDetailsParamsList.Any(p => owned.Any(o => o.Products.Contains(p.ProductDetails?.ProductId)));
            if (owns)
            {
                Main(() => listener?.OnPurchasesUpdated(new BillingResult(BillingResponseCode.ItemAlreadyOwned, "Item already owned"), null));
                return new BillingResult(BillingResponseCode.Ok);
            }
            DeviceHost.Say("Play purchase screen for " + string.Join(", ", flowParams.ProductDetailsParamsList.Select(p => p.ProductDetails?.ProductId)) + ": not available → cancelled");
            Main(() => listener?.OnPurchasesUpdated(new BillingResult(BillingResponseCode.UserCancelled, "The purchase screen is not available"), null));
            return new BillingResult(BillingResponseCode.Ok);
        }

        public void AcknowledgePurchase(AcknowledgePurchaseParams ackParams, IAcknowledgePurchaseResponseListener listener)
        {
            Purchase purchase;
            lock (owned) purchase = owned.FirstOrDefault(p => p.PurchaseToken == ackParams.PurchaseToken);
            // IsReady is not checked here. The flag is set on the same Purchase object that
            // QueryPurchasesAsync handed out, so a purchase the app already holds changes too,
            // while OriginalJson still says not acknowledged. In Play, a Purchase keeps the values
            // it was queried with.
            if (purchase != null) purchase.IsAcknowledged = true;
            var result = new BillingResult(purchase != null ? BillingResponseCode.Ok : BillingResponseCode.ItemNotOwned);
            if (listener != null) Main(() => listener.OnAcknowledgePurchaseResponse(result));
        }

        /// <summary>
        /// Stand-in only, for tests: the device's Play account now owns the product. The purchase's JSON is made
        /// here; sign, when given, signs its UTF-8 bytes (SHA1withRSA for the app's check) and gives the signature.
        /// </summary>
        public static Purchase StandInRecordPurchase(string productId, Func<byte[], byte[]> sign = null, string productType = "inapp")
        {
            int n;
            lock (owned) n = ++recorded;
            var json = new JsonObject
            {
                ["orderId"] = "GPA.0000-0000-0000-" + n.ToString("D5"),
                ["packageName"] = DeviceHost.PackageName,
                ["productId"] = productId,
                ["purchaseTime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                ["purchaseState"] = 0,
                ["purchaseToken"] = "stand-in-token-" + n + "-" + productId,
                ["quantity"] = 1,
                ["acknowledged"] = false,
            }.ToJsonString();
            var signature = sign == null ? "" : Convert.ToBase64String(sign(Encoding.UTF8.GetBytes(json)));
            var purchase = new Purchase(json, signature) { ProductType = productType };
            lock (owned) owned.Add(purchase);
            return purchase;
        }

        /// <summary>Stand-in only, for tests: the device's Play account owns nothing again.</summary>
        public static void StandInForgetPurchases() { lock (owned) owned.Clear(); }

        static void Main(Action action) => new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(action);

        [Register("com/android/billingclient/api/BillingClient$Builder", DoNotGenerateAcw = true)]
        public sealed partial class Builder : Java.Lang.Object
        {
            IPurchasesUpdatedListener listener;
            internal Builder() { }
            public Builder SetListener(IPurchasesUpdatedListener listener) { this.listener = listener; return this; }
            public Builder EnablePendingPurchases() => this;
            public Builder EnablePendingPurchases(PendingPurchasesParams pendingPurchasesParams) => this;
            /// <summary>
            /// Build accepts a missing listener and a skipped EnablePendingPurchases, where Play's
            /// Build throws. With no listener, LaunchBillingFlow's results go nowhere.
            /// </summary>
            public BillingClient Build() => new BillingClient(listener);
        }
    }

    public sealed partial class QueryPurchasesResult
    {
        internal QueryPurchasesResult(BillingResult result, IList<Purchase> purchases) { Result = result; Purchases = purchases; }
        public BillingResult Result { get; }
        public IList<Purchase> Purchases { get; }
    }

    public sealed partial class QueryProductDetailsResult
    {
        internal QueryProductDetailsResult(BillingResult result, IList<ProductDetails> productDetailsList) { Result = result; ProductDetailsList = productDetailsList; }
        public BillingResult Result { get; }
        public IList<ProductDetails> ProductDetailsList { get; }
    }

    [Register("com/android/billingclient/api/Purchase", DoNotGenerateAcw = true)]
    public partial class Purchase : Java.Lang.Object
    {
        readonly JsonElement json;

        public Purchase(string jsonPurchaseInfo, string signature)
        {
            OriginalJson = jsonPurchaseInfo;
            Signature = signature;
            json = JsonDocument.Parse(jsonPurchaseInfo).RootElement.Clone();
            IsAcknowledged = json.TryGetProperty("acknowledged", out var a) && a.ValueKind == JsonValueKind.True;
        }

        string Text(string name) => json.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;

        public string OriginalJson { get; }
        public string Signature { get; }
        public string OrderId => Text("orderId");
        public string PackageName => Text("packageName");
        public string PurchaseToken => Text("purchaseToken") ?? Text("token");
        public long PurchaseTime => json.TryGetProperty("purchaseTime", out var v) && v.TryGetInt64(out var t) ? t : 0;
        public int Quantity => json.TryGetProperty("quantity", out var v) && v.TryGetInt32(out var q) ? q : 1;
        public bool IsAcknowledged { get; internal set; }
        internal string ProductType { get; set; } = "inapp";

        /// <summary>Purchased for purchaseState 0 in the JSON, pending for 4, else unspecified.</summary>
        public PurchaseState PurchaseState => (json.TryGetProperty("purchaseState", out var v) && v.TryGetInt32(out var s) ? s : 1) switch
        {
            0 => PurchaseState.Purchased,
            4 => PurchaseState.Pending,
            _ => PurchaseState.UnspecifiedState,
        };

        public IList<string> Products => json.TryGetProperty("productIds", out var ids) && ids.ValueKind == JsonValueKind.Array
            ? ids.EnumerateArray().Select(x => x.GetString()).ToList()
            : Text("productId") is { } id ? new List<string> { id } : new List<string>();
    }

    [Register("com/android/billingclient/api/ProductDetails", DoNotGenerateAcw = true)]
    public sealed partial class ProductDetails : Java.Lang.Object
    {
        internal ProductDetails(string productId, string productType) { ProductId = productId; ProductType = productType; }
        public string ProductId { get; }
        public string ProductType { get; }
        /// <summary>
        /// Name and Title give the product identifier, where Play gives the names from the store
        /// listing.
        /// </summary>
        public string Name => ProductId;
        public string Title => ProductId;

        public OneTimePurchaseOfferDetails GetOneTimePurchaseOfferDetails() => ProductType == "inapp" ? new OneTimePurchaseOfferDetails() : null;
        /// <summary>
        /// A subscription gets one offer whose token is built from the product identifier, with no
        /// base plan or pricing. Play lists the product's offers, each with its own token and
        /// prices.
        /// </summary>
        public IList<SubscriptionOfferDetails> GetSubscriptionOfferDetails() => ProductType == "subs"
            ? new List<SubscriptionOfferDetails> { new SubscriptionOfferDetails("offer-" + ProductId) } : null;

        [Register("com/android/billingclient/api/ProductDetails$OneTimePurchaseOfferDetails", DoNotGenerateAcw = true)]
        public sealed partial class OneTimePurchaseOfferDetails : Java.Lang.Object
        {
            /// <summary>The price as the store formats it; none is known here.</summary>
            public string FormattedPrice => null;
        }

        [Register("com/android/billingclient/api/ProductDetails$SubscriptionOfferDetails", DoNotGenerateAcw = true)]
        public sealed partial class SubscriptionOfferDetails : Java.Lang.Object
        {
            internal SubscriptionOfferDetails(string offerToken) { OfferToken = offerToken; }
            public string OfferToken { get; }
        }
    }

    [Register("com/android/billingclient/api/PendingPurchasesParams", DoNotGenerateAcw = true)]
    public sealed partial class PendingPurchasesParams : Java.Lang.Object
    {
        public static Builder NewBuilder() => new Builder();

        [Register("com/android/billingclient/api/PendingPurchasesParams$Builder", DoNotGenerateAcw = true)]
        public sealed partial class Builder : Java.Lang.Object
        {
            public Builder EnableOneTimeProducts() => this;
            public PendingPurchasesParams Build() => new PendingPurchasesParams();
        }
    }

    [Register("com/android/billingclient/api/QueryPurchasesParams", DoNotGenerateAcw = true)]
    public sealed partial class QueryPurchasesParams : Java.Lang.Object
    {
        internal string ProductType { get; private set; }
        public static Builder NewBuilder() => new Builder();

        [Register("com/android/billingclient/api/QueryPurchasesParams$Builder", DoNotGenerateAcw = true)]
        public sealed partial class Builder : Java.Lang.Object
        {
            string productType;
            public Builder SetProductType(string productType) { this.productType = productType; return this; }
            public QueryPurchasesParams Build() => new QueryPurchasesParams { ProductType = productType };
        }
    }

    [Register("com/android/billingclient/api/QueryProductDetailsParams", DoNotGenerateAcw = true)]
    public sealed partial class QueryProductDetailsParams : Java.Lang.Object
    {
        internal IList<Product> Products { get; private set; } = new List<Product>();
        public static Builder NewBuilder() => new Builder();

        [Register("com/android/billingclient/api/QueryProductDetailsParams$Builder", DoNotGenerateAcw = true)]
        public sealed partial class Builder : Java.Lang.Object
        {
            IList<Product> products = new List<Product>();
            public Builder SetProductList(IList<Product> productList) { products = productList.ToList(); return this; }
            public QueryProductDetailsParams Build() => new QueryProductDetailsParams { Products = products };
        }

        [Register("com/android/billingclient/api/QueryProductDetailsParams$Product", DoNotGenerateAcw = true)]
        public sealed partial class Product : Java.Lang.Object
        {
            internal string ProductId { get; private set; }
            internal string ProductType { get; private set; }
            public static Builder NewBuilder() => new Builder();

            [Register("com/android/billingclient/api/QueryProductDetailsParams$Product$Builder", DoNotGenerateAcw = true)]
            public sealed partial class Builder : Java.Lang.Object
            {
                string id, type;
                public Builder SetProductId(string productId) { id = productId; return this; }
                public Builder SetProductType(string productType) { type = productType; return this; }
                public Product Build() => new Product { ProductId = id, ProductType = type };
            }
        }
    }

    [Register("com/android/billingclient/api/BillingFlowParams", DoNotGenerateAcw = true)]
    public sealed partial class BillingFlowParams : Java.Lang.Object
    {
        internal IList<ProductDetailsParams> ProductDetailsParamsList { get; private set; } = new List<ProductDetailsParams>();
        public static Builder NewBuilder() => new Builder();

        [Register("com/android/billingclient/api/BillingFlowParams$Builder", DoNotGenerateAcw = true)]
        public sealed partial class Builder : Java.Lang.Object
        {
            IList<ProductDetailsParams> list = new List<ProductDetailsParams>();
            public Builder SetProductDetailsParamsList(IList<ProductDetailsParams> productDetailsParamsList) { list = productDetailsParamsList.ToList(); return this; }
            public BillingFlowParams Build() => new BillingFlowParams { ProductDetailsParamsList = list };
        }

        [Register("com/android/billingclient/api/BillingFlowParams$ProductDetailsParams", DoNotGenerateAcw = true)]
        public sealed partial class ProductDetailsParams : Java.Lang.Object
        {
            internal ProductDetails ProductDetails { get; private set; }
            public static Builder NewBuilder() => new Builder();

            [Register("com/android/billingclient/api/BillingFlowParams$ProductDetailsParams$Builder", DoNotGenerateAcw = true)]
            public sealed partial class Builder : Java.Lang.Object
            {
                ProductDetails details;
                public Builder SetProductDetails(ProductDetails productDetails) { details = productDetails; return this; }
                /// <summary>
                /// The offer token is ignored. Play uses it to choose which subscription offer the
                /// purchase screen shows.
                /// </summary>
                public Builder SetOfferToken(string offerToken) => this;
                public ProductDetailsParams Build() => new ProductDetailsParams { ProductDetails = details };
            }
        }
    }

    [Register("com/android/billingclient/api/AcknowledgePurchaseParams", DoNotGenerateAcw = true)]
    public sealed partial class AcknowledgePurchaseParams : Java.Lang.Object
    {
        internal string PurchaseToken { get; private set; }
        public static Builder NewBuilder() => new Builder();

        [Register("com/android/billingclient/api/AcknowledgePurchaseParams$Builder", DoNotGenerateAcw = true)]
        public sealed partial class Builder : Java.Lang.Object
        {
            string token;
            public Builder SetPurchaseToken(string purchaseToken) { token = purchaseToken; return this; }
            public AcknowledgePurchaseParams Build() => new AcknowledgePurchaseParams { PurchaseToken = token };
        }
    }
}
