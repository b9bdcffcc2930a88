/*
 * Lets managed code hold a Java object that implements the AnalyticsListener interface as an
 * IAnalyticsListener, and carries calls in both directions. Managed calls to OnBeforeSending,
 * OnSendingFailed and OnSendingSucceeded look up the Java method ID on first use, pack their
 * arguments into a JValue array on the stack and call the Java method through JNI. Calls arriving
 * from Java enter through the static n_ methods, which resolve the managed peer and its arguments
 * from raw handles and then call the interface method. The Get…Handler methods build those
 * delegates once and cache them in the static cb_ fields. The constructor checks the handle and
 * takes a global reference to the object's class, which every method ID lookup uses and which
 * Dispose releases.
 */
using System;
using Java.Interop;
using Microsoft.AppCenter.Android.Ingestion.Models;
using Android.Runtime;

namespace Microsoft.AppCenter.Analytics.Android.Channel;

/// <java-name>com/microsoft/appcenter/analytics/channel/AnalyticsListener</java-name>
[global::Android.Runtime.Register ("com/microsoft/appcenter/analytics/channel/AnalyticsListener", DoNotGenerateAcw=true)]
internal class IAnalyticsListenerInvoker : global::Java.Lang.Object, IAnalyticsListener {

	/// <summary>
	/// Global reference to the runtime class of the wrapped object, not the interface class; method
	/// IDs are looked up on it, and it is zero after Dispose.
	/// </summary>
	IntPtr class_ref;

	public static new IAnalyticsListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
	{
		return global::Java.Lang.Object.GetObject<Microsoft.AppCenter.Analytics.Android.Channel.IAnalyticsListener> (handle, transfer);
	}

	/// <summary>
	/// JNI handle of the AnalyticsListener interface class, used by Validate to test whether an
	/// incoming object implements it.
	/// </summary>
	static IntPtr java_class_ref {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	public override Java.Interop.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	protected override IntPtr ThresholdClass {
		get { return class_ref; }
	}

	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	/// <summary>
	/// Runs before the base constructor because it is evaluated as the base call's argument, so an
	/// object of the wrong type never gets wrapped; a matching handle is returned unchanged.
	/// </summary>
	static IntPtr Validate (IntPtr handle)
	{
		if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
			throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
					JNIEnv.GetClassNameFromInstance (handle), "com.microsoft.appcenter.analytics.channel.AnalyticsListener"));
		return handle;
	}

	/// <summary>
	/// GetObjectClass returns a local reference that is only valid for the current JNI frame, so it
	/// is promoted to a global reference and the local one is deleted at once.
	/// </summary>
	public IAnalyticsListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
	{
		var __c = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
		class_ref = JNIEnv.NewGlobalRef (__c);
		JNIEnv.DeleteLocalRef (__c);
	}

	/// <summary>
	/// The zero check and the reset to zero mean a second Dispose does not delete the same global
	/// reference twice; the base class is disposed last.
	/// </summary>
	protected override void Dispose (bool disposing)
	{
		if (this.class_ref != IntPtr.Zero)
			JNIEnv.DeleteGlobalRef (this.class_ref);
		this.class_ref = IntPtr.Zero;
		base.Dispose (disposing);
	}

	/// <summary>
	/// Shared by all instances; binds the interface's JNI name to this managed type.
	/// </summary>
	static readonly Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/microsoft/appcenter/analytics/channel/AnalyticsListener", typeof (IAnalyticsListenerInvoker));

	static Delegate cb_onBeforeSending_Lcom_microsoft_appcenter_ingestion_models_Log_;
#pragma warning disable 0169
	/// <summary>
	/// Creates the delegate over n_OnBeforeSending the first time it is requested and returns the
	/// same cached instance on every later call.
	/// </summary>
	static Delegate GetOnBeforeSending_Lcom_microsoft_appcenter_ingestion_models_Log_Handler ()
	{
		if (cb_onBeforeSending_Lcom_microsoft_appcenter_ingestion_models_Log_ == null)
			cb_onBeforeSending_Lcom_microsoft_appcenter_ingestion_models_Log_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnBeforeSending_Lcom_microsoft_appcenter_ingestion_models_Log_);
		return cb_onBeforeSending_Lcom_microsoft_appcenter_ingestion_models_Log_;
	}

	/// <summary>
	/// Entry point for calls from Java; DoNotTransfer leaves ownership of both handles with the
	/// caller, and a null log handle yields null, which is still passed on.
	/// </summary>
	static void n_OnBeforeSending_Lcom_microsoft_appcenter_ingestion_models_Log_ (IntPtr jnienv, IntPtr native__this, IntPtr native_log)
	{
		var __this = global::Java.Lang.Object.GetObject<Microsoft.AppCenter.Analytics.Android.Channel.IAnalyticsListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var log = global::Java.Lang.Object.GetObject<Microsoft.AppCenter.Android.Ingestion.Models.ILog> (native_log, JniHandleOwnership.DoNotTransfer);
		__this.OnBeforeSending (log!);
	}
