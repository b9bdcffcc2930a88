namespace Diarium;

/// <summary>
/// Map search area given by two corner points.
/// </summary>
public class GooglePlacesRectangle
{
    public GooglePlacesLocation? low { get; set; }
    public GooglePlacesLocation? high { get; set; }
}
