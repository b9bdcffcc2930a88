namespace Diarium;

/// <summary>
/// One place search with a provider: GetSuggestions answers the text typed so far, and
/// SuggestionClicked resolves a position of the list it last returned to its coordinates.
/// </summary>
interface ILocationSearchSession
{
	Task<List<AutocompleteSuggestion>> GetSuggestions(SearchContext context, CancellationToken cancelToken);

	Task<SearchContext> SuggestionClicked(int position);
}
