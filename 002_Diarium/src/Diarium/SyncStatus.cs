namespace Diarium;

/// <summary>
/// How the journal on this device stands against the one in the cloud.
/// </summary>
enum SyncStatus
{
	Synced,
	/// <summary>This device has changes the cloud lacks.</summary>
	UploadPending,
	/// <summary>The cloud has changes this device lacks.</summary>
	DownloadPending,
	/// <summary>The state can't be told without the user, e.g. the login is missing.</summary>
	NeedsAttention,
}
