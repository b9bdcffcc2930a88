// Stand-in for Javax.Crypto and Javax.Crypto.Spec (Mono.Android): secret keys, the key generator of the
// "AndroidKeyStore" provider and an "AES/GCM/NoPadding" cipher that really encrypts, with
// System.Security.Cryptography.AesGcm. As in Java, GCM output is the ciphertext followed by the tag.
using System;
using System.Security.Cryptography;
using Android.Runtime;
using Android.Security.Keystore;
using Java.Interop;
using Java.Security;
using Java.Security.Spec;
using Javax.Crypto.Spec;

namespace Javax.Crypto
{
    [Register("javax/crypto/SecretKey", "", "Javax.Crypto.ISecretKeyInvoker")]
    public interface ISecretKey : IKey
    {
    }

    public enum CipherMode
    {
        EncryptMode = 1,
        DecryptMode = 2,
    }

    [Register("javax/crypto/KeyGenerator", DoNotGenerateAcw = true)]
    public partial class KeyGenerator : Java.Lang.Object
    {
        KeyGenParameterSpec? spec;

        KeyGenerator(string algorithm) { Algorithm = algorithm; }

        public string Algorithm { get; }

        /// <summary>Only AES keys of the "AndroidKeyStore" provider, which keeps each key made under its alias.</summary>
        public static KeyGenerator GetInstance(string algorithm, string provider)
        {
            // Only the AndroidKeyStore provider and AES are served here; the real KeyGenerator
            // also knows other providers and algorithms, such as HmacSHA256 in the key store.
            if (!string.Equals(provider, AndroidKeyStoreFile.Name, StringComparison.Ordinal))
                throw new NoSuchProviderException("no such provider: " + provider);
            if (!string.Equals(algorithm, KeyProperties.KeyAlgorithmAes, StringComparison.OrdinalIgnoreCase))
                throw new NoSuchAlgorithmException(algorithm + " KeyGenerator not available");
            return new KeyGenerator(KeyProperties.KeyAlgorithmAes);
        }

        public void Init(IAlgorithmParameterSpec? @params)
        {
            spec = @params as KeyGenParameterSpec ?? throw new InvalidAlgorithmParameterException("Cannot initialize without a KeyGenParameterSpec");
        }

        /// <summary>Makes a fresh 128-bit AES key and stores it under the spec's alias, replacing any key there.</summary>
        public ISecretKey? GenerateKey()
        {
            if (spec == null) throw new Java.Lang.Exception("Not initialized");
            var key = new AndroidKeyStoreSecretKey(spec.KeystoreAlias, Algorithm, RandomNumberGenerator.GetBytes(16), spec.Purposes,
                spec.GetBlockModes(), spec.GetEncryptionPaddings(), spec.IsRandomizedEncryptionRequired);
            AndroidKeyStoreFile.Write(key);
            return key;
        }
    }

    [Register("javax/crypto/Cipher", DoNotGenerateAcw = true)]
    public partial class Cipher : Java.Lang.Object
    {
        CipherMode mode;
        byte[]? key, iv;
        int tagBytes;

        Cipher(string transformation) { Algorithm = transformation; }

        public string Algorithm { get; }

        /// <summary>
        /// Only AES/GCM/NoPadding is found here, with spaces removed before comparing; the real
        /// Cipher.getInstance also serves transformations such as AES/CBC/PKCS7Padding and RSA
        /// ones.
        /// </summary>
        public static Cipher GetInstance(string transformation)
            => string.Equals(transformation?.Replace(" ", ""), "AES/GCM/NoPadding", StringComparison.OrdinalIgnoreCase) ? new Cipher(transformation!)
                : throw new NoSuchAlgorithmException("Cannot find any provider supporting " + transformation);

