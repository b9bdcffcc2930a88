// Stand-in for OneDrive over Microsoft Graph v1.0 (graph.microsoft.com/v1.0): the signed-in user (me), and the
// items of the app's folder (me/drive/special/approot) addressed by path ("approot:/A/B:/content") or id
// ("items/ID"): children listed in pages of $top (@odata.nextLink), a folder created (conflictBehavior fail
// answers nameAlreadyExists), content uploaded (PUT, missing folders made; or an upload session whose address,
// api.onedrive.com/rup/ID, takes the bytes in Content-Range pieces) and downloaded, fileSystemInfo set (PATCH),
// items deleted with what they hold. The sign-in's token endpoint is MicrosoftGraph.cs's. Items are kept in memory
// while the services run. Data: "onedrive": {"user": [{"mail": "...", "userPrincipalName": "..."}], "revoked":
// [{"token": "..."}]}: an access token in revoked is refused (401), a refresh token by the token endpoint.
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Services;

static class OneDrive
{
    sealed class Item
    {
        public string Id = Guid.NewGuid().ToString("N").ToUpperInvariant(), Path;
        public byte[] Data; // null for a folder
        public DateTimeOffset Modified = DateTimeOffset.UtcNow, FileModified = DateTimeOffset.UtcNow;

        public JsonObject Json(IEnumerable<Item> all) => new()
        {
            ["id"] = Id, ["name"] = Path[(Path.LastIndexOf('/') + 1)..], ["size"] = Data?.Length ?? 0,
            ["lastModifiedDateTime"] = Modified.ToString("o"),
            ["fileSystemInfo"] = new JsonObject { ["lastModifiedDateTime"] = FileModified.ToString("o") },
            [Data == null ? "folder" : "file"] = Data == null ? new JsonObject { ["childCount"] = all.Count(x => Parent(x.Path) == Path) } : new JsonObject { ["mimeType"] = "application/octet-stream" },
        };
    }

    static string Parent(string path) => path.Contains('/') ? path[..path.LastIndexOf('/')] : "";

