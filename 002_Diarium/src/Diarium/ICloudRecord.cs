namespace Diarium;

/// <summary>
/// A file in the cloud as the provider's listing describes it (OneDrive's drive items).
/// </summary>
interface ICloudRecord
{
	string Id { get; }
	string Name { get; }
	DateTimeOffset LastModified { get; }
}
