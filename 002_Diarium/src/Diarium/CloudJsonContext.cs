using System.Text.Json.Serialization;

namespace Diarium;

/// <summary>
/// Source-generated JSON of the cloud sync: the encryption key data and the providers' API
/// answers and logins. Null values are left out, as the APIs expect of request bodies.
/// </summary>
[JsonSourceGenerationOptions(DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull)]
[JsonSerializable(typeof(SyncEncryptionData))]
[JsonSerializable(typeof(GoogleOAuthResponse))]
[JsonSerializable(typeof(GoogleFileList))]
[JsonSerializable(typeof(GFile))]
[JsonSerializable(typeof(GoogleAbout))]
[JsonSerializable(typeof(GoogleError))]
[JsonSerializable(typeof(DropboxOAuthReponse_old))]
[JsonSerializable(typeof(DropboxError))]
[JsonSerializable(typeof(GraphAuthResult))]
[JsonSerializable(typeof(GraphDriveItem))]
[JsonSerializable(typeof(GraphItemList))]
[JsonSerializable(typeof(GraphUser))]
[JsonSerializable(typeof(GraphError))]
[JsonSerializable(typeof(JsonDocument))]
[JsonSerializable(typeof(string))]
internal sealed partial class CloudJsonContext : JsonSerializerContext
{
}
