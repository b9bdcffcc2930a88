// Stand-in for the Facebook Graph API (graph.facebook.com, v23.0): the token exchange and the user's feed.
// Data: "facebook": {"posts": [{"id": "OWNER_POST", "message": "...", "story": "...", "time": ISO 8601}]}.
// The feed is newest first, 25 posts a page, with paging.next while older posts remain.
using System.Text.Json.Nodes;

namespace Services;

static class Facebook
{
    const string Graph = "/graph.facebook.com/v23.0";

    public static void Map(WebApplication app, Store store)
    {
        // A code or a long-lived token to exchange gives a token for 60 days.
        app.MapGet(Graph + "/oauth/access_token", (string code, string fb_exchange_token) =>
            code == null && fb_exchange_token == null
                ? Error("Missing authorization code")
                : Http.Json(new JsonObject { ["access_token"] = Http.NewToken("fb"), ["token_type"] = "bearer", ["expires_in"] = 60 * 24 * 3600 }));

        app.MapGet(Graph + "/me/feed", (string access_token, int? limit, int? offset) =>
        {
            if (string.IsNullOrEmpty(access_token))
                return Error("An active access token must be used to query information about the current user.");

            int size = Math.Clamp(limit ?? 25, 1, 100), from = Math.Max(offset ?? 0, 0);
            var posts = store.Items("facebook", "posts").OrderByDescending(x => x.Time("time")).ToList();
            var page = new JsonArray(posts.Skip(from).Take(size).Select(x => (JsonNode)new JsonObject
            {
                ["id"] = x.Str("id"),
                ["message"] = x.Str("message"),
                ["story"] = x.Str("story"),
                ["created_time"] = x.Time("time").ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'+0000'"),
            }).ToArray());
            var result = new JsonObject { ["data"] = page };
            if (from + size < posts.Count)
                result["paging"] = new JsonObject { ["next"] = $"https://graph.facebook.com/v23.0/me/feed?access_token={access_token}&limit={size}&offset={from + size}" };
            return Http.Json(result);
        });
    }

    static IResult Error(string message) => Http.Json(new JsonObject { ["error"] = new JsonObject { ["message"] = message, ["type"] = "OAuthException", ["code"] = 190 } }, 400);
}
