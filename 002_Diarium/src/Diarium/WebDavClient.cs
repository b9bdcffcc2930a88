/*
 * Speaks WebDAV to one server address with one login. Each public operation builds its request and
 * hands it to Send. Send resolves the path against the base address, adds the Basic authorization
 * and the optional Depth header, and turns an unsuccessful status into a WebDavException. PROPFIND
 * answers are parsed by ReadResources into WebDavResource objects, and PROPPATCH answers are
 * parsed into per-property statuses. ParseStatus reads the status lines inside both kinds of
 * answer. After Dispose, every request throws ObjectDisposedException.
 */
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Xml.Linq;
using MeltaRo;

namespace Diarium;

/// <summary>
/// A WebDAV client for one login: PROPFIND, PROPPATCH, GET, PUT, MKCOL and DELETE over the app's
/// HttpClient with basic authentication. Paths are relative to the server address of the login
/// ("Diarium/Media/" is a folder); an error status throws WebDavException.
/// </summary>
sealed class WebDavClient : IDisposable
{
	/// <summary>
	/// All request and response elements are matched in this namespace, and request bodies bind it
	/// to the prefix "D".
	/// </summary>
	static readonly XNamespace Dav = "DAV:";
	static readonly HttpMethod PropfindMethod = new("PROPFIND");
	static readonly HttpMethod ProppatchMethod = new("PROPPATCH");
	static readonly HttpMethod MkcolMethod = new("MKCOL");

	readonly System.Uri baseUri;
	readonly AuthenticationHeaderValue authorization;
	bool disposed;

