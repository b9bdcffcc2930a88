// Stand-in for Mixpanel's ingestion API (api-eu.mixpanel.com/track): a JSON array of events, each {"event",
// "properties"} with the project's "token" among the properties. The events are kept as "mixpanel": {"events":
// [...]} (as sent) for a test to read; the answer is "1", or "0" when the body holds no valid event.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Services;

static class Mixpanel
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("/api-eu.mixpanel.com/track", async (HttpRequest request) =>
        {
            JsonArray events;
            try { events = (await JsonNode.ParseAsync(request.Body)) as JsonArray; }
            catch (JsonException) { events = null; }
            if (events == null || events.Count == 0 || events.Any(x => x?["event"] == null || string.IsNullOrEmpty(x["properties"]?["token"]?.ToString())))
                return Results.Text("0");

            foreach (var item in events)
                store.Add("mixpanel", "events", item);
            return Results.Text("1");
        });
    }
}
