/*
 * Adds Last.fm listening summaries to a diary entry. Connect asks for a username, checks it with a
 * user.getinfo call, and on success keeps the username itself as both the stored credential and
 * accessToken. GetDataImpl queries the weekly track chart for the entry's one-day window and
 * builds a total scrobble event plus up to three top artists and three top tracks. Each event
 * links to the user's library filtered to the same time range.
 */
using Android.App;
using Android.OS;
using MeltaRo;
using System.Net.Http.Json;
using System.Text.Json.Serialization;

namespace Diarium;

internal sealed class LastfmClient : FeedClient
{
    public static readonly LastfmClient Current = new();

    private const string apiKey = "YOUR_LASTFM_API_KEY";

    protected override string VaultID => "LastFM";

    public override async Task Connect()
    {
        if (!CanConnect()) return;
        var user = await TextInputDialog.GetAsync(Resource.String.LastFMUsername, "");
        // A cancelled or empty input ends Connect without any message.
        if (string.IsNullOrEmpty(user)) return;
        string msg;
        try
        {
            var url = "https://ws.audioscrobbler.com/2.0/?method=user.getinfo&format=json" +
            $"&user={user}&api_key={apiKey}";
            using var requestMessage = new HttpRequestMessage(HttpMethod.Get, url);
            using var response = await Tools.HttpClient.SendAsync(requestMessage);
            if (response.IsSuccessStatusCode)
            {
                // The username serves as the credential; no token exchange takes place.
                accessToken = user;
                StoreCredentials(user);
                return;
            }

            var error = await response.Content.ReadFromJsonAsync(FeedsJsonContext.Default.LastfmError);
            // Falls back to a fixed text when the error body has no message; an exception's
            // message is used instead, and the toast runs only on these failure paths because
            // success returns early.
            msg = error?.message ?? "User not found";
        }
        catch (Exception e)
        {
            msg = e.Message;
        }
        Tools.ShowToast(msg, Localized.L("Error"), true);
    }

    protected override void Init(string credentials)
    {
        accessToken = credentials;
    }

    protected override async Task GetDataImpl(DiaryEntry entry)
    {
        var date = entry.DiaryEntryId.Date;
        // Unix seconds bound the chart to a window from the entry's date to one day later.
        var start = date.ToUnixTimeSeconds();
        var end = date.AddDays(1).ToUnixTimeSeconds();
        var url = "https://ws.audioscrobbler.com/2.0/?method=user.getweeklytrackchart&format=json" +
            $"&user={accessToken}&api_key={apiKey}&from={start}&to={end}";
        // There is no try/catch here, so network or parse failures propagate to the caller.
        var data = await Tools.HttpClient.GetFromJsonAsync(url, FeedsJsonContext.Default.LastfmData).ConfigureAwait(false);
        if (data.weeklytrackchart.track.Count == 0) return;

        var events = new List<DiaryEvent>
        {
            new(EventType.LastFM)
            {
                // Sums play counts over all tracks; tracks played 5, 3 and 1 times give 9
                // scrobbles.
                Content = string.Format(Localized.L("Lastfm_Scrobbles"), data.weeklytrackchart.track.Sum(x => x.playcount)),
                Link = $"https://www.last.fm/user/{accessToken}/library?from={start}&to={end}",
            }
        };
        // Grouping by artist happens before filtering, so an artist with two tracks of 2 plays
        // each reaches 4 and qualifies, even though neither track would qualify alone.
        foreach (var (artist, playcount) in data.weeklytrackchart.track
            .GroupBy(x => x.artist.text)
            .Select(x => (x.Key, x.Sum(y => y.playcount)))
            .OrderByDescending(x => x.Item2).Where(x => x.Item2 > 2).Take(3))
        {
            events.Add(new DiaryEvent(EventType.LastFM)
            {
                Content = $"{Localized.L("Lastfm_TopArtist")}: {artist} ({string.Format(Localized.L("Lastfm_Scrobbles"), playcount)})",
                Link = $"https://www.last.fm/user/{accessToken}/library/music/{artist}?from={start}&to={end}",
            });
        }

        // Each track needs more than 2 plays; ties keep the API's order because OrderByDescending
        // is stable.
        foreach (var item in data.weeklytrackchart.track.OrderByDescending(x => x.playcount).Where(x => x.playcount > 2).Take(3))
        {
            events.Add(new DiaryEvent(EventType.LastFM)
            {
                Content = $"{Localized.L("Lastfm_TopTrack")}: {item.artist.text} - {item.name} ({string.Format(Localized.L("Lastfm_Scrobbles"), item.playcount)})",
                Link = $"https://www.last.fm/user/{accessToken}/library/music/{item.artist.text}/_/{item.name}?from={start}&to={end}",
            });
        }
        AddEvents(entry, events);
    }
}
