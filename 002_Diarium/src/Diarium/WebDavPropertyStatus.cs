using System.Net;
using System.Xml.Linq;

namespace Diarium;

/// <summary>
/// The outcome for one property of a PROPPATCH.
/// </summary>
sealed class WebDavPropertyStatus
{
	public XName Name { get; set; }
	public HttpStatusCode StatusCode { get; set; }
	public bool IsSuccessful => (int)StatusCode is >= 200 and < 300;
}
