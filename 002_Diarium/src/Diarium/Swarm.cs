/*
 * Fetches a day's Swarm check-ins from the Foursquare API through one shared instance.
 * Construction starts a background read of a stored token. Connect runs an OAuth2 sign-in in the
 * current activity and stores the token, and Disconnect deletes it. GetSwarmCheckins uses the
 * token to load check-ins for the entry's day and appends one Swarm event per check-in on the UI
 * thread; failures add nothing rather than throw.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

using Xamarin.Auth;
using Xamarin.Essentials;

using MeltaRo;

namespace Diarium
{
    public class SwarmClient
    {
        public static SwarmClient Current = new SwarmClient();

        private const string consumerKey = "YOUR_FOURSQUARE_CLIENT_ID";
        private const string consumerSecret = "YOUR_FOURSQUARE_CLIENT_SECRET";

        private string accessToken;

        public SwarmClient()
        {
            // The read is not awaited, so accessToken stays null and IsLoggedIn is false until
            // storage answers.
            Tools.Forget(Task.Run(async () => { return accessToken = await SecureStorage.GetAsync("Swarm"); }));
        }

        public void Disconnect()
        {
            SecureStorage.Remove("Swarm");
            accessToken = null;
        }


        /// <summary>
        /// Callers cannot await this async void method; every exception is caught here, so a failed
        /// fetch just adds no events.
        /// </summary>
        public async void GetSwarmCheckins(DiaryEntry entry)
        {
            try
            {
                if (!IsLoggedIn) return;

                SwarmCheckin[] checkins = await GetCheckins(entry.DiaryEntryId);
                if (checkins.Length == 0) return;

                // Event text is the venue name, else the shout, else empty, with newlines turned
                // into spaces; the link is built from the check-in id.
                Tools.RunOnUiThread(() => { foreach (SwarmCheckin checkin in checkins) { entry.AllEvents.Add(new DiaryEvent() { Type = EventType.Swarm, Content = (checkin.venue?.name ?? checkin.shout ?? string.Empty).Replace('\n', ' '), Link = "https://swarmapp.com/checkin/" + checkin.id }); } });
            }
            catch { }
        }

        public bool IsLoggedIn { get { return accessToken != null; } }

        private OAuth2Authenticator GetAuthenticator()
        {
            return new OAuth2Authenticator(consumerKey, consumerSecret, string.Empty, new System.Uri("https://foursquare.com/oauth2/authenticate"), new System.Uri("http://www.facebook.com/connect/login_success.html"), new System.Uri("https://foursquare.com/oauth2/access_token"), null, false) { ShowErrors = false };
        }

        public async Task Connect()
        {
            // Starts at zero, so WaitAsync blocks until Error or Completed releases it; Connect
            // returns on success or failure alike, so callers check IsLoggedIn.
            SemaphoreSlim sema = new SemaphoreSlim(0);

            OAuth2Authenticator auth = GetAuthenticator();

            auth.Error += (s, e) =>
            {
                sema.Release();
            };

            auth.Completed += async (s, e) =>
            {
                if (e.IsAuthenticated)
                {
                    accessToken = e.Account.Properties["access_token"];
                    // Persists under the same key the constructor reads and Disconnect removes.
                    await SecureStorage.SetAsync("Swarm", accessToken);
                }

                sema.Release();
            };

            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.StartActivity(auth.GetUI(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity));

            await sema.WaitAsync();
        }


        public async Task<SwarmCheckin[]> GetCheckins(DateTime day)
        {
            try
            {
                long dayTimestamp = new DateTimeOffset(day.ToUniversalTime()).ToUnixTimeSeconds();
                // The window covers 86400 seconds after the day's UTC instant; e.g. day at Unix
                // 1000000 queries 1000000 to 1086400.
                long beforeTimestamp = dayTimestamp + 86400;
                string checkinUrl = $"https://api.foursquare.com/v2/users/self/checkins/?oauth_token={accessToken}&v=20180721&afterTimestamp={dayTimestamp}&beforeTimestamp={beforeTimestamp}";

                SwarmRoot checkins = Tools.DeserializeFromStream<SwarmRoot>(await Tools.HttpClient.GetStreamAsync(checkinUrl));
                return checkins.response.checkins.items;
            }
            catch { }

            // Reached after any exception, such as a network or parse error or a missing response
            // part.
            return new SwarmCheckin[0];

        }

    }

    #region Swarm entity classes

    /// <summary>
    /// These classes mirror the nested JSON: root, response, checkins, items.
    /// </summary>
    public class SwarmAccess
    {
        public string access_token { get; set; }
    }

    public class SwarmVenue
    {
        public string name { get; set; }
    }

    public class SwarmCheckin
    {
        public string id { get; set; }
        public SwarmVenue venue { get; set; }
        public string shout { get; set; }
    }

    public class SwarmCheckins
    {
        public SwarmCheckin[] items { get; set; }
    }

    public class SwarmResponse
    {
        public SwarmCheckins checkins { get; set; }
    }
    public class SwarmRoot
    {
        public SwarmResponse response { get; set; }
    }

    #endregion
}
