/*
 * Syncs the journal and its media folder with OneDrive through Microsoft Graph. EnsureLogin must
 * run before any sync operation: it fills the static login by taking, in order, the copy already
 * in memory, the one in SecureStorage, a token migrated by MsalMigration, or an interactive
 * browser sign-in. Every Graph call then goes through Send, which refreshes a token that is about
 * to expire and retries a refused bodiless request once; Request also reads the answer as JSON.
 * Upload picks a single PUT or a chunked upload session, then patches the file's modified time and
 * records the returned item in the CloudSyncStatus. Reads and deletes turn an itemNotFound error
 * into null, an empty list or no action.
 */
using System.Buffers.Text;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Threading;
using MeltaRo;
using Xamarin.Auth;
using Xamarin.Essentials;

namespace Diarium;

/// <summary>
/// Cloud sync with OneDrive over Microsoft Graph, the journal in "Diarium" of the app's folder
/// (special/approot); the journal's modified time is its fileSystemInfo.lastModifiedDateTime. The
/// sign-in (authorization code with PKCE) runs in the browser through UnifiedAuth and returns
/// through FeedAuthInterceptor; tokens left by the older Microsoft sign-in library are taken over
/// once (MsalMigration).
/// </summary>
sealed class OneDriveHelper : CloudStorageHelper
{
	public const string ClientId = "YOUR_ONEDRIVE_CLIENT_ID";
	const string RedirectUrl = "zenvafen.diarium://onedrive_callback";
	const string Scopes = "Files.ReadWrite.AppFolder User.Read offline_access";
	const string AuthorizeUrl = "https://login.microsoftonline.com/common/oauth2/v2.0/authorize";
	const string TokenUrl = "https://login.microsoftonline.com/common/oauth2/v2.0/token";
	const string Graph = "https://graph.microsoft.com/v1.0/";
	const string AppRoot = Graph + "me/drive/special/approot";
	/// <summary>
	/// Asking for both modified times and the folder marker lets GraphDriveItem report the sync's
	/// own timestamp and tell folders from files.
	/// </summary>
	const string ItemFields = "id,name,lastModifiedDateTime,fileSystemInfo,folder";
	/// <summary>Larger files go up in an upload session, in chunks of this size (a multiple of 320 KiB).</summary>
	const int SimpleUploadLimit = 4 * 1024 * 1024, ChunkSize = 32 * 327680;

	/// <summary>
	/// Static, so it is shared by every instance; Send and RefreshTokenIfNeeded dereference it and
	/// need EnsureLogin to have set it.
	/// </summary>
	static GraphAuthResult login;

	protected override string SyncedTimestamp_Key => Settings.SyncedTimestamp_OneDriveKey;
	protected override string SyncedTimestampCloud_Key => Settings.SyncedTimestampCloud_OneDriveKey;

	public override string CredentialsID => "OneDrive";

	protected override string Folder => "Diarium/";

	public override void ClearCachedLogin()
	{
		// Only the copy in memory is dropped; the stored JSON stays, so the next EnsureLogin
		// reloads it.
		login = null;
	}

	//----------- Login ------------

	protected override async Task<bool> EnsureLogin(bool interactive)
	{
		// ??= keeps a login already in memory, so SecureStorage is read only when none is cached.
		login ??= SecureStorage.Get(CredentialsID) is string json ? JsonSerializer.Deserialize(json, CloudJsonContext.Default.GraphAuthResult) : null;
		// The migrated token is written to SecureStorage, so later starts load it from there
		// instead of migrating again.
		if (login is null && await MsalMigration.GetAccessToken() is GraphAuthResult migrated)
			Store(login = migrated);

		if (login is null)
		{
			// A background sync without stored credentials reports false rather than opening a
			// sign-in.
			if (!interactive)
				return false;
			Store(login = await MainThread.InvokeOnMainThreadAsync(SignIn));
		}

		// A token loaded from storage may already be stale, so it is checked even when no sign-in
		// was needed.
		await RefreshTokenIfNeeded().ConfigureAwait(false);
		return true;
	}

