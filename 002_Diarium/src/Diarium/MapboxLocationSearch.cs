/*
 * Looks up places through the Mapbox Search Box API in two calls that share one session token per
 * instance. GetSuggestions requests up to ten suggestions of the listed feature types near a point
 * and stores the response. SuggestionClicked then takes the mapbox_id at the given position of
 * that stored response and retrieves its GeoJSON point.
 */
using System.Net.Http.Json;
using System.Text;
using MeltaRo;

namespace Diarium;

sealed class MapboxLocationSearch : ILocationSearchSession
{
	private const string AccessToken = "YOUR_MAPBOX_ACCESS_TOKEN";

	private string sessionToken = Guid.NewGuid().ToString();

	MapboxSuggestResponse? mapboxResponse;

	public async Task<List<AutocompleteSuggestion>> GetSuggestions(SearchContext context, CancellationToken cancelToken)
	{
		// Proximity is written as longitude, then latitude, with the invariant culture, so
		// decimals always use a dot.
		var url = new StringBuilder("https://api.mapbox.com/search/searchbox/v1/suggest")
			.Append($"?access_token={AccessToken}")
			.Append($"&session_token={sessionToken}")
			.Append($"&q={System.Uri.EscapeDataString(context.query!)}")
			.Append($"&language={System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName}")
			.Append("&limit=10")
            .Append("&types=country,region,district,place,city,locality,neighborhood,street,address,poi")
			.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "&proximity={0},{1}", context.lon, context.lat))
			.ToString();

		mapboxResponse = await Tools.HttpClient.GetFromJsonAsync(url, LocationSearchJsonContext.Default.MapboxSuggestResponse, cancelToken).ConfigureAwait(false);

		// The preferred name falls back to the plain name, and the full address falls back to the
		// formatted place line.
		return mapboxResponse!.suggestions.Select(feature => new AutocompleteSuggestion(feature.name_preferred ?? feature.name, feature.full_address ?? feature.place_formatted)).ToList();
	}

	public async Task<SearchContext> SuggestionClicked(int position)
	{
		var url = new StringBuilder("https://api.mapbox.com/search/searchbox/v1/retrieve/")
			.Append(mapboxResponse!.suggestions[position].mapbox_id)
			.Append($"?access_token={AccessToken}")
			.Append($"&session_token={sessionToken}")
			.ToString();
		var coords = (await Tools.HttpClient.GetFromJsonAsync(url, LocationSearchJsonContext.Default.GeoJsonResponse).ConfigureAwait(false))!.features[0].geometry.coordinates;
	    // GeoJSON stores [longitude, latitude], so index 1 is the latitude.
	    return new SearchContext(coords[1], coords[0]);
    }
}

sealed class MapboxSuggestResponse
{
	public List<MapboxSuggestion> suggestions { get; set; } = null!;
}

sealed class MapboxSuggestion
{
	public string mapbox_id { get; set; } = null!;
	public string name { get; set; } = null!;
	public string? name_preferred { get; set; }
	public string place_formatted { get; set; } = null!;
	public string? full_address { get; set; }
}
