using System.Net.Http.Headers;
using MeltaRo;

namespace Diarium;

/// <summary>
/// Day data that depends on where and when an entry was written: the weather of its place, the
/// moon phase and the time zone of its location.
/// </summary>
static class WeatherHelper
{
    const string WeatherKitToken = "YOUR_WEATHERKIT_TOKEN";
    const string VisualCrossingKey = "YOUR_VISUALCROSSING_KEY";

    /// <summary>
    /// Apple Weather has daily data from this day on; older days come from Visual Crossing.
    /// </summary>
    static readonly DateTime AppleWeatherStart = new(2021, 8, 1);

    /// <summary>
    /// The moon phase at noon of the entry's day, e.g. "🌔 Waxing gibbous (78 %)". Waxing or
    /// waning follows from the lit fraction of the next day.
    /// </summary>
    public static string LoadLunarPhase(DiaryEntry entry)
    {
        DateTime noon = entry.DiaryEntryId.Date.AddHours(12);
        double fraction = SunMoon.GetMoonIlluminationFraction(noon);
        bool waxing = SunMoon.GetMoonIlluminationFraction(noon.AddDays(1)) > fraction;

        (string emoji, string name) = fraction switch
        {
            < 0.03 => ("🌑", "MoonNew"),
            > 0.97 => ("🌕", "MoonFull"),
            >= 0.45 and <= 0.55 => waxing ? ("🌓", "MoonFirstQuarter") : ("🌗", "MoonLastQuarter"),
            < 0.5 => waxing ? ("🌒", "MoonWaxingCrescent") : ("🌘", "MoonWaningCrescent"),
            _ => waxing ? ("🌔", "MoonWaxingGibbous") : ("🌖", "MoonWaningGibbous"),
        };

        return $"{emoji} {Localized.L(name)} ({Math.Round(fraction * 100)} %)";
    }

    /// <summary>
    /// The time zone at the entry's location, and whether it was taken from the location. An entry
    /// without a location, or one in reach of the device's own zone (its offset within an hour of
    /// the longitude's), gets the device's zone; elsewhere the zone is the whole-hour offset of the
    /// longitude (15° per hour), e.g. "Etc/GMT-9" (UTC+9) for Tokyo from a device in Berlin.
    /// </summary>
    public static (TimeZoneInfo, bool) GetTimezone(DiaryEntry entry)
    {
        if (!entry.HasLocation)
            return (TimeZoneInfo.Local, false);

        int hours = (int)Math.Round(Math.Clamp(entry.Longitude, -180, 180) / 15);
        TimeSpan local = TimeZoneInfo.Local.GetUtcOffset(entry.DiaryEntryId);
        if (Math.Abs(local.TotalHours - hours) <= 1)
            return (TimeZoneInfo.Local, true);

        // The Etc zones count the other way round: Etc/GMT-9 is nine hours ahead of UTC.
        string id = hours == 0 ? "Etc/UTC" : $"Etc/GMT{(hours > 0 ? "-" : "+")}{Math.Abs(hours)}";
        try
        {
            return (TimeZoneInfo.FindSystemTimeZoneById(id), true);
        }
        catch (Exception)
        {
            string name = $"UTC{(hours < 0 ? "-" : "+")}{Math.Abs(hours):00}:00";
            return (TimeZoneInfo.CreateCustomTimeZone(name, TimeSpan.FromHours(hours), name, name), true);
        }
    }

    /// <summary>
    /// Adds the weather of the entry's day at its location as a weather event: icon, highest and
    /// lowest temperature in the units of the settings ("si" °C, "us" °F). A day that is over keeps
    /// its weather with the entry (Events, saved with it); today's and later days' forecasts are
    /// only shown. Stored records of the older Dark Sky format are shown in the same form. Entries
    /// without a location, and days that already have their weather, are left as they are.
    /// </summary>
    public static async Task LoadWeather(DiaryEntry entry)
    {
        DiaryEvent stored = entry.Events.FirstOrDefault(x => x.Type == EventType.Weather);
        if (stored != null)
        {
            if (stored.Content.TrimStart().StartsWith('{') && FromDarkSky(stored) is { } shown)
                Tools.RunOnUiThread(() =>
                {
                    int index = entry.AllEvents.IndexOf(stored);
                    if (index >= 0)
                        entry.AllEvents[index] = shown;
                });
            return;
        }

        if (!Settings.IntegrateWeather || !App.IsProVersion || !entry.HasLocation)
            return;

        DateTime date = entry.DiaryEntryId.Date;
        // Forecasts reach ten days ahead.
        if (date > DateTime.Today.AddDays(9))
            return;

        bool us = Settings.WeatherUnits == "us";
        string content;
        try
        {
            content = date >= AppleWeatherStart
                ? await LoadAppleWeather(entry, date, us).ConfigureAwait(false)
                : await LoadVisualCrossing(entry, date, us).ConfigureAwait(false);
        }
        catch (Exception)
        {
            // no connection or malformed response
            return;
        }

        if (content == null)
            return;

        DiaryEvent weather = new(EventType.Weather) { DiaryEntryId = entry.DiaryEntryId, Content = content };
        Tools.RunOnUiThread(() =>
        {
            // Another load of the same entry may have been faster.
            if (entry.AllEvents.Any(x => x.Type == EventType.Weather))
                return;

            entry.AllEvents.Insert(0, weather);
            if (date < DateTime.Today)
            {
                // Like the step count of the older Google Fit feed: kept with a day that is over, and
                // a stored entry gets saved with it.
                entry.Events.Add(weather);
                entry.PendingChanges = entry.PendingChanges || DatabaseHelper.HasEntryAtDateTime(entry.DiaryEntryId);
            }
        });
    }

