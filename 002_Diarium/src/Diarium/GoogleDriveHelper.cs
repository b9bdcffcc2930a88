/*
 * Syncs the journal and its media with Google Drive through the REST v3 API, and also signs in to
 * Google for other callers. AuthenticateAsync gets a code in the browser and trades it for tokens,
 * RefreshTokenIfNeeded renews the access token in place, and Send attaches the token to each
 * request and retries once on 401. The sync overrides resolve each path to a Drive file id through
 * a GoogleDriveFiles object, loaded once per instance or taken from the status, plus the mediaIds
 * map. Upload and Delete update those caches so later lookups need no new query. The static
 * credentials are shared by every instance.
 */
using System.Collections.Concurrent;
using System.Net.Http;
using System.Text.Json.Serialization.Metadata;
using System.Threading;
using Google.Apis.Auth.OAuth2.Requests;
using MeltaRo;
using Xamarin.Auth;
using Xamarin.Essentials;

namespace Diarium;

/// <summary>
/// Cloud sync with Google Drive (REST v3), the journal in the folder "Diarium" of the user's drive,
/// each file found by name in its parent folder; the journal's modified time is the file property
/// clientModifiedDate. Also the Google sign-in (through XamarinCodeReceiver and the redirect to
/// GoogleAuthInterceptor) and the authorized requests the Google Fit feed makes.
/// </summary>
sealed class GoogleDriveHelper : CloudStorageHelper
{
	/// <summary>
	/// Combined with ".apps.googleusercontent.com" wherever Google expects the client id.
	/// </summary>
	public const string ClientId = "YOUR-GOOGLE-CLIENT-ID";
	const string TokenUrl = "https://accounts.google.com/o/oauth2/token";
	const string AuthorizationUrl = "https://accounts.google.com/o/oauth2/v2/auth";
	const string DriveScope = "https://www.googleapis.com/auth/drive.file";
	const string DriveApi = "https://www.googleapis.com/drive/v3/";
	const string UploadApi = "https://www.googleapis.com/upload/drive/v3/";
	const string FolderMimeType = "application/vnd.google-apps.folder";
	const string ModifiedDateProperty = "clientModifiedDate";
	/// <summary>
	/// The fields asked for on each file: properties carries the modified date, and parents the
	/// folder.
	/// </summary>
	const string FileFields = "id,name,mimeType,parents,properties";

	/// <summary>The signed-in Drive account; dropped when the login is reset.</summary>
	static GoogleOAuthResponse credentials;

	/// <summary>
	/// Guards filesTask so that concurrent callers share one load of the file listing rather than
	/// each starting their own.
	/// </summary>
	readonly object filesLock = new();
	Task<GoogleDriveFiles> filesTask;
	/// <summary>Attachment ids by file name, from the media folder's listing.</summary>
	readonly ConcurrentDictionary<string, string> mediaIds = new();

	protected override string SyncedTimestamp_Key => Settings.SyncedTimestamp_GoogleDriveKey;
	protected override string SyncedTimestampCloud_Key => Settings.SyncedTimestampCloud_GoogleDriveKey;

	public override string CredentialsID => "GoogleDrive";

	protected override string Folder => "Diarium/";

	/// <summary>
	/// Drops only the copy in memory; EnsureLogin reads the stored copy again from SecureStorage.
	/// </summary>
	public override void ClearCachedLogin()
	{
		credentials = null;
	}

	//----------- Sign-in and requests ------------

