/*
 * Draws each cluster as a round marker icon showing how many entries it holds, over the first
 * entry image when one exists. Markers first get a plain filled placeholder. LoadIcon then builds
 * the real icon on a background task and sets it on the UI thread. The marker's Snippet stores an
 * XOR hash of the cluster's items, so OnClusterUpdated skips reloading when the cluster contents
 * are unchanged.
 */
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Gms.Maps.Utils.Clustering;
using Android.Gms.Maps.Utils.Clustering.View;
using AndroidX.Fragment.App;
using Bumptech.Glide;
using Bumptech.Glide.Request.Target;
using Google.Android.Material.Color;
using MeltaRo;
using static MeltaRo.Tools;

namespace Diarium;

internal sealed class PictureClusterRenderer : DefaultClusterRenderer
{
    readonly Color fillColor, onFillColor;
    readonly RequestManager glide;
    readonly BitmapDescriptor placeholder;
    readonly int iconSize = DpToPxRounded(80);
    readonly int shadowSize = DpToPxRounded(1);

    public PictureClusterRenderer(FragmentActivity activity, GoogleMap map, ClusterManager clusterManager)
        : base(activity, map, clusterManager)
    {
        glide = Glide.With(activity);
        fillColor = new Color(MaterialColors.GetColor(activity, Resource.Attribute.colorSecondaryContainer, 0));
        onFillColor = new Color(MaterialColors.GetColor(activity, Resource.Attribute.colorOnSecondaryContainer, 0));
        placeholder = GetIcon(null, null);
        // A minimum size of 1 renders even a single item as a cluster, so every marker gets this
        // round icon and a count.
        MinClusterSize = 1;
    }

    BitmapDescriptor GetIcon(Bitmap img, string text)
    {
        // The radius is 40 dp plus the 1 dp shadow, and the bitmap is twice that in width and
        // height.
        var iconSize = this.iconSize / 2 + shadowSize;
        var b = Bitmap.CreateBitmap(iconSize * 2, iconSize * 2, Bitmap.Config.Argb8888!);
        var c = new Canvas(b);

        var paint = new Paint { TextSize = DpToPxRounded(20) };
        // This first circle uses the Paint's default black and shows as the 1 dp ring around the
        // image or the fill.
        c.DrawCircle(iconSize, iconSize, iconSize, paint);
        if (img != null)
        {
            c.DrawBitmap(img, null, new Rect(shadowSize, shadowSize, this.iconSize + shadowSize, this.iconSize + shadowSize), paint);
            // The shadow layer is set after the image is drawn, so it applies only to the count
            // text.
            paint.SetShadowLayer(shadowSize, 0, 0, Color.Black);
        }
        else
        {
            paint.Color = fillColor;
            c.DrawCircle(iconSize, iconSize, iconSize - shadowSize, paint);
        }
        if (text != null)
        {
            paint.SetTypeface(CurrentTypeface);
            paint.Color = img == null ? onFillColor : Color.White;
            var bounds = new Rect();
            paint.GetTextBounds(text, 0, text.Length, bounds);
            // Subtracting the bounds' left and bottom offsets centers the glyphs themselves on the
            // circle's center.
            c.DrawText(text, iconSize - bounds.Width() / 2f - bounds.Left, iconSize + bounds.Height() / 2f - bounds.Bottom, paint);
        }
        return BitmapDescriptorFactory.FromBitmap(b);
    }

    protected override void OnClusterUpdated(ICluster cluster, Marker marker)
    {
        // An equal snippet hash means the icon already shows these items.
        if (marker.Snippet == GetHashForCluster(cluster))
            return;

        marker.SetIcon(placeholder);
        marker.Snippet = null;
        LoadIcon(cluster);
    }

    protected override void OnBeforeClusterRendered(ICluster cluster, MarkerOptions markerOptions)
    {
        markerOptions.Anchor(0.5f, 0.5f).SetIcon(placeholder);
        LoadIcon(cluster);
    }

    void LoadIcon(ICluster cluster)
    {
        Task.Run(() =>
        {
            var entries = cluster.Items.OfType<MapEntryWrapper>().SelectMany(x => x.Entries).ToList();
            var imgData = Helper.GetFirstImageData(entries);
            // Glide's Get blocks until the bitmap is ready, which is why this runs inside
            // Task.Run.
            Bitmap img = imgData == null ? null : glide.AsBitmap().Load(imgData).CircleCrop().Submit(iconSize, iconSize).Get() as Bitmap;
            var bd = GetIcon(img, entries.Count.ToString());
            RunOnUiThread(() =>
            {
                var m = GetMarker(cluster);
                // The cluster may no longer have a marker by the time the load finishes, and then
                // the result is dropped.
                if (m == null)
                    return;

                m.Snippet = GetHashForCluster(cluster);
                m.SetIcon(bd);
            });
        });
    }
    /// <summary>
    /// XORs the wrappers' hashes, so the result does not depend on item order; Aggregate needs at
    /// least one item.
    /// </summary>
    static string GetHashForCluster(ICluster cluster) => cluster.Items.OfType<MapEntryWrapper>().Select(x => x.Hash).Aggregate((x, y) => x ^ y).ToString();
}
