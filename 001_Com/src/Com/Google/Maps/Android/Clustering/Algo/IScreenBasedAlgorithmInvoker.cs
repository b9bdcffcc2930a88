/*
 * Lets managed code drive a Java object that implements the screen-based clustering algorithm
 * through JNI, and lets Java call into a managed implementation of the same interface. Each public
 * member looks up its Java method ID on first use, using the wrapped object's runtime class that
 * the constructor captures in class_ref. It then packs the arguments into a stack-allocated JValue
 * array, makes the call and releases any local references it created. The static n_ methods handle
 * the opposite direction: they resolve the managed peer for a Java `this` and forward to it, and
 * each Get…Handler lazily caches the delegate that wraps one n_ method. class_ref is a
 * per-instance global reference that is created in the constructor and released in Dispose.
 */
using System;
using Android.Runtime;

namespace Com.Google.Maps.Android.Clustering.Algo;

/// <summary>
/// Binds this class to the Java type name ScreenBasedAlgorithm. DoNotGenerateAcw=true tells the
/// build not to emit a Java callable wrapper for it, because it only wraps Java objects that
/// already exist.
/// </summary>
[global::Android.Runtime.Register ("com/google/maps/android/clustering/algo/ScreenBasedAlgorithm", DoNotGenerateAcw=true)]
internal class IScreenBasedAlgorithmInvoker : global::Java.Lang.Object, global::Com.Google.Maps.Android.Clustering.Algo.IScreenBasedAlgorithm {

	/// <summary>
	/// Shared by every instance. It resolves the interface's Java class by name once, and the
	/// JniPeerMembers override exposes it to the runtime.
	/// </summary>
	static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/clustering/algo/ScreenBasedAlgorithm", typeof (IScreenBasedAlgorithmInvoker));

	/// <summary>
	/// The interface class itself, used only by Validate for the instance-of check. The
	/// per-instance class_ref instead holds the concrete class of the wrapped object.
	/// </summary>
	static IntPtr java_class_ref {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	/// <summary>
	/// Returns the per-instance concrete class rather than the interface class, so it matches the
	/// class that every method-ID lookup below uses.
	/// </summary>
	protected override IntPtr ThresholdClass {
		get { return class_ref; }
	}

	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	/// <summary>
	/// Global reference owned by this instance. It stays IntPtr.Zero until the constructor sets it
	/// and returns to IntPtr.Zero after Dispose.
	/// </summary>
	IntPtr class_ref;

	/// <summary>
	/// Returns the managed peer for a raw handle. transfer states whether ownership of that JNI
	/// reference passes to the returned wrapper.
	/// </summary>
	public static IScreenBasedAlgorithm? GetObject (IntPtr handle, JniHandleOwnership transfer)
	{
		return global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.IScreenBasedAlgorithm> (handle, transfer);
	}

	/// <summary>
	/// Runs inside the base constructor's argument list, so it executes before any wrapper state
	/// exists. A handle whose object is not an instance of ScreenBasedAlgorithm throws
	/// InvalidCastException, and the message names the object's actual Java class.
	/// </summary>
	static IntPtr Validate (IntPtr handle)
	{
		if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
			throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
					JNIEnv.GetClassNameFromInstance (handle), "com.google.maps.android.clustering.algo.ScreenBasedAlgorithm"));
		return handle;
	}

	/// <summary>
	/// Deletes the global class reference before base disposal. Zeroing it afterwards means a
	/// second Dispose call skips DeleteGlobalRef instead of freeing the same reference twice.
	/// </summary>
	protected override void Dispose (bool disposing)
	{
		if (this.class_ref != IntPtr.Zero)
			JNIEnv.DeleteGlobalRef (this.class_ref);
		this.class_ref = IntPtr.Zero;
		base.Dispose (disposing);
	}

	/// <summary>
	/// GetObjectClass returns a local reference, which is valid only within the current JNI frame.
	/// It is promoted to a global reference so that later method-ID lookups can use it, and the
	/// local one is then deleted so it does not occupy a slot in the local reference table.
	/// </summary>
	public IScreenBasedAlgorithmInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
	{
		IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
		this.class_ref = JNIEnv.NewGlobalRef (local_ref);
		JNIEnv.DeleteLocalRef (local_ref);
	}

	/// <summary>
	/// Static cache for the native-callback delegate, so every instance shares the one delegate
	/// created on first request.
	/// </summary>
	static Delegate? cb_onCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_;
