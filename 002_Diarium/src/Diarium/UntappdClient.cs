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
	/// <summary>
	/// Feed client that adds the day's beer check-ins as media: the check-in photo, or the beer's
	/// label when none was taken.
	/// </summary>
	internal sealed class UntappdClient : FeedClient
	{
		/// <summary>
		/// Single shared instance, also listed in FeedClient.AllClients.
		/// </summary>
		public static readonly UntappdClient Current = new UntappdClient();

		private const string clientID     = "YOUR_UNTAPPD_CLIENT_ID";
		private const string clientSecret = "YOUR_UNTAPPD_CLIENT_SECRET";
		private const string CallbackUrl  = "zenvafen.diarium://untappd_callback";

		private DateTime               timestamp;
		private DateTime               minDate = DateTime.MaxValue.AddYears(-1);
		private List<UntappdCheckin>?  allCheckins;
		private string?                url;

		protected override string VaultID => "Untappd";

		protected override void Init(string credentials)
		{
			// Untappd tokens do not expire, so the token alone is stored.
			accessToken = credentials;
		}

		public override async Task Connect()
		{
			if (!CanConnect())
				return;

			string redirect = System.Uri.EscapeDataString(CallbackUrl);
			string url = $"https://untappd.com/oauth/authenticate/?client_id={clientID}&response_type=code&redirect_url={redirect}";
			try
			{
				var response = await UnifiedAuth.AuthenticateAsync(url, CallbackUrl).ConfigureAwait(false);
				string? code = response["code"];
				if (code == null)
					return;

				string tokenUrl = $"https://untappd.com/oauth/authorize/?client_id={clientID}&client_secret={clientSecret}&response_type=code&redirect_url={redirect}&code={System.Uri.EscapeDataString(code)}";
				UntappdToken token = Tools.DeserializeFromStream<UntappdToken>(await Tools.HttpClient.GetStreamAsync(tokenUrl).ConfigureAwait(false));
				if ((accessToken = token?.response?.access_token) != null)
					StoreCredentials(accessToken);
			}
			catch
			{
				// no connection or aborted
			}
		}

		public override void Disconnect()
		{
			base.Disconnect();
			timestamp   = default;
			// Set near the max so the next request counts as uncached.
			minDate     = DateTime.MaxValue.AddYears(-1);
			allCheckins = null;
			url         = null;
		}

		protected override async Task GetDataImpl(DiaryEntry entry)
		{
			DateTime date = entry.DiaryEntryId.Date;
			await semaphore.WaitAsync().ConfigureAwait(false);
			try
			{
				TimeSpan timeSinceLastRequest = DateTime.UtcNow - timestamp;

				// As in the Facebook feed: the check-ins are paged newest first, so pages are read
				// until one reaches past the date; a cache older than an hour starts again.
				if (minDate > date || allCheckins == null || timeSinceLastRequest > TimeSpan.FromHours(1))
				{
					if (allCheckins == null || timeSinceLastRequest > TimeSpan.FromHours(1))
					{
						url         = "https://api.untappd.com/v4/user/checkins?limit=50";
						allCheckins = [];
					}

					timestamp = DateTime.UtcNow;

					while (url != null)
					{
						string pageUrl = url + (url.Contains('?') ? "&" : "?") + "access_token=" + accessToken;
						using HttpResponseMessage response = await Tools.HttpClient.GetAsync(pageUrl).ConfigureAwait(false);
						if (response.StatusCode is System.Net.HttpStatusCode.Unauthorized or System.Net.HttpStatusCode.Forbidden)
							throw new UnauthorizedException();
						response.EnsureSuccessStatusCode();

						UntappdJson? result = await response.Content.ReadFromJsonAsync(FeedsJsonContext.Default.UntappdJson).ConfigureAwait(false);
						UntappdCheckin[] items = result?.response?.checkins?.items ?? [];
						allCheckins.AddRange(items);
						url = items.Length > 0 ? result!.response!.pagination?.next_url : null;
						// On the last page minDate becomes year 2, so older dates need no request.
						minDate = url != null ? items.Min(x => x.created_at_local) : DateTime.MinValue.AddYears(1);
						if (minDate <= date)
							break;
					}
				}

				List<DiaryMedia> media = allCheckins.Where(x => x.created_at_local.Date == date)
													.OrderBy(x => x.created_at_local)
													.Select(checkin => ToMedia(entry, checkin))
													.Where(x => x.ImageUri != null)
													.ToList();
				if (media.Count > 0)
					Tools.RunOnUiThread(() => entry.AllMedia.AddRange(media));
			}
			catch (UnauthorizedException)
			{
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
		/// The text reads "Beer name (Brewery) ★ 4.25"; the rating is left out when none was given.
		/// </summary>
		private static DiaryMedia ToMedia(DiaryEntry entry, UntappdCheckin checkin)
		{
			string name = checkin.beer?.beer_name ?? "Untappd";
			if (!string.IsNullOrEmpty(checkin.brewery?.brewery_name))
				name += $" ({checkin.brewery.brewery_name})";
			if (checkin.rating_score > 0)
				name += $" ★ {checkin.rating_score:0.##}";

			return new DiaryMedia
			{
				Type         = (int)MediaType.Untappd,
				ImageUri     = checkin.media?.items?.FirstOrDefault()?.photo?.photo_img_md ?? checkin.beer?.beer_label,
				Name         = name,
				FileEnding   = "",
				Link         = $"https://untappd.com/user/{checkin.user?.user_name}/checkin/{checkin.checkin_id}",
				DiaryEntry   = entry,
				DiaryEntryId = entry.DiaryEntryId,
			};
		}
	}
}