        /// <summary>
        /// Takes an AES key and a GCMParameterSpec (12-byte IV, tag of 96 to 128 bits). A key of the Android key
        /// store must allow the purpose, GCM and no padding; when it requires randomized encryption, a caller's IV
        /// is refused for encryption, as on a device.
        /// </summary>
        public void Init(CipherMode opmode, IKey? key, IAlgorithmParameterSpec? @params)
        {
            if (opmode is not (CipherMode.EncryptMode or CipherMode.DecryptMode)) throw new InvalidAlgorithmParameterException("Unsupported mode " + opmode);
            // Only key-store keys pass here; the real Cipher also takes other AES keys, such as a
            // SecretKeySpec.
            if (key is not AndroidKeyStoreSecretKey secret) throw new InvalidKeyException("Unsupported key");
            if (!secret.Algorithm.Equals("AES", StringComparison.OrdinalIgnoreCase)) throw new InvalidKeyException("Unsupported key algorithm: " + secret.Algorithm);
            var purpose = opmode == CipherMode.EncryptMode ? KeyStorePurpose.Encrypt : KeyStorePurpose.Decrypt;
            if ((secret.Purposes & purpose) == 0) throw new InvalidKeyException("Incompatible purpose");
            if (!Array.Exists(secret.BlockModes, m => m.Equals(KeyProperties.BlockModeGcm, StringComparison.OrdinalIgnoreCase))) throw new InvalidKeyException("Incompatible block mode");
            if (!Array.Exists(secret.Paddings, p => p.Equals(KeyProperties.EncryptionPaddingNone, StringComparison.OrdinalIgnoreCase))) throw new InvalidKeyException("Incompatible padding mode");
            // Null parameters are refused here, and with the next check every encryption with a
            // key that requires randomized encryption fails; on a device, such an init without
            // parameters succeeds and the cipher picks its own IV.
            if (@params is not GCMParameterSpec gcm) throw new InvalidAlgorithmParameterException("GCMParameterSpec required");
            if (opmode == CipherMode.EncryptMode && secret.RandomizedEncryptionRequired)
                throw new InvalidAlgorithmParameterException("Caller-provided IV not permitted");
            var nonce = gcm.GetIV();
            if (nonce.Length != 12) throw new InvalidAlgorithmParameterException("Unsupported IV length: " + nonce.Length + " bytes. Only 12 bytes long IV supported");
            if (gcm.TLen is < 96 or > 128 || gcm.TLen % 8 != 0) throw new InvalidAlgorithmParameterException("Unsupported tag length: " + gcm.TLen + " bits");
            mode = opmode;
            this.key = secret.Material;
            iv = nonce;
            tagBytes = gcm.TLen / 8;
        }

        public byte[]? DoFinal(byte[]? input) => DoFinal(input ?? [], 0, input?.Length ?? 0);

        public byte[]? DoFinal(byte[]? input, int inputOffset, int inputLen)
        {
            if (key == null || iv == null) throw new Java.Lang.Exception("Cipher not initialized");
            var data = new ReadOnlySpan<byte>(input ?? [], inputOffset, inputLen);
            using var aes = new AesGcm(key, tagBytes);
            if (mode == CipherMode.EncryptMode)
            {
                var output = new byte[data.Length + tagBytes];
                aes.Encrypt(iv, data, output.AsSpan(0, data.Length), output.AsSpan(data.Length));
                return output;
            }
            if (data.Length < tagBytes) throw new AEADBadTagException("Input too short - need tag");
            var plain = new byte[data.Length - tagBytes];
            try
            {
                aes.Decrypt(iv, data[..plain.Length], data[plain.Length..], plain);
            }
            catch (CryptographicException)
            {
                throw new AEADBadTagException("mac check in GCM failed");
            }
            return plain;
        }
    }

    [Register("javax/crypto/BadPaddingException", DoNotGenerateAcw = true)]
    public partial class BadPaddingException : GeneralSecurityException { public BadPaddingException(string? message) : base(message) { } }

    [Register("javax/crypto/AEADBadTagException", DoNotGenerateAcw = true)]
    public partial class AEADBadTagException : BadPaddingException { public AEADBadTagException(string? message) : base(message) { } }
}

namespace Javax.Crypto.Spec
{
    [Register("javax/crypto/spec/GCMParameterSpec", DoNotGenerateAcw = true)]
    public partial class GCMParameterSpec : Java.Lang.Object, IAlgorithmParameterSpec
    {
        readonly byte[] iv;

        public GCMParameterSpec(int tLen, byte[] src)
        {
            if (src == null || src.Length == 0) throw new ArgumentException("IV missing or empty", nameof(src));
            TLen = tLen;
            iv = (byte[])src.Clone();
        }

        public int TLen { get; }
        public byte[] GetIV() => (byte[])iv.Clone();
    }
}
