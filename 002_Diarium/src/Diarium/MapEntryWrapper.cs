/*
 * Cluster item for one map position, holding every diary entry grouped there. Hash XORs the
 * entries' date ticks, giving an order-independent key that the renderer compares to decide
 * whether a marker's icon is current.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Gms.Maps.Model;
using Android.Runtime;
using Android.Util;
using AndroidX.Fragment.App;
using Bumptech.Glide;
using Bumptech.Glide.Request.Target;
using Com.Google.Maps.Android.Clustering.View;
using Java.Interop;
using Java.Lang;

namespace Diarium;

internal sealed class MapEntryWrapper(List<DiaryEntry> entries, LatLng pos) : Java.Lang.Object, Android.Gms.Maps.Utils.Clustering.IClusterItem
{
    public long Hash = entries.Select(x => x.DiaryEntryId.Ticks).Aggregate((x, y) => x ^ y);
    readonly LatLng position = pos;

    public List<DiaryEntry> Entries { get; } = entries;

    public LatLng Position => position;
    public string Snippet => null;
    public string Title => null;
    public Java.Lang.Float ZIndex => null;
}
