namespace Diarium;

/// <summary>
/// An error answer of a cloud service's API, read from its JSON (see SyncException).
/// </summary>
interface ICloudSyncError
{
	string? Message { get; }
}
