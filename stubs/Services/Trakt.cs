// Stand-in for the Trakt API (api.trakt.tv): the OAuth token (JSON; a code or refresh token gives a token for
// three months) and the watched history between start_at and end_at, newest first. Requests need the
// trakt-api-key header and a bearer token. Data: "trakt": {"history": [{"time": ISO 8601, "movie": {"title":
// "...", "year": 2010, "ids": {"trakt": 1, "slug": "..."}}} or {"time": ..., "show": {...}, "episode":
// {"season": 1, "number": 2, "title": "...", "ids": {...}}}]}.
using System.Text.Json.Nodes;

namespace Services;

static class Trakt
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("/api.trakt.tv/oauth/token", async (HttpRequest request) =>
        {
            var body = (await JsonNode.ParseAsync(request.Body))?.AsObject();
            if (body?.Str("code") == null && body?.Str("refresh_token") == null)
                return Http.Json(new JsonObject { ["error"] = "invalid_grant", ["error_description"] = "The provided authorization grant is invalid" }, 400);

            return Http.Json(new JsonObject
            {
                ["access_token"] = Http.NewToken("trakt"),
                ["token_type"] = "bearer",
                ["expires_in"] = 90 * 24 * 3600,
                ["refresh_token"] = Http.NewToken("trakt-refresh"),
                ["scope"] = "public",
                ["created_at"] = DateTimeOffset.UtcNow.Unix(),
            });
        });

        app.MapGet("/api.trakt.tv/sync/history", (HttpRequest request, DateTimeOffset? start_at, DateTimeOffset? end_at, int? limit) =>
        {
            if (string.IsNullOrEmpty(request.Headers["trakt-api-key"]) || request.Bearer() == null)
                return Results.StatusCode(401);

            long id = 0;
            var items = store.Items("trakt", "history")
                .Where(x => x.Time("time") >= (start_at ?? DateTimeOffset.MinValue) && x.Time("time") <= (end_at ?? DateTimeOffset.MaxValue))
                .OrderByDescending(x => x.Time("time"))
                .Take(Math.Clamp(limit ?? 10, 1, 1000))
                .Select(x =>
                {
                    var item = new JsonObject { ["id"] = ++id, ["watched_at"] = x.Time("time").ToUniversalTime().Iso(), ["action"] = "watch", ["type"] = x["movie"] != null ? "movie" : "episode" };
                    foreach (var key in new[] { "movie", "show", "episode" })
                        if (x[key] != null)
                            item[key] = x[key].DeepClone();
                    return (JsonNode)item;
                });
            return Http.Json(new JsonArray(items.ToArray()));
        });
    }
}
