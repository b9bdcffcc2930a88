/*
 * Lets managed code call a Java object that implements the clustering Algorithm interface, and
 * lets Java call a managed implementation of that interface. For outgoing calls, each member looks
 * up and caches a JNI method ID on the object's runtime class, packs its arguments into JValue
 * slots, and calls through JNIEnv on Handle. Any local references made for arguments are deleted
 * once the call returns. For incoming calls, each static n_ method finds the managed IAlgorithm
 * behind the Java this pointer and forwards to it. Each Get...Handler method builds its n_
 * delegate once and keeps it in a static field.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Maps.Android.Clustering.Algo {
	/// <summary>
	/// DoNotGenerateAcw=true means no Java wrapper class is generated for this type; it binds to
	/// the Java interface named in the attribute.
	/// </summary>
	[global::Android.Runtime.Register ("com/google/maps/android/clustering/algo/Algorithm", DoNotGenerateAcw=true)]
	internal class IAlgorithmInvoker : Java.Lang.Object, global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm {
		/// <summary>
		/// Holds the Java interface type. java_class_ref reads its class handle, which Validate
		/// checks instances against. ManagedPeerType feeds ThresholdType.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/clustering/algo/Algorithm", typeof (IAlgorithmInvoker));
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Gives the Java.Interop runtime the shared per-type member cache.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Returns the runtime class of the wrapped object, not the interface class held in
		/// _members.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to the wrapped object's own class, set in the constructor and released
		/// in Dispose. Every instance method ID below is looked up on this class, so those ID
		/// fields are per instance rather than static.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Hides the base GetObject so callers get the result typed as IAlgorithm. transfer decides
		/// whether the wrapper takes over freeing the handle.
		/// </summary>
		public static new global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm? GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor so that a handle whose object does not implement the
		/// Algorithm interface throws InvalidCastException before any wrapper exists. The message
		/// names the object's actual Java class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException ("Unable to convert instance of type '" + JNIEnv.GetClassNameFromInstance (handle) + "' to type 'com.google.maps.android.clustering.algo.Algorithm'.");
			return handle;
		}

		/// <summary>
		/// Deletes the class global reference only if one is held, then zeroes it so a second
		/// Dispose does not delete it again. The base class then releases the object handle.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Validate runs in the base-constructor argument, so Handle is already set when the body
		/// runs.
		/// </summary>
		public IAlgorithmInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that is valid only in the current JNI
			// frame. It is promoted to a global reference so class_ref outlives this call, and the
			// local one is deleted so it does not fill the local reference table.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Null until Java first needs the getItems callback; the delegate is then built once and
		/// reused.
		/// </summary>
		static Delegate? cb_getItems;
		static Delegate GetGetItemsHandler ()
		{
			if (cb_getItems == null)
				cb_getItems = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetItems);
			return cb_getItems;
		}

		/// <summary>
		/// Called from Java with a borrowed this reference (DoNotTransfer), so the managed wrapper
		/// does not free it. The managed collection is turned into a new local JNI handle that
		/// becomes the Java return value.
		/// </summary>
		static IntPtr n_GetItems (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JavaCollection.ToLocalJniHandle (__this.Items);
		}

		/// <summary>
		/// Zero means not yet looked up. The first read fetches the ID for the signature
		/// "()Ljava/util/Collection;" and later reads reuse it.
		/// </summary>
		IntPtr id_getItems;
		public unsafe global::System.Collections.ICollection Items {
			get {
				if (id_getItems == IntPtr.Zero)
					id_getItems = JNIEnv.GetMethodID (class_ref, "getItems", "()Ljava/util/Collection;");
				// TransferLocalRef hands the returned local reference to the collection wrapper,
				// which becomes responsible for freeing it.
				return JavaCollection.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getItems), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getMaxDistanceBetweenClusteredItems;
		static Delegate GetGetMaxDistanceBetweenClusteredItemsHandler ()
		{
			if (cb_getMaxDistanceBetweenClusteredItems == null)
				cb_getMaxDistanceBetweenClusteredItems = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetMaxDistanceBetweenClusteredItems);
			return cb_getMaxDistanceBetweenClusteredItems;
		}

		/// <summary>
		/// Reads the managed property and returns the int as the Java method's result.
		/// </summary>
		static int n_GetMaxDistanceBetweenClusteredItems (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.MaxDistanceBetweenClusteredItems;
		}

		static Delegate? cb_setMaxDistanceBetweenClusteredItems_I;
		static Delegate GetSetMaxDistanceBetweenClusteredItems_IHandler ()
		{
			if (cb_setMaxDistanceBetweenClusteredItems_I == null)
				cb_setMaxDistanceBetweenClusteredItems_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetMaxDistanceBetweenClusteredItems_I);
			return cb_setMaxDistanceBetweenClusteredItems_I;
		}

		/// <summary>
		/// value arrives as a JNI int and is assigned straight to the managed property.
		/// </summary>
		static void n_SetMaxDistanceBetweenClusteredItems_I (IntPtr jnienv, IntPtr native__this, int value)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.MaxDistanceBetweenClusteredItems = value;
		}

		/// <summary>
		/// The getter and setter each cache their own method ID because JNI looks methods up by
		/// name and signature, and "()I" and "(I)V" are different methods.
		/// </summary>
		IntPtr id_getMaxDistanceBetweenClusteredItems;
		IntPtr id_setMaxDistanceBetweenClusteredItems_I;
		public unsafe int MaxDistanceBetweenClusteredItems {
			get {
				if (id_getMaxDistanceBetweenClusteredItems == IntPtr.Zero)
					id_getMaxDistanceBetweenClusteredItems = JNIEnv.GetMethodID (class_ref, "getMaxDistanceBetweenClusteredItems", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getMaxDistanceBetweenClusteredItems);
			}
			set {
				if (id_setMaxDistanceBetweenClusteredItems_I == IntPtr.Zero)
					id_setMaxDistanceBetweenClusteredItems_I = JNIEnv.GetMethodID (class_ref, "setMaxDistanceBetweenClusteredItems", "(I)V");
				// One stack-allocated JValue holds the single int argument. It lives only for the
				// duration of the call, which is all JNI needs.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				JNIEnv.CallVoidMethod (Handle, id_setMaxDistanceBetweenClusteredItems_I, __args);
			}
		}

		static Delegate? cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
		static Delegate GetAddItem_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
		{
			if (cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_ == null)
				cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_AddItem_Lcom_google_maps_android_clustering_ClusterItem_);
			return cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
		}

		/// <summary>
		/// The item reference belongs to the Java caller, so it is wrapped with DoNotTransfer. The
		/// null-forgiving operator only silences the compiler; a null item is passed on to AddItem
		/// unchanged.
		/// </summary>
		static bool n_AddItem_Lcom_google_maps_android_clustering_ClusterItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_item)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var item = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_item, JniHandleOwnership.DoNotTransfer);
			return __this.AddItem (item!);
		}

		IntPtr id_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
		/// <summary>
		/// The JNI signature types the argument as ClusterItem even though the C# parameter is
		/// Java.Lang.Object. The object passed must therefore implement that Java interface for the
		/// call to match.
		/// </summary>
		public unsafe bool AddItem (global::Java.Lang.Object item)
		{
			if (id_addItem_Lcom_google_maps_android_clustering_ClusterItem_ == IntPtr.Zero)
				id_addItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNIEnv.GetMethodID (class_ref, "addItem", "(Lcom/google/maps/android/clustering/ClusterItem;)Z");
			// Makes a fresh local reference for the argument. It is deleted after the call so
			// repeated adds do not pile up local references.
			IntPtr native_item = JNIEnv.ToLocalJniHandle (item);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_item);
			// The bool returned is whatever the Java addItem returns. This wrapper adds no logic
			// of its own.
			bool __ret = JNIEnv.CallBooleanMethod (Handle, id_addItem_Lcom_google_maps_android_clustering_ClusterItem_, __args);
			JNIEnv.DeleteLocalRef (native_item);
			return __ret;
		}

		static Delegate? cb_addItems_Ljava_util_Collection_;
		static Delegate GetAddItems_Ljava_util_Collection_Handler ()
		{
			if (cb_addItems_Ljava_util_Collection_ == null)
				cb_addItems_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_AddItems_Ljava_util_Collection_);
			return cb_addItems_Ljava_util_Collection_;
		}

		/// <summary>
		/// Converts the borrowed java.util.Collection into a managed ICollection view without
		/// taking ownership, then forwards to the managed AddItems.
		/// </summary>
		static bool n_AddItems_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_items)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var items = JavaCollection.FromJniHandle (native_items, JniHandleOwnership.DoNotTransfer);
			return __this.AddItems (items);
		}

		IntPtr id_addItems_Ljava_util_Collection_;
		public unsafe bool AddItems (global::System.Collections.ICollection items)
		{
			if (id_addItems_Ljava_util_Collection_ == IntPtr.Zero)
				id_addItems_Ljava_util_Collection_ = JNIEnv.GetMethodID (class_ref, "addItems", "(Ljava/util/Collection;)Z");
			// Converts the managed collection into a Java collection local reference for the call.
			// It is deleted right after, for the same reason as in AddItem.
			IntPtr native_items = JavaCollection.ToLocalJniHandle (items);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_items);
			bool __ret = JNIEnv.CallBooleanMethod (Handle, id_addItems_Ljava_util_Collection_, __args);
			JNIEnv.DeleteLocalRef (native_items);
			return __ret;
		}

		static Delegate? cb_clearItems;
		static Delegate GetClearItemsHandler ()
		{
			if (cb_clearItems == null)
				cb_clearItems = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ClearItems);
			return cb_clearItems;
		}

		/// <summary>
		/// Forwards a Java clearItems call to the managed implementation; it has no arguments or
		/// result to marshal.
		/// </summary>
		static void n_ClearItems (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ClearItems ();
		}

		IntPtr id_clearItems;
		public unsafe void ClearItems ()
		{
			if (id_clearItems == IntPtr.Zero)
				id_clearItems = JNIEnv.GetMethodID (class_ref, "clearItems", "()V");
			JNIEnv.CallVoidMethod (Handle, id_clearItems);
		}

		static Delegate? cb_getClusters_F;
		static Delegate GetGetClusters_FHandler ()
		{
			if (cb_getClusters_F == null)
				cb_getClusters_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_L) n_GetClusters_F);
			return cb_getClusters_F;
		}

		/// <summary>
		/// zoom arrives as a JNI float. The result is converted with JavaSet rather than
		/// JavaCollection because the Java method returns java.util.Set.
		/// </summary>
		static IntPtr n_GetClusters_F (IntPtr jnienv, IntPtr native__this, float zoom)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JavaSet.ToLocalJniHandle (__this.GetClusters (zoom));
		}

		IntPtr id_getClusters_F;
		/// <summary>
		/// Exposed as ICollection although the Java return type is a Set. The wrapper around the
		/// returned local reference takes ownership through TransferLocalRef.
		/// </summary>
		public unsafe global::System.Collections.ICollection GetClusters (float zoom)
		{
			if (id_getClusters_F == IntPtr.Zero)
				id_getClusters_F = JNIEnv.GetMethodID (class_ref, "getClusters", "(F)Ljava/util/Set;");
			JValue* __args = stackalloc JValue [1];
			// The float is passed unchanged. A zoom value of 0 or a negative value is simply
			// handed to the Java implementation.
			__args [0] = new JValue (zoom);
			return JavaSet.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getClusters_F, __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate? cb_lock;
		static Delegate GetLockHandler ()
		{
			if (cb_lock == null)
				cb_lock = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Lock);
			return cb_lock;
		}

		/// <summary>
		/// Forwards lock with no arguments. Whether lock and unlock must be paired is up to the
		/// implementation on the other side.
		/// </summary>
		static void n_Lock (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Lock ();
		}

		IntPtr id_lock;
		/// <summary>
		/// Calls the Java lock method on the wrapped object. Like every outgoing call here, it
		/// resolves its method ID on first use.
		/// </summary>
		public unsafe void Lock ()
		{
			if (id_lock == IntPtr.Zero)
				id_lock = JNIEnv.GetMethodID (class_ref, "lock", "()V");
			JNIEnv.CallVoidMethod (Handle, id_lock);
		}

		static Delegate? cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
		static Delegate GetRemoveItem_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
		{
			if (cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ == null)
				cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_RemoveItem_Lcom_google_maps_android_clustering_ClusterItem_);
			return cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
		}

		/// <summary>
		/// Same marshalling as the addItem callback: the item is borrowed, wrapped without
		/// transfer, and forwarded.
		/// </summary>
		static bool n_RemoveItem_Lcom_google_maps_android_clustering_ClusterItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_item)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var item = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_item, JniHandleOwnership.DoNotTransfer);
			return __this.RemoveItem (item!);
		}

		IntPtr id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
		/// <summary>
		/// Mirrors AddItem: a local reference is created for the item, used as the single argument,
		/// deleted, and the Java boolean is returned.
		/// </summary>
		public unsafe bool RemoveItem (global::Java.Lang.Object item)
		{
			if (id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ == IntPtr.Zero)
				id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNIEnv.GetMethodID (class_ref, "removeItem", "(Lcom/google/maps/android/clustering/ClusterItem;)Z");
			IntPtr native_item = JNIEnv.ToLocalJniHandle (item);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_item);
			bool __ret = JNIEnv.CallBooleanMethod (Handle, id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_, __args);
			JNIEnv.DeleteLocalRef (native_item);
			return __ret;
		}

		static Delegate? cb_removeItems_Ljava_util_Collection_;
		static Delegate GetRemoveItems_Ljava_util_Collection_Handler ()
		{
			if (cb_removeItems_Ljava_util_Collection_ == null)
				cb_removeItems_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_RemoveItems_Ljava_util_Collection_);
			return cb_removeItems_Ljava_util_Collection_;
		}

		/// <summary>
		/// The Java collection is wrapped with DoNotTransfer, so the managed view does not free a
		/// reference the caller still owns.
		/// </summary>
		static bool n_RemoveItems_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_items)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var items = JavaCollection.FromJniHandle (native_items, JniHandleOwnership.DoNotTransfer);
			return __this.RemoveItems (items);
		}

		IntPtr id_removeItems_Ljava_util_Collection_;
		/// <summary>
		/// Same pattern as AddItems: convert to a temporary local reference, call removeItems,
		/// delete the reference, return the Java result.
		/// </summary>
		public unsafe bool RemoveItems (global::System.Collections.ICollection items)
		{
			if (id_removeItems_Ljava_util_Collection_ == IntPtr.Zero)
				id_removeItems_Ljava_util_Collection_ = JNIEnv.GetMethodID (class_ref, "removeItems", "(Ljava/util/Collection;)Z");
			IntPtr native_items = JavaCollection.ToLocalJniHandle (items);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_items);
			bool __ret = JNIEnv.CallBooleanMethod (Handle, id_removeItems_Ljava_util_Collection_, __args);
			JNIEnv.DeleteLocalRef (native_items);
			return __ret;
		}

		static Delegate? cb_unlock;
		static Delegate GetUnlockHandler ()
		{
			if (cb_unlock == null)
				cb_unlock = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Unlock);
			return cb_unlock;
		}

		/// <summary>
		/// Forwards unlock from Java to the managed object.
		/// </summary>
		static void n_Unlock (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Unlock ();
		}

		IntPtr id_unlock;
		/// <summary>
		/// Calls the Java unlock method on the wrapped object.
		/// </summary>
		public unsafe void Unlock ()
		{
			if (id_unlock == IntPtr.Zero)
				id_unlock = JNIEnv.GetMethodID (class_ref, "unlock", "()V");
			JNIEnv.CallVoidMethod (Handle, id_unlock);
		}

		static Delegate? cb_updateItem_Lcom_google_maps_android_clustering_ClusterItem_;
		static Delegate GetUpdateItem_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
		{
			if (cb_updateItem_Lcom_google_maps_android_clustering_ClusterItem_ == null)
				cb_updateItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_UpdateItem_Lcom_google_maps_android_clustering_ClusterItem_);
			return cb_updateItem_Lcom_google_maps_android_clustering_ClusterItem_;
		}

		/// <summary>
		/// Wraps the borrowed item and returns the managed UpdateItem result to Java as a JNI
		/// boolean.
		/// </summary>
		static bool n_UpdateItem_Lcom_google_maps_android_clustering_ClusterItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_item)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var item = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_item, JniHandleOwnership.DoNotTransfer);
			return __this.UpdateItem (item!);
		}

		IntPtr id_updateItem_Lcom_google_maps_android_clustering_ClusterItem_;
		/// <summary>
		/// The local reference for the item is deleted only after CallBooleanMethod returns, so the
		/// Java side has a valid reference for the whole call.
		/// </summary>
		public unsafe bool UpdateItem (global::Java.Lang.Object item)
		{
			if (id_updateItem_Lcom_google_maps_android_clustering_ClusterItem_ == IntPtr.Zero)
				id_updateItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNIEnv.GetMethodID (class_ref, "updateItem", "(Lcom/google/maps/android/clustering/ClusterItem;)Z");
			IntPtr native_item = JNIEnv.ToLocalJniHandle (item);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_item);
			bool __ret = JNIEnv.CallBooleanMethod (Handle, id_updateItem_Lcom_google_maps_android_clustering_ClusterItem_, __args);
			JNIEnv.DeleteLocalRef (native_item);
			return __ret;
		}

	}
}
