// Stand-in for Xamarin.GooglePlayServices.Maps (Android.Gms.Maps, Android.Gms.Maps.Model): the map keeps
// its camera, markers, polylines and settings and draws nothing. A map is ready at once: GetMapAsync calls
// back on the main thread. Moving the camera tells the camera-idle listener. The device lists the live maps
// (DeviceHost.Maps, DescribeMaps) and taps a marker with the stand-in-only GoogleMap.ClickMarker.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Gms.Maps.Model
{
    public sealed partial class CameraPosition
    {
        public CameraPosition(LatLng target, float zoom, float tilt, float bearing) { Target = target; Zoom = zoom; Tilt = tilt; Bearing = bearing; }
        public static CameraPosition FromLatLngZoom(LatLng target, float zoom) => new CameraPosition(target, zoom, 0, 0);
        public LatLng Target { get; }
        public float Zoom { get; }
        public float Tilt { get; }
        public float Bearing { get; }
        public override string ToString() => $"{Target} zoom {Zoom.ToString(CultureInfo.InvariantCulture)}";
    }

    [Register("com/google/android/gms/maps/model/LatLng", DoNotGenerateAcw = true)]
    public sealed partial class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = Math.Clamp(latitude, -90, 90);
            Longitude = longitude >= -180 && longitude < 180 ? longitude : ((longitude - 180) % 360 + 360) % 360 - 180;
        }
        public double Latitude { get; }
        public double Longitude { get; }
        public override bool Equals(object obj) => obj is LatLng o && o.Latitude == Latitude && o.Longitude == Longitude;
        public override int GetHashCode() => HashCode.Combine(Latitude, Longitude);
        public override string ToString() => string.Create(CultureInfo.InvariantCulture, $"({Latitude:0.#####},{Longitude:0.#####})");
    }

    [Register("com/google/android/gms/maps/model/LatLngBounds", DoNotGenerateAcw = true)]
    public sealed partial class LatLngBounds : Java.Lang.Object
    {
        /// <summary>
        /// Any two corners are taken unchecked, where the Maps SDK throws when the southwest
        /// latitude is above the northeast one.
        /// </summary>
        public LatLngBounds(LatLng southwest, LatLng northeast) { Southwest = southwest; Northeast = northeast; }
        public LatLng Southwest { get; }
        public LatLng Northeast { get; }
        /// <summary>
        /// This is a plain average. For bounds from longitude 170 to -170 it gives longitude 0,
        /// where the Maps SDK takes the centre across the antimeridian, -180.
        /// </summary>
        public LatLng Center => new LatLng((Southwest.Latitude + Northeast.Latitude) / 2, (Southwest.Longitude + Northeast.Longitude) / 2);
        /// <summary>
        /// In the Maps SDK, bounds that cross the antimeridian (west longitude above east) contain
        /// points on either side of it. Here both longitude tests must hold, so such bounds contain
        /// no point.
        /// </summary>
        public bool Contains(LatLng point) => point.Latitude >= Southwest.Latitude && point.Latitude <= Northeast.Latitude
            && point.Longitude >= Southwest.Longitude && point.Longitude <= Northeast.Longitude;
        public override string ToString() => $"[{Southwest} {Northeast}]";

        [Register("com/google/android/gms/maps/model/LatLngBounds$Builder", DoNotGenerateAcw = true)]
        public sealed partial class Builder : Java.Lang.Object
        {
            double south = double.PositiveInfinity, north = double.NegativeInfinity, west = double.PositiveInfinity, east = double.NegativeInfinity;
            /// <summary>
            /// Longitudes are spanned by plain minimum and maximum, so points at 179 and -179 give
            /// bounds almost the whole way round. The Maps SDK's builder picks the narrower span
            /// across the antimeridian.
            /// </summary>
            public Builder Include(LatLng point)
            {
                south = Math.Min(south, point.Latitude); north = Math.Max(north, point.Latitude);
                west = Math.Min(west, point.Longitude); east = Math.Max(east, point.Longitude);
                return this;
            }
            public LatLngBounds Build() => double.IsInfinity(south) ? throw new Java.Lang.IllegalStateException("no included points")
                : new LatLngBounds(new LatLng(south, west), new LatLng(north, east));
        }
    }

    /// <summary>A marker or cluster picture: a bitmap, a resource or the default pin.</summary>
    [Register("com/google/android/gms/maps/model/BitmapDescriptor", DoNotGenerateAcw = true)]
    public sealed partial class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(string description, Android.Graphics.Bitmap bitmap = null) { Description = description; Bitmap = bitmap; }
        internal string Description { get; }
        internal Android.Graphics.Bitmap Bitmap { get; }
        public override string ToString() => Description;
    }

    [Register("com/google/android/gms/maps/model/BitmapDescriptorFactory", DoNotGenerateAcw = true)]
    public sealed partial class BitmapDescriptorFactory : Java.Lang.Object
    {
        public static BitmapDescriptor FromBitmap(Android.Graphics.Bitmap image) => new BitmapDescriptor($"bitmap {image.Width}x{image.Height}", image);
        public static BitmapDescriptor FromResource(int resourceId) => new BitmapDescriptor(Android.Content.Res.ResourceTable.Name(resourceId) ?? resourceId.ToString());
        public static BitmapDescriptor DefaultMarker() => new BitmapDescriptor("default marker");
        public static BitmapDescriptor DefaultMarker(float hue) => new BitmapDescriptor("default marker " + hue.ToString(CultureInfo.InvariantCulture));
    }

    [Register("com/google/android/gms/maps/model/MapStyleOptions", DoNotGenerateAcw = true)]
    public sealed partial class MapStyleOptions : Java.Lang.Object
    {
        public MapStyleOptions(string json) { Json = json; }
        internal string Json { get; }
        internal int ResourceId { get; private set; }
        /// <summary>
        /// The style JSON is not read from the raw resource as in the Maps SDK: Json stays null and
        /// only the resource id is kept.
        /// </summary>
        public static MapStyleOptions LoadRawResourceStyle(Context context, int resourceId) => new MapStyleOptions(null) { ResourceId = resourceId };
    }

    [Register("com/google/android/gms/maps/model/MarkerOptions", DoNotGenerateAcw = true)]
    public sealed partial class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }
        public string Title { get; private set; }
        public string Snippet { get; private set; }
        public BitmapDescriptor Icon { get; private set; }
        public float AnchorU { get; private set; } = 0.5f;
        public float AnchorV { get; private set; } = 1f;
        public float ZIndex { get; private set; }
        public bool IsVisible { get; private set; } = true;
        public MarkerOptions SetPosition(LatLng position) { Position = position; return this; }
        public MarkerOptions SetTitle(string title) { Title = title; return this; }
        public MarkerOptions SetSnippet(string snippet) { Snippet = snippet; return this; }
        public MarkerOptions SetIcon(BitmapDescriptor icon) { Icon = icon; return this; }
        public MarkerOptions Anchor(float u, float v) { AnchorU = u; AnchorV = v; return this; }
        public MarkerOptions InvokeZIndex(float zIndex) { ZIndex = zIndex; return this; }
        public MarkerOptions Visible(bool visible) { IsVisible = visible; return this; }
    }

    [Register("com/google/android/gms/maps/model/Marker", DoNotGenerateAcw = true)]
    public sealed partial class Marker : Java.Lang.Object
    {
        readonly GoogleMap map;
        internal Marker(GoogleMap map, MarkerOptions o)
        {
            this.map = map;
            Position = o.Position; Title = o.Title; Snippet = o.Snippet; Icon = o.Icon ?? BitmapDescriptorFactory.DefaultMarker(); ZIndex = o.ZIndex; Visible = o.IsVisible;
        }
        public LatLng Position { get; set; }
        public string Title { get; set; }
        public string Snippet { get; set; }
        public float ZIndex { get; set; }
        public bool Visible { get; set; }
        public Java.Lang.Object Tag { get; set; }
        internal BitmapDescriptor Icon { get; private set; }
        public void SetIcon(BitmapDescriptor icon) => Icon = icon ?? BitmapDescriptorFactory.DefaultMarker();
        public void Remove() => map.Remove(this);
        public bool IsInfoWindowShown { get; private set; }
        public void ShowInfoWindow() => IsInfoWindowShown = true;
        public void HideInfoWindow() => IsInfoWindowShown = false;
        public override string ToString() => $"marker at {Position} <{Icon}>" + (Title != null ? $" \"{Title}\"" : "") + (Snippet != null ? $" ({Snippet})" : "");
    }

    [Register("com/google/android/gms/maps/model/Cap", DoNotGenerateAcw = true)]
    public partial class Cap : Java.Lang.Object
    {
    }

    [Register("com/google/android/gms/maps/model/RoundCap", DoNotGenerateAcw = true)]
    public sealed partial class RoundCap : Cap
    {
    }

    [Register("com/google/android/gms/maps/model/JointType", DoNotGenerateAcw = true)]
    public sealed partial class JointType : Java.Lang.Object
    {
        public const int Default = 0;
        public const int Bevel = 1;
        public const int Round = 2;
    }

    [Register("com/google/android/gms/maps/model/PolylineOptions", DoNotGenerateAcw = true)]
    public sealed partial class PolylineOptions : Java.Lang.Object
    {
        internal readonly List<LatLng> points = new();
        public IList<LatLng> Points => points;
        public float Width { get; private set; } = 10;
        public int Color { get; private set; } = unchecked((int)0xFF000000);
        public int JointType { get; private set; }
        public Cap StartCap { get; private set; }
        public Cap EndCap { get; private set; }
        public PolylineOptions Add(params LatLng[] points) { this.points.AddRange(points); return this; }
        public PolylineOptions InvokeWidth(float width) { Width = width; return this; }
        public PolylineOptions InvokeColor(int color) { Color = color; return this; }
        public PolylineOptions InvokeJointType(int jointType) { JointType = jointType; return this; }
        public PolylineOptions InvokeStartCap(Cap startCap) { StartCap = startCap; return this; }
        public PolylineOptions InvokeEndCap(Cap endCap) { EndCap = endCap; return this; }
    }

    [Register("com/google/android/gms/maps/model/Polyline", DoNotGenerateAcw = true)]
    public sealed partial class Polyline : Java.Lang.Object
    {
        readonly GoogleMap map;
        /// <summary>
        /// Joint type and caps from the options are not kept on the line, which keeps them in the
        /// Maps SDK.
        /// </summary>
        internal Polyline(GoogleMap map, PolylineOptions o) { this.map = map; Points = o.points.ToList(); Width = o.Width; Color = o.Color; }
        public IList<LatLng> Points { get; set; }
        public float Width { get; set; }
        public int Color { get; set; }
        public void Remove() => map.Remove(this);
        public override string ToString() => $"polyline of {Points.Count} points";
    }
}

