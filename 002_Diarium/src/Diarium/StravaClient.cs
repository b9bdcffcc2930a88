/*
 * Fetches the Strava activities of a diary day and adds each one as an event, plus its route as
 * map media and its largest primary photo as picture media. Connect runs the authorization-code
 * flow, and SetToken keeps the token answer and stores it as JSON, which Init reads back.
 * GetDataImpl holds the semaphore while it refreshes a token that is about to expire and makes its
 * requests. An unauthorized answer or a 400 leads to Reauthorize, and any other failure is
 * swallowed.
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

namespace Diarium
{
	/// <summary>
	/// Feed client that adds the day's Strava activities: one event per activity, its route as a map
	/// and its primary photo as media.
	/// </summary>
	internal sealed class StravaClient : FeedClient
	{
		public static readonly StravaClient Current = new StravaClient();

		private const string clientID     = "YOUR_STRAVA_CLIENT_ID";
		private const string clientSecret = "YOUR_STRAVA_CLIENT_SECRET";
		private const string CallbackUrl  = "zenvafen.diarium://strava_callback";
		private const string TokenUrl     = "https://www.strava.com/oauth/token";
		private const string ApiUrl       = "https://www.strava.com/api/v3/";

		/// <summary>
		/// The whole token answer is kept because the refresh needs expires_at and refresh_token,
		/// while accessToken holds only the bearer string. It is null until Init or SetToken sets
		/// it, and again after Disconnect.
		/// </summary>
		private StravaTokenResult? token;

		protected override string VaultID => "Strava";

		protected override void Init(string credentials)
		{
			// Credentials are the token answer as JSON, as written by SetToken.
			token       = JsonSerializer.Deserialize(credentials, FeedsJsonContext.Default.StravaTokenResult);
			accessToken = token?.access_token;
		}

		public override async Task Connect()
		{
			if (!CanConnect())
				return;

			string url = $"https://www.strava.com/oauth/mobile/authorize?client_id={clientID}&redirect_uri={System.Uri.EscapeDataString(CallbackUrl)}" +
						 "&response_type=code&approval_prompt=auto&scope=activity:read_all";
			try
			{
				var response = await UnifiedAuth.AuthenticateAsync(url, CallbackUrl).ConfigureAwait(false);
				string? code = response["code"];
				// Without a code in the callback there is nothing to exchange, so the client stays
				// unconnected.
				if (code == null)
					return;

				SetToken(await GetAuthToken(TokenUrl, new Dictionary<string, string>
				{
					["client_id"]     = clientID,
					["client_secret"] = clientSecret,
					["code"]          = code,
					["grant_type"]    = "authorization_code",
				}, FeedsJsonContext.Default.StravaTokenResult).ConfigureAwait(false));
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

		private void SetToken(StravaTokenResult? result)
		{
			// An answer without access_token, from a failed exchange or refresh, leaves the
			// previous token and the stored credentials as they were.
			if (result?.access_token == null)
				return;

			token       = result;
			accessToken = result.access_token;
			StoreCredentials(JsonSerializer.Serialize(result, FeedsJsonContext.Default.StravaTokenResult));
		}

		/// <summary>
		/// Access tokens live six hours; a new one is fetched when less than five minutes remain.
		/// </summary>
		private async Task RefreshTokenIfNeeded()
		{
			// Requires token to have been set by Init or SetToken. For example, with expires_at at
			// 10:00 and the time now 9:56, 4 minutes remain, so a refresh follows; at 9:50, 10
			// minutes remain and the method returns.
			if (DateTimeOffset.FromUnixTimeSeconds(token!.expires_at) - DateTimeOffset.UtcNow > TimeSpan.FromMinutes(5))
				return;

			StravaTokenResult? result = await GetAuthToken(TokenUrl, new Dictionary<string, string>
			{
				["client_id"]     = clientID,
				["client_secret"] = clientSecret,
				["refresh_token"] = token.refresh_token,
				["grant_type"]    = "refresh_token",
			}, FeedsJsonContext.Default.StravaTokenResult).ConfigureAwait(false);

			// Strava may keep the refresh token; an answer without one keeps the old.
			if (result != null)
				result.refresh_token ??= token.refresh_token;
			// A null answer reaches SetToken, which returns without a change, so the old token
			// stays in use.
			SetToken(result);
		}

		private static async Task<T?> Get<T>(string url, string bearer, System.Text.Json.Serialization.Metadata.JsonTypeInfo<T> typeInfo)
		{
			using HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Get, ApiUrl + url);
			message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", bearer);
			using HttpResponseMessage response = await Tools.HttpClient.SendAsync(message).ConfigureAwait(false);

			// A 401 becomes its own exception so that GetDataImpl can reauthorize. Any other
			// failing status throws HttpRequestException through EnsureSuccessStatusCode.
			if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
				throw new UnauthorizedException();
			response.EnsureSuccessStatusCode();
			return await response.Content.ReadFromJsonAsync(typeInfo).ConfigureAwait(false);
		}

		protected override async Task GetDataImpl(DiaryEntry entry)
		{
			DateTime date = entry.DiaryEntryId.Date;
			// The wait covers the refresh as well as the requests, so two overlapping fetches
			// cannot both spend the same refresh token.
			await semaphore.WaitAsync().ConfigureAwait(false);
			try
			{
				await RefreshTokenIfNeeded().ConfigureAwait(false);

				// The bounds are the local day in Unix seconds.
				long after  = date.ToUnixTimeSeconds();
				long before = date.AddDays(1).ToUnixTimeSeconds();
				// Only the first page is read, so at most 50 activities are returned for a day.
				List<StravaActivity> activities = await Get($"athlete/activities?after={after}&before={before}&per_page=50", accessToken,
															FeedsJsonContext.Default.ListStravaActivity).ConfigureAwait(false) ?? [];

				List<DiaryEvent> events = [];
				List<DiaryMedia> media  = [];
				// The query bounds are compared with each activity's real start time, while
				// start_date_local is wall-clock time. Returned activities whose local date is
				// another day are therefore dropped, and the rest are ordered by start time.
				foreach (StravaActivity activity in activities.Where(x => x.start_date_local.Date == date).OrderBy(x => x.start_date_local))
				{
					string link = $"https://www.strava.com/activities/{activity.id}";
					string text = GetText(activity);
					events.Add(new DiaryEvent(EventType.Strava) { DiaryEntryId = entry.DiaryEntryId, Content = text, Link = link });

					// The encoded polyline itself is kept as the media's image URI, in the format
					// that Decode reads.
					if (!string.IsNullOrEmpty(activity.map?.summary_polyline))
						media.Add(NewMedia(entry, MediaType.Strava_Map, activity.map.summary_polyline, text, link));

					// Only the activity details name the photos.
					if (activity.total_photo_count > 0)
					{
						StravaActivity? details = await Get($"activities/{activity.id}", accessToken, FeedsJsonContext.Default.StravaActivity).ConfigureAwait(false);
						// Takes the largest numeric size key, with non-numeric keys sorting as 0,
						// and skips empty addresses. For example, {"100": a, "600": b} gives b.
						activity.photo_url = details?.photos?.primary?.urls?.OrderByDescending(x => int.TryParse(x.Key, out int size) ? size : 0)
																			 .Select(x => x.Value)
																			 .FirstOrDefault(x => !string.IsNullOrEmpty(x));
						if (activity.photo_url != null)
							media.Add(NewMedia(entry, MediaType.Strava_Pic, activity.photo_url, activity.name, link));
					}
				}

				AddEvents(entry, events);
				if (media.Count > 0)
					Tools.RunOnUiThread(() => entry.AllMedia.AddRange(media));
			}
			catch (UnauthorizedException)
			{
				await Reauthorize(entry).ConfigureAwait(false);
			}
			catch (HttpRequestException ex) when (ex.StatusCode is System.Net.HttpStatusCode.BadRequest)
			{
				// A refresh token that was revoked is answered with 400.
				await Reauthorize(entry).ConfigureAwait(false);
			}
			catch
			{
				// no connection or malformed response
			}
			finally
			{
				// Released in finally so that a failed fetch does not block later ones.
				semaphore.Release();
			}
		}

		/// <summary>
		/// "Morning Run: 5.2 km, 0:28 h" (miles where the weather units are "us").
		/// </summary>
		private static string GetText(StravaActivity activity)
		{
			string text = activity.name ?? "Strava";
			List<string> details = [];
			if (activity.distance > 0)
			{
				// For example, 5200 m gives "5.2 km", or "3.23 mi" where the units are "us".
				details.Add(Settings.WeatherUnits == "us"
								? $"{activity.distance / 1609.344:0.##} mi"
								: $"{activity.distance / 1000:0.##} km");
			}

			if (activity.moving_time > 0)
				details.Add($"{TimeSpan.FromSeconds(activity.moving_time):h\\:mm} h");

			return details.Count > 0 ? text + ": " + string.Join(", ", details) : text;
		}

		private static DiaryMedia NewMedia(DiaryEntry entry, MediaType type, string imageUri, string name, string link) => new DiaryMedia
		{
			Type         = (int)type,
			ImageUri     = imageUri,
			Name         = name ?? "",
			FileEnding   = "",
			Link         = link,
			DiaryEntry   = entry,
			DiaryEntryId = entry.DiaryEntryId,
		};

		/// <summary>
		/// Decodes a route in Google's encoded polyline format into (latitude, longitude) pairs.
		/// Each value is a zig-zag encoded difference to the previous one, in 1e-5 degrees, written
		/// in 5-bit chunks offset by 63.
		/// </summary>
		public static List<(double, double)> Decode(string encodedPath)
		{
			List<(double, double)> points = [];
			int index = 0, lat = 0, lng = 0;

			while (index < encodedPath.Length)
			{
				lat += NextValue(encodedPath, ref index);
				// A trailing latitude without a longitude is dropped.
				if (index >= encodedPath.Length)
					break;
				lng += NextValue(encodedPath, ref index);
				// Values are in 1e-5 degrees; for example, 3850000 becomes 38.5.
				points.Add((lat * 1e-5, lng * 1e-5));
			}

			return points;
		}

		private static int NextValue(string path, ref int index)
		{
			int result = 0, shift = 0, b;
			do
			{
				// Each character minus 63 is a 6-bit chunk. Its low 5 bits are data, least
				// significant first, and 0x20 marks that another chunk follows. The loop also
				// stops at the end of the string.
				b       = path[index++] - 63;
				result |= (b & 0x1f) << shift;
				shift  += 5;
			}
			while (b >= 0x20 && index < path.Length);

			// The low bit carries the sign. For example, 4 decodes to 2, and 3 decodes to ~1,
			// which is -2.
			return (result & 1) != 0 ? ~(result >> 1) : result >> 1;
		}
	}
}