	void Store(GraphAuthResult result)
	{
		SecureStorage.Set(CredentialsID, JsonSerializer.Serialize(result, CloudJsonContext.Default.GraphAuthResult));
	}

	static async Task<GraphAuthResult> SignIn()
	{
		// PKCE: 32 random bytes give a 43-character unpadded base64url verifier, and the challenge
		// is the base64url SHA-256 of its ASCII bytes, also 43 characters.
		string verifier = Base64Url.EncodeToString(RandomNumberGenerator.GetBytes(32));
		string challenge = Base64Url.EncodeToString(SHA256.HashData(Encoding.ASCII.GetBytes(verifier)));
		string state = Base64Url.EncodeToString(RandomNumberGenerator.GetBytes(16));
		// The base64url challenge and state need no escaping, unlike the redirect address and the
		// space-separated scopes.
		string url = AuthorizeUrl + "?client_id=" + ClientId + "&response_type=code&response_mode=query"
			+ "&redirect_uri=" + System.Uri.EscapeDataString(RedirectUrl) + "&scope=" + System.Uri.EscapeDataString(Scopes)
			+ "&code_challenge=" + challenge + "&code_challenge_method=S256&state=" + state;

		AuthResult result = await UnifiedAuth.AuthenticateAsync(url, RedirectUrl).ConfigureAwait(false);
		// The state must come back unchanged, so an answer not belonging to this request is
		// refused; the returned error, or "no_code", goes into the OAuthException.
		if (result["state"] != state || result["code"] is not string code)
			throw new OAuthException(new OAuthResponse { error = result["error"] ?? "no_code", error_description = result["error_description"] });

		// The verifier is sent only with the code exchange, letting the server check it against
		// the challenge.
		return await RequestToken(new Dictionary<string, string>
		{
			["grant_type"] = "authorization_code",
			["code"] = code,
			["redirect_uri"] = RedirectUrl,
			["code_verifier"] = verifier,
		}, CancellationToken.None).ConfigureAwait(false);
	}

	async Task RefreshTokenIfNeeded()
	{
		// Refreshes once the token has a minute or less left: expiring at 12:00:30, it is still
		// used at 11:59:29 but refreshed at 11:59:45.
		if (login.expires_on > DateTime.UtcNow.AddMinutes(1))
			return;

		GraphAuthResult refreshed = await RequestToken(new Dictionary<string, string>
		{
			["grant_type"] = "refresh_token",
			["refresh_token"] = login.refresh_token,
		}, CancelToken).ConfigureAwait(false);
		// When the answer carries no new refresh token the old one is kept, otherwise the next
		// refresh would send null.
		refreshed.refresh_token ??= login.refresh_token;
		Store(login = refreshed);
	}

	static async Task<GraphAuthResult> RequestToken(Dictionary<string, string> form, CancellationToken cancelToken)
	{
		// Both grant types need the client id and scopes, so they are added here rather than by
		// each caller.
		form["client_id"] = ClientId;
		form["scope"] = Scopes;
		using HttpResponseMessage response = await Tools.HttpClient.PostAsync(TokenUrl, new FormUrlEncodedContent(form), cancelToken).ConfigureAwait(false);
		// A body that is not JSON leaves token null, so the error then falls back to the HTTP
		// status name.
		GraphAuthResult token = null;
		try
		{
			token = await response.Content.ReadFromJsonAsync(CloudJsonContext.Default.GraphAuthResult, cancelToken).ConfigureAwait(false);
		}
		catch (JsonException)
		{
		}
		if (token?.access_token is null)
			throw new OAuthException(new OAuthResponse { error = token?.error ?? response.StatusCode.ToString(), error_description = token?.error_description });

		// expires_in is relative, e.g. 3600 seconds becomes one hour after now in UTC, which
		// RefreshTokenIfNeeded compares against.
		token.expires_on = DateTime.UtcNow.AddSeconds(token.expires_in);
		return token;
	}

	//----------- Sync operations ------------

	protected override async Task<string> GetUserName()
	{
		GraphUser user = await Request(HttpMethod.Get, Graph + "me?$select=userPrincipalName,mail", null, CloudJsonContext.Default.GraphUser).ConfigureAwait(false);
		// mail is preferred; when it is null the principal name is shown instead.
		return user.mail ?? user.userPrincipalName;
	}