#pragma warning restore 0169

	/// <summary>
	/// Per-instance method ID, zero until the first OnBeforeSending call resolves it against
	/// class_ref.
	/// </summary>
	IntPtr id_onBeforeSending_Lcom_microsoft_appcenter_ingestion_models_Log_;
	public unsafe void OnBeforeSending (global::Microsoft.AppCenter.Android.Ingestion.Models.ILog log)
	{
		if (id_onBeforeSending_Lcom_microsoft_appcenter_ingestion_models_Log_ == IntPtr.Zero)
			id_onBeforeSending_Lcom_microsoft_appcenter_ingestion_models_Log_ = JNIEnv.GetMethodID (class_ref, "onBeforeSending", "(Lcom/microsoft/appcenter/ingestion/models/Log;)V");
		JValue* __args = stackalloc JValue [1];
		// A null log is sent as a zero handle, which Java receives as null.
		__args [0] = new JValue (log == null ? IntPtr.Zero : ((global::Java.Lang.Object) log).Handle);
		JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onBeforeSending_Lcom_microsoft_appcenter_ingestion_models_Log_, __args);
	}

	static Delegate cb_onSendingFailed_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_Exception_;
#pragma warning disable 0169
	static Delegate GetOnSendingFailed_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_Exception_Handler ()
	{
		if (cb_onSendingFailed_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_Exception_ == null)
			cb_onSendingFailed_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_Exception_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnSendingFailed_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_Exception_);
		return cb_onSendingFailed_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_Exception_;
	}

	/// <summary>
	/// Resolves the peer, the log and the exception from their handles without taking ownership,
	/// then forwards both in the order the Java signature declares.
	/// </summary>
	static void n_OnSendingFailed_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_Exception_ (IntPtr jnienv, IntPtr native__this, IntPtr native_log, IntPtr native_exception)
	{
		var __this = global::Java.Lang.Object.GetObject<Microsoft.AppCenter.Analytics.Android.Channel.IAnalyticsListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var log = global::Java.Lang.Object.GetObject<Microsoft.AppCenter.Android.Ingestion.Models.ILog> (native_log, JniHandleOwnership.DoNotTransfer)!;
		var exception = global::Java.Lang.Object.GetObject<Java.Lang.Exception> (native_exception, JniHandleOwnership.DoNotTransfer)!;
		__this.OnSendingFailed (log, exception);
	}
#pragma warning restore 0169

	IntPtr id_onSendingFailed_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_Exception_;
	/// <summary>
	/// The ID is resolved on first use; argument slot 0 holds the log and slot 1 the exception,
	/// matching the signature string, and the exception's handle is read through Throwable.
	/// </summary>
	public unsafe void OnSendingFailed (global::Microsoft.AppCenter.Android.Ingestion.Models.ILog log, global::Java.Lang.Exception exception)
	{
		if (id_onSendingFailed_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_Exception_ == IntPtr.Zero)
			id_onSendingFailed_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_Exception_ = JNIEnv.GetMethodID (class_ref, "onSendingFailed", "(Lcom/microsoft/appcenter/ingestion/models/Log;Ljava/lang/Exception;)V");
		JValue* __args = stackalloc JValue [2];
		__args [0] = new JValue (log == null ? IntPtr.Zero : ((global::Java.Lang.Object) log).Handle);
		__args [1] = new JValue (((object) exception) == null ? IntPtr.Zero : ((global::Java.Lang.Throwable) exception).Handle);
		JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onSendingFailed_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_Exception_, __args);
	}

	static Delegate cb_onSendingSucceeded_Lcom_microsoft_appcenter_ingestion_models_Log_;
#pragma warning disable 0169
	static Delegate GetOnSendingSucceeded_Lcom_microsoft_appcenter_ingestion_models_Log_Handler ()
	{
		if (cb_onSendingSucceeded_Lcom_microsoft_appcenter_ingestion_models_Log_ == null)
			cb_onSendingSucceeded_Lcom_microsoft_appcenter_ingestion_models_Log_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnSendingSucceeded_Lcom_microsoft_appcenter_ingestion_models_Log_);
		return cb_onSendingSucceeded_Lcom_microsoft_appcenter_ingestion_models_Log_;
	}

	/// <summary>
	/// Same path as the other callbacks: resolve peer and log from borrowed handles, then call
	/// OnSendingSucceeded.
	/// </summary>
	static void n_OnSendingSucceeded_Lcom_microsoft_appcenter_ingestion_models_Log_ (IntPtr jnienv, IntPtr native__this, IntPtr native_log)
	{
		var __this = global::Java.Lang.Object.GetObject<Microsoft.AppCenter.Analytics.Android.Channel.IAnalyticsListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var log = global::Java.Lang.Object.GetObject<Microsoft.AppCenter.Android.Ingestion.Models.ILog> (native_log, JniHandleOwnership.DoNotTransfer)!;
		__this.OnSendingSucceeded (log);
	}
#pragma warning restore 0169

	IntPtr id_onSendingSucceeded_Lcom_microsoft_appcenter_ingestion_models_Log_;
	/// <summary>
	/// Resolves the method ID once per instance, then passes the log handle, or zero for null, in a
	/// one-slot stack array.
	/// </summary>
	public unsafe void OnSendingSucceeded (global::Microsoft.AppCenter.Android.Ingestion.Models.ILog log)
	{
		if (id_onSendingSucceeded_Lcom_microsoft_appcenter_ingestion_models_Log_ == IntPtr.Zero)
			id_onSendingSucceeded_Lcom_microsoft_appcenter_ingestion_models_Log_ = JNIEnv.GetMethodID (class_ref, "onSendingSucceeded", "(Lcom/microsoft/appcenter/ingestion/models/Log;)V");
		JValue* __args = stackalloc JValue [1];
		__args [0] = new JValue (log == null ? IntPtr.Zero : ((global::Java.Lang.Object) log).Handle);
		JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onSendingSucceeded_Lcom_microsoft_appcenter_ingestion_models_Log_, __args);
	}
}
