/*
 * Extends OAuthResponse with an expiry time and scope, while JsonIgnore keeps Service out of JSON
 * reading and writing.
 */
using System;
using System.Text.Json.Serialization;

namespace Diarium
{
    sealed class GoogleOAuthResponse : OAuthResponse
    {
        public DateTime expires_at { get; set; }
        public string? scope { get; set; }
        [JsonIgnore] public string? Service { get; set; }
    }
}
