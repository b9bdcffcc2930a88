/*
 * Wraps a Java object that already implements CrashesListener so managed code can call it, and
 * provides the static entry points Java uses to call managed implementations of the same
 * interface. For outbound calls, each method looks up its Java method ID on first use against the
 * object's class, packs arguments into a stack-allocated JValue array (null becomes a zero
 * handle), and calls through JNIEnv. For inbound calls, the third argument of each Register
 * attribute names a static getter that builds and caches a delegate over an n_ method; that method
 * maps raw handles to managed objects and calls the interface member. The constructor validates
 * the handle and takes a global class reference, which every method-ID lookup needs until Dispose
 * releases it.
 */
using System;
using Android.Runtime;

namespace Microsoft.AppCenter.Crashes.Android {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.microsoft.appcenter.crashes']/interface[@name='CrashesListener']"
	[global::Android.Runtime.RegisterAttribute ("com/microsoft/appcenter/crashes/CrashesListener", DoNotGenerateAcw=true)]
	internal class ICrashesListenerInvoker : global::Java.Lang.Object, global::Microsoft.AppCenter.Crashes.Android.ICrashesListener {

		/// <summary>
		/// Peer-member table for the Java interface type, shared by all instances; it provides both
		/// the interface class handle used by Validate and the managed peer type.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/microsoft/appcenter/crashes/CrashesListener", typeof (ICrashesListenerInvoker));

		/// <summary>
		/// Handle of the interface class itself, unlike class_ref, which is the runtime class of
		/// the wrapped object.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Returns the per-instance class reference, which is zero after Dispose has run.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to the wrapped object's runtime class; method IDs are looked up against
		/// it, so it must stay valid for as long as methods are called.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Hides the base GetObject so the wrapper comes back typed as the interface; ap decides
		/// whether the wrapper takes ownership of handle e.
		/// </summary>
		public static new global::Microsoft.AppCenter.Crashes.Android.ICrashesListener? GetObject (IntPtr e, JniHandleOwnership ap)
		{
			return global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Crashes.Android.ICrashesListener> (e, ap);
		}

		// This is executed everytime a wrapper constructor is called
		static IntPtr Validate (IntPtr e)
		{
			// Runs inside the base-constructor argument, so a handle whose object does not
			// implement the interface throws InvalidCastException before any wrapper state is set
			// up; the message names the object's actual Java class.
			if (!JNIEnv.IsInstanceOf (e, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (e), "com.microsoft.appcenter.crashes.CrashesListener"));
			return e;
		}

		public ICrashesListenerInvoker (IntPtr e, JniHandleOwnership ap) : base (Validate (e), ap)
		{
			// GetObjectClass returns a local reference, which is valid only during the current
			// native frame, so it is promoted to a global reference and the local one is deleted
			// right away.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		protected override void Dispose (bool disposing)
		{
			// The zero check, together with the reset below, makes a repeated Dispose skip the
			// release instead of deleting the global reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			// Base disposal runs last, after the class reference has been released.
			base.Dispose (disposing);
		}

		/// <summary>
		/// Cached delegate for the inbound getErrorAttachments call; it starts as null and the
		/// getter below fills it.
		/// </summary>
		static Delegate? cb_getErrorAttachments_Lcom_microsoft_appcenter_crashes_model_ErrorReport_;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of GetErrorAttachments. It creates the native-callable
		/// delegate on the first request and returns the same instance after that. The cast selects
		/// the delegate type that matches the static method's shape: two pointers and one object
		/// handle in, one object handle out.
		/// </summary>
		static Delegate GetGetErrorAttachments_Lcom_microsoft_appcenter_crashes_model_ErrorReport_Handler ()
		{
			if (cb_getErrorAttachments_Lcom_microsoft_appcenter_crashes_model_ErrorReport_ == null)
				cb_getErrorAttachments_Lcom_microsoft_appcenter_crashes_model_ErrorReport_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetErrorAttachments_Lcom_microsoft_appcenter_crashes_model_ErrorReport_);
			return cb_getErrorAttachments_Lcom_microsoft_appcenter_crashes_model_ErrorReport_;
		}

