/*
 * Connects a Fitbit account through an OAuth sign-in with PKCE and, for each diary entry, reads
 * that day's activity summary and sleep log and adds them as Fitbit events. Connect trades the
 * returned code for tokens. SetToken stamps their expiry, keeps them in token and accessToken, and
 * stores them as JSON, which Init reads back on the next start. GetDataImpl holds the shared
 * semaphore, refreshes the token when it is close to expiring, and then makes two authorized GETs
 * through Get. A 401 or 400 leads to Reauthorize, and any other failure adds nothing.
 */
#nullable enable
using System;
using System.Buffers.Text;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using MeltaRo;

namespace Diarium
{
	/// <summary>
	/// Feed client that adds the day's steps, distance and sleep from a Fitbit account.
	/// </summary>
	internal sealed class FitbitClient : FeedClient
	{
		/// <summary>
		/// A single shared instance, so the token and its refresh state exist only once.
		/// </summary>
		public static readonly FitbitClient Current = new FitbitClient();

		private const string clientID    = "YOUR_FITBIT_CLIENT_ID";
		private const string CallbackUrl = "zenvafen.diarium://fitbit_callback";
		private const string TokenUrl    = "https://api.fitbit.com/oauth2/token";

		/// <summary>
		/// Null until Init or SetToken has run, and RefreshTokenIfNeeded dereferences it, so
		/// GetDataImpl expects a connected client.
		/// </summary>
		private FitbitTokenResult? token;

		protected override string VaultID => "Fitbit";

		protected override void Init(string credentials)
		{
			// Credentials are the token answer as JSON, as written by SetToken.
			token       = JsonSerializer.Deserialize(credentials, FeedsJsonContext.Default.FitbitTokenResult);
			accessToken = token?.access_token;
		}

