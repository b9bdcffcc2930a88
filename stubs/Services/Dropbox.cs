// Stand-in for the Dropbox API v2 (api.dropboxapi.com/2 and content.dropboxapi.com/2): the current account,
// files/get_metadata, files/upload (overwrite, with client_modified), files/download, files/delete_v2 (a folder
// with all it holds) and files/list_folder (/continue) in pages of limit. Paths are case-insensitive; folders
// are the paths above the files. The sign-in (token flow) happens in the browser and returns any token; the files
// are kept in memory while the services run. Data: "dropbox": {"account": [{"email": "...", "quota": bytes
// (optional: an upload past it fails with insufficient_space)}], "revoked": [{"token": "..."}]}: an access token in
// revoked is refused (401 expired_access_token).
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Services;

static class Dropbox
{
    sealed record DropboxFile(string Path, byte[] Data, DateTimeOffset ClientModified, DateTimeOffset ServerModified, string Rev);

    public static void Map(WebApplication app, Store store)
    {
        var files = new Dictionary<string, DropboxFile>(StringComparer.OrdinalIgnoreCase);

        // Checks the token; the call's argument comes in the body (RPC) or the Dropbox-API-Arg header (content).
        async Task<IResult> Call(HttpRequest request, bool content, Func<JsonObject, byte[], IResult> answer)
        {
            var token = request.Bearer();
            if (token == null || store.Revoked("dropbox", token))
                return Http.Json(new JsonObject { ["error_summary"] = "expired_access_token/", ["error"] = new JsonObject { [".tag"] = "expired_access_token" } }, 401);
            using var body = new MemoryStream();
            await request.Body.CopyToAsync(body);
            var argument = JsonNode.Parse(content ? request.Headers["Dropbox-API-Arg"].ToString() : body.Length == 0 ? "null" : System.Text.Encoding.UTF8.GetString(body.ToArray())) as JsonObject;
            lock (files) return answer(argument, body.ToArray());
        }

        app.MapPost("/api.dropboxapi.com/2/users/get_current_account", (HttpRequest request) => Call(request, false, (_, _) =>
        {
            var account = store.Items("dropbox", "account").FirstOrDefault();
            return Http.Json(new JsonObject { ["account_id"] = "dbid:" + account?.Str("email"), ["email"] = account?.Str("email") });
        }));

        app.MapPost("/api.dropboxapi.com/2/files/get_metadata", (HttpRequest request) => Call(request, false, (arg, _) =>
        {
            string path = arg.Str("path");
            return files.TryGetValue(path, out var file) ? Http.Json(Metadata(file))
                : IsFolder(files, path) ? Http.Json(new JsonObject { [".tag"] = "folder", ["name"] = Name(path), ["path_display"] = path, ["path_lower"] = path.ToLowerInvariant() })
                : NotFound("path", path);
        }));

        app.MapPost("/content.dropboxapi.com/2/files/download", (HttpRequest request) => Call(request, true, (arg, _) =>
        {
            if (!files.TryGetValue(arg.Str("path"), out var file))
                return NotFound("path", arg.Str("path"));
            request.HttpContext.Response.Headers["Dropbox-API-Result"] = Metadata(file).ToJsonString();
            return Results.Bytes(file.Data, "application/octet-stream");
        }));

        app.MapPost("/content.dropboxapi.com/2/files/upload", (HttpRequest request) => Call(request, true, (arg, data) =>
        {
            string path = arg.Str("path");
            var quota = store.Items("dropbox", "account").FirstOrDefault()?["quota"];
            if (quota != null && files.Values.Where(f => !f.Path.Equals(path, StringComparison.OrdinalIgnoreCase)).Sum(f => (long)f.Data.Length) + data.Length > (long)quota)
                return Http.Json(new JsonObject
                {
                    ["error_summary"] = "path/insufficient_space/",
                    ["error"] = new JsonObject { [".tag"] = "path", ["reason"] = new JsonObject { [".tag"] = "insufficient_space" }, ["upload_session_id"] = "" },
                }, 409);
            var now = DateTimeOffset.UtcNow;
            // Any mode or autorename in the argument is ignored, and an existing file is always
            // replaced; Dropbox's default mode, add, refuses to overwrite and answers with a path
            // conflict.
            var file = files[path] = new DropboxFile(path, data, arg["client_modified"] != null ? arg.Time("client_modified") : now, now, Guid.NewGuid().ToString("N")[..16]);
            return Http.Json(Metadata(file));
        }));

        app.MapPost("/api.dropboxapi.com/2/files/delete_v2", (HttpRequest request) => Call(request, false, (arg, _) =>
        {
            string path = arg.Str("path");
            var gone = files.Keys.Where(p => p.Equals(path, StringComparison.OrdinalIgnoreCase) || p.StartsWith(path + "/", StringComparison.OrdinalIgnoreCase)).ToList();
            if (gone.Count == 0)
                return NotFound("path_lookup", path);
            var metadata = files.TryGetValue(path, out var file) ? Metadata(file) : new JsonObject { [".tag"] = "folder", ["name"] = Name(path), ["path_display"] = path };
            gone.ForEach(p => files.Remove(p));
            return Http.Json(new JsonObject { ["metadata"] = metadata });
        }));

        // A recursive argument is ignored, so only the folder's direct children are listed;
        // Dropbox lists the whole subtree when recursive is true.
        app.MapPost("/api.dropboxapi.com/2/files/list_folder", (HttpRequest request) => Call(request, false, (arg, _) =>
            IsFolder(files, arg.Str("path")) ? List(files, arg.Str("path"), 0, (int)Math.Clamp(arg["limit"] == null ? 2000 : arg.Num("limit"), 1, 2000)) : NotFound("path", arg.Str("path"))));

        app.MapPost("/api.dropboxapi.com/2/files/list_folder/continue", (HttpRequest request) => Call(request, false, (arg, _) =>
        {
            var cursor = JsonNode.Parse(Convert.FromBase64String(arg.Str("cursor"))).AsObject();
            // The cursor only holds the next offset into the folder as it is now, so a cursor past
            // the end gives an empty page, while Dropbox's continue after the last page returns
            // the changes made since.
            return List(files, cursor.Str("path"), (int)cursor.Num("skip"), (int)cursor.Num("limit"));
        }));
    }

