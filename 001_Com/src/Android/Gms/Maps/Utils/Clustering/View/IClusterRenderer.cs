using System;
using Android.Runtime;

namespace Android.Gms.Maps.Utils.Clustering.View {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.maps.android.clustering.view']/interface[@name='ClusterRenderer']"
	[Register ("com/google/maps/android/clustering/view/ClusterRenderer", "", "Android.Gms.Maps.Utils.Clustering.View.IClusterRendererInvoker")]
	[global::Java.Interop.JavaTypeParameters (new string [] {"T extends com.google.maps.android.clustering.ClusterItem"})]
	public partial interface IClusterRenderer : IJavaObject, global::Java.Interop.IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/interface[@name='ClusterRenderer']/method[@name='getClusterTextAppearance' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("getClusterTextAppearance", "(I)I", "GetGetClusterTextAppearance_IHandler:Android.Gms.Maps.Utils.Clustering.View.IClusterRendererInvoker, 001_Com")]
		int GetClusterTextAppearance (int size);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/interface[@name='ClusterRenderer']/method[@name='getColor' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("getColor", "(I)I", "GetGetColor_IHandler:Android.Gms.Maps.Utils.Clustering.View.IClusterRendererInvoker, 001_Com")]
		int GetColor (int clusterSize);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/interface[@name='ClusterRenderer']/method[@name='onAdd' and count(parameter)=0]"
		[Register ("onAdd", "()V", "GetOnAddHandler:Android.Gms.Maps.Utils.Clustering.View.IClusterRendererInvoker, 001_Com")]
		void OnAdd ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/interface[@name='ClusterRenderer']/method[@name='onClustersChanged' and count(parameter)=1 and parameter[1][@type='java.util.Set&lt;? extends com.google.maps.android.clustering.Cluster&lt;T&gt;&gt;']]"
		[Register ("onClustersChanged", "(Ljava/util/Set;)V", "GetOnClustersChanged_Ljava_util_Set_Handler:Android.Gms.Maps.Utils.Clustering.View.IClusterRendererInvoker, 001_Com")]
		void OnClustersChanged (global::System.Collections.ICollection clusters);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/interface[@name='ClusterRenderer']/method[@name='onRemove' and count(parameter)=0]"
		[Register ("onRemove", "()V", "GetOnRemoveHandler:Android.Gms.Maps.Utils.Clustering.View.IClusterRendererInvoker, 001_Com")]
		void OnRemove ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/interface[@name='ClusterRenderer']/method[@name='setAnimation' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setAnimation", "(Z)V", "GetSetAnimation_ZHandler:Android.Gms.Maps.Utils.Clustering.View.IClusterRendererInvoker, 001_Com")]
		void SetAnimation (bool animate);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/interface[@name='ClusterRenderer']/method[@name='setAnimationDuration' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("setAnimationDuration", "(J)V", "GetSetAnimationDuration_JHandler:Android.Gms.Maps.Utils.Clustering.View.IClusterRendererInvoker, 001_Com")]
		void SetAnimationDuration (long animDurationMs);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/interface[@name='ClusterRenderer']/method[@name='setOnClusterClickListener' and count(parameter)=1 and parameter[1][@type='com.google.maps.android.clustering.ClusterManager.OnClusterClickListener&lt;T&gt;']]"
		[Register ("setOnClusterClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterClickListener;)V", "GetSetOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_Handler:Android.Gms.Maps.Utils.Clustering.View.IClusterRendererInvoker, 001_Com")]
		void SetOnClusterClickListener (global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterClickListener listener);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/interface[@name='ClusterRenderer']/method[@name='setOnClusterInfoWindowClickListener' and count(parameter)=1 and parameter[1][@type='com.google.maps.android.clustering.ClusterManager.OnClusterInfoWindowClickListener&lt;T&gt;']]"
		[Register ("setOnClusterInfoWindowClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterInfoWindowClickListener;)V", "GetSetOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_Handler:Android.Gms.Maps.Utils.Clustering.View.IClusterRendererInvoker, 001_Com")]
		void SetOnClusterInfoWindowClickListener (global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterInfoWindowClickListener listener);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/interface[@name='ClusterRenderer']/method[@name='setOnClusterInfoWindowLongClickListener' and count(parameter)=1 and parameter[1][@type='com.google.maps.android.clustering.ClusterManager.OnClusterInfoWindowLongClickListener&lt;T&gt;']]"
		[Register ("setOnClusterInfoWindowLongClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterInfoWindowLongClickListener;)V", "GetSetOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_Handler:Android.Gms.Maps.Utils.Clustering.View.IClusterRendererInvoker, 001_Com")]
		void SetOnClusterInfoWindowLongClickListener (global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterInfoWindowLongClickListener listener);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/interface[@name='ClusterRenderer']/method[@name='setOnClusterItemClickListener' and count(parameter)=1 and parameter[1][@type='com.google.maps.android.clustering.ClusterManager.OnClusterItemClickListener&lt;T&gt;']]"
		[Register ("setOnClusterItemClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterItemClickListener;)V", "GetSetOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_Handler:Android.Gms.Maps.Utils.Clustering.View.IClusterRendererInvoker, 001_Com")]
		void SetOnClusterItemClickListener (global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterItemClickListener listener);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/interface[@name='ClusterRenderer']/method[@name='setOnClusterItemInfoWindowClickListener' and count(parameter)=1 and parameter[1][@type='com.google.maps.android.clustering.ClusterManager.OnClusterItemInfoWindowClickListener&lt;T&gt;']]"
		[Register ("setOnClusterItemInfoWindowClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterItemInfoWindowClickListener;)V", "GetSetOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_Handler:Android.Gms.Maps.Utils.Clustering.View.IClusterRendererInvoker, 001_Com")]
		void SetOnClusterItemInfoWindowClickListener (global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterItemInfoWindowClickListener listener);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/interface[@name='ClusterRenderer']/method[@name='setOnClusterItemInfoWindowLongClickListener' and count(parameter)=1 and parameter[1][@type='com.google.maps.android.clustering.ClusterManager.OnClusterItemInfoWindowLongClickListener&lt;T&gt;']]"
		[Register ("setOnClusterItemInfoWindowLongClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterItemInfoWindowLongClickListener;)V", "GetSetOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_Handler:Android.Gms.Maps.Utils.Clustering.View.IClusterRendererInvoker, 001_Com")]
		void SetOnClusterItemInfoWindowLongClickListener (global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterItemInfoWindowLongClickListener listener);

	}
}
