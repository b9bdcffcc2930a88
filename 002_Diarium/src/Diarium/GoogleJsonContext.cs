using System.Text.Json.Serialization;

namespace Diarium;

/// <summary>
/// Metadata for the Google sign-in answer and the Google Fit requests and answers. Google sends
/// 64-bit numbers such as startTimeMillis as strings, so numbers are also read from strings.
/// </summary>
[JsonSourceGenerationOptions(GenerationMode = JsonSourceGenerationMode.Metadata, NumberHandling = JsonNumberHandling.AllowReadingFromString)]
[JsonSerializable(typeof(GoogleOAuthResponse))]
[JsonSerializable(typeof(GoogleSessions))]
[JsonSerializable(typeof(AggregateRequest))]
[JsonSerializable(typeof(AggregateResponse))]
internal sealed partial class GoogleJsonContext : JsonSerializerContext;
