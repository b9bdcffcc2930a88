using System;
using Android.Runtime;

namespace Android.Gms.Maps.Utils.Clustering {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.maps.android.clustering']/class[@name='ClusterManager']"
	[global::Android.Runtime.Register ("com/google/maps/android/clustering/ClusterManager", DoNotGenerateAcw=true)]
	[global::Java.Interop.JavaTypeParameters (new string [] {"T extends com.google.maps.android.clustering.ClusterItem"})]
	public partial class ClusterManager : global::Java.Lang.Object {

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.maps.android.clustering']/interface[@name='ClusterManager.OnClusterClickListener']"
		[Register ("com/google/maps/android/clustering/ClusterManager$OnClusterClickListener", "", "Android.Gms.Maps.Utils.Clustering.ClusterManager/IOnClusterClickListenerInvoker")]
		[global::Java.Interop.JavaTypeParameters (new string [] {"T extends com.google.maps.android.clustering.ClusterItem"})]
		public partial interface IOnClusterClickListener : IJavaObject, global::Java.Interop.IJavaPeerable {
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.maps.android.clustering']/interface[@name='ClusterManager.OnClusterInfoWindowClickListener']"
		[Register ("com/google/maps/android/clustering/ClusterManager$OnClusterInfoWindowClickListener", "", "Android.Gms.Maps.Utils.Clustering.ClusterManager/IOnClusterInfoWindowClickListenerInvoker")]
		[global::Java.Interop.JavaTypeParameters (new string [] {"T extends com.google.maps.android.clustering.ClusterItem"})]
		public partial interface IOnClusterInfoWindowClickListener : IJavaObject, global::Java.Interop.IJavaPeerable {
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
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.maps.android.clustering']/interface[@name='ClusterManager.OnClusterItemInfoWindowClickListener']"
		[Register ("com/google/maps/android/clustering/ClusterManager$OnClusterItemInfoWindowClickListener", "", "Android.Gms.Maps.Utils.Clustering.ClusterManager/IOnClusterItemInfoWindowClickListenerInvoker")]
		[global::Java.Interop.JavaTypeParameters (new string [] {"T extends com.google.maps.android.clustering.ClusterItem"})]
		public partial interface IOnClusterItemInfoWindowClickListener : IJavaObject, global::Java.Interop.IJavaPeerable {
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

	}
}
