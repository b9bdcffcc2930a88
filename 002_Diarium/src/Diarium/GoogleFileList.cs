/*
 * Holds a required list of file records plus an optional token naming the next page of results.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Diarium
{
    sealed class GoogleFileList
    {
        public required List<GFile> files { get; set; }
        public string? nextPageToken { get; set; }
    }
}
