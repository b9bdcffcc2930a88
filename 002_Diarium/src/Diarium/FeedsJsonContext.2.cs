/*
 * Gives System.Text.Json compile-time type information for the JSON payloads the feed integrations
 * read, so the serializer can handle these types without runtime reflection. The class body is
 * empty because the source generator fills in the rest of this partial class from the attributes
 * below. Callers pass this context, or one of its generated type-info properties, to serializer
 * calls.
 */
using System.Collections.Generic;

namespace Diarium
{
	// Each listed root type gets generated metadata, and so do the types it contains. Lists are
	// registered whole so that top-level JSON arrays can be read. Metadata mode emits only type
	// descriptions, not fast-path writers. AllowReadingFromString lets quoted numbers such as "42"
	// fill numeric properties.
	[System.Text.Json.Serialization.JsonSerializable (typeof (DaysOfTheYearResponse))]
	[System.Text.Json.Serialization.JsonSerializable (typeof (FacebookPosts))]
	[System.Text.Json.Serialization.JsonSerializable (typeof (FacebookAccess))]
	[System.Text.Json.Serialization.JsonSerializable (typeof (FitbitTokenResult))]
	[System.Text.Json.Serialization.JsonSerializable (typeof (FitbitActivityResult))]
	[System.Text.Json.Serialization.JsonSerializable (typeof (FitbitSleepResult))]
	[System.Text.Json.Serialization.JsonSerializable (typeof (GitHubUser))]
	[System.Text.Json.Serialization.JsonSerializable (typeof (GitHubSearchIssuesRoot))]
	[System.Text.Json.Serialization.JsonSerializable (typeof (FacebookAccess))]
	[System.Text.Json.Serialization.JsonSerializable (typeof (StravaTokenResult))]
	[System.Text.Json.Serialization.JsonSerializable (typeof (List<StravaActivity>))]
	[System.Text.Json.Serialization.JsonSerializable (typeof (TraktOAuthResponse))]
	[System.Text.Json.Serialization.JsonSerializable (typeof (List<TraktHistoryItem>))]
	[System.Text.Json.Serialization.JsonSerializable (typeof (UntappdJson))]
	[System.Text.Json.Serialization.JsonSerializable (typeof (AppleWeatherRoot))]
	[System.Text.Json.Serialization.JsonSerializable (typeof (VisualCrossingData))]
	[System.Text.Json.Serialization.JsonSerializable (typeof (LastfmData))]
	[System.Text.Json.Serialization.JsonSerializable (typeof (LastfmError))]
	[System.Text.Json.Serialization.JsonSerializable (typeof (Dictionary<string, object>))]
	[System.Text.Json.Serialization.JsonSourceGenerationOptions (GenerationMode = System.Text.Json.Serialization.JsonSourceGenerationMode.Metadata, NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString)]
	internal sealed partial class FeedsJsonContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
	{
	}
}
