using System.Net;

namespace Diarium;

/// <summary>
/// A WebDAV request the server answered with an error status.
/// </summary>
sealed class WebDavException : Exception
{
	public WebDavException(HttpStatusCode statusCode, string method, string path)
		: base($"WebDAV {method} {path}: {(int)statusCode} {statusCode}")
	{
		StatusCode = statusCode;
	}

	public HttpStatusCode StatusCode { get; }
}
