namespace Diarium;

/// <summary>
/// How a sync run ended.
/// </summary>
enum SyncResult
{
	Failed,
	/// <summary>Both sides were already the same.</summary>
	NoChanges,
	Uploaded,
	Downloaded,
	/// <summary>Both sides had changes; they were merged and the result uploaded.</summary>
	Merged,
}
