namespace Diarium;

/// <summary>
/// How the synced files are protected. Stored as its number with the key data
/// (SecureStorage "DiariumSyncEncryptionData").
/// </summary>
enum SyncEncryptionMode
{
	/// <summary>Not chosen yet: no synced journal was found and this device has not set one up.</summary>
	Unknown,
	/// <summary>The files go up as they are and the cloud provider's own encryption protects them.</summary>
	External,
	/// <summary>
	/// Each file is encrypted on the device with AES-256-CBC and signed with HMAC-SHA256, with keys
	/// derived from the user's password (PBKDF2).
	/// </summary>
	CBCHMAC,
}
