/*
 * Wraps the daily weather data block; Preserve keeps its members from being trimmed.
 */
using SQLite;

namespace Diarium
{
    [Preserve(AllMembers = true)]
    public class DarkSkyData
    {
        public DarkSkyWeatherInfo daily { get; set; }
    }
}
