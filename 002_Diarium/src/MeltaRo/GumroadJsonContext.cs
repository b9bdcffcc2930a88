using System.Text.Json.Serialization;

namespace MeltaRo;

[JsonSerializable(typeof(GumroadLicense), GenerationMode = JsonSourceGenerationMode.Metadata)]
internal sealed partial class GumroadJsonContext : JsonSerializerContext { }
