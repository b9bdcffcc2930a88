using System.Text.Json.Serialization;

namespace Diarium;

/// <summary>
/// Source-generated JSON of the WebDAV login as it is kept in SecureStorage.
/// </summary>
[JsonSerializable(typeof(WebDavCredentials))]
internal sealed partial class WebDavJsonContext : JsonSerializerContext
{
}
