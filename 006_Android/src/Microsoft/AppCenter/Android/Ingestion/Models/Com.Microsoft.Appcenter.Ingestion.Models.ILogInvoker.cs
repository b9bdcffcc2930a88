/*
 * Lets managed code use a Java object that implements the Log interface through ILog, and lets
 * Java call into a managed ILog implementation. For managed-to-Java calls, each accessor or method
 * looks up a JNI method ID on the runtime class captured by the constructor the first time it
 * runs, caches the ID in an instance field, and invokes it on Handle. For Java-to-managed calls,
 * each static n_ method resolves the managed ILog behind the native this pointer and forwards to
 * the matching member; its Get...Handler wraps it in a delegate that is cached statically.
 * class_ref is the shared state: the constructor creates it, every lookup uses it, and Dispose
 * releases it.
 */
using System;
using Android.Runtime;

namespace Microsoft.AppCenter.Android.Ingestion.Models
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/interface[@name='Log']"
	[global::Android.Runtime.Register ("com/microsoft/appcenter/ingestion/models/Log", DoNotGenerateAcw=true)]
	internal class ILogInvoker : global::Java.Lang.Object, global::Microsoft.AppCenter.Android.Ingestion.Models.ILog {
		/// <summary>
		/// Binding metadata for the Java interface class. java_class_ref and ThresholdType both
		/// read from it, and JniPeerMembers exposes it to the base Java.Lang.Object.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/microsoft/appcenter/ingestion/models/Log", typeof (ILogInvoker));

		/// <summary>
		/// Handle of the interface class itself. This differs from class_ref, which is the concrete
		/// class of the wrapped instance. Validate checks instances against this handle.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Global reference to the wrapped object's runtime class. The constructor sets it once and
		/// Dispose releases it. Every GetMethodID lookup below resolves against it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Hides the base GetObject so callers get an ILog back. transfer decides whether the
		/// resulting wrapper takes over the given JNI reference or leaves it with the caller.
		/// </summary>
		public static new global::Microsoft.AppCenter.Android.Ingestion.Models.ILog? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.ILog> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the base constructor call, before any state is set. A handle whose object
		/// does not implement the interface is rejected with an InvalidCastException naming its
		/// actual Java class, rather than yielding a wrapper whose calls would fail later.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.microsoft.appcenter.ingestion.models.Log"));
			return handle;
		}

		/// <summary>
		/// Gives the base class the runtime class captured in the constructor as its threshold
		/// class. ThresholdType pairs it with the managed peer type from _members.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Validate runs first through the base initializer, so this body only runs for a handle
		/// that passed the instance check.
		/// </summary>
		public ILogInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference, which is valid only for the current JNI
			// frame. Promoting it to a global reference lets class_ref outlive this call. The
			// local reference is then deleted at once so it does not occupy a slot in the frame's
			// local reference table.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
										JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Releases class_ref before the base disposal. The zero check, plus zeroing it afterwards,
		/// keeps a second Dispose from deleting the same global reference twice. Cached method IDs
		/// are not cleared, but any lookup not yet cached would use the zeroed class reference.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Each callback delegate like this one is created on the first request by its
		/// Get...Handler and kept in a static field, so later requests return the same delegate.
		/// </summary>
		static Delegate? cb_getDevice;
#pragma warning disable 0169
		/// <summary>
		/// Casts n_GetDevice to the delegate type matching its signature, wraps it with
		/// JNINativeWrapper.CreateDelegate and caches the result.
		/// </summary>
		static Delegate GetGetDeviceHandler ()
		{
			if (cb_getDevice == null)
				cb_getDevice = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDevice);
			return cb_getDevice;
		}

		/// <summary>
		/// Java-to-managed path for getDevice. native__this is resolved to its managed ILog with
		/// DoNotTransfer because the reference belongs to the JNI caller. The Device value goes
		/// back to Java as a local reference.
		/// </summary>
		static IntPtr n_GetDevice (IntPtr jnienv, IntPtr native__this)
		{
			global::Microsoft.AppCenter.Android.Ingestion.Models.ILog __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.ILog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.Device);
		}
