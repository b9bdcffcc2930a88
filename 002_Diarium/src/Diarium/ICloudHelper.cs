/*
 * Implements the cloud storage base class's login, lookup, download, upload, delete and listing
 * steps for iCloud, and every one of them goes through Request. The sync status object is cast to
 * ICloudSyncStatus and used as a cache between calls: GetRemoteModified and Upload store asset
 * download addresses there, and Download reads them to skip a second lookup. The static
 * webAuthToken is set by EnsureLogin and added to each request that follows, so EnsureLogin has to
 * succeed before the other operations can reach the private database.
 */
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Threading;
using MeltaRo;
using Xamarin.Auth;
using Xamarin.Essentials;

namespace Diarium;

/// <summary>
/// Cloud sync with iCloud over CloudKit Web Services, in the private database of the app's
/// container: each file is a record of type DiariumFile (recordName from the path) with the path
/// (name), its folder (folder), the data as an asset (file) and, for the journal, the modified
/// time the sync set (MyModifiedDate). Without a login CloudKit answers with the address of its
/// sign-in page (ICloudException.redirectURL), which opens through UnifiedAuth and returns with
/// the web auth token (through FeedAuthInterceptor).
/// </summary>
sealed class ICloudHelper : CloudStorageHelper
{
	const string ContainerId = "iCloud.zenvafen.Diarium";
	const string ApiToken = "YOUR_CLOUDKIT_API_TOKEN";
	const string CallbackUrl = "zenvafen.diarium://icloud_callback";
	const string Database = "https://api.apple-cloudkit.com/database/1/" + ContainerId + "/production/private/";
	const string RecordType = "DiariumFile";

	/// <summary>
	/// Static, so every instance shares one login; a null value makes Request send no auth token,
	/// and that is what gets CloudKit to answer with its sign-in page.
	/// </summary>
	static string webAuthToken;

	protected override string SyncedTimestamp_Key => Settings.SyncedTimestamp_iCloudKey;
	protected override string SyncedTimestampCloud_Key => Settings.SyncedTimestampCloud_iCloudKey;

	public override string CredentialsID => "iCloud";

	protected override string Folder => "Diarium/";

	public override void ClearCachedLogin()
	{
		// Only the in-memory copy is dropped, and SecureStorage keeps its entry, so the next
		// EnsureLogin reads the same token back from there.
		webAuthToken = null;
	}

	protected override CloudSyncStatus CreateStatus()
	{
		return new ICloudSyncStatus();
	}

	//----------- Login ------------

	protected override async Task<bool> EnsureLogin(bool interactive)
	{
		// Memory comes first, then SecureStorage; the stored token is accepted without being
		// checked here, and if CloudKit refuses it later, Request throws AuthException.
		webAuthToken ??= SecureStorage.Get(CredentialsID);
		if (webAuthToken is not null)
			return true;
		if (!interactive)
			return false;

		// Asked without a login, CloudKit names its sign-in page.
		try
		{
			using JsonDocument caller = await Request(HttpMethod.Get, "users/caller", null).ConfigureAwait(false);
			// Reached only when the unauthenticated call succeeds or fails with no redirectURL;
			// the catch filter lets this exception through to the caller.
			throw new ICloudException { serverErrorCode = "AUTHENTICATION_REQUIRED", reason = "no sign-in page given" };
		}
		catch (ICloudException e) when (e.redirectURL is string signInUrl)
		{
			// Runs on the main thread because the sign-in page opens UI.
			AuthResult result = await MainThread.InvokeOnMainThreadAsync(() => UnifiedAuth.AuthenticateAsync(signInUrl, CallbackUrl, CancelToken));
			// A callback without ckWebAuthToken counts as the user cancelling.
			webAuthToken = result["ckWebAuthToken"] ?? throw new AuthException("UserCancel");
			SecureStorage.Set(CredentialsID, webAuthToken);
			return true;
		}
	}

	//----------- Sync operations ------------

	protected override async Task<string> GetUserName()
	{
		using JsonDocument caller = await Request(HttpMethod.Get, "users/caller", null).ConfigureAwait(false);
		return caller.RootElement.TryGetProperty("emailAddress", out JsonElement email) ? email.GetString()
			: caller.RootElement.GetProperty("userRecordName").GetString();
	}

