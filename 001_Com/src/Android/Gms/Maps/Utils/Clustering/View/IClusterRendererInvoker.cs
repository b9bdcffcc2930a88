/*
 * Lets managed code drive a Java object that implements
 * com.google.maps.android.clustering.view.ClusterRenderer, and lets Java call back into a managed
 * implementation of the same interface. Outgoing calls go through the public members. Each one
 * looks up a JNI method ID once against the object's runtime class, which the constructor pins in
 * class_ref, then packs its arguments into a stack-allocated JValue array and invokes the Java
 * method on Handle. Incoming calls go the other way: each Get...Handler builds one delegate around
 * a static n_ method and keeps it, and that method finds the managed peer for the Java receiver
 * and forwards the arguments to the matching interface member. Every method-ID lookup needs the
 * class_ref that the constructor sets, and Dispose releases that reference.
 */
namespace Android.Gms.Maps.Utils.Clustering.View;

using System;
using Android.Runtime;
using Java.Interop;

/// <summary>
/// Maps this managed type to the Java interface name, and DoNotGenerateAcw=true means no Java
/// callable wrapper class is produced for it.
/// </summary>
[global::Android.Runtime.Register ("com/google/maps/android/clustering/view/ClusterRenderer", DoNotGenerateAcw=true)]
internal class IClusterRendererInvoker : global::Java.Lang.Object, global::Android.Gms.Maps.Utils.Clustering.View.IClusterRenderer {
	/// <summary>
	/// Shared by all instances and keyed by the Java interface name; its JniPeerType supplies
	/// java_class_ref and its ManagedPeerType is reported as ThresholdType.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/clustering/view/ClusterRenderer", typeof (IClusterRendererInvoker));

	/// <summary>
	/// This is the interface class itself, used only by Validate for the instance check, unlike
	/// class_ref, which holds the concrete class of one wrapped object.
	/// </summary>
	static IntPtr java_class_ref => _members.JniPeerType.PeerReference.Handle;

	/// <summary>
	/// Global reference to the runtime class of the wrapped object, set in the constructor and
	/// cleared in Dispose; every GetMethodID call in this class resolves against it, so calls reach
	/// the implementing class's methods.
	/// </summary>
	IntPtr class_ref;

	public override JniPeerMembers JniPeerMembers => _members;

	/// <summary>
	/// Returns the per-instance runtime class rather than the interface class, so the base
	/// Java.Lang.Object sees the concrete Java class behind this wrapper.
	/// </summary>
	protected override IntPtr ThresholdClass => class_ref;

	protected override global::System.Type ThresholdType => _members.ManagedPeerType;

	/// <summary>
	/// Returns the managed IClusterRenderer for a JNI handle; transfer tells the runtime whether it
	/// takes over the caller's reference or leaves it with the caller.
	/// </summary>
	public static IClusterRenderer? GetObject (IntPtr handle, JniHandleOwnership transfer)
	{
		return global::Java.Lang.Object.GetObject<IClusterRenderer> (handle, transfer);
	}

	/// <summary>
	/// Runs as the argument to the base constructor, so a handle of the wrong Java type is rejected
	/// before the base class takes ownership of it or the constructor body asks for its class.
	/// </summary>
	static IntPtr Validate (IntPtr handle)
	{
		// The check is against the interface, so any Java class implementing ClusterRenderer
		// passes; a handle to some unrelated object instead throws InvalidCastException naming
		// that object's Java class and the interface.
		if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
			throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
					JNIEnv.GetClassNameFromInstance (handle), "com.google.maps.android.clustering.view.ClusterRenderer"));
		return handle;
	}

	/// <summary>
	/// Frees class_ref before the base class releases the object's own handle.
	/// </summary>
	protected override void Dispose (bool disposing)
	{
		if (this.class_ref != IntPtr.Zero)
			JNIEnv.DeleteGlobalRef (this.class_ref);
		// Zeroing after the delete makes a second Dispose skip the delete, so the same global
		// reference is never deleted twice.
		this.class_ref = IntPtr.Zero;
		base.Dispose (disposing);
	}

	/// <summary>
	/// Construction order matters: Validate checks the handle, the base constructor stores it as
	/// Handle, and only then can the body ask for the object's class.
	/// </summary>
	public IClusterRendererInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
	{
		// GetObjectClass yields a local reference, which is not meant to be kept across calls, so
		// it is promoted to a global reference and the local one is freed at once.
		var lref = JNIEnv.GetObjectClass (Handle);
		class_ref = JNIEnv.NewGlobalRef (lref);
		JNIEnv.DeleteLocalRef (lref);
	}

	/// <summary>
	/// Static, so one delegate serves every instance; it stays null until the handler getter below
	/// is first called.
	/// </summary>
	static Delegate? cb_getClusterTextAppearance_I;
