/*
 * Managed peer for a Java future object, with calls running in both directions. Calls from C# to
 * IsDone, Complete, Get and ThenAccept go through the shared peer-member table as virtual instance
 * calls on the Java object. Calls from Java into a managed subclass override arrive at the static
 * n_* methods, which wrap the raw JNI handles and invoke the matching virtual member. Each n_*
 * method is reached through a Get*Handler connector named in its Register attribute, which builds
 * and caches a delegate on first use. Values cross as Java.Lang.Object, so callers cast results to
 * the type they expect.
 */
using System;
using Android.Runtime;

namespace Microsoft.AppCenter.Android.Utils.Async
{
	/// <summary>
	/// Default implementation of AppCenterFuture.
	/// </summary>
	/// <typeparam name="T">Java object type.</typeparam>
	[global::Android.Runtime.Register("com/microsoft/appcenter/utils/async/DefaultAppCenterFuture", DoNotGenerateAcw = true)]
	[global::Java.Interop.JavaTypeParameters(new string [] {"T"})]
	public class DefaultAppCenterFuture : Java.Lang.Object, IAppCenterFuture
	{
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers("com/microsoft/appcenter/utils/async/DefaultAppCenterFuture", typeof(DefaultAppCenterFuture));

		// Lazily filled delegate caches, one per overridable member. Once set, the same delegate
		// is returned every time the connector is asked for it.
		static Delegate cb_isDone;
		static Delegate cb_complete_Ljava_lang_Object_;
		static Delegate cb_get;
		static Delegate cb_thenAccept_Lcom_microsoft_appcenter_utils_async_AppCenterConsumer_;

		internal static IntPtr class_ref
		{
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers
		{
			get { return _members; }
		}

		protected override IntPtr ThresholdClass
		{
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override Type ThresholdType
		{
			get { return _members.ManagedPeerType; }
		}

		protected DefaultAppCenterFuture(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		// Connector named by IsDone's Register attribute. JNINativeWrapper wraps n_IsDone so a
		// managed exception is handled at the JNI boundary instead of unwinding into Java.
		static Delegate GetIsDoneHandler()
		{
			if (cb_isDone == null)
				cb_isDone = global::Android.Runtime.JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_Z(n_IsDone));
			return cb_isDone;
		}

		static bool n_IsDone(IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because the handle belongs to the Java caller; the wrapper must not
			// release it.
			var self = Java.Lang.Object.GetObject<DefaultAppCenterFuture>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return self.IsDone;
		}

		public virtual unsafe bool IsDone
		{
			[global::Android.Runtime.Register("isDone", "()Z", "GetIsDoneHandler")]
			get
			{
				// Virtual call, so an override defined on the Java object's class is the one that
				// runs.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod("isDone.()Z", this, null);
			}
		}

		static Delegate GetComplete_Ljava_lang_Object_Handler()
		{
			if (cb_complete_Ljava_lang_Object_ == null)
				cb_complete_Ljava_lang_Object_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_Complete_Ljava_lang_Object_));
			return cb_complete_Ljava_lang_Object_;
		}

		static void n_Complete_Ljava_lang_Object_(IntPtr jnienv, IntPtr native__this, IntPtr native_value)
		{
			var self = Java.Lang.Object.GetObject<DefaultAppCenterFuture>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// The argument is wrapped without taking ownership, for the same reason as the
			// receiver.
			var value = Java.Lang.Object.GetObject<Java.Lang.Object>(native_value, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			self.Complete(value);
		}

		[global::Android.Runtime.Register("complete", "(Ljava/lang/Object;)V", "GetComplete_Ljava_lang_Object_Handler")]
		public virtual unsafe void Complete(Java.Lang.Object value)
		{
			// ToLocalJniHandle makes a new local reference for the value. It is deleted in the
			// finally block once the Java call is done.
			IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle(value);
			try
			{
				global::Java.Interop.JniArgumentValue* arguments = stackalloc global::Java.Interop.JniArgumentValue[1];
				arguments[0] = new global::Java.Interop.JniArgumentValue(native_value);
				_members.InstanceMethods.InvokeVirtualVoidMethod("complete.(Ljava/lang/Object;)V", this, arguments);
			}
			finally
			{
				global::Android.Runtime.JNIEnv.DeleteLocalRef(native_value);
				// Keeps the managed value alive until complete has returned on the Java side.
				GC.KeepAlive(value);
			}
		}

		static Delegate GetGetHandler()
		{
			if (cb_get == null)
				cb_get = global::Android.Runtime.JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_Get));
			return cb_get;
		}

		static IntPtr n_Get(IntPtr jnienv, IntPtr native__this)
		{
			var self = Java.Lang.Object.GetObject<DefaultAppCenterFuture>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// Turns the managed result into a fresh local reference, which becomes the Java
			// caller's return value.
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle(self.Get());
		}

		[global::Android.Runtime.Register("get", "()Ljava/lang/Object;", "GetGetHandler")]
		public virtual unsafe Java.Lang.Object Get()
		{
			var result = _members.InstanceMethods.InvokeVirtualObjectMethod("get.()Ljava/lang/Object;", this, null);
			// The Java call returns a local reference. TransferLocalRef lets the wrapper take
			// ownership of it and release it, leaving the caller only the untyped result to cast.
			return Java.Lang.Object.GetObject<Java.Lang.Object>(result.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		static Delegate GetThenAccept_Lcom_microsoft_appcenter_utils_async_AppCenterConsumer_Handler()
		{
			if (cb_thenAccept_Lcom_microsoft_appcenter_utils_async_AppCenterConsumer_ == null)
				cb_thenAccept_Lcom_microsoft_appcenter_utils_async_AppCenterConsumer_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_ThenAccept_Lcom_microsoft_appcenter_utils_async_AppCenterConsumer_));
			return cb_thenAccept_Lcom_microsoft_appcenter_utils_async_AppCenterConsumer_;
		}

		static void n_ThenAccept_Lcom_microsoft_appcenter_utils_async_AppCenterConsumer_(IntPtr jnienv, IntPtr native__this, IntPtr native_function)
		{
			var self = Java.Lang.Object.GetObject<DefaultAppCenterFuture>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// The consumer handle is wrapped without ownership before being passed on to the
			// managed ThenAccept.
			var function = Java.Lang.Object.GetObject<IAppCenterConsumer>(native_function, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			self.ThenAccept(function);
		}

		[global::Android.Runtime.Register("thenAccept", "(Lcom/microsoft/appcenter/utils/async/AppCenterConsumer;)V", "GetThenAccept_Lcom_microsoft_appcenter_utils_async_AppCenterConsumer_Handler")]
		public virtual unsafe void ThenAccept(IAppCenterConsumer function)
		{
			try
			{
				global::Java.Interop.JniArgumentValue* arguments = stackalloc global::Java.Interop.JniArgumentValue[1];
				// Passes the consumer's existing handle, with null sent as a Java null. No new
				// reference is made, so nothing is deleted afterwards; KeepAlive keeps the wrapper
				// and its handle valid until the call returns.
				arguments[0] = new global::Java.Interop.JniArgumentValue(function == null ? IntPtr.Zero : ((Java.Lang.Object)function).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod("thenAccept.(Lcom/microsoft/appcenter/utils/async/AppCenterConsumer;)V", this, arguments);
			}
			finally
			{
				GC.KeepAlive(function);
			}
		}
	}
}
