/*
 * Queries the Photon geocoder and resolves clicks without a second request. GetSuggestions builds
 * display text from each GeoJSON feature's properties and drops duplicates. It keeps the
 * coordinates of the remaining features in a list parallel to the returned suggestions.
 * SuggestionClicked just returns the coordinates at that position, so it is only valid after a
 * GetSuggestions call.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json.Serialization.Metadata;
using MeltaRo;
using Xamarin.Essentials;

namespace Diarium;

sealed class PhotonLocationSearch : ILocationSearchSession
{
    List<SearchContext>? coordinates;

	public async Task<List<AutocompleteSuggestion>> GetSuggestions(SearchContext context, CancellationToken cancelToken) {
        var language = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

		// Only English, German and French are passed on; any other UI language falls back to
		// English.
		if(language != "en" && language != "de" && language != "fr")
			language = "en";

		var url = String.Format(System.Globalization.CultureInfo.InvariantCulture, "https://photon.komoot.io/api?lat={0}&lon={1}", context.lat, context.lon);
		url += $"&q={System.Net.WebUtility.UrlEncode(context.query)}&lang={language}&zoom={Math.Round(context.zoom)}&limit=10";
		using var request = new HttpRequestMessage(HttpMethod.Get, url);

		request.Headers.UserAgent.Add(new ProductInfoHeaderValue(AppInfo.Name, AppInfo.VersionString));

		var results = await Tools.HttpClient
			.SendAsync(request, cancelToken)
			.ConfigureAwait(false);
		var json = await results.Content
			.ReadFromJsonAsync(LocationSearchJsonContext.Default.GeoJsonResponse, cancelToken)
			.ConfigureAwait(false);

		var suggestions = json!.features.Select(f => {
            // Joins the non-null values of the named properties with commas, in the order of the
            // given names.
            string? CpJ(IEnumerable<string> parts) => String.Join(", ",
                parts.Select(x => f!.properties.GetValueOrDefault(x))
                     .Where(x => x != null));

			var coords = new SearchContext(f.geometry.coordinates[1], f.geometry.coordinates[0]);
			var name = f.properties.GetValueOrDefault("name")?.ToString();

			if(name != null) {
				return (coords, new AutocompleteSuggestion(name, CpJ(Fields)));
			} else {
				// Without a name, the first two fields (house number, street) form the main line
				// and the rest form the second line; for example, housenumber 12 and street Main
				// St give "12, Main St".
				return (coords, new AutocompleteSuggestion(CpJ(Fields.Take(2))!, CpJ(Fields.Skip(2))));
			}
		})
		.DistinctBy(x => (x.Item2.mainText, x.Item2.secondaryText))
		.ToList();

		// Coordinates come from the deduplicated list, so their indexes stay aligned with the
		// returned suggestions.
		coordinates = suggestions.Select(x => x.Item1).ToList();
		return suggestions.Select(x => x.Item2).ToList();
	}


    static readonly List<string> Fields = [
        "housenumber", "street", "locality", "district", "city", "county", "state", "postcode", "country"
    ];

    public Task<SearchContext> SuggestionClicked(int position) {
        return Task.FromResult(coordinates![position]);
    }
}

sealed class GeoJsonResponse
{
    public List<GeoJsonFeature> features { get; set; } = null!;
}

sealed class GeoJsonFeature
{
    public GeoJsonGeometry geometry { get; set; } = null!;
    public Dictionary<string, object> properties { get; set; } = null!;
}

sealed class GeoJsonGeometry
{
    public double[] coordinates { get; set; } = null!;
}
