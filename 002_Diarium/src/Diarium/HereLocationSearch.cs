/*
 * Sends the typed query, the current UI language and a latitude/longitude bias point to the HERE
 * autosuggest service, then keeps the filtered results and turns them into autocomplete
 * suggestions. A later click maps the chosen position back to stored coordinates, so
 * GetSuggestions must run before SuggestionClicked.
 */
using System.Globalization;
using System.Net.Http.Json;
using System.Text;
using MeltaRo;

namespace Diarium;

sealed class HereLocationSearch : ILocationSearchSession
{
    const string AccessToken = "YOUR_HERE_API_KEY";
    /// <summary>
    /// Holds the latest filtered results, index-aligned with the suggestions returned from
    /// GetSuggestions.
    /// </summary>
    List<HereResult> hereResult;

    public async Task<List<AutocompleteSuggestion>> GetSuggestions(SearchContext context, CancellationToken cancelToken)
    {
        var isoCode = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
        var suggestUrl = new StringBuilder("https://autosuggest.search.hereapi.com/v1/autosuggest")
            .Append($"?apiKey={AccessToken}")
            .Append($"&q={System.Uri.EscapeDataString(context.query)}")
            .Append($"&lang={isoCode}")
            .Append($"&termsLimit=0")
            .Append(string.Format(CultureInfo.InvariantCulture, "&at={0},{1}", context.lat, context.lon)).ToString();

        var heresp = await Tools.HttpClient.GetFromJsonAsync(suggestUrl, LocationSearchJsonContext.Default.HereSuggestResponse, cancelToken)
            .ConfigureAwait(false);

        // Dropping category and chain queries here keeps indexes consistent with
        // SuggestionClicked.
        hereResult = heresp.items.Where(x => x.resultType is not "categoryQuery" and not "chainQuery").ToList();

        return hereResult.Select(x =>
            {
                var address = x.address.GetValueOrDefault("label")?.ToString().TrimStart(x.title).TrimStart(", ");
                // With no address left, the suggestion shows only the title.
                return string.IsNullOrWhiteSpace(address) ? LocationSearch.ToSuggestion(x.title) : new AutocompleteSuggestion(x.title, address);
            })
            .ToList();
    }

    public Task<SearchContext> SuggestionClicked(int position)
    {
        var loc = hereResult[position].position;
        return Task.FromResult(new SearchContext(loc.lat, loc.lng));
    }
}