#pragma warning disable 0169
	/// <summary>
	/// Creates the delegate around n_GetClusterTextAppearance_I on first use and returns the same
	/// one afterwards; the _JniMarshal_PPI_I cast fixes its shape to match n_: JNIEnv pointer,
	/// receiver pointer, int argument, int result.
	/// </summary>
	static Delegate GetGetClusterTextAppearance_IHandler ()
	{
		if (cb_getClusterTextAppearance_I == null)
			cb_getClusterTextAppearance_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_GetClusterTextAppearance_I);
		return cb_getClusterTextAppearance_I;
	}

	/// <summary>
	/// Entry point for a Java call. It finds the managed peer for native__this with DoNotTransfer
	/// because the JNI caller still owns that reference, forwards size and returns the managed
	/// result as the Java int.
	/// </summary>
	static int n_GetClusterTextAppearance_I (IntPtr jnienv, IntPtr native__this, int size)
	{
		var __this = global::Java.Lang.Object.GetObject<IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.GetClusterTextAppearance (size);
	}
#pragma warning restore 0169

	/// <summary>
	/// Per-instance cache of the JNI method ID; IntPtr.Zero means it has not been looked up yet, so
	/// the lookup cost is paid once per wrapper.
	/// </summary>
	IntPtr id_getClusterTextAppearance_I;
	/// <summary>
	/// Looks up getClusterTextAppearance with signature "(I)I", one int parameter and an int
	/// result, then calls it on Handle with size.
	/// </summary>
	public unsafe int GetClusterTextAppearance (int size)
	{
		if (id_getClusterTextAppearance_I == IntPtr.Zero)
			id_getClusterTextAppearance_I = JNIEnv.GetMethodID (class_ref, "getClusterTextAppearance", "(I)I");
		// One JValue slot per Java parameter, on the stack, so it only lives for the duration of
		// this call.
		JValue* __args = stackalloc JValue [1];
		__args [0] = new JValue (size);
		// The Java int comes back unchanged; if the Java method throws, that surfaces through the
		// JNI call rather than as a return value.
		return JNIEnv.CallIntMethod (Handle, id_getClusterTextAppearance_I, __args);
	}

	static Delegate? cb_getColor_I;
#pragma warning disable 0169
	static Delegate GetGetColor_IHandler ()
	{
		if (cb_getColor_I == null)
			cb_getColor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_GetColor_I);
		return cb_getColor_I;
	}

	/// <summary>
	/// Same receiver lookup as above; clusterSize is forwarded unchanged and the managed int result
	/// goes back to Java.
	/// </summary>
	static int n_GetColor_I (IntPtr jnienv, IntPtr native__this, int clusterSize)
	{
		var __this = global::Java.Lang.Object.GetObject<IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.GetColor (clusterSize);
	}
#pragma warning restore 0169

	IntPtr id_getColor_I;
	/// <summary>
	/// Calls Java getColor with signature "(I)I"; for a cluster of 10 items the call is
	/// getColor(10) and whatever int Java returns is handed back as is.
	/// </summary>
	public unsafe int GetColor (int clusterSize)
	{
		if (id_getColor_I == IntPtr.Zero)
			id_getColor_I = JNIEnv.GetMethodID (class_ref, "getColor", "(I)I");
		JValue* __args = stackalloc JValue [1];
		__args [0] = new JValue (clusterSize);
		return JNIEnv.CallIntMethod (Handle, id_getColor_I, __args);
	}

	static Delegate? cb_onAdd;
#pragma warning disable 0169
	/// <summary>
	/// The _JniMarshal_PP_V shape has only the JNIEnv and receiver pointers and no result, matching
	/// the parameterless void onAdd.
	/// </summary>
	static Delegate GetOnAddHandler ()
	{
		if (cb_onAdd == null)
			cb_onAdd = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnAdd);
		return cb_onAdd;
	}

	/// <summary>
	/// Resolves the managed renderer without taking ownership of native__this and calls its OnAdd.
	/// </summary>
	static void n_OnAdd (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		__this.OnAdd ();
	}
#pragma warning restore 0169

	IntPtr id_onAdd;
	/// <summary>
	/// With no parameters there is no JValue array; the "()V" signature is looked up once and
	/// CallVoidMethod is used without arguments.
	/// </summary>
	public void OnAdd ()
	{
		if (id_onAdd == IntPtr.Zero)
			id_onAdd = JNIEnv.GetMethodID (class_ref, "onAdd", "()V");
		JNIEnv.CallVoidMethod (Handle, id_onAdd);
	}

	static Delegate? cb_onClustersChanged_Ljava_util_Set_;
