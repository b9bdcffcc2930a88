// Stand-in for Java.Security and Java.Security.Spec (Mono.Android): the key store, keys, secure random
// bytes and signature checks. Work is done by System.Security.Cryptography; the "AndroidKeyStore" keeps
// its entries in the device data folder (see Android.Security.Keystore.AndroidKeyStoreFile).
using System;
using System.Security.Cryptography;
using Android.Runtime;
using Java.Interop;
using Java.Security.Spec;

namespace Java.Security
{
    [Register("java/security/Key", "", "Java.Security.IKeyInvoker")]
    public interface IKey : IJavaObject, IJavaPeerable
    {
    }

    [Register("java/security/PublicKey", "", "Java.Security.IPublicKeyInvoker")]
    public interface IPublicKey : IKey
    {
    }

    [Register("java/security/KeyStore", DoNotGenerateAcw = true)]
    public partial class KeyStore : Java.Lang.Object
    {
        [Register("java/security/KeyStore$LoadStoreParameter", "", "Java.Security.KeyStore/ILoadStoreParameterInvoker")]
        public interface ILoadStoreParameter : IJavaObject, IJavaPeerable
        {
        }

        bool loaded;

        KeyStore(string type) { Type = type; }

        public string Type { get; }

        /// <summary>Only the device's "AndroidKeyStore" is there.</summary>
        public static KeyStore GetInstance(string type)
        {
            // Only "AndroidKeyStore" is accepted here, in any letter case; Android's
            // KeyStore.getInstance also offers other store types, such as PKCS12.
            if (!string.Equals(type, Android.Security.Keystore.AndroidKeyStoreFile.Name, StringComparison.OrdinalIgnoreCase))
                throw new KeyStoreException(type + " not found");
            return new KeyStore(Android.Security.Keystore.AndroidKeyStoreFile.Name);
        }

        /// <summary>The Android key store takes no parameter; loading just opens it.</summary>
        public void Load(ILoadStoreParameter? param) { loaded = true; }

        /// <summary>The key kept under the alias, or null when there is none; the password is not used.</summary>
        public IKey? GetKey(string alias, char[]? password)
        {
            if (!loaded) throw new KeyStoreException("Uninitialized keystore");
            return Android.Security.Keystore.AndroidKeyStoreFile.Read(alias);
        }
    }

    [Register("java/security/SecureRandom", DoNotGenerateAcw = true)]
    public partial class SecureRandom : Java.Lang.Object
    {
        public SecureRandom() { }
        public virtual void NextBytes(byte[] bytes) => RandomNumberGenerator.Fill(bytes);
    }

    /// <summary>An RSA public key, kept as its X.509 SubjectPublicKeyInfo bytes.</summary>
    sealed class RsaPublicKey : Java.Lang.Object, IPublicKey
    {
        internal RsaPublicKey(byte[] encoded) { Encoded = encoded; }
        internal byte[] Encoded { get; }
    }

    [Register("java/security/KeyFactory", DoNotGenerateAcw = true)]
    public partial class KeyFactory : Java.Lang.Object
    {
        KeyFactory(string algorithm) { Algorithm = algorithm; }

        public string Algorithm { get; }

        /// <summary>
        /// Only RSA is available in this stub; Android's KeyFactory also gives other factories,
        /// such as EC.
        /// </summary>
        public static KeyFactory GetInstance(string algorithm)
            => string.Equals(algorithm, "RSA", StringComparison.OrdinalIgnoreCase) ? new KeyFactory("RSA")
                : throw new NoSuchAlgorithmException(algorithm + " KeyFactory not available");

        public IPublicKey? GeneratePublic(IKeySpec? keySpec)
        {
            // Only an X509EncodedKeySpec is read here, whereas Java's RSA KeyFactory also takes an
            // RSAPublicKeySpec of modulus and exponent; this stub also has no GeneratePrivate.
            if (keySpec is not X509EncodedKeySpec x509) throw new InvalidKeySpecException("Only X509EncodedKeySpec is supported");
            try
            {
                using var rsa = RSA.Create();
                rsa.ImportSubjectPublicKeyInfo(x509.GetEncoded(), out _);
                return new RsaPublicKey(rsa.ExportSubjectPublicKeyInfo());
            }
            catch (CryptographicException e)
            {
                throw new InvalidKeySpecException(e.Message);
            }
        }
    }

    /// <summary>Verifies "&lt;digest&gt;withRSA" signatures (PKCS #1 v1.5) with SHA1, SHA256, SHA384 or SHA512.</summary>
    [Register("java/security/Signature", DoNotGenerateAcw = true)]
    public partial class Signature : Java.Lang.Object
    {
        readonly HashAlgorithmName hash;
        RsaPublicKey? key;
        readonly System.IO.MemoryStream data = new();

        Signature(string algorithm, HashAlgorithmName hash) { Algorithm = algorithm; this.hash = hash; }

