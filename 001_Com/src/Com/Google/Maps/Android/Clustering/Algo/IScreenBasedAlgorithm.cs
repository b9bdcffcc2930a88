using System;
using Android.Runtime;

namespace Com.Google.Maps.Android.Clustering.Algo {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='ScreenBasedAlgorithm']"
	[Register ("com/google/maps/android/clustering/algo/ScreenBasedAlgorithm", "", "Com.Google.Maps.Android.Clustering.Algo.IScreenBasedAlgorithmInvoker")]
	[global::Java.Interop.JavaTypeParameters (new string [] {"T extends com.google.maps.android.clustering.ClusterItem"})]
	public partial interface IScreenBasedAlgorithm : global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='ScreenBasedAlgorithm']/method[@name='onCameraChange' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.maps.model.CameraPosition']]"
		[Register ("onCameraChange", "(Lcom/google/android/gms/maps/model/CameraPosition;)V", "GetOnCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_Handler:Com.Google.Maps.Android.Clustering.Algo.IScreenBasedAlgorithmInvoker, 001_Com")]
		void OnCameraChange (global::Android.Gms.Maps.Model.CameraPosition? position);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='ScreenBasedAlgorithm']/method[@name='shouldReclusterOnMapMovement' and count(parameter)=0]"
		[Register ("shouldReclusterOnMapMovement", "()Z", "GetShouldReclusterOnMapMovementHandler:Com.Google.Maps.Android.Clustering.Algo.IScreenBasedAlgorithmInvoker, 001_Com")]
		bool ShouldReclusterOnMapMovement ();

	}
}
