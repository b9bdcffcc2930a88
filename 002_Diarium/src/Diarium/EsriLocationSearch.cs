/*
 * Looks up places through the ArcGIS geocoding service in two steps. GetSuggestions fetches up to
 * ten suggestions for the query near a point and keeps the raw response. SuggestionClicked then
 * resolves one of those suggestions to coordinates, so it only works after a GetSuggestions call.
 */
using System.Net.Http.Json;
using System.Text;
using MeltaRo;

namespace Diarium;

sealed class EsriLocationSearch : ILocationSearchSession
{
	private const string AccessToken = "YOUR_ESRI_ACCESS_TOKEN";

	EsriSuggestResponse? esriResponse;

	public async Task<List<AutocompleteSuggestion>> GetSuggestions(SearchContext context, CancellationToken cancelToken)
	{
		// The location parameter is written as longitude, then latitude, with the invariant
		// culture, so a value such as 8.5 never becomes 8,5 under a comma-decimal UI culture.
		var url = new StringBuilder("https://geocode-api.arcgis.com/arcgis/rest/services/World/GeocodeServer/suggest")
			.Append($"?token={AccessToken}")
			.Append($"&text={System.Uri.EscapeDataString(context.query!)}")
			.Append("&f=json")
			.Append("&maxSuggestions=10")
			.Append("&returnCollections=false")
			.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "&location={0},{1}", context.lon, context.lat))
			.ToString();

		esriResponse = await Tools.HttpClient.GetFromJsonAsync(url, LocationSearchJsonContext.Default.EsriSuggestResponse, cancelToken).ConfigureAwait(false);

		// The list keeps the order of esriResponse.suggestions, so the position passed to
		// SuggestionClicked indexes straight into the stored response.
		return esriResponse!.suggestions.Select(feature => LocationSearch.ToSuggestion(feature.text)).ToList();
	}

	public async Task<SearchContext> SuggestionClicked(int position)
	{
		var url = new StringBuilder("https://geocode-api.arcgis.com/arcgis/rest/services/World/GeocodeServer/findAddressCandidates")
			.Append($"?token={AccessToken}")
			.Append("&f=json")
			.Append($"&SingleLine={System.Uri.EscapeDataString(esriResponse!.suggestions[position].text)}")
			.Append($"&magicKey={esriResponse.suggestions[position].magicKey}")
			.ToString();
		var candidates = await Tools.HttpClient.GetFromJsonAsync(url, LocationSearchJsonContext.Default.EsriFindResult).ConfigureAwait(false);
		var loc = candidates!.candidates[0].location;

        // ArcGIS returns x as longitude and y as latitude, so they swap into SearchContext's (lat,
        // lon) order; only the first candidate is used.
        return new SearchContext(loc.y, loc.x);
	}
}

sealed class EsriSuggestResponse
{
	public List<EsriSuggestion> suggestions { get; set; } = null!;
}

sealed class EsriSuggestion
{
	public string text { get; set; } = null!;
	public string magicKey { get; set; } = null!;
	public bool isCollection { get; set; }
}

sealed class EsriFindResult
{
	public List<EsriCandidate> candidates { get; set; } = null!;
}

sealed class EsriCandidate
{
	public EsriLocation location { get; set; } = null!;
}

sealed class EsriLocation
{
	public double x { get; set; }
	public double y { get; set; }
}
