/*
 * Purchase details nested in the license response: buyer, quantity, sale time, key, and refund and
 * chargeback flags.
 */
namespace MeltaRo;

public class GumroadPurchase
{
    public string email { get; set; } = "";

    public int quantity { get; set; }

    public DateTime sale_timestamp { get; set; }

    public string license_key { get; set; } = "";

    public bool refunded { get; set; }

    public bool chargebacked { get; set; }

    /// <summary>
    /// These three subscription dates stay null when the value is absent.
    /// </summary>
    public DateTime? subscription_ended_at { get; set; }

    public DateTime? subscription_cancelled_at { get; set; }

    public DateTime? subscription_failed_at { get; set; }
}
