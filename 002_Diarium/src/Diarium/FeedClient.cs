/*
 * Base for the online feed integrations. Each subclass supplies a storage key, credential parsing,
 * a sign-in flow and a fetcher. GetCredentials loads the stored string and marks the client as
 * logged in. StoreCredentials and Disconnect write and clear the same place, which is a plain
 * setting for Lastfm and secure storage for the others. GetAllFeeds is the per-entry entry point.
 * It adds local and settings-driven events first, skips online sources for future days, and then
 * starts every registered client's fetch in the background. Those fetches hand their results to
 * AddEvents, which adds them on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using System.Threading;
using System.Threading.Tasks;
using MeltaRo;
using Xamarin.Essentials;

namespace Diarium
{
	internal abstract class FeedClient
	{
		/// <summary>
		/// GetAllFeeds asks only the clients in this list for data.
		/// </summary>
		public static readonly List<FeedClient> AllClients = new List<FeedClient>
		{
			FacebookClient.Current,
			UntappdClient.Current,
			GoogleFitClient.Current,
			StravaClient.Current,
			TodoClient.Current,
			FitbitClient.Current,
			GitHubClient.Current,
			TraktClient.Current,
			LastfmClient.Current,
		};

		/// <summary>
		/// Joins fields inside one stored credential string, e.g. "token   |   ticks".
		/// </summary>
		protected const string CREDENTIALSEPARATOR = "   |   ";

		/// <summary>
		/// One slot per client instance; subclasses use it to run their fetches one at a time.
		/// </summary>
		protected readonly SemaphoreSlim semaphore = new SemaphoreSlim(1);
		protected          string        accessToken;
		/// <summary>
		/// Static, so it is shared by all clients; it holds the date of the last entry passed to
		/// GetAllFeeds.
		/// </summary>
		protected static   DateTime      LastDate;

		public bool IsLoggedIn { get; protected set; }

		protected abstract void Init(string credentials);
		public         abstract Task Connect();

		protected abstract Task GetDataImpl(DiaryEntry entry);
		protected abstract string VaultID { get; }

		public void GetCredentials()
		{
			// A null credential means the client never connected, so IsLoggedIn stays false and
			// Init is not called.
			string credentials = this is LastfmClient ? Settings.LastfmUser : SecureStorage.Get(VaultID);
			if (credentials == null)
				return;

			Init(credentials);
			IsLoggedIn = true;
		}

		public void GetData(DiaryEntry entry)
		{
			if (!IsLoggedIn)
				return;

			// Runs without being awaited, so the caller is never blocked by network work.
			_ = Task.Run(() => GetDataImpl(entry));
		}

		protected void StoreCredentials(string credentials)
		{
			if (credentials == null)
				return;

			if (this is LastfmClient)
				Settings.LastfmUser = credentials;
			else
				SecureStorage.Set(VaultID, credentials);

			IsLoggedIn = true;
		}

		protected static bool CanConnect()
		{
			// Non-pro users see the locked-feature prompt, and Connect implementations return
			// without signing in.
			if (App.IsProVersion)
				return true;

			IapHelper.ShowFeatureLockedPrompt();
			return false;
		}

		public virtual void Disconnect()
		{
			if (this is LastfmClient)
				Settings.LastfmUser = null;
			else
				SecureStorage.Remove(VaultID);

			IsLoggedIn  = false;
			accessToken = null;
		}

		/// <summary>
		/// The order is to clear credentials, run the interactive Connect on the main thread, and
		/// then fetch again. If sign-in fails, GetData does nothing because IsLoggedIn stays false.
		/// </summary>
		protected async Task Reauthorize(DiaryEntry entry)
		{
			Disconnect();
			await MainThread.InvokeOnMainThreadAsync(Connect).ConfigureAwait(false);
			GetData(entry);
		}

		protected static void AddEvents(DiaryEntry entry, List<DiaryEvent> events)
		{
			// Empty results skip the UI-thread hop.
			if (events.Count > 0)
				Tools.RunOnUiThread(() => entry.AllEvents.AddRange(events));
		}


		/// <summary>
		/// POSTs the parameters form-encoded with an app name/version User-Agent. A non-success
		/// status throws before any JSON is read.
		/// </summary>
		protected static async Task<T> GetAuthToken<T>(string tokenUrl, Dictionary<string, string> _params, JsonTypeInfo<T> typeInfo)
		{
			HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Post, tokenUrl)
										 {
											 Content = new FormUrlEncodedContent(_params),
										 };

			message.Headers.UserAgent.Add(new ProductInfoHeaderValue(AppInfo.Name, AppInfo.VersionString));
			using HttpResponseMessage response = await Tools.HttpClient.SendAsync(message).ConfigureAwait(false);

			response.EnsureSuccessStatusCode();
			return await response.Content.ReadFromJsonAsync(typeInfo).ConfigureAwait(false);
		}

		public static void GetAllFeeds(DiaryEntry entry)
		{
			LastDate = entry.DiaryEntryId;
			// Calendar, moon phase, observance days and word count are added for any date,
			// including future ones.
			if (Settings.IntegrateSystemCalendar)
				Helper.GetCalendarAppointments(entry);
			if (Settings.Lunarphase)
				entry.AllEvents.Add(new DiaryEvent(EventType.Moon) {Content = WeatherHelper.LoadLunarPhase(entry)});
			if (Settings.ShowDaysOfTheYear)
				DaysOfTheYearClient.LoadDays(entry);
			if (Settings.ShowWordCount)
				entry.InitWordCount();

			// Skip future days
			if (entry.DiaryEntryId.Date > DateTime.Today)
				return;

			if (Settings.IntegrateCameraRoll)
				Helper.GetCameraRoll(entry);
			if (Settings.ShowWorkingHours)
				Helper.GetWorkingHours(entry);
			if (Settings.GoogleTimeline)
				entry.AllEvents.Add(new DiaryEvent(EventType.GoogleTimeline)
									{
										Content = "Google Timeline",
										Link = $"https://maps.google.com/maps/timeline?pb=!1m2!1m1!1s{entry.DiaryEntryId:yyyy-MM-dd}",
									});

			// Each client returns immediately from GetData when it is not logged in.
			AllClients.ForEach(x => x.GetData(entry));
		}
	}

	internal sealed class UnauthorizedException : Exception { }
}