	/// <summary>
	/// Signs in to Google for the scope in the browser and stores the tokens under vaultId (also in
	/// Service, where RefreshTokenIfNeeded keeps them). Throws SyncUserCancelException when the
	/// sign-in is cancelled.
	/// </summary>
	public static async Task<GoogleOAuthResponse> AuthenticateAsync(string scope, string vaultId)
	{
		// The receiver opens the browser on the current activity; EnsureLogin calls this method on
		// the main thread.
		XamarinCodeReceiver receiver = new(ClientId, null, scope, MeltaRo.Platform.CurrentActivity);
		Google.Apis.Auth.OAuth2.Responses.AuthorizationCodeResponseUrl code;
		try
		{
			code = await receiver.ReceiveCodeAsync(new AuthorizationCodeRequestUrl(new System.Uri(AuthorizationUrl))
			{
				ClientId = ClientId + ".apps.googleusercontent.com",
				Scope = scope,
				RedirectUri = receiver.RedirectUri,
			}, CancellationToken.None);
		}
		catch (AuthException e) when (e.Message == "UserCancel")
		{
			// Only a cancel by the user is translated; other sign-in failures pass through.
			throw new SyncUserCancelException();
		}

		GoogleOAuthResponse response = await RequestToken(new Dictionary<string, string>
		{
			["grant_type"] = "authorization_code",
			["code"] = code.Code,
			["redirect_uri"] = receiver.RedirectUri,
			["client_id"] = ClientId + ".apps.googleusercontent.com",
		}, CancellationToken.None).ConfigureAwait(false);

		// A token answer without a scope keeps the requested one, and setting Service makes Store
		// write under vaultId.
		response.scope ??= scope;
		response.Service = vaultId;
		Store(response);
		return response;
	}

	/// <summary>
	/// Gets a new access token with the refresh token when the current one expires within a minute,
	/// and stores the tokens under credentials.Service.
	/// </summary>
	public static async Task RefreshTokenIfNeeded(GoogleOAuthResponse credentials, CancellationToken cancelToken = default)
	{
		// Refreshes when expiry is a minute or less away. With expires_at at 12:00:30 UTC and the
		// time now 11:59:45, the token is renewed.
		if (credentials.expires_at > DateTime.UtcNow.AddMinutes(1))
			return;

		GoogleOAuthResponse response = await RequestToken(new Dictionary<string, string>
		{
			["grant_type"] = "refresh_token",
			["refresh_token"] = credentials.refresh_token,
			["client_id"] = ClientId + ".apps.googleusercontent.com",
		}, cancelToken).ConfigureAwait(false);

		// Updates the caller's object in place, so every holder of it, the static credentials
		// included, sees the new token. The refresh token is replaced only when the answer sends a
		// new one.
		credentials.access_token = response.access_token;
		credentials.expires_in = response.expires_in;
		credentials.expires_at = response.expires_at;
		if (response.refresh_token != null)
			credentials.refresh_token = response.refresh_token;
		Store(credentials);
	}

	/// <summary>
	/// An authorized request to a Google API, its JSON answer read as T. An expired access token is
	/// refreshed and the request sent once more; an error answer throws SyncException&lt;GoogleError&gt;.
	/// </summary>
	public static async Task<T> SendRequest<T>(HttpMethod method, string url, GoogleOAuthResponse credentials, JsonTypeInfo<T> typeInfo, HttpContent content = null, CancellationToken cancelToken = default)
	{
		using HttpResponseMessage response = await Send(method, url, credentials, content, cancelToken).ConfigureAwait(false);
		// A null typeInfo returns default once the request has succeeded, without reading the
		// body.
		if (typeInfo is null)
			return default;
		return await response.Content.ReadFromJsonAsync(typeInfo, cancelToken).ConfigureAwait(false);
	}

	static async Task<HttpResponseMessage> Send(HttpMethod method, string url, GoogleOAuthResponse credentials, HttpContent content, CancellationToken cancelToken, bool retried = false)
	{
		// The refresh check runs before every attempt. On the retry below it always renews,
		// because expires_at was set to MinValue.
		await RefreshTokenIfNeeded(credentials, cancelToken).ConfigureAwait(false);

		using HttpRequestMessage request = new(method, url) { Content = content };
		request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", credentials.access_token);
		HttpResponseMessage response = await Tools.HttpClient.SendAsync(request, cancelToken).ConfigureAwait(false);
		// Every answer, successful or not, is handed to NoteServerTime.
		SyncFeedbackHost.NoteServerTime(response);
		// On success the caller owns the response and disposes it.
		if (response.IsSuccessStatusCode)
			return response;

		// Retries once on 401, and only for requests without a body: disposing the request
		// disposes its content, so that content cannot be sent again.
		if (response.StatusCode == HttpStatusCode.Unauthorized && !retried && credentials.refresh_token != null && content is null)
		{
			response.Dispose();
			credentials.expires_at = DateTime.MinValue;
			return await Send(method, url, credentials, null, cancelToken, retried: true).ConfigureAwait(false);
		}

		// An error answer is turned into SyncException<GoogleError> from its body, and the
		// response is disposed.
		using (response)
			throw await SyncException<GoogleError>.FromResponse(response, CloudJsonContext.Default.GoogleError, cancelToken).ConfigureAwait(false);
	}

