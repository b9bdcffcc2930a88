/*
 * Lets managed code drive a Java clustering-algorithm object that has no managed subclass, by
 * wrapping its JNI handle and forwarding each member to the Java method of the same name. Each
 * member packs its arguments into a stack-allocated JNI argument array and calls the method
 * through the shared peer-member table by its "name.signature" key. It then turns the result back
 * into a managed value or collection. Object and collection arguments become local JNI references
 * that are deleted in a finally block after the call.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Maps.Android.Clustering.Algo {
	[global::Android.Runtime.Register ("com/google/maps/android/clustering/algo/AbstractAlgorithm", DoNotGenerateAcw=true)]
	internal class AbstractAlgorithmInvoker : global::Com.Google.Maps.Android.Clustering.Algo.AbstractAlgorithm {

		/// <summary>
		/// The handle and ownership go to the base, which decides whether this wrapper takes over
		/// the Java reference.
		/// </summary>
		public AbstractAlgorithmInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		/// <summary>
		/// One table shared by all instances; it ties the Java class path to this type and resolves
		/// the "name.signature" keys used below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/clustering/algo/AbstractAlgorithm", typeof (AbstractAlgorithmInvoker));
		
		public override JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
		
		
		[global::Android.Runtime.Register ("removeItem", "(Lcom/google/maps/android/clustering/ClusterItem;)Z", "GetRemoveItem_Lcom_google_maps_android_clustering_ClusterItem_Handler")]
		public override unsafe bool RemoveItem (global::Java.Lang.Object p0)
		{
			// Deleting the local reference in finally frees it even if the Java call throws, and
			// GC.KeepAlive stops p0 from being collected while Java still uses its handle.
			var __p0 = JNIEnv.ToLocalJniHandle (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (__p0);
				// The abstract form dispatches virtually, so the concrete Java subclass's method
				// runs; the key must match the Java name and signature exactly or the lookup
				// fails.
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("removeItem.(Lcom/google/maps/android/clustering/ClusterItem;)Z", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (__p0);
				GC.KeepAlive (p0);
			}
		}
		
		[global::Android.Runtime.Register ("updateItem", "(Lcom/google/maps/android/clustering/ClusterItem;)Z", "GetUpdateItem_Lcom_google_maps_android_clustering_ClusterItem_Handler")]
		public override unsafe bool UpdateItem (global::Java.Lang.Object p0)
		{
			// The handle is marshalled and released as in RemoveItem.
			var __p0 = JNIEnv.ToLocalJniHandle (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (__p0);
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("updateItem.(Lcom/google/maps/android/clustering/ClusterItem;)Z", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (__p0);
				GC.KeepAlive (p0);
			}
		}
		
		public override unsafe global::System.Collections.ICollection Items {
			[global::Android.Runtime.Register ("getItems", "()Ljava/util/Collection;", "GetGetItemsHandler")]
			get {
				const string __id = "getItems.()Ljava/util/Collection;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// TransferLocalRef gives the returned local reference to the wrapper, so no
				// DeleteLocalRef is needed here.
				return global::Android.Runtime.JavaCollection.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		public override unsafe int MaxDistanceBetweenClusteredItems {
			[global::Android.Runtime.Register ("getMaxDistanceBetweenClusteredItems", "()I", "GetGetMaxDistanceBetweenClusteredItemsHandler")]
			get {
				const string __id = "getMaxDistanceBetweenClusteredItems.()I";
				var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
				return __rm;
			}
			
			[global::Android.Runtime.Register ("setMaxDistanceBetweenClusteredItems", "(I)V", "GetSetMaxDistanceBetweenClusteredItems_IHandler")]
			set {
				const string __id = "setMaxDistanceBetweenClusteredItems.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The int goes by value, so there is no reference to free and no try/finally.
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			}
		}
		
		
		[global::Android.Runtime.Register ("addItems", "(Ljava/util/Collection;)Z", "GetAddItems_Ljava_util_Collection_Handler")]
		public override unsafe bool AddItems (global::System.Collections.ICollection p0)
		{
			// The managed collection is converted into a Java collection handle before the call
			// and released afterwards.
			var __p0 = global::Android.Runtime.JavaCollection.ToLocalJniHandle (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (__p0);
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("addItems.(Ljava/util/Collection;)Z", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (__p0);
				GC.KeepAlive (p0);
			}
		}
		
		[global::Android.Runtime.Register ("clearItems", "()V", "GetClearItemsHandler")]
		public override unsafe void ClearItems ()
		{
			const string __id = "clearItems.()V";
			// The method takes no arguments, so a null argument array is passed.
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
		}
		
		
		[global::Android.Runtime.Register ("getClusters", "(F)Ljava/util/Set;", "GetGetClusters_FHandler")]
		public override unsafe global::System.Collections.ICollection GetClusters (float p0)
		{
			const string __id = "getClusters.(F)Ljava/util/Set;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
			// Java returns a Set, which is wrapped as a JavaSet but exposed only as ICollection.
			return global::Android.Runtime.JavaSet.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
		
		
		[global::Android.Runtime.Register ("removeItems", "(Ljava/util/Collection;)Z", "GetRemoveItems_Ljava_util_Collection_Handler")]
		public override unsafe bool RemoveItems (global::System.Collections.ICollection p0)
		{
			// Marshalling and cleanup follow AddItems, with the same ownership rules.
			var __p0 = global::Android.Runtime.JavaCollection.ToLocalJniHandle (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (__p0);
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("removeItems.(Ljava/util/Collection;)Z", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (__p0);
				GC.KeepAlive (p0);
			}
		}
		
	}
}
