using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

namespace MeltaRo;

/// <summary>
/// The purchase as Play reports it (Purchase.OriginalJson), kept under "purchaseJson_SKU" after its
/// signature was checked. Names match the JSON keys.
/// </summary>
[SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches response content")]
sealed class GoogleBillingJson
{
    public string? orderId { get; set; }

    public string? packageName { get; set; }

    public string? productId { get; set; }

    /// <summary>
    /// Milliseconds since 1970 (UTC).
    /// </summary>
    public long purchaseTime { get; set; }

    public string? purchaseToken { get; set; }
}

/// <summary>
/// The licence server's answer for a purchase token (the Play Developer API's product purchase):
/// purchaseState 0 is purchased, 1 cancelled (refunded), 2 pending.
/// </summary>
[SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches response content")]
sealed class PlayProductPurchase
{
    public int purchaseState { get; set; }

    /// <summary>
    /// Milliseconds since 1970 (UTC); the API sends the number as a string.
    /// </summary>
    [JsonNumberHandling(JsonNumberHandling.AllowReadingFromString)]
    public long purchaseTimeMillis { get; set; }
}

[JsonSerializable(typeof(GoogleBillingJson))]
[JsonSerializable(typeof(PlayProductPurchase))]
sealed partial class GoogleBillingJsonContext : JsonSerializerContext { }
