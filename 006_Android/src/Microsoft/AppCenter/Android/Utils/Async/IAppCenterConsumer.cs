/*
 * Binds a Java single-method consumer interface for use from C#. IAppCenterConsumer is the managed
 * face of that interface. IAppCenterConsumerInvoker wraps a Java object that implements it and
 * calls accept through a method ID it looks up on first use. In the other direction,
 * n_Accept_Ljava_lang_Object_ receives accept calls from Java and forwards them to the managed
 * implementation.
 */
using Android.Runtime;
using Java.Interop;
using System;
using Java.Lang;
using Java.Util;
using Java.Util.Concurrent;

namespace Microsoft.AppCenter.Android.Utils.Async
{

	[global::Android.Runtime.Register("com/microsoft/appcenter/utils/async/AppCenterConsumer", DoNotGenerateAcw = true)]
	[global::Java.Interop.JavaTypeParameters(new string [] {"T"})]
	public interface IAppCenterConsumer : global::Android.Runtime.IJavaObject
	{
		// The connector string names both the handler method and the invoker type that defines it,
		// because an interface cannot hold the static callback itself.
		[global::Android.Runtime.Register("accept", "(Ljava/lang/Object;)V", "GetAccept_Ljava_lang_Object_Handler:Microsoft.AppCenter.Android.Utils.Async.IAppCenterConsumerInvoker, Microsoft.AppCenter")]
		void Accept(global::Java.Lang.Object value);
	}

	[global::Android.Runtime.Register("com/microsoft/appcenter/utils/async/AppCenterConsumer", DoNotGenerateAcw = true)]
	internal class IAppCenterConsumerInvoker : global::Java.Lang.Object, IAppCenterConsumer
	{
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers("com/microsoft/appcenter/utils/async/AppCenterConsumer", typeof(IAppCenterConsumerInvoker));

		/// <summary>
		/// Delegate for Java-to-managed accept calls, created on the first connector request and
		/// reused after that.
		/// </summary>
		static global::System.Delegate cb_accept_Ljava_lang_Object_;

		/// <summary>
		/// Global reference to the wrapped object's actual class. It is owned by this instance and
		/// released in Dispose.
		/// </summary>
		IntPtr class_ref;
		/// <summary>
		/// Method ID for accept. It is zero until the first Accept call resolves it against
		/// class_ref.
		/// </summary>
		IntPtr id_accept_Ljava_lang_Object_;

		static IntPtr java_class_ref
		{
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers
		{
			get { return _members; }
		}

		protected override IntPtr ThresholdClass
		{
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType
		{
			get { return _members.ManagedPeerType; }
		}

		public static IAppCenterConsumer GetObject(IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IAppCenterConsumer>(handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor stores the handle, so an object that is not a consumer
		/// is rejected with an InvalidCastException naming its Java class.
		/// </summary>
		static IntPtr Validate(IntPtr handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf(handle, java_class_ref))
				throw new InvalidCastException("Unable to convert instance of type '" + global::Android.Runtime.JNIEnv.GetClassNameFromInstance(handle) + "' to type 'com.microsoft.appcenter.utils.async.AppCenterConsumer'.");
			return handle;
		}

		public IAppCenterConsumerInvoker(IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base(Validate(handle), transfer)
		{
			// GetObjectClass returns a local reference. It is promoted to a global one so it stays
			// valid after the constructor, and then the local one is dropped.
			IntPtr local_ref = global::Android.Runtime.JNIEnv.GetObjectClass(Handle);
			class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef(local_ref);
			global::Android.Runtime.JNIEnv.DeleteLocalRef(local_ref);
		}

		/// <summary>
		/// Zeroes the field after deleting it, so a second Dispose does not delete the same global
		/// reference again.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (class_ref != IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef(class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose(disposing);
		}

		static global::System.Delegate GetAccept_Ljava_lang_Object_Handler()
		{
			if (cb_accept_Ljava_lang_Object_ == null)
				cb_accept_Ljava_lang_Object_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_Accept_Ljava_lang_Object_));
			return cb_accept_Ljava_lang_Object_;
		}

		static void n_Accept_Ljava_lang_Object_(IntPtr jnienv, IntPtr native__this, IntPtr native_value)
		{
			// Receiver and argument are both wrapped without taking ownership, because the Java
			// caller still owns those handles.
			var self = global::Java.Lang.Object.GetObject<IAppCenterConsumer>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			var value = global::Java.Lang.Object.GetObject<global::Java.Lang.Object>(native_value, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			self.Accept(value);
		}

		public unsafe void Accept(global::Java.Lang.Object value)
		{
			// The lookup uses the object's own class, so the cached ID calls that class's accept
			// implementation.
			if (id_accept_Ljava_lang_Object_ == IntPtr.Zero)
				id_accept_Ljava_lang_Object_ = global::Android.Runtime.JNIEnv.GetMethodID(class_ref, "accept", "(Ljava/lang/Object;)V");
			// New local reference for the argument (zero for null). It is deleted after
			// CallVoidMethod returns.
			IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle(value);
			global::Android.Runtime.JValue* arguments = stackalloc global::Android.Runtime.JValue[1];
			arguments[0] = new global::Android.Runtime.JValue(native_value);
			global::Android.Runtime.JNIEnv.CallVoidMethod(Handle, id_accept_Ljava_lang_Object_, arguments);
			global::Android.Runtime.JNIEnv.DeleteLocalRef(native_value);
		}
	}
}
