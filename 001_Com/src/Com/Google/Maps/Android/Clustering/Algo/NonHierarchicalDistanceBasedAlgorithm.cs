/*
 * Exposes a Java clustering-algorithm class to managed code by forwarding each member to the Java
 * method whose name and JNI signature appear in its id string, with all lookups going through the
 * shared static _members table. Calls run in two directions. A managed call packs its arguments
 * into a stackalloc'd JniArgumentValue array, invokes the Java method virtually and wraps any
 * returned handle. A call from Java into a managed subclass enters through a static n_ method,
 * found by the handler name in RegisterAttribute, which recovers the managed peer and calls the
 * overridable member. Each handler builds its delegate once and caches it in a static field.
 */
namespace Com.Google.Maps.Android.Clustering.Algo;

using System;
using System.Collections.Generic;
using global::Android.Runtime;
using Java.Interop;

[global::Android.Runtime.RegisterAttribute("com/google/maps/android/clustering/algo/NonHierarchicalDistanceBasedAlgorithm", DoNotGenerateAcw=true)]
[global::Java.Interop.JavaTypeParameters(new string[] { "T extends com.google.maps.android.clustering.ClusterItem" })]
public class NonHierarchicalDistanceBasedAlgorithm : global::Com.Google.Maps.Android.Clustering.Algo.AbstractAlgorithm {
	// Pairs the JNI class name with the managed type, and every property and invocation below
	// resolves through this table, so the class string must match the Java class exactly or method
	// lookups fail.
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/clustering/algo/NonHierarchicalDistanceBasedAlgorithm", typeof (NonHierarchicalDistanceBasedAlgorithm));

	// Declared with new so that code naming this type gets this class's Java handle rather than
	// the one inherited from AbstractAlgorithm.
	internal new static IntPtr class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	// ThresholdClass and ThresholdType both report this level of the hierarchy, pairing the Java
	// class handle with its managed type for the base peer logic.
	protected override IntPtr ThresholdClass {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	// Wraps an already existing Java object; transfer tells the base whether it takes over, copies
	// or leaves the incoming reference.
	protected NonHierarchicalDistanceBasedAlgorithm (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
	{
	}

	[global::Android.Runtime.RegisterAttribute (".ctor", "()V", "")]
	public unsafe NonHierarchicalDistanceBasedAlgorithm ()
		: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// A nonzero Handle means a derived constructor or activation already bound a Java object,
		// so a second one is not created.
		if (Handle != IntPtr.Zero)
			return;

		// GetType() is passed so that a managed subclass gets its own Java counterpart rather than
		// the plain Java class.
		global::Java.Interop.JniObjectReference __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
		// The local reference is handed to the peer before FinishCreateInstance runs the
		// no-argument Java constructor, so any callback made during construction can already find
		// this managed object.
		SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
		_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
	}

	// Stays null until the runtime first asks for the getItems handler.
	static Delegate? cb_getItems;
#pragma warning disable 0169
	static Delegate GetGetItemsHandler ()
	{
		// Built only once, and the same delegate is returned on every later request.
		if (cb_getItems is null)
			cb_getItems = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetItems);
		return cb_getItems;
	}

	// Entry point when Java calls getItems on an object backed by a managed subclass;
	// DoNotTransfer leaves native__this owned by the caller, and the managed collection is
	// returned as a fresh local reference.
	static IntPtr n_GetItems (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.NonHierarchicalDistanceBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return global::Android.Runtime.JavaCollection.ToLocalJniHandle (__this.Items);
	}
#pragma warning restore 0169

	public override unsafe global::System.Collections.ICollection Items {
		[global::Android.Runtime.RegisterAttribute ("getItems", "()Ljava/util/Collection;", "GetGetItemsHandler")]
		get {
			const string __id = "getItems.()Ljava/util/Collection;";
			// InvokeVirtual dispatches through the Java vtable, so an override in a Java or
			// managed subclass is the one that runs.
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// TransferLocalRef hands the returned local reference to the collection wrapper, which
			// then owns and releases it.
			return global::Android.Runtime.JavaCollection.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		}
	}