	static async Task<GoogleOAuthResponse> RequestToken(Dictionary<string, string> form, CancellationToken cancelToken)
	{
		using HttpResponseMessage response = await Tools.HttpClient.PostAsync(TokenUrl, new FormUrlEncodedContent(form), cancelToken).ConfigureAwait(false);
		// An answer that isn't JSON leaves token null. A GoogleOAuthResponse with the HTTP status
		// as its error then reaches ThrowIfAccessTokenMissing.
		GoogleOAuthResponse token = null;
		try
		{
			token = await response.Content.ReadFromJsonAsync(CloudJsonContext.Default.GoogleOAuthResponse, cancelToken).ConfigureAwait(false);
		}
		catch (JsonException)
		{
		}
		token ??= new GoogleOAuthResponse { error = response.StatusCode.ToString() };
		token.ThrowIfAccessTokenMissing();
		// An expires_in of 3600 gives an expiry of UtcNow plus one hour.
		token.expires_at = DateTime.UtcNow.AddSeconds(token.expires_in);
		return token;
	}

	static void Store(GoogleOAuthResponse response)
	{
		// Tokens without a Service are kept only in memory.
		if (response.Service != null)
			SecureStorage.Set(response.Service, JsonSerializer.Serialize(response, CloudJsonContext.Default.GoogleOAuthResponse));
	}

	//----------- Sync operations ------------

	protected override async Task<bool> EnsureLogin(bool interactive)
	{
		// Loaded from SecureStorage once and then kept in the static field. Without stored tokens,
		// a silent login returns false and an interactive one starts the browser sign-in.
		credentials ??= SecureStorage.Get(CredentialsID) is string json ? JsonSerializer.Deserialize(json, CloudJsonContext.Default.GoogleOAuthResponse) : null;
		if (credentials is null)
		{
			if (!interactive)
				return false;
			credentials = await MainThread.InvokeOnMainThreadAsync(() => AuthenticateAsync(DriveScope, CredentialsID));
		}
		// Forces the Drive key so that refreshes of these tokens are stored under CredentialsID.
		credentials.Service = CredentialsID;
		await RefreshTokenIfNeeded(credentials, CancelToken).ConfigureAwait(false);
		return true;
	}

	protected override async Task<string> GetUserName()
	{
		// The fields parameter limits the answer to the account's email address.
		return (await SendRequest(HttpMethod.Get, DriveApi + "about?fields=user(emailAddress)", credentials, CloudJsonContext.Default.GoogleAbout, cancelToken: CancelToken).ConfigureAwait(false)).user.emailAddress;
	}

	protected override async Task<DateTimeOffset?> GetRemoteModified(CloudSyncStatus status)
	{
		GoogleDriveFiles files = await GetFiles(status).ConfigureAwait(false);
		// Null means the drive holds no journal yet.
		if (files.RemoteFile is null)
			return null;

		// A journal without the property was not written by this sync: taken as old.
		return files.RemoteFile.properties?.TryGetValue(ModifiedDateProperty, out string date) == true
			? DateTimeOffset.ParseExact(date, "o", CultureInfo.InvariantCulture)
			: DateTimeOffset.UnixEpoch;
	}

	protected override async Task<byte[]> Download(string path, CloudSyncStatus status)
	{
		// Returns null for a file that isn't known, and also when Drive answers 404 because the
		// file went away after the listing.
		if (await FindFile(path, status).ConfigureAwait(false) is not string id)
			return null;

		try
		{
			using HttpResponseMessage response = await Send(HttpMethod.Get, DriveApi + "files/" + id + "?alt=media", credentials, null, CancelToken).ConfigureAwait(false);
			return await response.Content.ReadAsByteArrayAsync(CancelToken).ConfigureAwait(false);
		}
		catch (SyncException<GoogleError> e) when (e.Error?.error?.code == 404)
		{
			return null;
		}
	}

