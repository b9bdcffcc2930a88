// Stand-in for the GitHub REST API (api.github.com): a user, and the issue search with the qualifiers the app
// sends (author:LOGIN created:YYYY-MM-DD, the day in UTC). Requests without a User-Agent are refused, as
// GitHub does. Data: "github": {"users": [{"login": "octo"}], "issues": [{"author": "octo", "repo":
// "owner/name", "number": 12, "title": "...", "pull_request": true or absent, "time": ISO 8601}]}.
using System.Text.Json.Nodes;

namespace Services;

static class GitHub
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("/api.github.com/users/{login}", (HttpRequest request, string login) =>
        {
            if (string.IsNullOrEmpty(request.Headers.UserAgent))
                return NoUserAgent();
            var user = store.Items("github", "users").FirstOrDefault(x => x.Is("login", login));
            return user == null
                ? Http.Json(new JsonObject { ["message"] = "Not Found", ["status"] = "404" }, 404)
                : Http.Json(new JsonObject { ["login"] = user.Str("login"), ["html_url"] = "https://github.com/" + user.Str("login"), ["type"] = "User" });
        });

        app.MapGet("/api.github.com/search/issues", (HttpRequest request, string q, string order) =>
        {
            if (string.IsNullOrEmpty(request.Headers.UserAgent))
                return NoUserAgent();

            var terms = (q ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(x => x.Split(':', 2)).Where(x => x.Length == 2).ToDictionary(x => x[0], x => x[1]);
            // All matches come in one response, ordered by creation time and reversed for
            // order=desc, with sort ignored; GitHub pages search results (30 by default) and
            // orders them by best match when no sort is given.
            var found = store.Items("github", "issues")
                .Where(x => !terms.TryGetValue("author", out var author) || x.Is("author", author))
                .Where(x => !terms.TryGetValue("created", out var day) || x.Time("time").ToUniversalTime().ToString("yyyy-MM-dd") == day)
                .OrderBy(x => x.Time("time")).ToList();
            if (order == "desc")
                found.Reverse();

            var items = found.Select(x =>
            {
                string page = $"https://github.com/{x.Str("repo")}/{(x.Str("pull_request") == "true" ? "pull" : "issues")}/{x.Str("number")}";
                var item = new JsonObject
                {
                    ["number"] = (long)x.Num("number"),
                    ["title"] = x.Str("title"),
                    ["html_url"] = page,
                    ["repository_url"] = "https://api.github.com/repos/" + x.Str("repo"),
                    ["user"] = new JsonObject { ["login"] = x.Str("author") },
                    ["created_at"] = x.Time("time").ToUniversalTime().Iso(),
                };
                if (x.Str("pull_request") == "true")
                    item["pull_request"] = new JsonObject { ["html_url"] = page };
                return (JsonNode)item;
            });
            return Http.Json(new JsonObject { ["total_count"] = found.Count, ["incomplete_results"] = false, ["items"] = new JsonArray(items.ToArray()) });
        });
    }

    static IResult NoUserAgent() => Results.Text("Request forbidden by administrative rules. Please make sure your request has a User-Agent header.", "text/plain", statusCode: 403);
}