	static Delegate? cb_getMaxDistanceBetweenClusteredItems;
#pragma warning disable 0169
	static Delegate GetGetMaxDistanceBetweenClusteredItemsHandler ()
	{
		if (cb_getMaxDistanceBetweenClusteredItems is null)
			cb_getMaxDistanceBetweenClusteredItems = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMaxDistanceBetweenClusteredItems);
		return cb_getMaxDistanceBetweenClusteredItems;
	}

	// Returns the managed property's value straight back to Java as a JNI int.
	static int n_GetMaxDistanceBetweenClusteredItems (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.NonHierarchicalDistanceBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.MaxDistanceBetweenClusteredItems;
	}
#pragma warning restore 0169

	static Delegate? cb_setMaxDistanceBetweenClusteredItems_I;
#pragma warning disable 0169
	static Delegate GetSetMaxDistanceBetweenClusteredItems_IHandler ()
	{
		if (cb_setMaxDistanceBetweenClusteredItems_I is null)
			cb_setMaxDistanceBetweenClusteredItems_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetMaxDistanceBetweenClusteredItems_I);
		return cb_setMaxDistanceBetweenClusteredItems_I;
	}

	// Java's int argument is assigned through the managed setter, so an override of the property
	// also sees writes made from Java.
	static void n_SetMaxDistanceBetweenClusteredItems_I (IntPtr jnienv, IntPtr native__this, int maxDistance)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.NonHierarchicalDistanceBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		__this.MaxDistanceBetweenClusteredItems = maxDistance;
	}
#pragma warning restore 0169

	// The getter and setter are registered separately, each with its own Java method name,
	// signature and handler.
	public override unsafe int MaxDistanceBetweenClusteredItems {
		[global::Android.Runtime.RegisterAttribute ("getMaxDistanceBetweenClusteredItems", "()I", "GetGetMaxDistanceBetweenClusteredItemsHandler")]
		get {
			const string __id = "getMaxDistanceBetweenClusteredItems.()I";
			return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
		}
		[global::Android.Runtime.RegisterAttribute ("setMaxDistanceBetweenClusteredItems", "(I)V", "GetSetMaxDistanceBetweenClusteredItems_IHandler")]
		set {
			const string __id = "setMaxDistanceBetweenClusteredItems.(I)V";
			// One slot is enough because setMaxDistanceBetweenClusteredItems takes a single int.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (value);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}
	}

	static Delegate? cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
#pragma warning disable 0169
	static Delegate GetAddItem_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
	{
		if (cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_ is null)
			cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_AddItem_Lcom_google_maps_android_clustering_ClusterItem_);
		return cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
	}

	static bool n_AddItem_Lcom_google_maps_android_clustering_ClusterItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_item)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.NonHierarchicalDistanceBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// The item is looked up as a plain Java.Lang.Object because the managed signature carries
		// no generic item type.
		var __item = global::Java.Lang.Object.GetObject<Java.Lang.Object> (native_item, JniHandleOwnership.DoNotTransfer);
		bool __ret = __this.AddItem (__item);
		return __ret;
	}
#pragma warning restore 0169

	[global::Android.Runtime.RegisterAttribute ("addItem", "(Lcom/google/maps/android/clustering/ClusterItem;)Z", "GetAddItem_Lcom_google_maps_android_clustering_ClusterItem_Handler")]
	public override unsafe bool AddItem (Java.Lang.Object? item)
	{
		const string __id = "addItem.(Lcom/google/maps/android/clustering/ClusterItem;)Z";
		// Creates a new local reference for the call; for a null item this is IntPtr.Zero, which
		// Java receives as null.
		IntPtr native_item = JNIEnv.ToLocalJniHandle (item);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_item);
			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			return __rm;
		} finally {
			JNIEnv.DeleteLocalRef (native_item);
			GC.KeepAlive (item);
		}
	}

	static Delegate? cb_addItems_Ljava_util_Collection_;
