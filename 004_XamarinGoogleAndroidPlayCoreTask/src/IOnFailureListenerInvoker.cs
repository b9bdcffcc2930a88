/*
 * Wraps a Java object that implements OnFailureListener so that C# code can call it, and routes
 * Java-side onFailure calls back into managed code. Construction validates the handle against the
 * interface and pins the object's runtime class with a global reference. OnFailure resolves the
 * Java method on that class the first time it is called, then invokes it with the exception as its
 * only argument. Dispose drops the pinned class, so it must come after the last OnFailure call.
 */
using System;
using Android.Runtime;

namespace Xamarin.Google.Android.Play.Core.Tasks {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.play.core.tasks']/interface[@name='OnFailureListener']"
	[global::Android.Runtime.Register ("com/google/android/play/core/tasks/OnFailureListener", DoNotGenerateAcw=true)]
	internal class IOnFailureListenerInvoker : global::Java.Lang.Object, global::Xamarin.Google.Android.Play.Core.Tasks.IOnFailureListener {
		/// <summary>
		/// Shared peer metadata for the Java interface; it supplies the class handle that Validate
		/// checks against.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/google/android/play/core/tasks/OnFailureListener", typeof (IOnFailureListenerInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		IntPtr class_ref;

		public static new IOnFailureListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IOnFailureListener> (handle, transfer);
		}

		/// <summary>
		/// Checked before the base constructor takes the handle. An object of any other Java type
		/// is rejected here with an InvalidCastException.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.android.play.core.tasks.OnFailureListener"));
			return handle;
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public unsafe IOnFailureListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference. It is turned into a global reference so
			// that the method lookup in OnFailure can still use it after this frame ends, and the
			// local reference is then freed.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		protected override void Dispose (bool disposing)
		{
			// The zero check plus the reset make repeated disposal release the class reference
			// only once.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		static Delegate? cb_onFailure_Ljava_lang_Exception_;
#pragma warning disable 0169
		static Delegate GetOnFailure_Ljava_lang_Exception_Handler ()
		{
			if (cb_onFailure_Ljava_lang_Exception_ is null)
				cb_onFailure_Ljava_lang_Exception_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnFailure_Ljava_lang_Exception_);
			return cb_onFailure_Ljava_lang_Exception_;
		}

		/// <summary>
		/// Maps the receiver handle to its managed listener and the exception handle to a
		/// Java.Lang.Exception. A zero exception handle becomes null before it reaches OnFailure.
		/// </summary>
		static void n_OnFailure_Ljava_lang_Exception_ (IntPtr jnienv, IntPtr native__this, IntPtr native_e)
		{
			var __this = global::Java.Lang.Object.GetObject<Xamarin.Google.Android.Play.Core.Tasks.IOnFailureListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var e = global::Java.Lang.Object.GetObject<global::Java.Lang.Exception> (native_e, JniHandleOwnership.DoNotTransfer);
			__this.OnFailure (e);
		}
#pragma warning restore 0169

		IntPtr id_onFailure_Ljava_lang_Exception_;
		public unsafe void OnFailure (global::Java.Lang.Exception? e)
		{
			// The first call pays for the GetMethodID lookup; later calls reuse the cached ID for
			// this instance.
			if (id_onFailure_Ljava_lang_Exception_ == IntPtr.Zero)
				id_onFailure_Ljava_lang_Exception_ = JNIEnv.GetMethodID (class_ref, "onFailure", "(Ljava/lang/Exception;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (e);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onFailure_Ljava_lang_Exception_, __args);
		}

	}
}