	protected override async Task Upload(string path, byte[] data, DateTimeOffset? modified, CloudSyncStatus status)
	{
		GoogleDriveFiles files = await GetFiles(status).ConfigureAwait(false);
		bool isMedia = path.StartsWith(MediaFolder);
		GFile parent = isMedia ? files.MediaFolder : files.DiariumFolder;
		string existing = await FindFile(path, status).ConfigureAwait(false);

		// parents is sent only when creating, so an update leaves the file in its folder. The name
		// is the path minus its folder prefix, such as "Diarium/" for files outside the media
		// folder.
		GFile metadata = new()
		{
			name = path[(isMedia ? MediaFolder : Folder).Length..],
			parents = existing is null ? [parent.id!] : null,
			properties = modified is DateTimeOffset date ? new Dictionary<string, string> { [ModifiedDateProperty] = date.ToString("o", CultureInfo.InvariantCulture) } : null,
		};
		// A multipart/related upload: the metadata as JSON first, then the bytes.
		MultipartContent content = new("related")
		{
			new StringContent(JsonSerializer.Serialize(metadata, CloudJsonContext.Default.GFile), Encoding.UTF8, "application/json"),
			new ByteArrayContent(data) { Headers = { ContentType = new MediaTypeHeaderValue("application/octet-stream") } },
		};

		// POST creates a new file; PATCH replaces the content and metadata of the existing id.
		GFile file = existing is null
			? await SendRequest(HttpMethod.Post, UploadApi + "files?uploadType=multipart&fields=" + FileFields, credentials, CloudJsonContext.Default.GFile, content, CancelToken).ConfigureAwait(false)
			: await SendRequest(HttpMethod.Patch, UploadApi + "files/" + existing + "?uploadType=multipart&fields=" + FileFields, credentials, CloudJsonContext.Default.GFile, content, CancelToken).ConfigureAwait(false);

		// Keeps the caches in step with the drive so later FindFile calls need no query.
		if (path == FileName)
			files.RemoteFile = file;
		else if (path == MediaIndexFileName)
			files.MediaIndexFile = file;
		else if (isMedia)
			mediaIds[file.name!] = file.id!;
	}

	protected override async Task Delete(string path, CloudSyncStatus status)
	{
		if (await FindFile(path, status).ConfigureAwait(false) is not string id)
			return;

		// A 404 counts as already deleted.
		try
		{
			using HttpResponseMessage response = await Send(HttpMethod.Delete, DriveApi + "files/" + id, credentials, null, CancelToken).ConfigureAwait(false);
		}
		catch (SyncException<GoogleError> e) when (e.Error?.error?.code == 404)
		{
		}

		GoogleDriveFiles files = await GetFiles(status).ConfigureAwait(false);
		// Deleting the app folder forgets it together with the media folder, the journal and the
		// media index.
		if (path == Folder)
			files.DiariumFolder = files.MediaFolder = files.RemoteFile = files.MediaIndexFile = null;
		else if (path == FileName)
			files.RemoteFile = null;
		else if (path == MediaIndexFileName)
			files.MediaIndexFile = null;
		else
			mediaIds.TryRemove(path[MediaFolder.Length..], out _);
	}

	protected override async Task<List<string>> ListMediaFolder(CloudSyncStatus status)
	{
		GoogleDriveFiles files = await GetFiles(status).ConfigureAwait(false);
		// A drive with no media folder yet gives an empty list.
		if (files.MediaFolder is null)
			return [];

		List<GFile> media = await ListFiles($"'{files.MediaFolder.id}' in parents and trashed = false").ConfigureAwait(false);
		// The listing refreshes mediaIds for every media file, so FindFile can answer from the
		// map.
		foreach (GFile file in media)
			mediaIds[file.name!] = file.id!;
		return media.Select(x => x.name!).ToList();
	}

	protected override async Task EnsureFolders(CloudSyncStatus status)
	{
		GoogleDriveFiles files = await GetFiles(status).ConfigureAwait(false);
		// The app folder comes first because the media folder is created inside it, named by the
		// part of MediaFolder after Folder.
		files.DiariumFolder ??= await CreateFolder(Folder.TrimEnd('/'), "root").ConfigureAwait(false);
		files.MediaFolder ??= await CreateFolder(MediaFolder[Folder.Length..].TrimEnd('/'), files.DiariumFolder.id!).ConfigureAwait(false);
	}

