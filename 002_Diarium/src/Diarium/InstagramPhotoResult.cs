/*
 * Data shapes for an Instagram token reply and a photo listing whose posts hold media and
 * thumbnail URLs, caption, permalink and media type; every property starts null until assigned.
 */
namespace Diarium;

internal sealed class InstagramTokenResult
{
    public string access_token { get; set; } = null!;
}

internal sealed class InstagramPost
{
    public string media_url { get; set; } = null!;
    public string thumbnail_url { get; set; } = null!;
    public string caption { get; set; } = null!;
    public string permalink { get; set; } = null!;
    public string media_type { get; set; } = null!;
}

internal sealed class InstagramPhotoResult
{
    public InstagramPost[] data { get; set; } = null!;
}
