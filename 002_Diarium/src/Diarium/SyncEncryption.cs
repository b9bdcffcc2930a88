using System.Buffers.Binary;
using System.Security.Cryptography;
using MeltaRo;

namespace Diarium;

/// <summary>
/// End-to-end encryption of the synced files (SyncEncryptionMode.CBCHMAC). A file is
/// "DIARIUME2EE" + version byte + salt (16) + PBKDF2 iterations (4, big-endian) + IV (16) +
/// AES-256-CBC ciphertext (PKCS7) + HMAC-SHA256 (32) over everything before it. The AES and HMAC
/// keys are the two halves of PBKDF2-SHA256(password, salt). In External mode files pass unchanged.
/// </summary>
static class SyncEncryption
{
	/// <summary>The SecureStorage key of the key data; Settings.SyncMode removes it on a provider change.</summary>
	public const string StorageKey = "DiariumSyncEncryptionData";

	static readonly byte[] Magic = "DIARIUME2EE"u8.ToArray();
	const byte FormatVersion = 1;
	const int SaltSize = 16, IvSize = 16, MacSize = 32, KeySize = 32;
	const int Iterations = 100_000;
	static readonly int HeaderSize = Magic.Length + 1 + SaltSize + 4 + IvSize;

	/// <summary>
	/// The data encrypted with the run's key (host.Encryption); unchanged when the journal is not
	/// encrypted.
	/// </summary>
	public static byte[] Encrypt(byte[] data, SyncFeedbackHost host)
	{
		if (host.Encryption is not { Mode: SyncEncryptionMode.CBCHMAC } key)
			return data;

		using Aes aes = Aes.Create();
		aes.Key = key.Key[..KeySize];
		byte[] iv = RandomNumberGenerator.GetBytes(IvSize);
		byte[] cipher = aes.EncryptCbc(data, iv, PaddingMode.PKCS7);

		byte[] result = new byte[HeaderSize + cipher.Length + MacSize];
		Span<byte> span = result;
		Magic.CopyTo(span);
		span[Magic.Length] = FormatVersion;
		key.Salt.CopyTo(span[(Magic.Length + 1)..]);
		BinaryPrimitives.WriteInt32BigEndian(span[(Magic.Length + 1 + SaltSize)..], key.Iterations);
		iv.CopyTo(span[(HeaderSize - IvSize)..]);
		cipher.CopyTo(span[HeaderSize..]);
		HMACSHA256.HashData(key.Key[KeySize..], span[..^MacSize], span[^MacSize..]);
		return result;
	}

	/// <summary>Whether the bytes are a file this class encrypted.</summary>
	public static bool IsEncrypted(byte[] data)
	{
		return data is not null && data.Length >= HeaderSize + MacSize && data.AsSpan(0, Magic.Length).SequenceEqual(Magic) && data[Magic.Length] == FormatVersion;
	}

	/// <summary>Whether the encrypted file was made with this key's password and salt.</summary>
	public static bool HasSameSalt(byte[] data, SyncEncryptionData key)
	{
		return key?.Salt is not null && data.AsSpan(Magic.Length + 1, SaltSize).SequenceEqual(key.Salt);
	}

	/// <summary>
	/// Checks the signature and decrypts; false when the signature does not match (another key, or
	/// a damaged or incomplete file).
	/// </summary>
	public static bool TryDecrypt(byte[] data, SyncEncryptionData key, out byte[] plain)
	{
		plain = null;
		if (!IsEncrypted(data) || key?.Key is not { Length: KeySize * 2 })
			return false;

		ReadOnlySpan<byte> span = data;
		Span<byte> mac = stackalloc byte[MacSize];
		HMACSHA256.HashData(key.Key.AsSpan(KeySize), span[..^MacSize], mac);
		if (!CryptographicOperations.FixedTimeEquals(mac, span[^MacSize..]))
			return false;

		using Aes aes = Aes.Create();
		aes.Key = key.Key[..KeySize];
		plain = aes.DecryptCbc(span[HeaderSize..^MacSize], span[(HeaderSize - IvSize)..HeaderSize], PaddingMode.PKCS7);
		return true;
	}

	/// <summary>A new key for a password, with a fresh salt (setting up the encryption).</summary>
	public static SyncEncryptionData CreateKey(string password)
	{
		return DeriveKey(password, RandomNumberGenerator.GetBytes(SaltSize), Iterations);
	}

	/// <summary>The key of a password for an encrypted file, with the file's salt and iterations.</summary>
	public static SyncEncryptionData DeriveKey(string password, byte[] encryptedFile)
	{
		byte[] salt = encryptedFile.AsSpan(Magic.Length + 1, SaltSize).ToArray();
		int iterations = BinaryPrimitives.ReadInt32BigEndian(encryptedFile.AsSpan(Magic.Length + 1 + SaltSize, 4));
		return DeriveKey(password, salt, iterations);
	}

	static SyncEncryptionData DeriveKey(string password, byte[] salt, int iterations)
	{
		return new SyncEncryptionData
		{
			Mode = SyncEncryptionMode.CBCHMAC,
			Salt = salt,
			Iterations = iterations,
			Key = Rfc2898DeriveBytes.Pbkdf2(password, salt, iterations, HashAlgorithmName.SHA256, KeySize * 2),
		};
	}

	/// <summary>The key data this device keeps; null when none (or unreadable).</summary>
	public static SyncEncryptionData Load()
	{
		try
		{
			return SecureStorage.Get(StorageKey) is string json ? JsonSerializer.Deserialize(json, CloudJsonContext.Default.SyncEncryptionData) : null;
		}
		catch (JsonException)
		{
			return null;
		}
	}

	public static void Save(SyncEncryptionData data)
	{
		SecureStorage.Set(StorageKey, JsonSerializer.Serialize(data, CloudJsonContext.Default.SyncEncryptionData));
	}

	/// <summary>
	/// Forgets the key and the settled setup, so the next sync asks for the password again.
	/// </summary>
	public static void Reset()
	{
		SecureStorage.Remove(StorageKey);
		Settings.IsV5Sync = false;
	}
}

/// <summary>
/// How this device protects the synced files: the mode and, for CBCHMAC, the derived keys (AES
/// then HMAC) with the salt and iteration count they came from. Kept as JSON in SecureStorage.
/// </summary>
sealed class SyncEncryptionData
{
	public SyncEncryptionMode Mode { get; set; }
	public byte[] Salt { get; set; }
	public int Iterations { get; set; }
	public byte[] Key { get; set; }
}
