// Stand-in for Google's OAuth token endpoint (accounts.google.com/o/oauth2/token: a code or refresh token gives a
// token for an hour) and the Fitness REST API (www.googleapis.com/fitness/v1/users/me): the sessions that end
// between startTime and endTime (of an activityType), and dataset:aggregate, which sums the step counts into
// buckets of bucketByTime. Data: "googlefit": {"sleep": [{"start": ISO 8601, "end": ISO 8601}], "steps":
// [{"time": ISO 8601, "count": 1200}]}; sleep sessions have activityType 72.
using System.Text.Json.Nodes;

namespace Services;

static class Google
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("/accounts.google.com/o/oauth2/token", async (HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            // Any non-empty code or refresh token gets a token; client_id, client_secret and
            // redirect_uri are not read, whereas Google answers invalid_grant to a code or refresh
            // token it did not issue.
            if (string.IsNullOrEmpty(form["code"]) && string.IsNullOrEmpty(form["refresh_token"]))
                return Http.Json(new JsonObject { ["error"] = "invalid_grant", ["error_description"] = "Bad Request" }, 400);

            var token = new JsonObject { ["access_token"] = Http.NewToken("google"), ["expires_in"] = 3599, ["token_type"] = "Bearer" };
            if (!string.IsNullOrEmpty(form["code"]))
                token["refresh_token"] = Http.NewToken("google-refresh");
            return Http.Json(token);
        });

        const string Fitness = "/www.googleapis.com/fitness/v1/users/me";
        app.MapGet(Fitness + "/sessions", (HttpRequest request, DateTimeOffset? startTime, DateTimeOffset? endTime, int? activityType) =>
        {
            // Any bearer token passes here; the Fitness API answers 401 to one it did not issue or
            // that has expired.
            if (request.Bearer() == null)
                return Unauthorized();

            var sessions = store.Items("googlefit", "sleep")
                .Where(x => (activityType ?? 72) == 72 && x.Time("end") >= (startTime ?? DateTimeOffset.MinValue) && x.Time("end") <= (endTime ?? DateTimeOffset.MaxValue))
                .Select(x => (JsonNode)new JsonObject
                {
                    ["startTimeMillis"] = x.Time("start").ToUnixTimeMilliseconds().ToString(),
                    ["endTimeMillis"] = x.Time("end").ToUnixTimeMilliseconds().ToString(),
                    ["activityType"] = 72,
                }).ToArray();
            // As the real service answers, an empty list is left out: a day without sleep is {}.
            return Http.Json(sessions.Length > 0 ? new JsonObject { ["session"] = new JsonArray(sessions) } : new JsonObject());
        });

        app.MapPost(Fitness + "/dataset:aggregate", async (HttpRequest request) =>
        {
            if (request.Bearer() == null)
                return Unauthorized();

            var body = (await JsonNode.ParseAsync(request.Body)).AsObject();
            long start = (long)body.Num("startTimeMillis"), end = (long)body.Num("endTimeMillis");
            long size = body["bucketByTime"]?["durationMillis"] is { } duration ? long.Parse(duration.ToString()) : end - start;
            string type = body["aggregateBy"]?[0]?["dataTypeName"]?.ToString();
            // Only step counts are summed, so any other dataTypeName gives buckets with no points,
            // where Google aggregates that type's data.
            var steps = type == "com.google.step_count.delta" ? store.Items("googlefit", "steps") : [];

            var buckets = new JsonArray();
            for (long from = start; from < end; from += size)
            {
                long to = Math.Min(from + size, end);
                long sum = (long)steps.Where(x => x.Time("time").ToUnixTimeMilliseconds() >= from && x.Time("time").ToUnixTimeMilliseconds() < to).Sum(x => x.Num("count"));
                var points = sum == 0 ? new JsonArray() : new JsonArray(new JsonObject
                {
                    ["startTimeNanos"] = (from * 1000000).ToString(),
                    ["endTimeNanos"] = (to * 1000000).ToString(),
                    ["dataTypeName"] = type,
                    ["value"] = new JsonArray(new JsonObject { ["intVal"] = sum }),
                });
                buckets.Add(new JsonObject
                {
                    ["startTimeMillis"] = from.ToString(),
                    ["endTimeMillis"] = to.ToString(),
                    ["dataset"] = new JsonArray(new JsonObject { ["dataSourceId"] = "derived:" + type + ":aggregated", ["point"] = points }),
                });
            }
            return Http.Json(new JsonObject { ["bucket"] = buckets });
        });
    }

    static IResult Unauthorized() => Http.Json(new JsonObject { ["error"] = new JsonObject { ["code"] = 401, ["message"] = "Request is missing required authentication credential.", ["status"] = "UNAUTHENTICATED" } }, 401);
}
