/*
 * Implements the storage steps of CloudStorageHelper (login, remote modified time, download,
 * upload, delete, media listing) against the Dropbox HTTP API v2. Every request goes through Send,
 * which attaches the bearer token from the shared static token, so EnsureLogin must have filled it
 * first. Send turns a 401 into AuthException and any other failure into DropboxException carrying
 * the parsed error. Rpc wraps Send for JSON endpoints, while download and upload pass their
 * argument in the Dropbox-API-Arg header. A not-found error becomes a null result, an empty list
 * or a silent no-op.
 */
using System.Net.Http;
using System.Threading;
using MeltaRo;
using Xamarin.Auth;
using Xamarin.Essentials;

namespace Diarium;

/// <summary>
/// Cloud sync with Dropbox (API v2), the journal in "/Diarium" of the app's Dropbox folder; the
/// journal's modified time is its client_modified. The sign-in opens Dropbox's page in the browser
/// (token flow), whose redirect DropboxAuthInterceptor hands to Authenticator.
/// </summary>
sealed class DropboxHelper : CloudStorageHelper
{
	public const string AppKey = "YOUR-DROPBOX-APP-KEY";
	/// <summary>
	/// Built from AppKey, so changing the key also changes the redirect the sign-in waits for.
	/// </summary>
	const string RedirectUrl = "db-" + AppKey + "://dropbox_callback";
	const string AuthorizeUrl = "https://www.dropbox.com/oauth2/authorize";
	const string Api = "https://api.dropboxapi.com/2/";
	const string ContentApi = "https://content.dropboxapi.com/2/";

	/// <summary>The sign-in in progress; the redirect is handed to it.</summary>
	public static OAuth2Authenticator Authenticator { get; private set; }

	/// <summary>
	/// Shared by all instances; null until read from SecureStorage or produced by SignIn, and
	/// ClearCachedLogin resets it.
	/// </summary>
	static DropboxOAuthReponse_old token;

	protected override string SyncedTimestamp_Key => Settings.SyncedTimestamp_DropboxKey;
	protected override string SyncedTimestampCloud_Key => Settings.SyncedTimestampCloud_DropboxKey;

	public override string CredentialsID => "Dropbox";

	protected override string Folder => "Diarium/";

	public override void ClearCachedLogin()
	{
		token = null;
	}

	protected override async Task<bool> EnsureLogin(bool interactive)
	{
		// Reads the stored token only when none is cached; a missing entry leaves it null.
		token ??= SecureStorage.Get(CredentialsID) is string json ? JsonSerializer.Deserialize(json, CloudJsonContext.Default.DropboxOAuthReponse_old) : null;

		// The token flow gives no refresh token: an expired token needs a new sign-in.
		if (token is not null && token.ExpiresAt > DateTime.UtcNow.AddMinutes(1))
			return true;
		// A background sync gets false instead of opening a browser.
		if (!interactive)
			return false;

		// The sign-in starts an activity, so it runs on the main thread; the new token is
		// persisted right after.
		token = await MainThread.InvokeOnMainThreadAsync(SignIn);
		SecureStorage.Set(CredentialsID, JsonSerializer.Serialize(token, CloudJsonContext.Default.DropboxOAuthReponse_old));
		return true;
	}

	static async Task<DropboxOAuthReponse_old> SignIn()
	{
		if (MeltaRo.Platform.CurrentActivity is not Activity activity)
			throw new AuthException("no ui for auth");

		// Continuations run asynchronously so the awaiting code does not run inside the Completed
		// or Error handler.
		TaskCompletionSource<IDictionary<string, string>> tcs = new(TaskCreationOptions.RunContinuationsAsynchronously);
		Authenticator = new OAuth2Authenticator(AppKey, "", new System.Uri(AuthorizeUrl), new System.Uri(RedirectUrl), null, true);
		Authenticator.Completed += (_, e) =>
		{
			// Only the first outcome counts (TrySet*); a cancelled page or an answer without
			// access_token fails as a user cancel.
			if (e.IsAuthenticated && e.Account.Properties.ContainsKey("access_token"))
				tcs.TrySetResult(e.Account.Properties);
			else
				tcs.TrySetException(new SyncUserCancelException());
		};
		Authenticator.Error += (_, e) => tcs.TrySetException(e.Exception ?? new AuthException(e.Message));

		activity.StartActivity(Authenticator.GetUI(activity));
		IDictionary<string, string> properties = await tcs.Task;
		Authenticator = null;

		// expires_in seconds become an absolute UTC time, e.g. "14400" gives now plus four hours;
		// without it the token is treated as never expiring.
		return new DropboxOAuthReponse_old
		{
			AccessToken = properties["access_token"],
			ExpiresAt = properties.TryGetValue("expires_in", out string seconds) && long.TryParse(seconds, out long s)
				? DateTime.UtcNow.AddSeconds(s)
				: DateTime.MaxValue,
		};
	}

	protected override async Task<string> GetUserName()
	{
		using JsonDocument account = await Rpc("users/get_current_account", null).ConfigureAwait(false);
		// Null when the account answer has no email.
		return account.RootElement.TryGetProperty("email", out JsonElement email) ? email.GetString() : null;
	}

