/*
 * Wraps a Java object implementing the Java interface com.microsoft.appcenter.ingestion.Ingestion
 * so managed code can call its isEnabled, reopen, sendAsync, setLogUrl and close methods through
 * JNI. Each managed member looks up its Java method ID on first use against the object's runtime
 * class, caches it in an instance field, and invokes it on Handle. The static n_ methods run the
 * other way: Java calls them through delegates that the Get…Handler methods build once, and they
 * find the managed peer and forward the call. The constructor validates the handle and pins a
 * global class reference that Dispose later releases.
 */
using System;
using Android.Runtime;

namespace Microsoft.AppCenter.Android.Ingestion {

	/// <summary>
	/// DoNotGenerateAcw tells the Android binding tooling not to produce a Java callable wrapper
	/// for this class, because it only wraps existing Java objects.
	/// </summary>
	[global::Android.Runtime.Register ("com/microsoft/appcenter/ingestion/Ingestion", DoNotGenerateAcw=true)]
	internal class IIngestionInvoker : global::Java.Lang.Object, global::Microsoft.AppCenter.Android.Ingestion.IIngestion, global::Java.IO.ICloseable {
		/// <summary>
		/// Handle of the interface class itself, not of any implementation, used by Validate for
		/// the instance check.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers (
				"com/microsoft/appcenter/ingestion/Ingestion",
				typeof (IIngestionInvoker)
			);

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Global reference to the concrete runtime class of the wrapped object, so method IDs
		/// resolve to the implementation's methods; it is set to zero once Dispose runs.
		/// </summary>
		IntPtr class_ref;

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// p1 states whether ownership of the JNI reference p0 passes to the returned wrapper.
		/// </summary>
		public static global::Microsoft.AppCenter.Android.Ingestion.IIngestion GetObject (IntPtr p0, global::Android.Runtime.JniHandleOwnership p1)
		{
			return global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.IIngestion> (p0, p1);
		}

		/// <summary>
		/// Called inside the base constructor argument, so the type check happens before the base
		/// class takes the handle; a mismatch throws InvalidCastException naming the actual Java
		/// class.
		/// </summary>
		static IntPtr Validate (IntPtr p0)
		{
			if (!JNIEnv.IsInstanceOf (p0, java_class_ref))
				throw new InvalidCastException (@"Unable to convert instance of type '" + JNIEnv.GetClassNameFromInstance (p0) + @"' to type 'com.microsoft.appcenter.ingestion.Ingestion'.");
			return p0;
		}

		public IIngestionInvoker (IntPtr p0, global::Android.Runtime.JniHandleOwnership p1) : base (Validate (p0), p1)
		{
			// The local reference from GetObjectClass lives only in the current native frame, so
			// it is promoted to a global reference and the local one is freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		protected override void Dispose (bool disposing)
		{
			// The zero check skips deleting a handle that was never set, and zeroing afterwards
			// makes a second Dispose skip the delete; the class reference is released before the
			// base class releases the object handle.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		static Delegate cb_isEnabled;
#pragma warning disable 0169
		static Delegate GetIsEnabledHandler ()
		{
			// Built on first request and reused, so every Java call to isEnabled shares one
			// delegate whose shape, two pointers in and a boolean out, matches the JNI signature.
			if (cb_isEnabled == null)
				cb_isEnabled = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsEnabled);
			return cb_isEnabled;
		}

		static bool n_IsEnabled (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer leaves the reference owned by Java, so looking up the managed peer
			// does not release it.
			global::Microsoft.AppCenter.Android.Ingestion.IIngestion __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.IIngestion> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return __this.IsEnabled;
		}
#pragma warning restore 0169

		IntPtr id_isEnabled;
		public unsafe bool IsEnabled {
			get {
				// A zero ID means not yet looked up; "()Z" is the JNI signature for no arguments
				// and a boolean result.
				if (id_isEnabled == IntPtr.Zero)
					id_isEnabled = JNIEnv.GetMethodID (class_ref, "isEnabled", "()Z");
				return JNIEnv.CallBooleanMethod  (Handle, id_isEnabled);
			}
		}

		static Delegate cb_reopen;
#pragma warning disable 0169
		static Delegate GetReopenHandler ()
		{
			if (cb_reopen == null)
				cb_reopen = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Reopen);
			return cb_reopen;
		}

		static void n_Reopen (IntPtr jnienv, IntPtr native__this)
		{
			global::Microsoft.AppCenter.Android.Ingestion.IIngestion __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.IIngestion> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.Reopen ();
		}
#pragma warning restore 0169

		IntPtr id_reopen;
		public unsafe void Reopen ()
		{
			if (id_reopen == IntPtr.Zero)
				id_reopen = JNIEnv.GetMethodID (class_ref, "reopen", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_reopen);
		}

