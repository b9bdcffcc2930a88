/*
 * Facebook feed integration. Connect runs the OAuth dialog and trades the returned code for a
 * long-lived token, and that token is refreshed when it nears expiry. GetDataImpl keeps fetched
 * feed posts in allPosts across calls. It pages further back only while the requested day is older
 * than the oldest post fetched so far, and it starts again from the first page once an hour has
 * passed. The shared semaphore serialises these calls so the cache fields are never changed by two
 * fetches at once. Disconnect clears the cache so the next fetch starts fresh.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using MeltaRo;

namespace Diarium
{
	internal sealed class FacebookClient : FeedClient
	{
		/// <summary>
		/// Single shared instance; FeedClient.AllClients lists it, and that list is how it receives
		/// entries.
		/// </summary>
		public static readonly FacebookClient Current = new FacebookClient();

		private const string clientID                = "FACEBOOK_APP_ID";
		private const string clientSecret            = "FACEBOOK_APP_SECRET";
		private const string CallbackUrl             = "fbFACEBOOK_APP_ID://authorize";
		private const string ServerCallbackUri       = "https://callback.example/facebook_callback";
		/// <summary>
		/// Absolute UTC expiry; Init restores it from the ticks stored after the token.
		/// </summary>
		private              DateTime accessTokenExpiration;
		/// <summary>
		/// Start time of the last fetch that reset or extended the cache; default forces a reset.
		/// </summary>
		private              DateTime timestamp;
		/// <summary>
		/// Date of the oldest post fetched so far; a requested day before it means more pages are
		/// needed.
		/// </summary>
		private              DateTime minDate;
		private              List<FacebookPost> allPosts;
		/// <summary>
		/// Next-page URL kept between calls, so a later request for an older day resumes paging
		/// instead of restarting.
		/// </summary>
		private              string url;
		protected override string VaultID => "Facebook_v2";

		protected override void Init(string credentials)
		{
			// Stored form is token, separator, expiry ticks, as written by GetLongLivedToken.
			string[] split = credentials.Split(CREDENTIALSEPARATOR, StringSplitOptions.None);
			accessToken           = split[0];
			accessTokenExpiration = new DateTime(long.Parse(split[1]), DateTimeKind.Utc);
		}

		protected override async Task GetDataImpl(DiaryEntry entry)
		{
			DateTime date = entry.DiaryEntryId.Date;
			await semaphore.WaitAsync().ConfigureAwait(false);
			try
			{
				TimeSpan timeSinceLastRequest = DateTime.UtcNow - timestamp;

				// Example: the cache reaches back to 10 March, and an entry for 5 March arrives
				// within the hour, so paging resumes from the stored url and the posts already
				// fetched are kept.
				if (minDate > date || allPosts == null || timeSinceLastRequest > TimeSpan.FromHours(1))
				{
					// Refreshes once fewer than 55 days of validity remain, exchanging the current
					// token for a new one.
					if (accessTokenExpiration - DateTime.UtcNow < TimeSpan.FromDays(55))
						await GetLongLivedToken(accessToken, true).ConfigureAwait(false);
					// After an hour, the cache is dropped and paging restarts at the newest posts.
					if (timeSinceLastRequest > TimeSpan.FromHours(1))
					{
						url = "https://graph.facebook.com/v23.0/me/feed?access_token=" + accessToken;
						allPosts = new List<FacebookPost>();
					}

					// Taken before paging, so the hour window counts from the start of this fetch.
					timestamp = DateTime.UtcNow;

					do
					{
						FacebookPosts result = await Tools.HttpClient.GetFromJsonAsync(url, FeedsJsonContext.Default.FacebookPosts).ConfigureAwait(false);
						allPosts.AddRange(result!.data);
						url = result.paging?.next;
						// On the last page there is no next URL, so minDate drops to year 2. That
						// ends the loop, and no older date can trigger a refetch until the hour
						// passes.
						minDate = url != null ? result.data.Min(x => x.datetime) : DateTime.MinValue.AddYears(1);
					}
					while (minDate > date && url != null);
				}

				// Posts are matched by calendar date. The id's two underscore-separated parts form
				// the post link, and the text falls back from message to story to "Facebook",
				// flattened to one line.
				List<DiaryEvent> newEvents = allPosts.Where(x => x.datetime.Date == date)
													 .Select(post =>
															 {
																 string[] split = post.id.Split('_', 2);
																 return new DiaryEvent(EventType.Facebook)
																 {
																	 Link    = $"https://facebook.com/{split[0]}/posts/{split[1]}",
																	 Content = (post.message ?? post.story ?? "Facebook").Replace('\n', ' '),
																 };
															 })
													 .ToList();

				AddEvents(entry, newEvents);
			}
			catch (HttpRequestException ex) when (ex.Message.Contains("400"))
			{
				// A 400 status is taken as a rejected token. The re-fetch that Reauthorize starts
				// runs on another task and waits for this semaphore, which is released in finally.
				await Reauthorize(entry).ConfigureAwait(false);
			}
			catch
			{
				// no connection or malformed response
			}
			finally
			{
				// Released on every path, including after Reauthorize, so later fetches are not
				// blocked.
				semaphore.Release();
			}
		}

		public override async Task Connect()
		{
			if (!CanConnect())
				return;

			// Requests the user_posts scope, with the server callback as the redirect and
			// CallbackUrl given to UnifiedAuth as the app's return address.
			string url = $"https://www.facebook.com/v23.0/dialog/oauth?client_id={clientID}&redirect_uri={System.Uri.EscapeDataString(ServerCallbackUri)}&scope=user_posts";
			try
			{
				var response = await UnifiedAuth.AuthenticateAsync(url, CallbackUrl).ConfigureAwait(false);
				string authorizationCode = response["code"];

				if (authorizationCode != null)
					await GetLongLivedToken(authorizationCode).ConfigureAwait(false);
			}
			catch
			{
				// no connection or aborted
			}
		}

		/// <summary>
		/// With refresh set, exchangeToken is a current access token sent as fb_exchange_token;
		/// otherwise it is the authorization code from Connect. On success the expiry is set to now
		/// plus expires_in seconds and persisted with the token.
		/// </summary>
		private async Task GetLongLivedToken(string exchangeToken, bool refresh = false)
		{
			string url = $"https://graph.facebook.com/v23.0/oauth/access_token?client_id={clientID}&redirect_uri={System.Uri.EscapeDataString(ServerCallbackUri)}&client_secret={clientSecret}";
			if (refresh)
				url += $"&grant_type=fb_exchange_token&fb_exchange_token={exchangeToken}";
			else
				url += $"&code={exchangeToken}";

			FacebookAccess? access = await Tools.HttpClient.GetFromJsonAsync(url, FeedsJsonContext.Default.FacebookAccess).ConfigureAwait(false);

			// The field is assigned before the null test, so a response without a token also
			// clears accessToken.
			if ((accessToken = access!.access_token) != null)
			{
				accessTokenExpiration = DateTime.UtcNow.AddSeconds(access.expires_in);
				StoreCredentials(accessToken + CREDENTIALSEPARATOR + accessTokenExpiration.Ticks);
			}
		}

		public override void Disconnect()
		{
			base.Disconnect();
			// A default timestamp makes the one-hour check true, and allPosts = null forces a full
			// refetch on the next call.
			timestamp = default;
			minDate   = DateTime.MaxValue.AddYears(-1);
			allPosts  = null;
			url       = null;
		}
	}

	/// <summary>
	/// Token response; expires_in is read as seconds.
	/// </summary>
	internal sealed class FacebookAccess
	{
		public string access_token { get; set; }
		public long expires_in { get; set; }
	}

	internal sealed class FacebookPost
	{
		public string story { get; set; }
		public string created_time { get; set; }
		/// <summary>
		/// Parsed again from created_time on every access, including once per post in the Min and
		/// Where calls.
		/// </summary>
		public DateTime datetime => DateTime.Parse(created_time);
		public string id { get; set; }
		public string message { get; set; }
	}

	internal sealed class FacebookPaging
	{
		/// <summary>
		/// Absent on the last page, which ends the paging loop in GetDataImpl.
		/// </summary>
		public string next { get; set; }
	}

	internal sealed class FacebookPosts
	{
		public FacebookPost[] data   { get; set; }
		public FacebookPaging paging { get; set; }
	}
}
