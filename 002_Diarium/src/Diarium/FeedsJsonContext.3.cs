using System.Collections.Generic;
using System.Text.Json.Serialization;
using JsonSerializer = System.Text.Json.JsonSerializer;

namespace Diarium;

[JsonSerializable(typeof(DaysOfTheYearResponse))]
[JsonSerializable(typeof(FacebookPosts))]
[JsonSerializable(typeof(FacebookAccess))]
[JsonSerializable(typeof(FitbitTokenResult))]
[JsonSerializable(typeof(FitbitActivityResult))]
[JsonSerializable(typeof(FitbitSleepResult))]
[JsonSerializable(typeof(GitHubUser))]
[JsonSerializable(typeof(GitHubSearchIssuesRoot))]
[JsonSerializable(typeof(FacebookAccess))]
[JsonSerializable(typeof(StravaTokenResult))]
[JsonSerializable(typeof(List<StravaActivity>))]
[JsonSerializable(typeof(TraktOAuthResponse))]
[JsonSerializable(typeof(List<TraktHistoryItem>))]
[JsonSerializable(typeof(UntappdJson))]
[JsonSerializable(typeof(AppleWeatherRoot))]
[JsonSerializable(typeof(VisualCrossingData))]
[JsonSerializable(typeof(LastfmData))]
[JsonSerializable(typeof(LastfmError))]
[JsonSerializable(typeof(Dictionary<string,object>))]
[JsonSourceGenerationOptions(
	NumberHandling = JsonNumberHandling.AllowReadingFromString,
	GenerationMode = JsonSourceGenerationMode.Metadata)]
internal sealed partial class FeedsJsonContext : JsonSerializerContext {
}
