// Stand-in for the two weather services the app asks for a day's weather: Apple WeatherKit's REST API
// (weatherkit.apple.com/api/v1/weather/LANG/LAT/LON?dataSets=forecastDaily&dailyStart&dailyEnd&timezone, °C,
// bearer token needed) and the Visual Crossing timeline API (weather.visualcrossing.com/.../timeline/LAT,LON/DATE,
// unitGroup metric or us, key needed). Both answer from the same records, the nearest place within 50 km.
// Data: "weather": {"days": [{"lat": 52.52, "lon": 13.405, "date": "2026-06-21", "max": 24.3, "min": 13.1
// (°C), "condition": Apple condition code such as "Clear", "PartlyCloudy", "Rain"}]}.
using System.Globalization;
using System.Text.Json.Nodes;

namespace Services;

static class Weather
{
    /// <summary>Visual Crossing's icon names for Apple's condition codes.</summary>
    static readonly Dictionary<string, string> Icons = new()
    {
        ["Clear"] = "clear-day", ["MostlyClear"] = "clear-day", ["PartlyCloudy"] = "partly-cloudy-day", ["MostlyCloudy"] = "cloudy", ["Cloudy"] = "cloudy",
        ["Rain"] = "rain", ["Drizzle"] = "rain", ["Thunderstorms"] = "thunder-rain", ["Snow"] = "snow", ["Foggy"] = "fog", ["Windy"] = "wind",
    };

    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("/weatherkit.apple.com/api/v1/weather/{lang}/{lat:double}/{lon:double}", (HttpRequest request, double lat, double lon, DateTimeOffset dailyStart, DateTimeOffset dailyEnd, string timezone) =>
        {
            if (request.Bearer() == null)
                return Results.StatusCode(401);

            // The days are taken at the place: a day starts at midnight there (dailyStart is that midnight in UTC).
            var offset = ZoneOffset(timezone, dailyStart);
            var days = Near(store, lat, lon)
                .Where(x => Midnight(x, offset) >= dailyStart && Midnight(x, offset) < dailyEnd)
                .OrderBy(x => x.Str("date"))
                .Select(x => (JsonNode)new JsonObject
                {
                    ["forecastStart"] = Midnight(x, offset).ToUniversalTime().Iso(),
                    ["forecastEnd"] = Midnight(x, offset).AddDays(1).ToUniversalTime().Iso(),
                    ["conditionCode"] = x.Str("condition"),
                    ["temperatureMax"] = x.Num("max"),
                    ["temperatureMin"] = x.Num("min"),
                });
            return Http.Json(new JsonObject { ["forecastDaily"] = new JsonObject { ["name"] = "DailyForecast", ["days"] = new JsonArray(days.ToArray()) } });
        });

        app.MapGet("/weather.visualcrossing.com/VisualCrossingWebServices/rest/services/timeline/{place}/{date}", (string place, string date, string unitGroup, string key) =>
        {
            if (string.IsNullOrEmpty(key))
                return Results.Text("No API key or session found. Please verify that your API key parameter is correct.", "text/plain", statusCode: 401);

            var latLon = place.Split(',').Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            bool us = unitGroup == "us";
            double Unit(double celsius) => Math.Round(us ? celsius * 9 / 5 + 32 : celsius, 1);
            var days = Near(store, latLon[0], latLon[1]).Where(x => x.Str("date") == date).Select(x => (JsonNode)new JsonObject
            {
                ["datetime"] = date,
                ["icon"] = Icons.GetValueOrDefault(x.Str("condition") ?? "", ""),
                ["tempmax"] = Unit(x.Num("max")),
                ["tempmin"] = Unit(x.Num("min")),
            });
            return Http.Json(new JsonObject { ["latitude"] = latLon[0], ["longitude"] = latLon[1], ["days"] = new JsonArray(days.ToArray()) });
        });
    }

    /// <summary>The records of the nearest place within 50 km.</summary>
    static List<JsonObject> Near(Store store, double lat, double lon)
    {
        var all = store.Items("weather", "days").Select(x => (Item: x, Km: Distance(lat, lon, x.Num("lat"), x.Num("lon")))).Where(x => x.Km <= 50).ToList();
        if (all.Count == 0)
            return [];
        double nearest = all.Min(x => x.Km);
        return all.Where(x => x.Km == nearest).Select(x => x.Item).ToList();
    }

    /// <summary>Great-circle distance in km.</summary>
    static double Distance(double lat1, double lon1, double lat2, double lon2)
    {
        double rad = Math.PI / 180, dLat = (lat2 - lat1) * rad, dLon = (lon2 - lon1) * rad;
        double a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(lat1 * rad) * Math.Cos(lat2 * rad) * Math.Pow(Math.Sin(dLon / 2), 2);
        return 6371 * 2 * Math.Asin(Math.Min(1, Math.Sqrt(a)));
    }

    static DateTimeOffset Midnight(JsonObject day, TimeSpan offset) => new(DateTime.ParseExact(day.Str("date"), "yyyy-MM-dd", CultureInfo.InvariantCulture), offset);

    /// <summary>The zone's offset at that moment; a zone this machine does not know counts as UTC.</summary>
    static TimeSpan ZoneOffset(string zone, DateTimeOffset at) =>
        TimeZoneInfo.TryFindSystemTimeZoneById(zone ?? "", out var info) ? info.GetUtcOffset(at) : TimeSpan.Zero;
}
