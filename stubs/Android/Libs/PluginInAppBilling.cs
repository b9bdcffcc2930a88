// Stand-in for Plugin.InAppBilling: the purchase-verification hooks the app implements and calls. Nothing is
// bought through it. A signature is checked for real: SHA1withRSA over the signed data with the base64
// X.509 public key.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace Plugin.InAppBilling
{
    public partial interface IInAppBillingVerifyPurchase
    {
        Task<bool> VerifyPurchase(string signedData, string signature, string productId = null, string transactionId = null);
    }

    public partial class InAppBillingImplementation
    {
        public static partial class InAppBillingSecurity
        {
            /// <summary>Whether signature (base64) is the RSA/SHA-1 signature of signedData under publicKey (base64 X.509).</summary>
            public static bool VerifyPurchase(string publicKey, string signedData, string signature)
            {
                if (string.IsNullOrEmpty(publicKey) || string.IsNullOrEmpty(signedData) || string.IsNullOrEmpty(signature)) return false;
                try
                {
                    using var rsa = RSA.Create();
                    rsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String(publicKey), out _);
                    return rsa.VerifyData(Encoding.UTF8.GetBytes(signedData), Convert.FromBase64String(signature), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
                }
                catch (Exception e) when (e is FormatException or CryptographicException)
                {
                    return false;
                }
            }

            /// <summary>Unscrambles one part of a key kept scrambled in the app: each character XOR the part's number.</summary>
            public static string TransformString(string key, int i)
            {
                var chars = key.ToCharArray();
                for (int j = 0; j < chars.Length; j++) chars[j] = (char)(chars[j] ^ i);
                return new string(chars);
            }
        }
    }
}
