namespace Diarium;

/// <summary>
/// What a sync pass is told to do; None lets the sync status decide.
/// </summary>
enum SyncAction
{
	None,
	Upload,
	Download,
}