    static async Task<string> LoadAppleWeather(DiaryEntry entry, DateTime date, bool us)
    {
        (TimeZoneInfo zone, _) = GetTimezone(entry);
        // The day's bounds at the place, in UTC.
        DateTimeOffset start = new(date, zone.GetUtcOffset(date));
        string url = string.Format(CultureInfo.InvariantCulture,
            "https://weatherkit.apple.com/api/v1/weather/{0}/{1:0.####}/{2:0.####}?dataSets=forecastDaily&dailyStart={3:yyyy-MM-ddTHH:mm:ssZ}&dailyEnd={4:yyyy-MM-ddTHH:mm:ssZ}&timezone={5}",
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName, entry.Latitude, entry.Longitude,
            start.UtcDateTime, start.AddDays(1).UtcDateTime, System.Uri.EscapeDataString(zone.Id));

        using HttpRequestMessage message = new(HttpMethod.Get, url);
        message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", WeatherKitToken);
        using HttpResponseMessage response = await Tools.HttpClient.SendAsync(message).ConfigureAwait(false);
        response.EnsureSuccessStatusCode();

        AppleWeatherRoot root = await response.Content.ReadFromJsonAsync(FeedsJsonContext.Default.AppleWeatherRoot).ConfigureAwait(false);
        AppleDay day = root?.forecastDaily?.days?.FirstOrDefault(x => x.forecastStart.ToOffset(start.Offset).Date == date)
                       ?? root?.forecastDaily?.days?.FirstOrDefault();
        if (day == null)
            return null;

        // Apple answers in °C.
        double max = us ? day.temperatureMax * 9 / 5 + 32 : day.temperatureMax;
        double min = us ? day.temperatureMin * 9 / 5 + 32 : day.temperatureMin;
        return Format(AppleEmoji(day.conditionCode), max, min, us);
    }

    static async Task<string> LoadVisualCrossing(DiaryEntry entry, DateTime date, bool us)
    {
        string url = string.Format(CultureInfo.InvariantCulture,
            "https://weather.visualcrossing.com/VisualCrossingWebServices/rest/services/timeline/{0:0.####},{1:0.####}/{2:yyyy-MM-dd}?unitGroup={3}&include=days&elements=icon,tempmax,tempmin&key={4}",
            entry.Latitude, entry.Longitude, date, us ? "us" : "metric", VisualCrossingKey);

        VisualCrossingData data = await Tools.HttpClient.GetFromJsonAsync(url, FeedsJsonContext.Default.VisualCrossingData).ConfigureAwait(false);
        VisualCrossingDay day = data?.days?.FirstOrDefault();
        return day == null ? null : Format(IconEmoji(day.icon), day.tempmax, day.tempmin, us);
    }

    /// <summary>
    /// A stored Dark Sky record as shown text; null when it cannot be read.
    /// </summary>
    static DiaryEvent FromDarkSky(DiaryEvent stored)
    {
        try
        {
            DarkSkyDataBlock day = Newtonsoft.Json.JsonConvert.DeserializeObject<DarkSkyData>(stored.Content)?.daily?.data?.FirstOrDefault();
            if (day == null)
                return null;

            // The record does not say its units; only the number is shown.
            string text = IconEmoji(day.icon);
            if (day.temperatureMax is double max)
                text += $" {Math.Round(max)}°";
            if (!string.IsNullOrEmpty(day.summary))
                text += " " + day.summary;

            return new DiaryEvent(EventType.Weather) { DiaryEventId = stored.DiaryEventId, DiaryEntryId = stored.DiaryEntryId, Content = text.Trim() };
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// "☀️ 24 °C / 13 °C".
    /// </summary>
    static string Format(string emoji, double max, double min, bool us)
    {
        string unit = us ? "°F" : "°C";
        return $"{emoji} {Math.Round(max)} {unit} / {Math.Round(min)} {unit}".Trim();
    }

    /// <summary>
    /// Icons of Visual Crossing, which uses the names of Dark Sky.
    /// </summary>
    static string IconEmoji(string icon) => icon switch
    {
        "clear-day" => "☀️",
        "clear-night" => "🌙",
        "partly-cloudy-day" => "⛅",
        "partly-cloudy-night" => "☁️",
        "cloudy" => "☁️",
        "rain" or "showers-day" or "showers-night" => "🌧️",
        "thunder-rain" or "thunder-showers-day" or "thunder-showers-night" => "⛈️",
        "snow" or "snow-showers-day" or "snow-showers-night" or "sleet" => "🌨️",
        "fog" => "🌫️",
        "wind" => "💨",
        _ => "",
    };

    /// <summary>
    /// Condition codes of Apple Weather.
    /// </summary>
    static string AppleEmoji(string code) => code switch
    {
        "Clear" or "MostlyClear" or "Hot" => "☀️",
        "PartlyCloudy" => "⛅",
        "MostlyCloudy" or "Cloudy" => "☁️",
        "Foggy" or "Haze" or "Smoky" or "BlowingDust" => "🌫️",
        "Breezy" or "Windy" => "💨",
        "Drizzle" or "Rain" or "HeavyRain" or "SunShowers" or "FreezingDrizzle" or "FreezingRain" => "🌧️",
        "Thunderstorms" or "IsolatedThunderstorms" or "ScatteredThunderstorms" or "StrongStorms" or "Hurricane" or "TropicalStorm" => "⛈️",
        "Snow" or "HeavySnow" or "Flurries" or "SunFlurries" or "Sleet" or "Hail" or "WintryMix" or "BlowingSnow" or "Blizzard" or "Frigid" => "🌨️",
        _ => "",
    };
}
