/*
 * Extends the distance-based binding with a Java subclass that also implements
 * IScreenBasedAlgorithm, adding a constructor taking two ints and three members for camera
 * changes, a recluster query and view size. It follows the same pattern as its base: its own
 * _members table, managed calls sent to Java by id string, and static n_ callbacks whose delegates
 * are created lazily and cached. Inherited members such as GetClusters still dispatch through the
 * base class's table, since that static field is the one their code refers to.
 */
namespace Com.Google.Maps.Android.Clustering.Algo;

using System;
using global::Android.Runtime;
using Java.Interop;

[global::Android.Runtime.RegisterAttribute("com/google/maps/android/clustering/algo/NonHierarchicalViewBasedAlgorithm", DoNotGenerateAcw=true)]
[global::Java.Interop.JavaTypeParameters(new string[] { "T extends com.google.maps.android.clustering.ClusterItem" })]
public class NonHierarchicalViewBasedAlgorithm : global::Com.Google.Maps.Android.Clustering.Algo.NonHierarchicalDistanceBasedAlgorithm, global::Com.Google.Maps.Android.Clustering.Algo.IScreenBasedAlgorithm {
	// A separate table is needed so that the constructor and the three new members resolve against
	// this Java class instead of the parent.
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/clustering/algo/NonHierarchicalViewBasedAlgorithm", typeof (NonHierarchicalViewBasedAlgorithm));

	internal new static IntPtr class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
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

	protected NonHierarchicalViewBasedAlgorithm (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
	{
	}

	[global::Android.Runtime.RegisterAttribute (".ctor", "(II)V", "")]
	public unsafe NonHierarchicalViewBasedAlgorithm (int gridWidthPx, int gridHeightPx)
		: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// As in the base constructor, an already bound Handle means the Java object exists, so
		// creation is skipped.
		if (Handle != IntPtr.Zero)
			return;

		// Width goes in slot 0 and height in slot 1, matching the (II)V constructor signature, and
		// the same array is given to both creation steps.
		JniArgumentValue* __args = stackalloc JniArgumentValue [2];
		__args [0] = new JniArgumentValue (gridWidthPx);
		__args [1] = new JniArgumentValue (gridHeightPx);
		var __r = _members.InstanceMethods.StartCreateInstance ("(II)V", GetType (), __args);
		SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
		_members.InstanceMethods.FinishCreateInstance ("(II)V", this, __args);
	}

	static Delegate? cb_onCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_;
#pragma warning disable 0169
	static Delegate GetOnCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_Handler ()
	{
		if (cb_onCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_ is null)
			cb_onCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_);
		return cb_onCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_;
	}

	// Java's camera position is wrapped without taking ownership and may be null when Java passes
	// null.
	static void n_OnCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_ (IntPtr jnienv, IntPtr native__this, IntPtr native_cameraPosition)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.NonHierarchicalViewBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var __cameraPosition = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.CameraPosition> (native_cameraPosition, JniHandleOwnership.DoNotTransfer);
		__this.OnCameraChange (__cameraPosition);
	}
#pragma warning restore 0169

	[global::Android.Runtime.RegisterAttribute ("onCameraChange", "(Lcom/google/android/gms/maps/model/CameraPosition;)V", "GetOnCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_Handler")]
	public virtual unsafe void OnCameraChange (global::Android.Gms.Maps.Model.CameraPosition? cameraPosition)
	{
		const string __id = "onCameraChange.(Lcom/google/android/gms/maps/model/CameraPosition;)V";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// The existing handle is passed directly instead of a new local reference, so there is
			// nothing to delete afterwards; a null position becomes IntPtr.Zero.
			__args [0] = new JniArgumentValue ((object?) cameraPosition == null ? IntPtr.Zero : ((global::Java.Lang.Object) cameraPosition).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			// Keeps the position's peer reachable until Java has finished using its handle.
			GC.KeepAlive (cameraPosition);
		}
	}

	static Delegate? cb_shouldReclusterOnMapMovement;
#pragma warning disable 0169
	static Delegate GetShouldReclusterOnMapMovementHandler ()
	{
		if (cb_shouldReclusterOnMapMovement is null)
			cb_shouldReclusterOnMapMovement = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_ShouldReclusterOnMapMovement);
		return cb_shouldReclusterOnMapMovement;
	}

	// Lets Java ask a managed subclass whether map movement should trigger reclustering, returning
	// its answer unchanged.
	static bool n_ShouldReclusterOnMapMovement (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.NonHierarchicalViewBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.ShouldReclusterOnMapMovement ();
	}
#pragma warning restore 0169

	[global::Android.Runtime.RegisterAttribute ("shouldReclusterOnMapMovement", "()Z", "GetShouldReclusterOnMapMovementHandler")]
	public virtual unsafe bool ShouldReclusterOnMapMovement ()
	{
		const string __id = "shouldReclusterOnMapMovement.()Z";
		var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
		return __rm;
	}

	static Delegate? cb_updateViewSize_II;
#pragma warning disable 0169
	static Delegate GetUpdateViewSize_IIHandler ()
	{
		if (cb_updateViewSize_II is null)
			cb_updateViewSize_II = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int>) n_UpdateViewSize_II);
		return cb_updateViewSize_II;
	}

	// Both ints are passed to the managed method in the order Java supplied them.
	static void n_UpdateViewSize_II (IntPtr jnienv, IntPtr native__this, int gridWidth, int gridHeight)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.NonHierarchicalViewBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		__this.UpdateViewSize (gridWidth, gridHeight);
	}
#pragma warning restore 0169

	[global::Android.Runtime.RegisterAttribute ("updateViewSize", "(II)V", "GetUpdateViewSize_IIHandler")]
	public virtual unsafe void UpdateViewSize (int gridWidth, int gridHeight)
	{
		const string __id = "updateViewSize.(II)V";
		// Two slots, width then height, matching the (II)V signature of updateViewSize.
		JniArgumentValue* __args = stackalloc JniArgumentValue [2];
		__args [0] = new JniArgumentValue (gridWidth);
		__args [1] = new JniArgumentValue (gridHeight);
		_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
	}
}