    public static void Map(WebApplication app, Store store)
    {
        var items = new Dictionary<string, Item>(StringComparer.OrdinalIgnoreCase) { [""] = new Item { Path = "" } };
        var sessions = new Dictionary<string, (string Path, MemoryStream Data)>();
        const string Graph = "/graph.microsoft.com/v1.0";

        // Checks the token, then answers from the items with the request's body.
        async Task<IResult> Call(HttpRequest request, Func<byte[], IResult> answer)
        {
            var token = request.Bearer();
            // Any bearer token not listed as revoked is taken; Graph refuses tokens it did not
            // issue.
            if (token == null || store.Revoked("onedrive", token))
                return Error(401, "InvalidAuthenticationToken", "Access token has expired or is not yet valid.");
            using var body = new MemoryStream();
            await request.Body.CopyToAsync(body);
            lock (items) return answer(body.ToArray());
        }

        IResult Json(Item item, int status = 200) => Http.Json(item.Json(items.Values), status);

        Item Put(string path, byte[] data)
        {
            for (string folder = Parent(path); !items.ContainsKey(folder); folder = Parent(folder))
                items[folder] = new Item { Path = folder };
            var item = items.GetValueOrDefault(path) ?? (items[path] = new Item { Path = path });
            (item.Data, item.Modified, item.FileModified) = (data, DateTimeOffset.UtcNow, DateTimeOffset.UtcNow);
            return item;
        }

        app.MapGet(Graph + "/me", (HttpRequest request) => Call(request, _ =>
        {
            var user = store.Items("onedrive", "user").FirstOrDefault();
            return Http.Json(new JsonObject { ["mail"] = user?.Str("mail"), ["userPrincipalName"] = user?.Str("userPrincipalName") });
        }));

        app.Map(Graph + "/me/drive/{**rest}", (HttpRequest request) => Call(request, body =>
        {
            string rest = request.Path.Value[(Graph + "/me/drive/").Length..], method = request.Method;
            if (Regex.Match(rest, "^items/([^/]+)$") is { Success: true } byId)
            {
                var found = items.Values.FirstOrDefault(x => x.Id == byId.Groups[1].Value);
                if (found == null)
                    return NotFound();
                // Only fileSystemInfo's lastModifiedDateTime is applied; a name or parentReference
                // in the body is ignored, whereas Graph renames or moves the item.
                if (method == "PATCH" && JsonNode.Parse(body)?["fileSystemInfo"]?["lastModifiedDateTime"] is JsonNode modified)
                    found.FileModified = DateTimeOffset.Parse(modified.ToString());
                return Json(found);
            }

            var m = Regex.Match(rest, "^special/approot(?::/(?<path>[^:]+))?:?(?:/(?<op>children|content|createUploadSession))?$");
            if (!m.Success)
                return Error(400, "invalidRequest", "Invalid request");
            string path = m.Groups["path"].Value.Trim('/'), op = m.Groups["op"].Value;
            var item = items.GetValueOrDefault(path);

            switch (method, op)
            {
                case ("PUT", "content"):
                    return Json(Put(path, body), item == null ? 201 : 200);
                case ("POST", "createUploadSession"):
                    string id = Guid.NewGuid().ToString("N");
                    sessions[id] = (path, new MemoryStream());
                    return Http.Json(new JsonObject { ["uploadUrl"] = "https://api.onedrive.com/rup/" + id, ["expirationDateTime"] = DateTimeOffset.UtcNow.AddDays(1).ToString("o") });
            }
            if (item == null)
                return NotFound();
            switch (method, op)
            {
                // The bytes come straight back; Graph answers a GET of content with a 302 redirect
                // to a download address.
                case ("GET", "content") when item.Data != null:
                    return Results.Bytes(item.Data, "application/octet-stream");
                case ("GET", "children"):
                    int top = int.TryParse(request.Query["$top"], out int t) ? t : 200, skip = int.TryParse(request.Query["$skiptoken"], out int s) ? s : 0;
                    var children = items.Values.Where(x => x.Path.Length > 0 && Parent(x.Path).Equals(path, StringComparison.OrdinalIgnoreCase)).OrderBy(x => x.Path, StringComparer.Ordinal).ToList();
                    var next = skip + top < children.Count ? "https:/" + request.Path.Value + "?$top=" + top + "&$skiptoken=" + (skip + top) : null;
                    return Http.Json(new JsonObject { ["value"] = new JsonArray(children.Skip(skip).Take(top).Select(x => (JsonNode)x.Json(items.Values)).ToArray()), ["@odata.nextLink"] = next });
                case ("POST", "children"):
                    var folder = JsonNode.Parse(body).AsObject();
                    string child = (path.Length == 0 ? "" : path + "/") + folder.Str("name");
                    // The body's conflictBehavior is not read, so a clash always gives 409; Graph
                    // renames or replaces instead when that is asked.
                    if (items.ContainsKey(child))
                        return Error(409, "nameAlreadyExists", "The specified item name already exists.");
                    return Json(items[child] = new Item { Path = child }, 201);
                case ("DELETE", ""):
                    // Items are removed at once, whereas Graph moves a deleted item to the recycle
                    // bin.
                    foreach (var key in items.Keys.Where(k => k.Equals(path, StringComparison.OrdinalIgnoreCase) || k.StartsWith(path + "/", StringComparison.OrdinalIgnoreCase)).ToList())
                        items.Remove(key);
                    return Results.NoContent();
                case ("GET", ""):
                    return Json(item);
            }
            return Error(400, "invalidRequest", "Invalid request");
        }));

        // An upload session's pieces; the last one makes the file. The address is the session's authorization.
        app.MapPut("/api.onedrive.com/rup/{id}", async (HttpRequest request, string id) =>
        {
            var range = Regex.Match(request.Headers.ContentRange.ToString(), @"bytes (\d+)-(\d+)/(\d+)");
            using var body = new MemoryStream();
            await request.Body.CopyToAsync(body);
            lock (items)
            {
                // Piece sizes are not checked; Graph wants every piece but the last to be a
                // multiple of 320 KiB.
                if (!sessions.TryGetValue(id, out var session) || !range.Success || long.Parse(range.Groups[1].Value) != session.Data.Length)
                    return Error(416, "invalidRange", "The uploaded fragment does not fit the session.");
                body.WriteTo(session.Data);
                if (session.Data.Length < long.Parse(range.Groups[3].Value))
                    return Http.Json(new JsonObject { ["nextExpectedRanges"] = new JsonArray(session.Data.Length + "-") }, 202);
                sessions.Remove(id);
                bool existed = items.ContainsKey(session.Path);
                return Json(Put(session.Path, session.Data.ToArray()), existed ? 200 : 201);
            }
        });
    }

    static IResult NotFound() => Error(404, "itemNotFound", "The resource could not be found.");

    static IResult Error(int status, string code, string message) => Http.Json(new JsonObject { ["error"] = new JsonObject { ["code"] = code, ["message"] = message } }, status);
}