namespace Android.Gms.Maps
{
    [Register("com/google/android/gms/maps/OnMapReadyCallback", "", "Android.Gms.Maps.IOnMapReadyCallbackInvoker")]
    public partial interface IOnMapReadyCallback : IJavaObject, Java.Interop.IJavaPeerable
    {
        void OnMapReady(GoogleMap googleMap);
    }

    [Register("com/google/android/gms/maps/GoogleMap", DoNotGenerateAcw = true)]
    public sealed partial class GoogleMap : Java.Lang.Object
    {
        readonly List<Marker> markers = new();
        readonly List<Polyline> polylines = new();
        IOnCameraIdleListener cameraIdleListener;
        IOnMarkerClickListener markerClickListener;
        IOnInfoWindowClickListener infoWindowClickListener;

        internal GoogleMap() { lock (live) live.Add(new WeakReference<GoogleMap>(this)); }

        /// <summary>The device's live maps, oldest first.</summary>
        internal static IReadOnlyList<GoogleMap> Live
        {
            get { lock (live) { live.RemoveAll(w => !w.TryGetTarget(out _)); return live.Select(w => w.TryGetTarget(out var m) ? m : null).Where(m => m != null).ToList(); } }
        }
        static readonly List<WeakReference<GoogleMap>> live = new();

