// Part of the android-maps-utils binding: ClusterManager, which groups the map's items into clusters and has
// its renderer show them. The Java library cannot run here, so the members below do that work in managed
// code: the items are kept here and clustered by distance as the library's non-hierarchical distance-based
// algorithms do (items within MaxDistanceBetweenClusteredItems dp of each other at the camera's zoom form one
// cluster), with the distance the app set on its algorithm (100 dp when it set none).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Maps.Utils.Clustering {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.maps.android.clustering']/class[@name='ClusterManager']"
	[global::Android.Runtime.Register ("com/google/maps/android/clustering/ClusterManager", DoNotGenerateAcw=true)]
	[global::Java.Interop.JavaTypeParameters (new string [] {"T extends com.google.maps.android.clustering.ClusterItem"})]
	public partial class ClusterManager : global::Java.Lang.Object, global::Android.Gms.Maps.GoogleMap.IOnCameraIdleListener, global::Android.Gms.Maps.GoogleMap.IOnMarkerClickListener, global::Android.Gms.Maps.GoogleMap.IOnInfoWindowClickListener {

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.maps.android.clustering']/interface[@name='ClusterManager.OnClusterClickListener']"
		[Register ("com/google/maps/android/clustering/ClusterManager$OnClusterClickListener", "", "Android.Gms.Maps.Utils.Clustering.ClusterManager/IOnClusterClickListenerInvoker")]
		[global::Java.Interop.JavaTypeParameters (new string [] {"T extends com.google.maps.android.clustering.ClusterItem"})]
		public partial interface IOnClusterClickListener : IJavaObject, global::Java.Interop.IJavaPeerable {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/interface[@name='ClusterManager.OnClusterClickListener']/method[@name='onClusterClick' and count(parameter)=1 and parameter[1][@type='com.google.maps.android.clustering.Cluster&lt;T&gt;']]"
			[Register ("onClusterClick", "(Lcom/google/maps/android/clustering/Cluster;)Z", "GetOnClusterClick_Lcom_google_maps_android_clustering_Cluster_Handler:Android.Gms.Maps.Utils.Clustering.ClusterManager/IOnClusterClickListenerInvoker, 001_Com")]
			bool OnClusterClick (global::Android.Gms.Maps.Utils.Clustering.ICluster cluster);
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.maps.android.clustering']/interface[@name='ClusterManager.OnClusterInfoWindowClickListener']"
		[Register ("com/google/maps/android/clustering/ClusterManager$OnClusterInfoWindowClickListener", "", "Android.Gms.Maps.Utils.Clustering.ClusterManager/IOnClusterInfoWindowClickListenerInvoker")]
		[global::Java.Interop.JavaTypeParameters (new string [] {"T extends com.google.maps.android.clustering.ClusterItem"})]
		public partial interface IOnClusterInfoWindowClickListener : IJavaObject, global::Java.Interop.IJavaPeerable {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/interface[@name='ClusterManager.OnClusterInfoWindowClickListener']/method[@name='onClusterInfoWindowClick' and count(parameter)=1 and parameter[1][@type='com.google.maps.android.clustering.Cluster&lt;T&gt;']]"
			[Register ("onClusterInfoWindowClick", "(Lcom/google/maps/android/clustering/Cluster;)V", "GetOnClusterInfoWindowClick_Lcom_google_maps_android_clustering_Cluster_Handler:Android.Gms.Maps.Utils.Clustering.ClusterManager/IOnClusterInfoWindowClickListenerInvoker, 001_Com")]
			void OnClusterInfoWindowClick (global::Android.Gms.Maps.Utils.Clustering.ICluster cluster);
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.maps.android.clustering']/interface[@name='ClusterManager.OnClusterInfoWindowLongClickListener']"
		[Register ("com/google/maps/android/clustering/ClusterManager$OnClusterInfoWindowLongClickListener", "", "Android.Gms.Maps.Utils.Clustering.ClusterManager/IOnClusterInfoWindowLongClickListenerInvoker")]
		[global::Java.Interop.JavaTypeParameters (new string [] {"T extends com.google.maps.android.clustering.ClusterItem"})]
		public partial interface IOnClusterInfoWindowLongClickListener : IJavaObject, global::Java.Interop.IJavaPeerable {
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.maps.android.clustering']/interface[@name='ClusterManager.OnClusterItemClickListener']"
		[Register ("com/google/maps/android/clustering/ClusterManager$OnClusterItemClickListener", "", "Android.Gms.Maps.Utils.Clustering.ClusterManager/IOnClusterItemClickListenerInvoker")]
		[global::Java.Interop.JavaTypeParameters (new string [] {"T extends com.google.maps.android.clustering.ClusterItem"})]
		public partial interface IOnClusterItemClickListener : IJavaObject, global::Java.Interop.IJavaPeerable {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/interface[@name='ClusterManager.OnClusterItemClickListener']/method[@name='onClusterItemClick' and count(parameter)=1 and parameter[1][@type='T']]"
			[Register ("onClusterItemClick", "(Lcom/google/maps/android/clustering/ClusterItem;)Z", "GetOnClusterItemClick_Lcom_google_maps_android_clustering_ClusterItem_Handler:Android.Gms.Maps.Utils.Clustering.ClusterManager/IOnClusterItemClickListenerInvoker, 001_Com")]
			bool OnClusterItemClick (global::Java.Lang.Object? item);
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.maps.android.clustering']/interface[@name='ClusterManager.OnClusterItemInfoWindowClickListener']"
		[Register ("com/google/maps/android/clustering/ClusterManager$OnClusterItemInfoWindowClickListener", "", "Android.Gms.Maps.Utils.Clustering.ClusterManager/IOnClusterItemInfoWindowClickListenerInvoker")]
		[global::Java.Interop.JavaTypeParameters (new string [] {"T extends com.google.maps.android.clustering.ClusterItem"})]
		public partial interface IOnClusterItemInfoWindowClickListener : IJavaObject, global::Java.Interop.IJavaPeerable {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/interface[@name='ClusterManager.OnClusterItemInfoWindowClickListener']/method[@name='onClusterItemInfoWindowClick' and count(parameter)=1 and parameter[1][@type='T']]"
			[Register ("onClusterItemInfoWindowClick", "(Lcom/google/maps/android/clustering/ClusterItem;)V", "GetOnClusterItemInfoWindowClick_Lcom_google_maps_android_clustering_ClusterItem_Handler:Android.Gms.Maps.Utils.Clustering.ClusterManager/IOnClusterItemInfoWindowClickListenerInvoker, 001_Com")]
			void OnClusterItemInfoWindowClick (global::Java.Lang.Object? item);
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.maps.android.clustering']/interface[@name='ClusterManager.OnClusterItemInfoWindowLongClickListener']"
		[Register ("com/google/maps/android/clustering/ClusterManager$OnClusterItemInfoWindowLongClickListener", "", "Android.Gms.Maps.Utils.Clustering.ClusterManager/IOnClusterItemInfoWindowLongClickListenerInvoker")]
		[global::Java.Interop.JavaTypeParameters (new string [] {"T extends com.google.maps.android.clustering.ClusterItem"})]
		public partial interface IOnClusterItemInfoWindowLongClickListener : IJavaObject, global::Java.Interop.IJavaPeerable {
		}

		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/clustering/ClusterManager", typeof (ClusterManager));

		internal static IntPtr class_ref {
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

		protected ClusterManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// What the Java object holds: the map, the items, the algorithm's settings, the renderer and the listeners.
		readonly object gate = new object ();
		readonly List<global::Java.Lang.Object> items = new List<global::Java.Lang.Object> ();
		global::Android.Gms.Maps.GoogleMap? map;
		global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm? algorithm;
		global::Android.Gms.Maps.Utils.Clustering.View.IClusterRenderer? renderer;
		IOnClusterClickListener? clusterClickListener;
		IOnClusterItemClickListener? clusterItemClickListener;
		IOnClusterInfoWindowClickListener? clusterInfoWindowClickListener;
		IOnClusterItemInfoWindowClickListener? clusterItemInfoWindowClickListener;
		bool animate = true;
		float? clusteredZoom;

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.maps.android.clustering']/class[@name='ClusterManager']/constructor[@name='ClusterManager' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.google.android.gms.maps.GoogleMap']]"
		[Register (".ctor", "(Landroid/content/Context;Lcom/google/android/gms/maps/GoogleMap;)V", "")]
		public unsafe ClusterManager (global::Android.Content.Context? context, global::Android.Gms.Maps.GoogleMap? map) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Landroid/content/Context;Lcom/google/android/gms/maps/GoogleMap;)V";

			if (((global::Java.Lang.Object) this).Handle == IntPtr.Zero) {
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [2];
					__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
					__args [1] = new JniArgumentValue ((map == null) ? IntPtr.Zero : ((global::Java.Lang.Object) map).Handle);
					var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (context);
					global::System.GC.KeepAlive (map);
				}
			}
			this.map = map;
			// As in the library, a default renderer shows the clusters until the app sets its own.
			if (context != null && map != null)
				Renderer = new global::Android.Gms.Maps.Utils.Clustering.View.DefaultClusterRenderer (context, map, this);
		}

		public virtual unsafe global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm? Algorithm {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/class[@name='ClusterManager']/method[@name='getAlgorithm' and count(parameter)=0]"
			[Register ("getAlgorithm", "()Lcom/google/maps/android/clustering/algo/Algorithm;", "GetGetAlgorithmHandler")]
			get { return algorithm; }
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/class[@name='ClusterManager']/method[@name='setAlgorithm' and count(parameter)=1 and parameter[1][@type='com.google.maps.android.clustering.algo.Algorithm&lt;T&gt;']]"
		[Register ("setAlgorithm", "(Lcom/google/maps/android/clustering/algo/Algorithm;)V", "GetSetAlgorithm_Lcom_google_maps_android_clustering_algo_Algorithm_Handler")]
		public virtual unsafe void SetAlgorithm (global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm? algorithm)
		{
			lock (gate) this.algorithm = algorithm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/class[@name='ClusterManager']/method[@name='setAlgorithm' and count(parameter)=1 and parameter[1][@type='com.google.maps.android.clustering.algo.ScreenBasedAlgorithm&lt;T&gt;']]"
		[Register ("setAlgorithm", "(Lcom/google/maps/android/clustering/algo/ScreenBasedAlgorithm;)V", "GetSetAlgorithm_Lcom_google_maps_android_clustering_algo_ScreenBasedAlgorithm_Handler")]
		public virtual unsafe void SetAlgorithm (global::Com.Google.Maps.Android.Clustering.Algo.IScreenBasedAlgorithm? algorithm)
		{
			lock (gate) this.algorithm = algorithm;
		}

		public virtual unsafe global::Android.Gms.Maps.Utils.Clustering.View.IClusterRenderer? Renderer {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/class[@name='ClusterManager']/method[@name='getRenderer' and count(parameter)=0]"
			[Register ("getRenderer", "()Lcom/google/maps/android/clustering/view/ClusterRenderer;", "GetGetRendererHandler")]
			get { return renderer; }
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/class[@name='ClusterManager']/method[@name='setRenderer' and count(parameter)=1 and parameter[1][@type='com.google.maps.android.clustering.view.ClusterRenderer&lt;T&gt;']]"
			[Register ("setRenderer", "(Lcom/google/maps/android/clustering/view/ClusterRenderer;)V", "GetSetRenderer_Lcom_google_maps_android_clustering_view_ClusterRenderer_Handler")]
			set {
				// The old renderer takes its markers away; the new one gets the listeners and the animation setting.
				renderer?.SetOnClusterClickListener (null);
				renderer?.SetOnClusterItemClickListener (null);
				renderer?.OnRemove ();
				renderer = value;
				if (value == null)
					return;
				value.OnAdd ();
				value.SetOnClusterClickListener (clusterClickListener);
				value.SetOnClusterItemClickListener (clusterItemClickListener);
				value.SetOnClusterInfoWindowClickListener (clusterInfoWindowClickListener);
				value.SetOnClusterItemInfoWindowClickListener (clusterItemInfoWindowClickListener);
				value.SetAnimation (animate);
				Cluster ();
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/class[@name='ClusterManager']/method[@name='setAnimation' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setAnimation", "(Z)V", "GetSetAnimation_ZHandler")]
		public virtual unsafe void SetAnimation (bool animate)
		{
			this.animate = animate;
			renderer?.SetAnimation (animate);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/class[@name='ClusterManager']/method[@name='setOnClusterClickListener' and count(parameter)=1 and parameter[1][@type='com.google.maps.android.clustering.ClusterManager.OnClusterClickListener&lt;T&gt;']]"
		[Register ("setOnClusterClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterClickListener;)V", "GetSetOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_Handler")]
		public virtual unsafe void SetOnClusterClickListener (global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterClickListener? listener)
		{
			clusterClickListener = listener;
			renderer?.SetOnClusterClickListener (listener);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/class[@name='ClusterManager']/method[@name='setOnClusterItemClickListener' and count(parameter)=1 and parameter[1][@type='com.google.maps.android.clustering.ClusterManager.OnClusterItemClickListener&lt;T&gt;']]"
		[Register ("setOnClusterItemClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterItemClickListener;)V", "GetSetOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_Handler")]
		public virtual unsafe void SetOnClusterItemClickListener (global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterItemClickListener? listener)
		{
			clusterItemClickListener = listener;
			renderer?.SetOnClusterItemClickListener (listener);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/class[@name='ClusterManager']/method[@name='addItem' and count(parameter)=1 and parameter[1][@type='T']]"
		[Register ("addItem", "(Lcom/google/maps/android/clustering/ClusterItem;)Z", "GetAddItem_Lcom_google_maps_android_clustering_ClusterItem_Handler")]
		public virtual unsafe bool AddItem (global::Java.Lang.Object? myItem)
		{
			if (myItem is not global::Android.Gms.Maps.Utils.Clustering.IClusterItem)
				return false;
			lock (gate) items.Add (myItem);
			return true;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/class[@name='ClusterManager']/method[@name='addItems' and count(parameter)=1 and parameter[1][@type='java.util.Collection&lt;T&gt;']]"
		[Register ("addItems", "(Ljava/util/Collection;)Z", "GetAddItems_Ljava_util_Collection_Handler")]
		public virtual unsafe bool AddItems (global::System.Collections.ICollection? items)
		{
			bool changed = false;
			foreach (var item in items ?? Array.Empty<object> ())
				changed |= AddItem (item as global::Java.Lang.Object);
			return changed;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/class[@name='ClusterManager']/method[@name='removeItem' and count(parameter)=1 and parameter[1][@type='T']]"
		[Register ("removeItem", "(Lcom/google/maps/android/clustering/ClusterItem;)Z", "GetRemoveItem_Lcom_google_maps_android_clustering_ClusterItem_Handler")]
		public virtual unsafe bool RemoveItem (global::Java.Lang.Object? item)
		{
			lock (gate) return item != null && items.Remove (item);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/class[@name='ClusterManager']/method[@name='clearItems' and count(parameter)=0]"
		[Register ("clearItems", "()V", "GetClearItemsHandler")]
		public virtual unsafe void ClearItems ()
		{
			lock (gate) items.Clear ();
		}

		/// <summary>Groups the items for the camera's zoom and has the renderer show the clusters.</summary>
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/class[@name='ClusterManager']/method[@name='cluster' and count(parameter)=0]"
		[Register ("cluster", "()V", "GetClusterHandler")]
		public virtual unsafe void Cluster ()
		{
			var zoom = map?.CameraPosition?.Zoom ?? 0;
			List<global::Android.Gms.Maps.Utils.Clustering.IClusterItem> snapshot;
			int maxDistance;
			lock (gate) {
				snapshot = items.OfType<global::Android.Gms.Maps.Utils.Clustering.IClusterItem> ().ToList ();
				maxDistance = algorithm?.MaxDistanceBetweenClusteredItems ?? 0;
				clusteredZoom = zoom;
			}
			var clusters = global::Com.Google.Maps.Android.Clustering.Algo.StaticCluster.ByDistance (snapshot, maxDistance > 0 ? maxDistance : DefaultMaxDistance, zoom);
			renderer?.OnClustersChanged (clusters);
		}

		const int DefaultMaxDistance = 100;

		// The camera stopped: the clusters are made again when the zoom changed or the algorithm follows the view.
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/class[@name='ClusterManager']/method[@name='onCameraIdle' and count(parameter)=0]"
		[Register ("onCameraIdle", "()V", "GetOnCameraIdleHandler")]
		public virtual unsafe void OnCameraIdle ()
		{
			var zoom = map?.CameraPosition?.Zoom;
			if (zoom != clusteredZoom || algorithm is global::Com.Google.Maps.Android.Clustering.Algo.IScreenBasedAlgorithm)
				Cluster ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/class[@name='ClusterManager']/method[@name='onMarkerClick' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.maps.model.Marker']]"
		[Register ("onMarkerClick", "(Lcom/google/android/gms/maps/model/Marker;)Z", "GetOnMarkerClick_Lcom_google_android_gms_maps_model_Marker_Handler")]
		public virtual unsafe bool OnMarkerClick (global::Android.Gms.Maps.Model.Marker marker)
		{
			return renderer is global::Android.Gms.Maps.Utils.Clustering.View.DefaultClusterRenderer d && d.Click (marker);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/class[@name='ClusterManager']/method[@name='onInfoWindowClick' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.maps.model.Marker']]"
		[Register ("onInfoWindowClick", "(Lcom/google/android/gms/maps/model/Marker;)V", "GetOnInfoWindowClick_Lcom_google_android_gms_maps_model_Marker_Handler")]
		public virtual unsafe void OnInfoWindowClick (global::Android.Gms.Maps.Model.Marker marker)
		{
			(renderer as global::Android.Gms.Maps.Utils.Clustering.View.DefaultClusterRenderer)?.ClickInfoWindow (marker);
		}

	}
}
