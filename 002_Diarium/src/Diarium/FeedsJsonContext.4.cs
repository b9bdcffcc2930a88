using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Diarium;

[JsonSourceGenerationOptions(GenerationMode = JsonSourceGenerationMode.Metadata, NumberHandling = JsonNumberHandling.AllowReadingFromString)]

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

[JsonSerializable(typeof(Dictionary<string, object>))]

internal sealed partial class FeedsJsonContext : JsonSerializerContext
{
}