        public CameraPosition CameraPosition { get; private set; } = CameraPosition.FromLatLngZoom(new LatLng(0, 0), 2);
        public UiSettings UiSettings { get; } = new UiSettings();
        public int MapType { get; set; } = 1;
        public float MaxZoomLevel { get; private set; } = 21;
        public float MinZoomLevel { get; private set; } = 2;
        internal MapStyleOptions Style { get; private set; }
        internal (int left, int top, int right, int bottom) Padding { get; private set; }

        /// <summary>Stand-in only: the markers on the map, in the order they were added.</summary>
        public IReadOnlyList<Marker> Markers { get { lock (markers) return markers.ToList(); } }
        /// <summary>Stand-in only: the lines drawn on the map.</summary>
        public IReadOnlyList<Polyline> Polylines { get { lock (polylines) return polylines.ToList(); } }

        public Marker AddMarker(MarkerOptions options) { var m = new Marker(this, options); lock (markers) markers.Add(m); return m; }
        public Polyline AddPolyline(PolylineOptions options) { var p = new Polyline(this, options); lock (polylines) polylines.Add(p); return p; }
        internal void Remove(Marker m) { lock (markers) markers.Remove(m); }
        internal void Remove(Polyline p) { lock (polylines) polylines.Remove(p); }
        public void Clear() { lock (markers) markers.Clear(); lock (polylines) polylines.Clear(); }

