/*
 * Holds a float Lat and Lon pair; Preserve keeps both properties from being trimmed.
 */
using SQLite;

namespace Diarium
{
    [Preserve(AllMembers = true)]
    internal sealed class GroupedLocation
    {
        public float Lat { get; set; }

        public float Lon { get; set; }
    }
}