		public override async Task Connect()
		{
			if (!CanConnect())
				return;

			// The app has no secret, so the code is bound to this sign-in by PKCE (RFC 7636).
			string verifier  = Base64Url.EncodeToString(RandomNumberGenerator.GetBytes(32));
			// The verifier is 32 random bytes, which is 43 base64url characters. The challenge is
			// the base64url SHA-256 of the verifier's ASCII text, and the verifier itself is sent
			// only in the token request below.
			string challenge = Base64Url.EncodeToString(SHA256.HashData(Encoding.ASCII.GetBytes(verifier)));
			string url = $"https://www.fitbit.com/oauth2/authorize?response_type=code&client_id={clientID}&redirect_uri={System.Uri.EscapeDataString(CallbackUrl)}" +
						 $"&scope=activity%20sleep&code_challenge={challenge}&code_challenge_method=S256";
			try
			{
				var response = await UnifiedAuth.AuthenticateAsync(url, CallbackUrl).ConfigureAwait(false);
				// A missing code ends the connect with nothing stored.
				string? code = response["code"];
				if (code == null)
					return;

				SetToken(await GetAuthToken(TokenUrl, new Dictionary<string, string>
				{
					["client_id"]     = clientID,
					["grant_type"]    = "authorization_code",
					["code"]          = code,
					["code_verifier"] = verifier,
					["redirect_uri"]  = CallbackUrl,
				}, FeedsJsonContext.Default.FitbitTokenResult).ConfigureAwait(false));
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

		private void SetToken(FitbitTokenResult? result)
		{
			// An answer without an access token is ignored, so the token held before stays in use.
			if (result?.access_token == null)
				return;

			// expires_at is computed here and serialized with the rest, so Init restores the real
			// expiry after a restart. An expires_in of 28800 gives UtcNow plus eight hours.
			result.expires_at = DateTime.UtcNow.AddSeconds(result.expires_in);
			token             = result;
			accessToken       = result.access_token;
			StoreCredentials(JsonSerializer.Serialize(result, FeedsJsonContext.Default.FitbitTokenResult));
		}

		/// <summary>
		/// Access tokens live eight hours; each refresh token works once, so the new pair is stored.
		/// </summary>
		private async Task RefreshTokenIfNeeded()
		{
			// Refreshes once five minutes or less remain. With expires_at at 10:00 UTC and the
			// time now 09:56, 4 minutes are left, so the refresh runs.
			if (token!.expires_at - DateTime.UtcNow > TimeSpan.FromMinutes(5))
				return;

			SetToken(await GetAuthToken(TokenUrl, new Dictionary<string, string>
			{
				["client_id"]     = clientID,
				["grant_type"]    = "refresh_token",
				["refresh_token"] = token.refresh_token,
			}, FeedsJsonContext.Default.FitbitTokenResult).ConfigureAwait(false));
		}

		private async Task<T?> Get<T>(string url, System.Text.Json.Serialization.Metadata.JsonTypeInfo<T> typeInfo)
		{
			using HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Get, url);
			message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
			// Distances come in miles for "en_US" and in kilometers otherwise.
			if (Settings.WeatherUnits == "us")
				message.Headers.AcceptLanguage.Add(new StringWithQualityHeaderValue("en_US"));
			using HttpResponseMessage response = await Tools.HttpClient.SendAsync(message).ConfigureAwait(false);

			// A 401 gets its own exception so GetDataImpl can reauthorize instead of dropping the
			// error.
			if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
				throw new UnauthorizedException();
			// Other failures throw HttpRequestException carrying the status, which GetDataImpl
			// checks for 400.
			response.EnsureSuccessStatusCode();
			return await response.Content.ReadFromJsonAsync(typeInfo).ConfigureAwait(false);
		}

		protected override async Task GetDataImpl(DiaryEntry entry)
		{
			DateTime date = entry.DiaryEntryId.Date;
			string   day  = date.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
			// The semaphore is held for the whole fetch, including the refresh, so two entries
			// never spend the same single-use refresh token.
			await semaphore.WaitAsync().ConfigureAwait(false);
			try
			{
				await RefreshTokenIfNeeded().ConfigureAwait(false);

				List<DiaryEvent> events = [];
				FitbitActivityResult? activity = await Get($"https://api.fitbit.com/1/user/-/activities/date/{day}.json",
														   FeedsJsonContext.Default.FitbitActivityResult).ConfigureAwait(false);
				// A day with zero steps adds no activity event.
				if (activity?.summary is { steps: > 0 } summary)
				{
					// Steps are grouped in the current culture, so 12345 becomes 12,345 with an
					// English culture. A total distance of 5.237 shows as 5.24.
					string content = string.Format(Localized.L("Steps"), summary.steps.ToString("N0"));
					double total   = summary.distances?.FirstOrDefault(x => x.activity == "total")?.distance ?? 0;
					if (total > 0)
						content += $", {total:0.##} {(Settings.WeatherUnits == "us" ? "mi" : "km")}";

					events.Add(new DiaryEvent(EventType.Fitbit) { DiaryEntryId = entry.DiaryEntryId, Content = content });
				}

				// The log of a day holds the sleeps that ended on it, like the Google Fit feed.
				FitbitSleepResult? sleep = await Get($"https://api.fitbit.com/1.2/user/-/sleep/date/{day}.json",
													 FeedsJsonContext.Default.FitbitSleepResult).ConfigureAwait(false);
				// Sleeps are kept when they ended on the entry's date and are listed by start
				// time. A missing list yields none.
				foreach (FitbitSleep item in sleep?.sleep?.Where(x => x.endTime.Date == date).OrderBy(x => x.startTime) ?? Enumerable.Empty<FitbitSleep>())
				{
					events.Add(new DiaryEvent(EventType.Fitbit)
					{
						DiaryEntryId = entry.DiaryEntryId,
						Content      = $"{Localized.L("Sleep")}: {item.startTime.ToShortTimeStringFixed()} - {item.endTime.ToShortTimeStringFixed()}",
					});
				}

				// Reached only when both requests succeed. If the sleep request fails, the
				// activity event is dropped too.
				AddEvents(entry, events);
			}
			catch (UnauthorizedException)
			{
				await Reauthorize(entry).ConfigureAwait(false);
			}
			catch (HttpRequestException ex) when (ex.StatusCode is System.Net.HttpStatusCode.BadRequest)
			{
				// A refresh token that was used or revoked is answered with 400.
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
	}
}
