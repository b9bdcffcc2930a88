/*
 * Search term kept raw and HTML-encoded, with an optional regex. SqliteSafe is true when the UTF-8
 * byte count equals the length, meaning all characters are ASCII, or when the term has no case
 * difference: "Ä" gives false and "日" gives true.
 */
#nullable enable
using System.Text;
using System.Text.RegularExpressions;

namespace Diarium
{
	internal sealed class SearchTermOptions
	{
		public SearchTermOptions(string searchTerm)
		{
			SearchTerm     = searchTerm;
			HtmlSearchTerm = MeltaRo.Tools.HtmlEncode(searchTerm, false);
			SqliteSafe     = Encoding.UTF8.GetByteCount(searchTerm) == searchTerm.Length || searchTerm.ToLower() == searchTerm.ToUpper();
		}

		public string SearchTerm { get; }
		public string HtmlSearchTerm { get; }
		public Regex? Regex { get; set; }
		public bool SqliteSafe { get; }
	}
}
