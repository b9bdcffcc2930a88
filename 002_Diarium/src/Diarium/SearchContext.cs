/*
 * Carries a map position in latitude, longitude order, optionally with search text, zoom level and
 * the view's corner points; callers that only need a point leave the rest at their defaults, where
 * the corners are (0, 0).
 */
namespace Diarium;

struct SearchContext
{
    public SearchContext(double lat, double lon, string? query = null, double zoom = 0, (double, double) topLeft = default, (double, double) bottomRight = default)
    {
        this.lat = lat;
        this.lon = lon;
        this.query = query;
        this.zoom = zoom;
        this.topLeft = topLeft;
        this.bottomRight = bottomRight;
    }

    public double lat { get; set; }
    public double lon { get; set; }
    public readonly string? query { get; }
    public readonly double zoom { get; }
    public (double, double) topLeft { get; set; }
    public (double, double) bottomRight { get; set; }
}