#pragma warning restore 0169

		static Delegate? cb_setDevice_Lcom_microsoft_appcenter_ingestion_models_Device_;
#pragma warning disable 0169
		static Delegate GetSetDevice_Lcom_microsoft_appcenter_ingestion_models_Device_Handler ()
		{
			if (cb_setDevice_Lcom_microsoft_appcenter_ingestion_models_Device_ == null)
				cb_setDevice_Lcom_microsoft_appcenter_ingestion_models_Device_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetDevice_Lcom_microsoft_appcenter_ingestion_models_Device_);
			return cb_setDevice_Lcom_microsoft_appcenter_ingestion_models_Device_;
		}

		static void n_SetDevice_Lcom_microsoft_appcenter_ingestion_models_Device_ (IntPtr jnienv, IntPtr native__this, IntPtr native_device)
		{
			global::Microsoft.AppCenter.Android.Ingestion.Models.ILog __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.ILog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The argument is wrapped with DoNotTransfer for the same reason as native__this, so
			// the caller keeps its reference.
			global::Microsoft.AppCenter.Android.Ingestion.Models.Device? device = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.Device> (native_device, JniHandleOwnership.DoNotTransfer);
			__this.Device = device;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method IDs are instance fields because they are looked up on class_ref, the class of
		/// this particular wrapped object. A value of zero means the lookup has not happened yet.
		/// </summary>
		IntPtr id_getDevice;
		IntPtr id_setDevice_Lcom_microsoft_appcenter_ingestion_models_Device_;
		public unsafe global::Microsoft.AppCenter.Android.Ingestion.Models.Device Device {
			get {
				if (id_getDevice == IntPtr.Zero)
					id_getDevice = JNIEnv.GetMethodID (class_ref, "getDevice", "()Lcom/microsoft/appcenter/ingestion/models/Device;");
				// CallObjectMethod returns a local reference, and TransferLocalRef lets the
				// wrapper take it over and release it, so no local reference is left behind. The !
				// only silences nullable analysis and adds no runtime null check.
				return global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.Device> (JNIEnv.CallObjectMethod (Handle, id_getDevice), JniHandleOwnership.TransferLocalRef)!;
			}
			set {
				if (id_setDevice_Lcom_microsoft_appcenter_ingestion_models_Device_ == IntPtr.Zero)
					id_setDevice_Lcom_microsoft_appcenter_ingestion_models_Device_ = JNIEnv.GetMethodID (class_ref, "setDevice", "(Lcom/microsoft/appcenter/ingestion/models/Device;)V");
				JValue* __args = stackalloc JValue [1];
				// Passes the value's existing handle without creating a new reference, so there is
				// nothing to delete after the call. A null value is sent as a zero handle, which
				// Java sees as null.
				__args [0] = new JValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				JNIEnv.CallVoidMethod (Handle, id_setDevice_Lcom_microsoft_appcenter_ingestion_models_Device_, __args);
			}
		}

		static Delegate? cb_getDistributionGroupId;
#pragma warning disable 0169
		static Delegate GetGetDistributionGroupIdHandler ()
		{
			if (cb_getDistributionGroupId == null)
				cb_getDistributionGroupId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDistributionGroupId);
			return cb_getDistributionGroupId;
		}

		static IntPtr n_GetDistributionGroupId (IntPtr jnienv, IntPtr native__this)
		{
			global::Microsoft.AppCenter.Android.Ingestion.Models.ILog __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.ILog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// NewString creates a Java copy of the managed string as a local reference, which is
			// returned to the JNI caller.
			return JNIEnv.NewString (__this.DistributionGroupId);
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

		static void n_SetDistributionGroupId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_distributionGroupId)
		{
			global::Microsoft.AppCenter.Android.Ingestion.Models.ILog __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.ILog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Copies the Java string into a managed string without taking ownership of the
			// argument reference.
			string? distributionGroupId = JNIEnv.GetString (native_distributionGroupId, JniHandleOwnership.DoNotTransfer);
			__this.DistributionGroupId = distributionGroupId;
		}