        public void MoveCamera(CameraUpdate update)
        {
            var next = update.Apply(CameraPosition);
            CameraPosition = new CameraPosition(next.Target, Math.Clamp(next.Zoom, MinZoomLevel, MaxZoomLevel), next.Tilt, next.Bearing);
            var listener = cameraIdleListener;
            if (listener != null) new Handler(Looper.MainLooper).Post(listener.OnCameraIdle);
        }
        /// <summary>
        /// The camera jumps at once to the same place MoveCamera would set, where the Maps SDK
        /// moves it over time.
        /// </summary>
        public void AnimateCamera(CameraUpdate update) => MoveCamera(update);

        /// <summary>
        /// Always reports success and parses nothing, where the Maps SDK returns false for a style
        /// it cannot parse.
        /// </summary>
        public bool SetMapStyle(MapStyleOptions style) { Style = style; return true; }
        public void SetMaxZoomPreference(float maxZoomPreference) => MaxZoomLevel = maxZoomPreference;
        public void SetMinZoomPreference(float minZoomPreference) => MinZoomLevel = minZoomPreference;
        /// <summary>
        /// The padding is only stored. Unlike in the Maps SDK, it shifts no camera target and
        /// narrows no NewLatLngBounds fit.
        /// </summary>
        public void SetPadding(int left, int top, int right, int bottom) => Padding = (left, top, right, bottom);
        public void SetOnCameraIdleListener(IOnCameraIdleListener listener) => cameraIdleListener = listener;
        public void SetOnMarkerClickListener(IOnMarkerClickListener listener) => markerClickListener = listener;
        public void SetOnInfoWindowClickListener(IOnInfoWindowClickListener listener) => infoWindowClickListener = listener;

        /// <summary>Stand-in only: a finger taps the marker. Unless the listener takes the tap, the marker's info window opens.</summary>
        public void ClickMarker(Marker marker)
        {
            if (markerClickListener?.OnMarkerClick(marker) == true) return;
            marker.ShowInfoWindow();
            CameraPosition = new CameraPosition(marker.Position, CameraPosition.Zoom, CameraPosition.Tilt, CameraPosition.Bearing);
        }

        /// <summary>Stand-in only: a finger taps the open info window of the marker.</summary>
        public void ClickInfoWindow(Marker marker) => infoWindowClickListener?.OnInfoWindowClick(marker);

        /// <summary>The map as text: camera, markers and lines.</summary>
        public string Describe()
        {
            var sb = new StringBuilder("map camera " + CameraPosition);
            foreach (var m in Markers.Where(m => m.Visible)) sb.Append("\n  ").Append(m);
            foreach (var p in Polylines) sb.Append("\n  ").Append(p);
            return sb.ToString();
        }

        [Register("com/google/android/gms/maps/GoogleMap$OnCameraIdleListener", "", "Android.Gms.Maps.GoogleMap/IOnCameraIdleListenerInvoker")]
        public partial interface IOnCameraIdleListener : IJavaObject, Java.Interop.IJavaPeerable
        {
            void OnCameraIdle();
        }

        [Register("com/google/android/gms/maps/GoogleMap$OnMarkerClickListener", "", "Android.Gms.Maps.GoogleMap/IOnMarkerClickListenerInvoker")]
        public partial interface IOnMarkerClickListener : IJavaObject, Java.Interop.IJavaPeerable
        {
            bool OnMarkerClick(Marker marker);
        }

        [Register("com/google/android/gms/maps/GoogleMap$OnInfoWindowClickListener", "", "Android.Gms.Maps.GoogleMap/IOnInfoWindowClickListenerInvoker")]
        public partial interface IOnInfoWindowClickListener : IJavaObject, Java.Interop.IJavaPeerable
        {
            void OnInfoWindowClick(Marker marker);
        }
    }

    [Register("com/google/android/gms/maps/UiSettings", DoNotGenerateAcw = true)]
    public sealed partial class UiSettings : Java.Lang.Object
    {
        internal UiSettings() { }
        public bool MapToolbarEnabled { get; set; } = true;
        public bool RotateGesturesEnabled { get; set; } = true;
        public bool ZoomControlsEnabled { get; set; }
    }