#pragma warning disable 0169
	/// <summary>
	/// Wraps n_OnCameraChange in a delegate through JNINativeWrapper.CreateDelegate. The cast fixes
	/// its native shape: JNIEnv, this and one object argument, returning void.
	/// </summary>
	static Delegate GetOnCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_Handler ()
	{
		if (cb_onCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_ == null)
			cb_onCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_);
		return cb_onCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_;
	}

	/// <summary>
	/// Java-to-managed entry point. DoNotTransfer leaves both incoming handles owned by the JNI
	/// caller, so neither is released here. The `!` asserts that a managed peer exists for the Java
	/// `this`.
	/// </summary>
	static void n_OnCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_ (IntPtr jnienv, IntPtr native__this, IntPtr native_position)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.IScreenBasedAlgorithm> (native__this, JniHandleOwnership.DoNotTransfer)!;
		var position = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.CameraPosition> (native_position, JniHandleOwnership.DoNotTransfer);
		__this.OnCameraChange (position);
	}
#pragma warning restore 0169

	/// <summary>
	/// Method ID cached per instance. IntPtr.Zero means it has not been looked up yet.
	/// </summary>
	IntPtr id_onCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_;
	/// <summary>
	/// The position is placed directly into the single JValue slot. No new local reference is
	/// created, so unlike AddItem there is nothing to delete after the call.
	/// </summary>
	public unsafe void OnCameraChange (global::Android.Gms.Maps.Model.CameraPosition? position)
	{
		if (id_onCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_ == IntPtr.Zero)
			id_onCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_ = JNIEnv.GetMethodID (class_ref, "onCameraChange", "(Lcom/google/android/gms/maps/model/CameraPosition;)V");
		JValue* __args = stackalloc JValue [1];
		__args [0] = new JValue (position);
		JNIEnv.CallVoidMethod  (Handle, id_onCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_, __args);
	}

	static Delegate? cb_shouldReclusterOnMapMovement;
#pragma warning disable 0169
	static Delegate GetShouldReclusterOnMapMovementHandler ()
	{
		if (cb_shouldReclusterOnMapMovement == null)
			cb_shouldReclusterOnMapMovement = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_ShouldReclusterOnMapMovement);
		return cb_shouldReclusterOnMapMovement;
	}

	/// <summary>
	/// The managed bool result is returned directly as the JNI boolean.
	/// </summary>
	static bool n_ShouldReclusterOnMapMovement (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.IScreenBasedAlgorithm> (native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.ShouldReclusterOnMapMovement ();
	}
#pragma warning restore 0169

	IntPtr id_shouldReclusterOnMapMovement;
	/// <summary>
	/// The "()Z" signature describes a Java method that takes no arguments and returns a boolean,
	/// which CallBooleanMethod converts to bool.
	/// </summary>
	public unsafe bool ShouldReclusterOnMapMovement ()
	{
		if (id_shouldReclusterOnMapMovement == IntPtr.Zero)
			id_shouldReclusterOnMapMovement = JNIEnv.GetMethodID (class_ref, "shouldReclusterOnMapMovement", "()Z");
		return JNIEnv.CallBooleanMethod (Handle, id_shouldReclusterOnMapMovement);
	}

	static Delegate? cb_getItems;
#pragma warning disable 0169
	static Delegate GetGetItemsHandler ()
	{
		if (cb_getItems == null)
			cb_getItems = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetItems);
		return cb_getItems;
	}

	/// <summary>
	/// Converts the managed collection into a new local JNI handle and returns it to the Java
	/// caller, which receives it as the method's result.
	/// </summary>
	static IntPtr n_GetItems (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.IScreenBasedAlgorithm> (native__this, JniHandleOwnership.DoNotTransfer)!;
		return JavaCollection.ToLocalJniHandle (__this.Items);
	}
