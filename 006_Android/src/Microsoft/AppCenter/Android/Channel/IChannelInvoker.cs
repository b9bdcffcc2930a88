/*
 * Lets managed code use a Java object that implements the Java Channel interface as an IChannel,
 * and lets Java call back into managed IChannel implementations. Managed-to-Java calls resolve a
 * JNI method ID once per instance against class_ref, pack arguments into a stack-allocated JValue
 * array, call through JNIEnv, then free any temporary Java strings. Java-to-managed calls enter
 * through static n_ methods, which find the managed peer, convert arguments and forward to the
 * matching IChannel member. Their delegates are built once and cached in static cb_ fields.
 * Validate and the constructor must finish before any member runs, and Dispose releases class_ref.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Microsoft.AppCenter.Android.Channel
{
	/// <summary>
	/// Maps this type to the Java Channel interface name; DoNotGenerateAcw keeps the build from
	/// emitting a Java callable wrapper for it, since instances only wrap Java objects that already
	/// exist.
	/// </summary>
	[global::Android.Runtime.Register ("com/microsoft/appcenter/channel/Channel", DoNotGenerateAcw=true)]
	internal class IChannelInvoker : global::Java.Lang.Object, global::Microsoft.AppCenter.Android.Channel.IChannel {
		/// <summary>
		/// Shared JNI metadata for the Java Channel type, one per type rather than per instance;
		/// java_class_ref and JniPeerMembers both read from it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/microsoft/appcenter/channel/Channel", typeof (IChannelInvoker));

		/// <summary>
		/// Handle to the Channel interface class itself, used by Validate for the type check; it is
		/// not the per-object runtime class held in class_ref.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Gives the Java.Lang.Object base the shared Channel metadata so its member lookups
		/// resolve against that type.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Returns the wrapped object's own runtime class from class_ref rather than the interface
		/// class; after Dispose this is zero.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Reports the managed peer type recorded in _members, which is IChannelInvoker.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to the wrapped object's concrete Java class. It is set in the
		/// constructor, released and zeroed in Dispose, and every GetMethodID lookup below uses it,
		/// so members must not be called after Dispose.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Returns the managed IChannel peer for a raw Java handle; transfer says whether the
		/// caller's reference is handed over.
		/// </summary>
		public static new global::Microsoft.AppCenter.Android.Channel.IChannel GetObject (IntPtr handle, JniHandleOwnership transfer) => global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannel> (handle, transfer);

		/// <summary>
		/// Runs before the base constructor because it sits in the base(...) argument, so a handle
		/// that is not a Channel instance throws InvalidCastException and is never wrapped. The
		/// message names the object's actual Java class and the expected type.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.microsoft.appcenter.channel.Channel"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Together with the zeroing below, a second Dispose finds zero and deletes nothing, so
			// the global reference is deleted at most once.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			// base.Dispose runs last to deal with the wrapped object's own handle.
			base.Dispose (disposing);
		}

		/// <summary>
		/// Handle is read only after base construction, so it is the validated handle under
		/// whatever ownership transfer chose.
		/// </summary>
		public IChannelInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local reference that lives only for the current JNI frame.
			// It is promoted to a global reference so class_ref stays valid across later calls,
			// and the local one is deleted at once so it does not hold a slot in the local
			// reference table.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Cached delegate for Java-to-managed isEnabled calls, shared by all instances and null
		/// until the first handler request.
		/// </summary>
		static Delegate cb_isEnabled;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate on first call and returns the same one afterwards; the delegate type
		/// cast fixes the native signature n_IsEnabled must match: two pointers in, bool out.
		/// </summary>
		static Delegate GetIsEnabledHandler ()
		{
			if (cb_isEnabled == null)
				cb_isEnabled = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsEnabled);
			return cb_isEnabled;
		}

		/// <summary>
		/// Runs when Java calls isEnabled on a managed implementation. native__this is mapped back
		/// to its managed IChannel peer without taking ownership of the Java reference, and the
		/// Enabled getter supplies the result.
		/// </summary>
		static bool n_IsEnabled (IntPtr jnienv, IntPtr native__this)
		{
			global::Microsoft.AppCenter.Android.Channel.IChannel __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Enabled;
		}
#pragma warning restore 0169

		static Delegate cb_setEnabled_Z;
#pragma warning disable 0169
		static Delegate GetSetEnabled_ZHandler ()
		{
			if (cb_setEnabled_Z == null)
				cb_setEnabled_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetEnabled_Z);
			return cb_setEnabled_Z;
		}

		/// <summary>
		/// Java-to-managed setter path; the JNI boolean arrives as a bool and is assigned to
		/// Enabled on the managed peer.
		/// </summary>
		static void n_SetEnabled_Z (IntPtr jnienv, IntPtr native__this, bool value)
		{
			global::Microsoft.AppCenter.Android.Channel.IChannel __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Enabled = value;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method IDs for isEnabled and setEnabled are zero until first use; each instance resolves
		/// its own because lookups go through its own class_ref.
		/// </summary>
		IntPtr id_isEnabled;
		IntPtr id_setEnabled_Z;
		/// <summary>
		/// Calls isEnabled ()Z and setEnabled (Z)V on the wrapped Java object; the descriptor
		/// strings must match the Java declarations exactly or the lookup fails.
		/// </summary>
		public unsafe bool Enabled {
			get {
				if (id_isEnabled == IntPtr.Zero)
					id_isEnabled = JNIEnv.GetMethodID (class_ref, "isEnabled", "()Z");
				// Invokes through the wrapped object's handle; the Java boolean result comes back
				// as a bool.
				return JNIEnv.CallBooleanMethod (Handle, id_isEnabled);
			}
			set {
				if (id_setEnabled_Z == IntPtr.Zero)
					id_setEnabled_Z = JNIEnv.GetMethodID (class_ref, "setEnabled", "(Z)V");
				// A single JValue slot holds the argument; stackalloc keeps it on the stack for
				// the length of the call.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				// setEnabled returns void, so CallVoidMethod is used and nothing is returned.
				JNIEnv.CallVoidMethod (Handle, id_setEnabled_Z, __args);
			}
		}

		/// <summary>
		/// Cached delegate for Java-to-managed addGroup calls; like the other cb_ fields it is
		/// static and built lazily.
		/// </summary>
		static Delegate cb_addGroup_Ljava_lang_String_IJILcom_microsoft_appcenter_ingestion_Ingestion_Lcom_microsoft_appcenter_channel_Channel_GroupListener_;
#pragma warning disable 0169
		/// <summary>
		/// The delegate type takes the env and this pointers, then a string pointer, int, long, int
		/// and two object pointers, the same order as n_AddGroup's parameters.
		/// </summary>
		static Delegate GetAddGroup_Ljava_lang_String_IJILcom_microsoft_appcenter_ingestion_Ingestion_Lcom_microsoft_appcenter_channel_Channel_GroupListener_Handler ()
		{
			if (cb_addGroup_Ljava_lang_String_IJILcom_microsoft_appcenter_ingestion_Ingestion_Lcom_microsoft_appcenter_channel_Channel_GroupListener_ == null)
				cb_addGroup_Ljava_lang_String_IJILcom_microsoft_appcenter_ingestion_Ingestion_Lcom_microsoft_appcenter_channel_Channel_GroupListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLIJILL_V) n_AddGroup_Ljava_lang_String_IJILcom_microsoft_appcenter_ingestion_Ingestion_Lcom_microsoft_appcenter_channel_Channel_GroupListener_);
			return cb_addGroup_Ljava_lang_String_IJILcom_microsoft_appcenter_ingestion_Ingestion_Lcom_microsoft_appcenter_channel_Channel_GroupListener_;
		}

		/// <summary>
		/// Converts each Java argument before forwarding to AddGroup on the managed peer: the group
		/// string is copied into a managed string, and the ingestion and listener handles are
		/// mapped to managed peers, with no ownership taken of any of them.
		/// </summary>
		static void n_AddGroup_Ljava_lang_String_IJILcom_microsoft_appcenter_ingestion_Ingestion_Lcom_microsoft_appcenter_channel_Channel_GroupListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_group, int trigger_interval, long trigger_max_delay, int trigger_max_logs, IntPtr native_ingestion, IntPtr native_listener)
		{
			global::Microsoft.AppCenter.Android.Channel.IChannel __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string group = JNIEnv.GetString (native_group, JniHandleOwnership.DoNotTransfer);
			global::Microsoft.AppCenter.Android.Ingestion.IIngestion ingestion = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.IIngestion> (native_ingestion, JniHandleOwnership.DoNotTransfer);
			global::Microsoft.AppCenter.Android.Channel.IChannelGroupListener listener = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannelGroupListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.AddGroup (group, trigger_interval, trigger_max_delay, trigger_max_logs, ingestion, listener);
		}
#pragma warning restore 0169

		/// <summary>
		/// Resolved on the first AddGroup call and reused for later calls on this instance.
		/// </summary>
		IntPtr id_addGroup_Ljava_lang_String_IJILcom_microsoft_appcenter_ingestion_Ingestion_Lcom_microsoft_appcenter_channel_Channel_GroupListener_;
		/// <summary>
		/// Sends six arguments in descriptor order (String, int, long, int, Ingestion,
		/// Channel$GroupListener). For example AddGroup("g", 3, 3000, 50, null, null) fills the
		/// slots with a new Java string for "g", 3, 3000L, 50 and two zero handles, which Java
		/// receives as null.
		/// </summary>
		public unsafe void AddGroup (string group, int trigger_interval, long trigger_max_delay, int trigger_max_logs, global::Microsoft.AppCenter.Android.Ingestion.IIngestion ingestion, global::Microsoft.AppCenter.Android.Channel.IChannelGroupListener listener)
		{
			if (id_addGroup_Ljava_lang_String_IJILcom_microsoft_appcenter_ingestion_Ingestion_Lcom_microsoft_appcenter_channel_Channel_GroupListener_ == IntPtr.Zero)
				id_addGroup_Ljava_lang_String_IJILcom_microsoft_appcenter_ingestion_Ingestion_Lcom_microsoft_appcenter_channel_Channel_GroupListener_ = JNIEnv.GetMethodID (class_ref, "addGroup", "(Ljava/lang/String;IJILcom/microsoft/appcenter/ingestion/Ingestion;Lcom/microsoft/appcenter/channel/Channel$GroupListener;)V");
			// Local Java string owned by this method; it is deleted after the call returns.
			IntPtr native_group = JNIEnv.NewString (group);
			JValue* __args = stackalloc JValue [6];
			__args [0] = new JValue (native_group);
			__args [1] = new JValue (trigger_interval);
			__args [2] = new JValue (trigger_max_delay);
			__args [3] = new JValue (trigger_max_logs);
			// Ingestion and listener are cast to Java.Lang.Object to reach their Java handles, so
			// any non-null argument must be such a peer or the cast throws InvalidCastException;
			// null becomes a zero handle.
			__args [4] = new JValue (ingestion == null ? IntPtr.Zero : ((global::Java.Lang.Object) ingestion).Handle);
			__args [5] = new JValue (listener == null ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
			JNIEnv.CallVoidMethod (Handle, id_addGroup_Ljava_lang_String_IJILcom_microsoft_appcenter_ingestion_Ingestion_Lcom_microsoft_appcenter_channel_Channel_GroupListener_, __args);
			// Releases the local string once Java has returned, so repeated calls do not pile up
			// local references.
			JNIEnv.DeleteLocalRef (native_group);
		}

		static Delegate cb_addListener_Lcom_microsoft_appcenter_channel_Channel_Listener_;
#pragma warning disable 0169
		static Delegate GetAddListener_Lcom_microsoft_appcenter_channel_Channel_Listener_Handler ()
		{
			if (cb_addListener_Lcom_microsoft_appcenter_channel_Channel_Listener_ == null)
				cb_addListener_Lcom_microsoft_appcenter_channel_Channel_Listener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AddListener_Lcom_microsoft_appcenter_channel_Channel_Listener_);
			return cb_addListener_Lcom_microsoft_appcenter_channel_Channel_Listener_;
		}

		/// <summary>
		/// Maps the incoming listener handle to its managed IChannelListener peer and forwards it
		/// to AddListener.
		/// </summary>
		static void n_AddListener_Lcom_microsoft_appcenter_channel_Channel_Listener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			global::Microsoft.AppCenter.Android.Channel.IChannel __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Microsoft.AppCenter.Android.Channel.IChannelListener listener = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannelListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.AddListener (listener);
		}
#pragma warning restore 0169

		IntPtr id_addListener_Lcom_microsoft_appcenter_channel_Channel_Listener_;
		/// <summary>
		/// Passes the listener's Java handle, or zero for null, to addListener; a non-null listener
		/// must derive from Java.Lang.Object for the cast to succeed.
		/// </summary>
		public unsafe void AddListener (global::Microsoft.AppCenter.Android.Channel.IChannelListener listener)
		{
			if (id_addListener_Lcom_microsoft_appcenter_channel_Channel_Listener_ == IntPtr.Zero)
				id_addListener_Lcom_microsoft_appcenter_channel_Channel_Listener_ = JNIEnv.GetMethodID (class_ref, "addListener", "(Lcom/microsoft/appcenter/channel/Channel$Listener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (listener == null ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
			JNIEnv.CallVoidMethod (Handle, id_addListener_Lcom_microsoft_appcenter_channel_Channel_Listener_, __args);
		}

		static Delegate cb_clear_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetClear_Ljava_lang_String_Handler ()
		{
			if (cb_clear_Ljava_lang_String_ == null)
				cb_clear_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Clear_Ljava_lang_String_);
			return cb_clear_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies the Java group string into a managed string before forwarding to Clear on the
		/// managed peer.
		/// </summary>
		static void n_Clear_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_group)
		{
			global::Microsoft.AppCenter.Android.Channel.IChannel __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string group = JNIEnv.GetString (native_group, JniHandleOwnership.DoNotTransfer);
			__this.Clear (group);
		}
#pragma warning restore 0169

		IntPtr id_clear_Ljava_lang_String_;
		/// <summary>
		/// Same string lifetime as AddGroup: a local Java string is made for group, passed as the
		/// only argument to clear, and deleted after the call.
		/// </summary>
		public unsafe void Clear (string group)
		{
			if (id_clear_Ljava_lang_String_ == IntPtr.Zero)
				id_clear_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "clear", "(Ljava/lang/String;)V");
			IntPtr native_group = JNIEnv.NewString (group);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_group);
			JNIEnv.CallVoidMethod (Handle, id_clear_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_group);
		}

		static Delegate cb_enqueue_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_I;
#pragma warning disable 0169
		static Delegate GetEnqueue_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_IHandler ()
		{
			if (cb_enqueue_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_I == null)
				cb_enqueue_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLI_V) n_Enqueue_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_I);
			return cb_enqueue_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_I;
		}

		/// <summary>
		/// Java-to-managed enqueue: the log handle becomes a managed ILog peer, the group a managed
		/// string, and flags passes through unchanged as an int.
		/// </summary>
		static void n_Enqueue_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_I (IntPtr jnienv, IntPtr native__this, IntPtr native_log, IntPtr native_group, int flags)
		{
			global::Microsoft.AppCenter.Android.Channel.IChannel __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Microsoft.AppCenter.Android.Ingestion.Models.ILog log = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.ILog> (native_log, JniHandleOwnership.DoNotTransfer);
			string group = JNIEnv.GetString (native_group, JniHandleOwnership.DoNotTransfer);
			__this.Enqueue (log, group, flags);
		}
#pragma warning restore 0169

		IntPtr id_enqueue_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_I;
		/// <summary>
		/// Argument order log, group, flags follows the descriptor (Log, String, int); log goes as
		/// its Java handle or zero when null, and group as a temporary Java string deleted
		/// afterwards.
		/// </summary>
		public unsafe void Enqueue (global::Microsoft.AppCenter.Android.Ingestion.Models.ILog log, string group, int flags)
		{
			if (id_enqueue_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_I == IntPtr.Zero)
				id_enqueue_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_I = JNIEnv.GetMethodID (class_ref, "enqueue", "(Lcom/microsoft/appcenter/ingestion/models/Log;Ljava/lang/String;I)V");
			IntPtr native_group = JNIEnv.NewString (group);
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (log == null ? IntPtr.Zero : ((global::Java.Lang.Object) log).Handle);
			__args [1] = new JValue (native_group);
			__args [2] = new JValue (flags);
			JNIEnv.CallVoidMethod (Handle, id_enqueue_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_I, __args);
			JNIEnv.DeleteLocalRef (native_group);
		}

		static Delegate cb_invalidateDeviceCache;
#pragma warning disable 0169
		static Delegate GetInvalidateDeviceCacheHandler ()
		{
			if (cb_invalidateDeviceCache == null)
				cb_invalidateDeviceCache = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_InvalidateDeviceCache);
			return cb_invalidateDeviceCache;
		}

		/// <summary>
		/// Forwards Java's invalidateDeviceCache to the managed peer; only the env and this
		/// pointers arrive.
		/// </summary>
		static void n_InvalidateDeviceCache (IntPtr jnienv, IntPtr native__this)
		{
			global::Microsoft.AppCenter.Android.Channel.IChannel __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.InvalidateDeviceCache ();
		}
#pragma warning restore 0169

		IntPtr id_invalidateDeviceCache;
		/// <summary>
		/// With no arguments, this uses the CallVoidMethod overload that takes no JValue array.
		/// </summary>
		public unsafe void InvalidateDeviceCache ()
		{
			if (id_invalidateDeviceCache == IntPtr.Zero)
				id_invalidateDeviceCache = JNIEnv.GetMethodID (class_ref, "invalidateDeviceCache", "()V");
			JNIEnv.CallVoidMethod (Handle, id_invalidateDeviceCache);
		}

		static Delegate cb_pauseGroup_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetPauseGroup_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_pauseGroup_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_pauseGroup_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_PauseGroup_Ljava_lang_String_Ljava_lang_String_);
			return cb_pauseGroup_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Both Java strings are copied into managed strings before PauseGroup runs on the managed
		/// peer.
		/// </summary>
		static void n_PauseGroup_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_group, IntPtr native_sourceToPause)
		{
			global::Microsoft.AppCenter.Android.Channel.IChannel __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string group = JNIEnv.GetString (native_group, JniHandleOwnership.DoNotTransfer);
			string sourceToPause = JNIEnv.GetString (native_sourceToPause, JniHandleOwnership.DoNotTransfer);
			__this.PauseGroup (group, sourceToPause);
		}
#pragma warning restore 0169

		IntPtr id_pauseGroup_Ljava_lang_String_Ljava_lang_String_;
		/// <summary>
		/// Creates two local Java strings and passes them as group then sourceToPause; swapping the
		/// slot order would swap their meaning on the Java side.
		/// </summary>
		public unsafe void PauseGroup (string group, string sourceToPause)
		{
			if (id_pauseGroup_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_pauseGroup_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "pauseGroup", "(Ljava/lang/String;Ljava/lang/String;)V");
			IntPtr native_group = JNIEnv.NewString (group);
			IntPtr native_sourceToPause = JNIEnv.NewString (sourceToPause);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_group);
			__args [1] = new JValue (native_sourceToPause);
			JNIEnv.CallVoidMethod (Handle, id_pauseGroup_Ljava_lang_String_Ljava_lang_String_, __args);
			// Both local strings are released after the call; neither is needed once Java has
			// returned.
			JNIEnv.DeleteLocalRef (native_group);
			JNIEnv.DeleteLocalRef (native_sourceToPause);
		}

		static Delegate cb_removeGroup_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetRemoveGroup_Ljava_lang_String_Handler ()
		{
			if (cb_removeGroup_Ljava_lang_String_ == null)
				cb_removeGroup_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RemoveGroup_Ljava_lang_String_);
			return cb_removeGroup_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies the group string and forwards it to RemoveGroup on the managed peer.
		/// </summary>
		static void n_RemoveGroup_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_group)
		{
			global::Microsoft.AppCenter.Android.Channel.IChannel __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string group = JNIEnv.GetString (native_group, JniHandleOwnership.DoNotTransfer);
			__this.RemoveGroup (group);
		}
#pragma warning restore 0169

		IntPtr id_removeGroup_Ljava_lang_String_;
		/// <summary>
		/// Follows the Clear pattern with the removeGroup (String)V descriptor: temporary Java
		/// string in, deleted after the call.
		/// </summary>
		public unsafe void RemoveGroup (string group)
		{
			if (id_removeGroup_Ljava_lang_String_ == IntPtr.Zero)
				id_removeGroup_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "removeGroup", "(Ljava/lang/String;)V");
			IntPtr native_group = JNIEnv.NewString (group);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_group);
			JNIEnv.CallVoidMethod (Handle, id_removeGroup_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_group);
		}

		static Delegate cb_removeListener_Lcom_microsoft_appcenter_channel_Channel_Listener_;
#pragma warning disable 0169
		static Delegate GetRemoveListener_Lcom_microsoft_appcenter_channel_Channel_Listener_Handler ()
		{
			if (cb_removeListener_Lcom_microsoft_appcenter_channel_Channel_Listener_ == null)
				cb_removeListener_Lcom_microsoft_appcenter_channel_Channel_Listener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RemoveListener_Lcom_microsoft_appcenter_channel_Channel_Listener_);
			return cb_removeListener_Lcom_microsoft_appcenter_channel_Channel_Listener_;
		}

		/// <summary>
		/// Maps the listener handle to its managed IChannelListener peer before forwarding to
		/// RemoveListener.
		/// </summary>
		static void n_RemoveListener_Lcom_microsoft_appcenter_channel_Channel_Listener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			global::Microsoft.AppCenter.Android.Channel.IChannel __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Microsoft.AppCenter.Android.Channel.IChannelListener listener = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannelListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.RemoveListener (listener);
		}
#pragma warning restore 0169

		IntPtr id_removeListener_Lcom_microsoft_appcenter_channel_Channel_Listener_;
		/// <summary>
		/// Mirrors AddListener: the listener's handle, or zero for null, is passed to
		/// removeListener.
		/// </summary>
		public unsafe void RemoveListener (global::Microsoft.AppCenter.Android.Channel.IChannelListener listener)
		{
			if (id_removeListener_Lcom_microsoft_appcenter_channel_Channel_Listener_ == IntPtr.Zero)
				id_removeListener_Lcom_microsoft_appcenter_channel_Channel_Listener_ = JNIEnv.GetMethodID (class_ref, "removeListener", "(Lcom/microsoft/appcenter/channel/Channel$Listener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (listener == null ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
			JNIEnv.CallVoidMethod (Handle, id_removeListener_Lcom_microsoft_appcenter_channel_Channel_Listener_, __args);
		}

		static Delegate cb_resumeGroup_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetResumeGroup_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_resumeGroup_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_resumeGroup_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_ResumeGroup_Ljava_lang_String_Ljava_lang_String_);
			return cb_resumeGroup_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Both Java strings are copied into managed strings before ResumeGroup runs on the managed
		/// peer.
		/// </summary>
		static void n_ResumeGroup_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_group, IntPtr native_sourceToResume)
		{
			global::Microsoft.AppCenter.Android.Channel.IChannel __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string group = JNIEnv.GetString (native_group, JniHandleOwnership.DoNotTransfer);
			string sourceToResume = JNIEnv.GetString (native_sourceToResume, JniHandleOwnership.DoNotTransfer);
			__this.ResumeGroup (group, sourceToResume);
		}
#pragma warning restore 0169

		IntPtr id_resumeGroup_Ljava_lang_String_Ljava_lang_String_;
		/// <summary>
		/// Mirrors PauseGroup: group then sourceToResume as two temporary Java strings, both
		/// deleted after the call.
		/// </summary>
		public unsafe void ResumeGroup (string group, string sourceToResume)
		{
			if (id_resumeGroup_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_resumeGroup_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "resumeGroup", "(Ljava/lang/String;Ljava/lang/String;)V");
			IntPtr native_group = JNIEnv.NewString (group);
			IntPtr native_sourceToResume = JNIEnv.NewString (sourceToResume);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_group);
			__args [1] = new JValue (native_sourceToResume);
			JNIEnv.CallVoidMethod (Handle, id_resumeGroup_Ljava_lang_String_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_group);
			JNIEnv.DeleteLocalRef (native_sourceToResume);
		}

		static Delegate cb_setAppSecret_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetAppSecret_Ljava_lang_String_Handler ()
		{
			if (cb_setAppSecret_Ljava_lang_String_ == null)
				cb_setAppSecret_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetAppSecret_Ljava_lang_String_);
			return cb_setAppSecret_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies the incoming Java string and forwards it to SetAppSecret on the managed peer.
		/// </summary>
		static void n_SetAppSecret_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_appSecret)
		{
			global::Microsoft.AppCenter.Android.Channel.IChannel __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string appSecret = JNIEnv.GetString (native_appSecret, JniHandleOwnership.DoNotTransfer);
			__this.SetAppSecret (appSecret);
		}
#pragma warning restore 0169

		IntPtr id_setAppSecret_Ljava_lang_String_;
		/// <summary>
		/// Same local-string pattern as Clear, using the setAppSecret (String)V descriptor.
		/// </summary>
		public unsafe void SetAppSecret (string appSecret)
		{
			if (id_setAppSecret_Ljava_lang_String_ == IntPtr.Zero)
				id_setAppSecret_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setAppSecret", "(Ljava/lang/String;)V");
			IntPtr native_appSecret = JNIEnv.NewString (appSecret);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_appSecret);
			JNIEnv.CallVoidMethod (Handle, id_setAppSecret_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_appSecret);
		}

		static Delegate cb_setLogUrl_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetLogUrl_Ljava_lang_String_Handler ()
		{
			if (cb_setLogUrl_Ljava_lang_String_ == null)
				cb_setLogUrl_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetLogUrl_Ljava_lang_String_);
			return cb_setLogUrl_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies the incoming Java string and forwards it to SetLogUrl on the managed peer.
		/// </summary>
		static void n_SetLogUrl_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_logUrl)
		{
			global::Microsoft.AppCenter.Android.Channel.IChannel __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string logUrl = JNIEnv.GetString (native_logUrl, JniHandleOwnership.DoNotTransfer);
			__this.SetLogUrl (logUrl);
		}
#pragma warning restore 0169

		IntPtr id_setLogUrl_Ljava_lang_String_;
		/// <summary>
		/// Same local-string pattern as Clear, using the setLogUrl (String)V descriptor.
		/// </summary>
		public unsafe void SetLogUrl (string logUrl)
		{
			if (id_setLogUrl_Ljava_lang_String_ == IntPtr.Zero)
				id_setLogUrl_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setLogUrl", "(Ljava/lang/String;)V");
			IntPtr native_logUrl = JNIEnv.NewString (logUrl);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_logUrl);
			JNIEnv.CallVoidMethod (Handle, id_setLogUrl_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_logUrl);
		}

		static Delegate cb_setMaxStorageSize_J;
#pragma warning disable 0169
		static Delegate GetSetMaxStorageSize_JHandler ()
		{
			if (cb_setMaxStorageSize_J == null)
				cb_setMaxStorageSize_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJ_Z) n_SetMaxStorageSize_J);
			return cb_setMaxStorageSize_J;
		}

		/// <summary>
		/// Returns the managed implementation's answer, which goes back to the Java caller as its
		/// boolean result.
		/// </summary>
		static bool n_SetMaxStorageSize_J (IntPtr jnienv, IntPtr native__this, long size)
		{
			global::Microsoft.AppCenter.Android.Channel.IChannel __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.SetMaxStorageSize (size);
		}
#pragma warning restore 0169

		IntPtr id_setMaxStorageSize_J;
		/// <summary>
		/// The size goes as a 64-bit Java long, matching the J in (J)Z, and Java's boolean result
		/// is returned as is. For example SetMaxStorageSize(10485760) passes 10485760L and returns
		/// whatever setMaxStorageSize answers.
		/// </summary>
		public unsafe bool SetMaxStorageSize (long size)
		{
			if (id_setMaxStorageSize_J == IntPtr.Zero)
				id_setMaxStorageSize_J = JNIEnv.GetMethodID (class_ref, "setMaxStorageSize", "(J)Z");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (size);
			return JNIEnv.CallBooleanMethod (Handle, id_setMaxStorageSize_J, __args);
		}

		static Delegate cb_setNetworkRequests_Z;
#pragma warning disable 0169
		static Delegate GetSetNetworkRequests_ZHandler ()
		{
			if (cb_setNetworkRequests_Z == null)
				cb_setNetworkRequests_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetNetworkRequests_Z);
			return cb_setNetworkRequests_Z;
		}

		/// <summary>
		/// Forwards the JNI boolean as networkRequestsAllowed to SetNetworkRequests on the managed
		/// peer.
		/// </summary>
		static void n_SetNetworkRequests_Z (IntPtr jnienv, IntPtr native__this, bool networkRequestsAllowed)
		{
			global::Microsoft.AppCenter.Android.Channel.IChannel __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetNetworkRequests (networkRequestsAllowed);
		}
#pragma warning restore 0169

		IntPtr id_setNetworkRequests_Z;
		/// <summary>
		/// Wraps the flag in one JValue slot for the (Z)V descriptor; nothing is returned.
		/// </summary>
		public unsafe void SetNetworkRequests (bool networkRequestsAllowed)
		{
			if (id_setNetworkRequests_Z == IntPtr.Zero)
				id_setNetworkRequests_Z = JNIEnv.GetMethodID (class_ref, "setNetworkRequests", "(Z)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (networkRequestsAllowed);
			JNIEnv.CallVoidMethod (Handle, id_setNetworkRequests_Z, __args);
		}

		static Delegate cb_shutdown;
#pragma warning disable 0169
		static Delegate GetShutdownHandler ()
		{
			if (cb_shutdown == null)
				cb_shutdown = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Shutdown);
			return cb_shutdown;
		}

		/// <summary>
		/// Forwards Java's shutdown call to the managed peer with no further arguments.
		/// </summary>
		static void n_Shutdown (IntPtr jnienv, IntPtr native__this)
		{
			global::Microsoft.AppCenter.Android.Channel.IChannel __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Shutdown ();
		}
#pragma warning restore 0169

		IntPtr id_shutdown;
		/// <summary>
		/// Calls shutdown on the wrapped object; the wrapper still holds class_ref until Dispose.
		/// </summary>
		public unsafe void Shutdown ()
		{
			if (id_shutdown == IntPtr.Zero)
				id_shutdown = JNIEnv.GetMethodID (class_ref, "shutdown", "()V");
			JNIEnv.CallVoidMethod (Handle, id_shutdown);
		}

	}
}
