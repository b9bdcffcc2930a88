/*
 * Lets C# code subclass the Java AbstractChannelListener and override only the channel events it
 * needs. Each virtual method forwards to the Java implementation over JNI. It builds a stack array
 * of JniArgumentValue, turns strings into Java local references, calls through _members with a key
 * of Java name plus signature, then frees those references. Overrides are reached from Java
 * through the connector names in the Register attributes. ShouldFilter is the only member with a
 * result; the rest return nothing.
 */
using System;
using Android.Runtime;

namespace Microsoft.AppCenter.Android.Channel {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.microsoft.appcenter.channel']/class[@name='AbstractChannelListener']"
	[global::Android.Runtime.Register ("com/microsoft/appcenter/channel/AbstractChannelListener", DoNotGenerateAcw=true)]
	public abstract partial class AbstractChannelListener : global::Java.Lang.Object, global::Microsoft.AppCenter.Android.Channel.IChannelListener {
		/// <summary>
		/// Looked up by JNI name; class_ref, the threshold members and every call below go through
		/// this one table.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/microsoft/appcenter/channel/AbstractChannelListener", typeof (AbstractChannelListener));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType mark where Java's own implementation starts, which
		/// Java.Lang.Object uses when choosing virtual or non-virtual dispatch.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when the Java object already exists; transfer says how the base class treats
		/// javaReference.
		/// </summary>
		protected AbstractChannelListener (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/class[@name='AbstractChannelListener']/method[@name='onClear']"
		[Register ("onClear", "(Ljava/lang/String;)V", "GetOnClear_Ljava_lang_String_Handler")]
		public virtual unsafe void OnClear (string? groupName)
		{
			// Key is the Java method name, a dot, then its JNI signature; (Ljava/lang/String;)V
			// means one String argument and a void result.
			const string __id = "onClear.(Ljava/lang/String;)V";
			// Makes a Java string as a local reference; it must live until the call returns.
			IntPtr native_groupName = JNIEnv.NewString (groupName);
			// The argument array is sized to the signature's argument count, one here, and lives
			// on the stack only for this call, which is why the method is unsafe.
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (native_groupName);
			// For a managed subclass the virtual invoke calls the Java method non-virtually, so an
			// override that calls base reaches Java's code instead of looping back into itself.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			// Freed only after the call because Java reads the string during it; leaving it out
			// would hold one local reference per call and can fill the JNI local table.
			JNIEnv.DeleteLocalRef (native_groupName);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/class[@name='AbstractChannelListener']/method[@name='onGloballyEnabled']"
		[Register ("onGloballyEnabled", "(Z)V", "GetOnGloballyEnabled_ZHandler")]
		public virtual unsafe void OnGloballyEnabled (bool enabled)
		{
			// (Z)V: one Java boolean in, nothing back.
			const string __id = "onGloballyEnabled.(Z)V";
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			// A bool crosses by value, so unlike the string methods there is nothing to free.
			__args [0] = new global::Java.Interop.JniArgumentValue (enabled);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/class[@name='AbstractChannelListener']/method[@name='onGroupAdded']"
		[Register ("onGroupAdded", "(Ljava/lang/String;Lcom/microsoft/appcenter/channel/Channel$GroupListener;J)V", "GetOnGroupAdded_Ljava_lang_String_Lcom_microsoft_appcenter_channel_Channel_GroupListener_JHandler")]
		public virtual unsafe void OnGroupAdded (string? groupName, global::Microsoft.AppCenter.Android.Channel.IChannelGroupListener? listener, long maxLogsPerBatch)
		{
			// J after the listener type is a Java long for maxLogsPerBatch; three arguments in
			// this order.
			const string __id = "onGroupAdded.(Ljava/lang/String;Lcom/microsoft/appcenter/channel/Channel$GroupListener;J)V";
			IntPtr native_groupName = JNIEnv.NewString (groupName);
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [3];
			__args [0] = new global::Java.Interop.JniArgumentValue (native_groupName);
			// A null listener is sent as a zero handle, which Java sees as null. Otherwise the
			// listener's own handle is lent for the call and is not deleted afterwards, so only
			// the string is freed.
			__args [1] = new global::Java.Interop.JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
			__args [2] = new global::Java.Interop.JniArgumentValue (maxLogsPerBatch);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			JNIEnv.DeleteLocalRef (native_groupName);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/class[@name='AbstractChannelListener']/method[@name='onGroupRemoved']"
		[Register ("onGroupRemoved", "(Ljava/lang/String;)V", "GetOnGroupRemoved_Ljava_lang_String_Handler")]
		public virtual unsafe void OnGroupRemoved (string? groupName)
		{
			const string __id = "onGroupRemoved.(Ljava/lang/String;)V";
			IntPtr native_groupName = JNIEnv.NewString (groupName);
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (native_groupName);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			JNIEnv.DeleteLocalRef (native_groupName);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/class[@name='AbstractChannelListener']/method[@name='onPaused']"
		[Register ("onPaused", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnPaused_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe void OnPaused (string? groupName, string? destinationName)
		{
			const string __id = "onPaused.(Ljava/lang/String;Ljava/lang/String;)V";
			IntPtr native_groupName = JNIEnv.NewString (groupName);
			// Each string gets its own local reference, and both are freed once the call returns.
			IntPtr native_destinationName = JNIEnv.NewString (destinationName);
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
			__args [0] = new global::Java.Interop.JniArgumentValue (native_groupName);
			__args [1] = new global::Java.Interop.JniArgumentValue (native_destinationName);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			JNIEnv.DeleteLocalRef (native_groupName);
			JNIEnv.DeleteLocalRef (native_destinationName);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/class[@name='AbstractChannelListener']/method[@name='onPreparedLog']"
		[Register ("onPreparedLog", "(Lcom/microsoft/appcenter/ingestion/models/Log;Ljava/lang/String;I)V", "GetOnPreparedLog_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_IHandler")]
		public virtual unsafe void OnPreparedLog (global::Microsoft.AppCenter.Android.Ingestion.Models.ILog log, string? groupName, int flags)
		{
			const string __id = "onPreparedLog.(Lcom/microsoft/appcenter/ingestion/models/Log;Ljava/lang/String;I)V";
			IntPtr native_groupName = JNIEnv.NewString (groupName);
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [3];
			// The cast to Java.Lang.Object reaches the Handle of the object behind ILog; a null
			// log becomes a zero handle.
			__args [0] = new global::Java.Interop.JniArgumentValue ((log == null) ? IntPtr.Zero : ((global::Java.Lang.Object) log).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue (native_groupName);
			__args [2] = new global::Java.Interop.JniArgumentValue (flags);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			JNIEnv.DeleteLocalRef (native_groupName);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/class[@name='AbstractChannelListener']/method[@name='onPreparingLog']"
		[Register ("onPreparingLog", "(Lcom/microsoft/appcenter/ingestion/models/Log;Ljava/lang/String;)V", "GetOnPreparingLog_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_Handler")]
		public virtual unsafe void OnPreparingLog (global::Microsoft.AppCenter.Android.Ingestion.Models.ILog log, string? groupName)
		{
			// Same as OnPreparedLog without flags, so two arguments.
			const string __id = "onPreparingLog.(Lcom/microsoft/appcenter/ingestion/models/Log;Ljava/lang/String;)V";
			IntPtr native_groupName = JNIEnv.NewString (groupName);
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
			__args [0] = new global::Java.Interop.JniArgumentValue ((log == null) ? IntPtr.Zero : ((global::Java.Lang.Object) log).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue (native_groupName);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			JNIEnv.DeleteLocalRef (native_groupName);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/class[@name='AbstractChannelListener']/method[@name='onResumed']"
		[Register ("onResumed", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnResumed_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe void OnResumed (string? groupName, string? destinationName)
		{
			const string __id = "onResumed.(Ljava/lang/String;Ljava/lang/String;)V";
			IntPtr native_groupName = JNIEnv.NewString (groupName);
			IntPtr native_destinationName = JNIEnv.NewString (destinationName);
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
			__args [0] = new global::Java.Interop.JniArgumentValue (native_groupName);
			__args [1] = new global::Java.Interop.JniArgumentValue (native_destinationName);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			JNIEnv.DeleteLocalRef (native_groupName);
			JNIEnv.DeleteLocalRef (native_destinationName);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/class[@name='AbstractChannelListener']/method[@name='shouldFilter']"
		[Register ("shouldFilter", "(Lcom/microsoft/appcenter/ingestion/models/Log;)Z", "GetShouldFilter_Lcom_microsoft_appcenter_ingestion_models_Log_Handler")]
		public virtual unsafe bool ShouldFilter (global::Microsoft.AppCenter.Android.Ingestion.Models.ILog log)
		{
			const string __id = "shouldFilter.(Lcom/microsoft/appcenter/ingestion/models/Log;)Z";
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue ((log == null) ? IntPtr.Zero : ((global::Java.Lang.Object) log).Handle);
			// The Java boolean comes back as bool; no strings were made, so nothing needs freeing.
			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			return __rm;
		}

	}
}
