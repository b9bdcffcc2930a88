/*
 * Holds one file record as plain settable properties: its id, name, MIME type, parent ids and
 * string key-value properties, each nullable.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Diarium
{
    sealed class GFile
    {
        public string? id { get; set; }
        public string? name { get; set; }
        public string? mimeType { get; set; }
        public IList<string>? parents { get; set; }
        public IDictionary<string, string>? properties { get; set; }
    }
}
