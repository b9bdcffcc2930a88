/*
 * Data-only classes with settable properties whose lowercase snake_case names match JSON field
 * names directly, so a name-matching deserializer can fill them; the images type keeps only a
 * low_resolution entry.
 */
using System.Net.Http;

using Xamarin.Auth;
using Xamarin.Essentials;

using MeltaRo;

namespace Diarium
{
    #region Instagram entity classes
    public class InstagramUser
    {
        public string username { get; set; }
        public string id { get; set; }
    }

    public class InstagramPagination
    {
        public string next_url { get; set; }
        public string next_max_id { get; set; }
    }

    public class InstagramCaption
    {
        public string text { get; set; }
    }

    public class InstagramImage
    {
        public string url { get; set; }
    }

    public class InstagramImages
    {
        public InstagramImage low_resolution { get; set; }
    }
    #endregion
}