#pragma warning restore 0169

	IntPtr id_getItems;
	/// <summary>
	/// Every read makes a JNI call and builds a new wrapper, and nothing is cached between reads.
	/// TransferLocalRef hands the returned local reference to that wrapper, so this getter does not
	/// delete it.
	/// </summary>
	public unsafe global::System.Collections.ICollection Items {
		get {
			if (id_getItems == IntPtr.Zero)
				id_getItems = JNIEnv.GetMethodID (class_ref, "getItems", "()Ljava/util/Collection;");
			return JavaCollection.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getItems), JniHandleOwnership.TransferLocalRef);
		}
	}

	static Delegate? cb_getMaxDistanceBetweenClusteredItems;
#pragma warning disable 0169
	static Delegate GetGetMaxDistanceBetweenClusteredItemsHandler ()
	{
		if (cb_getMaxDistanceBetweenClusteredItems == null)
			cb_getMaxDistanceBetweenClusteredItems = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetMaxDistanceBetweenClusteredItems);
		return cb_getMaxDistanceBetweenClusteredItems;
	}

	/// <summary>
	/// The getter and setter map to two separate Java methods, each with its own callback and
	/// delegate cache.
	/// </summary>
	static int n_GetMaxDistanceBetweenClusteredItems (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.IScreenBasedAlgorithm> (native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.MaxDistanceBetweenClusteredItems;
	}
#pragma warning restore 0169

	static Delegate? cb_setMaxDistanceBetweenClusteredItems_I;
#pragma warning disable 0169
	static Delegate GetSetMaxDistanceBetweenClusteredItems_IHandler ()
	{
		if (cb_setMaxDistanceBetweenClusteredItems_I == null)
			cb_setMaxDistanceBetweenClusteredItems_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetMaxDistanceBetweenClusteredItems_I);
		return cb_setMaxDistanceBetweenClusteredItems_I;
	}

	/// <summary>
	/// Receives the raw JNI int and assigns it through the managed property setter of the peer.
	/// </summary>
	static void n_SetMaxDistanceBetweenClusteredItems_I (IntPtr jnienv, IntPtr native__this, int maxDistance)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.IScreenBasedAlgorithm> (native__this, JniHandleOwnership.DoNotTransfer)!;
		__this.MaxDistanceBetweenClusteredItems = maxDistance;
	}
#pragma warning restore 0169

	IntPtr id_getMaxDistanceBetweenClusteredItems;
	IntPtr id_setMaxDistanceBetweenClusteredItems_I;
	/// <summary>
	/// Each accessor keeps its own method ID. Setting the property to 100, for example, calls
	/// setMaxDistanceBetweenClusteredItems(100) with the int passed in a single JValue. Reading it
	/// calls the "()I" getter.
	/// </summary>
	public unsafe int MaxDistanceBetweenClusteredItems {
		get {
			if (id_getMaxDistanceBetweenClusteredItems == IntPtr.Zero)
				id_getMaxDistanceBetweenClusteredItems = JNIEnv.GetMethodID (class_ref, "getMaxDistanceBetweenClusteredItems", "()I");
			return JNIEnv.CallIntMethod (Handle, id_getMaxDistanceBetweenClusteredItems);
		}
		set {
			if (id_setMaxDistanceBetweenClusteredItems_I == IntPtr.Zero)
				id_setMaxDistanceBetweenClusteredItems_I = JNIEnv.GetMethodID (class_ref, "setMaxDistanceBetweenClusteredItems", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (value);
			JNIEnv.CallVoidMethod  (Handle, id_setMaxDistanceBetweenClusteredItems_I, __args);
		}
	}

	static Delegate? cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
#pragma warning disable 0169
	static Delegate GetAddItem_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
	{
		if (cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_ == null)
			cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_AddItem_Lcom_google_maps_android_clustering_ClusterItem_);
		return cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
	}

	/// <summary>
	/// The item is resolved as a plain Java.Lang.Object, matching the managed parameter type. No
	/// check here confirms that it implements ClusterItem.
	/// </summary>
	static bool n_AddItem_Lcom_google_maps_android_clustering_ClusterItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_clusterItem)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.IScreenBasedAlgorithm> (native__this, JniHandleOwnership.DoNotTransfer)!;
		var clusterItem = global::Java.Lang.Object.GetObject<Java.Lang.Object> (native_clusterItem, JniHandleOwnership.DoNotTransfer);
		return __this.AddItem (clusterItem);
	}