#pragma warning disable 0169
	static Delegate GetOnClustersChanged_Ljava_util_Set_Handler ()
	{
		if (cb_onClustersChanged_Ljava_util_Set_ == null)
			cb_onClustersChanged_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnClustersChanged_Ljava_util_Set_);
		return cb_onClustersChanged_Ljava_util_Set_;
	}

	/// <summary>
	/// Receives the Java Set as a raw reference along with the receiver.
	/// </summary>
	static void n_OnClustersChanged_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_clusters)
	{
		var __this = global::Java.Lang.Object.GetObject<IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Wraps the Java set as a managed collection with DoNotTransfer, so the reference stays
		// owned by the JNI caller and is not deleted here.
		var clusters = global::Android.Runtime.JavaSet.FromJniHandle (native_clusters, JniHandleOwnership.DoNotTransfer);
		__this.OnClustersChanged (clusters);
	}
#pragma warning restore 0169

	IntPtr id_onClustersChanged_Ljava_util_Set_;
	/// <summary>
	/// Converts the managed collection to a Java set before calling Java onClustersChanged with
	/// signature "(Ljava/util/Set;)V".
	/// </summary>
	public unsafe void OnClustersChanged (global::System.Collections.ICollection clusters)
	{
		if (id_onClustersChanged_Ljava_util_Set_ == IntPtr.Zero)
			id_onClustersChanged_Ljava_util_Set_ = JNIEnv.GetMethodID (class_ref, "onClustersChanged", "(Ljava/util/Set;)V");
		// ToLocalJniHandle returns a local reference that this method owns and must free.
		IntPtr native_clusters = global::Android.Runtime.JavaSet.ToLocalJniHandle (clusters);
		JValue* __args = stackalloc JValue [1];
		__args [0] = new JValue (native_clusters);
		JNIEnv.CallVoidMethod (Handle, id_onClustersChanged_Ljava_util_Set_, __args);
		// The local reference is freed only after the Java call returns, because the Java method
		// reads it during the call; freeing it keeps repeated calls from piling up local
		// references.
		JNIEnv.DeleteLocalRef (native_clusters);
	}

	static Delegate? cb_onRemove;
#pragma warning disable 0169
	static Delegate GetOnRemoveHandler ()
	{
		if (cb_onRemove == null)
			cb_onRemove = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnRemove);
		return cb_onRemove;
	}

	/// <summary>
	/// Same pattern as n_OnAdd: resolve the managed renderer without ownership, then call OnRemove
	/// with no arguments.
	/// </summary>
	static void n_OnRemove (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		__this.OnRemove ();
	}
#pragma warning restore 0169

	IntPtr id_onRemove;
	/// <summary>
	/// Calls the parameterless void onRemove; the "()V" method ID is cached in id_onRemove after
	/// the first call.
	/// </summary>
	public void OnRemove ()
	{
		if (id_onRemove == IntPtr.Zero)
			id_onRemove = JNIEnv.GetMethodID (class_ref, "onRemove", "()V");
		JNIEnv.CallVoidMethod (Handle, id_onRemove);
	}

	static Delegate? cb_setAnimation_Z;
#pragma warning disable 0169
	static Delegate GetSetAnimation_ZHandler ()
	{
		if (cb_setAnimation_Z == null)
			cb_setAnimation_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetAnimation_Z);
		return cb_setAnimation_Z;
	}

	/// <summary>
	/// The boolean argument is forwarded unchanged to the managed SetAnimation.
	/// </summary>
	static void n_SetAnimation_Z (IntPtr jnienv, IntPtr native__this, bool animate)
	{
		var __this = global::Java.Lang.Object.GetObject<IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		__this.SetAnimation (animate);
	}
#pragma warning restore 0169

	IntPtr id_setAnimation_Z;
	/// <summary>
	/// Looks up setAnimation with "(Z)V", where Z is a Java boolean, and passes animate in a single
	/// JValue slot.
	/// </summary>
	public unsafe void SetAnimation (bool animate)
	{
		if (id_setAnimation_Z == IntPtr.Zero)
			id_setAnimation_Z = JNIEnv.GetMethodID (class_ref, "setAnimation", "(Z)V");
		JValue* __args = stackalloc JValue [1];
		__args [0] = new JValue (animate);
		JNIEnv.CallVoidMethod (Handle, id_setAnimation_Z, __args);
	}

	static Delegate? cb_setAnimationDuration_J;
