/*
 * Exposes a Java log model class to .NET and routes calls across JNI in both directions. Each
 * managed property or method calls the matching Java method through the shared _members table.
 * Arguments are converted to JNI handles, and returned local references are turned into managed
 * wrappers. For each overridable member, a static n_ callback lets Java call into a managed
 * subclass override; Java reaches it through a lazily cached delegate named in the member's
 * Register attribute. Type is left abstract, and AbstractLogInvoker implements it so that an
 * existing Java instance can be wrapped as a concrete managed object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Microsoft.AppCenter.Android.Ingestion.Models {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/class[@name='AbstractLog']"
	[global::Android.Runtime.Register ("com/microsoft/appcenter/ingestion/models/AbstractLog", DoNotGenerateAcw=true)]
	public abstract class AbstractLog : global::Java.Lang.Object, ILog {
		/// <summary>
		/// JNI lookup table for the Java class named here. Every instance member below finds its
		/// Java method through it, using a name-plus-signature string. typeof(AbstractLog) records
		/// which managed type owns these bindings, and the invoke calls use that when choosing how
		/// to dispatch.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/microsoft/appcenter/ingestion/models/AbstractLog", typeof (AbstractLog));

		/// <summary>
		/// Hides the inherited class_ref so that code in this assembly gets the JNI class handle of
		/// this Java class, not that of java.lang.Object.
		/// </summary>
		internal static new IntPtr class_ref
		{
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Returning this table is what makes the runtime's member lookups for this instance
		/// resolve against this Java class rather than a base class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers
		{
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType report this Java class and its managed peer type to the
		/// runtime. The runtime uses them as the boundary of this binding when deciding how a call
		/// from a managed subclass reaches Java.
		/// </summary>
		protected override IntPtr ThresholdClass
		{
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType
		{
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object handle, and transfer says whether the wrapper takes over
		/// that JNI reference. The class is abstract, so this constructor is reached only through
		/// subclasses such as AbstractLogInvoker.
		/// </summary>
		protected AbstractLog (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		/// <summary>
		/// Delegate cache for the getDevice callback. It stays null until the handler method below
		/// first builds the delegate.
		/// </summary>
		static Delegate? cb_getDevice;
#pragma warning disable 0169
		/// <summary>
		/// This method is named in the Register attribute on Device and is looked up by that name
		/// when Java must call a managed override of getDevice. The first call wraps n_GetDevice
		/// with JNINativeWrapper and stores it; later calls return the same delegate.
		/// </summary>
		static Delegate GetGetDeviceHandler ()
		{
			if (cb_getDevice == null)
				cb_getDevice = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDevice);
			return cb_getDevice;
		}

		/// <summary>
		/// Entry point for Java calls to getDevice on a managed subclass. It finds the managed
		/// wrapper for native__this without taking ownership of that reference, then reads Device,
		/// running any override. It returns a new local reference, which the Java caller then owns.
		/// </summary>
		static IntPtr n_GetDevice (IntPtr jnienv, IntPtr native__this)
		{
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<Microsoft.AppCenter.Android.Ingestion.Models.AbstractLog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)! .Device);
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the setDevice callback, filled on first use in the same way as the
		/// getter's cache.
		/// </summary>
		static Delegate? cb_setDevice_Lcom_microsoft_appcenter_ingestion_models_Device_;
#pragma warning disable 0169
		static Delegate GetSetDevice_Lcom_microsoft_appcenter_ingestion_models_Device_Handler ()
		{
			if (cb_setDevice_Lcom_microsoft_appcenter_ingestion_models_Device_ == null)
				cb_setDevice_Lcom_microsoft_appcenter_ingestion_models_Device_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetDevice_Lcom_microsoft_appcenter_ingestion_models_Device_);
			return cb_setDevice_Lcom_microsoft_appcenter_ingestion_models_Device_;
		}

		/// <summary>
		/// Java-to-managed path for setDevice. Both incoming handles are borrowed (DoNotTransfer)
		/// because Java still owns them. The wrapped Device is assigned through the managed
		/// property so that an override sees the new value.
		/// </summary>
		static void n_SetDevice_Lcom_microsoft_appcenter_ingestion_models_Device_ (IntPtr jnienv, IntPtr native__this, IntPtr native_value)
		{
			global::Microsoft.AppCenter.Android.Ingestion.Models.AbstractLog __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.AbstractLog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Microsoft.AppCenter.Android.Ingestion.Models.Device value = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.Device> (native_value, JniHandleOwnership.DoNotTransfer)!;
			__this.Device = value;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/class[@name='AbstractLog']/method[@name='getDevice' and count(parameter)=0]"
		[Register ("getDevice", "()Lcom/microsoft/appcenter/ingestion/models/Device;", "GetGetDeviceHandler")]
		public virtual unsafe global::Microsoft.AppCenter.Android.Ingestion.Models.Device Device {
			// Calls Java getDevice with no arguments. GetObject with TransferLocalRef takes
			// ownership of the returned local reference, finds or creates the managed wrapper, and
			// releases the reference. The trailing ! only silences the nullable warning and adds
			// no null check.
			get {
				const string __id = "getDevice.()Lcom/microsoft/appcenter/ingestion/models/Device;";
				// InvokeVirtual calls dispatch virtually when this object's type is the declaring
				// type. For a managed subclass they call the Java implementation non-virtually, so
				// a managed override that calls base ends in Java code rather than looping back
				// through its n_ callback.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.Device> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
			// Registering the setter separately points Java at its own handler, so a managed
			// override of just the setter is also reachable from Java.
			[Register ("setDevice", "(Lcom/microsoft/appcenter/ingestion/models/Device;)V", "GetSetDevice_Lcom_microsoft_appcenter_ingestion_models_Device_Handler")]
			set {
				const string __id = "setDevice.(Lcom/microsoft/appcenter/ingestion/models/Device;)V";
				try {
					// The one argument lives in a stack buffer only for the duration of the call.
					// A null Device is passed as a zero handle, which Java receives as null.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Keeps the managed wrapper reachable until the Java call returns. Without
					// this, the wrapper could be collected and its handle released while Java is
					// still using the argument.
					GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Delegate cache for the getDistributionGroupId callback, built lazily by the method
		/// below.
		/// </summary>
		static Delegate? cb_getDistributionGroupId;
#pragma warning disable 0169
		static Delegate GetGetDistributionGroupIdHandler ()
		{
			if (cb_getDistributionGroupId == null)
				cb_getDistributionGroupId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDistributionGroupId);
			return cb_getDistributionGroupId;
		}

		/// <summary>
		/// Converts the managed string from the property, including any override, into a newly
		/// created Java string local reference returned to the caller.
		/// </summary>
		static IntPtr n_GetDistributionGroupId (IntPtr jnienv, IntPtr native__this)
		{
			return global::Android.Runtime.JNIEnv.NewString (global::Java.Lang.Object.GetObject<Microsoft.AppCenter.Android.Ingestion.Models.AbstractLog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)! .DistributionGroupId);
		}
#pragma warning restore 0169

		static Delegate? cb_setDistributionGroupId_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetDistributionGroupId_Ljava_lang_String_Handler ()
		{
			if (cb_setDistributionGroupId_Ljava_lang_String_ == null)
				cb_setDistributionGroupId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetDistributionGroupId_Ljava_lang_String_);
			return cb_setDistributionGroupId_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed setter path for DistributionGroupId, mirroring n_SetDevice but with a
		/// string argument.
		/// </summary>
		static void n_SetDistributionGroupId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_value)
		{
			global::Microsoft.AppCenter.Android.Ingestion.Models.AbstractLog __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.AbstractLog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// GetString copies the Java characters into a managed string and leaves the caller's
			// reference alone, because of DoNotTransfer.
			string? value = global::Android.Runtime.JNIEnv.GetString (native_value, JniHandleOwnership.DoNotTransfer)!;
			__this.DistributionGroupId = value;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/class[@name='AbstractLog']/method[@name='getDistributionGroupId' and count(parameter)=0]"
		[Register ("getDistributionGroupId", "()Ljava/lang/String;", "GetGetDistributionGroupIdHandler")]
		public virtual unsafe string? DistributionGroupId {
			get {
				const string __id = "getDistributionGroupId.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// GetString with TransferLocalRef copies the characters and deletes the returned
				// local reference, so each read produces a fresh managed string.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setDistributionGroupId", "(Ljava/lang/String;)V", "GetSetDistributionGroupId_Ljava_lang_String_Handler")]
			set {
				const string __id = "setDistributionGroupId.(Ljava/lang/String;)V";
				// Strings need their own Java copy. NewString creates a local reference, and the
				// finally block frees it even when the Java call throws, so repeated sets do not
				// fill the JNI local reference table.
				IntPtr native_value = global::Android.Runtime.JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Delegate cache for the getSid callback.
		/// </summary>
		static Delegate? cb_getSid;
#pragma warning disable 0169
		static Delegate GetGetSidHandler ()
		{
			if (cb_getSid == null)
				cb_getSid = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSid);
			return cb_getSid;
		}

		/// <summary>
		/// Same pattern as n_GetDevice, with the UUID wrapper converted back to a local reference
		/// for Java.
		/// </summary>
		static IntPtr n_GetSid (IntPtr jnienv, IntPtr native__this)
		{
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<Microsoft.AppCenter.Android.Ingestion.Models.AbstractLog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)! .Sid);
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the setSid callback.
		/// </summary>
		static Delegate? cb_setSid_Ljava_util_UUID_;
#pragma warning disable 0169
		static Delegate GetSetSid_Ljava_util_UUID_Handler ()
		{
			if (cb_setSid_Ljava_util_UUID_ == null)
				cb_setSid_Ljava_util_UUID_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetSid_Ljava_util_UUID_);
			return cb_setSid_Ljava_util_UUID_;
		}

		static void n_SetSid_Ljava_util_UUID_ (IntPtr jnienv, IntPtr native__this, IntPtr native_value)
		{
			global::Microsoft.AppCenter.Android.Ingestion.Models.AbstractLog __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.AbstractLog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The Java UUID is wrapped, not converted to System.Guid, so the property keeps the
			// Java.Util.UUID type in both directions.
			global::Java.Util.UUID? value = global::Java.Lang.Object.GetObject<Java.Util.UUID> (native_value, JniHandleOwnership.DoNotTransfer)!;
			__this.Sid = value;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/class[@name='AbstractLog']/method[@name='getSid' and count(parameter)=0]"
		[Register ("getSid", "()Ljava/util/UUID;", "GetGetSidHandler")]
		public virtual unsafe global::Java.Util.UUID? Sid {
			get {
				const string __id = "getSid.()Ljava/util/UUID;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Unlike Device, this result has no null-forgiving operator, which matches the
				// nullable property type.
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setSid", "(Ljava/util/UUID;)V", "GetSetSid_Ljava_util_UUID_Handler")]
			set {
				const string __id = "setSid.(Ljava/util/UUID;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null Sid is sent as a zero handle; otherwise the wrapper's existing handle
					// is passed without creating a new reference.
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Delegate cache for the getTag callback.
		/// </summary>
		static Delegate? cb_getTag;
#pragma warning disable 0169
		static Delegate GetGetTagHandler ()
		{
			if (cb_getTag == null)
				cb_getTag = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTag);
			return cb_getTag;
		}

		static IntPtr n_GetTag (IntPtr jnienv, IntPtr native__this)
		{
			// Tag holds any Java object, so the override's value goes back to Java as a plain
			// object reference with no conversion.
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<Microsoft.AppCenter.Android.Ingestion.Models.AbstractLog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)! .Tag);
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the setTag callback.
		/// </summary>
		static Delegate? cb_setTag_Ljava_lang_Object_;
#pragma warning disable 0169
		static Delegate GetSetTag_Ljava_lang_Object_Handler ()
		{
			if (cb_setTag_Ljava_lang_Object_ == null)
				cb_setTag_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTag_Ljava_lang_Object_);
			return cb_setTag_Ljava_lang_Object_;
		}

		static void n_SetTag_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_value)
		{
			global::Microsoft.AppCenter.Android.Ingestion.Models.AbstractLog __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.AbstractLog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The incoming object is wrapped as a plain Java.Lang.Object, whatever its Java class
			// is.
			global::Java.Lang.Object? value = global::Java.Lang.Object.GetObject<Java.Lang.Object> (native_value, JniHandleOwnership.DoNotTransfer)!;
			__this.Tag = value;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/class[@name='AbstractLog']/method[@name='getTag' and count(parameter)=0]"
		[Register ("getTag", "()Ljava/lang/Object;", "GetGetTagHandler")]
		public virtual unsafe global::Java.Lang.Object? Tag {
			get {
				const string __id = "getTag.()Ljava/lang/Object;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The result is typed only as Java.Lang.Object. Callers that need a specific class
				// must convert it themselves.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setTag", "(Ljava/lang/Object;)V", "GetSetTag_Ljava_lang_Object_Handler")]
			set {
				const string __id = "setTag.(Ljava/lang/Object;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// The argument is cast to Java.Lang.Object only to read its JNI handle.
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Delegate cache for the getTimestamp callback.
		/// </summary>
		static Delegate? cb_getTimestamp;
#pragma warning disable 0169
		static Delegate GetGetTimestampHandler ()
		{
			if (cb_getTimestamp == null)
				cb_getTimestamp = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTimestamp);
			return cb_getTimestamp;
		}

		static IntPtr n_GetTimestamp (IntPtr jnienv, IntPtr native__this)
		{
			// Hands the override's Date wrapper back to Java as a new local reference.
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<Microsoft.AppCenter.Android.Ingestion.Models.AbstractLog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)! .Timestamp);
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the setTimestamp callback.
		/// </summary>
		static Delegate? cb_setTimestamp_Ljava_util_Date_;
#pragma warning disable 0169
		static Delegate GetSetTimestamp_Ljava_util_Date_Handler ()
		{
			if (cb_setTimestamp_Ljava_util_Date_ == null)
				cb_setTimestamp_Ljava_util_Date_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTimestamp_Ljava_util_Date_);
			return cb_setTimestamp_Ljava_util_Date_;
		}

		static void n_SetTimestamp_Ljava_util_Date_ (IntPtr jnienv, IntPtr native__this, IntPtr native_value)
		{
			global::Microsoft.AppCenter.Android.Ingestion.Models.AbstractLog __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.AbstractLog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The value stays a Java.Util.Date wrapper. No conversion to or from System.DateTime
			// happens in this class.
			global::Java.Util.Date? value = global::Java.Lang.Object.GetObject<Java.Util.Date> (native_value, JniHandleOwnership.DoNotTransfer)!;
			__this.Timestamp = value;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/class[@name='AbstractLog']/method[@name='getTimestamp' and count(parameter)=0]"
		[Register ("getTimestamp", "()Ljava/util/Date;", "GetGetTimestampHandler")]
		public virtual unsafe global::Java.Util.Date? Timestamp {
			get {
				const string __id = "getTimestamp.()Ljava/util/Date;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Ownership of the returned reference passes to the wrapper, as in the other
				// getters.
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setTimestamp", "(Ljava/util/Date;)V", "GetSetTimestamp_Ljava_util_Date_Handler")]
			set {
				const string __id = "setTimestamp.(Ljava/util/Date;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null Timestamp is forwarded to Java as null through a zero handle.
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Delegate cache for the getTransmissionTargetTokens callback. No setter callback exists
		/// for this member, and within this class tokens are added only through
		/// AddTransmissionTarget.
		/// </summary>
		static Delegate? cb_getTransmissionTargetTokens;
#pragma warning disable 0169
		static Delegate GetGetTransmissionTargetTokensHandler ()
		{
			if (cb_getTransmissionTargetTokens == null)
				cb_getTransmissionTargetTokens = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTransmissionTargetTokens);
			return cb_getTransmissionTargetTokens;
		}

		static IntPtr n_GetTransmissionTargetTokens (IntPtr jnienv, IntPtr native__this)
		{
			// JavaSet<string>.ToLocalJniHandle turns the collection returned by the property,
			// including any override, into a Java Set local reference for the caller.
			return global::Android.Runtime.JavaSet<string>.ToLocalJniHandle (global::Java.Lang.Object.GetObject<Microsoft.AppCenter.Android.Ingestion.Models.AbstractLog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)! .TransmissionTargetTokens);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/class[@name='AbstractLog']/method[@name='getTransmissionTargetTokens' and count(parameter)=0]"
		[Register ("getTransmissionTargetTokens", "()Ljava/util/Set;", "GetGetTransmissionTargetTokensHandler")]
		public virtual unsafe global::System.Collections.Generic.ICollection<string> TransmissionTargetTokens {
			get {
				const string __id = "getTransmissionTargetTokens.()Ljava/util/Set;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Wraps the returned Java Set as a JavaSet<string> and takes over the local
				// reference, exposing it through ICollection<string>.
				return global::Android.Runtime.JavaSet<string>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Delegate cache for the getUserId callback.
		/// </summary>
		static Delegate? cb_getUserId;
#pragma warning disable 0169
		static Delegate GetGetUserIdHandler ()
		{
			if (cb_getUserId == null)
				cb_getUserId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetUserId);
			return cb_getUserId;
		}

		static IntPtr n_GetUserId (IntPtr jnienv, IntPtr native__this)
		{
			// Returns UserId to Java as a new Java string, in the same way as
			// n_GetDistributionGroupId.
			return global::Android.Runtime.JNIEnv.NewString (global::Java.Lang.Object.GetObject<Microsoft.AppCenter.Android.Ingestion.Models.AbstractLog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)! .UserId);
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the setUserId callback.
		/// </summary>
		static Delegate? cb_setUserId_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetUserId_Ljava_lang_String_Handler ()
		{
			if (cb_setUserId_Ljava_lang_String_ == null)
				cb_setUserId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetUserId_Ljava_lang_String_);
			return cb_setUserId_Ljava_lang_String_;
		}

		static void n_SetUserId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_value)
		{
			global::Microsoft.AppCenter.Android.Ingestion.Models.AbstractLog __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.AbstractLog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The Java string is copied into a managed string; the incoming reference stays owned
			// by the Java caller.
			string? value = global::Android.Runtime.JNIEnv.GetString (native_value, JniHandleOwnership.DoNotTransfer)!;
			__this.UserId = value;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/class[@name='AbstractLog']/method[@name='getUserId' and count(parameter)=0]"
		[Register ("getUserId", "()Ljava/lang/String;", "GetGetUserIdHandler")]
		public virtual unsafe string? UserId {
			get {
				const string __id = "getUserId.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Each read copies the Java string and frees the returned local reference.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setUserId", "(Ljava/lang/String;)V", "GetSetUserId_Ljava_lang_String_Handler")]
			set {
				const string __id = "setUserId.(Ljava/lang/String;)V";
				// The Java string created here is deleted in the finally block once the call
				// returns or throws.
				IntPtr native_value = global::Android.Runtime.JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Delegate cache for the addTransmissionTarget callback.
		/// </summary>
		static Delegate? cb_addTransmissionTarget_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetAddTransmissionTarget_Ljava_lang_String_Handler ()
		{
			if (cb_addTransmissionTarget_Ljava_lang_String_ == null)
				cb_addTransmissionTarget_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AddTransmissionTarget_Ljava_lang_String_);
			return cb_addTransmissionTarget_Ljava_lang_String_;
		}

		/// <summary>
		/// Lets Java reach a managed override of AddTransmissionTarget, passing the token as a
		/// copied managed string.
		/// </summary>
		static void n_AddTransmissionTarget_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_token)
		{
			global::Microsoft.AppCenter.Android.Ingestion.Models.AbstractLog __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.AbstractLog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? token = global::Android.Runtime.JNIEnv.GetString (native_token, JniHandleOwnership.DoNotTransfer)!;
			__this.AddTransmissionTarget (token);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/class[@name='AbstractLog']/method[@name='addTransmissionTarget' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("addTransmissionTarget", "(Ljava/lang/String;)V", "GetAddTransmissionTarget_Ljava_lang_String_Handler")]
		public virtual unsafe void AddTransmissionTarget (string? token)
		{
			// Converts the token to a Java string, calls the Java method, and always deletes that
			// local reference afterwards.
			const string __id = "addTransmissionTarget.(Ljava/lang/String;)V";
			IntPtr native_token = global::Android.Runtime.JNIEnv.NewString (token);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_token);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_token);
			}
		}

		/// <summary>
		/// Delegate cache for the read callback.
		/// </summary>
		static Delegate? cb_read_Lorg_json_JSONObject_;
#pragma warning disable 0169
		static Delegate GetRead_Lorg_json_JSONObject_Handler ()
		{
			if (cb_read_Lorg_json_JSONObject_ == null)
				cb_read_Lorg_json_JSONObject_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Read_Lorg_json_JSONObject_);
			return cb_read_Lorg_json_JSONObject_;
		}

		/// <summary>
		/// Wraps the borrowed JSONObject handle and passes it to the managed Read, so an override
		/// receives the same Java object Java passed in.
		/// </summary>
		static void n_Read_Lorg_json_JSONObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_jsonObject)
		{
			global::Microsoft.AppCenter.Android.Ingestion.Models.AbstractLog __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.AbstractLog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Org.Json.JSONObject? jsonObject = global::Java.Lang.Object.GetObject<Org.Json.JSONObject> (native_jsonObject, JniHandleOwnership.DoNotTransfer)!;
			__this.Read (jsonObject);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/class[@name='AbstractLog']/method[@name='read' and count(parameter)=1 and parameter[1][@type='org.json.JSONObject']]"
		[Register ("read", "(Lorg/json/JSONObject;)V", "GetRead_Lorg_json_JSONObject_Handler")]
		public virtual unsafe void Read (global::Org.Json.JSONObject? jsonObject)
		{
			// Forwards the JSONObject to Java read. Only the handle crosses over; the Java object
			// itself is neither copied nor parsed here.
			const string __id = "read.(Lorg/json/JSONObject;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((jsonObject == null) ? IntPtr.Zero : ((global::Java.Lang.Object) jsonObject).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the JSONObject wrapper alive until Java finishes with the handle.
				GC.KeepAlive (jsonObject);
			}
		}

		/// <summary>
		/// Delegate cache for the write callback.
		/// </summary>
		static Delegate? cb_write_Lorg_json_JSONStringer_;
#pragma warning disable 0169
		static Delegate GetWrite_Lorg_json_JSONStringer_Handler ()
		{
			if (cb_write_Lorg_json_JSONStringer_ == null)
				cb_write_Lorg_json_JSONStringer_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Write_Lorg_json_JSONStringer_);
			return cb_write_Lorg_json_JSONStringer_;
		}

		/// <summary>
		/// Wraps the borrowed JSONStringer handle so a managed override of Write can append to the
		/// same Java stringer.
		/// </summary>
		static void n_Write_Lorg_json_JSONStringer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_writer)
		{
			global::Microsoft.AppCenter.Android.Ingestion.Models.AbstractLog __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.AbstractLog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Org.Json.JSONStringer? writer = global::Java.Lang.Object.GetObject<Org.Json.JSONStringer> (native_writer, JniHandleOwnership.DoNotTransfer)!;
			__this.Write (writer);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/class[@name='AbstractLog']/method[@name='write' and count(parameter)=1 and parameter[1][@type='org.json.JSONStringer']]"
		[Register ("write", "(Lorg/json/JSONStringer;)V", "GetWrite_Lorg_json_JSONStringer_Handler")]
		public virtual unsafe void Write (global::Org.Json.JSONStringer? writer)
		{
			// Passes the JSONStringer to Java write, which appends to that stringer. Nothing is
			// returned to the caller.
			const string __id = "write.(Lorg/json/JSONStringer;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((writer == null) ? IntPtr.Zero : ((global::Java.Lang.Object) writer).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the writer wrapper reachable until the Java call returns.
				GC.KeepAlive (writer);
			}
		}

		/// <summary>
		/// Delegate cache for the getType callback.
		/// </summary>
		static Delegate? cb_getType;
#pragma warning disable 0169
		static Delegate GetGetTypeHandler ()
		{
			if (cb_getType == null)
				cb_getType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetType);
			return cb_getType;
		}

		/// <summary>
		/// The only path from Java to a managed Type implementation. AbstractLog gives Type no
		/// body, so a managed subclass supplies it and this returns it as a new Java string.
		/// </summary>
		static IntPtr n_GetType (IntPtr jnienv, IntPtr native__this)
		{
			return global::Android.Runtime.JNIEnv.NewString (global::Java.Lang.Object.GetObject<Microsoft.AppCenter.Android.Ingestion.Models.AbstractLog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)! .Type);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/class[@name='AbstractLog']/method[@name='getType' and count(parameter)=0]"
		[global::Android.Runtime.Register ("getType", "()Ljava/lang/String;", "GetGetTypeHandler")]
		public abstract string? Type { get; }
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/class[@name='AbstractLog']"
	[global::Android.Runtime.Register ("com/microsoft/appcenter/ingestion/models/AbstractLog", DoNotGenerateAcw=true)]
	internal class AbstractLogInvoker : AbstractLog {

		/// <summary>
		/// Concrete type that lets an existing Java AbstractLog be wrapped even though AbstractLog
		/// itself cannot be instantiated. It forwards the handle and ownership flag unchanged to
		/// the base constructor.
		/// </summary>
		public AbstractLogInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		/// <summary>
		/// Returns the invoker's own table, declared below, so calls made through this type use
		/// typeof(AbstractLogInvoker) as the managed peer type.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports AbstractLogInvoker as the managed peer type, matching its own _members table.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Separate table for the same Java class, tied to AbstractLogInvoker. It serves only Type;
		/// inherited members such as Device keep using AbstractLog's table.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/microsoft/appcenter/ingestion/models/AbstractLog", typeof (AbstractLogInvoker));

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/class[@name='AbstractLog']/method[@name='getType' and count(parameter)=0]"
		[Register ("getType", "()Ljava/lang/String;", "GetGetTypeHandler")]
		public override unsafe string? Type {
			// Supplies the abstract Type by calling Java getType, so the wrapped Java object's own
			// implementation answers.
			get {
				const string __id = "getType.()Ljava/lang/String;";
				// InvokeAbstractObjectMethod dispatches virtually, which reaches the Java subclass
				// that actually implements getType.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// Copies the returned Java string and releases the local reference; a null Java
				// result comes back as null.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	}
}
