/*
 * Defines the daily weather types: DarkSkyWeatherInfo holds an array of blocks, and each block has
 * a summary, an icon name and an optional maximum temperature.
 */
using SQLite;

namespace Diarium
{
    [Preserve(AllMembers = true)]
    public class DarkSkyDataBlock
    {
        public string summary { get; set; }
        public string icon { get; set; }
        /// <summary>
        /// Nullable, so a missing maximum stays null instead of reading as zero.
        /// </summary>
        public double? temperatureMax { get; set; }
    }

    [Preserve(AllMembers = true)]
    public class DarkSkyWeatherInfo
    {
        public DarkSkyDataBlock[] data { get; set; }
    }
}