#pragma warning disable 0169
	static Delegate GetSetAnimationDuration_JHandler ()
	{
		if (cb_setAnimationDuration_J == null)
			cb_setAnimationDuration_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJ_V) n_SetAnimationDuration_J);
		return cb_setAnimationDuration_J;
	}

	/// <summary>
	/// animDurationMs arrives as a 64-bit Java long and is forwarded unchanged.
	/// </summary>
	static void n_SetAnimationDuration_J (IntPtr jnienv, IntPtr native__this, long animDurationMs)
	{
		var __this = global::Java.Lang.Object.GetObject<IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		__this.SetAnimationDuration (animDurationMs);
	}
#pragma warning restore 0169

	IntPtr id_setAnimationDuration_J;
	/// <summary>
	/// Uses signature "(J)V" for one Java long; a value such as 300 reaches Java as 300 with no
	/// unit conversion, so the caller supplies milliseconds.
	/// </summary>
	public unsafe void SetAnimationDuration (long animDurationMs)
	{
		if (id_setAnimationDuration_J == IntPtr.Zero)
			id_setAnimationDuration_J = JNIEnv.GetMethodID (class_ref, "setAnimationDuration", "(J)V");
		JValue* __args = stackalloc JValue [1];
		__args [0] = new JValue (animDurationMs);
		JNIEnv.CallVoidMethod (Handle, id_setAnimationDuration_J, __args);
	}

	static Delegate? cb_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_;
#pragma warning disable 0169
	static Delegate GetSetOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_Handler ()
	{
		if (cb_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_ == null)
			cb_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_);
		return cb_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_;
	}

	/// <summary>
	/// Handles a Java call that sets a cluster click listener on a managed renderer.
	/// </summary>
	static void n_SetOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
	{
		var __this = global::Java.Lang.Object.GetObject<IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Finds the managed listener for native_listener without taking ownership, so the Java
		// caller keeps its reference and the managed renderer receives that listener's managed
		// peer.
		var listener = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterClickListener> (native_listener, JniHandleOwnership.DoNotTransfer);
		__this.SetOnClusterClickListener (listener);
	}
#pragma warning restore 0169

	IntPtr id_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_;
	/// <summary>
	/// Passes the listener to Java setOnClusterClickListener; the method ID is looked up once per
	/// wrapper using the nested interface signature.
	/// </summary>
	public unsafe void SetOnClusterClickListener (global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterClickListener listener)
	{
		if (id_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_ == IntPtr.Zero)
			id_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_ = JNIEnv.GetMethodID (class_ref, "setOnClusterClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterClickListener;)V");
		JValue* __args = stackalloc JValue [1];
		// A null listener is sent as IntPtr.Zero, which Java sees as null; a non-null listener
		// must derive from Java.Lang.Object, or the cast throws InvalidCastException before any
		// JNI call.
		__args [0] = new JValue (listener == null ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
		JNIEnv.CallVoidMethod (Handle, id_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_, __args);
	}

	static Delegate? cb_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_;
#pragma warning disable 0169
	static Delegate GetSetOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_Handler ()
	{
		if (cb_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_ == null)
			cb_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_);
		return cb_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_;
	}

	static void n_SetOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
	{
		var __this = global::Java.Lang.Object.GetObject<IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Same ownership rule as the other listener callbacks: the reference stays with the JNI
		// caller.
		var listener = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterInfoWindowClickListener> (native_listener, JniHandleOwnership.DoNotTransfer);
		__this.SetOnClusterInfoWindowClickListener (listener);
	}
#pragma warning restore 0169

	IntPtr id_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_;
	/// <summary>
	/// Sets the info-window click listener through signature
	/// "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterInfoWindowClickListener;)V";
	/// the $ marks the nested Java interface.
	/// </summary>
	public unsafe void SetOnClusterInfoWindowClickListener (global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterInfoWindowClickListener listener)
	{
		if (id_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_ == IntPtr.Zero)
			id_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_ = JNIEnv.GetMethodID (class_ref, "setOnClusterInfoWindowClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterInfoWindowClickListener;)V");
		JValue* __args = stackalloc JValue [1];
		// Same null-to-zero and cast rule as the cluster click listener.
		__args [0] = new JValue (listener == null ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
		JNIEnv.CallVoidMethod (Handle, id_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_, __args);
	}

	static Delegate? cb_setOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_;
#pragma warning disable 0169
	static Delegate GetSetOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_Handler ()
	{
		if (cb_setOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_ == null)
			cb_setOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_);
		return cb_setOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_;
	}

	static void n_SetOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
	{
		var __this = global::Java.Lang.Object.GetObject<IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var listener = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterInfoWindowLongClickListener> (native_listener, JniHandleOwnership.DoNotTransfer);
		__this.SetOnClusterInfoWindowLongClickListener (listener);
	}
