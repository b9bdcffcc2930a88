using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

namespace MeltaRo;

/// <summary>
/// One event for Mixpanel's track endpoint: its name and its properties (the project token among
/// them).
/// </summary>
[SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches request content")]
sealed class MixpanelItem
{
    [JsonPropertyName("event")]
    public string _event { get; set; } = "";

    public Dictionary<string, string> properties { get; set; } = [];
}

[JsonSerializable(typeof(MixpanelItem[]))]
sealed partial class TelemetryJsonContext : JsonSerializerContext { }
