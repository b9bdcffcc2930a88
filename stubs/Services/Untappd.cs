// Stand-in for the Untappd API: the token for a sign-in code (untappd.com/oauth/authorize) and the user's
// check-ins (api.untappd.com/v4/user/checkins), newest first, older pages through pagination.next_url
// (max_id: only check-ins with a smaller id). Data: "untappd": {"checkins": [{"id": 1, "user": "anna",
// "beer": "...", "brewery": "...", "label": URL, "photo": URL or absent, "rating": 4.25, "time": ISO 8601}]}.
using System.Globalization;
using System.Text.Json.Nodes;

namespace Services;

static class Untappd
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("/untappd.com/oauth/authorize/", (string code) => code == null
            ? Error(500, "invalid_param", "Missing code")
            : Http.Json(new JsonObject { ["meta"] = new JsonObject { ["http_code"] = 200 }, ["response"] = new JsonObject { ["access_token"] = Http.NewToken("untappd") } }));

        app.MapGet("/api.untappd.com/v4/user/checkins", (string access_token, int? limit, long? max_id) =>
        {
            // Any non-empty access_token passes here, unlike Untappd, which refuses a token it did
            // not issue.
            if (string.IsNullOrEmpty(access_token))
                return Error(401, "invalid_auth", "You must authenticate to use this method.");

            int size = Math.Clamp(limit ?? 25, 1, 50);
            // Check-ins of every user in the store are listed whatever the token, unlike Untappd,
            // which lists only the signed-in user's own.
            var older = store.Items("untappd", "checkins").Where(x => max_id == null || x.Num("id") < max_id)
                .OrderByDescending(x => x.Num("id")).ToList();
            var page = older.Take(size).ToList();
            var pagination = new JsonObject();
            if (older.Count > size)
            {
                long last = (long)page[^1].Num("id");
                pagination["next_url"] = $"https://api.untappd.com/v4/user/checkins?max_id={last}&limit={size}";
                pagination["max_id"] = last;
            }

            return Http.Json(new JsonObject
            {
                ["meta"] = new JsonObject { ["http_code"] = 200 },
                ["response"] = new JsonObject
                {
                    ["pagination"] = pagination,
                    ["checkins"] = new JsonObject { ["count"] = page.Count, ["items"] = new JsonArray(page.Select(ToJson).ToArray()) },
                },
            });
        });
    }

    static JsonNode ToJson(JsonObject x) => new JsonObject
    {
        ["checkin_id"] = (long)x.Num("id"),
        ["created_at"] = x.Time("time").ToUniversalTime().ToString("ddd, dd MMM yyyy HH:mm:ss '+0000'", CultureInfo.InvariantCulture),
        ["rating_score"] = x.Num("rating"),
        ["user"] = new JsonObject { ["user_name"] = x.Str("user") },
        ["beer"] = new JsonObject { ["beer_name"] = x.Str("beer"), ["beer_label"] = x.Str("label") },
        ["brewery"] = new JsonObject { ["brewery_name"] = x.Str("brewery") },
        ["media"] = new JsonObject
        {
            ["count"] = x.Str("photo") == null ? 0 : 1,
            ["items"] = x.Str("photo") == null ? new JsonArray() : new JsonArray(new JsonObject { ["photo"] = new JsonObject { ["photo_img_md"] = x.Str("photo") } }),
        },
    };

    static IResult Error(int status, string type, string detail) =>
        Http.Json(new JsonObject { ["meta"] = new JsonObject { ["code"] = status, ["error_type"] = type, ["error_detail"] = detail } }, status);
}