#pragma warning restore 0169

		IntPtr id_getDistributionGroupId;
		IntPtr id_setDistributionGroupId_Ljava_lang_String_;
		public unsafe string? DistributionGroupId {
			get {
				if (id_getDistributionGroupId == IntPtr.Zero)
					id_getDistributionGroupId = JNIEnv.GetMethodID (class_ref, "getDistributionGroupId", "()Ljava/lang/String;");
				// Same ownership rule as the Device getter: the returned string reference is taken
				// over and released once its characters are copied into the managed string.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getDistributionGroupId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (id_setDistributionGroupId_Ljava_lang_String_ == IntPtr.Zero)
					id_setDistributionGroupId_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setDistributionGroupId", "(Ljava/lang/String;)V");
				// A managed string has no Java handle, unlike the object arguments, so a temporary
				// Java string is created here. Its local reference is deleted after the call;
				// without the delete, each call would leave one more local reference until the
				// frame ends.
				IntPtr native_value = JNIEnv.NewString (value);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_value);
				JNIEnv.CallVoidMethod (Handle, id_setDistributionGroupId_Ljava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		static Delegate? cb_getSid;
#pragma warning disable 0169
		static Delegate GetGetSidHandler ()
		{
			if (cb_getSid == null)
				cb_getSid = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSid);
			return cb_getSid;
		}

		static IntPtr n_GetSid (IntPtr jnienv, IntPtr native__this)
		{
			global::Microsoft.AppCenter.Android.Ingestion.Models.ILog __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.ILog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Sid already is a Java UUID object, so it is handed back as a local reference to that
			// object rather than converted.
			return JNIEnv.ToLocalJniHandle (__this.Sid);
		}
#pragma warning restore 0169

		static Delegate? cb_setSid_Ljava_util_UUID_;
#pragma warning disable 0169
		static Delegate GetSetSid_Ljava_util_UUID_Handler ()
		{
			if (cb_setSid_Ljava_util_UUID_ == null)
				cb_setSid_Ljava_util_UUID_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetSid_Ljava_util_UUID_);
			return cb_setSid_Ljava_util_UUID_;
		}

		static void n_SetSid_Ljava_util_UUID_ (IntPtr jnienv, IntPtr native__this, IntPtr native_sid)
		{
			global::Microsoft.AppCenter.Android.Ingestion.Models.ILog __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.ILog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Util.UUID? sid = global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (native_sid, JniHandleOwnership.DoNotTransfer);
			__this.Sid = sid;
		}
#pragma warning restore 0169

		IntPtr id_getSid;
		IntPtr id_setSid_Ljava_util_UUID_;
		public unsafe global::Java.Util.UUID? Sid {
			get {
				if (id_getSid == IntPtr.Zero)
					id_getSid = JNIEnv.GetMethodID (class_ref, "getSid", "()Ljava/util/UUID;");
				// Same pattern as Device: the returned reference moves to the wrapper, and ! adds
				// no runtime null check.
				return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (JNIEnv.CallObjectMethod (Handle, id_getSid), JniHandleOwnership.TransferLocalRef)!;
			}
			set {
				if (id_setSid_Ljava_util_UUID_ == IntPtr.Zero)
					id_setSid_Ljava_util_UUID_ = JNIEnv.GetMethodID (class_ref, "setSid", "(Ljava/util/UUID;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				JNIEnv.CallVoidMethod (Handle, id_setSid_Ljava_util_UUID_, __args);
			}
		}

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
			global::Microsoft.AppCenter.Android.Ingestion.Models.ILog __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.ILog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Any Java object stored as the tag is returned as a local reference to that same
			// object.
			return JNIEnv.ToLocalJniHandle (__this.Tag);
		}
