/*
 * Carries one optional email address for a user account.
 */
using System.Text.Json.Serialization;

namespace Diarium
{
    sealed class GoogleUser
    {
        public string? emailAddress { get; set; }
    }
}
