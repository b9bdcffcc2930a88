/*
 * Map screen that places geotagged diary entries as clustered markers. Once the map is ready, it
 * sets up a ClusterManager with a view-size based algorithm and the PictureClusterRenderer. It
 * then moves the camera to the stored map center and loads the entries. Entries at nearly the same
 * coordinates become one MapEntryWrapper. Camera-idle events and layout changes trigger
 * reclustering, and tapping a cluster opens either the single entry or a list of all its entries.
 */
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Gms.Maps.Utils.Clustering;
using Android.Gms.Maps.Utils.Clustering.View;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Core.View;
using AndroidX.Fragment.App;
using Bumptech.Glide;
using Bumptech.Glide.Request.Target;
using Com.Google.Maps.Android.Clustering.Algo;
using Google.Android.Material.Color;
using Java.Interop;
using Java.Lang;
using MeltaRo;
using static MeltaRo.Tools;

namespace Diarium;

internal sealed class MapFragment : SupportMapFragment, IOnMapReadyCallback, ClusterManager.IOnClusterClickListener
{
    ClusterManager clusterManager;
    GoogleMap map;

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);
        // OnMapReady runs later with the map; until then map and clusterManager are null, which
        // the insets listener and OnResume check for.
        GetMapAsync(this);

        view.SetWindowInsetsListener(delegate (View v, AndroidX.Core.Graphics.Insets insets)
        {
            map?.SetPadding(insets.Left, 0, insets.Right, insets.Bottom);
        });
    }

    public async void OnMapReady(GoogleMap googleMap)
    {
        map = googleMap;

        if (Helper.IsDarkTheme)
            map.SetMapStyle(MapStyleOptions.LoadRawResourceStyle(Activity, Resource.Raw.map_style));

        clusterManager = new ClusterManager(Activity, map);
        // The algorithm works in dp, so pixel sizes are divided by the display density; 1080 px at
        // density 2.625 gives 411.
        var width = (int)(View.Width / DisplayDensity);
        var height = (int)(View.Height / DisplayDensity);
        // Items within 140 units of screen distance of each other merge into one cluster.
        var algorithm = new NonHierarchicalViewBasedAlgorithm(width, height) { MaxDistanceBetweenClusteredItems = 140 };
        clusterManager.SetAlgorithm(algorithm);

        View.LayoutChange += delegate (object _, View.LayoutChangeEventArgs e)
        {
            var width = (int)((e.Right - e.Left) / DisplayDensity);
            var height = (int)((e.Bottom - e.Top) / DisplayDensity);
            algorithm.UpdateViewSize(width, height);
            // Reclusters after every size change so clusters match the new visible area.
            clusterManager.Cluster();
        };

        clusterManager.Renderer = new PictureClusterRenderer(Activity, map, clusterManager);
        clusterManager.SetOnClusterClickListener(this);
        clusterManager.SetAnimation(false);
        map.SetMaxZoomPreference(20);
        // The cluster manager reclusters whenever the camera stops moving, and it routes marker
        // taps to OnClusterClick.
        map.SetOnCameraIdleListener(clusterManager);
        map.SetOnMarkerClickListener(clusterManager);
        map.UiSettings.RotateGesturesEnabled = false;

        var insets = ViewCompat.GetRootWindowInsets(View)?.GetInsets(WindowInsetsListener.TypeMask);
        if (insets != null)
            map.SetPadding(insets.Left, 0, insets.Right, insets.Bottom);

        var mapCenter = DatabaseHelper.GetMapCenter();
        // Without a stored location the camera keeps its default position and a toast is shown
        // instead.
        if (mapCenter == null)
            ShowToast(Resource.String.addmaplocationfirst);
        else
            map.MoveCamera(CameraUpdateFactory.NewLatLngZoom(new LatLng(mapCenter.Latitude, mapCenter.Longitude), 10));

        await LoadData();
    }

    public override async void OnResume()
    {
        base.OnResume();
        // Reloads only when the database reports days to reload and the map is already set up; the
        // first load happens in OnMapReady.
        if (DatabaseHelper.DaysToReload.Count > 0 && clusterManager != null)
        {
            clusterManager.ClearItems();
            await LoadData();
        }
    }

    async Task LoadData()
    {
        var i = await DatabaseHelper.GetGeotaggedEntries();
        // Entries are grouped by coordinates rounded to four decimals, about 11 m of latitude;
        // e.g. 48.20851 and 48.20849 both become 48.2085. Each marker sits at its group's average
        // position.
        clusterManager.AddItems(i.GroupBy(y => new { Lat = System.Math.Round(y.Latitude, 4), Long = System.Math.Round(y.Longitude, 4) })
            .Select(x => new MapEntryWrapper(x.ToList(), new LatLng(x.Average(y => y.Latitude), x.Average(a => a.Longitude))))
            .ToList());
        clusterManager.Cluster();
    }

    public bool OnClusterClick(ICluster cluster)
    {
        var entries = cluster.Items.OfType<MapEntryWrapper>().SelectMany(x => x.Entries).ToList();
        // A single entry opens its details. Several entries open the entry list, passing their
        // date ticks as ids and the first entry's coordinates.
        StartActivity(entries.Count == 1
            ? DetailsActivity.GetIntent(entries[0].DiaryEntryId)
            : new Intent(Activity, typeof(EntryListActivity))
                .PutExtra("ids", entries.Select(x => x.DiaryEntryId.Ticks).ToArray())
                .PutExtra("lat", (float)entries[0].Latitude)
                .PutExtra("lon", (float)entries[0].Longitude));

        // Returning true marks the click as handled, so the map does not apply its default marker
        // behaviour.
        return true;
    }
}
