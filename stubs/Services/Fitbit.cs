// Stand-in for the Fitbit Web API (api.fitbit.com): the OAuth token (a code or refresh token gives a token for
// eight hours), a day's activity summary (steps and distance: kilometres, or miles for Accept-Language en_US)
// and a day's sleep log (the sleeps that ended that day, times at the user's place). Data: "fitbit":
// {"days": [{"date": "2026-06-21", "steps": 9000, "distance": km}], "sleep": [{"start": ISO 8601, "end": ISO 8601}]}.
using System.Globalization;
using System.Text.Json.Nodes;

namespace Services;

static class Fitbit
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("/api.fitbit.com/oauth2/token", async (HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            if (string.IsNullOrEmpty(form["code"]) && string.IsNullOrEmpty(form["refresh_token"]))
                return Error(400, "invalid_grant", "Authorization code invalid");

            return Http.Json(new JsonObject
            {
                ["access_token"] = Http.NewToken("fitbit"),
                ["refresh_token"] = Http.NewToken("fitbit-refresh"),
                ["expires_in"] = 8 * 3600,
                ["scope"] = "activity sleep",
                ["token_type"] = "Bearer",
                ["user_id"] = "STANDIN",
            });
        });

        app.MapGet("/api.fitbit.com/1/user/-/activities/date/{day}.json", (HttpRequest request, string day) =>
        {
            // Any bearer token passes, while Fitbit refuses an unknown or expired one with 401.
            if (request.Bearer() == null)
                return Error(401, "invalid_token", "Access token invalid");

            bool miles = request.Headers.AcceptLanguage.ToString().Contains("en_US");
            var found = store.Items("fitbit", "days").FirstOrDefault(x => x.Str("date") == day);
            double distance = (found?.Num("distance") ?? 0) / (miles ? 1.609344 : 1);
            // The summary holds only steps and one total distance; Fitbit's also has calories,
            // floors and more distances.
            return Http.Json(new JsonObject
            {
                ["activities"] = new JsonArray(),
                ["summary"] = new JsonObject
                {
                    ["steps"] = (long)(found?.Num("steps") ?? 0),
                    ["distances"] = new JsonArray(new JsonObject { ["activity"] = "total", ["distance"] = Math.Round(distance, 2) }),
                },
            });
        });

        app.MapGet("/api.fitbit.com/1.2/user/-/sleep/date/{day}.json", (HttpRequest request, string day) =>
        {
            if (request.Bearer() == null)
                return Error(401, "invalid_token", "Access token invalid");

            var sleeps = store.Items("fitbit", "sleep").Where(x => x.Time("end").ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) == day)
                .Select(x => (JsonNode)new JsonObject
                {
                    // Every sleep is marked main and counted asleep from start to end, unlike
                    // Fitbit, which subtracts time awake.
                    ["dateOfSleep"] = day,
                    ["startTime"] = Local(x.Time("start")),
                    ["endTime"] = Local(x.Time("end")),
                    ["isMainSleep"] = true,
                    ["minutesAsleep"] = (long)(x.Time("end") - x.Time("start")).TotalMinutes,
                });
            return Http.Json(new JsonObject { ["sleep"] = new JsonArray(sleeps.ToArray()) });
        });
    }

    static string Local(DateTimeOffset time) => time.DateTime.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture);

    static IResult Error(int status, string type, string message) =>
        Http.Json(new JsonObject { ["errors"] = new JsonArray(new JsonObject { ["errorType"] = type, ["message"] = message }), ["success"] = false }, status);
}