    /// <summary>A camera move: a function from the current camera to the next.</summary>
    [Register("com/google/android/gms/maps/CameraUpdate", DoNotGenerateAcw = true)]
    public sealed partial class CameraUpdate : Java.Lang.Object
    {
        internal CameraUpdate(Func<CameraPosition, CameraPosition> apply) { Apply = apply; }
        internal Func<CameraPosition, CameraPosition> Apply { get; }
    }

    [Register("com/google/android/gms/maps/CameraUpdateFactory", DoNotGenerateAcw = true)]
    public sealed partial class CameraUpdateFactory : Java.Lang.Object
    {
        public static CameraUpdate NewLatLng(LatLng latLng) => new CameraUpdate(c => new CameraPosition(latLng, c.Zoom, c.Tilt, c.Bearing));
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new CameraUpdate(c => new CameraPosition(latLng, zoom, c.Tilt, c.Bearing));
        public static CameraUpdate NewCameraPosition(CameraPosition cameraPosition) => new CameraUpdate(_ => cameraPosition);
        public static CameraUpdate ZoomTo(float zoom) => new CameraUpdate(c => new CameraPosition(c.Target, zoom, c.Tilt, c.Bearing));

        /// <summary>Centres the bounds and zooms so they fit a 256 dp square (nothing is laid out to measure).</summary>
        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int padding) => new CameraUpdate(c =>
        {
            double lngSpan = Math.Max(bounds.Northeast.Longitude - bounds.Southwest.Longitude, 1e-9);
            double latSpan = Math.Max(Y(bounds.Southwest.Latitude) - Y(bounds.Northeast.Latitude), 1e-12);
            double zoom = Math.Min(Math.Log2(360 / lngSpan), Math.Log2(1 / latSpan));
            return new CameraPosition(bounds.Center, (float)Math.Clamp(zoom, 0, 21), 0, 0);
        });

        // The Mercator y of a latitude, in world units (0 at the top, 1 at the bottom).
        static double Y(double latitude)
        {
            double sin = Math.Sin(latitude * Math.PI / 180);
            return 0.5 - Math.Log((1 + sin) / (1 - sin)) / (4 * Math.PI);
        }
    }

    /// <summary>A view holding a map; its host forwards the lifecycle calls.</summary>
    [Register("com/google/android/gms/maps/MapView", DoNotGenerateAcw = true)]
    public partial class MapView : Android.Widget.FrameLayout
    {
        GoogleMap map;
        public MapView(Context context) : base(context) { }
        public MapView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        internal GoogleMap Map => map ??= new GoogleMap();
        public void GetMapAsync(IOnMapReadyCallback callback) { var m = Map; new Handler(Looper.MainLooper).Post(() => callback.OnMapReady(m)); }
        /// <summary>
        /// These lifecycle calls are empty because this map has no state to create, pause or save.
        /// The Maps SDK's MapView needs each of them forwarded.
        /// </summary>
        public void OnCreate(Bundle savedInstanceState) { }
        public void OnStart() { }
        public void OnResume() { }
        public void OnPause() { }
        public void OnStop() { }
        public void OnDestroy() { }
        public void OnLowMemory() { }
        public void OnSaveInstanceState(Bundle outState) { }
    }

    /// <summary>A fragment showing a map in a MapView.</summary>
    [Register("com/google/android/gms/maps/SupportMapFragment", DoNotGenerateAcw = true)]
    public partial class SupportMapFragment : AndroidX.Fragment.App.Fragment
    {
        MapView mapView;
        public SupportMapFragment() { }
        public static SupportMapFragment NewInstance() => new SupportMapFragment();
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => mapView = new MapView(Context ?? Application.Context);
        public void GetMapAsync(IOnMapReadyCallback callback) => (mapView ??= new MapView(Context ?? Application.Context)).GetMapAsync(callback);
    }
}

namespace Android.App
{
    public static partial class DeviceHost
    {
        /// <summary>The maps the app has made that are still alive, oldest first.</summary>
        public static IReadOnlyList<GoogleMap> Maps => GoogleMap.Live;

        /// <summary>The live maps as text: camera, markers (position, picture, title) and lines.</summary>
        public static string DescribeMaps() => string.Join("\n", Maps.Select(m => m.Describe()));
    }
}
