/*
 * Models a nested error payload. An outer object holds an inner error with a numeric code, a
 * message and a list of per-item errors, and exposes it as one Message string through
 * ICloudSyncError.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Diarium
{
    sealed class GoogleError: ICloudSyncError
    {
        public GoogleInnerError? error { get; set; }
        /// <summary>
        /// Code 404 with message "Not found" gives "404: Not found". A null error still yields ":
        /// ", because null parts concatenate as empty text.
        /// </summary>
        public string? Message => error?.code + ": " + error?.message;
    }
    sealed class GoogleInnerError
    {
        public int code { get; set; }
        public string? message { get; set; }
        public List<SingleError>? errors { get;set; }
    }
    sealed class SingleError
    {
        public string? domain { get; set; }
        public string? reason { get; set; }
        public string? message { get; set; }
    }
}