	protected override async Task<DateTimeOffset?> GetRemoteModified(CloudSyncStatus status)
	{
		try
		{
			// One listing of the journal folder finds both the journal and the media index; names
			// are matched against the full paths by prefixing Folder.
			GraphItemList children = await Request(HttpMethod.Get, ItemUrl(Folder) + ":/children?$select=" + ItemFields, null, CloudJsonContext.Default.GraphItemList).ConfigureAwait(false);
			status.DatabaseRecord = children.value.FirstOrDefault(x => Folder + x.name == FileName);
			status.MediaIndexRecord = children.value.FirstOrDefault(x => Folder + x.name == MediaIndexFileName);
		}
		catch (SyncException<GraphError> e) when (e.Error.IsNotFound)
		{
			// A missing folder means neither file exists.
			status.DatabaseRecord = status.MediaIndexRecord = null;
		}
		// Null tells the caller there is no journal in the cloud.
		return status.DatabaseRecord?.LastModified;
	}

	protected override async Task<byte[]> Download(string path, CloudSyncStatus status)
	{
		try
		{
			using HttpResponseMessage response = await Send(HttpMethod.Get, ItemUrl(path) + ":/content", null).ConfigureAwait(false);
			return await response.Content.ReadAsByteArrayAsync(CancelToken).ConfigureAwait(false);
		}
		catch (SyncException<GraphError> e) when (e.Error.IsNotFound)
		{
			// A missing file yields null instead of an exception.
			return null;
		}
	}

	protected override async Task Upload(string path, byte[] data, DateTimeOffset? modified, CloudSyncStatus status)
	{
		GraphDriveItem item;
		// Up to 4 MiB goes in one PUT that replaces any existing file.
		if (data.Length <= SimpleUploadLimit)
		{
			ByteArrayContent content = new(data);
			content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
			item = await Request(HttpMethod.Put, ItemUrl(path) + ":/content?@microsoft.graph.conflictBehavior=replace", content, CloudJsonContext.Default.GraphDriveItem).ConfigureAwait(false);
		}
		else
		{
			item = await UploadInSession(path, data).ConfigureAwait(false);
		}

		// Setting fileSystemInfo makes LastModified report the local modified time rather than the
		// upload time; the patched item replaces the uploaded one.
		if (modified is DateTimeOffset date)
		{
			GraphDriveItem patch = new() { fileSystemInfo = new GraphFileSystemInfo { lastModifiedDateTime = date } };
			item = await Request(HttpMethod.Patch, Graph + "me/drive/items/" + item.id + "?$select=" + ItemFields,
				JsonContent.Create(patch, CloudJsonContext.Default.GraphDriveItem), CloudJsonContext.Default.GraphDriveItem).ConfigureAwait(false);
		}

		// Only the journal and media index are tracked in the status; media uploads leave it
		// unchanged.
		if (path == FileName)
			status.DatabaseRecord = item;
		else if (path == MediaIndexFileName)
			status.MediaIndexRecord = item;
	}

	async Task<GraphDriveItem> UploadInSession(string path, byte[] data)
	{
		using JsonDocument session = await Request(HttpMethod.Post, ItemUrl(path) + ":/createUploadSession",
			new StringContent("{\"item\":{\"@microsoft.graph.conflictBehavior\":\"replace\"}}", Encoding.UTF8, "application/json"), CloudJsonContext.Default.JsonDocument).ConfigureAwait(false);
		string uploadUrl = session.RootElement.GetProperty("uploadUrl").GetString()!;

		// Chunks are 10 MiB; for 25 MiB of data the offsets are 0, 10 and 20 MiB, the last chunk 5
		// MiB long.
		for (int offset = 0; ; offset += ChunkSize)
		{
			int length = Math.Min(ChunkSize, data.Length - offset);
			using HttpRequestMessage request = new(HttpMethod.Put, uploadUrl) { Content = new ByteArrayContent(data, offset, length) };
			// The Content-Range end is inclusive, hence the minus one.
			request.Content.Headers.ContentRange = new ContentRangeHeaderValue(offset, offset + length - 1, data.Length);
			// The session address carries its own authorization.
			using HttpResponseMessage response = await Tools.HttpClient.SendAsync(request, CancelToken).ConfigureAwait(false);
			// Chunk failures throw like Send but get no token refresh or retry.
			if (!response.IsSuccessStatusCode)
				throw await SyncException<GraphError>.FromResponse(response, CloudJsonContext.Default.GraphError, CancelToken).ConfigureAwait(false);
			// Only the last chunk's answer describes the finished item; earlier answers are
			// discarded.
			if (offset + length >= data.Length)
				return await response.Content.ReadFromJsonAsync(CloudJsonContext.Default.GraphDriveItem, CancelToken).ConfigureAwait(false);
		}
	}

