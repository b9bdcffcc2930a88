/*
 * Wraps a single user record that the required modifier forces every creator to set.
 */
using System.Text.Json.Serialization;

namespace Diarium
{
    sealed class GoogleAbout
    {
        public required GoogleUser user { get; set; }
    }
}