	protected override async Task<DateTimeOffset?> GetRemoteModified(CloudSyncStatus status)
	{
		try
		{
			using JsonDocument metadata = await Rpc("files/get_metadata", new { path = DropboxPath(FileName) }).ConfigureAwait(false);
			// AssumeUniversal reads a zone-less timestamp as UTC.
			return DateTimeOffset.Parse(metadata.RootElement.GetProperty("client_modified").GetString()!, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
		}
		catch (DropboxException e) when (e.error?.IsNotFound == true)
		{
			// No journal stored yet.
			return null;
		}
	}

	protected override async Task<byte[]> Download(string path, CloudSyncStatus status)
	{
		try
		{
			using HttpResponseMessage response = await Send(ContentApi + "files/download", null, new { path = DropboxPath(path) }).ConfigureAwait(false);
			// The download endpoint returns the raw file bytes as the body.
			return await response.Content.ReadAsByteArrayAsync(CancelToken).ConfigureAwait(false);
		}
		catch (DropboxException e) when (e.error?.IsNotFound == true)
		{
			return null;
		}
	}

	protected override async Task Upload(string path, byte[] data, DateTimeOffset? modified, CloudSyncStatus status)
	{
		ByteArrayContent content = new(data);
		content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
		// client_modified is sent in UTC to whole seconds, e.g. 2:05:09.7 pm at UTC+2 becomes
		// 12:05:09Z; overwrite replaces an existing file and mute suppresses Dropbox
		// notifications.
		object argument = modified is DateTimeOffset date
			? new { path = DropboxPath(path), mode = "overwrite", mute = true, client_modified = date.UtcDateTime.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture) }
			: new { path = DropboxPath(path), mode = "overwrite", mute = true };
		using HttpResponseMessage response = await Send(ContentApi + "files/upload", content, argument).ConfigureAwait(false);
	}

	protected override async Task Delete(string path, CloudSyncStatus status)
	{
		// Deleting a file that is already gone counts as done.
		try
		{
			using JsonDocument result = await Rpc("files/delete_v2", new { path = DropboxPath(path) }).ConfigureAwait(false);
		}
		catch (DropboxException e) when (e.error?.IsNotFound == true)
		{
		}
	}

	protected override async Task<List<string>> ListMediaFolder(CloudSyncStatus status)
	{
		List<string> names = [];
		// A missing media folder yields an empty list.
		try
		{
			string cursor = null;
			// Fetches the first page (up to 2000 entries), then follows the cursor until has_more
			// is false.
			do
			{
				using JsonDocument page = cursor is null
					? await Rpc("files/list_folder", new { path = DropboxPath(MediaFolder), limit = 2000 }).ConfigureAwait(false)
					: await Rpc("files/list_folder/continue", new { cursor }).ConfigureAwait(false);
				foreach (JsonElement entry in page.RootElement.GetProperty("entries").EnumerateArray())
				{
					// Folder and deleted entries are skipped; only file names are kept.
					if (entry.GetProperty(".tag").GetString() == "file")
						names.Add(entry.GetProperty("name").GetString()!);
				}
				cursor = page.RootElement.GetProperty("has_more").GetBoolean() ? page.RootElement.GetProperty("cursor").GetString() : null;
			}
			while (cursor is not null);
		}
		catch (DropboxException e) when (e.error?.IsNotFound == true)
		{
		}
		return names;
	}

	/// <summary>Dropbox creates a file's folders when the file is uploaded.</summary>
	protected override Task EnsureFolders(CloudSyncStatus status)
	{
		return Task.CompletedTask;
	}

	static string DropboxPath(string path)
	{
		// Makes a Dropbox path from a relative one, e.g. "Diarium/" gives "/Diarium".
		return "/" + path.TrimEnd('/');
	}

	async Task<JsonDocument> Rpc(string endpoint, object argument)
	{
		// An endpoint without arguments takes the JSON null.
		StringContent content = new(argument is null ? "null" : JsonSerializer.Serialize(argument), Encoding.UTF8, "application/json");
		// Sends plain "application/json", dropping the charset parameter StringContent adds.
		content.Headers.ContentType!.CharSet = null;
		using HttpResponseMessage response = await Send(Api + endpoint, content, null).ConfigureAwait(false);
		// The response is disposed here; the caller owns and disposes the parsed document.
		return await JsonDocument.ParseAsync(await response.Content.ReadAsStreamAsync(CancelToken).ConfigureAwait(false), cancellationToken: CancelToken).ConfigureAwait(false);
	}

	/// <summary>
	/// A Dropbox request; apiArgument goes in the Dropbox-API-Arg header (content endpoints). An
	/// error answer throws DropboxException, an expired login AuthException.
	/// </summary>
	async Task<HttpResponseMessage> Send(string url, HttpContent content, object apiArgument)
	{
		using HttpRequestMessage request = new(HttpMethod.Post, url) { Content = content };
		// The null-forgiving operator assumes EnsureLogin has set token.
		request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token!.AccessToken);
		if (apiArgument is not null)
			request.Headers.Add("Dropbox-API-Arg", JsonSerializer.Serialize(apiArgument));

		HttpResponseMessage response = await Tools.HttpClient.SendAsync(request, CancelToken).ConfigureAwait(false);
		// Server time is noted from every response, successful or not.
		SyncFeedbackHost.NoteServerTime(response);
		// A success response is returned undisposed; the caller owns it.
		if (response.IsSuccessStatusCode)
			return response;

		using (response)
		{
			string text = await response.Content.ReadAsStringAsync(CancelToken).ConfigureAwait(false);
			if (response.StatusCode == HttpStatusCode.Unauthorized)
				throw new AuthException(text);

			// The default summary is the status plus the raw body, kept when the body is not JSON.
			DropboxException exception = new() { error_summary = response.StatusCode + ": " + text };
			try
			{
				using JsonDocument error = JsonDocument.Parse(text);
				if (error.RootElement.TryGetProperty("error_summary", out JsonElement summary))
					exception.error_summary = summary.GetString();
				if (error.RootElement.TryGetProperty("error", out JsonElement detail))
					exception.error = detail.Deserialize(CloudJsonContext.Default.DropboxError);
			}
			catch (JsonException)
			{
			}

			throw exception;
		}
	}
}
