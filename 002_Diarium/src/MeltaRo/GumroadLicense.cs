/*
 * Deserialized license-check response carrying a success flag, message, use count and purchase
 * details.
 */
using MeltaRo;

namespace MeltaRo;

public class GumroadLicense
{
    public bool success { get; set; }

    public string message { get; set; } = "";

    public int uses { get; set; }

    public GumroadPurchase purchase { get; set; } = null!;
}