	protected override async Task<DateTimeOffset?> GetRemoteModified(CloudSyncStatus status)
	{
		ICloudSyncStatus iCloudStatus = (ICloudSyncStatus)status;
		// One lookup request returns both records in the order asked: index 0 is the journal and
		// index 1 is the media index.
		List<JsonElement?> records = await Lookup(FileName, MediaIndexFileName).ConfigureAwait(false);

		// The index address is cached even when the journal record is missing, so Download can
		// still use it.
		if (records[1] is JsonElement index)
			iCloudStatus.MediaIndexDownloadUrl = DownloadUrl(index);

		if (records[0] is not JsonElement database)
			return null;

		iCloudStatus.DownloadUrl = DownloadUrl(database);
		// Comparing the null-conditional result with true covers both a missing asset field and a
		// missing size, and either gives null.
		iCloudStatus.RemoteFileSize = Field(database, "file")?.TryGetProperty("size", out JsonElement size) == true ? size.GetInt64() : null;
		// Falls back to CloudKit's own modification timestamp for records saved without
		// MyModifiedDate.
		iCloudStatus.MyModifiedDate = Field(database, "MyModifiedDate") is JsonElement modified
			? DateTimeOffset.FromUnixTimeMilliseconds(modified.GetInt64())
			: DateTimeOffset.FromUnixTimeMilliseconds(database.GetProperty("modified").GetProperty("timestamp").GetInt64());
		return iCloudStatus.MyModifiedDate;
	}

	protected override async Task<byte[]> Download(string path, CloudSyncStatus status)
	{
		ICloudSyncStatus iCloudStatus = (ICloudSyncStatus)status;
		// Cached addresses exist only for the journal and the media index; any other path, or a
		// cached null, needs its own lookup.
		string url = path == FileName ? iCloudStatus.DownloadUrl : path == MediaIndexFileName ? iCloudStatus.MediaIndexDownloadUrl : null;
		if (url is null && (await Lookup(path).ConfigureAwait(false))[0] is JsonElement record)
			url = DownloadUrl(record);
		if (url is null)
			return null;

		// Asset addresses carry their own authorization.
		using HttpResponseMessage response = await Tools.HttpClient.GetAsync(url.Replace("${f}", System.Uri.EscapeDataString(Path.GetFileName(path))), CancelToken).ConfigureAwait(false);
		// A vanished asset reads as no file, not as an error.
		if (response.StatusCode == HttpStatusCode.NotFound)
			return null;
		response.EnsureSuccessStatusCode();
		return await response.Content.ReadAsByteArrayAsync(CancelToken).ConfigureAwait(false);
	}

	protected override async Task Upload(string path, byte[] data, DateTimeOffset? modified, CloudSyncStatus status)
	{
		// The asset goes up first, to the address CloudKit gives for the record's field.
		JsonObject tokenRequest = new() { ["tokens"] = new JsonArray(new JsonObject { ["recordType"] = RecordType, ["fieldName"] = "file", ["recordName"] = RecordName(path) }) };
		// The token request names the record and field the asset will belong to, and the reply
		// carries a single upload address.
		string uploadUrl;
		using (JsonDocument tokens = await Request(HttpMethod.Post, "assets/upload", tokenRequest).ConfigureAwait(false))
			uploadUrl = tokens.RootElement.GetProperty("tokens")[0].GetProperty("url").GetString()!;

		ByteArrayContent content = new(data);
		content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
		JsonNode asset;
		using (HttpResponseMessage response = await Tools.HttpClient.PostAsync(uploadUrl, content, CancelToken).ConfigureAwait(false))
		{
			response.EnsureSuccessStatusCode();
			// DeepClone detaches the node from the parsed response; a JsonNode that already has a
			// parent can't be placed under the new fields object.
			asset = JsonNode.Parse(await response.Content.ReadAsStringAsync(CancelToken).ConfigureAwait(false))!["singleFile"]!.DeepClone();
		}

		// folder keeps the path up to and including its last slash, so "Diarium/media/a.jpg" gives
		// "Diarium/media/", and a path with no slash gives "".
		JsonObject fields = new()
		{
			["name"] = new JsonObject { ["value"] = path },
			["folder"] = new JsonObject { ["value"] = path[..(path.LastIndexOf('/') + 1)] },
			["file"] = new JsonObject { ["value"] = asset },
		};
		if (modified is DateTimeOffset date)
			fields["MyModifiedDate"] = new JsonObject { ["value"] = date.ToUnixTimeMilliseconds() };

		using JsonDocument result = await Modify("forceReplace", new JsonObject { ["recordName"] = RecordName(path), ["recordType"] = RecordType, ["fields"] = fields }).ConfigureAwait(false);
		// Modify has already thrown on a per-record error, so records[0] here is the saved record
		// and holds the new asset address.
		JsonElement saved = result.RootElement.GetProperty("records")[0];
		// Only the journal's values are cached in the status, so that a following Download of
		// FileName uses the new address without another lookup.
		if (path == FileName && status is ICloudSyncStatus iCloudStatus)
		{
			iCloudStatus.DownloadUrl = DownloadUrl(saved);
			iCloudStatus.RemoteFileSize = data.Length;
			iCloudStatus.MyModifiedDate = modified;
		}
	}

