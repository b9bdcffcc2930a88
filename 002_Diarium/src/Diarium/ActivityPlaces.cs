/*
 * Plain data classes shaped for System.Text.Json to fill from a places lookup reply. A reply
 * carries either a list of predictions, each with a description and an id, or a details result
 * whose geometry holds a latitude and longitude.
 */
using System.Collections.Generic;
using System.Text.Json;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;

namespace Diarium
{
    internal sealed class PlacesLocation
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    internal sealed class Geometry
    {
        public PlacesLocation? location { get; set; }
    }

    internal sealed class Prediction
    {
        public string? description { get; set; }
        public string? place_id { get; set; }
    }

    internal sealed class DetailsResult
    {
        public Geometry? geometry { get; set; }
    }

    /// <summary>
    /// Both members are nullable, so a reply that lacks either key leaves that member null.
    /// </summary>
    internal sealed class PlacesResponse
    {
        public DetailsResult? result { get; set; }
        public List<Prediction>? predictions { get; set; }
    }
}