	/// <summary>Throws UriFormatException when the address is not an http(s) address.</summary>
	public WebDavClient(WebDavCredentials credentials)
	{
		string url = (credentials.URL ?? "").Trim();
		if (!url.EndsWith('/'))
			url += "/";
		baseUri = new System.Uri(url, UriKind.Absolute);
		if (baseUri.Scheme != System.Uri.UriSchemeHttp && baseUri.Scheme != System.Uri.UriSchemeHttps)
			throw new UriFormatException("Not an http(s) address: " + credentials.URL);

		// The header is built once from "user:password" as UTF-8 Base64, with a null part becoming
		// empty, and is reused on every request.
		authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes((credentials.Username ?? "") + ":" + (credentials.Password ?? ""))));
	}

	/// <summary>The folder itself and its members (Depth 1); the folder and subfolders have IsCollection.</summary>
	public async Task<List<WebDavResource>> Propfind(string path, XName[] properties, CancellationToken cancelToken)
	{
		using HttpResponseMessage response = await Send(PropfindMethod, path, PropfindBody(properties), cancelToken, depth: "1").ConfigureAwait(false);
		return await ReadResources(response, cancelToken).ConfigureAwait(false);
	}

	/// <summary>The file or folder itself; null when it does not exist.</summary>
	public async Task<WebDavResource> GetResource(string path, XName[] properties, CancellationToken cancelToken)
	{
		try
		{
			using HttpResponseMessage response = await Send(PropfindMethod, path, PropfindBody(properties), cancelToken, depth: "0").ConfigureAwait(false);
			// Depth 0 asks only for the addressed item, so the first response describes it; an
			// empty multi-status gives null.
			return (await ReadResources(response, cancelToken).ConfigureAwait(false)).FirstOrDefault();
		}
		catch (WebDavException e) when (e.StatusCode == HttpStatusCode.NotFound)
		{
			return null;
		}
	}

	/// <summary>Sets properties of a file; gives the server's answer for each of them.</summary>
	public async Task<List<WebDavPropertyStatus>> Proppatch(string path, Dictionary<XName, string> properties, CancellationToken cancelToken)
	{
		// Sends <D:propertyupdate><D:set><D:prop> with one child per entry, named by the key and
		// holding the value as text.
		XDocument body = new(new XElement(Dav + "propertyupdate", new XAttribute(XNamespace.Xmlns + "D", Dav.NamespaceName),
			new XElement(Dav + "set", new XElement(Dav + "prop", properties.Select(p => new XElement(p.Key, p.Value))))));

		using HttpResponseMessage response = await Send(ProppatchMethod, path, XmlContent(body), cancelToken).ConfigureAwait(false);
		string text = await response.Content.ReadAsStringAsync(cancelToken).ConfigureAwait(false);

		List<WebDavPropertyStatus> result = [];
		if (!string.IsNullOrWhiteSpace(text))
		{
			foreach (XElement propstat in XDocument.Parse(text).Descendants(Dav + "propstat"))
			{
				// A propstat without a readable status line counts as OK (see ParseStatus).
				HttpStatusCode status = ParseStatus(propstat.Element(Dav + "status")?.Value);
				foreach (XElement property in propstat.Element(Dav + "prop")?.Elements() ?? [])
					result.Add(new WebDavPropertyStatus { Name = property.Name, StatusCode = status });
			}
		}

		// A server that answers without a multi-status body accepted all of them.
		if (result.Count == 0)
			result.AddRange(properties.Keys.Select(name => new WebDavPropertyStatus { Name = name, StatusCode = response.StatusCode }));

		return result;
	}

	public async Task<byte[]> GetFileAsBytes(string path, CancellationToken cancelToken)
	{
		using HttpResponseMessage response = await Send(HttpMethod.Get, path, null, cancelToken).ConfigureAwait(false);
		return await response.Content.ReadAsByteArrayAsync(cancelToken).ConfigureAwait(false);
	}

	public async Task PutFile(string path, byte[] data, CancellationToken cancelToken)
	{
		ByteArrayContent content = new(data);
		content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
		using HttpResponseMessage response = await Send(HttpMethod.Put, path, content, cancelToken).ConfigureAwait(false);
	}

	/// <summary>Creates the folder, and its parents when they are missing; an existing folder is fine.</summary>
	public async Task EnsureFolderCreated(string path, CancellationToken cancelToken)
	{
		// MKCOL answers 405 when the address exists and 409 when a parent is missing.
		try
		{
			using HttpResponseMessage response = await Send(MkcolMethod, path, null, cancelToken).ConfigureAwait(false);
		}
		catch (WebDavException e) when (e.StatusCode == HttpStatusCode.MethodNotAllowed)
		{
			// MKCOL on an existing address.
		}
		catch (WebDavException e) when (e.StatusCode == HttpStatusCode.Conflict && Parent(path) is string parent)
		{
			// The parent is created first, then MKCOL is retried. For "Diarium/Media/", the parent
			// is "Diarium/", and that has no parent, so a 409 there is rethrown.
			await EnsureFolderCreated(parent, cancelToken).ConfigureAwait(false);
			await EnsureFolderCreated(path, cancelToken).ConfigureAwait(false);
		}
	}

	/// <summary>Deletes a file, or a folder with all it holds.</summary>
	public async Task Delete(string path, CancellationToken cancelToken)
	{
		using HttpResponseMessage response = await Send(HttpMethod.Delete, path, null, cancelToken).ConfigureAwait(false);
	}

	public void Dispose()
	{
		// Only marks the object; the shared HttpClient belongs to the app and stays open.
		disposed = true;
	}

	async Task<HttpResponseMessage> Send(HttpMethod method, string path, HttpContent content, CancellationToken cancelToken, string depth = null)
	{
		ObjectDisposedException.ThrowIf(disposed, this);

		using HttpRequestMessage request = new(method, new System.Uri(baseUri, EscapePath(path))) { Content = content };
		request.Headers.Authorization = authorization;
		if (depth != null)
			request.Headers.Add("Depth", depth);

		// ResponseContentRead buffers the whole body before returning, so callers read it from
		// memory after the request completes.
		HttpResponseMessage response = await Tools.HttpClient.SendAsync(request, HttpCompletionOption.ResponseContentRead, cancelToken).ConfigureAwait(false);
		// The server time is noted for every answer, error statuses included, because this runs
		// before the status check.
		SyncFeedbackHost.NoteServerTime(response);
		if (!response.IsSuccessStatusCode)
		{
			// The response is disposed here because the caller never receives it when an exception
			// is thrown.
			response.Dispose();
			throw new WebDavException(response.StatusCode, method.Method, path);
		}
		return response;
	}

	static string EscapePath(string path)
	{
		// Each segment is escaped on its own so the slashes stay separators. "My Notes/a#b.txt"
		// becomes "My%20Notes/a%23b.txt", and a trailing slash survives as an empty last segment.
		return string.Join("/", path.Split('/').Select(System.Uri.EscapeDataString));
	}

	static string Parent(string path)
	{
		// "Diarium/Media/" trims to "Diarium/Media", whose last slash is at 7, giving "Diarium/".
		// "Diarium/" trims to "Diarium", with no slash (-1), giving null. A slash at index 0 also
		// gives null.
		string trimmed = path.TrimEnd('/');
		int slash = trimmed.LastIndexOf('/');
		return slash > 0 ? trimmed[..(slash + 1)] : null;
	}

	static HttpContent PropfindBody(XName[] properties)
	{
		return XmlContent(new XDocument(new XElement(Dav + "propfind", new XAttribute(XNamespace.Xmlns + "D", Dav.NamespaceName),
			new XElement(Dav + "prop", properties.Select(p => new XElement(p))))));
	}

	static HttpContent XmlContent(XDocument document)
	{
		// These documents have no declaration, so the null Declaration adds nothing and only the
		// unindented element text is sent.
		StringContent content = new(document.Declaration + document.ToString(SaveOptions.DisableFormatting), Encoding.UTF8);
		content.Headers.ContentType = new MediaTypeHeaderValue("application/xml") { CharSet = "utf-8" };
		return content;
	}

	static async Task<List<WebDavResource>> ReadResources(HttpResponseMessage response, CancellationToken cancelToken)
	{
		string text = await response.Content.ReadAsStringAsync(cancelToken).ConfigureAwait(false);
		List<WebDavResource> resources = [];
		foreach (XElement item in XDocument.Parse(text).Descendants(Dav + "response"))
		{
			// Href is unescaped so that callers can compare it with plain paths; a missing href
			// becomes "".
			WebDavResource resource = new() { Href = System.Uri.UnescapeDataString(item.Element(Dav + "href")?.Value ?? "") };
			foreach (XElement propstat in item.Elements(Dav + "propstat"))
			{
				// Properties reported with another status (for example, 404 for one the server
				// lacks) are dropped, so Properties holds only found ones.
				if (ParseStatus(propstat.Element(Dav + "status")?.Value) != HttpStatusCode.OK)
					continue;
				resource.Properties.AddRange(propstat.Element(Dav + "prop")?.Elements() ?? []);
			}

			// An item counts as a folder when its resourcetype holds a collection element or when
			// its unescaped href ends in "/".
			resource.IsCollection = resource.Properties.Any(p => p.Name == Dav + "resourcetype" && p.Element(Dav + "collection") != null)
				|| resource.Href.EndsWith('/');
			// A date without an offset is taken as UTC. A missing or unreadable date leaves
			// LastModifiedDate at MinValue.
			if (resource.Properties.FirstOrDefault(p => p.Name == Dav + "getlastmodified")?.Value is string modified
				&& DateTimeOffset.TryParse(modified, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out DateTimeOffset date))
				resource.LastModifiedDate = date;

			resources.Add(resource);
		}
		return resources;
	}

	/// <summary>Reads "HTTP/1.1 200 OK".</summary>
	static HttpStatusCode ParseStatus(string status)
	{
		string[] parts = (status ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// "HTTP/1.1 404 Not Found" splits into ["HTTP/1.1", "404", "Not", "Found"], so the code is
		// 404. A null, short or non-numeric line gives OK.
		return parts.Length > 1 && int.TryParse(parts[1], out int code) ? (HttpStatusCode)code : HttpStatusCode.OK;
	}
}
