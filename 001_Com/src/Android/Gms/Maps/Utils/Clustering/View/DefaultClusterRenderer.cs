// Part of the android-maps-utils binding that this folder lacked: DefaultClusterRenderer, which shows each
// cluster as one marker (or its items as their own markers while the cluster is smaller than MinClusterSize)
// and calls the hooks a subclass overrides. The Java library cannot run here, so this is managed: markers
// are added to the stand-in GoogleMap, kept per cluster (a marker stays while an equal cluster does, and then
// gets OnClusterUpdated), and taken away when their cluster is gone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Maps.Utils.Clustering.View {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer']"
	[global::Android.Runtime.Register ("com/google/maps/android/clustering/view/DefaultClusterRenderer", DoNotGenerateAcw=true)]
	[global::Java.Interop.JavaTypeParameters (new string [] {"T extends com.google.maps.android.clustering.ClusterItem"})]
	public partial class DefaultClusterRenderer : global::Java.Lang.Object, global::Android.Gms.Maps.Utils.Clustering.View.IClusterRenderer {

		// JNI member table for the Java class, shared by every instance; class_ref,
		// JniPeerMembers, ThresholdClass and ThresholdType all read from it, and the constructor
		// uses it to start and finish creating the Java instance.
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/clustering/view/DefaultClusterRenderer", typeof (DefaultClusterRenderer));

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

		// Used by the runtime to wrap a Java object that already exists; it sets no map, so
		// OnClustersChanged on such an instance returns without drawing anything.
		protected DefaultClusterRenderer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// What the Java object holds: the map, the markers it put there, the listeners.
		readonly object gate = new object ();
		// Kept even when the Java instance was created elsewhere; a null map makes
		// OnClustersChanged a no-op.
		readonly global::Android.Gms.Maps.GoogleMap? map;
		// Cluster-to-marker and item-to-marker maps for the markers currently on the map. Keys
		// match by the Equals and GetHashCode of the cluster or item, so an equal cluster from a
		// later clustering pass finds the marker drawn for an earlier one. Both maps are guarded
		// by gate.
		readonly Dictionary<global::Android.Gms.Maps.Utils.Clustering.ICluster, global::Android.Gms.Maps.Model.Marker> clusterMarkers = new Dictionary<global::Android.Gms.Maps.Utils.Clustering.ICluster, global::Android.Gms.Maps.Model.Marker> ();
		readonly Dictionary<global::Java.Lang.Object, global::Android.Gms.Maps.Model.Marker> itemMarkers = new Dictionary<global::Java.Lang.Object, global::Android.Gms.Maps.Model.Marker> ();
		// Set through the SetOn…Listener methods below, which ClusterManager calls when it hands
		// over its listeners; Click and ClickInfoWindow read them.
		global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterClickListener? clusterClickListener;
		global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterItemClickListener? clusterItemClickListener;
		global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterInfoWindowClickListener? clusterInfoWindowClickListener;
		global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterItemInfoWindowClickListener? clusterItemInfoWindowClickListener;
		bool animate = true;
		long animationDuration = 300;

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer']/constructor[@name='DefaultClusterRenderer' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.google.android.gms.maps.GoogleMap'] and parameter[3][@type='com.google.maps.android.clustering.ClusterManager&lt;T&gt;']]"
		[Register (".ctor", "(Landroid/content/Context;Lcom/google/android/gms/maps/GoogleMap;Lcom/google/maps/android/clustering/ClusterManager;)V", "")]
		public unsafe DefaultClusterRenderer (global::Android.Content.Context? context, global::Android.Gms.Maps.GoogleMap? map, global::Android.Gms.Maps.Utils.Clustering.ClusterManager? clusterManager) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// JNI signature of the Java constructor, passed to both StartCreateInstance and
			// FinishCreateInstance so they bind the same overload.
			const string __id = "(Landroid/content/Context;Lcom/google/android/gms/maps/GoogleMap;Lcom/google/maps/android/clustering/ClusterManager;)V";

			// A non-zero handle means a Java instance is already attached to this managed object,
			// so none is created here.
			if (((global::Java.Lang.Object) this).Handle == IntPtr.Zero) {
				try {
					// Each argument is passed as its JNI handle, or as a null handle when the
					// managed argument is null.
					JniArgumentValue* __args = stackalloc JniArgumentValue [3];
					__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
					__args [1] = new JniArgumentValue ((map == null) ? IntPtr.Zero : ((global::Java.Lang.Object) map).Handle);
					__args [2] = new JniArgumentValue ((clusterManager == null) ? IntPtr.Zero : ((global::Java.Lang.Object) clusterManager).Handle);
					var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
				} finally {
					// Keeps the arguments from being collected while their raw handles are still
					// in use by the JNI call above.
					global::System.GC.KeepAlive (context);
					global::System.GC.KeepAlive (map);
					global::System.GC.KeepAlive (clusterManager);
				}
			}
			// Stored after the Java side is built, so it is set on either construction path.
			this.map = map;
		}

		/// <summary>Clusters smaller than this show their items as separate markers (4 unless set).</summary>
		public virtual unsafe int MinClusterSize {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer']/method[@name='getMinClusterSize' and count(parameter)=0]"
			[Register ("getMinClusterSize", "()I", "GetGetMinClusterSizeHandler")]
			get; 
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer']/method[@name='setMinClusterSize' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setMinClusterSize", "(I)V", "GetSetMinClusterSize_IHandler")]
			set;
		} = 4;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer']/method[@name='shouldRenderAsCluster' and count(parameter)=1 and parameter[1][@type='com.google.maps.android.clustering.Cluster&lt;T&gt;']]"
		[Register ("shouldRenderAsCluster", "(Lcom/google/maps/android/clustering/Cluster;)Z", "GetShouldRenderAsCluster_Lcom_google_maps_android_clustering_Cluster_Handler")]
		protected virtual unsafe bool ShouldRenderAsCluster (global::Android.Gms.Maps.Utils.Clustering.ICluster cluster)
		{
			// With the default MinClusterSize of 4, a cluster of 3 items draws three item markers
			// and a cluster of 4 draws one cluster marker. A MinClusterSize of 1 or less draws
			// every cluster as a cluster, even a single item.
			return cluster.Size >= MinClusterSize;
		}

		// The marker of an item gets the item's title and snippet.
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer']/method[@name='onBeforeClusterItemRendered' and count(parameter)=2 and parameter[1][@type='T'] and parameter[2][@type='com.google.android.gms.maps.model.MarkerOptions']]"
		[Register ("onBeforeClusterItemRendered", "(Lcom/google/maps/android/clustering/ClusterItem;Lcom/google/android/gms/maps/model/MarkerOptions;)V", "GetOnBeforeClusterItemRendered_Lcom_google_maps_android_clustering_ClusterItem_Lcom_google_android_gms_maps_model_MarkerOptions_Handler")]
		protected virtual unsafe void OnBeforeClusterItemRendered (global::Java.Lang.Object item, global::Android.Gms.Maps.Model.MarkerOptions markerOptions)
		{
			// Objects that are not IClusterItem leave the options holding only the position set by
			// OnClustersChanged.
			if (item is global::Android.Gms.Maps.Utils.Clustering.IClusterItem i)
				markerOptions.SetTitle (i.Title).SetSnippet (i.Snippet);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer']/method[@name='onBeforeClusterRendered' and count(parameter)=2 and parameter[1][@type='com.google.maps.android.clustering.Cluster&lt;T&gt;'] and parameter[2][@type='com.google.android.gms.maps.model.MarkerOptions']]"
		[Register ("onBeforeClusterRendered", "(Lcom/google/maps/android/clustering/Cluster;Lcom/google/android/gms/maps/model/MarkerOptions;)V", "GetOnBeforeClusterRendered_Lcom_google_maps_android_clustering_Cluster_Lcom_google_android_gms_maps_model_MarkerOptions_Handler")]
		protected virtual unsafe void OnBeforeClusterRendered (global::Android.Gms.Maps.Utils.Clustering.ICluster cluster, global::Android.Gms.Maps.Model.MarkerOptions markerOptions)
		{
			// Every cluster gets the map's default marker icon, whatever its size; a subclass
			// overrides this to draw something else.
			markerOptions.SetIcon (global::Android.Gms.Maps.Model.BitmapDescriptorFactory.DefaultMarker ());
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer']/method[@name='onClusterItemRendered' and count(parameter)=2 and parameter[1][@type='T'] and parameter[2][@type='com.google.android.gms.maps.model.Marker']]"
		[Register ("onClusterItemRendered", "(Lcom/google/maps/android/clustering/ClusterItem;Lcom/google/android/gms/maps/model/Marker;)V", "GetOnClusterItemRendered_Lcom_google_maps_android_clustering_ClusterItem_Lcom_google_android_gms_maps_model_Marker_Handler")]
		protected virtual unsafe void OnClusterItemRendered (global::Java.Lang.Object clusterItem, global::Android.Gms.Maps.Model.Marker marker)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer']/method[@name='onClusterRendered' and count(parameter)=2 and parameter[1][@type='com.google.maps.android.clustering.Cluster&lt;T&gt;'] and parameter[2][@type='com.google.android.gms.maps.model.Marker']]"
		[Register ("onClusterRendered", "(Lcom/google/maps/android/clustering/Cluster;Lcom/google/android/gms/maps/model/Marker;)V", "GetOnClusterRendered_Lcom_google_maps_android_clustering_Cluster_Lcom_google_android_gms_maps_model_Marker_Handler")]
		protected virtual unsafe void OnClusterRendered (global::Android.Gms.Maps.Utils.Clustering.ICluster cluster, global::Android.Gms.Maps.Model.Marker marker)
		{
		}

		// An item's marker that stays: its title and snippet follow the item.
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer']/method[@name='onClusterItemUpdated' and count(parameter)=2 and parameter[1][@type='T'] and parameter[2][@type='com.google.android.gms.maps.model.Marker']]"
		[Register ("onClusterItemUpdated", "(Lcom/google/maps/android/clustering/ClusterItem;Lcom/google/android/gms/maps/model/Marker;)V", "GetOnClusterItemUpdated_Lcom_google_maps_android_clustering_ClusterItem_Lcom_google_android_gms_maps_model_Marker_Handler")]
		protected virtual unsafe void OnClusterItemUpdated (global::Java.Lang.Object item, global::Android.Gms.Maps.Model.Marker marker)
		{
			// Runs when an item keeps its marker between passes. The position is copied as well,
			// so an item that moved keeps the same marker and the marker moves with it.
			if (item is global::Android.Gms.Maps.Utils.Clustering.IClusterItem i) {
				marker.Title = i.Title;
				marker.Snippet = i.Snippet;
				marker.Position = i.Position;
			}
		}

		// A cluster's marker that stays: it stays where the cluster is.
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer']/method[@name='onClusterUpdated' and count(parameter)=2 and parameter[1][@type='com.google.maps.android.clustering.Cluster&lt;T&gt;'] and parameter[2][@type='com.google.android.gms.maps.model.Marker']]"
		[Register ("onClusterUpdated", "(Lcom/google/maps/android/clustering/Cluster;Lcom/google/android/gms/maps/model/Marker;)V", "GetOnClusterUpdated_Lcom_google_maps_android_clustering_Cluster_Lcom_google_android_gms_maps_model_Marker_Handler")]
		protected virtual unsafe void OnClusterUpdated (global::Android.Gms.Maps.Utils.Clustering.ICluster cluster, global::Android.Gms.Maps.Model.Marker marker)
		{
			// The reused marker moves to the new cluster's position, which can differ from the old
			// one even when the two clusters compare equal.
			marker.Position = cluster.Position;
		}

		/// <summary>The marker showing a cluster equal to this one, or null.</summary>
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer']/method[@name='getMarker' and count(parameter)=1 and parameter[1][@type='com.google.maps.android.clustering.Cluster&lt;T&gt;']]"
		[Register ("getMarker", "(Lcom/google/maps/android/clustering/Cluster;)Lcom/google/android/gms/maps/model/Marker;", "GetGetMarker_Lcom_google_maps_android_clustering_Cluster_Handler")]
		public virtual unsafe global::Android.Gms.Maps.Model.Marker? GetMarker (global::Android.Gms.Maps.Utils.Clustering.ICluster cluster)
		{
			// The null check is needed because Dictionary.TryGetValue throws on a null key.
			lock (gate) return cluster != null && clusterMarkers.TryGetValue (cluster, out var m) ? m : null;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer']/method[@name='getMarker' and count(parameter)=1 and parameter[1][@type='T']]"
		[Register ("getMarker", "(Lcom/google/maps/android/clustering/ClusterItem;)Lcom/google/android/gms/maps/model/Marker;", "GetGetMarker_Lcom_google_maps_android_clustering_ClusterItem_Handler")]
		public virtual unsafe global::Android.Gms.Maps.Model.Marker? GetMarker (global::Java.Lang.Object clusterItem)
		{
			// Same null guard as the cluster overload, for the item map.
			lock (gate) return clusterItem != null && itemMarkers.TryGetValue (clusterItem, out var m) ? m : null;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer']/method[@name='getCluster' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.maps.model.Marker']]"
		[Register ("getCluster", "(Lcom/google/android/gms/maps/model/Marker;)Lcom/google/maps/android/clustering/Cluster;", "GetGetCluster_Lcom_google_android_gms_maps_model_Marker_Handler")]
		public virtual unsafe global::Android.Gms.Maps.Utils.Clustering.ICluster? GetCluster (global::Android.Gms.Maps.Model.Marker marker)
		{
			// This is a linear search over the map's values. If no marker matches, FirstOrDefault
			// yields a default pair whose Key is null, so null is returned.
			lock (gate) return clusterMarkers.FirstOrDefault (p => p.Value == marker).Key;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer']/method[@name='getClusterItem' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.maps.model.Marker']]"
		[Register ("getClusterItem", "(Lcom/google/android/gms/maps/model/Marker;)Lcom/google/maps/android/clustering/ClusterItem;", "GetGetClusterItem_Lcom_google_android_gms_maps_model_Marker_Handler")]
		public virtual unsafe global::Java.Lang.Object? GetClusterItem (global::Android.Gms.Maps.Model.Marker marker)
		{
			// Same reverse lookup as GetCluster, over the item markers.
			lock (gate) return itemMarkers.FirstOrDefault (p => p.Value == marker).Key;
		}

		/// <summary>Shows the clusters: markers of equal clusters and items stay, new ones are added, the rest removed.</summary>
		public virtual unsafe void OnClustersChanged (global::System.Collections.ICollection clusters)
		{
			// Without a map no markers can be added. The markers already stored are left as they
			// are.
			if (map == null)
				return;
			// keptClusters and keptItems gather the markers that make up the new state. They
			// replace the stored maps at the end of the pass.
			var keptClusters = new Dictionary<global::Android.Gms.Maps.Utils.Clustering.ICluster, global::Android.Gms.Maps.Model.Marker> ();
			var keptItems = new Dictionary<global::Java.Lang.Object, global::Android.Gms.Maps.Model.Marker> ();
			Dictionary<global::Android.Gms.Maps.Utils.Clustering.ICluster, global::Android.Gms.Maps.Model.Marker> oldClusters;
			Dictionary<global::Java.Lang.Object, global::Android.Gms.Maps.Model.Marker> oldItems;
			// The copies are taken under the lock so that the loop below can run hooks and map
			// calls without holding gate. Entries are removed from the copies as they are matched,
			// so whatever remains afterwards belongs to clusters or items that are gone.
			lock (gate) {
				oldClusters = new Dictionary<global::Android.Gms.Maps.Utils.Clustering.ICluster, global::Android.Gms.Maps.Model.Marker> (clusterMarkers);
				oldItems = new Dictionary<global::Java.Lang.Object, global::Android.Gms.Maps.Model.Marker> (itemMarkers);
			}
			// Entries that are not ICluster are skipped silently.
			foreach (var cluster in clusters.OfType<global::Android.Gms.Maps.Utils.Clustering.ICluster> ()) {
				if (ShouldRenderAsCluster (cluster)) {
					// A cluster equal to one drawn in the previous pass takes over that marker;
					// removing it from the copy keeps the marker from being deleted at the end.
					if (oldClusters.Remove (cluster, out var marker)) {
						// Removing before re-adding replaces the stored key object with the new
						// cluster instance. A plain indexer write would keep the old key, and
						// GetCluster would then return the previous pass's cluster.
						lock (gate) { clusterMarkers.Remove (cluster); clusterMarkers [cluster] = marker; }
						keptClusters [cluster] = marker;
						OnClusterUpdated (cluster, marker);
					} else {
						// The position is set before OnBeforeClusterRendered, so a subclass hook
						// can change it or read it.
						var options = new global::Android.Gms.Maps.Model.MarkerOptions ().SetPosition (cluster.Position);
						OnBeforeClusterRendered (cluster, options);
						marker = map.AddMarker (options);
						keptClusters [cluster] = marker;
						// The marker is recorded before OnClusterRendered runs, so GetCluster and
						// GetMarker work inside that hook.
						lock (gate) clusterMarkers [cluster] = marker;
						OnClusterRendered (cluster, marker);
					}
					continue;
				}
				// A cluster below the size threshold draws one marker per item. Items that are not
				// Java.Lang.Object are skipped.
				foreach (var item in cluster.Items.OfType<global::Java.Lang.Object> ()) {
					// Reuse is per item. Suppose 3 items were each drawn alone and are now in a
					// cluster of 5. They get no entry here, so their old markers stay in oldItems
					// and are removed below, while the cluster gets a new marker.
					if (oldItems.Remove (item, out var marker)) {
						keptItems [item] = marker;
						OnClusterItemUpdated (item, marker);
					} else {
						// Falls back to the cluster's position for an item that does not implement
						// IClusterItem.
						var position = (item as global::Android.Gms.Maps.Utils.Clustering.IClusterItem)?.Position ?? cluster.Position;
						var options = new global::Android.Gms.Maps.Model.MarkerOptions ().SetPosition (position);
						OnBeforeClusterItemRendered (item, options);
						marker = map.AddMarker (options);
						keptItems [item] = marker;
						// As with clusters, the marker is recorded before OnClusterItemRendered
						// runs so that lookups work inside the hook.
						lock (gate) itemMarkers [item] = marker;
						OnClusterItemRendered (item, marker);
					}
				}
			}
			// Every marker not claimed this pass is taken off the map, whether it belonged to a
			// cluster or to an item.
			foreach (var gone in oldClusters.Values.Concat (oldItems.Values))
				gone.Remove ();
			// The stored maps are rebuilt from the kept markers only, so no entry points at a
			// marker removed above.
			lock (gate) {
				clusterMarkers.Clear ();
				foreach (var p in keptClusters)
					clusterMarkers [p.Key] = p.Value;
				itemMarkers.Clear ();
				foreach (var p in keptItems)
					itemMarkers [p.Key] = p.Value;
			}
		}

		// ClusterManager's Renderer setter calls this before handing over the listeners. Markers
		// appear only once OnClustersChanged runs.
		public virtual unsafe void OnAdd ()
		{
		}

		/// <summary>Takes this renderer's markers off the map.</summary>
		public virtual unsafe void OnRemove ()
		{
			// The markers are collected and both maps are cleared under the lock. The map calls
			// run afterwards, outside it.
			List<global::Android.Gms.Maps.Model.Marker> markers;
			lock (gate) {
				markers = clusterMarkers.Values.Concat (itemMarkers.Values).ToList ();
				clusterMarkers.Clear ();
				itemMarkers.Clear ();
			}
			foreach (var m in markers)
				m.Remove ();
		}

		// Returns 0 for every size.
		public virtual unsafe int GetClusterTextAppearance (int size) => 0;
		// Returns the same colour value for every cluster size.
		public virtual unsafe int GetColor (int clusterSize) => unchecked ((int) 0xFF0099CC);
		// These setters only store the value; nothing else in this class reads animate or
		// animationDuration.
		public virtual unsafe void SetAnimation (bool animate) => this.animate = animate;
		public virtual unsafe void SetAnimationDuration (long animDurationMs) => animationDuration = animDurationMs;
		// ClusterManager calls these with null on the old renderer when it is replaced, and with
		// its stored listeners on a new one.
		public virtual unsafe void SetOnClusterClickListener (global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterClickListener? listener) => clusterClickListener = listener;
		public virtual unsafe void SetOnClusterInfoWindowClickListener (global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterInfoWindowClickListener? listener) => clusterInfoWindowClickListener = listener;
		public virtual unsafe void SetOnClusterInfoWindowLongClickListener (global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterInfoWindowLongClickListener? listener) { }
		public virtual unsafe void SetOnClusterItemClickListener (global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterItemClickListener? listener) => clusterItemClickListener = listener;
		public virtual unsafe void SetOnClusterItemInfoWindowClickListener (global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterItemInfoWindowClickListener? listener) => clusterItemInfoWindowClickListener = listener;
		public virtual unsafe void SetOnClusterItemInfoWindowLongClickListener (global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterItemInfoWindowLongClickListener? listener) { }

		// A tap on one of this renderer's markers: the cluster's or the item's listener hears it.
		internal bool Click (global::Android.Gms.Maps.Model.Marker marker)
		{
			// Cluster markers are checked first, then item markers. The listener's result is
			// returned, which ClusterManager.OnMarkerClick passes back to the map. A true result
			// tells the map the tap was handled, so its default behaviour for the tap does not
			// run.
			if (GetCluster (marker) is { } cluster)
				return clusterClickListener?.OnClusterClick (cluster) ?? false;
			if (GetClusterItem (marker) is { } item)
				return clusterItemClickListener?.OnClusterItemClick (item) ?? false;
			// The marker belongs to no cluster or item this renderer drew, or no listener is set.
			// The map then keeps its default behaviour for the tap.
			return false;
		}

		// Reached from ClusterManager.OnInfoWindowClick. Since the map expects no result here, a
		// marker with no matching listener is ignored.
		internal void ClickInfoWindow (global::Android.Gms.Maps.Model.Marker marker)
		{
			// The cluster lookup comes first, as in Click, so only one of the two listeners is
			// called.
			if (GetCluster (marker) is { } cluster)
				clusterInfoWindowClickListener?.OnClusterInfoWindowClick (cluster);
			else if (GetClusterItem (marker) is { } item)
				clusterItemInfoWindowClickListener?.OnClusterItemInfoWindowClick (item);
		}
	}
}
