// Stand-in for Android.Security and Android.Security.Keystore (Mono.Android): the key generation spec of
// the Android key store, its constants, and (stand-in only) the file in the device data folder that holds
// the store's keys, so that a key made in one run is found in the next run on the same data folder.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Android.App;
using Android.Runtime;
using Java.Security.Spec;
using Javax.Crypto;

namespace Android.Security
{
    // SecureStorage.android.cs imports Android.Security and names nothing from it; this type only makes the namespace exist.
    [Register("android/security/KeyChain", DoNotGenerateAcw = true)]
    public sealed partial class KeyChain : Java.Lang.Object
    {
    }
}

namespace Android.Security.Keystore
{
    [Flags]
    public enum KeyStorePurpose
    {
        Encrypt = 1,
        Decrypt = 2,
    }

    [Register("android/security/keystore/KeyProperties", DoNotGenerateAcw = true)]
    public abstract partial class KeyProperties : Java.Lang.Object
    {
        public const string KeyAlgorithmAes = "AES";
        public const string BlockModeGcm = "GCM";
        public const string EncryptionPaddingNone = "NoPadding";
    }

    [Register("android/security/keystore/KeyGenParameterSpec", DoNotGenerateAcw = true)]
    public sealed partial class KeyGenParameterSpec : Java.Lang.Object, IAlgorithmParameterSpec
    {
        readonly string[] blockModes, paddings;

        KeyGenParameterSpec(Builder b)
        {
            KeystoreAlias = b.alias; Purposes = b.purposes; blockModes = b.blockModes; paddings = b.paddings;
            IsRandomizedEncryptionRequired = b.randomized;
        }

        public string KeystoreAlias { get; }
        public KeyStorePurpose Purposes { get; }
        public bool IsRandomizedEncryptionRequired { get; }
        public string[] GetBlockModes() => (string[])blockModes.Clone();
        public string[] GetEncryptionPaddings() => (string[])paddings.Clone();

        [Register("android/security/keystore/KeyGenParameterSpec$Builder", DoNotGenerateAcw = true)]
        public sealed partial class Builder : Java.Lang.Object
        {
            internal readonly string alias;
            internal readonly KeyStorePurpose purposes;
            internal string[] blockModes = [], paddings = [];
            internal bool randomized = true;

            public Builder(string keystoreAlias, KeyStorePurpose purposes)
            {
                if (string.IsNullOrEmpty(keystoreAlias)) throw new ArgumentException("keystoreAlias must not be empty", nameof(keystoreAlias));
                alias = keystoreAlias;
                this.purposes = purposes;
            }

            public Builder SetBlockModes(params string[] blockModes) { this.blockModes = (string[])blockModes.Clone(); return this; }
            public Builder SetEncryptionPaddings(params string[] paddings) { this.paddings = (string[])paddings.Clone(); return this; }
            public Builder SetRandomizedEncryptionRequired(bool required) { randomized = required; return this; }
            public KeyGenParameterSpec Build() => new(this);
        }
    }

    /// <summary>A secret key of the Android key store with the uses it was made for; its bytes never leave the stand-in.</summary>
    sealed class AndroidKeyStoreSecretKey(string alias, string algorithm, byte[] material, KeyStorePurpose purposes,
        string[] blockModes, string[] paddings, bool randomizedEncryptionRequired) : Java.Lang.Object, ISecretKey
    {
        internal string Alias { get; } = alias;
        internal string Algorithm { get; } = algorithm;
        internal byte[] Material { get; } = material;
        internal KeyStorePurpose Purposes { get; } = purposes;
        internal string[] BlockModes { get; } = blockModes;
        internal string[] Paddings { get; } = paddings;
        internal bool RandomizedEncryptionRequired { get; } = randomizedEncryptionRequired;
    }

    /// <summary>
    /// Stand-in only: the entries of the "AndroidKeyStore", one JSON object per alias in
    /// DeviceHost.DataPath("keystore")/AndroidKeyStore.json. Read on every look-up, written at once.
    /// </summary>
    static class AndroidKeyStoreFile
    {
        internal const string Name = "AndroidKeyStore";
        static readonly object gate = new();

        static string FilePath => Path.Combine(DeviceHost.DataPath("keystore"), Name + ".json");

        static JsonObject Load() => File.Exists(FilePath) ? JsonNode.Parse(File.ReadAllText(FilePath)) as JsonObject ?? new() : new();

        internal static AndroidKeyStoreSecretKey? Read(string alias)
        {
            lock (gate)
            {
                if (Load()[alias] is not JsonObject e) return null;
                return new AndroidKeyStoreSecretKey(alias, (string)e["algorithm"]!, Convert.FromBase64String((string)e["key"]!),
                    (KeyStorePurpose)(int)e["purposes"]!, Strings(e["blockModes"]), Strings(e["paddings"]), (bool)e["randomized"]!);
            }
        }

        internal static void Write(AndroidKeyStoreSecretKey key)
        {
            lock (gate)
            {
                var all = Load();
                all[key.Alias] = new JsonObject
                {
                    ["algorithm"] = key.Algorithm,
                    ["key"] = Convert.ToBase64String(key.Material),
                    ["purposes"] = (int)key.Purposes,
                    ["blockModes"] = new JsonArray(Array.ConvertAll(key.BlockModes, m => (JsonNode?)m)),
                    ["paddings"] = new JsonArray(Array.ConvertAll(key.Paddings, p => (JsonNode?)p)),
                    ["randomized"] = key.RandomizedEncryptionRequired,
                };
                var temp = FilePath + ".tmp";
                File.WriteAllText(temp, all.ToJsonString());
                File.Move(temp, FilePath, true);
            }
        }

        static string[] Strings(JsonNode? node) => node is JsonArray a ? a.Select(n => (string)n!).ToArray() : [];
    }
}