    /// <summary>A page of the files and folders right in a folder; the cursor says where the next page begins.</summary>
    static IResult List(Dictionary<string, DropboxFile> files, string folder, int skip, int limit)
    {
        var entries = files.Values.Where(f => f.Path.StartsWith(folder + "/", StringComparison.OrdinalIgnoreCase))
            .Select(f => f.Path[(folder.Length + 1)..].Split('/')).Select(parts => parts.Length == 1
                ? Metadata(files[folder + "/" + parts[0]])
                : new JsonObject { [".tag"] = "folder", ["name"] = parts[0], ["path_display"] = folder + "/" + parts[0] })
            .DistinctBy(e => e.Str("name").ToLowerInvariant()).OrderBy(e => e.Str("name"), StringComparer.Ordinal).ToList();
        var cursor = Convert.ToBase64String(JsonSerializer.SerializeToUtf8Bytes(new { path = folder, skip = skip + limit, limit }));
        return Http.Json(new JsonObject
        {
            ["entries"] = new JsonArray(entries.Skip(skip).Take(limit).Select(e => (JsonNode)e).ToArray()),
            ["cursor"] = cursor,
            ["has_more"] = skip + limit < entries.Count,
        });
    }

    static bool IsFolder(Dictionary<string, DropboxFile> files, string path) => files.Keys.Any(p => p.StartsWith(path + "/", StringComparison.OrdinalIgnoreCase));

    static string Name(string path) => path[(path.LastIndexOf('/') + 1)..];

    /// <summary>
    /// The id is the hash of the lowercased path, which .NET randomizes per process, so a file's id
    /// changes when the services restart; Dropbox keeps it fixed.
    /// </summary>
    static JsonObject Metadata(DropboxFile file) => new()
    {
        [".tag"] = "file", ["name"] = Name(file.Path), ["path_display"] = file.Path, ["path_lower"] = file.Path.ToLowerInvariant(),
        ["id"] = "id:" + file.Path.ToLowerInvariant().GetHashCode().ToString("x"), ["rev"] = file.Rev, ["size"] = file.Data.Length,
        ["client_modified"] = file.ClientModified.ToUniversalTime().Iso(), ["server_modified"] = file.ServerModified.Iso(),
    };

    static IResult NotFound(string tag, string path) => Http.Json(new JsonObject
    {
        ["error_summary"] = tag + "/not_found/",
        ["error"] = new JsonObject { [".tag"] = tag, [tag] = new JsonObject { [".tag"] = "not_found" } },
    }, 409);
}