	Task<GFile> CreateFolder(string name, string parentId)
	{
		GFile folder = new() { name = name, mimeType = FolderMimeType, parents = [parentId] };
		return SendRequest(HttpMethod.Post, DriveApi + "files?fields=" + FileFields, credentials, CloudJsonContext.Default.GFile,
			new StringContent(JsonSerializer.Serialize(folder, CloudJsonContext.Default.GFile), Encoding.UTF8, "application/json"), CancelToken);
	}

	/// <summary>The app's folders and files in the drive, looked up once per run (or taken from the status).</summary>
	Task<GoogleDriveFiles> GetFiles(CloudSyncStatus status)
	{
		// The first call decides: the status's files when it has them, otherwise one LoadFiles
		// whose task every later call shares.
		lock (filesLock)
			return filesTask ??= status.Files is GoogleDriveFiles known ? Task.FromResult(known) : LoadFiles(status);
	}

	async Task<GoogleDriveFiles> LoadFiles(CloudSyncStatus status)
	{
		GoogleDriveFiles files = new()
		{
			DiariumFolder = (await ListFiles($"name = '{Folder.TrimEnd('/')}' and mimeType = '{FolderMimeType}' and 'root' in parents and trashed = false").ConfigureAwait(false)).FirstOrDefault(),
		};
		if (files.DiariumFolder is not null)
		{
			foreach (GFile file in await ListFiles($"'{files.DiariumFolder.id}' in parents and trashed = false").ConfigureAwait(false))
			{
				// Subfolders get a trailing slash so they compare with MediaFolder. Only direct
				// children of the app folder are looked at.
				string path = Folder + file.name + (file.mimeType == FolderMimeType ? "/" : "");
				if (path == FileName)
					files.RemoteFile = file;
				else if (path == MediaIndexFileName)
					files.MediaIndexFile = file;
				else if (path == MediaFolder)
					files.MediaFolder = file;
			}
		}
		// Recorded in the status, which GetFiles consults before loading.
		status.Files = files;
		return files;
	}

	/// <summary>The id of the file at the path; null when it does not exist.</summary>
	async Task<string> FindFile(string path, CloudSyncStatus status)
	{
		GoogleDriveFiles files = await GetFiles(status).ConfigureAwait(false);
		if (path == Folder)
			return files.DiariumFolder?.id;
		if (path == FileName)
			return files.RemoteFile?.id;
		if (path == MediaIndexFileName)
			return files.MediaIndexFile?.id;

		bool isMedia = path.StartsWith(MediaFolder);
		string name = path[(isMedia ? MediaFolder : Folder).Length..];
		// Media names are looked up in mediaIds first; any other path falls through to a query in
		// its parent folder.
		if (isMedia && mediaIds.TryGetValue(name, out string id))
			return id;

		GFile parent = isMedia ? files.MediaFolder : files.DiariumFolder;
		if (parent is null)
			return null;

		// Backslashes and single quotes are escaped for the Drive query, so a name such as
		// it's.jpg becomes it\'s.jpg. The first match wins.
		GFile file = (await ListFiles($"name = '{name.Replace("\\", "\\\\").Replace("'", "\\'")}' and '{parent.id}' in parents and trashed = false").ConfigureAwait(false)).FirstOrDefault();
		// A found media id is remembered for the next lookup.
		if (isMedia && file is not null)
			mediaIds[name] = file.id!;
		return file?.id;
	}

	async Task<List<GFile>> ListFiles(string query)
	{
		List<GFile> result = [];
		string pageToken = null;
		do
		{
			// Pages of up to 1000 files are read and joined until an answer carries no
			// nextPageToken.
			string url = DriveApi + "files?pageSize=1000&fields=nextPageToken,files(" + FileFields + ")&q=" + System.Uri.EscapeDataString(query)
				+ (pageToken is null ? "" : "&pageToken=" + System.Uri.EscapeDataString(pageToken));
			GoogleFileList list = await SendRequest(HttpMethod.Get, url, credentials, CloudJsonContext.Default.GoogleFileList, cancelToken: CancelToken).ConfigureAwait(false);
			result.AddRange(list.files);
			pageToken = list.nextPageToken;
		}
		while (pageToken is not null);
		return result;
	}
}