	protected override async Task Delete(string path, CloudSyncStatus status)
	{
		// A folder goes with every record under it.
		List<string> paths = path.EndsWith('/') ? (await QueryNames(path, prefix: true).ConfigureAwait(false)) : [path];
		// Operations go out in batches of 200 with atomic false, so one record that fails doesn't
		// roll back the rest of its batch.
		foreach (string[] chunk in paths.Chunk(200))
		{
			JsonArray operations = new(chunk.Select(p => (JsonNode)new JsonObject
			{
				["operationType"] = "forceDelete",
				["record"] = new JsonObject { ["recordName"] = RecordName(p) },
			}).ToArray());
			using JsonDocument result = await Request(HttpMethod.Post, "records/modify", new JsonObject { ["operations"] = operations, ["atomic"] = false }).ConfigureAwait(false);
		}
	}

	protected override async Task<List<string>> ListMediaFolder(CloudSyncStatus status)
	{
		// EQUALS matches only records filed directly in MediaFolder; cutting off its length leaves
		// names relative to it.
		return (await QueryNames(MediaFolder, prefix: false).ConfigureAwait(false)).Select(p => p[MediaFolder.Length..]).ToList();
	}

	/// <summary>CloudKit has no folders: a record's folder is one of its fields.</summary>
	protected override Task EnsureFolders(CloudSyncStatus status)
	{
		return Task.CompletedTask;
	}

	//----------- CloudKit ------------

	/// <summary>Record names can't hold "/", so the path's slashes become dots.</summary>
	static string RecordName(string path)
	{
		// For example, "Diarium/media/a.jpg" becomes "Diarium.media.a.jpg".
		return path.Replace('/', '.');
	}

	static JsonElement? Field(JsonElement record, string name)
	{
		// Null when the record has no fields or lacks this field; a field present without "value"
		// throws.
		return record.TryGetProperty("fields", out JsonElement fields) && fields.TryGetProperty(name, out JsonElement field) ? field.GetProperty("value") : null;
	}

	static string DownloadUrl(JsonElement record)
	{
		// Null for a record without an asset field or without a downloadURL in it.
		return Field(record, "file")?.TryGetProperty("downloadURL", out JsonElement url) == true ? url.GetString() : null;
	}

	/// <summary>The records of the paths, in order; null where there is none.</summary>
	async Task<List<JsonElement?>> Lookup(params string[] paths)
	{
		JsonObject body = new() { ["records"] = new JsonArray(paths.Select(p => (JsonNode)new JsonObject { ["recordName"] = RecordName(p) }).ToArray()) };
		using JsonDocument result = await Request(HttpMethod.Post, "records/lookup", body).ConfigureAwait(false);
		// Clone keeps each element valid after the document is disposed; a per-record
		// serverErrorCode (such as a record not found) becomes null, so positions still match the
		// paths.
		return result.RootElement.GetProperty("records").EnumerateArray()
			.Select(r => r.TryGetProperty("serverErrorCode", out _) ? (JsonElement?)null : r.Clone())
			.ToList();
	}

