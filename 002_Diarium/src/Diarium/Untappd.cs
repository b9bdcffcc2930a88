/*
 * Two data-only classes nesting an access token string under a response property.
 */
using System.Net.Http;

using Xamarin.Auth;
using Xamarin.Essentials;

using MeltaRo;

namespace Diarium
{
    #region Untappd entity classes

    public class UntappdTokenResponse
    {
        public string access_token { get; set; }
    }

    public class UntappdToken
    {
        public UntappdTokenResponse response { get; set; }
    }

    #endregion
}
