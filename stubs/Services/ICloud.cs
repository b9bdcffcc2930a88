// Stand-in for CloudKit Web Services (api.apple-cloudkit.com/database/1/CONTAINER/ENVIRONMENT/DATABASE): the
// caller (users/caller), records/lookup, records/modify (save: create, update, replace and their force forms;
// delete, forceDelete), records/query (a recordType, filterBy EQUALS / BEGINS_WITH on a field, desiredKeys, pages of
// resultsLimit with a continuationMarker) and assets/upload, whose address (cvws.icloud-content.com/upload/ID) takes
// the bytes and answers the receipt a saved record's asset field gives; the record then carries the asset's
// downloadURL (cvws.icloud-content.com/B/ID/${f}). Every call needs a ckAPIToken; without a ckWebAuthToken (or
// with a revoked one) it answers 421 AUTHENTICATION_REQUIRED with the sign-in page (redirectURL), which returns any
// token. Records and assets are kept in memory while the services run. Data: "icloud": {"user": [{"email": "..."}],
// "revoked": [{"token": "..."}]}.
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace Services;

static class ICloud
{
    public static void Map(WebApplication app, Store store)
    {
        var databases = new Dictionary<string, Dictionary<string, JsonObject>>();
        var assets = new Dictionary<string, byte[]>();
        const string Assets = "/cvws.icloud-content.com";

        app.Map("/api.apple-cloudkit.com/database/1/{container}/{environment}/{database}/{**endpoint}", async (HttpRequest request, string container, string environment, string database, string endpoint) =>
        {
            string token = request.Query["ckWebAuthToken"];
            // Any non-empty ckAPIToken and any ckWebAuthToken not listed as revoked pass; CloudKit
            // checks both against the container and answers 421 to a sign-in token it did not
            // issue.
            if (string.IsNullOrEmpty(request.Query["ckAPIToken"]))
                return Error(401, "AUTHENTICATION_FAILED", "no API token");
            if (string.IsNullOrEmpty(token) || store.Revoked("icloud", token))
                return Http.Json(new JsonObject
                {
                    ["uuid"] = Guid.NewGuid().ToString(), ["serverErrorCode"] = "AUTHENTICATION_REQUIRED", ["reason"] = "request needs authorization",
                    ["redirectURL"] = "https://idmsa.apple.com/IDMSWebAuth/auth?oauth_token=" + Guid.NewGuid().ToString("N"),
                }, 421);

            var body = request.ContentLength > 0 || request.Method == "POST" ? (await JsonNode.ParseAsync(request.Body))?.AsObject() : null;
            lock (databases)
            {
                var records = databases.TryGetValue(container + "/" + environment + "/" + database, out var known) ? known : databases[container + "/" + environment + "/" + database] = [];
                switch (endpoint)
                {
                    case "users/caller":
                        var email = store.Items("icloud", "user").FirstOrDefault()?.Str("email");
                        return Http.Json(new JsonObject { ["userRecordName"] = "_" + Convert.ToHexString(SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(email ?? token))).ToLowerInvariant(), ["emailAddress"] = email });
                    case "records/lookup":
                        return Records(body["records"].AsArray().Select(r => records.GetValueOrDefault(r.AsObject().Str("recordName"))?.DeepClone()
                            ?? NotFound(r.AsObject().Str("recordName"))));
                    case "records/modify":
                        return Records(body["operations"].AsArray().Select(o => Modify(records, assets, o["operationType"]?.ToString(), o["record"].AsObject())));
                    case "records/query":
                        var query = body["query"].AsObject();
                        // sortBy is not read and results always come in recordName order, whereas
                        // CloudKit sorts by the fields sortBy names.
                        var found = records.Values.Where(r => r.Str("recordType") == query.Str("recordType")
                            && (query["filterBy"]?.AsArray() ?? []).All(f => Matches(r, f.AsObject()))).OrderBy(r => r.Str("recordName"), StringComparer.Ordinal).ToList();
                        int skip = int.TryParse(body.Str("continuationMarker"), out int s) ? s : 0, limit = body["resultsLimit"] == null ? 200 : (int)body.Num("resultsLimit");
                        var keys = body["desiredKeys"]?.AsArray().Select(k => k.ToString()).ToList();
                        var page = found.Skip(skip).Take(limit).Select(r => r.DeepClone().AsObject()).ToList();
                        if (keys != null)
                            page.ForEach(r => { foreach (var key in r["fields"].AsObject().Select(p => p.Key).Where(k => !keys.Contains(k)).ToList()) r["fields"].AsObject().Remove(key); });
                        return Http.Json(new JsonObject { ["records"] = new JsonArray(page.ToArray()), ["continuationMarker"] = skip + limit < found.Count ? (skip + limit).ToString() : null });
                    case "assets/upload":
                        return Http.Json(new JsonObject
                        {
                            ["tokens"] = new JsonArray(body["tokens"].AsArray().Select(t => (JsonNode)new JsonObject
                            {
                                ["recordName"] = t["recordName"]?.ToString(), ["fieldName"] = t["fieldName"]?.ToString(),
                                ["url"] = "https:/" + Assets + "/upload/" + Guid.NewGuid().ToString("N"),
                            }).ToArray()),
                        });
                }
                return Error(404, "NOT_FOUND", "no such endpoint: " + endpoint);
            }
        });

