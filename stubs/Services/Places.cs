// Stand-in for the five place searches of the entry editor: Photon (photon.komoot.io/api?q=, GeoJSON), Esri
// (geocode-api.arcgis.com/.../GeocodeServer/suggest?text= and findAddressCandidates?SingleLine=&magicKey=), HERE
// (autosuggest.search.hereapi.com/v1/autosuggest?q=), Mapbox (api.mapbox.com/search/searchbox/v1/suggest?q= and
// retrieve/ID, GeoJSON) and Google Places (POST places.googleapis.com/v1/places:autocomplete {"input"}, GET
// v1/places/ID). All search the same places: those whose name and address hold every word asked (at most 10);
// a place's id is its index. Data: "places": {"places": [{"name": "Brandenburger Tor", "address": "Pariser Platz,
// 10117 Berlin", "lat": 52.5163, "lon": 13.3777}]}; each search is kept as "places": {"searches": [{"host", "q"}]}.
using System.Text.Json.Nodes;

namespace Services;

static class Places
{
    const string Esri = "/geocode-api.arcgis.com/arcgis/rest/services/World/GeocodeServer", Mapbox = "/api.mapbox.com/search/searchbox/v1";

    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("/photon.komoot.io/api", (string q) => Http.Json(new JsonObject
        {
            ["type"] = "FeatureCollection",
            ["features"] = Found(store, "photon.komoot.io", q, (p, id) =>
            {
                // The address's last part goes in "city", the rest in "street": Photon's client joins them back.
                string address = p.Str("address") ?? "";
                int comma = address.LastIndexOf(", ", StringComparison.Ordinal);
                var properties = new JsonObject { ["osm_id"] = id, ["name"] = p.Str("name"), ["city"] = address[(comma < 0 ? 0 : comma + 2)..] };
                if (comma >= 0)
                    properties["street"] = address[..comma];
                return Feature(p, properties);
            }),
        }));

        app.MapGet(Esri + "/suggest", (string text) => Http.Json(new JsonObject
        {
            ["suggestions"] = Found(store, "geocode-api.arcgis.com", text, (p, id) => new JsonObject { ["text"] = p.Str("name") + ", " + p.Str("address"), ["magicKey"] = id.ToString(), ["isCollection"] = false }),
        }));

        // With a magicKey the suggested place is found, without one the text is searched.
        app.MapGet(Esri + "/findAddressCandidates", (string SingleLine, string magicKey) =>
        {
            IEnumerable<JsonObject> found = ById(store, magicKey) is { } place ? [place] : Match(store.Items("places", "places"), SingleLine).Select(x => x.Place);
            return Http.Json(new JsonObject
            {
                ["spatialReference"] = new JsonObject { ["wkid"] = 4326, ["latestWkid"] = 4326 },
                ["candidates"] = new JsonArray(found.Select(p => (JsonNode)new JsonObject
                {
                    ["address"] = p.Str("name") + ", " + p.Str("address"),
                    ["location"] = new JsonObject { ["x"] = p.Num("lon"), ["y"] = p.Num("lat") },
                    ["score"] = 100,
                }).ToArray()),
            });
        });

        app.MapGet("/autosuggest.search.hereapi.com/v1/autosuggest", (string q) => Http.Json(new JsonObject
        {
            ["items"] = Found(store, "autosuggest.search.hereapi.com", q, (p, id) => new JsonObject
            {
                ["title"] = p.Str("name"),
                ["id"] = "here:pds:place:" + id,
                ["resultType"] = "place",
                ["address"] = new JsonObject { ["label"] = p.Str("name") + ", " + p.Str("address") },
                ["position"] = new JsonObject { ["lat"] = p.Num("lat"), ["lng"] = p.Num("lon") },
            }),
        }));

        app.MapGet(Mapbox + "/suggest", (string q) => Http.Json(new JsonObject
        {
            ["suggestions"] = Found(store, "api.mapbox.com", q, (p, id) => new JsonObject
            {
                ["mapbox_id"] = id.ToString(),
                ["name"] = p.Str("name"),
                ["place_formatted"] = p.Str("address"),
                ["feature_type"] = "poi",
            }),
        }));

        app.MapGet(Mapbox + "/retrieve/{id}", (string id) => ById(store, id) is { } p
            ? Http.Json(new JsonObject { ["type"] = "FeatureCollection", ["features"] = new JsonArray(Feature(p, new JsonObject { ["mapbox_id"] = id, ["name"] = p.Str("name") })) })
            : Http.Json(new JsonObject { ["error_code"] = "NOT_FOUND", ["message"] = "Not Found" }, 404));

        app.MapPost("/places.googleapis.com/v1/places:autocomplete", async (HttpRequest request) =>
        {
            var body = await JsonNode.ParseAsync(request.Body);
            var suggestions = Found(store, "places.googleapis.com", body?["input"]?.ToString(), (p, id) => new JsonObject
            {
                ["placePrediction"] = new JsonObject
                {
                    ["placeId"] = id.ToString(),
                    ["structuredFormat"] = new JsonObject { ["mainText"] = new JsonObject { ["text"] = p.Str("name") }, ["secondaryText"] = new JsonObject { ["text"] = p.Str("address") } },
                },
            });
            // As the real service answers, an empty list is left out: nothing found is {}.
            return Http.Json(suggestions.Count > 0 ? new JsonObject { ["suggestions"] = suggestions } : new JsonObject());
        });

        app.MapGet("/places.googleapis.com/v1/places/{id}", (string id) => ById(store, id) is { } p
            ? Http.Json(new JsonObject { ["location"] = new JsonObject { ["latitude"] = p.Num("lat"), ["longitude"] = p.Num("lon") } })
            : Http.Json(new JsonObject { ["error"] = new JsonObject { ["code"] = 404, ["message"] = "Requested entity was not found.", ["status"] = "NOT_FOUND" } }, 404));
    }

    /// <summary>The places holding every word of the text, with their index.</summary>
    static IEnumerable<(JsonObject Place, int Id)> Match(List<JsonObject> places, string text)
    {
        var words = (text ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
        return places.Select((p, i) => (p, i)).Where(x => words.All(w => (x.p.Str("name") + " " + x.p.Str("address")).Contains(w, StringComparison.OrdinalIgnoreCase)));
    }

    /// <summary>The search kept, and the first 10 places found in the provider's form.</summary>
    static JsonArray Found(Store store, string host, string text, Func<JsonObject, int, JsonObject> form)
    {
        store.Add("places", "searches", new { host, q = text });
        return new JsonArray(Match(store.Items("places", "places"), text).Take(10).Select(x => (JsonNode)form(x.Place, x.Id)).ToArray());
    }

    static JsonObject ById(Store store, string id)
    {
        var all = store.Items("places", "places");
        return int.TryParse(id, out int i) && i >= 0 && i < all.Count ? all[i] : null;
    }

    /// <summary>A GeoJSON point feature: coordinates are [longitude, latitude].</summary>
    static JsonObject Feature(JsonObject place, JsonObject properties) => new()
    {
        ["type"] = "Feature",
        ["geometry"] = new JsonObject { ["type"] = "Point", ["coordinates"] = new JsonArray(place.Num("lon"), place.Num("lat")) },
        ["properties"] = properties,
    };
}
