/*
 * Connects to a Trakt account through OAuth and, for each diary entry's day, fetches the watch
 * history and adds one event per movie or episode watched. Connect opens the authorization page
 * and hands the returned code to RequestToken, which keeps the token answer in token and
 * accessToken and stores it as JSON; Init restores both from that JSON. GetDataImpl holds the
 * shared semaphore while it refreshes a token close to expiry, queries the history between the
 * day's UTC bounds and turns the items into events with ToEvent. A 401 answer leads to
 * Reauthorize; other failures are swallowed, so the entry simply gets no events.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using MeltaRo;
using Xamarin.Essentials;

namespace Diarium
{
	/// <summary>
	/// Feed client that adds the movies and episodes watched that day from the Trakt history.
	/// </summary>
	internal sealed class TraktClient : FeedClient
	{
		/// <summary>
		/// Single shared instance, also listed in FeedClient.AllClients.
		/// </summary>
		public static readonly TraktClient Current = new TraktClient();

		private const string clientID     = "YOUR_TRAKT_CLIENT_ID";
		private const string clientSecret = "YOUR_TRAKT_CLIENT_SECRET";
		private const string CallbackUrl  = "zenvafen.diarium://trakt_callback";
		private const string ApiUrl       = "https://api.trakt.tv/";

		/// <summary>
		/// Cleared by Disconnect; GetDataImpl reads its expiry fields and refresh token.
		/// </summary>
		private TraktOAuthResponse? token;

		protected override string VaultID => "Trakt";

		protected override void Init(string credentials)
		{
			// Credentials are the token answer as JSON, as written by SetToken.
			token       = JsonSerializer.Deserialize(credentials, FeedsJsonContext.Default.TraktOAuthResponse);
			// Credentials that deserialize to null leave accessToken null as well.
			accessToken = token?.access_token;
		}

		public override async Task Connect()
		{
			if (!CanConnect())
				return;

			// The same CallbackUrl is sent again as redirect_uri when RequestToken exchanges the
			// code.
			string url = $"https://trakt.tv/oauth/authorize?response_type=code&client_id={clientID}&redirect_uri={System.Uri.EscapeDataString(CallbackUrl)}";
			try
			{
				var response = await UnifiedAuth.AuthenticateAsync(url, CallbackUrl).ConfigureAwait(false);
				string? code = response["code"];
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
			token = null;
		}

		/// <summary>
		/// Trakt takes the token request as JSON; the answer replaces the stored credentials.
		/// </summary>
		private async Task RequestToken(string grantType, string key, string value)
		{
			using HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Post, ApiUrl + "oauth/token")
			{
				Content = JsonContent.Create(new Dictionary<string, object>
				{
					[key]             = value,
					["client_id"]     = clientID,
					["client_secret"] = clientSecret,
					["redirect_uri"]  = CallbackUrl,
					["grant_type"]    = grantType,
				}, FeedsJsonContext.Default.DictionaryStringObject),
			};
			message.Headers.UserAgent.Add(new ProductInfoHeaderValue(AppInfo.Name, AppInfo.VersionString));
			using HttpResponseMessage response = await Tools.HttpClient.SendAsync(message).ConfigureAwait(false);

			// A failed status throws. Connect catches it, and GetDataImpl's general catch also
			// takes it because it is no UnauthorizedException, so a rejected refresh skips the day
			// without events.
			response.EnsureSuccessStatusCode();
			TraktOAuthResponse? result = await response.Content.ReadFromJsonAsync(FeedsJsonContext.Default.TraktOAuthResponse).ConfigureAwait(false);
			// An answer without an access token leaves the previous token and stored credentials
			// unchanged.
			if (result?.access_token == null)
				return;

			token       = result;
			accessToken = result.access_token;
			StoreCredentials(JsonSerializer.Serialize(result, FeedsJsonContext.Default.TraktOAuthResponse));
		}

		protected override async Task GetDataImpl(DiaryEntry entry)
		{
			DateTime date = entry.DiaryEntryId.Date;
			// Holding the semaphore means a token refresh finishes before another entry's request
			// reads token or accessToken.
			await semaphore.WaitAsync().ConfigureAwait(false);
			try
			{
				// Access tokens live three months; a new one is fetched when less than a day remains.
				if (DateTimeOffset.FromUnixTimeSeconds(token!.created_at + token.expires_in) - DateTimeOffset.UtcNow < TimeSpan.FromDays(1))
					await RequestToken("refresh_token", "refresh_token", token.refresh_token).ConfigureAwait(false);

				// The local day as UTC bounds, e.g. 2024-03-04T23:00:00.000Z to 2024-03-05T23:00:00.000Z in Berlin.
				string start = date.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", System.Globalization.CultureInfo.InvariantCulture);
				string end   = date.AddDays(1).ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", System.Globalization.CultureInfo.InvariantCulture);

				using HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Get, ApiUrl + $"sync/history?start_at={start}&end_at={end}&limit=100");
				// The stored access token authorizes the call, and the client ID goes along as the
				// API key.
				message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
				message.Headers.Add("trakt-api-version", "2");
				message.Headers.Add("trakt-api-key", clientID);
				using HttpResponseMessage response = await Tools.HttpClient.SendAsync(message).ConfigureAwait(false);

				if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
					throw new UnauthorizedException();
				response.EnsureSuccessStatusCode();
				// An empty or null body becomes an empty list, so no events are added.
				List<TraktHistoryItem> history = await response.Content.ReadFromJsonAsync(FeedsJsonContext.Default.ListTraktHistoryItem).ConfigureAwait(false) ?? [];

				// The history is newest first; a rewatched item is listed once.
				List<DiaryEvent> events = history.AsEnumerable()
												 .Reverse()
												 .Select(item => ToEvent(entry, item))
												 .Where(x => x != null)
												 .DistinctBy(x => x!.Link)
												 .ToList()!;
				AddEvents(entry, events);
			}
			catch (UnauthorizedException)
			{
				// Reauthorize runs before finally, so the semaphore stays held until it completes.
				await Reauthorize(entry).ConfigureAwait(false);
			}
			catch
			{
				// no connection or malformed response
			}
			finally
			{
				semaphore.Release();
			}
		}

		/// <summary>
		/// A movie gives "Inception (2010)", an episode "Breaking Bad: S01E02 Cat's in the Bag...".
		/// </summary>
		private static DiaryEvent? ToEvent(DiaryEntry entry, TraktHistoryItem item)
		{
			// A movie is checked first. With year 0 only the title is shown, and a missing title
			// becomes "Trakt". The link uses the slug, or the numeric Trakt ID when there is no
			// slug.
			if (item.movie != null)
			{
				return new DiaryEvent(EventType.Trakt)
				{
					DiaryEntryId = entry.DiaryEntryId,
					Content      = item.movie.year > 0 ? $"{item.movie.title} ({item.movie.year})" : item.movie.title ?? "Trakt",
					Link         = $"https://trakt.tv/movies/{item.movie.ids?.slug ?? item.movie.ids?.trakt.ToString()}",
				};
			}

			if (item.show != null && item.episode != null)
			{
				// The "00" format pads to two digits: season 1, episode 2 gives S01E02, and season
				// 10 stays S10.
				string content = $"{item.show.title}: S{item.episode.season:00}E{item.episode.number:00}";
				if (!string.IsNullOrEmpty(item.episode.title))
					content += " " + item.episode.title;

				return new DiaryEvent(EventType.Trakt)
				{
					DiaryEntryId = entry.DiaryEntryId,
					Content      = content,
					Link         = $"https://trakt.tv/shows/{item.show.ids?.slug ?? item.show.ids?.trakt.ToString()}/seasons/{item.episode.season}/episodes/{item.episode.number}",
				};
			}

			// Items with neither a movie nor a show with an episode give null and are filtered out
			// before duplicates are removed.
			return null;
		}
	}
}