		static IntPtr n_GetErrorAttachments_Lcom_microsoft_appcenter_crashes_model_ErrorReport_ (IntPtr jnienv, IntPtr native__this, IntPtr native_e)
		{
			// Uses DoNotTransfer because the Java caller still owns these handles; the wrapped
			// this is asserted non-null, while the report may map to null.
			global::Microsoft.AppCenter.Crashes.Android.ICrashesListener __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Crashes.Android.ICrashesListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Microsoft.AppCenter.Crashes.Android.Model.ErrorReport? e = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Crashes.Android.Model.ErrorReport> (native_e, JniHandleOwnership.DoNotTransfer);
			// Converts the managed result into a local JNI reference that is returned to the Java
			// caller.
			return JNIEnv.ToLocalJniHandle (__this.GetErrorAttachments (e));
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance cache of the Java method ID; zero means it has not been looked up yet.
		/// </summary>
		IntPtr id_getErrorAttachments_Lcom_microsoft_appcenter_crashes_model_ErrorReport_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.crashes']/interface[@name='CrashesListener']/method[@name='getErrorAttachments' and count(parameter)=1 and parameter[1][@type='com.microsoft.appcenter.crashes.model.ErrorReport']]"
		[Register ("getErrorAttachments", "(Lcom/microsoft/appcenter/crashes/model/ErrorReport;)Ljava/lang/Iterable;", "GetGetErrorAttachments_Lcom_microsoft_appcenter_crashes_model_ErrorReport_Handler")]
		public unsafe global::Java.Lang.IIterable GetErrorAttachments (global::Microsoft.AppCenter.Crashes.Android.Model.ErrorReport e)
		{
			// The lookup needs class_ref, so the first call must happen before Dispose clears it.
			if (id_getErrorAttachments_Lcom_microsoft_appcenter_crashes_model_ErrorReport_ == IntPtr.Zero)
				id_getErrorAttachments_Lcom_microsoft_appcenter_crashes_model_ErrorReport_ = JNIEnv.GetMethodID (class_ref, "getErrorAttachments", "(Lcom/microsoft/appcenter/crashes/model/ErrorReport;)Ljava/lang/Iterable;");
			// One slot per Java parameter; a null report is passed as a zero handle, which Java
			// receives as null.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (e == null ? IntPtr.Zero : ((global::Java.Lang.Object) e).Handle);
			// TransferLocalRef lets the returned wrapper take over the local reference that the
			// call produced.
			return global::Java.Lang.Object.GetObject<global::Java.Lang.IIterable> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getErrorAttachments_Lcom_microsoft_appcenter_crashes_model_ErrorReport_, __args), JniHandleOwnership.TransferLocalRef)!;
		}