#pragma warning restore 0169

	IntPtr id_setOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_;
	/// <summary>
	/// Same pattern for the info-window long-click listener: one JValue holding the listener's
	/// Handle, or zero for null.
	/// </summary>
	public unsafe void SetOnClusterInfoWindowLongClickListener (global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterInfoWindowLongClickListener listener)
	{
		if (id_setOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_ == IntPtr.Zero)
			id_setOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_ = JNIEnv.GetMethodID (class_ref, "setOnClusterInfoWindowLongClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterInfoWindowLongClickListener;)V");
		JValue* __args = stackalloc JValue [1];
		__args [0] = new JValue (listener == null ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
		JNIEnv.CallVoidMethod (Handle, id_setOnClusterInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowLongClickListener_, __args);
	}

	static Delegate? cb_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_;
#pragma warning disable 0169
	static Delegate GetSetOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_Handler ()
	{
		if (cb_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_ == null)
			cb_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_);
		return cb_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_;
	}

	static void n_SetOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
	{
		var __this = global::Java.Lang.Object.GetObject<IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var listener = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterItemClickListener> (native_listener, JniHandleOwnership.DoNotTransfer);
		__this.SetOnClusterItemClickListener (listener);
	}
#pragma warning restore 0169

	IntPtr id_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_;
	/// <summary>
	/// Sets the listener for clicks on single items rather than clusters; null clears it on the
	/// Java side by passing a Java null.
	/// </summary>
	public unsafe void SetOnClusterItemClickListener (global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterItemClickListener listener)
	{
		if (id_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_ == IntPtr.Zero)
			id_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_ = JNIEnv.GetMethodID (class_ref, "setOnClusterItemClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterItemClickListener;)V");
		JValue* __args = stackalloc JValue [1];
		__args [0] = new JValue (listener == null ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
		JNIEnv.CallVoidMethod (Handle, id_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_, __args);
	}

	static Delegate? cb_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_;
#pragma warning disable 0169
	static Delegate GetSetOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_Handler ()
	{
		if (cb_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_ == null)
			cb_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_);
		return cb_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_;
	}

	static void n_SetOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
	{
		var __this = global::Java.Lang.Object.GetObject<IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var listener = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterItemInfoWindowClickListener> (native_listener, JniHandleOwnership.DoNotTransfer);
		__this.SetOnClusterItemInfoWindowClickListener (listener);
	}
#pragma warning restore 0169

	IntPtr id_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_;
	/// <summary>
	/// Same shape as the other setters: method ID cached once per wrapper, one JValue slot holding
	/// the listener's Handle or zero.
	/// </summary>
	public unsafe void SetOnClusterItemInfoWindowClickListener (global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterItemInfoWindowClickListener listener)
	{
		if (id_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_ == IntPtr.Zero)
			id_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_ = JNIEnv.GetMethodID (class_ref, "setOnClusterItemInfoWindowClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterItemInfoWindowClickListener;)V");
		JValue* __args = stackalloc JValue [1];
		__args [0] = new JValue (listener == null ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
		JNIEnv.CallVoidMethod (Handle, id_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_, __args);
	}

	static Delegate? cb_setOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_;
#pragma warning disable 0169
	static Delegate GetSetOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_Handler ()
	{
		if (cb_setOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_ == null)
			cb_setOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_);
		return cb_setOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_;
	}

	static void n_SetOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
	{
		var __this = global::Java.Lang.Object.GetObject<IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var listener = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterItemInfoWindowLongClickListener> (native_listener, JniHandleOwnership.DoNotTransfer);
		__this.SetOnClusterItemInfoWindowLongClickListener (listener);
	}
#pragma warning restore 0169

	IntPtr id_setOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_;
	/// <summary>
	/// Last of the listener setters; like the others it returns nothing and holds no reference to
	/// the listener on the managed side after the call.
	/// </summary>
	public unsafe void SetOnClusterItemInfoWindowLongClickListener (global::Android.Gms.Maps.Utils.Clustering.ClusterManager.IOnClusterItemInfoWindowLongClickListener listener)
	{
		if (id_setOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_ == IntPtr.Zero)
			id_setOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_ = JNIEnv.GetMethodID (class_ref, "setOnClusterItemInfoWindowLongClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterItemInfoWindowLongClickListener;)V");
		JValue* __args = stackalloc JValue [1];
		__args [0] = new JValue (listener == null ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
		JNIEnv.CallVoidMethod (Handle, id_setOnClusterItemInfoWindowLongClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowLongClickListener_, __args);
	}

}