#pragma warning restore 0169

	IntPtr id_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
	/// <summary>
	/// ToLocalJniHandle creates a local reference that this method owns. The call's result is
	/// stored in __rm first so the reference can be deleted before returning.
	/// </summary>
	public unsafe bool AddItem (Java.Lang.Object? clusterItem)
	{
		if (id_addItem_Lcom_google_maps_android_clustering_ClusterItem_ == IntPtr.Zero)
			id_addItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNIEnv.GetMethodID (class_ref, "addItem", "(Lcom/google/maps/android/clustering/ClusterItem;)Z");
		IntPtr native_clusterItem = JNIEnv.ToLocalJniHandle (clusterItem);
		JValue* __args = stackalloc JValue [1];
		__args [0] = new JValue (native_clusterItem);
		var __rm = JNIEnv.CallBooleanMethod  (Handle, id_addItem_Lcom_google_maps_android_clustering_ClusterItem_, __args);
		JNIEnv.DeleteLocalRef (native_clusterItem);
		return __rm;
	}

	static Delegate? cb_addItems_Ljava_util_Collection_;
#pragma warning disable 0169
	static Delegate GetAddItems_Ljava_util_Collection_Handler ()
	{
		if (cb_addItems_Ljava_util_Collection_ == null)
			cb_addItems_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_AddItems_Ljava_util_Collection_);
		return cb_addItems_Ljava_util_Collection_;
	}

	/// <summary>
	/// The incoming java.util.Collection is wrapped without taking ownership. The `!` asserts the
	/// wrapper is non-null before it is passed on.
	/// </summary>
	static bool n_AddItems_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_items)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.IScreenBasedAlgorithm> (native__this, JniHandleOwnership.DoNotTransfer)!;
		var items = global::Android.Runtime.JavaCollection.FromJniHandle (native_items, JniHandleOwnership.DoNotTransfer)!;
		return __this.AddItems (items);
	}
#pragma warning restore 0169

	IntPtr id_addItems_Ljava_util_Collection_;
	/// <summary>
	/// The managed collection is turned into a local JNI handle that is owned here and deleted
	/// after the call. The boolean the Java method returns is passed back unchanged.
	/// </summary>
	public unsafe bool AddItems (global::System.Collections.ICollection? items)
	{
		if (id_addItems_Ljava_util_Collection_ == IntPtr.Zero)
			id_addItems_Ljava_util_Collection_ = JNIEnv.GetMethodID (class_ref, "addItems", "(Ljava/util/Collection;)Z");
		IntPtr native_items = JavaCollection.ToLocalJniHandle (items);
		JValue* __args = stackalloc JValue [1];
		__args [0] = new JValue (native_items);
		var __rm = JNIEnv.CallBooleanMethod  (Handle, id_addItems_Ljava_util_Collection_, __args);
		JNIEnv.DeleteLocalRef (native_items);
		return __rm;
	}

	static Delegate? cb_clearItems;
#pragma warning disable 0169
	static Delegate GetClearItemsHandler ()
	{
		if (cb_clearItems == null)
			cb_clearItems = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ClearItems);
		return cb_clearItems;
	}

	/// <summary>
	/// Forwards a Java clearItems call to the managed peer. Nothing is marshalled or returned.
	/// </summary>
	static void n_ClearItems (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.IScreenBasedAlgorithm> (native__this, JniHandleOwnership.DoNotTransfer)!;
		__this.ClearItems ();
	}
#pragma warning restore 0169

	IntPtr id_clearItems;
	/// <summary>
	/// A void call with no arguments, so no JValue array is needed.
	/// </summary>
	public unsafe void ClearItems ()
	{
		if (id_clearItems == IntPtr.Zero)
			id_clearItems = JNIEnv.GetMethodID (class_ref, "clearItems", "()V");
		JNIEnv.CallVoidMethod  (Handle, id_clearItems);
	}

	static Delegate? cb_getClusters_F;
#pragma warning disable 0169
	static Delegate GetGetClusters_FHandler ()
	{
		if (cb_getClusters_F == null)
			cb_getClusters_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_L) n_GetClusters_F);
		return cb_getClusters_F;
	}

	/// <summary>
	/// The float zoom arrives unchanged from Java. The result goes through JavaSet so the returned
	/// handle refers to a java.util.Set, matching the declared "(F)Ljava/util/Set;" return type.
	/// </summary>
	static IntPtr n_GetClusters_F (IntPtr jnienv, IntPtr native__this, float zoom)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.IScreenBasedAlgorithm> (native__this, JniHandleOwnership.DoNotTransfer)!;
		return JavaSet.ToLocalJniHandle (__this.GetClusters (zoom));
	}
