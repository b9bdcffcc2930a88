/*
 * Binds a Java future interface with isDone, get and thenAccept, plus an invoker that wraps any
 * Java object implementing it. The invoker checks the object's type when it is built, holds a
 * global reference to the object's class, and resolves each Java method ID the first time that
 * member is used, caching it per instance. Static n_* callbacks and their lazily built delegates
 * carry calls the other way, from Java into a managed implementation. Get returns an untyped
 * Java.Lang.Object, and ThenAccept passes an IAppCenterConsumer to the Java future.
 */
using Android.Runtime;
using Java.Interop;
using System;
using Java.Lang;
using Java.Util;
using Java.Util.Concurrent;

namespace Microsoft.AppCenter.Android.Utils.Async
{

	/// <summary>
	/// Java's type parameter T has no managed counterpart here, so values surface as
	/// Java.Lang.Object.
	/// </summary>
	[global::Android.Runtime.Register("com/microsoft/appcenter/utils/async/AppCenterFuture", DoNotGenerateAcw = true)]
	[global::Java.Interop.JavaTypeParameters(new string [] {"T"})]
	public interface IAppCenterFuture : global::Android.Runtime.IJavaObject
	{
		bool IsDone
		{
			[global::Android.Runtime.Register("isDone", "()Z", "GetIsDoneHandler:Microsoft.AppCenter.Android.Utils.Async.IAppCenterFutureInvoker, Microsoft.AppCenter")]
			get;
		}

		[global::Android.Runtime.Register("get", "()Ljava/lang/Object;", "GetGetHandler:Microsoft.AppCenter.Android.Utils.Async.IAppCenterFutureInvoker, Microsoft.AppCenter")]
		global::Java.Lang.Object Get();

		// The connector names the invoker type because the static handler has to live on a class.
		[global::Android.Runtime.Register("thenAccept", "(Lcom/microsoft/appcenter/utils/async/AppCenterConsumer;)V", "GetThenAccept_Lcom_microsoft_appcenter_utils_async_AppCenterConsumer_Handler:Microsoft.AppCenter.Android.Utils.Async.IAppCenterFutureInvoker, Microsoft.AppCenter")]
		void ThenAccept(IAppCenterConsumer function);
	}

	[global::Android.Runtime.Register("com/microsoft/appcenter/utils/async/AppCenterFuture", DoNotGenerateAcw = true)]
	internal class IAppCenterFutureInvoker : global::Java.Lang.Object, IAppCenterFuture
	{
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers("com/microsoft/appcenter/utils/async/AppCenterFuture", typeof(IAppCenterFutureInvoker));

		static global::System.Delegate cb_isDone;
		static global::System.Delegate cb_get;
		static global::System.Delegate cb_thenAccept_Lcom_microsoft_appcenter_utils_async_AppCenterConsumer_;

		/// <summary>
		/// Global class reference owned by this invoker. The three IntPtr fields after it hold
		/// method IDs and stay zero until each member is first called.
		/// </summary>
		IntPtr class_ref;
		IntPtr id_isDone;
		IntPtr id_get;
		IntPtr id_thenAccept_Lcom_microsoft_appcenter_utils_async_AppCenterConsumer_;

