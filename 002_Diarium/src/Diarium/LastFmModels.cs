/*
 * JSON shapes for the Last.fm weekly track chart and for its error responses, deserialized through
 * FeedsJsonContext.
 */
using System.Text.Json.Serialization;

namespace Diarium;


internal sealed class Artist
{
    #region Properties

    /// <summary>
    /// The artist name arrives under the key #text, which is not a valid C# identifier, so the key
    /// is mapped explicitly.
    /// </summary>
    [JsonPropertyName("#text")]
    public string text { get; set; }

    #endregion
}

internal sealed class LastfmData
{
    #region Properties

    public Lastfmtrackchart weeklytrackchart { get; set; }

    #endregion
}

internal sealed class LastfmTrack
{
    #region Properties

    public Artist artist { get; set; }

    public string name { get; set; }

    public int playcount { get; set; }

    #endregion
}

internal sealed class Lastfmtrackchart
{
    #region Properties

    public List<LastfmTrack> track { get; set; }

    #endregion
}

internal sealed class LastfmError
{
    #region Properties

    public string message { get; set; }

    #endregion
}
