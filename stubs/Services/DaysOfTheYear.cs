// Stand-in for the Days of the Year API (www.daysoftheyear.com/api/v1/date/YYYY/MM/DD/): the observances of a
// date, for requests with an X-Api-Key. Data: "daysoftheyear": {"days": [{"date": "2026-06-21" or "06-21" (every
// year), "name": "...", "url": "...", "type": "day" (or "week", "month")}]}.
using System.Text.Json.Nodes;

namespace Services;

static class DaysOfTheYear
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("/www.daysoftheyear.com/api/v1/date/{year:int}/{month:int}/{day:int}/", (HttpRequest request, int year, int month, int day) =>
        {
            if (string.IsNullOrEmpty(request.Headers["X-Api-Key"]))
                return Http.Json(new JsonObject { ["code"] = 401, ["message"] = "Unauthorized: no API key" }, 401);

            var date = new DateOnly(year, month, day);
            var days = store.Items("daysoftheyear", "days")
                .Where(x => x.Str("date") == date.ToString("yyyy-MM-dd") || x.Str("date") == date.ToString("MM-dd"))
                .Select(x => (JsonNode)new JsonObject { ["name"] = x.Str("name"), ["url"] = x.Str("url"), ["type"] = x.Str("type") ?? "day", ["date"] = date.ToString("yyyy-MM-dd") });
            return Http.Json(new JsonObject { ["code"] = 200, ["data"] = new JsonArray(days.ToArray()) });
        });
    }
}
