// Part of the android-maps-utils binding that this folder lacked: StaticCluster, a cluster with a fixed
// centre, and (managed, as the Java library cannot run here) the grouping of items by distance that the
// library's non-hierarchical distance-based algorithms do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Maps.Android.Clustering.Algo {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='StaticCluster']"
	[global::Android.Runtime.Register ("com/google/maps/android/clustering/algo/StaticCluster", DoNotGenerateAcw=true)]
	[global::Java.Interop.JavaTypeParameters (new string [] {"T extends com.google.maps.android.clustering.ClusterItem"})]
	public partial class StaticCluster : global::Java.Lang.Object, global::Android.Gms.Maps.Utils.Clustering.ICluster {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/clustering/algo/StaticCluster", typeof (StaticCluster));

		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected StaticCluster (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		readonly List<global::Java.Lang.Object> items = new List<global::Java.Lang.Object> ();
		readonly global::Android.Gms.Maps.Model.LatLng center;

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='StaticCluster']/constructor[@name='StaticCluster' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.maps.model.LatLng']]"
		[Register (".ctor", "(Lcom/google/android/gms/maps/model/LatLng;)V", "")]
		public unsafe StaticCluster (global::Android.Gms.Maps.Model.LatLng center) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Lcom/google/android/gms/maps/model/LatLng;)V";

			if (((global::Java.Lang.Object) this).Handle == IntPtr.Zero) {
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((center == null) ? IntPtr.Zero : ((global::Java.Lang.Object) center).Handle);
					var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (center);
				}
			}
			this.center = center;
		}

		public virtual unsafe global::System.Collections.ICollection Items {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='StaticCluster']/method[@name='getItems' and count(parameter)=0]"
			[Register ("getItems", "()Ljava/util/Collection;", "GetGetItemsHandler")]
			get { return items.ToList (); }
		}

		public virtual unsafe global::Android.Gms.Maps.Model.LatLng Position {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='StaticCluster']/method[@name='getPosition' and count(parameter)=0]"
			[Register ("getPosition", "()Lcom/google/android/gms/maps/model/LatLng;", "GetGetPositionHandler")]
			get { return center; }
		}

		public virtual unsafe int Size {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='StaticCluster']/method[@name='getSize' and count(parameter)=0]"
			[Register ("getSize", "()I", "GetGetSizeHandler")]
			get { return items.Count; }
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='StaticCluster']/method[@name='add' and count(parameter)=1 and parameter[1][@type='T']]"
		[Register ("add", "(Lcom/google/maps/android/clustering/ClusterItem;)Z", "GetAdd_Lcom_google_maps_android_clustering_ClusterItem_Handler")]
		public virtual unsafe bool Add (global::Java.Lang.Object? t)
		{
			if (t == null || items.Contains (t))
				return false;
			items.Add (t);
			return true;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='StaticCluster']/method[@name='remove' and count(parameter)=1 and parameter[1][@type='T']]"
		[Register ("remove", "(Lcom/google/maps/android/clustering/ClusterItem;)Z", "GetRemove_Lcom_google_maps_android_clustering_ClusterItem_Handler")]
		public virtual unsafe bool Remove (global::Java.Lang.Object? t)
		{
			return t != null && items.Remove (t);
		}

		// Two clusters are equal when they stand at the same place and hold the same items.
		public override bool Equals (object? obj) => obj is StaticCluster o && o.center.Equals (center) && o.items.Count == items.Count && !o.items.Except (items).Any ();
		public override int GetHashCode () => center.GetHashCode () + items.Count * 31;
		public override string ToString () => "StaticCluster{center=" + center + ", items.size=" + items.Count + "}";

		/// <summary>
		/// Groups the items as the non-hierarchical distance-based algorithm does: in the order given, each item
		/// not yet taken becomes a cluster's centre and takes every item within maxDistance dp (a square in the
		/// world at that zoom, 256 dp wide at zoom 0); an item in reach of several centres goes to the nearest.
		/// An item alone stays a cluster of one at its own position.
		/// </summary>
		internal static List<StaticCluster> ByDistance (IList<global::Android.Gms.Maps.Utils.Clustering.IClusterItem> items, int maxDistance, float zoom)
		{
			double span = maxDistance / Math.Pow (2, zoom) / 256;
			var points = items.Select (i => Project (i.Position)).ToList ();
			var clusters = new List<StaticCluster> ();
			var distanceTo = new Dictionary<int, double> ();
			var clusterOf = new Dictionary<int, StaticCluster> ();
			for (int c = 0; c < items.Count; c++) {
				if (distanceTo.ContainsKey (c))
					continue;
				var (cx, cy) = points [c];
				var near = Enumerable.Range (0, items.Count)
					.Where (i => Math.Abs (points [i].x - cx) <= span && Math.Abs (points [i].y - cy) <= span).ToList ();
				var cluster = new StaticCluster (items [c].Position);
				clusters.Add (cluster);
				foreach (var i in near) {
					double d = Math.Pow (points [i].x - cx, 2) + Math.Pow (points [i].y - cy, 2);
					if (distanceTo.TryGetValue (i, out var existing)) {
						if (existing < d)
							continue;
						clusterOf [i].Remove ((global::Java.Lang.Object) items [i]);
					}
					distanceTo [i] = d;
					cluster.Add ((global::Java.Lang.Object) items [i]);
					clusterOf [i] = cluster;
				}
			}
			return clusters.Where (x => x.Size > 0).ToList ();
		}

		// Spherical Mercator in a world one unit wide: x from west to east, y from north to south.
		static (double x, double y) Project (global::Android.Gms.Maps.Model.LatLng p)
		{
			double x = p.Longitude / 360 + 0.5;
			double sin = Math.Sin (p.Latitude * Math.PI / 180);
			double y = 0.5 - Math.Log ((1 + sin) / (1 - sin)) / (4 * Math.PI);
			return (x, y);
		}
	}
}
