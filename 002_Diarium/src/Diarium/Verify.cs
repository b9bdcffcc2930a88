/*
 * Checks in-app purchase signatures for the billing plugin: the key is built from three stored
 * parts, each passed through TransformString with its own level, and the plugin's VerifyPurchase
 * checks the signed data against it.
 */
using Plugin.InAppBilling;
using MeltaRo;
using System.Threading.Tasks;
using static Plugin.InAppBilling.InAppBillingImplementation.InAppBillingSecurity;
using Android.Content;

namespace Diarium
{
  public class Verify : IInAppBillingVerifyPurchase
  {
    private const string key1 = "YOUR_LICENSE_KEY_PART_1";
    private const string key2 = "YOUR_LICENSE_KEY_PART_2";
    private const string key3 = "YOUR_LICENSE_KEY_PART_3";

    public Task<bool> VerifyPurchase(string signedData, string signature, string productId = null, string transactionId = null)
    {
      // Build key from level scramble
      var k1 = TransformString(key1, 1);
      var k2 = TransformString(key2, 2);
      var k3 = TransformString(key3, 3);

      var token = k1 + k2 + k3;

      // The check is synchronous; its result is only wrapped in a completed task.
      return Task.FromResult(InAppBillingImplementation.InAppBillingSecurity.VerifyPurchase(token, signedData, signature));
    }
  }
}