#pragma warning disable 0169
	static Delegate GetAddItems_Ljava_util_Collection_Handler ()
	{
		if (cb_addItems_Ljava_util_Collection_ is null)
			cb_addItems_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_AddItems_Ljava_util_Collection_);
		return cb_addItems_Ljava_util_Collection_;
	}

	static bool n_AddItems_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_items)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.NonHierarchicalDistanceBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Wraps the incoming Java collection without taking ownership, because Java still holds
		// that reference.
		var __items = global::Android.Runtime.JavaCollection.FromJniHandle (native_items, JniHandleOwnership.DoNotTransfer)!;
		bool __ret = __this.AddItems (__items);
		return __ret;
	}
#pragma warning restore 0169

	[global::Android.Runtime.RegisterAttribute ("addItems", "(Ljava/util/Collection;)Z", "GetAddItems_Ljava_util_Collection_Handler")]
	public override unsafe bool AddItems (global::System.Collections.ICollection? items)
	{
		const string __id = "addItems.(Ljava/util/Collection;)Z";
		// Converts the managed collection into a Java collection handle that the finally block
		// must release.
		IntPtr native_items = global::Android.Runtime.JavaCollection.ToLocalJniHandle (items);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_items);
			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			return __rm;
		} finally {
			JNIEnv.DeleteLocalRef (native_items);
			GC.KeepAlive (items);
		}
	}

	static Delegate? cb_clearItems;
#pragma warning disable 0169
	static Delegate GetClearItemsHandler ()
	{
		if (cb_clearItems is null)
			cb_clearItems = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ClearItems);
		return cb_clearItems;
	}

	// Forwards Java's clearItems call to the managed ClearItems so a managed override can take
	// part.
	static void n_ClearItems (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.NonHierarchicalDistanceBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		__this.ClearItems ();
	}
#pragma warning restore 0169

	[global::Android.Runtime.RegisterAttribute ("clearItems", "()V", "GetClearItemsHandler")]
	public override unsafe void ClearItems ()
	{
		const string __id = "clearItems.()V";
		_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
	}

	static Delegate? cb_getClusters_F;
#pragma warning disable 0169
	static Delegate GetGetClusters_FHandler ()
	{
		if (cb_getClusters_F is null)
			cb_getClusters_F = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float, IntPtr>) n_GetClusters_F);
		return cb_getClusters_F;
	}

	// The float zoom is passed unchanged, and the managed result is converted into a new Java Set
	// handle for the caller.
	static IntPtr n_GetClusters_F (IntPtr jnienv, IntPtr native__this, float zoom)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.NonHierarchicalDistanceBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return global::Android.Runtime.JavaSet.ToLocalJniHandle (__this.GetClusters (zoom));
	}
#pragma warning restore 0169

	[global::Android.Runtime.RegisterAttribute ("getClusters", "(F)Ljava/util/Set;", "GetGetClusters_FHandler")]
	public override unsafe global::System.Collections.ICollection GetClusters (float zoom)
	{
		const string __id = "getClusters.(F)Ljava/util/Set;";
		JniArgumentValue* __args = stackalloc JniArgumentValue [1];
		// The single float argument matches the (F) in the signature string.
		__args [0] = new JniArgumentValue (zoom);
		var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
		// The result is wrapped as a set, matching the Java return type Ljava/util/Set; rather
		// than a general collection.
		return global::Android.Runtime.JavaSet.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
	}

	static Delegate? cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
#pragma warning disable 0169
	static Delegate GetRemoveItem_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
	{
		if (cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ is null)
			cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_RemoveItem_Lcom_google_maps_android_clustering_ClusterItem_);
		return cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
	}

	// Same conversion as the addItem callback, passing a possibly null item on to RemoveItem.
	static bool n_RemoveItem_Lcom_google_maps_android_clustering_ClusterItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_item)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.NonHierarchicalDistanceBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var __item = global::Java.Lang.Object.GetObject<Java.Lang.Object> (native_item, JniHandleOwnership.DoNotTransfer);
		bool __ret = __this.RemoveItem (__item);
		return __ret;
	}
