// Stand-in for the Last.fm API (ws.audioscrobbler.com/2.0): user.getinfo and user.getweeklytrackchart.
// Data: "lastfm": {"scrobbles": [{"user": "anna", "artist": "...", "track": "...", "time": ISO 8601}]}; a user
// is known once a scrobble names them. The chart counts a user's plays of each track between from and to
// (Unix seconds), most played first.
using System.Text.Json.Nodes;

namespace Services;

static class Lastfm
{
    public static void Map(WebApplication app, Store store)
    {
        // Answers are always JSON; Last.fm answers in XML unless format=json is sent.
        app.MapGet("/ws.audioscrobbler.com/2.0/", (string method, string user, string api_key, long? from, long? to) =>
        {
            // Any non-empty api_key is accepted, whereas Last.fm answers error 10 to a key it did
            // not issue.
            if (string.IsNullOrEmpty(api_key))
                return Error(10, "Invalid API key - You must be granted a valid key by last.fm", 403);

            var scrobbles = store.Items("lastfm", "scrobbles").Where(x => x.Is("user", user)).ToList();
            if (scrobbles.Count == 0)
                return Error(6, "User not found", 404);

            switch (method)
            {
                case "user.getinfo":
                    return Http.Json(new JsonObject { ["user"] = new JsonObject { ["name"] = scrobbles[0].Str("user"), ["playcount"] = scrobbles.Count.ToString(), ["url"] = "https://www.last.fm/user/" + scrobbles[0].Str("user") } });
                case "user.getweeklytrackchart":
                    var tracks = scrobbles.Where(x => x.Time("time").Unix() >= (from ?? 0) && x.Time("time").Unix() < (to ?? long.MaxValue))
                        .GroupBy(x => (Artist: x.Str("artist"), Track: x.Str("track")))
                        .OrderByDescending(g => g.Count())
                        .Select((g, i) => (JsonNode)new JsonObject
                        {
                            ["artist"] = new JsonObject { ["mbid"] = "", ["#text"] = g.Key.Artist },
                            ["name"] = g.Key.Track,
                            ["playcount"] = g.Count().ToString(),
                            ["@attr"] = new JsonObject { ["rank"] = (i + 1).ToString() },
                        });
                    return Http.Json(new JsonObject
                    {
                        ["weeklytrackchart"] = new JsonObject
                        {
                            ["track"] = new JsonArray(tracks.ToArray()),
                            ["@attr"] = new JsonObject { ["user"] = user, ["from"] = from?.ToString(), ["to"] = to?.ToString() },
                        },
                    });
                default:
                    return Error(3, "Invalid Method - No method with that name in this package", 400);
            }
        });
    }

    static IResult Error(int code, string message, int status) => Http.Json(new JsonObject { ["error"] = code, ["message"] = message }, status);
}
