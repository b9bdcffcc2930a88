/*
 * Holds a rectangle as an optional pair of locations, low and high.
 */
namespace Diarium;

class GooglePlacesRectangle
{
    public GooglePlacesLocation? low { get; set; }
    public GooglePlacesLocation? high { get; set; }
}
