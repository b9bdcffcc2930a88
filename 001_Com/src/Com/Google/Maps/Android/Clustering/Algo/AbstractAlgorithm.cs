/*
 * Exposes a Java clustering-algorithm base class to .NET as an abstract managed peer, so C#
 * subclasses can implement it and Java code can call into them. Calls run two ways. The public
 * virtual methods Lock, Unlock and AddItem call the Java implementation through the shared
 * _members table. Each static Get...Handler builds and caches a delegate whose n_ callback finds
 * the managed instance from the JNI handle and forwards to the overridable member. The Register
 * attributes tie each Java method name and signature to a handler name, so those strings must
 * match the handler methods exactly.
 */
using Android.Runtime;
using Java.Interop;
using Java.Lang;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Com.Google.Maps.Android.Clustering.Algo
{
    /// <summary>
    /// The Java class name here and the one passed to _members at the bottom of the class must be
    /// the same string, or lookups resolve a different class from the one registered.
    /// </summary>
    [global::Android.Runtime.Register("com/google/maps/android/clustering/algo/AbstractAlgorithm", DoNotGenerateAcw = true)]
    [global::Java.Interop.JavaTypeParameters(new string[] { "T extends com.google.maps.android.clustering.ClusterItem" })]
    public abstract class AbstractAlgorithm : global::Java.Lang.Object, global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm
    {
        // One cached callback delegate per overridable Java method; each stays null until its
        // Get...Handler is first asked for it, then the same instance is returned on every later
        // lookup.
        static Delegate cb_lock;
        static Delegate cb_unlock;
        static Delegate cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
        static Delegate cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
        static Delegate cb_updateItem_Lcom_google_maps_android_clustering_ClusterItem_;
        static Delegate cb_addItems_Ljava_util_Collection_;
        static Delegate cb_clearItems;
        static Delegate cb_getClusters_F;
        static Delegate cb_removeItems_Ljava_util_Collection_;
        static Delegate cb_getItems;
        static Delegate cb_getMaxDistanceBetweenClusteredItems;
        static Delegate cb_setMaxDistanceBetweenClusteredItems_I;
        // The abstract members have no managed body; Java reaches a subclass's override only
        // through the matching n_ callback named by the handler in the attribute.
        [global::Android.Runtime.Register("removeItem", "(Lcom/google/maps/android/clustering/ClusterItem;)Z", "GetRemoveItem_Lcom_google_maps_android_clustering_ClusterItem_Handler")]
        public abstract bool RemoveItem(global::Java.Lang.Object p0);

        [global::Android.Runtime.Register("updateItem", "(Lcom/google/maps/android/clustering/ClusterItem;)Z", "GetUpdateItem_Lcom_google_maps_android_clustering_ClusterItem_Handler")]
        public abstract bool UpdateItem(global::Java.Lang.Object p0);

        // The Java side passes a java.util.Collection; n_AddItems_Ljava_util_Collection_ wraps it
        // as an ICollection before this is called.
        [global::Android.Runtime.Register("addItems", "(Ljava/util/Collection;)Z", "GetAddItems_Ljava_util_Collection_Handler")]
        public abstract bool AddItems(global::System.Collections.ICollection p0);

        [global::Android.Runtime.Register("clearItems", "()V", "GetClearItemsHandler")]
        public abstract void ClearItems();

        // The float argument crosses unchanged, but the returned collection is converted to a Java
        // Set in n_GetClusters_F, not to a general collection.
        [global::Android.Runtime.Register("getClusters", "(F)Ljava/util/Set;", "GetGetClusters_FHandler")]
        public abstract global::System.Collections.ICollection GetClusters(float p0);

        [global::Android.Runtime.Register("removeItems", "(Ljava/util/Collection;)Z", "GetRemoveItems_Ljava_util_Collection_Handler")]
        public abstract bool RemoveItems(global::System.Collections.ICollection p0);

        // Only the getter carries a Register attribute, so Java's getItems maps onto this
        // property's get accessor.
        public abstract global::System.Collections.ICollection Items
        {
            [global::Android.Runtime.Register("getItems", "()Ljava/util/Collection;", "GetGetItemsHandler")]
            get;
        }

        // Getter and setter are registered as two separate Java methods, one taking no arguments
        // and returning int, the other taking an int and returning nothing; both land on this
        // single property.
        public abstract int MaxDistanceBetweenClusteredItems
        {
            [global::Android.Runtime.Register("getMaxDistanceBetweenClusteredItems", "()I", "GetGetMaxDistanceBetweenClusteredItemsHandler")]
            get;
            [global::Android.Runtime.Register("setMaxDistanceBetweenClusteredItems", "(I)V", "GetSetMaxDistanceBetweenClusteredItems_IHandler")]
            set;
        }
        // JNI handle of the Java class, read from the shared _members table rather than looked up
        // again.
        internal static new IntPtr class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get
            {
                return _members;
            }
        }

        // ThresholdClass and ThresholdType give the Java.Lang.Object base the Java class and
        // managed type this peer is bound to; both come from _members, so they always agree with
        // it.
        protected override IntPtr ThresholdClass
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        protected override global::System.Type ThresholdType
        {
            get
            {
                return _members.ManagedPeerType;
            }
        }

        // Wraps an existing Java object; transfer states whether this peer takes over the given
        // reference or leaves it with the caller.
        protected AbstractAlgorithm(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        // The base call passes a zero handle, so in the normal path a new Java object is created
        // below.
        [global::Android.Runtime.Register(".ctor", "()V", "")]
        public unsafe AbstractAlgorithm() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero Handle here means a Java peer is already attached, so returning early
            // avoids creating a second Java object for the same managed instance.
            if (Handle != IntPtr.Zero)
                return;

            try
            {
                // GetType() passes the runtime type, so a subclass gets a Java instance created
                // for its own type. SetHandle must run before FinishCreateInstance, because that
                // step receives this and needs its handle set. TransferLocalRef hands the local
                // reference from StartCreateInstance over to this peer.
                JniObjectReference __r = _members.InstanceMethods.StartCreateInstance("()V", GetType(), null);
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance("()V", this, null);
            }
            finally
            {
            }
        }

        // Found by the name given in the Register attribute on Lock; the delegate wraps n_Lock so
        // Java can call it.
        private static Delegate GetLockHandler()
        {
            if (cb_lock == null)
                cb_lock = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_Lock);
            return cb_lock;
        }

        // DoNotTransfer leaves the JNI reference to this object with the Java caller. The trailing
        // ! only silences nullability warnings; a missing peer is not checked here.
        static void n_Lock(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Google.Maps.Android.Clustering.Algo.AbstractAlgorithm __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.AbstractAlgorithm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.Lock();
        }

        // Calls Java's lock through virtual dispatch. A subclass override that does not call base
        // skips the Java implementation entirely.
        [global::Android.Runtime.Register("lock", "()V", "GetLockHandler")]
        public virtual unsafe void Lock()
        {
            _members.InstanceMethods.InvokeVirtualVoidMethod("lock.()V", this, null);
        }

        private static Delegate GetUnlockHandler()
        {
            if (cb_unlock == null)
                cb_unlock = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_Unlock);
            return cb_unlock;
        }

        static void n_Unlock(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Google.Maps.Android.Clustering.Algo.AbstractAlgorithm __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.AbstractAlgorithm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.Unlock();
        }

        // Mirrors Lock. Nothing in this class pairs the two calls, so callers must balance them.
        [global::Android.Runtime.Register("unlock", "()V", "GetUnlockHandler")]
        public virtual unsafe void Unlock()
        {
            _members.InstanceMethods.InvokeVirtualVoidMethod("unlock.()V", this, null);
        }

        private static Delegate GetAddItem_Lcom_google_maps_android_clustering_ClusterItem_Handler()
        {
            if (cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_ == null)
                cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_Z)n_AddItem_Lcom_google_maps_android_clustering_ClusterItem_);
            return cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
        }

        // Java-to-managed entry for addItem: resolves this and the item, then calls the virtual
        // AddItem, so a managed override runs when Java calls addItem.
        static bool n_AddItem_Lcom_google_maps_android_clustering_ClusterItem_(IntPtr jnienv, IntPtr native__this, IntPtr native__p0)
        {
            global::Com.Google.Maps.Android.Clustering.Algo.AbstractAlgorithm __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.AbstractAlgorithm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // The item is resolved only as Java.Lang.Object; no ClusterItem type check happens on
            // the managed side.
            global::Java.Lang.Object p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object>(native__p0, JniHandleOwnership.DoNotTransfer)!;
            bool __ret = __this.AddItem(p0);
            return __ret;
        }

        [global::Android.Runtime.Register("addItem", "(Lcom/google/maps/android/clustering/ClusterItem;)Z", "GetAddItem_Lcom_google_maps_android_clustering_ClusterItem_Handler")]
        public virtual unsafe bool AddItem(global::Java.Lang.Object p0)
        {
            // Creates a local JNI reference for the argument; a null p0 is handed to Java as it
            // is, with no check here.
            IntPtr native_p0 = JNIEnv.ToLocalJniHandle(p0);
            try
            {
                // A one-slot argument buffer on the stack, matching the single ClusterItem
                // parameter in the signature string.
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(native_p0);
                bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod("addItem.(Lcom/google/maps/android/clustering/ClusterItem;)Z", this, __args);
                return __rm;
            }
            finally
            {
                // Deleting the local reference keeps repeated calls from piling up references.
                // GC.KeepAlive keeps p0 from being collected before the Java call has returned.
                JNIEnv.DeleteLocalRef(native_p0);
                GC.KeepAlive(p0);
            }
        }

        private static Delegate GetRemoveItem_Lcom_google_maps_android_clustering_ClusterItem_Handler()
        {
            if (cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ == null)
                cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_Z)n_RemoveItem_Lcom_google_maps_android_clustering_ClusterItem_);
            return cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
        }

        // Same shape as the addItem callback, but it forwards to the abstract RemoveItem, so the
        // subclass alone decides the result.
        static bool n_RemoveItem_Lcom_google_maps_android_clustering_ClusterItem_(IntPtr jnienv, IntPtr native__this, IntPtr native__p0)
        {
            global::Com.Google.Maps.Android.Clustering.Algo.AbstractAlgorithm __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.AbstractAlgorithm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            global::Java.Lang.Object p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object>(native__p0, JniHandleOwnership.DoNotTransfer)!;
            bool __ret = __this.RemoveItem(p0);
            return __ret;
        }

        private static Delegate GetUpdateItem_Lcom_google_maps_android_clustering_ClusterItem_Handler()
        {
            if (cb_updateItem_Lcom_google_maps_android_clustering_ClusterItem_ == null)
                cb_updateItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_Z)n_UpdateItem_Lcom_google_maps_android_clustering_ClusterItem_);
            return cb_updateItem_Lcom_google_maps_android_clustering_ClusterItem_;
        }

        // Forwards Java's updateItem to the subclass's UpdateItem and returns its bool unchanged.
        static bool n_UpdateItem_Lcom_google_maps_android_clustering_ClusterItem_(IntPtr jnienv, IntPtr native__this, IntPtr native__p0)
        {
            global::Com.Google.Maps.Android.Clustering.Algo.AbstractAlgorithm __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.AbstractAlgorithm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            global::Java.Lang.Object p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object>(native__p0, JniHandleOwnership.DoNotTransfer)!;
            bool __ret = __this.UpdateItem(p0);
            return __ret;
        }

        private static Delegate GetAddItems_Ljava_util_Collection_Handler()
        {
            if (cb_addItems_Ljava_util_Collection_ == null)
                cb_addItems_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_Z)n_AddItems_Ljava_util_Collection_);
            return cb_addItems_Ljava_util_Collection_;
        }

        static bool n_AddItems_Ljava_util_Collection_(IntPtr jnienv, IntPtr native__this, IntPtr native__p0)
        {
            global::Com.Google.Maps.Android.Clustering.Algo.AbstractAlgorithm __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.AbstractAlgorithm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // The incoming Java collection is wrapped without taking ownership of the reference,
            // which stays with the Java caller.
            global::System.Collections.ICollection p0 = global::Android.Runtime.JavaCollection.FromJniHandle(native__p0, JniHandleOwnership.DoNotTransfer)!;
            bool __ret = __this.AddItems(p0);
            return __ret;
        }

        private static Delegate GetClearItemsHandler()
        {
            if (cb_clearItems == null)
                cb_clearItems = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_ClearItems);
            return cb_clearItems;
        }

        // Forwards Java's clearItems to the subclass with no arguments and no result.
        static void n_ClearItems(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Google.Maps.Android.Clustering.Algo.AbstractAlgorithm __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.AbstractAlgorithm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.ClearItems();
        }

        private static Delegate GetGetClusters_FHandler()
        {
            if (cb_getClusters_F == null)
                cb_getClusters_F = JNINativeWrapper.CreateDelegate((_JniMarshal_PPF_L)n_GetClusters_F);
            return cb_getClusters_F;
        }

        // The float reaches GetClusters unchanged. The returned ICollection is turned into a new
        // local reference to a Java Set, and the Java caller receives it.
        static IntPtr n_GetClusters_F(IntPtr jnienv, IntPtr native__this, float p0)
        {
            global::Com.Google.Maps.Android.Clustering.Algo.AbstractAlgorithm __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.AbstractAlgorithm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            global::System.Collections.ICollection __ret = __this.GetClusters(p0);
            return global::Android.Runtime.JavaSet.ToLocalJniHandle(__ret);
        }

        private static Delegate GetRemoveItems_Ljava_util_Collection_Handler()
        {
            if (cb_removeItems_Ljava_util_Collection_ == null)
                cb_removeItems_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_Z)n_RemoveItems_Ljava_util_Collection_);
            return cb_removeItems_Ljava_util_Collection_;
        }

        // Same wrapping as AddItems: the collection is borrowed, and the bool from the subclass
        // goes back to Java unchanged.
        static bool n_RemoveItems_Ljava_util_Collection_(IntPtr jnienv, IntPtr native__this, IntPtr native__p0)
        {
            global::Com.Google.Maps.Android.Clustering.Algo.AbstractAlgorithm __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.AbstractAlgorithm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            global::System.Collections.ICollection p0 = global::Android.Runtime.JavaCollection.FromJniHandle(native__p0, JniHandleOwnership.DoNotTransfer)!;
            bool __ret = __this.RemoveItems(p0);
            return __ret;
        }

        private static Delegate GetGetItemsHandler()
        {
            if (cb_getItems == null)
                cb_getItems = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetItems);
            return cb_getItems;
        }

        // The Items getter's result is converted to a local reference to a Java collection for the
        // caller.
        static IntPtr n_GetItems(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Google.Maps.Android.Clustering.Algo.AbstractAlgorithm __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.AbstractAlgorithm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            global::System.Collections.ICollection __ret = __this.Items;
            return global::Android.Runtime.JavaCollection.ToLocalJniHandle(__ret);
        }

        private static Delegate GetGetMaxDistanceBetweenClusteredItemsHandler()
        {
            if (cb_getMaxDistanceBetweenClusteredItems == null)
                cb_getMaxDistanceBetweenClusteredItems = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_I)n_GetMaxDistanceBetweenClusteredItems);
            return cb_getMaxDistanceBetweenClusteredItems;
        }

        // The int passes straight through with no conversion. For example, a subclass returning
        // 100 gives Java exactly 100.
        static int n_GetMaxDistanceBetweenClusteredItems(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Google.Maps.Android.Clustering.Algo.AbstractAlgorithm __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.AbstractAlgorithm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            int __ret = __this.MaxDistanceBetweenClusteredItems;
            return __ret;
        }

        private static Delegate GetSetMaxDistanceBetweenClusteredItems_IHandler()
        {
            if (cb_setMaxDistanceBetweenClusteredItems_I == null)
                cb_setMaxDistanceBetweenClusteredItems_I = JNINativeWrapper.CreateDelegate((_JniMarshal_PPI_V)n_SetMaxDistanceBetweenClusteredItems_I);
            return cb_setMaxDistanceBetweenClusteredItems_I;
        }

        // Java's int argument is assigned directly to the property setter, so any range check
        // lives in the subclass.
        static void n_SetMaxDistanceBetweenClusteredItems_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Google.Maps.Android.Clustering.Algo.AbstractAlgorithm __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.AbstractAlgorithm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.MaxDistanceBetweenClusteredItems = p0;
        }

        // Static readonly and set when the class is initialized, so it is ready before any
        // constructor, property or handler above uses it.
        static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers("com/google/maps/android/clustering/algo/AbstractAlgorithm", typeof(AbstractAlgorithm));
    }
}
