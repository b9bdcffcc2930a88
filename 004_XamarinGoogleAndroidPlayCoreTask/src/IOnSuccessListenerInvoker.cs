/*
 * Exposes a Java object implementing OnSuccessListener to C# callers and carries Java-side
 * onSuccess calls into managed code. The constructor rejects handles of other Java types and keeps
 * a global reference to the object's class, which OnSuccess uses to find onSuccess on its first
 * call. The result argument is typed only as Java.Lang.Object, so any Java object can be passed in
 * either direction. Dispose frees the class reference, so it has to follow the last OnSuccess
 * call.
 */
using System;
using Android.Runtime;

namespace Xamarin.Google.Android.Play.Core.Tasks {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.play.core.tasks']/interface[@name='OnSuccessListener']"
	[global::Android.Runtime.Register ("com/google/android/play/core/tasks/OnSuccessListener", DoNotGenerateAcw=true)]
	internal class IOnSuccessListenerInvoker : global::Java.Lang.Object, global::Xamarin.Google.Android.Play.Core.Tasks.IOnSuccessListener {
		/// <summary>
		/// One metadata object per invoker type, shared by every instance; it supplies the
		/// interface class and the managed peer type.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/google/android/play/core/tasks/OnSuccessListener", typeof (IOnSuccessListenerInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		IntPtr class_ref;

		public static new IOnSuccessListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IOnSuccessListener> (handle, transfer);
		}

		/// <summary>
		/// Runs ahead of the base constructor, so an incompatible handle never becomes a wrapper.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.android.play.core.tasks.OnSuccessListener"));
			return handle;
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public unsafe IOnSuccessListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference from GetObjectClass only lives in this frame. The global
			// copy made here outlives it, and the local one is released straight away.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		protected override void Dispose (bool disposing)
		{
			// Clearing the field guards against deleting the same global reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		static Delegate? cb_onSuccess_Ljava_lang_Object_;
#pragma warning disable 0169
		static Delegate GetOnSuccess_Ljava_lang_Object_Handler ()
		{
			if (cb_onSuccess_Ljava_lang_Object_ is null)
				cb_onSuccess_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnSuccess_Ljava_lang_Object_);
			return cb_onSuccess_Ljava_lang_Object_;
		}

		/// <summary>
		/// The result handle is mapped to a plain Java.Lang.Object, because the interface gives no
		/// more specific type. A zero handle becomes a null result.
		/// </summary>
		static void n_OnSuccess_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_result)
		{
			var __this = global::Java.Lang.Object.GetObject<Xamarin.Google.Android.Play.Core.Tasks.IOnSuccessListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var result = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_result, JniHandleOwnership.DoNotTransfer);
			__this.OnSuccess (result);
		}
#pragma warning restore 0169

		IntPtr id_onSuccess_Ljava_lang_Object_;
		public unsafe void OnSuccess (global::Java.Lang.Object? result)
		{
			// The method ID is cached per instance after the first lookup on class_ref.
			if (id_onSuccess_Ljava_lang_Object_ == IntPtr.Zero)
				id_onSuccess_Ljava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "onSuccess", "(Ljava/lang/Object;)V");
			// The result is turned into a new local reference for the call. The DeleteLocalRef
			// after CallVoidMethod releases it, so repeated calls within one native frame do not
			// pile up local references.
			IntPtr native_result = JNIEnv.ToLocalJniHandle (result);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_result);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onSuccess_Ljava_lang_Object_, __args);
			JNIEnv.DeleteLocalRef (native_result);
		}

	}
}
