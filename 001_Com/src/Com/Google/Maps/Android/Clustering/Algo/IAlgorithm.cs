using System;
using Android.Runtime;

namespace Com.Google.Maps.Android.Clustering.Algo {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']"
	[Register ("com/google/maps/android/clustering/algo/Algorithm", "", "Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker")]
	[global::Java.Interop.JavaTypeParameters (new string [] {"T extends com.google.maps.android.clustering.ClusterItem"})]
	public partial interface IAlgorithm : IJavaObject, global::Java.Interop.IJavaPeerable {
		global::System.Collections.ICollection Items {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='getItems' and count(parameter)=0]"
			[Register ("getItems", "()Ljava/util/Collection;", "GetGetItemsHandler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, 001_Com")] get;
		}

		int MaxDistanceBetweenClusteredItems {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='getMaxDistanceBetweenClusteredItems' and count(parameter)=0]"
			[Register ("getMaxDistanceBetweenClusteredItems", "()I", "GetGetMaxDistanceBetweenClusteredItemsHandler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, 001_Com")] get;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='setMaxDistanceBetweenClusteredItems' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setMaxDistanceBetweenClusteredItems", "(I)V", "GetSetMaxDistanceBetweenClusteredItems_IHandler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, 001_Com")] set;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='addItem' and count(parameter)=1 and parameter[1][@type='T']]"
		[Register ("addItem", "(Lcom/google/maps/android/clustering/ClusterItem;)Z", "GetAddItem_Lcom_google_maps_android_clustering_ClusterItem_Handler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, 001_Com")]
		bool AddItem (global::Java.Lang.Object item);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='addItems' and count(parameter)=1 and parameter[1][@type='java.util.Collection&lt;T&gt;']]"
		[Register ("addItems", "(Ljava/util/Collection;)Z", "GetAddItems_Ljava_util_Collection_Handler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, 001_Com")]
		bool AddItems (global::System.Collections.ICollection items);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='clearItems' and count(parameter)=0]"
		[Register ("clearItems", "()V", "GetClearItemsHandler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, 001_Com")]
		void ClearItems ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='getClusters' and count(parameter)=1 and parameter[1][@type='float']]"
		[Register ("getClusters", "(F)Ljava/util/Set;", "GetGetClusters_FHandler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, 001_Com")]
		global::System.Collections.ICollection GetClusters (float zoom);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='lock' and count(parameter)=0]"
		[Register ("lock", "()V", "GetLockHandler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, 001_Com")]
		void Lock ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='removeItem' and count(parameter)=1 and parameter[1][@type='T']]"
		[Register ("removeItem", "(Lcom/google/maps/android/clustering/ClusterItem;)Z", "GetRemoveItem_Lcom_google_maps_android_clustering_ClusterItem_Handler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, 001_Com")]
		bool RemoveItem (global::Java.Lang.Object item);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='removeItems' and count(parameter)=1 and parameter[1][@type='java.util.Collection&lt;T&gt;']]"
		[Register ("removeItems", "(Ljava/util/Collection;)Z", "GetRemoveItems_Ljava_util_Collection_Handler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, 001_Com")]
		bool RemoveItems (global::System.Collections.ICollection items);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='unlock' and count(parameter)=0]"
		[Register ("unlock", "()V", "GetUnlockHandler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, 001_Com")]
		void Unlock ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='updateItem' and count(parameter)=1 and parameter[1][@type='T']]"
		[Register ("updateItem", "(Lcom/google/maps/android/clustering/ClusterItem;)Z", "GetUpdateItem_Lcom_google_maps_android_clustering_ClusterItem_Handler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, 001_Com")]
		bool UpdateItem (global::Java.Lang.Object item);

	}
}
