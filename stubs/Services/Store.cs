// Stand-in only: the account data the services answer from. One JSON object per service ("lastfm",
// "strava", ...), each holding lists of items in the form the service's own file describes, e.g.
// {"lastfm": {"scrobbles": [{"user": "anna", "artist": "A", "track": "T", "time": "2026-06-21T10:00:00+02:00"}]}}.
// It is read from the file given at start; a test adds items with Add. Times are ISO 8601 with an offset.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Services;

public sealed class Store
{
    readonly JsonObject root;

    public Store(JsonObject root = null) => this.root = root ?? new JsonObject();

    public static Store Load(string path) => new(path == null ? null : JsonNode.Parse(File.ReadAllText(path)).AsObject());

    /// <summary>Adds an item (anything that serializes to the service's JSON form) to a list of a service.</summary>
    public void Add(string service, string list, object item)
    {
        lock (root) List(service, list).Add(JsonSerializer.SerializeToNode(item));
    }

    /// <summary>Whether the service's "revoked" list holds the token: the services refuse such a token.</summary>
    public bool Revoked(string service, string token) => Items(service, "revoked").Any(x => x.Is("token", token));

    /// <summary>Copies of the items of a list of a service (none when the list is absent).</summary>
    public List<JsonObject> Items(string service, string list)
    {
        lock (root) return List(service, list).Select(x => x.DeepClone().AsObject()).ToList();
    }

    JsonArray List(string service, string list)
    {
        var account = root[service] as JsonObject ?? (JsonObject)(root[service] = new JsonObject());
        return account[list] as JsonArray ?? (JsonArray)(account[list] = new JsonArray());
    }
}

/// <summary>Reading items, and answering.</summary>
static class Http
{
    public static string Str(this JsonObject item, string key) => item[key]?.ToString();

    public static double Num(this JsonObject item, string key) => item[key] == null ? 0 : double.Parse(item.Str(key), CultureInfo.InvariantCulture);

    public static DateTimeOffset Time(this JsonObject item, string key) => DateTimeOffset.Parse(item.Str(key), CultureInfo.InvariantCulture);

    public static bool Is(this JsonObject item, string key, string value) => string.Equals(item.Str(key), value, StringComparison.OrdinalIgnoreCase);

    public static IResult Json(JsonNode node, int status = 200) => Results.Text(node.ToJsonString(), "application/json", statusCode: status);

    /// <summary>The token of an "Authorization: Bearer" header, null when there is none.</summary>
    public static string Bearer(this HttpRequest request) =>
        request.Headers.Authorization.ToString() is { } auth && auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) && auth.Length > 7 ? auth[7..] : null;

    /// <summary>A fresh token: sign-in is plain, every code and refresh token gets one.</summary>
    public static string NewToken(string prefix) => prefix + "-" + Guid.NewGuid().ToString("N");

    public static long Unix(this DateTimeOffset time) => time.ToUnixTimeSeconds();

    public static string Iso(this DateTimeOffset time) => time.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
}
