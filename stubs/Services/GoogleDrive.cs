// Stand-in for the Google Drive API v3 (www.googleapis.com/drive/v3 and /upload/drive/v3): the account's
// about (user's emailAddress), files listed by a query q (clauses joined by "and": name = '...', mimeType =
// '...', 'ID' in parents, trashed = false) in pages of pageSize, created (metadata only, or multipart/related
// metadata and content), updated (PATCH, multipart), downloaded (alt=media) and deleted with what they hold.
// The folder "root" is the drive's top. Files are kept in memory while the services run. Data: "googledrive":
// {"user": [{"email": "..."}], "revoked": [{"token": "..."}]}: an access token in revoked is refused (401).
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Net.Http.Headers;

namespace Services;

static class GoogleDrive
{
    sealed class DriveFile
    {
        public string Id, Name, MimeType, Parent;
        public JsonObject Properties = new();
        public byte[] Data = [];

        /// <summary>
        /// Every field here comes back on every call and a fields parameter is not read, whereas
        /// Drive v3 returns only kind, id, name and mimeType unless fields asks for more.
        /// </summary>
        public JsonObject Json() => new()
        {
            ["kind"] = "drive#file", ["id"] = Id, ["name"] = Name, ["mimeType"] = MimeType,
            ["parents"] = new JsonArray(Parent), ["properties"] = Properties.DeepClone(),
        };
    }

    public static void Map(WebApplication app, Store store)
    {
        var files = new Dictionary<string, DriveFile>();
        const string Api = "/www.googleapis.com/drive/v3", Upload = "/www.googleapis.com/upload/drive/v3";

        IResult Authorized(HttpRequest request, Func<IResult> answer)
        {
            var token = request.Bearer();
            // Any bearer token not listed as revoked is taken; Drive refuses tokens it did not
            // issue.
            if (token == null || store.Revoked("googledrive", token))
                return Error(401, "Request had invalid authentication credentials.", "authError");
            lock (files) return answer();
        }

        IResult Found(string id, Func<DriveFile, IResult> answer) =>
            files.TryGetValue(id, out var file) ? answer(file) : Error(404, "File not found: " + id + ".", "notFound");

        app.MapGet(Api + "/about", (HttpRequest request) => Authorized(request, () =>
            Http.Json(new JsonObject { ["user"] = new JsonObject { ["emailAddress"] = store.Items("googledrive", "user").FirstOrDefault()?.Str("email") } })));

        app.MapGet(Api + "/files", (HttpRequest request, string q, int? pageSize, string pageToken) => Authorized(request, () =>
        {
            // Only the four clause forms Clause knows, joined by and, are accepted; or, not,
            // contains and the other operators Drive's q supports answer 400 here.
            var clauses = Regex.Split(q ?? "", @"\s+and\s+").Where(c => c.Length > 0).Select(Clause).ToList();
            if (clauses.Contains(null))
                return Error(400, "Invalid Value", "invalid");
            int skip = int.TryParse(pageToken, out int n) ? n : 0, size = Math.Clamp(pageSize ?? 100, 1, 1000);
            var found = files.Values.Where(f => clauses.All(c => c(f))).OrderBy(f => f.Name, StringComparer.Ordinal).ToList();
            return Http.Json(new JsonObject
            {
                ["files"] = new JsonArray(found.Skip(skip).Take(size).Select(f => (JsonNode)f.Json()).ToArray()),
                ["nextPageToken"] = skip + size < found.Count ? (skip + size).ToString() : null,
            });
        }));

        app.MapPost(Api + "/files", async (HttpRequest request) =>
        {
            var metadata = (await JsonNode.ParseAsync(request.Body))?.AsObject();
            return Authorized(request, () => Save(files, null, metadata, []));
        });

        // Content always comes as application/octet-stream, unlike Drive, which serves it with the
        // type it was stored with.
        app.MapGet(Api + "/files/{id}", (HttpRequest request, string id, string alt) => Authorized(request, () =>
            Found(id, f => alt == "media" ? Results.Bytes(f.Data, "application/octet-stream") : Http.Json(f.Json()))));

        app.MapDelete(Api + "/files/{id}", (HttpRequest request, string id) => Authorized(request, () => Found(id, f =>
        {
            var gone = new List<string> { f.Id };
            for (int i = 0; i < gone.Count; i++)
                gone.AddRange(files.Values.Where(x => x.Parent == gone[i]).Select(x => x.Id));
            gone.ForEach(x => files.Remove(x));
            return Results.NoContent();
        })));

        app.MapPost(Upload + "/files", async (HttpRequest request) =>
        {
            var (metadata, data) = await Multipart(request);
            return Authorized(request, () => Save(files, null, metadata, data));
        });

        app.MapPatch(Upload + "/files/{id}", async (HttpRequest request, string id) =>
        {
            var (metadata, data) = await Multipart(request);
            return Authorized(request, () => Found(id, f => Save(files, f, metadata, data)));
        });
    }

