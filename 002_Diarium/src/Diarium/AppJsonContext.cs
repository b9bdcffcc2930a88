using System.Text.Json.Serialization;

namespace Diarium;

/// <summary>
/// Source-generated JSON of the app's plain lists (the sync's media index).
/// </summary>
[JsonSerializable(typeof(List<string>))]
internal sealed partial class AppJsonContext : JsonSerializerContext
{
}