#pragma warning restore 0169

	IntPtr id_getClusters_F;
	/// <summary>
	/// A zoom such as 12.5f is passed as a JNI float in one JValue. The returned Set is wrapped
	/// with TransferLocalRef and exposed as an ICollection, and it may be null.
	/// </summary>
	public unsafe global::System.Collections.ICollection? GetClusters (float zoom)
	{
		if (id_getClusters_F == IntPtr.Zero)
			id_getClusters_F = JNIEnv.GetMethodID (class_ref, "getClusters", "(F)Ljava/util/Set;");
		JValue* __args = stackalloc JValue [1];
		__args [0] = new JValue (zoom);
		return JavaSet.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getClusters_F, __args), JniHandleOwnership.TransferLocalRef);
	}

	static Delegate? cb_lock;
#pragma warning disable 0169
	static Delegate GetLockHandler ()
	{
		if (cb_lock == null)
			cb_lock = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Lock);
		return cb_lock;
	}

	/// <summary>
	/// Forwards to the managed Lock. Nothing in this class enforces pairing it with Unlock.
	/// </summary>
	static void n_Lock (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.IScreenBasedAlgorithm> (native__this, JniHandleOwnership.DoNotTransfer)!;
		__this.Lock ();
	}
#pragma warning restore 0169

	IntPtr id_lock;
	/// <summary>
	/// Calls Java lock() and returns immediately. Any locking behaviour belongs to the Java object.
	/// </summary>
	public unsafe void Lock ()
	{
		if (id_lock == IntPtr.Zero)
			id_lock = JNIEnv.GetMethodID (class_ref, "lock", "()V");
		JNIEnv.CallVoidMethod  (Handle, id_lock);
	}

	static Delegate? cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
#pragma warning disable 0169
	static Delegate GetRemoveItem_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
	{
		if (cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ == null)
			cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_RemoveItem_Lcom_google_maps_android_clustering_ClusterItem_);
		return cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
	}

	/// <summary>
	/// Same pattern as AddItem's callback: the item is resolved without taking ownership and the
	/// peer's boolean result is returned to Java.
	/// </summary>
	static bool n_RemoveItem_Lcom_google_maps_android_clustering_ClusterItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_clusterItem)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.IScreenBasedAlgorithm> (native__this, JniHandleOwnership.DoNotTransfer)!;
		var clusterItem = global::Java.Lang.Object.GetObject<Java.Lang.Object> (native_clusterItem, JniHandleOwnership.DoNotTransfer);
		return __this.RemoveItem (clusterItem);
	}
#pragma warning restore 0169

	IntPtr id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
	/// <summary>
	/// Creates a local reference for the item, calls removeItem, then deletes that reference before
	/// returning the stored result.
	/// </summary>
	public unsafe bool RemoveItem (Java.Lang.Object? clusterItem)
	{
		if (id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ == IntPtr.Zero)
			id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNIEnv.GetMethodID (class_ref, "removeItem", "(Lcom/google/maps/android/clustering/ClusterItem;)Z");
		IntPtr native_clusterItem = JNIEnv.ToLocalJniHandle (clusterItem);
		JValue* __args = stackalloc JValue [1];
		__args [0] = new JValue (native_clusterItem);
		var __rm = JNIEnv.CallBooleanMethod  (Handle, id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_, __args);
		JNIEnv.DeleteLocalRef (native_clusterItem);
		return __rm;
	}

	static Delegate? cb_removeItems_Ljava_util_Collection_;
#pragma warning disable 0169
	static Delegate GetRemoveItems_Ljava_util_Collection_Handler ()
	{
		if (cb_removeItems_Ljava_util_Collection_ == null)
			cb_removeItems_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_RemoveItems_Ljava_util_Collection_);
		return cb_removeItems_Ljava_util_Collection_;
	}

	/// <summary>
	/// The incoming collection is wrapped without taking ownership, then passed to the managed
	/// RemoveItems.
	/// </summary>
	static bool n_RemoveItems_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_items)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.IScreenBasedAlgorithm> (native__this, JniHandleOwnership.DoNotTransfer)!;
		var items = global::Android.Runtime.JavaCollection.FromJniHandle (native_items, JniHandleOwnership.DoNotTransfer)!;
		return __this.RemoveItems (items);
	}
