using System.Text.Json.Serialization;

namespace Diarium;

/// <summary>
/// The "error" of a Dropbox API error answer: a tagged union, e.g. {".tag": "path", "path":
/// {".tag": "not_found"}} (files/delete_v2 says "path_lookup").
/// </summary>
sealed class DropboxError
{
	[JsonPropertyName(".tag")]
	public string Tag { get; set; }

	public DropboxError path { get; set; }

	public DropboxError path_lookup { get; set; }

	/// <summary>The path named in the request does not exist.</summary>
	[JsonIgnore]
	public bool IsNotFound => (path ?? path_lookup)?.Tag == "not_found";
}
