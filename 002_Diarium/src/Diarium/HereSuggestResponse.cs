/*
 * JSON shapes for the autosuggest reply, read through a generated serializer context; property
 * names match the JSON keys.
 */
namespace Diarium;

sealed class HereSuggestResponse
{
    public List<HereResult> items { get; set; }
}

sealed class HereResult
{
    public string title { get; set; }
    public string resultType { get; set; }
    public Dictionary<string, object> address { get; set; }
    public HereLocation position { get; set; }
}

sealed class HereLocation
{
    public double lat { get; set; }
    public double lng { get; set; }
}