	/// <summary>The paths of the records in a folder (prefix: also in its subfolders).</summary>
	async Task<List<string>> QueryNames(string folder, bool prefix)
	{
		List<string> names = [];
		// Pages are fetched until CloudKit stops returning a continuationMarker; asking only for
		// "name" keeps each page small.
		string marker = null;
		do
		{
			JsonObject body = new()
			{
				["query"] = new JsonObject
				{
					["recordType"] = RecordType,
					["filterBy"] = new JsonArray(new JsonObject
					{
						["fieldName"] = "folder",
						["comparator"] = prefix ? "BEGINS_WITH" : "EQUALS",
						["fieldValue"] = new JsonObject { ["value"] = folder },
					}),
				},
				["desiredKeys"] = new JsonArray("name"),
				["resultsLimit"] = 200,
			};
			if (marker is not null)
				body["continuationMarker"] = marker;

			using JsonDocument result = await Request(HttpMethod.Post, "records/query", body).ConfigureAwait(false);
			names.AddRange(result.RootElement.GetProperty("records").EnumerateArray()
				.Select(r => Field(r, "name")?.GetString()).Where(n => n is not null)!);
			// A missing marker means this was the last page and ends the loop.
			marker = result.RootElement.TryGetProperty("continuationMarker", out JsonElement next) ? next.GetString() : null;
		}
		while (marker is not null);
		return names;
	}

	async Task<JsonDocument> Modify(string operation, JsonObject record)
	{
		JsonObject body = new() { ["operations"] = new JsonArray(new JsonObject { ["operationType"] = operation, ["record"] = record }) };
		JsonDocument result = await Request(HttpMethod.Post, "records/modify", body).ConfigureAwait(false);
		// Per-record failures come back inside a successful HTTP answer, so they are checked here.
		if (result.RootElement.GetProperty("records")[0].TryGetProperty("serverErrorCode", out _))
		{
			// The document is disposed before the throw; on success the caller owns it and must
			// dispose it.
			using (result)
				throw ReadError(result.RootElement.GetProperty("records")[0]);
		}
		return result;
	}

	/// <summary>
	/// A CloudKit request with the API token and the login; an error answer throws ICloudException,
	/// a refused login AuthException.
	/// </summary>
	async Task<JsonDocument> Request(HttpMethod method, string endpoint, JsonNode body)
	{
		// The API token goes on every call, and the auth token only once a login exists.
		string url = Database + endpoint + "?ckAPIToken=" + System.Uri.EscapeDataString(ApiToken)
			+ (webAuthToken is null ? "" : "&ckWebAuthToken=" + System.Uri.EscapeDataString(webAuthToken));
		using HttpRequestMessage request = new(method, url);
		if (body is not null)
			request.Content = new StringContent(body.ToJsonString(), Encoding.UTF8, "application/json");

		using HttpResponseMessage response = await Tools.HttpClient.SendAsync(request, CancelToken).ConfigureAwait(false);
		// Every answer, error or not, passes its server time to SyncFeedbackHost.
		SyncFeedbackHost.NoteServerTime(response);
		string text = await response.Content.ReadAsStringAsync(CancelToken).ConfigureAwait(false);
		if (response.IsSuccessStatusCode)
			return JsonDocument.Parse(text);

		ICloudException error;
		try
		{
			using JsonDocument document = JsonDocument.Parse(text);
			error = ReadError(document.RootElement);
		}
		catch (JsonException)
		{
			// A body that isn't JSON uses the HTTP status as the code, e.g. "503", with the raw
			// text as the reason.
			error = new ICloudException { serverErrorCode = ((int)response.StatusCode).ToString(), reason = text };
		}

		// A stored login CloudKit no longer takes: the next sync signs in again.
		if (error.serverErrorCode == "AUTHENTICATION_REQUIRED" && webAuthToken is not null)
			throw new AuthException(error.Message);
		// Mapped to status 507 so the common sync code can treat a full iCloud like a full disk on
		// other providers.
		if (error.serverErrorCode == "QUOTA_EXCEEDED")
			throw new HttpRequestException(error.Message, null, HttpStatusCode.InsufficientStorage);
		throw error;
	}

	static ICloudException ReadError(JsonElement element)
	{
		// Values that are missing or aren't strings become null, and retryAfter becomes 0 unless
		// it is an integer.
		string Text(string name) => element.TryGetProperty(name, out JsonElement value) && value.ValueKind == JsonValueKind.String ? value.GetString() : null;
		return new ICloudException
		{
			serverErrorCode = Text("serverErrorCode"),
			reason = Text("reason"),
			redirectURL = Text("redirectURL"),
			retryAfter = element.TryGetProperty("retryAfter", out JsonElement retry) && retry.TryGetInt32(out int seconds) ? seconds : 0,
		};
	}
}