#pragma warning restore 0169

		static Delegate? cb_setTag_Ljava_lang_Object_;
#pragma warning disable 0169
		static Delegate GetSetTag_Ljava_lang_Object_Handler ()
		{
			if (cb_setTag_Ljava_lang_Object_ == null)
				cb_setTag_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTag_Ljava_lang_Object_);
			return cb_setTag_Ljava_lang_Object_;
		}

		static void n_SetTag_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_tag)
		{
			global::Microsoft.AppCenter.Android.Ingestion.Models.ILog __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.ILog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Lang.Object? tag = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_tag, JniHandleOwnership.DoNotTransfer);
			__this.Tag = tag;
		}
#pragma warning restore 0169

		IntPtr id_getTag;
		IntPtr id_setTag_Ljava_lang_Object_;
		public unsafe global::Java.Lang.Object? Tag {
			get {
				if (id_getTag == IntPtr.Zero)
					id_getTag = JNIEnv.GetMethodID (class_ref, "getTag", "()Ljava/lang/Object;");
				// Unlike the Device, Sid and Timestamp getters, this one has no !, which matches
				// the nullable Tag type. The result is wrapped as a plain Java.Lang.Object.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod (Handle, id_getTag), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (id_setTag_Ljava_lang_Object_ == IntPtr.Zero)
					id_setTag_Ljava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "setTag", "(Ljava/lang/Object;)V");
				JValue* __args = stackalloc JValue [1];
				// A Tag set from managed code must already be a Java object. Its handle is passed
				// as is, and null is passed as zero.
				__args [0] = new JValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				JNIEnv.CallVoidMethod (Handle, id_setTag_Ljava_lang_Object_, __args);
			}
		}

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
			global::Microsoft.AppCenter.Android.Ingestion.Models.ILog __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.ILog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.Timestamp);
		}
#pragma warning restore 0169

		static Delegate? cb_setTimestamp_Ljava_util_Date_;
#pragma warning disable 0169
		static Delegate GetSetTimestamp_Ljava_util_Date_Handler ()
		{
			if (cb_setTimestamp_Ljava_util_Date_ == null)
				cb_setTimestamp_Ljava_util_Date_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTimestamp_Ljava_util_Date_);
			return cb_setTimestamp_Ljava_util_Date_;
		}

		static void n_SetTimestamp_Ljava_util_Date_ (IntPtr jnienv, IntPtr native__this, IntPtr native_timestamp)
		{
			global::Microsoft.AppCenter.Android.Ingestion.Models.ILog __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.ILog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The Java Date argument is wrapped without taking ownership, like the other object
			// arguments.
			global::Java.Util.Date? timestamp = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_timestamp, JniHandleOwnership.DoNotTransfer);
			__this.Timestamp = timestamp;
		}
#pragma warning restore 0169

		IntPtr id_getTimestamp;
		IntPtr id_setTimestamp_Ljava_util_Date_;
		public unsafe global::Java.Util.Date? Timestamp {
			get {
				if (id_getTimestamp == IntPtr.Zero)
					id_getTimestamp = JNIEnv.GetMethodID (class_ref, "getTimestamp", "()Ljava/util/Date;");
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (JNIEnv.CallObjectMethod (Handle, id_getTimestamp), JniHandleOwnership.TransferLocalRef)!;
			}
			set {
				if (id_setTimestamp_Ljava_util_Date_ == IntPtr.Zero)
					id_setTimestamp_Ljava_util_Date_ = JNIEnv.GetMethodID (class_ref, "setTimestamp", "(Ljava/util/Date;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				JNIEnv.CallVoidMethod (Handle, id_setTimestamp_Ljava_util_Date_, __args);
			}
		}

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
			global::Microsoft.AppCenter.Android.Ingestion.Models.ILog __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.ILog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Converts the managed token collection into a Java Set local reference for the JNI
			// caller.
			return JavaSet<string>.ToLocalJniHandle (__this.TransmissionTargetTokens);
		}