	protected override async Task Delete(string path, CloudSyncStatus status)
	{
		try
		{
			using HttpResponseMessage response = await Send(HttpMethod.Delete, ItemUrl(path), null).ConfigureAwait(false);
		}
		catch (SyncException<GraphError> e) when (e.Error.IsNotFound)
		{
		}
		// Deleting the folder clears both records, since both files live inside it.
		if (path == FileName || path == Folder)
			status.DatabaseRecord = null;
		if (path == MediaIndexFileName || path == Folder)
			status.MediaIndexRecord = null;
	}

	protected override async Task<List<string>> ListMediaFolder(CloudSyncStatus status)
	{
		List<string> names = [];
		try
		{
			// Pages hold up to 1000 items and are followed through nextLink until none is
			// returned.
			string url = ItemUrl(MediaFolder) + ":/children?$select=name,file&$top=1000";
			while (url is not null)
			{
				GraphItemList page = await Request(HttpMethod.Get, url, null, CloudJsonContext.Default.GraphItemList).ConfigureAwait(false);
				// Subfolders carry a folder facet and are left out, so only file names are
				// returned.
				names.AddRange(page.value.Where(x => x.folder is null).Select(x => x.name));
				url = page.nextLink;
			}
		}
		catch (SyncException<GraphError> e) when (e.Error.IsNotFound)
		{
		}
		return names;
	}

	protected override async Task EnsureFolders(CloudSyncStatus status)
	{
		// The journal folder is created first because the media folder goes inside it; the media
		// folder's name is the part of MediaFolder after the Folder prefix.
		await CreateFolder(AppRoot, Folder.TrimEnd('/')).ConfigureAwait(false);
		// The trailing colon ends the path segment so that "/children" addresses the folder's
		// children.
		await CreateFolder(ItemUrl(Folder) + ":", MediaFolder[Folder.Length..].TrimEnd('/')).ConfigureAwait(false);
	}

	async Task CreateFolder(string parentUrl, string name)
	{
		try
		{
			// With conflictBehavior fail, an existing folder raises nameAlreadyExists, which is
			// ignored, so repeated calls leave it untouched.
			string body = "{\"name\":" + JsonSerializer.Serialize(name, CloudJsonContext.Default.String) + ",\"folder\":{},\"@microsoft.graph.conflictBehavior\":\"fail\"}";
			using HttpResponseMessage response = await Send(HttpMethod.Post, parentUrl + "/children", new StringContent(body, Encoding.UTF8, "application/json")).ConfigureAwait(false);
		}
		catch (SyncException<GraphError> e) when (e.Error.error?.code == "nameAlreadyExists")
		{
		}
	}

	/// <summary>The Graph address of the item at a path in the app's folder ("approot:/Diarium/...").</summary>
	static string ItemUrl(string path)
	{
		// Each segment is escaped alone so slashes stay separators; the trailing slash is trimmed
		// so folder paths address the folder itself, e.g. "Diarium/" gives approot:/Diarium.
		return AppRoot + ":/" + string.Join("/", path.TrimEnd('/').Split('/').Select(System.Uri.EscapeDataString));
	}

