/*
 * Looks up places through the Google Places autocomplete and details endpoints. One session token,
 * created per instance, is sent with each autocomplete request and the details request that
 * follows, tying them into one session. GetSuggestions posts the query with the UI language and,
 * for a small enough view, a circular location bias. It stores the response and turns each
 * prediction into a two-line suggestion. SuggestionClicked must come after it, since it takes the
 * place id at the given position of the stored response and fetches only that place's location.
 */
using System.Net.Http.Json;
using System.Globalization;
using MeltaRo;

namespace Diarium;

sealed class GoogleLocationSearch : ILocationSearchSession
{
	private const string ApiKey = "YOUR_GOOGLE_PLACES_API_KEY";

	private string sessionToken = Guid.NewGuid().ToString();
	GooglePlacesAutocompleteResponse? autocompleteResponse;

	public async Task<List<AutocompleteSuggestion>> GetSuggestions(SearchContext context, CancellationToken cancelToken)
	{
		// Half the distance between the view corners, from
		// LocationSearch.CalculateDistanceBetween, becomes the bias radius around the view centre;
		// when it exceeds 50000 the bias stays null and the search is not tied to the view.
		var dist = LocationSearch.CalculateDistanceBetween(context.topLeft.Item1, context.topLeft.Item2, context.bottomRight.Item1, context.bottomRight.Item2) / 2;

		const string url = "https://places.googleapis.com/v1/places:autocomplete";
		using var message = new HttpRequestMessage(HttpMethod.Post, url)
		{
			Content = JsonContent.Create(new GooglePlacesRequest {
				input = context.query!,
				sessionToken = sessionToken,
				languageCode = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName,
				locationBias = dist > 50000 ? null : new GooglePlacesLocationBias {
					circle = new GooglePlaceCircle {
						radius = dist,
						center = new GooglePlacesLocation {
							latitude = context.lat,
							longitude = context.lon
						}
					}
				}
			}, LocationSearchJsonContext.Default.GooglePlacesRequest)
		};
		message.Headers.Add("X-Goog-Api-Key", ApiKey);
		// The field mask limits the response to the two text lines and the place id, the only
		// parts read below.
		message.Headers.Add("X-Goog-FieldMask", "suggestions.placePrediction.structuredFormat.mainText.text,suggestions.placePrediction.structuredFormat.secondaryText.text,suggestions.placePrediction.placeId");

		var response = await Tools.HttpClient.SendAsync(message, cancelToken).ConfigureAwait(false);

		var json = await response.Content.ReadFromJsonAsync(LocationSearchJsonContext.Default.GooglePlacesAutocompleteResponse, cancelToken).ConfigureAwait(false);
		autocompleteResponse = json;

		// A response without suggestions yields an empty list, and a missing secondary text gives
		// a suggestion with no second line.
		return (autocompleteResponse!.suggestions ?? new List<GooglePlacesSuggestion>()).Select(x => x.placePrediction.structuredFormat).Select(x => new AutocompleteSuggestion(x.mainText.text, x.secondaryText?.text)).ToList();
	}

	public async Task<SearchContext> SuggestionClicked(int position) {
	    // Position indexes the stored response, whose order matches the list returned by
	    // GetSuggestions.
	    var url = $"https://places.googleapis.com/v1/places/{autocompleteResponse!.suggestions[position].placePrediction.placeId}?sessionToken={sessionToken}";
	    using var message = new HttpRequestMessage(HttpMethod.Get, url);
	    message.Headers.Add("X-Goog-Api-Key", ApiKey);
	    message.Headers.Add("X-Goog-FieldMask", "location");

	    using var response = await Tools.HttpClient.SendAsync(message).ConfigureAwait(false);
	    var result = await response.Content.ReadFromJsonAsync(LocationSearchJsonContext.Default.GooglePlacesDetailsResponse).ConfigureAwait(false);
	    return new SearchContext(result!.location.latitude, result.location.longitude);
    }
}

sealed class GooglePlaceCircle
{
	public GooglePlacesLocation center { get; set; } = null!;
    public double radius { get; set; }
}

sealed class GooglePlacesLocationBias
{
	public GooglePlaceCircle circle { get; set; } = null!;
}

sealed class GooglePlacesRequest
{
	public string input { get; set; } = null!;
	public string sessionToken { get; set; } = null!;
	public string languageCode { get; set; } = null!;
	public GooglePlacesLocationBias? locationBias { get; set; } = null!;
}

sealed class GooglePlacePrediction
{
	public string placeId { get; set; } = null!;
	public GooglePlacesStructuredFormat structuredFormat { get; set; } = null!;
}

sealed class GooglePlacesAutocompleteResponse
{
	public List<GooglePlacesSuggestion> suggestions { get; set; } = null!;
}

sealed class GooglePlacesText
{
	public string text { get; set; } = null!;
}

sealed class GooglePlacesStructuredFormat
{
	public GooglePlacesText mainText { get; set; } = null!;
	public GooglePlacesText secondaryText { get; set; } = null!;
}

sealed class GooglePlacesSuggestion
{
	public GooglePlacePrediction placePrediction { get; set; } = null!;
}

sealed class GooglePlacesLocation
{
	public double latitude { get; set; }
	public double longitude { get; set; }
}

sealed class GooglePlacesDetailsResponse
{
	public GooglePlacesLocation location { get; set; } = null!;
}