		static IntPtr java_class_ref
		{
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers
		{
			get { return _members; }
		}

		/// <summary>
		/// Reports the wrapped object's own class, not the interface class.
		/// </summary>
		protected override IntPtr ThresholdClass
		{
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType
		{
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Returns a managed wrapper for the handle. transfer decides whether the handle's
		/// reference is taken over.
		/// </summary>
		public static IAppCenterFuture GetObject(IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IAppCenterFuture>(handle, transfer);
		}

		/// <summary>
		/// Checked before the base constructor stores the handle. An object that is not a future
		/// throws an InvalidCastException that includes its Java class name.
		/// </summary>
		static IntPtr Validate(IntPtr handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf(handle, java_class_ref))
				throw new InvalidCastException("Unable to convert instance of type '" + global::Android.Runtime.JNIEnv.GetClassNameFromInstance(handle) + "' to type 'com.microsoft.appcenter.utils.async.AppCenterFuture'.");
			return handle;
		}

		public IAppCenterFutureInvoker(IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base(Validate(handle), transfer)
		{
			// Promotes the local class reference to a global one so it outlives the constructor,
			// then frees the local one.
			IntPtr local_ref = global::Android.Runtime.JNIEnv.GetObjectClass(Handle);
			class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef(local_ref);
			global::Android.Runtime.JNIEnv.DeleteLocalRef(local_ref);
		}

		/// <summary>
		/// Deletes the class reference and then zeroes it, so a repeated Dispose skips the delete.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (class_ref != IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef(class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose(disposing);
		}

		static global::System.Delegate GetIsDoneHandler()
		{
			if (cb_isDone == null)
				cb_isDone = global::Android.Runtime.JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_Z(n_IsDone));
			return cb_isDone;
		}

		static bool n_IsDone(IntPtr jnienv, IntPtr native__this)
		{
			// Entry from Java. The receiver is resolved without taking ownership, and IsDone is
			// read from the managed implementation.
			var self = global::Java.Lang.Object.GetObject<IAppCenterFuture>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return self.IsDone;
		}

		public bool IsDone
		{
			get
			{
				// Resolved against the object's own class on the first read and reused afterwards.
				if (id_isDone == IntPtr.Zero)
					id_isDone = global::Android.Runtime.JNIEnv.GetMethodID(class_ref, "isDone", "()Z");
				return global::Android.Runtime.JNIEnv.CallBooleanMethod(Handle, id_isDone);
			}
		}

		static global::System.Delegate GetGetHandler()
		{
			if (cb_get == null)
				cb_get = global::Android.Runtime.JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_Get));
			return cb_get;
		}

		static IntPtr n_Get(IntPtr jnienv, IntPtr native__this)
		{
			var self = global::Java.Lang.Object.GetObject<IAppCenterFuture>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// The managed result becomes a new local reference that the Java caller receives.
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle(self.Get());
		}

		public global::Java.Lang.Object Get()
		{
			if (id_get == IntPtr.Zero)
				id_get = global::Android.Runtime.JNIEnv.GetMethodID(class_ref, "get", "()Ljava/lang/Object;");
			// CallObjectMethod returns a local reference, and TransferLocalRef lets the wrapper
			// take it over and release it.
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Object>(global::Android.Runtime.JNIEnv.CallObjectMethod(Handle, id_get), global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		static global::System.Delegate GetThenAccept_Lcom_microsoft_appcenter_utils_async_AppCenterConsumer_Handler()
		{
			if (cb_thenAccept_Lcom_microsoft_appcenter_utils_async_AppCenterConsumer_ == null)
				cb_thenAccept_Lcom_microsoft_appcenter_utils_async_AppCenterConsumer_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_ThenAccept_Lcom_microsoft_appcenter_utils_async_AppCenterConsumer_));
			return cb_thenAccept_Lcom_microsoft_appcenter_utils_async_AppCenterConsumer_;
		}

		static void n_ThenAccept_Lcom_microsoft_appcenter_utils_async_AppCenterConsumer_(IntPtr jnienv, IntPtr native__this, IntPtr native_function)
		{
			var self = global::Java.Lang.Object.GetObject<IAppCenterFuture>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// The consumer handle is wrapped without ownership before being passed to the managed
			// ThenAccept.
			var function = global::Java.Lang.Object.GetObject<IAppCenterConsumer>(native_function, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			self.ThenAccept(function);
		}

		public unsafe void ThenAccept(IAppCenterConsumer function)
		{
			if (id_thenAccept_Lcom_microsoft_appcenter_utils_async_AppCenterConsumer_ == IntPtr.Zero)
				id_thenAccept_Lcom_microsoft_appcenter_utils_async_AppCenterConsumer_ = global::Android.Runtime.JNIEnv.GetMethodID(class_ref, "thenAccept", "(Lcom/microsoft/appcenter/utils/async/AppCenterConsumer;)V");
			global::Android.Runtime.JValue* arguments = stackalloc global::Android.Runtime.JValue[1];
			// Passes the consumer's existing handle as is, with null sent as a Java null. No local
			// reference is created, so nothing is freed after the call.
			arguments[0] = new global::Android.Runtime.JValue(function == null ? IntPtr.Zero : ((global::Java.Lang.Object)function).Handle);
			global::Android.Runtime.JNIEnv.CallVoidMethod(Handle, id_thenAccept_Lcom_microsoft_appcenter_utils_async_AppCenterConsumer_, arguments);
		}
	}
}
