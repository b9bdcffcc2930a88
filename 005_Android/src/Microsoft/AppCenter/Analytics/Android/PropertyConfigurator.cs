/*
 * Exposes the Java PropertyConfigurator class, a subclass of AbstractChannelListener, to managed
 * code: setting the app name, version and locale, the user ID, event properties of several value
 * types, removing an event property and collecting the device ID. Each public method turns its
 * arguments into JNI values, calls the Java method named by an id string of the form
 * name.(signature) through _members.InstanceMethods.InvokeVirtualVoidMethod, and deletes in a
 * finally block any Java strings it created. Because the methods are virtual and registered with a
 * handler name, Java can also call back into managed overrides. The Get…Handler methods create and
 * cache a delegate over the matching static n_ method, which finds the managed peer, converts the
 * JNI arguments back to managed values and calls the virtual method. Instances are wrapped around
 * an existing Java reference through the protected constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Microsoft.AppCenter.Android.Channel;

namespace Microsoft.AppCenter.Analytics.Android;

/// <java-name>com/microsoft/appcenter/analytics/PropertyConfigurator</java-name>
[global::Android.Runtime.Register ("com/microsoft/appcenter/analytics/PropertyConfigurator", DoNotGenerateAcw=true)]
public class PropertyConfigurator
	: AbstractChannelListener
{
	/// <summary>
	/// Hides the base member; returns the handle of the PropertyConfigurator class itself from
	/// _members, not a per-instance reference.
	/// </summary>
	internal static new IntPtr class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	public override Java.Interop.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	/// <summary>
	/// Both threshold members come from _members, so the base class treats this Java class and this
	/// managed type as the pair used for dispatch.
	/// </summary>
	protected override IntPtr ThresholdClass {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	/// <summary>
	/// Wraps an existing Java object rather than creating one; transfer decides whether the wrapper
	/// takes over the javaReference handle.
	/// </summary>
	protected PropertyConfigurator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	/// <summary>
	/// Shared by all instances; every id string below is resolved against the Java class named
	/// here.
	/// </summary>
	static readonly Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/microsoft/appcenter/analytics/PropertyConfigurator", typeof (PropertyConfigurator));

	/// <summary>
	/// Null until GetCollectDeviceIdHandler first runs, after which the same delegate is reused.
	/// </summary>
	static Delegate cb_collectDeviceId;
#pragma warning disable 0169
	/// <summary>
	/// This method's name is the third argument of the Register attribute on CollectDeviceId, so
	/// the two must stay identical.
	/// </summary>
	static Delegate GetCollectDeviceIdHandler ()
	{
		if (cb_collectDeviceId == null)
			cb_collectDeviceId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_CollectDeviceId);
		return cb_collectDeviceId;
	}

	/// <summary>
	/// Called from Java; the peer is looked up without taking ownership of native__this, and the
	/// call goes through the virtual method so a managed override runs.
	/// </summary>
	static void n_CollectDeviceId (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<Microsoft.AppCenter.Analytics.Android.PropertyConfigurator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		__this.CollectDeviceId ();
	}
#pragma warning restore 0169

	/// <summary>
	/// The signature ()V means no arguments and a void return, so null is passed as the argument
	/// array.
	/// </summary>
	[global::Android.Runtime.Register ("collectDeviceId", "()V", "GetCollectDeviceIdHandler")]
	public virtual unsafe void CollectDeviceId () 
	{
		// The id is the Java method name, a dot, then its JNI signature; it has to match the Java
		// declaration exactly for the method to be found.
		const string __id = "collectDeviceId.()V";
		_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
	}

	static Delegate cb_removeEventProperty_Ljava_lang_String_;
#pragma warning disable 0169
	static Delegate GetRemoveEventProperty_Ljava_lang_String_Handler ()
	{
		if (cb_removeEventProperty_Ljava_lang_String_ == null)
			cb_removeEventProperty_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RemoveEventProperty_Ljava_lang_String_);
		return cb_removeEventProperty_Ljava_lang_String_;
	}

	/// <summary>
	/// The key handle is read into a managed string without taking ownership; a null handle gives
	/// null, which is forwarded with the null-forgiving operator.
	/// </summary>
	static void n_RemoveEventProperty_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_key)
	{
		var __this = global::Java.Lang.Object.GetObject<Microsoft.AppCenter.Analytics.Android.PropertyConfigurator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		string? key = JNIEnv.GetString (native_key, JniHandleOwnership.DoNotTransfer);
		__this.RemoveEventProperty (key!);
	}
#pragma warning restore 0169

	[global::Android.Runtime.Register ("removeEventProperty", "(Ljava/lang/String;)V", "GetRemoveEventProperty_Ljava_lang_String_Handler")]
	public virtual unsafe void RemoveEventProperty (string key)
	{
		// NewString creates a JNI local reference; the finally block deletes it even when the Java
		// call throws, so repeated calls do not pile up local references.
		IntPtr native_key = JNIEnv.NewString (key);
		const string __id = "removeEventProperty.(Ljava/lang/String;)V";
		try {
			// One stack slot for the single string argument, released when the method returns.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_key);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			JNIEnv.DeleteLocalRef (native_key);
		}
	}

	static Delegate cb_setAppLocale_Ljava_lang_String_;
#pragma warning disable 0169
	static Delegate GetSetAppLocale_Ljava_lang_String_Handler ()
	{
		if (cb_setAppLocale_Ljava_lang_String_ == null)
			cb_setAppLocale_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetAppLocale_Ljava_lang_String_);
		return cb_setAppLocale_Ljava_lang_String_;
	}

	/// <summary>
	/// Converts the borrowed locale handle to a string and forwards it to the virtual SetAppLocale.
	/// </summary>
	static void n_SetAppLocale_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_appLocale)
	{
		var __this = global::Java.Lang.Object.GetObject<Microsoft.AppCenter.Analytics.Android.PropertyConfigurator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		string? appLocale = JNIEnv.GetString (native_appLocale, JniHandleOwnership.DoNotTransfer);
		__this.SetAppLocale (appLocale!);
	}
#pragma warning restore 0169

	/// <summary>
	/// Same shape as RemoveEventProperty: one Java string built from appLocale, passed in one slot
	/// and deleted in finally.
	/// </summary>
	[global::Android.Runtime.Register ("setAppLocale", "(Ljava/lang/String;)V", "GetSetAppLocale_Ljava_lang_String_Handler")]
	public virtual unsafe void SetAppLocale (string appLocale)
	{
		IntPtr native_appLocale = JNIEnv.NewString (appLocale);
		const string __id = "setAppLocale.(Ljava/lang/String;)V";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_appLocale);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			JNIEnv.DeleteLocalRef (native_appLocale);
		}
	}

	static Delegate cb_setAppName_Ljava_lang_String_;
#pragma warning disable 0169
	static Delegate GetSetAppName_Ljava_lang_String_Handler ()
	{
		if (cb_setAppName_Ljava_lang_String_ == null)
			cb_setAppName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetAppName_Ljava_lang_String_);
		return cb_setAppName_Ljava_lang_String_;
	}

	/// <summary>
	/// Converts the borrowed name handle to a string and dispatches to the virtual SetAppName.
	/// </summary>
	static void n_SetAppName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_appName)
	{
		var __this = global::Java.Lang.Object.GetObject<Microsoft.AppCenter.Analytics.Android.PropertyConfigurator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		string? appName = JNIEnv.GetString (native_appName, JniHandleOwnership.DoNotTransfer);
		__this.SetAppName (appName!);
	}
#pragma warning restore 0169

	/// <summary>
	/// Creates one Java string for appName, calls setAppName with signature (Ljava/lang/String;)V
	/// and deletes the string afterwards.
	/// </summary>
	[global::Android.Runtime.Register ("setAppName", "(Ljava/lang/String;)V", "GetSetAppName_Ljava_lang_String_Handler")]
	public virtual unsafe void SetAppName (string appName)
	{
		IntPtr native_appName = JNIEnv.NewString (appName);
		const string __id = "setAppName.(Ljava/lang/String;)V";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_appName);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			JNIEnv.DeleteLocalRef (native_appName);
		}
	}

	static Delegate cb_setAppVersion_Ljava_lang_String_;
#pragma warning disable 0169
	static Delegate GetSetAppVersion_Ljava_lang_String_Handler ()
	{
		if (cb_setAppVersion_Ljava_lang_String_ == null)
			cb_setAppVersion_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetAppVersion_Ljava_lang_String_);
		return cb_setAppVersion_Ljava_lang_String_;
	}

	/// <summary>
	/// Converts the borrowed version handle to a string and dispatches to the virtual
	/// SetAppVersion.
	/// </summary>
	static void n_SetAppVersion_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_appVersion)
	{
		var __this = global::Java.Lang.Object.GetObject<Microsoft.AppCenter.Analytics.Android.PropertyConfigurator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		string? appVersion = JNIEnv.GetString (native_appVersion, JniHandleOwnership.DoNotTransfer);
		__this.SetAppVersion (appVersion!);
	}
#pragma warning restore 0169

	/// <summary>
	/// Creates one Java string for appVersion, passes it as the only argument and deletes it in
	/// finally.
	/// </summary>
	[global::Android.Runtime.Register ("setAppVersion", "(Ljava/lang/String;)V", "GetSetAppVersion_Ljava_lang_String_Handler")]
	public virtual unsafe void SetAppVersion (string appVersion)
	{
		IntPtr native_appVersion = JNIEnv.NewString (appVersion);
		const string __id = "setAppVersion.(Ljava/lang/String;)V";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_appVersion);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			JNIEnv.DeleteLocalRef (native_appVersion);
		}
	}
	/// <summary>
	/// Each Java setEventProperty overload gets its own delegate field, handler and n_ method; the
	/// JNI type letter at the end of the name (Z for boolean here) keeps them apart.
	/// </summary>
	static Delegate cb_setEventProperty_Ljava_lang_String_Z;
#pragma warning disable 0169
	static Delegate GetSetEventProperty_Ljava_lang_String_ZHandler ()
	{
		if (cb_setEventProperty_Ljava_lang_String_Z == null)
			cb_setEventProperty_Ljava_lang_String_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLZ_V) n_SetEventProperty_Ljava_lang_String_Z);
		return cb_setEventProperty_Ljava_lang_String_Z;
	}

	/// <summary>
	/// The boolean arrives as a JNI primitive and is forwarded as is; only the key needs
	/// converting.
	/// </summary>
	static void n_SetEventProperty_Ljava_lang_String_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_key, bool value)
	{
		var __this = global::Java.Lang.Object.GetObject<Microsoft.AppCenter.Analytics.Android.PropertyConfigurator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		string? key = JNIEnv.GetString (native_key, JniHandleOwnership.DoNotTransfer);
		__this.SetEventProperty (key!, value);
	}
#pragma warning restore 0169

	/// <summary>
	/// The registered signature (Ljava/lang/String;Z)V selects the boolean overload on the Java
	/// side.
	/// </summary>
	[global::Android.Runtime.Register ("setEventProperty", "(Ljava/lang/String;Z)V", "GetSetEventProperty_Ljava_lang_String_ZHandler")]
	public virtual unsafe void SetEventProperty (string key, bool value)
	{
		IntPtr native_key = JNIEnv.NewString (key);
		const string __id = "setEventProperty.(Ljava/lang/String;Z)V";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (native_key);
			// A primitive is copied into the slot by value, so only the key's local reference
			// needs deleting afterwards.
			__args [1] = new JniArgumentValue (value);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			JNIEnv.DeleteLocalRef (native_key);
		}
	}

	/// <summary>
	/// Delegate cache for the double overload, whose JNI signature letter is D.
	/// </summary>
	static Delegate cb_setEventProperty_Ljava_lang_String_D;
#pragma warning disable 0169
	static Delegate GetSetEventProperty_Ljava_lang_String_DHandler ()
	{
		if (cb_setEventProperty_Ljava_lang_String_D == null)
			cb_setEventProperty_Ljava_lang_String_D = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLD_V) n_SetEventProperty_Ljava_lang_String_D);
		return cb_setEventProperty_Ljava_lang_String_D;
	}

	static void n_SetEventProperty_Ljava_lang_String_D (IntPtr jnienv, IntPtr native__this, IntPtr native_key, double value)
	{
		var __this = global::Java.Lang.Object.GetObject<Microsoft.AppCenter.Analytics.Android.PropertyConfigurator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		string? key = JNIEnv.GetString (native_key, JniHandleOwnership.DoNotTransfer);
		__this.SetEventProperty (key!, value);
	}
#pragma warning restore 0169

	/// <summary>
	/// Same steps as the boolean overload; the D in the id string selects the Java overload taking
	/// a double.
	/// </summary>
	[global::Android.Runtime.Register ("setEventProperty", "(Ljava/lang/String;D)V", "GetSetEventProperty_Ljava_lang_String_DHandler")]
	public virtual unsafe void SetEventProperty (string key, double value)
	{
		IntPtr native_key = JNIEnv.NewString (key);
		const string __id = "setEventProperty.(Ljava/lang/String;D)V";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (native_key);
			__args [1] = new JniArgumentValue (value);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			JNIEnv.DeleteLocalRef (native_key);
		}
	}
	/// <summary>
	/// Delegate cache for the overload whose value is also a Java string.
	/// </summary>
	static Delegate cb_setEventProperty_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
	static Delegate GetSetEventProperty_Ljava_lang_String_Ljava_lang_String_Handler ()
	{
		if (cb_setEventProperty_Ljava_lang_String_Ljava_lang_String_ == null)
			cb_setEventProperty_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_SetEventProperty_Ljava_lang_String_Ljava_lang_String_);
		return cb_setEventProperty_Ljava_lang_String_Ljava_lang_String_;
	}

	/// <summary>
	/// Both the key and the value handles are borrowed and turned into managed strings; either may
	/// come out null.
	/// </summary>
	static void n_SetEventProperty_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_key, IntPtr native_value)
	{
		var __this = global::Java.Lang.Object.GetObject<Microsoft.AppCenter.Analytics.Android.PropertyConfigurator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		string? key = JNIEnv.GetString (native_key, JniHandleOwnership.DoNotTransfer);
		string? value = JNIEnv.GetString (native_value, JniHandleOwnership.DoNotTransfer);
		__this.SetEventProperty (key!, value!);
	}
#pragma warning restore 0169

	/// <summary>
	/// Two Java strings are created, one per argument, and both local references are deleted in
	/// finally once the call returns.
	/// </summary>
	[global::Android.Runtime.Register ("setEventProperty", "(Ljava/lang/String;Ljava/lang/String;)V", "GetSetEventProperty_Ljava_lang_String_Ljava_lang_String_Handler")]
	public virtual unsafe void SetEventProperty (string key, string value)
	{
		IntPtr native_key = JNIEnv.NewString (key);
		IntPtr native_value = JNIEnv.NewString (value);
		const string __id = "setEventProperty.(Ljava/lang/String;Ljava/lang/String;)V";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (native_key);
			__args [1] = new JniArgumentValue (native_value);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			JNIEnv.DeleteLocalRef (native_key);
			JNIEnv.DeleteLocalRef (native_value);
		}
	}

	/// <summary>
	/// Delegate cache for the overload taking a java.util.Date value.
	/// </summary>
	static Delegate cb_setEventProperty_Ljava_lang_String_Ljava_util_Date_;
#pragma warning disable 0169
	static Delegate GetSetEventProperty_Ljava_lang_String_Ljava_util_Date_Handler ()
	{
		if (cb_setEventProperty_Ljava_lang_String_Ljava_util_Date_ == null)
			cb_setEventProperty_Ljava_lang_String_Ljava_util_Date_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_SetEventProperty_Ljava_lang_String_Ljava_util_Date_);
		return cb_setEventProperty_Ljava_lang_String_Ljava_util_Date_;
	}

	static void n_SetEventProperty_Ljava_lang_String_Ljava_util_Date_ (IntPtr jnienv, IntPtr native__this, IntPtr native_key, IntPtr native_value)
	{
		var __this = global::Java.Lang.Object.GetObject<Microsoft.AppCenter.Analytics.Android.PropertyConfigurator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		string? key = JNIEnv.GetString (native_key, JniHandleOwnership.DoNotTransfer);
		// The Date handle is resolved to its managed peer instead of being converted, since it is
		// a Java object and not a primitive or a string.
		Java.Util.Date? value = global::Java.Lang.Object.GetObject<Java.Util.Date> (native_value, JniHandleOwnership.DoNotTransfer);
		__this.SetEventProperty (key!, value!);
	}
#pragma warning restore 0169

	/// <summary>
	/// Only the key is a newly created Java string; the Date is passed by its existing handle, or
	/// zero for null.
	/// </summary>
	[global::Android.Runtime.Register ("setEventProperty", "(Ljava/lang/String;Ljava/util/Date;)V", "GetSetEventProperty_Ljava_lang_String_Ljava_util_Date_Handler")]
	public virtual unsafe void SetEventProperty (string key, Java.Util.Date value)
	{
		IntPtr native_key = JNIEnv.NewString (key);
		const string __id = "setEventProperty.(Ljava/lang/String;Ljava/util/Date;)V";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (native_key);
			__args [1] = new JniArgumentValue (((object) value) == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			JNIEnv.DeleteLocalRef (native_key);
			// Keeps the managed Date wrapper reachable until the Java call has returned, so
			// garbage collection cannot release its handle while Java still uses it.
			GC.KeepAlive (value);
		}
	}

	/// <summary>
	/// Delegate cache for the long overload, whose JNI signature letter is J.
	/// </summary>
	static Delegate cb_setEventProperty_Ljava_lang_String_J;
#pragma warning disable 0169
	static Delegate GetSetEventProperty_Ljava_lang_String_JHandler ()
	{
		if (cb_setEventProperty_Ljava_lang_String_J == null)
			cb_setEventProperty_Ljava_lang_String_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLJ_V) n_SetEventProperty_Ljava_lang_String_J);
		return cb_setEventProperty_Ljava_lang_String_J;
	}

	static void n_SetEventProperty_Ljava_lang_String_J (IntPtr jnienv, IntPtr native__this, IntPtr native_key, long value)
	{
		var __this = global::Java.Lang.Object.GetObject<Microsoft.AppCenter.Analytics.Android.PropertyConfigurator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		string? key = JNIEnv.GetString (native_key, JniHandleOwnership.DoNotTransfer);
		__this.SetEventProperty (key!, value);
	}
#pragma warning restore 0169

	/// <summary>
	/// A 64-bit long is passed by value in slot 1; the id's J selects the Java overload taking a
	/// long.
	/// </summary>
	[global::Android.Runtime.Register ("setEventProperty", "(Ljava/lang/String;J)V", "GetSetEventProperty_Ljava_lang_String_JHandler")]
	public virtual unsafe void SetEventProperty (string key, long value)
	{
		IntPtr native_key = JNIEnv.NewString (key);
		const string __id = "setEventProperty.(Ljava/lang/String;J)V";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (native_key);
			__args [1] = new JniArgumentValue (value);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			JNIEnv.DeleteLocalRef (native_key);
		}
	}

	/// <summary>
	/// Delegate cache for setUserId, created on first request by its handler.
	/// </summary>
	static Delegate cb_setUserId_Ljava_lang_String_;
#pragma warning disable 0169
	static Delegate GetSetUserId_Ljava_lang_String_Handler ()
	{
		if (cb_setUserId_Ljava_lang_String_ == null)
			cb_setUserId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetUserId_Ljava_lang_String_);
		return cb_setUserId_Ljava_lang_String_;
	}

	/// <summary>
	/// Converts the borrowed user ID handle to a string and dispatches to the virtual SetUserId.
	/// </summary>
	static void n_SetUserId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_userId)
	{
		var __this = global::Java.Lang.Object.GetObject<Microsoft.AppCenter.Analytics.Android.PropertyConfigurator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		string? userId = JNIEnv.GetString (native_userId, JniHandleOwnership.DoNotTransfer);
		__this.SetUserId (userId!);
	}
#pragma warning restore 0169

	/// <summary>
	/// Creates one Java string for userId, calls setUserId with it and deletes the local reference
	/// in finally.
	/// </summary>
	[global::Android.Runtime.Register ("setUserId", "(Ljava/lang/String;)V", "GetSetUserId_Ljava_lang_String_Handler")]
	public virtual unsafe void SetUserId (string userId)
	{
		IntPtr native_userId = JNIEnv.NewString (userId);
		const string __id = "setUserId.(Ljava/lang/String;)V";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_userId);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			JNIEnv.DeleteLocalRef (native_userId);
		}
	}
}