#pragma warning restore 0169

	[global::Android.Runtime.RegisterAttribute ("removeItem", "(Lcom/google/maps/android/clustering/ClusterItem;)Z", "GetRemoveItem_Lcom_google_maps_android_clustering_ClusterItem_Handler")]
	public override unsafe bool RemoveItem (Java.Lang.Object? item)
	{
		const string __id = "removeItem.(Lcom/google/maps/android/clustering/ClusterItem;)Z";
		// Like AddItem, the item's local reference is created here and deleted in finally whatever
		// the Java call does.
		IntPtr native_item = JNIEnv.ToLocalJniHandle (item);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_item);
			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			return __rm;
		} finally {
			JNIEnv.DeleteLocalRef (native_item);
			GC.KeepAlive (item);
		}
	}

	static Delegate? cb_removeItems_Ljava_util_Collection_;
#pragma warning disable 0169
	static Delegate GetRemoveItems_Ljava_util_Collection_Handler ()
	{
		if (cb_removeItems_Ljava_util_Collection_ is null)
			cb_removeItems_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_RemoveItems_Ljava_util_Collection_);
		return cb_removeItems_Ljava_util_Collection_;
	}

	// The Java collection is only borrowed for the duration of the managed RemoveItems call.
	static bool n_RemoveItems_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_items)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.NonHierarchicalDistanceBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var __items = global::Android.Runtime.JavaCollection.FromJniHandle (native_items, JniHandleOwnership.DoNotTransfer)!;
		bool __ret = __this.RemoveItems (__items);
		return __ret;
	}
#pragma warning restore 0169

	[global::Android.Runtime.RegisterAttribute ("removeItems", "(Ljava/util/Collection;)Z", "GetRemoveItems_Ljava_util_Collection_Handler")]
	public override unsafe bool RemoveItems (global::System.Collections.ICollection? items)
	{
		const string __id = "removeItems.(Ljava/util/Collection;)Z";
		// For a managed collection that is not already a Java object, the conversion produces a
		// new Java collection, and only the local reference to it is released afterwards.
		IntPtr native_items = global::Android.Runtime.JavaCollection.ToLocalJniHandle (items);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_items);
			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			return __rm;
		} finally {
			JNIEnv.DeleteLocalRef (native_items);
			GC.KeepAlive (items);
		}
	}

	static Delegate? cb_updateItem_Lcom_google_maps_android_clustering_ClusterItem_;
#pragma warning disable 0169
	static Delegate GetUpdateItem_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
	{
		if (cb_updateItem_Lcom_google_maps_android_clustering_ClusterItem_ is null)
			cb_updateItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_UpdateItem_Lcom_google_maps_android_clustering_ClusterItem_);
		return cb_updateItem_Lcom_google_maps_android_clustering_ClusterItem_;
	}

	// Same callback shape as addItem and removeItem, forwarding to the managed UpdateItem.
	static bool n_UpdateItem_Lcom_google_maps_android_clustering_ClusterItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_item)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Google.Maps.Android.Clustering.Algo.NonHierarchicalDistanceBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var __item = global::Java.Lang.Object.GetObject<Java.Lang.Object> (native_item, JniHandleOwnership.DoNotTransfer);
		bool __ret = __this.UpdateItem (__item);
		return __ret;
	}
#pragma warning restore 0169

	[global::Android.Runtime.RegisterAttribute ("updateItem", "(Lcom/google/maps/android/clustering/ClusterItem;)Z", "GetUpdateItem_Lcom_google_maps_android_clustering_ClusterItem_Handler")]
	public override unsafe bool UpdateItem (Java.Lang.Object? item)
	{
		const string __id = "updateItem.(Lcom/google/maps/android/clustering/ClusterItem;)Z";
		// The item travels by local reference, which the finally block releases after the boolean
		// result is read.
		IntPtr native_item = JNIEnv.ToLocalJniHandle (item);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_item);
			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			return __rm;
		} finally {
			JNIEnv.DeleteLocalRef (native_item);
			GC.KeepAlive (item);
		}
	}
}