        public string Algorithm { get; }

        /// <summary>
        /// Only verification with "&lt;digest&gt;withRSA" is offered, and there is no InitSign or
        /// Sign; Java's Signature also signs and knows other schemes, such as SHA256withECDSA.
        /// </summary>
        public static Signature GetInstance(string algorithm)
        {
            var parts = algorithm.ToUpperInvariant().Split("WITH");
            HashAlgorithmName? hash = parts.Length != 2 || parts[1] != "RSA" ? null : parts[0].Replace("-", "") switch
            {
                "SHA1" => HashAlgorithmName.SHA1,
                "SHA256" => HashAlgorithmName.SHA256,
                "SHA384" => HashAlgorithmName.SHA384,
                "SHA512" => HashAlgorithmName.SHA512,
                _ => null,
            };
            return hash is { } h ? new Signature(algorithm, h) : throw new NoSuchAlgorithmException(algorithm + " Signature not available");
        }

        public void InitVerify(IPublicKey? publicKey)
        {
            key = publicKey as RsaPublicKey ?? throw new InvalidKeyException("Not an RSA public key");
            data.SetLength(0);
        }

        public void Update(byte[]? data)
        {
            if (key == null) throw new SignatureException("object not initialized for signature or verification");
            // A null array is skipped here, while Java's update(byte[]) fails on it with a
            // NullPointerException.
            if (data != null) this.data.Write(data, 0, data.Length);
        }

        /// <summary>Whether the signature matches the data given since InitVerify (or the last Verify); the data is then cleared.</summary>
        public bool Verify(byte[]? signature)
        {
            if (key == null) throw new SignatureException("object not initialized for verification");
            var signed = data.ToArray();
            data.SetLength(0);
            if (signature == null) return false;
            using var rsa = RSA.Create();
            rsa.ImportSubjectPublicKeyInfo(key.Encoded, out _);
            return rsa.VerifyData(signed, signature, hash, RSASignaturePadding.Pkcs1);
        }
    }

    [Register("java/security/GeneralSecurityException", DoNotGenerateAcw = true)]
    public partial class GeneralSecurityException : Java.Lang.Exception
    {
        public GeneralSecurityException(string? message) : base(message) { }
    }

    [Register("java/security/KeyStoreException", DoNotGenerateAcw = true)]
    public partial class KeyStoreException : GeneralSecurityException { public KeyStoreException(string? message) : base(message) { } }

    [Register("java/security/NoSuchAlgorithmException", DoNotGenerateAcw = true)]
    public partial class NoSuchAlgorithmException : GeneralSecurityException { public NoSuchAlgorithmException(string? message) : base(message) { } }

    [Register("java/security/NoSuchProviderException", DoNotGenerateAcw = true)]
    public partial class NoSuchProviderException : GeneralSecurityException { public NoSuchProviderException(string? message) : base(message) { } }

    [Register("java/security/InvalidKeyException", DoNotGenerateAcw = true)]
    public partial class InvalidKeyException : GeneralSecurityException { public InvalidKeyException(string? message) : base(message) { } }

    [Register("java/security/InvalidAlgorithmParameterException", DoNotGenerateAcw = true)]
    public partial class InvalidAlgorithmParameterException : GeneralSecurityException { public InvalidAlgorithmParameterException(string? message) : base(message) { } }

    [Register("java/security/SignatureException", DoNotGenerateAcw = true)]
    public partial class SignatureException : GeneralSecurityException { public SignatureException(string? message) : base(message) { } }
}

namespace Java.Security.Spec
{
    [Register("java/security/spec/AlgorithmParameterSpec", "", "Java.Security.Spec.IAlgorithmParameterSpecInvoker")]
    public interface IAlgorithmParameterSpec : IJavaObject, IJavaPeerable
    {
    }

    [Register("java/security/spec/KeySpec", "", "Java.Security.Spec.IKeySpecInvoker")]
    public interface IKeySpec : IJavaObject, IJavaPeerable
    {
    }

    [Register("java/security/spec/X509EncodedKeySpec", DoNotGenerateAcw = true)]
    public partial class X509EncodedKeySpec : Java.Lang.Object, IKeySpec
    {
        readonly byte[] encoded;
        /// <summary>
        /// A null key throws ArgumentNullException here, where Java throws NullPointerException.
        /// </summary>
        public X509EncodedKeySpec(byte[] encodedKey) { encoded = (byte[])(encodedKey ?? throw new ArgumentNullException(nameof(encodedKey))).Clone(); }
        public byte[] GetEncoded() => (byte[])encoded.Clone();
    }

    [Register("java/security/spec/InvalidKeySpecException", DoNotGenerateAcw = true)]
    public partial class InvalidKeySpecException : GeneralSecurityException { public InvalidKeySpecException(string? message) : base(message) { } }
}