    /// <summary>A new file (in its parent, which must exist) or changes to one: name, properties (merged), content.</summary>
    static IResult Save(Dictionary<string, DriveFile> files, DriveFile file, JsonObject metadata, byte[] data)
    {
        if (file == null)
        {
            // The parent id root is kept as given and shows in parents, whereas Drive answers with
            // the root folder's own id.
            string parent = metadata?["parents"]?[0]?.ToString() ?? "root";
            if (parent != "root" && !files.ContainsKey(parent))
                return Error(404, "File not found: " + parent + ".", "notFound");
            file = new DriveFile { Id = Guid.NewGuid().ToString("N"), Parent = parent, Name = "Untitled", MimeType = "application/octet-stream" };
            files[file.Id] = file;
        }
        file.Name = metadata?.Str("name") ?? file.Name;
        file.MimeType = metadata?.Str("mimeType") ?? file.MimeType;
        foreach (var p in metadata?["properties"]?.AsObject() ?? new JsonObject())
            file.Properties[p.Key] = p.Value?.DeepClone();
        if (data != null)
            file.Data = data;
        return Http.Json(file.Json());
    }

    /// <summary>The metadata and content parts of a multipart/related upload.</summary>
    static async Task<(JsonObject, byte[])> Multipart(HttpRequest request)
    {
        var boundary = HeaderUtilities.RemoveQuotes(MediaTypeHeaderValue.Parse(request.ContentType).Boundary).Value;
        var reader = new MultipartReader(boundary, request.Body);
        JsonObject metadata = null;
        byte[] data = null;
        for (var section = await reader.ReadNextSectionAsync(); section != null; section = await reader.ReadNextSectionAsync())
        {
            using var bytes = new MemoryStream();
            await section.Body.CopyToAsync(bytes);
            if (metadata == null && section.ContentType?.StartsWith("application/json") == true)
                metadata = JsonNode.Parse(bytes.ToArray())?.AsObject();
            else
                data = bytes.ToArray();
        }
        return (metadata, data);
    }

    /// <summary>One clause of a files query as a test of a file; null when it is not understood.</summary>
    static Func<DriveFile, bool> Clause(string clause)
    {
        var m = Regex.Match(clause.Trim(), @"^(?:(name|mimeType) = '((?:[^'\\]|\\.)*)'|'([^']*)' in parents|trashed = (true|false))$");
        if (!m.Success)
            return null;
        string value = Regex.Replace(m.Groups[2].Value, @"\\(.)", "$1");
        if (m.Groups[1].Value == "name")
            return f => f.Name == value;
        if (m.Groups[1].Value == "mimeType")
            return f => f.MimeType == value;
        if (m.Groups[3].Success)
            return f => f.Parent == m.Groups[3].Value;
        return _ => m.Groups[4].Value == "false";
    }

    static IResult Error(int code, string message, string reason) => Http.Json(new JsonObject
    {
        ["error"] = new JsonObject
        {
            ["code"] = code, ["message"] = message,
            ["errors"] = new JsonArray(new JsonObject { ["domain"] = "global", ["reason"] = reason, ["message"] = message }),
        },
    }, code);
}