#pragma warning restore 0169

	IntPtr id_removeItems_Ljava_util_Collection_;
	/// <summary>
	/// Mirrors AddItems: a local handle for the collection is created, used for one call and
	/// deleted afterwards.
	/// </summary>
	public unsafe bool RemoveItems (global::System.Collections.ICollection? items)
	{
		if (id_removeItems_Ljava_util_Collection_ == IntPtr.Zero)
			id_removeItems_Ljava_util_Collection_ = JNIEnv.GetMethodID (class_ref, "removeItems", "(Ljava/util/Collection;)Z");
		IntPtr native_items = JavaCollection.ToLocalJniHandle (items);
		JValue* __args = stackalloc JValue [1];
		__args [0] = new JValue (native_items);
		var __rm = JNIEnv.CallBooleanMethod  (Handle, id_removeItems_Ljava_util_Collection_, __args);
		JNIEnv.DeleteLocalRef (native_items);
		return __rm;
	}

	static Delegate? cb_unlock;
#pragma warning disable 0169
	static Delegate GetUnlockHandler ()
	{
		if (cb_unlock == null)
			cb_unlock = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Unlock);
		return cb_unlock;
	}

	/// <summary>
	/// Forwards a Java unlock call to the managed peer.
	/// </summary>
	static void n_Unlock (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.IScreenBasedAlgorithm> (native__this, JniHandleOwnership.DoNotTransfer)!;
		__this.Unlock ();
	}
#pragma warning restore 0169

	IntPtr id_unlock;
	/// <summary>
	/// Calls Java unlock() with no arguments, using a method ID looked up against class_ref on
	/// first use.
	/// </summary>
	public unsafe void Unlock ()
	{
		if (id_unlock == IntPtr.Zero)
			id_unlock = JNIEnv.GetMethodID (class_ref, "unlock", "()V");
		JNIEnv.CallVoidMethod  (Handle, id_unlock);
	}

	static Delegate? cb_updateItem_Lcom_google_maps_android_clustering_ClusterItem_;
#pragma warning disable 0169
	static Delegate GetUpdateItem_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
	{
		if (cb_updateItem_Lcom_google_maps_android_clustering_ClusterItem_ == null)
			cb_updateItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_UpdateItem_Lcom_google_maps_android_clustering_ClusterItem_);
		return cb_updateItem_Lcom_google_maps_android_clustering_ClusterItem_;
	}

	/// <summary>
	/// Resolves the updated item as a plain Java.Lang.Object and returns the peer's boolean result
	/// to Java.
	/// </summary>
	static bool n_UpdateItem_Lcom_google_maps_android_clustering_ClusterItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_clusterItem)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.IScreenBasedAlgorithm> (native__this, JniHandleOwnership.DoNotTransfer)!;
		var clusterItem = global::Java.Lang.Object.GetObject<Java.Lang.Object> (native_clusterItem, JniHandleOwnership.DoNotTransfer);
		return __this.UpdateItem (clusterItem);
	}
#pragma warning restore 0169

	IntPtr id_updateItem_Lcom_google_maps_android_clustering_ClusterItem_;
	/// <summary>
	/// As in AddItem and RemoveItem, the argument's local reference is released only after the
	/// boolean result has been captured in __rm.
	/// </summary>
	public unsafe bool UpdateItem (Java.Lang.Object? clusterItem)
	{
		if (id_updateItem_Lcom_google_maps_android_clustering_ClusterItem_ == IntPtr.Zero)
			id_updateItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNIEnv.GetMethodID (class_ref, "updateItem", "(Lcom/google/maps/android/clustering/ClusterItem;)Z");
		IntPtr native_clusterItem = JNIEnv.ToLocalJniHandle (clusterItem);
		JValue* __args = stackalloc JValue [1];
		__args [0] = new JValue (native_clusterItem);
		var __rm = JNIEnv.CallBooleanMethod  (Handle, id_updateItem_Lcom_google_maps_android_clustering_ClusterItem_, __args);
		JNIEnv.DeleteLocalRef (native_clusterItem);
		return __rm;
	}
}