        app.MapPost(Assets + "/upload/{id}", async (HttpRequest request, string id) =>
        {
            using var body = new MemoryStream();
            await request.Body.CopyToAsync(body);
            lock (databases) assets[id] = body.ToArray();
            string checksum = Convert.ToBase64String(SHA256.HashData(body.ToArray()));
            return Http.Json(new JsonObject
            {
                ["singleFile"] = new JsonObject { ["wrappingKey"] = "", ["fileChecksum"] = checksum, ["referenceChecksum"] = checksum, ["receipt"] = id, ["size"] = body.Length },
            });
        });

        app.MapGet(Assets + "/B/{id}/{name}", (string id) =>
        {
            lock (databases) return assets.TryGetValue(id, out var data) ? Results.Bytes(data, "application/octet-stream") : Results.NotFound();
        });
    }

    /// <summary>Saves or deletes a record; its asset fields take the bytes their receipt names.</summary>
    static JsonNode Modify(Dictionary<string, JsonObject> records, Dictionary<string, byte[]> assets, string operation, JsonObject record)
    {
        string name = record.Str("recordName");
        if (operation is "delete" or "forceDelete")
            return records.Remove(name) ? new JsonObject { ["recordName"] = name, ["deleted"] = true } : NotFound(name);
        if (operation is not ("create" or "update" or "forceUpdate" or "replace" or "forceReplace"))
            return new JsonObject { ["recordName"] = name, ["serverErrorCode"] = "BAD_REQUEST", ["reason"] = "unknown operationType " + operation };

        // recordChangeTag is never compared and create on an existing record saves over it;
        // CloudKit fails create when the record exists, and update, replace and delete when the
        // tag is out of date, which only the force forms skip.
        var old = records.GetValueOrDefault(name);
        long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        var fields = operation.Contains("eplace") ? new JsonObject() : old?["fields"]?.DeepClone().AsObject() ?? new JsonObject();
        foreach (var (key, field) in record["fields"]?.AsObject() ?? new JsonObject())
        {
            var saved = field.DeepClone().AsObject();
            if ((saved["value"] as JsonObject)?["receipt"]?.ToString() is string receipt)
            {
                if (!assets.ContainsKey(receipt))
                    return new JsonObject { ["recordName"] = name, ["serverErrorCode"] = "BAD_REQUEST", ["reason"] = "unknown asset receipt" };
                saved["value"] = new JsonObject
                {
                    ["fileChecksum"] = saved["value"]["fileChecksum"]?.DeepClone(), ["size"] = assets[receipt].Length,
                    ["downloadURL"] = "https://cvws.icloud-content.com/B/" + receipt + "/${f}",
                };
            }
            fields[key] = saved;
        }
        var result = records[name] = new JsonObject
        {
            ["recordName"] = name, ["recordType"] = record.Str("recordType") ?? old?.Str("recordType"), ["recordChangeTag"] = Guid.NewGuid().ToString("N")[..8],
            ["fields"] = fields,
            ["created"] = old?["created"]?.DeepClone() ?? new JsonObject { ["timestamp"] = now },
            ["modified"] = new JsonObject { ["timestamp"] = now },
        };
        return result.DeepClone();
    }

    static bool Matches(JsonObject record, JsonObject filter)
    {
        string value = record["fields"]?[filter.Str("fieldName")]?["value"]?.ToString(), wanted = filter["fieldValue"]?["value"]?.ToString();
        // Comparators other than EQUALS and BEGINS_WITH, such as LESS_THAN or IN, never match
        // here, though CloudKit supports them.
        return value != null && filter.Str("comparator") switch
        {
            "EQUALS" => value == wanted,
            "BEGINS_WITH" => value.StartsWith(wanted ?? "", StringComparison.Ordinal),
            _ => false,
        };
    }

    static JsonObject NotFound(string name) => new() { ["recordName"] = name, ["reason"] = "Record not found", ["serverErrorCode"] = "NOT_FOUND" };

    static IResult Records(IEnumerable<JsonNode> records) => Http.Json(new JsonObject { ["records"] = new JsonArray(records.ToArray()) });

    static IResult Error(int status, string code, string reason) => Http.Json(new JsonObject { ["uuid"] = Guid.NewGuid().ToString(), ["serverErrorCode"] = code, ["reason"] = reason }, status);
}
