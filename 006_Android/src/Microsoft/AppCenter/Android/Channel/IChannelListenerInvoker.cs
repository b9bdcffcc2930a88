/*
 * Wraps a Java object that implements com.microsoft.appcenter.channel.Channel$Listener so that
 * managed code can treat it as an IChannelListener, and it carries the callbacks that let Java
 * call into managed listeners. Calls run two ways. Each public method finds a JNI method ID on the
 * wrapped object's class, packs its arguments into a JValue array and calls into Java. Each static
 * n_ method takes raw JNI handles, looks up the managed peer and forwards to the matching
 * interface method. The class reference kept in class_ref is set up in the constructor and
 * released in Dispose, and every method-ID lookup relies on it.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Microsoft.AppCenter.Android.Channel {
	/// <summary>
	/// Binds this type to the Java name Channel$Listener; DoNotGenerateAcw means no Java-side
	/// wrapper class is produced, since the Java object being wrapped already exists.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("com/microsoft/appcenter/channel/Channel$Listener", DoNotGenerateAcw=true)]
	internal class IChannelListenerInvoker : global::Java.Lang.Object, global::Microsoft.AppCenter.Android.Channel.IChannelListener {
		/// <summary>
		/// Peer-member table keyed by the Java interface name, shared by all instances; it supplies
		/// the interface class handle and the managed peer type below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/microsoft/appcenter/channel/Channel$Listener", typeof (IChannelListenerInvoker));

		/// <summary>
		/// Handle of the Java interface class itself, not of any implementing class; Validate
		/// checks instances against it.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Global reference to the concrete Java class of this particular object, held for the
		/// wrapper's lifetime; all method IDs below are looked up on it, so it must stay valid
		/// until Dispose.
		/// </summary>
		IntPtr class_ref;

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Points the base class at this object's concrete class rather than the interface.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Returns the managed peer for a raw handle, honoring the given ownership transfer so the
		/// caller decides who releases the JNI reference.
		/// </summary>
		public static global::Microsoft.AppCenter.Android.Channel.IChannelListener GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannelListener> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor because it is evaluated inside the base(...) argument
		/// list, so an object that does not implement Channel$Listener throws InvalidCastException
		/// before any wrapper state exists.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.microsoft.appcenter.channel.Channel.Listener"));
			return handle;
		}

		/// <summary>
		/// Order matters here: the handle is validated, the base class takes it under the given
		/// ownership, and only then is Handle usable for GetObjectClass.
		/// </summary>
		public IChannelListenerInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference, which becomes invalid once the current
			// native frame ends, so it is promoted to a global reference and the local one is
			// released right away to keep the local reference table from filling.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Releases the global class reference once; zeroing the field afterwards makes a second
		/// Dispose skip the delete instead of freeing the same reference twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed onClear path, created on first request and
		/// reused afterwards.
		/// </summary>
		static Delegate cb_onClear_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Wraps n_OnClear_Ljava_lang_String_ through JNINativeWrapper.CreateDelegate on the first
		/// call and hands back the same delegate on every later call.
		/// </summary>
		static Delegate GetOnClear_Ljava_lang_String_Handler ()
		{
			if (cb_onClear_Ljava_lang_String_ == null)
				cb_onClear_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnClear_Ljava_lang_String_);
			return cb_onClear_Ljava_lang_String_;
		}

		/// <summary>
		/// Entry point when Java calls onClear: the handles belong to the Java caller, so
		/// DoNotTransfer is used and neither the peer lookup nor the string conversion releases
		/// them.
		/// </summary>
		static void n_OnClear_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_groupName)
		{
			global::Microsoft.AppCenter.Android.Channel.IChannelListener __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannelListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? groupName = JNIEnv.GetString (native_groupName, JniHandleOwnership.DoNotTransfer);
			__this.OnClear (groupName);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for onClear, zero until the first call; it is cached per instance because it
		/// is resolved against this instance's class_ref.
		/// </summary>
		IntPtr id_onClear_Ljava_lang_String_;
		public unsafe void OnClear (string? groupName)
		{
			// The JNI descriptor (Ljava/lang/String;)V means one String argument and a void
			// return; it must match the Java method exactly or the lookup fails.
			if (id_onClear_Ljava_lang_String_ == IntPtr.Zero)
				id_onClear_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onClear", "(Ljava/lang/String;)V");
			// NewString makes a Java string as a local reference, which is released after the call
			// returns.
			IntPtr native_groupName = JNIEnv.NewString (groupName);
			// The argument array lives on the stack only for this call, so no heap allocation is
			// made per invocation.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_groupName);
			JNIEnv.CallVoidMethod  (Handle, id_onClear_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_groupName);
		}

		static Delegate cb_onGloballyEnabled_Z;
#pragma warning disable 0169
		static Delegate GetOnGloballyEnabled_ZHandler ()
		{
			if (cb_onGloballyEnabled_Z == null)
				cb_onGloballyEnabled_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_OnGloballyEnabled_Z);
			return cb_onGloballyEnabled_Z;
		}

		/// <summary>
		/// Java passes the boolean straight through, so only the peer lookup is needed before
		/// forwarding.
		/// </summary>
		static void n_OnGloballyEnabled_Z (IntPtr jnienv, IntPtr native__this, bool enabled)
		{
			global::Microsoft.AppCenter.Android.Channel.IChannelListener __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannelListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnGloballyEnabled (enabled);
		}
#pragma warning restore 0169

		IntPtr id_onGloballyEnabled_Z;
		/// <summary>
		/// A boolean argument creates no Java object, so unlike the string methods there is no
		/// local reference to delete after the call.
		/// </summary>
		public unsafe void OnGloballyEnabled (bool enabled)
		{
			if (id_onGloballyEnabled_Z == IntPtr.Zero)
				id_onGloballyEnabled_Z = JNIEnv.GetMethodID (class_ref, "onGloballyEnabled", "(Z)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (enabled);
			JNIEnv.CallVoidMethod  (Handle, id_onGloballyEnabled_Z, __args);
		}

		static Delegate cb_onGroupAdded_Ljava_lang_String_Lcom_microsoft_appcenter_channel_Channel_GroupListener_J;
#pragma warning disable 0169
		static Delegate GetOnGroupAdded_Ljava_lang_String_Lcom_microsoft_appcenter_channel_Channel_GroupListener_JHandler ()
		{
			if (cb_onGroupAdded_Ljava_lang_String_Lcom_microsoft_appcenter_channel_Channel_GroupListener_J == null)
				cb_onGroupAdded_Ljava_lang_String_Lcom_microsoft_appcenter_channel_Channel_GroupListener_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLJ_V) n_OnGroupAdded_Ljava_lang_String_Lcom_microsoft_appcenter_channel_Channel_GroupListener_J);
			return cb_onGroupAdded_Ljava_lang_String_Lcom_microsoft_appcenter_channel_Channel_GroupListener_J;
		}

		/// <summary>
		/// Converts three Java arguments: the group name to a managed string, the group listener to
		/// its managed peer and the long batch size passed as is.
		/// </summary>
		static void n_OnGroupAdded_Ljava_lang_String_Lcom_microsoft_appcenter_channel_Channel_GroupListener_J (IntPtr jnienv, IntPtr native__this, IntPtr native_groupName, IntPtr native_listener, long maxLogsPerBatch)
		{
			global::Microsoft.AppCenter.Android.Channel.IChannelListener __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannelListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? groupName = JNIEnv.GetString (native_groupName, JniHandleOwnership.DoNotTransfer);
			// A zero listener handle yields a null managed listener, which matches the nullable
			// parameter of OnGroupAdded.
			global::Microsoft.AppCenter.Android.Channel.IChannelGroupListener? listener = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannelGroupListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.OnGroupAdded (groupName, listener, maxLogsPerBatch);
		}
#pragma warning restore 0169

		IntPtr id_onGroupAdded_Ljava_lang_String_Lcom_microsoft_appcenter_channel_Channel_GroupListener_J;
		public unsafe void OnGroupAdded (string? groupName, global::Microsoft.AppCenter.Android.Channel.IChannelGroupListener? listener, long maxLogsPerBatch)
		{
			// Descriptor decoded: a String, a Channel$GroupListener and a J (Java long) in that
			// order, returning void.
			if (id_onGroupAdded_Ljava_lang_String_Lcom_microsoft_appcenter_channel_Channel_GroupListener_J == IntPtr.Zero)
				id_onGroupAdded_Ljava_lang_String_Lcom_microsoft_appcenter_channel_Channel_GroupListener_J = JNIEnv.GetMethodID (class_ref, "onGroupAdded", "(Ljava/lang/String;Lcom/microsoft/appcenter/channel/Channel$GroupListener;J)V");
			IntPtr native_groupName = JNIEnv.NewString (groupName);
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (native_groupName);
			// The listener already has a Java handle, so it is passed without creating a new
			// reference; null becomes IntPtr.Zero, which Java sees as null, and nothing extra
			// needs freeing afterwards.
			__args [1] = new JValue (listener == null ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
			__args [2] = new JValue (maxLogsPerBatch);
			JNIEnv.CallVoidMethod  (Handle, id_onGroupAdded_Ljava_lang_String_Lcom_microsoft_appcenter_channel_Channel_GroupListener_J, __args);
			// Only the string made by NewString is deleted; the listener handle is still owned by
			// its managed peer.
			JNIEnv.DeleteLocalRef (native_groupName);
		}

		static Delegate cb_onGroupRemoved_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnGroupRemoved_Ljava_lang_String_Handler ()
		{
			if (cb_onGroupRemoved_Ljava_lang_String_ == null)
				cb_onGroupRemoved_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnGroupRemoved_Ljava_lang_String_);
			return cb_onGroupRemoved_Ljava_lang_String_;
		}

		/// <summary>
		/// Same flow as the onClear callback, forwarding the converted group name to
		/// OnGroupRemoved.
		/// </summary>
		static void n_OnGroupRemoved_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_groupName)
		{
			global::Microsoft.AppCenter.Android.Channel.IChannelListener __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannelListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? groupName = JNIEnv.GetString (native_groupName, JniHandleOwnership.DoNotTransfer);
			__this.OnGroupRemoved (groupName);
		}
#pragma warning restore 0169

		IntPtr id_onGroupRemoved_Ljava_lang_String_;
		public unsafe void OnGroupRemoved (string? groupName)
		{
			if (id_onGroupRemoved_Ljava_lang_String_ == IntPtr.Zero)
				id_onGroupRemoved_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onGroupRemoved", "(Ljava/lang/String;)V");
			IntPtr native_groupName = JNIEnv.NewString (groupName);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_groupName);
			JNIEnv.CallVoidMethod  (Handle, id_onGroupRemoved_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_groupName);
		}

		static Delegate cb_onPaused_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnPaused_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_onPaused_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_onPaused_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnPaused_Ljava_lang_String_Ljava_lang_String_);
			return cb_onPaused_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Two string handles are converted independently, so each may arrive as null without
		/// affecting the other.
		/// </summary>
		static void n_OnPaused_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_groupName, IntPtr native_destinationName)
		{
			global::Microsoft.AppCenter.Android.Channel.IChannelListener __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannelListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? groupName = JNIEnv.GetString (native_groupName, JniHandleOwnership.DoNotTransfer);
			string? destinationName = JNIEnv.GetString (native_destinationName, JniHandleOwnership.DoNotTransfer);
			__this.OnPaused (groupName, destinationName);
		}
#pragma warning restore 0169

		IntPtr id_onPaused_Ljava_lang_String_Ljava_lang_String_;
		/// <summary>
		/// Two Java strings are created before the call, and both are deleted after it, one local
		/// reference per argument.
		/// </summary>
		public unsafe void OnPaused (string? groupName, string? destinationName)
		{
			if (id_onPaused_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_onPaused_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onPaused", "(Ljava/lang/String;Ljava/lang/String;)V");
			IntPtr native_groupName = JNIEnv.NewString (groupName);
			IntPtr native_destinationName = JNIEnv.NewString (destinationName);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_groupName);
			__args [1] = new JValue (native_destinationName);
			JNIEnv.CallVoidMethod  (Handle, id_onPaused_Ljava_lang_String_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_groupName);
			JNIEnv.DeleteLocalRef (native_destinationName);
		}

		static Delegate cb_onPreparedLog_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_I;
#pragma warning disable 0169
		static Delegate GetOnPreparedLog_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_IHandler ()
		{
			if (cb_onPreparedLog_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_I == null)
				cb_onPreparedLog_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLI_V) n_OnPreparedLog_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_I);
			return cb_onPreparedLog_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_I;
		}

		/// <summary>
		/// The int flags value is forwarded unchanged; no conversion or checking happens here.
		/// </summary>
		static void n_OnPreparedLog_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_I (IntPtr jnienv, IntPtr native__this, IntPtr native_log, IntPtr native_groupName, int flags)
		{
			global::Microsoft.AppCenter.Android.Channel.IChannelListener __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannelListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The log handle is turned into its managed ILog peer without taking ownership of the
			// Java reference.
			global::Microsoft.AppCenter.Android.Ingestion.Models.ILog log = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.ILog> (native_log, JniHandleOwnership.DoNotTransfer)!;
			string? groupName = JNIEnv.GetString (native_groupName, JniHandleOwnership.DoNotTransfer);
			__this.OnPreparedLog (log, groupName, flags);
		}
#pragma warning restore 0169

		IntPtr id_onPreparedLog_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_I;
		/// <summary>
		/// Argument order in the array must follow the descriptor: log, group name, then the int
		/// flags.
		/// </summary>
		public unsafe void OnPreparedLog (global::Microsoft.AppCenter.Android.Ingestion.Models.ILog log, string? groupName, int flags)
		{
			if (id_onPreparedLog_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_I == IntPtr.Zero)
				id_onPreparedLog_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_I = JNIEnv.GetMethodID (class_ref, "onPreparedLog", "(Lcom/microsoft/appcenter/ingestion/models/Log;Ljava/lang/String;I)V");
			IntPtr native_groupName = JNIEnv.NewString (groupName);
			JValue* __args = stackalloc JValue [3];
			// As with the listener above, the log's existing handle is reused, and a null log is
			// sent as a Java null.
			__args [0] = new JValue (log == null ? IntPtr.Zero : ((global::Java.Lang.Object) log).Handle);
			__args [1] = new JValue (native_groupName);
			__args [2] = new JValue (flags);
			JNIEnv.CallVoidMethod  (Handle, id_onPreparedLog_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_I, __args);
			JNIEnv.DeleteLocalRef (native_groupName);
		}

		static Delegate cb_onPreparingLog_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnPreparingLog_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_Handler ()
		{
			if (cb_onPreparingLog_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_ == null)
				cb_onPreparingLog_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnPreparingLog_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_);
			return cb_onPreparingLog_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_;
		}

		/// <summary>
		/// Same conversion as the onPreparedLog callback but without the flags argument.
		/// </summary>
		static void n_OnPreparingLog_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_log, IntPtr native_groupName)
		{
			global::Microsoft.AppCenter.Android.Channel.IChannelListener __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannelListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Microsoft.AppCenter.Android.Ingestion.Models.ILog log = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.ILog> (native_log, JniHandleOwnership.DoNotTransfer)!;
			string? groupName = JNIEnv.GetString (native_groupName, JniHandleOwnership.DoNotTransfer);
			__this.OnPreparingLog (log, groupName);
		}
#pragma warning restore 0169

		IntPtr id_onPreparingLog_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_;
		/// <summary>
		/// Only the group name string needs a new local reference; the log handle stays owned by
		/// its peer.
		/// </summary>
		public unsafe void OnPreparingLog (global::Microsoft.AppCenter.Android.Ingestion.Models.ILog log, string? groupName)
		{
			if (id_onPreparingLog_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_ == IntPtr.Zero)
				id_onPreparingLog_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onPreparingLog", "(Lcom/microsoft/appcenter/ingestion/models/Log;Ljava/lang/String;)V");
			IntPtr native_groupName = JNIEnv.NewString (groupName);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (log == null ? IntPtr.Zero : ((global::Java.Lang.Object) log).Handle);
			__args [1] = new JValue (native_groupName);
			JNIEnv.CallVoidMethod  (Handle, id_onPreparingLog_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_groupName);
		}

		static Delegate cb_onResumed_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnResumed_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_onResumed_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_onResumed_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnResumed_Ljava_lang_String_Ljava_lang_String_);
			return cb_onResumed_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Mirrors the onPaused callback, forwarding group and destination names to OnResumed.
		/// </summary>
		static void n_OnResumed_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_groupName, IntPtr native_destinationName)
		{
			global::Microsoft.AppCenter.Android.Channel.IChannelListener __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannelListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? groupName = JNIEnv.GetString (native_groupName, JniHandleOwnership.DoNotTransfer);
			string? destinationName = JNIEnv.GetString (native_destinationName, JniHandleOwnership.DoNotTransfer);
			__this.OnResumed (groupName, destinationName);
		}
#pragma warning restore 0169

		IntPtr id_onResumed_Ljava_lang_String_Ljava_lang_String_;
		/// <summary>
		/// Same two-string pattern as OnPaused, with both local references freed after the Java
		/// call.
		/// </summary>
		public unsafe void OnResumed (string? groupName, string? destinationName)
		{
			if (id_onResumed_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_onResumed_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onResumed", "(Ljava/lang/String;Ljava/lang/String;)V");
			IntPtr native_groupName = JNIEnv.NewString (groupName);
			IntPtr native_destinationName = JNIEnv.NewString (destinationName);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_groupName);
			__args [1] = new JValue (native_destinationName);
			JNIEnv.CallVoidMethod  (Handle, id_onResumed_Ljava_lang_String_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_groupName);
			JNIEnv.DeleteLocalRef (native_destinationName);
		}

		/// <summary>
		/// Cached delegate for the only callback here that returns a value to Java.
		/// </summary>
		static Delegate cb_shouldFilter_Lcom_microsoft_appcenter_ingestion_models_Log_;
#pragma warning disable 0169
		static Delegate GetShouldFilter_Lcom_microsoft_appcenter_ingestion_models_Log_Handler ()
		{
			if (cb_shouldFilter_Lcom_microsoft_appcenter_ingestion_models_Log_ == null)
				cb_shouldFilter_Lcom_microsoft_appcenter_ingestion_models_Log_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_ShouldFilter_Lcom_microsoft_appcenter_ingestion_models_Log_);
			return cb_shouldFilter_Lcom_microsoft_appcenter_ingestion_models_Log_;
		}

		/// <summary>
		/// The managed ShouldFilter result is returned directly as the Java boolean the caller
		/// receives.
		/// </summary>
		static bool n_ShouldFilter_Lcom_microsoft_appcenter_ingestion_models_Log_ (IntPtr jnienv, IntPtr native__this, IntPtr native_log)
		{
			global::Microsoft.AppCenter.Android.Channel.IChannelListener __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannelListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Microsoft.AppCenter.Android.Ingestion.Models.ILog log = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.ILog> (native_log, JniHandleOwnership.DoNotTransfer)!;
			bool __ret = __this.ShouldFilter (log);
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_shouldFilter_Lcom_microsoft_appcenter_ingestion_models_Log_;
		/// <summary>
		/// Descriptor ending in Z means the Java method returns boolean, so CallBooleanMethod is
		/// used instead of CallVoidMethod and its result is passed back unchanged.
		/// </summary>
		public unsafe bool ShouldFilter (global::Microsoft.AppCenter.Android.Ingestion.Models.ILog log)
		{
			if (id_shouldFilter_Lcom_microsoft_appcenter_ingestion_models_Log_ == IntPtr.Zero)
				id_shouldFilter_Lcom_microsoft_appcenter_ingestion_models_Log_ = JNIEnv.GetMethodID (class_ref, "shouldFilter", "(Lcom/microsoft/appcenter/ingestion/models/Log;)Z");
			JValue* __args = stackalloc JValue [1];
			// A null log is passed as IntPtr.Zero, so the Java implementation receives null rather
			// than the call failing here.
			__args [0] = new JValue (log == null ? IntPtr.Zero : ((global::Java.Lang.Object) log).Handle);
			bool __ret = JNIEnv.CallBooleanMethod  (Handle, id_shouldFilter_Lcom_microsoft_appcenter_ingestion_models_Log_, __args);
			return __ret;
		}

	}
}
