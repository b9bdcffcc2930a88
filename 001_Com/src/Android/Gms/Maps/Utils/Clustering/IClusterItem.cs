// Part of the android-maps-utils binding that this folder lacked: the ClusterItem interface that map items implement.
using System;
using Android.Runtime;

namespace Android.Gms.Maps.Utils.Clustering {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.maps.android.clustering']/interface[@name='ClusterItem']"
	// An item that can be clustered: its place on the map, the texts of its marker and its stacking order.
	[Register ("com/google/maps/android/clustering/ClusterItem", "", "Android.Gms.Maps.Utils.Clustering.IClusterItemInvoker")]
	public partial interface IClusterItem : IJavaObject, global::Java.Interop.IJavaPeerable {
		global::Android.Gms.Maps.Model.LatLng Position {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/interface[@name='ClusterItem']/method[@name='getPosition' and count(parameter)=0]"
			[Register ("getPosition", "()Lcom/google/android/gms/maps/model/LatLng;", "GetGetPositionHandler:Android.Gms.Maps.Utils.Clustering.IClusterItemInvoker, 001_Com")] get;
		}

		string? Snippet {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/interface[@name='ClusterItem']/method[@name='getSnippet' and count(parameter)=0]"
			[Register ("getSnippet", "()Ljava/lang/String;", "GetGetSnippetHandler:Android.Gms.Maps.Utils.Clustering.IClusterItemInvoker, 001_Com")] get;
		}

		string? Title {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/interface[@name='ClusterItem']/method[@name='getTitle' and count(parameter)=0]"
			[Register ("getTitle", "()Ljava/lang/String;", "GetGetTitleHandler:Android.Gms.Maps.Utils.Clustering.IClusterItemInvoker, 001_Com")] get;
		}

		global::Java.Lang.Float? ZIndex {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering']/interface[@name='ClusterItem']/method[@name='getZIndex' and count(parameter)=0]"
			[Register ("getZIndex", "()Ljava/lang/Float;", "GetGetZIndexHandler:Android.Gms.Maps.Utils.Clustering.IClusterItemInvoker, 001_Com")] get;
		}

	}
}