	async Task<T> Request<T>(HttpMethod method, string url, HttpContent content, JsonTypeInfo<T> typeInfo)
	{
		using HttpResponseMessage response = await Send(method, url, content).ConfigureAwait(false);
		// The response is disposed only after its body has been read.
		return await response.Content.ReadFromJsonAsync(typeInfo, CancelToken).ConfigureAwait(false);
	}

	/// <summary>
	/// An authorized Graph request; an error answer throws SyncException&lt;GraphError&gt;. A refused access
	/// token is refreshed and the request sent once more; refused again, it throws AuthException.
	/// </summary>
	async Task<HttpResponseMessage> Send(HttpMethod method, string url, HttpContent content, bool retried = false)
	{
		// Every request checks the expiry first, so long syncs keep a valid token.
		await RefreshTokenIfNeeded().ConfigureAwait(false);

		using HttpRequestMessage request = new(method, url) { Content = content };
		request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", login.access_token);
		HttpResponseMessage response = await Tools.HttpClient.SendAsync(request, CancelToken).ConfigureAwait(false);
		// Every answer, errors included, reports its server time.
		SyncFeedbackHost.NoteServerTime(response);
		if (response.IsSuccessStatusCode)
			return response;

		// Only bodiless requests are retried: disposing the first request also disposes its
		// content, so it could not be sent again.
		if (response.StatusCode == HttpStatusCode.Unauthorized && !retried && content is null)
		{
			response.Dispose();
			// Forcing the expiry into the past makes the repeated Send refresh the token before
			// sending.
			login.expires_on = DateTime.MinValue;
			return await Send(method, url, null, retried: true).ConfigureAwait(false);
		}

		using (response)
		{
			// A second refusal after a fresh token means the sign-in itself is no longer valid.
			if (response.StatusCode == HttpStatusCode.Unauthorized && retried)
				throw new AuthException(await response.Content.ReadAsStringAsync(CancelToken).ConfigureAwait(false));
			// A full drive becomes an HttpRequestException carrying status 507 instead of a Graph
			// error.
			if (response.StatusCode == HttpStatusCode.InsufficientStorage)
				throw new HttpRequestException("Insufficient storage", null, HttpStatusCode.InsufficientStorage);
			throw await SyncException<GraphError>.FromResponse(response, CloudJsonContext.Default.GraphError, CancelToken).ConfigureAwait(false);
		}
	}
}

/// <summary>A OneDrive item as Graph describes it.</summary>
sealed class GraphDriveItem : ICloudRecord
{
	public string id { get; set; }
	public string name { get; set; }
	public DateTimeOffset? lastModifiedDateTime { get; set; }
	public GraphFileSystemInfo fileSystemInfo { get; set; }
	/// <summary>Set for folders only.</summary>
	public JsonElement? folder { get; set; }

	string ICloudRecord.Id => id;
	string ICloudRecord.Name => name;
	/// <summary>The modified time the sync set, else the service's.</summary>
	DateTimeOffset ICloudRecord.LastModified => fileSystemInfo?.lastModifiedDateTime ?? lastModifiedDateTime ?? DateTimeOffset.UnixEpoch;
}

sealed class GraphFileSystemInfo
{
	public DateTimeOffset? lastModifiedDateTime { get; set; }
}

sealed class GraphItemList
{
	/// <summary>
	/// Starts empty, so an answer without "value" yields an empty list instead of null.
	/// </summary>
	public List<GraphDriveItem> value { get; set; } = [];

	/// <summary>
	/// Null on the last page, which ends the paging loop in ListMediaFolder.
	/// </summary>
	[JsonPropertyName("@odata.nextLink")]
	public string nextLink { get; set; }
}

sealed class GraphUser
{
	public string userPrincipalName { get; set; }
	public string mail { get; set; }
}

/// <summary>A Graph error answer: {"error": {"code": "itemNotFound", "message": "..."}}.</summary>
sealed class GraphError : ICloudSyncError
{
	public GraphInnerError error { get; set; }

	[JsonIgnore]
	public bool IsNotFound => error?.code == "itemNotFound";

	[JsonIgnore]
	public string Message => error?.code + ": " + error?.message;
}

sealed class GraphInnerError
{
	public string code { get; set; }
	public string message { get; set; }
}
