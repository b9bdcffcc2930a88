using System.Xml.Linq;

namespace Diarium;

/// <summary>
/// A file or folder as a PROPFIND answer describes it: its address and the properties the server
/// returned for it.
/// </summary>
sealed class WebDavResource
{
	/// <summary>The server path, unescaped; a folder's ends in "/".</summary>
	public string Href { get; set; }

	public bool IsCollection { get; set; }

	/// <summary>DAV:getlastmodified; MinValue when the server gave none.</summary>
	public DateTimeOffset LastModifiedDate { get; set; } = DateTimeOffset.MinValue;

	/// <summary>The properties found (status 200), live and custom ones.</summary>
	public List<XElement> Properties { get; set; } = [];
}
