namespace Diarium;

/// <summary>
/// Last.fm error messages.
/// </summary>
public class LastfmError
{
    /// <summary>
    /// Error message.
    /// </summary>
    public string? message { get; set; }
}