#pragma warning restore 0169

		IntPtr id_getTransmissionTargetTokens;
		/// <summary>
		/// Read-only on both paths: there is no setter and no set callback. Within this class,
		/// tokens are added through AddTransmissionTarget.
		/// </summary>
		public unsafe global::System.Collections.Generic.ICollection<string>? TransmissionTargetTokens {
			get {
				if (id_getTransmissionTargetTokens == IntPtr.Zero)
					id_getTransmissionTargetTokens = JNIEnv.GetMethodID (class_ref, "getTransmissionTargetTokens", "()Ljava/util/Set;");
				// Wraps the returned Java Set as JavaSet<string>, taking over the local reference
				// from CallObjectMethod.
				return global::Android.Runtime.JavaSet<string>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getTransmissionTargetTokens), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getType;
#pragma warning disable 0169
		static Delegate GetGetTypeHandler ()
		{
			if (cb_getType == null)
				cb_getType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetType);
			return cb_getType;
		}

		static IntPtr n_GetType (IntPtr jnienv, IntPtr native__this)
		{
			global::Microsoft.AppCenter.Android.Ingestion.Models.ILog __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.ILog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.Type);
		}
#pragma warning restore 0169

		IntPtr id_getType;
		/// <summary>
		/// Read-only string. Like the other string getters, the result is copied out of Java and
		/// the reference is released.
		/// </summary>
		public unsafe string? Type {
			get {
				if (id_getType == IntPtr.Zero)
					id_getType = JNIEnv.GetMethodID (class_ref, "getType", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getType), JniHandleOwnership.TransferLocalRef);
			}
		}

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
			global::Microsoft.AppCenter.Android.Ingestion.Models.ILog __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.ILog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.UserId);
		}
#pragma warning restore 0169

		static Delegate? cb_setUserId_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetUserId_Ljava_lang_String_Handler ()
		{
			if (cb_setUserId_Ljava_lang_String_ == null)
				cb_setUserId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetUserId_Ljava_lang_String_);
			return cb_setUserId_Ljava_lang_String_;
		}

		static void n_SetUserId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_userId)
		{
			global::Microsoft.AppCenter.Android.Ingestion.Models.ILog __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.ILog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? userId = JNIEnv.GetString (native_userId, JniHandleOwnership.DoNotTransfer);
			__this.UserId = userId;
		}
#pragma warning restore 0169

		IntPtr id_getUserId;
		IntPtr id_setUserId_Ljava_lang_String_;
		public unsafe string? UserId {
			get {
				if (id_getUserId == IntPtr.Zero)
					id_getUserId = JNIEnv.GetMethodID (class_ref, "getUserId", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getUserId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (id_setUserId_Ljava_lang_String_ == IntPtr.Zero)
					id_setUserId_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setUserId", "(Ljava/lang/String;)V");
				// Same temporary-string handling as DistributionGroupId: the string is created,
				// passed, and then its local reference is deleted.
				IntPtr native_value = JNIEnv.NewString (value);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_value);
				JNIEnv.CallVoidMethod (Handle, id_setUserId_Ljava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		static Delegate? cb_addTransmissionTarget_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetAddTransmissionTarget_Ljava_lang_String_Handler ()
		{
			if (cb_addTransmissionTarget_Ljava_lang_String_ == null)
				cb_addTransmissionTarget_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AddTransmissionTarget_Ljava_lang_String_);
			return cb_addTransmissionTarget_Ljava_lang_String_;
		}

		static void n_AddTransmissionTarget_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_token)
		{
			global::Microsoft.AppCenter.Android.Ingestion.Models.ILog __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.ILog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? token = JNIEnv.GetString (native_token, JniHandleOwnership.DoNotTransfer);
			// The ! only satisfies the non-nullable parameter. A null Java string is still
			// forwarded to AddTransmissionTarget as null.
			__this.AddTransmissionTarget (token!);
		}
#pragma warning restore 0169

		IntPtr id_addTransmissionTarget_Ljava_lang_String_;
		/// <summary>
		/// Adds one token to the wrapped object through Java addTransmissionTarget. It uses the
		/// same create, pass and delete handling of a temporary Java string as the string setters.
		/// </summary>
		public unsafe void AddTransmissionTarget (string token)
		{
			if (id_addTransmissionTarget_Ljava_lang_String_ == IntPtr.Zero)
				id_addTransmissionTarget_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "addTransmissionTarget", "(Ljava/lang/String;)V");
			IntPtr native_token = JNIEnv.NewString (token);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_token);
			JNIEnv.CallVoidMethod (Handle, id_addTransmissionTarget_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_token);
		}

		static Delegate? cb_read_Lorg_json_JSONObject_;