		/// <summary>
		/// Uses the same caching scheme as the getErrorAttachments delegate, for the void
		/// onBeforeSending callback.
		/// </summary>
		static Delegate? cb_onBeforeSending_Lcom_microsoft_appcenter_crashes_model_ErrorReport_;
#pragma warning disable 0169
		static Delegate GetOnBeforeSending_Lcom_microsoft_appcenter_crashes_model_ErrorReport_Handler ()
		{
			if (cb_onBeforeSending_Lcom_microsoft_appcenter_crashes_model_ErrorReport_ == null)
				cb_onBeforeSending_Lcom_microsoft_appcenter_crashes_model_ErrorReport_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnBeforeSending_Lcom_microsoft_appcenter_crashes_model_ErrorReport_);
			return cb_onBeforeSending_Lcom_microsoft_appcenter_crashes_model_ErrorReport_;
		}

		/// <summary>
		/// Java-to-managed entry for onBeforeSending: maps both handles without taking ownership
		/// and forwards the report.
		/// </summary>
		static void n_OnBeforeSending_Lcom_microsoft_appcenter_crashes_model_ErrorReport_ (IntPtr jnienv, IntPtr native__this, IntPtr native_e)
		{
			global::Microsoft.AppCenter.Crashes.Android.ICrashesListener __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Crashes.Android.ICrashesListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Microsoft.AppCenter.Crashes.Android.Model.ErrorReport? e = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Crashes.Android.Model.ErrorReport> (native_e, JniHandleOwnership.DoNotTransfer);
			__this.OnBeforeSending (e);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID, filled on the first OnBeforeSending call.
		/// </summary>
		IntPtr id_onBeforeSending_Lcom_microsoft_appcenter_crashes_model_ErrorReport_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.crashes']/interface[@name='CrashesListener']/method[@name='onBeforeSending' and count(parameter)=1 and parameter[1][@type='com.microsoft.appcenter.crashes.model.ErrorReport']]"
		[Register ("onBeforeSending", "(Lcom/microsoft/appcenter/crashes/model/ErrorReport;)V", "GetOnBeforeSending_Lcom_microsoft_appcenter_crashes_model_ErrorReport_Handler")]
		public unsafe void OnBeforeSending (global::Microsoft.AppCenter.Crashes.Android.Model.ErrorReport e)
		{
			if (id_onBeforeSending_Lcom_microsoft_appcenter_crashes_model_ErrorReport_ == IntPtr.Zero)
				id_onBeforeSending_Lcom_microsoft_appcenter_crashes_model_ErrorReport_ = JNIEnv.GetMethodID (class_ref, "onBeforeSending", "(Lcom/microsoft/appcenter/crashes/model/ErrorReport;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (e == null ? IntPtr.Zero : ((global::Java.Lang.Object) e).Handle);
			// Void call, so nothing is returned or converted back.
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onBeforeSending_Lcom_microsoft_appcenter_crashes_model_ErrorReport_, __args);
		}

		/// <summary>
		/// Cached delegate for onSendingFailed, whose entry point takes two object handles.
		/// </summary>
		static Delegate? cb_onSendingFailed_Lcom_microsoft_appcenter_crashes_model_ErrorReport_Ljava_lang_Exception_;
#pragma warning disable 0169
		static Delegate GetOnSendingFailed_Lcom_microsoft_appcenter_crashes_model_ErrorReport_Ljava_lang_Exception_Handler ()
		{
			if (cb_onSendingFailed_Lcom_microsoft_appcenter_crashes_model_ErrorReport_Ljava_lang_Exception_ == null)
				cb_onSendingFailed_Lcom_microsoft_appcenter_crashes_model_ErrorReport_Ljava_lang_Exception_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnSendingFailed_Lcom_microsoft_appcenter_crashes_model_ErrorReport_Ljava_lang_Exception_);
			return cb_onSendingFailed_Lcom_microsoft_appcenter_crashes_model_ErrorReport_Ljava_lang_Exception_;
		}

		/// <summary>
		/// Maps the report handle and the exception handle separately; either may come back null.
		/// </summary>
		static void n_OnSendingFailed_Lcom_microsoft_appcenter_crashes_model_ErrorReport_Ljava_lang_Exception_ (IntPtr jnienv, IntPtr native__this, IntPtr native_e, IntPtr native_exception)
		{
			global::Microsoft.AppCenter.Crashes.Android.ICrashesListener __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Crashes.Android.ICrashesListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Microsoft.AppCenter.Crashes.Android.Model.ErrorReport? e = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Crashes.Android.Model.ErrorReport> (native_e, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Exception? exception = global::Java.Lang.Object.GetObject<global::Java.Lang.Exception> (native_exception, JniHandleOwnership.DoNotTransfer);
			__this.OnSendingFailed (e, exception);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for the two-argument onSendingFailed signature.
		/// </summary>
		IntPtr id_onSendingFailed_Lcom_microsoft_appcenter_crashes_model_ErrorReport_Ljava_lang_Exception_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.crashes']/interface[@name='CrashesListener']/method[@name='onSendingFailed' and count(parameter)=2 and parameter[1][@type='com.microsoft.appcenter.crashes.model.ErrorReport'] and parameter[2][@type='java.lang.Exception']]"
		[Register ("onSendingFailed", "(Lcom/microsoft/appcenter/crashes/model/ErrorReport;Ljava/lang/Exception;)V", "GetOnSendingFailed_Lcom_microsoft_appcenter_crashes_model_ErrorReport_Ljava_lang_Exception_Handler")]
		public unsafe void OnSendingFailed (global::Microsoft.AppCenter.Crashes.Android.Model.ErrorReport e, global::Java.Lang.Exception exception)
		{
			if (id_onSendingFailed_Lcom_microsoft_appcenter_crashes_model_ErrorReport_Ljava_lang_Exception_ == IntPtr.Zero)
				id_onSendingFailed_Lcom_microsoft_appcenter_crashes_model_ErrorReport_Ljava_lang_Exception_ = JNIEnv.GetMethodID (class_ref, "onSendingFailed", "(Lcom/microsoft/appcenter/crashes/model/ErrorReport;Ljava/lang/Exception;)V");
			// Two slots in Java parameter order: the report first, then the exception.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (e == null ? IntPtr.Zero : ((global::Java.Lang.Object) e).Handle);
			// Reads the exception's handle through Throwable, the Java base type of Exception.
			__args [1] = new JValue (exception == null ? IntPtr.Zero : ((global::Java.Lang.Throwable) exception).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onSendingFailed_Lcom_microsoft_appcenter_crashes_model_ErrorReport_Ljava_lang_Exception_, __args);
		}

		/// <summary>
		/// Cached delegate for onSendingSucceeded, built the same way as the onBeforeSending one.
		/// </summary>
		static Delegate? cb_onSendingSucceeded_Lcom_microsoft_appcenter_crashes_model_ErrorReport_;
#pragma warning disable 0169
		static Delegate GetOnSendingSucceeded_Lcom_microsoft_appcenter_crashes_model_ErrorReport_Handler ()
		{
			if (cb_onSendingSucceeded_Lcom_microsoft_appcenter_crashes_model_ErrorReport_ == null)
				cb_onSendingSucceeded_Lcom_microsoft_appcenter_crashes_model_ErrorReport_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnSendingSucceeded_Lcom_microsoft_appcenter_crashes_model_ErrorReport_);
			return cb_onSendingSucceeded_Lcom_microsoft_appcenter_crashes_model_ErrorReport_;
		}

		/// <summary>
		/// Maps the report handle and forwards it to OnSendingSucceeded.
		/// </summary>
		static void n_OnSendingSucceeded_Lcom_microsoft_appcenter_crashes_model_ErrorReport_ (IntPtr jnienv, IntPtr native__this, IntPtr native_e)
		{
			global::Microsoft.AppCenter.Crashes.Android.ICrashesListener __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Crashes.Android.ICrashesListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Microsoft.AppCenter.Crashes.Android.Model.ErrorReport? e = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Crashes.Android.Model.ErrorReport> (native_e, JniHandleOwnership.DoNotTransfer);
			__this.OnSendingSucceeded (e);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID, filled on the first OnSendingSucceeded call.
		/// </summary>
		IntPtr id_onSendingSucceeded_Lcom_microsoft_appcenter_crashes_model_ErrorReport_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.crashes']/interface[@name='CrashesListener']/method[@name='onSendingSucceeded' and count(parameter)=1 and parameter[1][@type='com.microsoft.appcenter.crashes.model.ErrorReport']]"
		[Register ("onSendingSucceeded", "(Lcom/microsoft/appcenter/crashes/model/ErrorReport;)V", "GetOnSendingSucceeded_Lcom_microsoft_appcenter_crashes_model_ErrorReport_Handler")]
		public unsafe void OnSendingSucceeded (global::Microsoft.AppCenter.Crashes.Android.Model.ErrorReport e)
		{
			if (id_onSendingSucceeded_Lcom_microsoft_appcenter_crashes_model_ErrorReport_ == IntPtr.Zero)
				id_onSendingSucceeded_Lcom_microsoft_appcenter_crashes_model_ErrorReport_ = JNIEnv.GetMethodID (class_ref, "onSendingSucceeded", "(Lcom/microsoft/appcenter/crashes/model/ErrorReport;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (e == null ? IntPtr.Zero : ((global::Java.Lang.Object) e).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onSendingSucceeded_Lcom_microsoft_appcenter_crashes_model_ErrorReport_, __args);
		}

		/// <summary>
		/// Cached delegate for the parameterless shouldAwaitUserConfirmation callback, which
		/// returns a boolean.
		/// </summary>
		static Delegate? cb_shouldAwaitUserConfirmation;
#pragma warning disable 0169
		static Delegate GetShouldAwaitUserConfirmationHandler ()
		{
			if (cb_shouldAwaitUserConfirmation == null)
				cb_shouldAwaitUserConfirmation = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_ShouldAwaitUserConfirmation);
			return cb_shouldAwaitUserConfirmation;
		}

		/// <summary>
		/// Only the this handle needs mapping; the boolean result goes back to Java unchanged.
		/// </summary>
		static bool n_ShouldAwaitUserConfirmation (IntPtr jnienv, IntPtr native__this)
		{
			global::Microsoft.AppCenter.Crashes.Android.ICrashesListener __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Crashes.Android.ICrashesListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.ShouldAwaitUserConfirmation ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for the no-argument, boolean-returning signature.
		/// </summary>
		IntPtr id_shouldAwaitUserConfirmation;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.crashes']/interface[@name='CrashesListener']/method[@name='shouldAwaitUserConfirmation' and count(parameter)=0]"
		[Register ("shouldAwaitUserConfirmation", "()Z", "GetShouldAwaitUserConfirmationHandler")]
		public unsafe bool ShouldAwaitUserConfirmation ()
		{
			if (id_shouldAwaitUserConfirmation == IntPtr.Zero)
				id_shouldAwaitUserConfirmation = JNIEnv.GetMethodID (class_ref, "shouldAwaitUserConfirmation", "()Z");
			// No argument array is needed because the Java method takes no parameters.
			return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_shouldAwaitUserConfirmation);
		}

		/// <summary>
		/// Cached delegate for shouldProcess, which takes a report and returns a boolean.
		/// </summary>
		static Delegate? cb_shouldProcess_Lcom_microsoft_appcenter_crashes_model_ErrorReport_;
#pragma warning disable 0169
		static Delegate GetShouldProcess_Lcom_microsoft_appcenter_crashes_model_ErrorReport_Handler ()
		{
			if (cb_shouldProcess_Lcom_microsoft_appcenter_crashes_model_ErrorReport_ == null)
				cb_shouldProcess_Lcom_microsoft_appcenter_crashes_model_ErrorReport_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_ShouldProcess_Lcom_microsoft_appcenter_crashes_model_ErrorReport_);
			return cb_shouldProcess_Lcom_microsoft_appcenter_crashes_model_ErrorReport_;
		}

		/// <summary>
		/// Maps the report and returns the implementation's decision directly to Java.
		/// </summary>
		static bool n_ShouldProcess_Lcom_microsoft_appcenter_crashes_model_ErrorReport_ (IntPtr jnienv, IntPtr native__this, IntPtr native_e)
		{
			global::Microsoft.AppCenter.Crashes.Android.ICrashesListener __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Crashes.Android.ICrashesListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Microsoft.AppCenter.Crashes.Android.Model.ErrorReport? e = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Crashes.Android.Model.ErrorReport> (native_e, JniHandleOwnership.DoNotTransfer);
			return __this.ShouldProcess (e);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for shouldProcess, filled on its first call.
		/// </summary>
		IntPtr id_shouldProcess_Lcom_microsoft_appcenter_crashes_model_ErrorReport_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.crashes']/interface[@name='CrashesListener']/method[@name='shouldProcess' and count(parameter)=1 and parameter[1][@type='com.microsoft.appcenter.crashes.model.ErrorReport']]"
		[Register ("shouldProcess", "(Lcom/microsoft/appcenter/crashes/model/ErrorReport;)Z", "GetShouldProcess_Lcom_microsoft_appcenter_crashes_model_ErrorReport_Handler")]
		public unsafe bool ShouldProcess (global::Microsoft.AppCenter.Crashes.Android.Model.ErrorReport e)
		{
			if (id_shouldProcess_Lcom_microsoft_appcenter_crashes_model_ErrorReport_ == IntPtr.Zero)
				id_shouldProcess_Lcom_microsoft_appcenter_crashes_model_ErrorReport_ = JNIEnv.GetMethodID (class_ref, "shouldProcess", "(Lcom/microsoft/appcenter/crashes/model/ErrorReport;)Z");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (e == null ? IntPtr.Zero : ((global::Java.Lang.Object) e).Handle);
			// The Java boolean result is returned as is.
			return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_shouldProcess_Lcom_microsoft_appcenter_crashes_model_ErrorReport_, __args);
		}

	}
}
