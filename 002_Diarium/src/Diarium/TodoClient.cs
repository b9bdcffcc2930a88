/*
 * Connects a Microsoft account through the OAuth code flow and adds the tasks completed on an
 * entry's day as To Do events. Connect gets a code and hands it to RequestToken. RequestToken
 * stores refresh token, access token and expiry as one credentials string, which Init later splits
 * back into the fields. GetDataImpl refreshes the token when it is close to expiry, lists the task
 * folders, and queries each folder for tasks completed within the day. It then adds all found
 * tasks at once. A 401 or a rejected grant leads to Reauthorize; any other failure is dropped
 * silently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using MeltaRo;

namespace Diarium
{
	/// <summary>
	/// Feed client that adds the tasks completed that day in Microsoft To Do, read through Microsoft
	/// Graph as Outlook tasks (the ToDo and TaskList models of TodoService.cs).
	/// </summary>
	internal sealed class TodoClient : FeedClient
	{
		/// <summary>
		/// One shared instance, so tokens and the semaphore are common to every caller.
		/// </summary>
		public static readonly TodoClient Current = new TodoClient();

		private const string clientID    = "YOUR_MICROSOFT_CLIENT_ID";
		private const string CallbackUrl = "zenvafen.diarium://todo_callback";
		/// <summary>
		/// offline_access makes the token endpoint also return a refresh token; Tasks.Read grants
		/// read access only.
		/// </summary>
		private const string Scopes      = "offline_access Tasks.Read";
		private const string AuthUrl     = "https://login.microsoftonline.com/common/oauth2/v2.0/";
		private const string GraphUrl    = "https://graph.microsoft.com/beta/me/outlook/";

		private string   refreshToken;
		private DateTime accessTokenExpiration;

		protected override string VaultID => "Todo";

		protected override void Init(string credentials)
		{
			// Credentials are refresh token, access token and its expiry ticks in UTC, as written by
			// RequestToken.
			string[] split = credentials.Split(CREDENTIALSEPARATOR, StringSplitOptions.None);
			// Exactly three parts are expected, in the order written by StoreCredentials in
			// RequestToken.
			refreshToken          = split[0];
			accessToken           = split[1];
			accessTokenExpiration = new DateTime(long.Parse(split[2]), DateTimeKind.Utc);
		}

		public override async Task Connect()
		{
			if (!CanConnect())
				return;

			string url = $"{AuthUrl}authorize?client_id={clientID}&response_type=code&response_mode=query" +
						 $"&redirect_uri={System.Uri.EscapeDataString(CallbackUrl)}&scope={System.Uri.EscapeDataString(Scopes)}";
			try
			{
				var response = await UnifiedAuth.AuthenticateAsync(url, CallbackUrl).ConfigureAwait(false);
				string code = response["code"];
				// Without a code, for example when sign-in was declined, nothing is stored.
				if (code != null)
					await RequestToken("authorization_code", "code", code).ConfigureAwait(false);
			}
			catch
			{
				// no connection or aborted
			}
		}

		public override void Disconnect()
		{
			base.Disconnect();
			refreshToken          = null;
			accessTokenExpiration = default;
		}

		/// <summary>
		/// Redeems a code or a refresh token; a rejected grant throws OAuthException.
		/// </summary>
		private async Task RequestToken(string grantType, string key, string value)
		{
			using HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Post, AuthUrl + "token")
			{
				Content = new FormUrlEncodedContent(new Dictionary<string, string>
				{
					["client_id"]    = clientID,
					["grant_type"]   = grantType,
					[key]            = value,
					["redirect_uri"] = CallbackUrl,
					["scope"]        = Scopes,
				}),
			};
			using HttpResponseMessage response = await Tools.HttpClient.SendAsync(message).ConfigureAwait(false);

			// Errors come as a JSON body with error and error_description.
			OAuthResponse result = Tools.DeserializeFromStream<OAuthResponse>(await response.Content.ReadAsStreamAsync().ConfigureAwait(false));
			// Throws before any field changes, so a rejected refresh leaves the old credentials in
			// place.
			result.ThrowIfAccessTokenMissing();

			accessToken           = result.access_token;
			// A refresh answer may omit the refresh token; the previous one then stays valid.
			refreshToken          = result.refresh_token ?? refreshToken;
			// For example expires_in 3600 puts the expiry one hour after now; it is stored as UTC
			// ticks.
			accessTokenExpiration = DateTime.UtcNow.AddSeconds(result.expires_in);
			StoreCredentials(refreshToken + CREDENTIALSEPARATOR + accessToken + CREDENTIALSEPARATOR + accessTokenExpiration.Ticks);
		}

		private async Task<GraphResponse<T>> Get<T>(string url)
		{
			using HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Get, GraphUrl + url);
			message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
			// Dates of the answer and of the filter are in the device's time zone.
			message.Headers.Add("Prefer", $"outlook.timezone=\"{TimeZoneInfo.Local.Id}\"");
			using HttpResponseMessage response = await Tools.HttpClient.SendAsync(message).ConfigureAwait(false);

			// A 401 becomes UnauthorizedException, which GetDataImpl answers with Reauthorize;
			// other error codes throw from EnsureSuccessStatusCode and end in the silent catch.
			if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
				throw new UnauthorizedException();
			response.EnsureSuccessStatusCode();
			return Tools.DeserializeFromStream<GraphResponse<T>>(await response.Content.ReadAsStreamAsync().ConfigureAwait(false));
		}

		protected override async Task GetDataImpl(DiaryEntry entry)
		{
			DateTime date = entry.DiaryEntryId.Date;
			// Fetches run one at a time, so parallel entries cannot refresh the token twice.
			await semaphore.WaitAsync().ConfigureAwait(false);
			try
			{
				// Access tokens live about an hour.
				if (accessTokenExpiration - DateTime.UtcNow < TimeSpan.FromMinutes(5))
					await RequestToken("refresh_token", "refresh_token", refreshToken).ConfigureAwait(false);

				// The window runs from the day's midnight up to, but not including, the next
				// midnight (ge/lt), so a task completed at midnight counts for the new day.
				string from   = date.ToString("yyyy-MM-dd'T'HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
				string to     = date.AddDays(1).ToString("yyyy-MM-dd'T'HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
				string filter = System.Uri.EscapeDataString($"status eq 'completed' and completedDateTime/dateTime ge '{from}' and completedDateTime/dateTime lt '{to}'");

				List<DiaryEvent> events = [];
				foreach (TaskList list in (await Get<TaskList>("taskFolders?$select=id").ConfigureAwait(false)).value ?? [])
				{
					// Only the first 100 matching tasks of each folder are read; no further pages
					// are requested.
					GraphResponse<ToDo> tasks = await Get<ToDo>($"taskFolders/{list.id}/tasks?$select=id,subject&$top=100&$filter={filter}").ConfigureAwait(false);
					// Tasks with a blank subject are dropped, and line breaks become spaces so
					// each task stays on one line.
					events.AddRange((tasks.value ?? []).Where(x => !string.IsNullOrWhiteSpace(x.subject))
													  .Select(x => new DiaryEvent(EventType.Todo) { DiaryEntryId = entry.DiaryEntryId, Content = x.subject.Replace('\n', ' ') }));
				}

				// Runs only after every folder was read, so a failure partway adds nothing for the
				// day.
				AddEvents(entry, events);
			}
			catch (Exception e) when (e is UnauthorizedException or OAuthException { Response.error: "invalid_grant" })
			{
				await Reauthorize(entry).ConfigureAwait(false);
			}
			catch
			{
				// no connection or malformed response
			}
			finally
			{
				// Released on every path; a missed release would block all later fetches.
				semaphore.Release();
			}
		}
	}
}
