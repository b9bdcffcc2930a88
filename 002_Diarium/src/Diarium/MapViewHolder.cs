using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Color;
using Google.Android.Material.ImageView;
using MeltaRo;
using static MeltaRo.Tools;

namespace Diarium;

/// <summary>
/// Renders a route as a polyline on a lite map inside a list row.
/// </summary>
internal sealed class MapViewHolder : MediaListViewHolder, IOnMapReadyCallback
{
	public ShapeableImageView SourceIcon { get; }

	private MapView mapView;
	private PolylineOptions? polyline;
	private LatLngBounds? bounds;
	private GoogleMap? googleMap;

	public MapViewHolder(View itemView, RecyclerViewClickListener listener) : base(itemView, listener)
	{
		SourceIcon = itemView.FindViewById<ShapeableImageView>(Resource.Id.media_image_sourceIcon)!;
		mapView = itemView.FindViewById<MapView>(Resource.Id.media_map_view)!;
	}

	/// <summary>
	/// Decodes the path and works out its bounds. The first call per holder, or after Clear, creates
	/// the map; later binds reuse it.
	/// </summary>
	public void LoadPath(string imageUri)
	{
		LatLng[] points = [.. StravaClient.Decode(imageUri).Select(x => new LatLng(x.Item1, x.Item2))];

		polyline = new PolylineOptions()
			.InvokeWidth(DpToPx(2))
			.InvokeStartCap(new RoundCap())
			.InvokeEndCap(new RoundCap())
			.InvokeJointType(JointType.Round)
			.InvokeColor(App.AccentColor)
			.Add(points);

		// Building bounds from an empty point list throws, so the path must contain at least one
		// point.
		LatLngBounds.Builder builder = new();

		foreach (LatLng point in points)
			builder.Include(point);
		bounds = builder.Build();

		if (googleMap != null)
			LoadPolyline();
		else
		{
			mapView.Clickable = false;
			// The map is created only when googleMap is still null, so a reused holder skips this
			// step.
			mapView.OnCreate(null);
			mapView.GetMapAsync(this);
		}
	}

	public void OnMapReady(GoogleMap map)
	{
		googleMap = map;
		googleMap.UiSettings.MapToolbarEnabled = false;

		if (Helper.IsDarkTheme)
			googleMap.SetMapStyle(MapStyleOptions.LoadRawResourceStyle(mapView.Context!, Resource.Raw.map_night_mode)!);

		LoadPolyline();
	}

	private void LoadPolyline()
	{
		googleMap!.AddPolyline(polyline);
		// The camera move is posted because NewLatLngBounds needs the view to be laid out first.
		mapView.Post(() => googleMap
			?.MoveCamera(CameraUpdateFactory.NewLatLngBounds(bounds!, DpToPxRounded(4))));
	}

	/// <summary>
	/// Removes the drawn route and destroys the map view. googleMap is dropped, so a later LoadPath
	/// creates the map again.
	/// </summary>
	public void Clear()
	{
		googleMap?.Clear();
		mapView.OnDestroy();
		googleMap = null;
	}
}
