using System.Text.Json.Serialization;

namespace Diarium;

/// <summary>
/// Metadata for the requests and answers of the place search providers. Null members are left out
/// when writing, so a Google request without a location bias sends none.
/// </summary>
[JsonSourceGenerationOptions(GenerationMode = JsonSourceGenerationMode.Metadata, DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull)]
[JsonSerializable(typeof(GeoJsonResponse))]
[JsonSerializable(typeof(EsriSuggestResponse))]
[JsonSerializable(typeof(EsriFindResult))]
[JsonSerializable(typeof(HereSuggestResponse))]
[JsonSerializable(typeof(MapboxSuggestResponse))]
[JsonSerializable(typeof(GooglePlacesRequest))]
[JsonSerializable(typeof(GooglePlacesAutocompleteResponse))]
[JsonSerializable(typeof(GooglePlacesDetailsResponse))]
internal sealed partial class LocationSearchJsonContext : JsonSerializerContext;