		static Delegate cb_sendAsync_Ljava_lang_String_Ljava_util_UUID_Lcom_microsoft_appcenter_ingestion_models_LogContainer_Lcom_microsoft_appcenter_http_ServiceCallback_;
#pragma warning disable 0169
		static Delegate GetSendAsync_Ljava_lang_String_Ljava_util_UUID_Lcom_microsoft_appcenter_ingestion_models_LogContainer_Lcom_microsoft_appcenter_http_ServiceCallback_Handler ()
		{
			if (cb_sendAsync_Ljava_lang_String_Ljava_util_UUID_Lcom_microsoft_appcenter_ingestion_models_LogContainer_Lcom_microsoft_appcenter_http_ServiceCallback_ == null)
				cb_sendAsync_Ljava_lang_String_Ljava_util_UUID_Lcom_microsoft_appcenter_ingestion_models_LogContainer_Lcom_microsoft_appcenter_http_ServiceCallback_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLL_L) n_SendAsync_Ljava_lang_String_Ljava_util_UUID_Lcom_microsoft_appcenter_ingestion_models_LogContainer_Lcom_microsoft_appcenter_http_ServiceCallback_);
			return cb_sendAsync_Ljava_lang_String_Ljava_util_UUID_Lcom_microsoft_appcenter_ingestion_models_LogContainer_Lcom_microsoft_appcenter_http_ServiceCallback_;
		}

		/// <summary>
		/// Turns each argument pointer into a managed value without taking ownership, with the
		/// string copied by GetString, calls the managed SendAsync, and hands the result back to
		/// Java as a new local reference.
		/// </summary>
		static IntPtr n_SendAsync_Ljava_lang_String_Ljava_util_UUID_Lcom_microsoft_appcenter_ingestion_models_LogContainer_Lcom_microsoft_appcenter_http_ServiceCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, IntPtr native_p3)
		{
			global::Microsoft.AppCenter.Android.Ingestion.IIngestion __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.IIngestion> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Java.Util.UUID p1 = global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Microsoft.AppCenter.Android.Ingestion.Models.LogContainer p2 = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.LogContainer> (native_p2, JniHandleOwnership.DoNotTransfer);
			global::Microsoft.AppCenter.Android.Http.IServiceCallback p3 = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Http.IServiceCallback> (native_p3, JniHandleOwnership.DoNotTransfer);
			global::Microsoft.AppCenter.Android.Http.IServiceCall __ret = __this.SendAsync (p0, p1, p2, p3);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		IntPtr id_sendAsync_Ljava_lang_String_Ljava_util_UUID_Lcom_microsoft_appcenter_ingestion_models_LogContainer_Lcom_microsoft_appcenter_http_ServiceCallback_;
		public unsafe global::Microsoft.AppCenter.Android.Http.IServiceCall SendAsync (string p0, global::Java.Util.UUID p1, global::Microsoft.AppCenter.Android.Ingestion.Models.LogContainer p2, global::Microsoft.AppCenter.Android.Http.IServiceCallback p3)
		{
			// The signature string must match the Java method exactly: four object parameters
			// returning ServiceCall.
			if (id_sendAsync_Ljava_lang_String_Ljava_util_UUID_Lcom_microsoft_appcenter_ingestion_models_LogContainer_Lcom_microsoft_appcenter_http_ServiceCallback_ == IntPtr.Zero)
				id_sendAsync_Ljava_lang_String_Ljava_util_UUID_Lcom_microsoft_appcenter_ingestion_models_LogContainer_Lcom_microsoft_appcenter_http_ServiceCallback_ = JNIEnv.GetMethodID (class_ref, "sendAsync", "(Ljava/lang/String;Ljava/util/UUID;Lcom/microsoft/appcenter/ingestion/models/LogContainer;Lcom/microsoft/appcenter/http/ServiceCallback;)Lcom/microsoft/appcenter/http/ServiceCall;");
			// NewString creates a local reference that only this method owns; it is deleted after
			// the Java call returns, and not before, since Java reads it during the call.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (native_p0);
			// A null argument is passed as IntPtr.Zero, which Java receives as null; casting p1 to
			// object makes the test a plain reference comparison.
			__args [1] = new JValue ((object) p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new JValue (p2 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			__args [3] = new JValue (p3 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
			// TransferLocalRef gives the returned local reference to the new wrapper, so this
			// method does not delete it.
			global::Microsoft.AppCenter.Android.Http.IServiceCall __ret = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Http.IServiceCall> (JNIEnv.CallObjectMethod  (Handle, id_sendAsync_Ljava_lang_String_Ljava_util_UUID_Lcom_microsoft_appcenter_ingestion_models_LogContainer_Lcom_microsoft_appcenter_http_ServiceCallback_, __args), JniHandleOwnership.TransferLocalRef);
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		static Delegate cb_setLogUrl_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetLogUrl_Ljava_lang_String_Handler ()
		{
			if (cb_setLogUrl_Ljava_lang_String_ == null)
				cb_setLogUrl_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetLogUrl_Ljava_lang_String_);
			return cb_setLogUrl_Ljava_lang_String_;
		}

		static void n_SetLogUrl_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Microsoft.AppCenter.Android.Ingestion.IIngestion __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.IIngestion> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetLogUrl (p0);
		}
#pragma warning restore 0169

		IntPtr id_setLogUrl_Ljava_lang_String_;
		/// <summary>
		/// Same pattern as SendAsync with one argument: the ID is cached, a temporary Java string
		/// is made, and it is freed after the call.
		/// </summary>
		public unsafe void SetLogUrl (string p0)
		{
			if (id_setLogUrl_Ljava_lang_String_ == IntPtr.Zero)
				id_setLogUrl_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setLogUrl", "(Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod  (Handle, id_setLogUrl_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate cb_close;
#pragma warning disable 0169
		static Delegate GetCloseHandler ()
		{
			if (cb_close == null)
				cb_close = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Close);
			return cb_close;
		}

		static void n_Close (IntPtr jnienv, IntPtr native__this)
		{
			global::Microsoft.AppCenter.Android.Ingestion.IIngestion __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.IIngestion> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			((global::Java.IO.ICloseable) __this).Close ();
		}
#pragma warning restore 0169

		IntPtr id_close;
		/// <summary>
		/// Invokes the Java close method only; the managed wrapper and its class reference stay
		/// alive until Dispose.
		/// </summary>
		public unsafe void Close ()
		{
			if (id_close == IntPtr.Zero)
				id_close = JNIEnv.GetMethodID (class_ref, "close", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_close);
		}

	}
}
