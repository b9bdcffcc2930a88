// Stand-in for the Microsoft identity platform token endpoint (login.microsoftonline.com, a code or refresh
// token gives a token for an hour) and Microsoft Graph's Outlook tasks (graph.microsoft.com/beta/me/outlook):
// the task folders, and a folder's tasks with the $filter the app sends (status eq '...' and
// completedDateTime/dateTime ge/lt '...', times at the user's place). Data: "todo": {"folders": [{"id": "f1",
// "name": "Tasks"}], "tasks": [{"folder": "f1", "id": "t1", "subject": "...", "status": "completed",
// "completed": "2026-06-21T18:00:00"}]}. A refresh token in OneDrive's "revoked" is refused (invalid_grant).
using System.Globalization;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Services;

static class MicrosoftGraph
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("/login.microsoftonline.com/common/oauth2/v2.0/token", async (HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            if (string.IsNullOrEmpty(form["code"]) && string.IsNullOrEmpty(form["refresh_token"]) || store.Revoked("onedrive", form["refresh_token"]))
                return Http.Json(new JsonObject { ["error"] = "invalid_grant", ["error_description"] = "AADSTS70000: The provided value for the 'code' parameter is not valid." }, 400);

            return Http.Json(new JsonObject
            {
                ["token_type"] = "Bearer",
                ["scope"] = form["scope"].ToString(),
                ["expires_in"] = 3600,
                ["access_token"] = Http.NewToken("graph"),
                ["refresh_token"] = Http.NewToken("graph-refresh"),
            });
        });

        const string Outlook = "/graph.microsoft.com/beta/me/outlook";
        app.MapGet(Outlook + "/taskFolders", (HttpRequest request) => request.Bearer() == null
            ? Unauthorized()
            : Value(store.Items("todo", "folders").Select(x => new JsonObject { ["id"] = x.Str("id"), ["name"] = x.Str("name") })));

        app.MapGet(Outlook + "/taskFolders/{folder}/tasks", (HttpRequest request, string folder) =>
        {
            if (request.Bearer() == null)
                return Unauthorized();

            string filter = request.Query["$filter"];
            var tasks = store.Items("todo", "tasks").Where(x => x.Is("folder", folder));
            foreach (Match clause in Regex.Matches(filter ?? "", @"(status|completedDateTime/dateTime) (eq|ge|lt) '([^']*)'"))
            {
                string field = clause.Groups[1].Value == "status" ? "status" : "completed", op = clause.Groups[2].Value, value = clause.Groups[3].Value;
                tasks = tasks.Where(x => x.Str(field) is { } v && Compare(v, value, field == "completed") is var c && (op == "eq" ? c == 0 : op == "ge" ? c >= 0 : c < 0));
            }

            int top = int.TryParse(request.Query["$top"], out int n) ? n : 100;
            return Value(tasks.Take(top).Select(x => new JsonObject
            {
                ["id"] = x.Str("id"),
                ["subject"] = x.Str("subject"),
                ["status"] = x.Str("status"),
                ["completedDateTime"] = x.Str("completed") == null ? null : new JsonObject { ["dateTime"] = x.Str("completed"), ["timeZone"] = request.Headers["Prefer"].ToString() },
            }));
        });
    }

    static int Compare(string a, string b, bool time) => time
        ? DateTime.Parse(a, CultureInfo.InvariantCulture).CompareTo(DateTime.Parse(b, CultureInfo.InvariantCulture))
        : string.Compare(a, b, StringComparison.OrdinalIgnoreCase);

    static IResult Value(IEnumerable<JsonObject> items) => Http.Json(new JsonObject { ["value"] = new JsonArray(items.Cast<JsonNode>().ToArray()) });

    static IResult Unauthorized() => Http.Json(new JsonObject { ["error"] = new JsonObject { ["code"] = "InvalidAuthenticationToken", ["message"] = "Access token is empty." } }, 401);
}
