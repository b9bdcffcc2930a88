// Stand-in for the Strava API (www.strava.com): the OAuth token (a code or refresh token gives a token for six
// hours), the athlete's activities between after and before (Unix seconds of the start, oldest first) and one
// activity with its photos. Data: "strava": {"activities": [{"id": 1, "name": "...", "distance": metres,
// "moving_time": seconds, "start": ISO 8601 with the place's offset, "polyline": "...", "photo": URL or absent}]}.
using System.Text.Json.Nodes;

namespace Services;

static class Strava
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("/www.strava.com/oauth/token", async (HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            if (string.IsNullOrEmpty(form["code"]) && string.IsNullOrEmpty(form["refresh_token"]))
                return Http.Json(new JsonObject { ["message"] = "Bad Request", ["errors"] = new JsonArray(new JsonObject { ["resource"] = "AuthorizationCode", ["code"] = "invalid" }) }, 400);

            var expires = DateTimeOffset.UtcNow.AddHours(6);
            return Http.Json(new JsonObject
            {
                ["token_type"] = "Bearer",
                ["access_token"] = Http.NewToken("strava"),
                ["refresh_token"] = Http.NewToken("strava-refresh"),
                ["expires_at"] = expires.Unix(),
                ["expires_in"] = 6 * 3600,
            });
        });

        app.MapGet("/www.strava.com/api/v3/athlete/activities", (HttpRequest request, long? after, long? before, int? per_page, int? page) =>
        {
            if (request.Bearer() == null)
                return Unauthorized();

            int size = Math.Clamp(per_page ?? 30, 1, 200), skip = (Math.Max(page ?? 1, 1) - 1) * size;
            var found = store.Items("strava", "activities")
                .Where(x => x.Time("start").Unix() > (after ?? long.MinValue) && x.Time("start").Unix() < (before ?? long.MaxValue))
                .OrderBy(x => x.Time("start")).Skip(skip).Take(size);
            return Http.Json(new JsonArray(found.Select(x => (JsonNode)Summary(x)).ToArray()));
        });

        app.MapGet("/www.strava.com/api/v3/activities/{id:long}", (HttpRequest request, long id) =>
        {
            if (request.Bearer() == null)
                return Unauthorized();

            var activity = store.Items("strava", "activities").FirstOrDefault(x => x.Num("id") == id);
            if (activity == null)
                return Http.Json(new JsonObject { ["message"] = "Record Not Found" }, 404);

            var details = Summary(activity);
            var photo = activity.Str("photo");
            details["photos"] = new JsonObject
            {
                ["count"] = photo == null ? 0 : 1,
                ["primary"] = photo == null ? null : new JsonObject { ["urls"] = new JsonObject { ["100"] = photo + "?s=100", ["600"] = photo } },
            };
            return Http.Json(details);
        });
    }

    /// <summary>start_date_local is the time at the place written as if UTC, as Strava does.</summary>
    static JsonObject Summary(JsonObject x) => new()
    {
        ["id"] = (long)x.Num("id"),
        ["name"] = x.Str("name"),
        ["distance"] = x.Num("distance"),
        ["moving_time"] = (long)x.Num("moving_time"),
        ["start_date"] = x.Time("start").ToUniversalTime().Iso(),
        ["start_date_local"] = new DateTimeOffset(x.Time("start").DateTime, TimeSpan.Zero).Iso(),
        ["map"] = new JsonObject { ["id"] = "a" + x.Str("id"), ["summary_polyline"] = x.Str("polyline") ?? "" },
        ["total_photo_count"] = x.Str("photo") == null ? 0 : 1,
    };

    static IResult Unauthorized() => Http.Json(new JsonObject { ["message"] = "Authorization Error", ["errors"] = new JsonArray(new JsonObject { ["resource"] = "Athlete", ["code"] = "invalid", ["field"] = "access_token" }) }, 401);
}