#pragma warning disable 0169
		static Delegate GetRead_Lorg_json_JSONObject_Handler ()
		{
			if (cb_read_Lorg_json_JSONObject_ == null)
				cb_read_Lorg_json_JSONObject_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Read_Lorg_json_JSONObject_);
			return cb_read_Lorg_json_JSONObject_;
		}

		static void n_Read_Lorg_json_JSONObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_jsonObject)
		{
			global::Microsoft.AppCenter.Android.Ingestion.Models.ILog __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.ILog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Org.Json.JSONObject? jsonObject = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_jsonObject, JniHandleOwnership.DoNotTransfer);
			// Forwards the wrapped JSONObject argument, which may be null, to the managed Read.
			__this.Read (jsonObject);
		}
#pragma warning restore 0169

		IntPtr id_read_Lorg_json_JSONObject_;
		/// <summary>
		/// Calls Java read on the wrapped object with the JSONObject's existing handle, sending
		/// null as zero. No reference is created here, so none needs deleting.
		/// </summary>
		public unsafe void Read (global::Org.Json.JSONObject? jsonObject)
		{
			if (id_read_Lorg_json_JSONObject_ == IntPtr.Zero)
				id_read_Lorg_json_JSONObject_ = JNIEnv.GetMethodID (class_ref, "read", "(Lorg/json/JSONObject;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (jsonObject == null ? IntPtr.Zero : ((global::Java.Lang.Object) jsonObject).Handle);
			JNIEnv.CallVoidMethod (Handle, id_read_Lorg_json_JSONObject_, __args);
		}

		static Delegate? cb_write_Lorg_json_JSONStringer_;
#pragma warning disable 0169
		static Delegate GetWrite_Lorg_json_JSONStringer_Handler ()
		{
			if (cb_write_Lorg_json_JSONStringer_ == null)
				cb_write_Lorg_json_JSONStringer_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Write_Lorg_json_JSONStringer_);
			return cb_write_Lorg_json_JSONStringer_;
		}

		static void n_Write_Lorg_json_JSONStringer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_out1)
		{
			global::Microsoft.AppCenter.Android.Ingestion.Models.ILog __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.ILog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Org.Json.JSONStringer? out1 = global::Java.Lang.Object.GetObject<global::Org.Json.JSONStringer> (native_out1, JniHandleOwnership.DoNotTransfer);
			// out1 is wrapped without taking ownership, so the managed Write works on the same
			// Java stringer object the caller passed.
			__this.Write (out1);
		}
#pragma warning restore 0169

		IntPtr id_write_Lorg_json_JSONStringer_;
		/// <summary>
		/// Calls Java write on the wrapped object with the JSONStringer's existing handle. The Java
		/// method returns nothing, so any output goes into that stringer.
		/// </summary>
		public unsafe void Write (global::Org.Json.JSONStringer? out1)
		{
			if (id_write_Lorg_json_JSONStringer_ == IntPtr.Zero)
				id_write_Lorg_json_JSONStringer_ = JNIEnv.GetMethodID (class_ref, "write", "(Lorg/json/JSONStringer;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (out1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) out1).Handle);
			JNIEnv.CallVoidMethod (Handle, id_write_Lorg_json_JSONStringer_, __args);
		}

	}
}
