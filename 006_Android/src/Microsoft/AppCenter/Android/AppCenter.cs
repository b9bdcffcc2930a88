/*
 * Exposes the static Java SDK entry class and its singleton to managed code by forwarding each
 * property and method to the matching Java member. Every call goes through the shared _members
 * table, keyed by the Java name plus its JNI signature, after its arguments are packed into a
 * stack-allocated JniArgumentValue block. Returned Java objects, such as futures and the instance,
 * are wrapped as managed peers. Java strings and arrays made for arguments are released in finally
 * blocks once the call returns. SetChannel is the one virtual member, and n_SetChannel routes Java
 * calls to it back into managed overrides.
 */
using System;
using Microsoft.AppCenter.Android.Ingestion.Models;
using Microsoft.AppCenter.Android.Utils.Async;
using Microsoft.AppCenter.Android.Channel;

namespace Microsoft.AppCenter.Android
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AppCenter']"
    [global::Android.Runtime.Register("com/microsoft/appcenter/AppCenter", DoNotGenerateAcw = true)]
    public class AppCenter : global::Java.Lang.Object
    {
        /// <summary>
        /// Global handle of the Java class. The new modifier hides the base member, so code in this
        /// type gets this class rather than java.lang.Object.
        /// </summary>
        internal static new nint class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Single static lookup table for the class. Method IDs are resolved and cached by the
        /// "name.signature" strings used below, so each string must match the Java declaration
        /// exactly or the lookup fails at call time.
        /// </summary>
        static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers("com/microsoft/appcenter/AppCenter", typeof(AppCenter));

        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get
            {
                return _members;
            }
        }

        /// <summary>
        /// Both thresholds name this class. The binding base uses them to choose between a virtual
        /// call and a direct call of this class's Java method when an instance method is invoked on
        /// a managed subclass.
        /// </summary>
        protected override nint ThresholdClass
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        protected override global::System.Type ThresholdType
        {
            get
            {
                return _members.ManagedPeerType;
            }
        }

        /// <summary>
        /// Used by the runtime to wrap a Java instance it receives, for example the one returned by
        /// Instance. p1 decides whether the peer owns the handle.
        /// </summary>
        protected AppCenter(nint p0, global::Android.Runtime.JniHandleOwnership p1) : base(p0, p1)
        {
        }


        /// <summary>
        /// Each read makes a fresh JNI call; nothing is cached on the managed side.
        /// </summary>
        public static unsafe IAppCenterFuture InstallId
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AppCenter']/method[@name='getInstallId' and count(parameter)=0]"
            [global::Android.Runtime.Register("getInstallId", "()Lcom/microsoft/appcenter/utils/async/AppCenterFuture;", "")]
            get
            {
                // The Java method returns a future object. GetObject returns the existing peer for
                // it or builds a new one, and with TransferLocalRef it takes over the local
                // reference received from the call.
                return global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Utils.Async.IAppCenterFuture>(_members.StaticMethods.InvokeObjectMethod("getInstallId.()Lcom/microsoft/appcenter/utils/async/AppCenterFuture;", null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
            }
        }

        public static unsafe global::Microsoft.AppCenter.Android.AppCenter Instance
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AppCenter']/method[@name='getInstance' and count(parameter)=0]"
            [global::Android.Runtime.Register("getInstance", "()Lcom/microsoft/appcenter/AppCenter;", "")]
            get
            {
                // Returns the Java singleton as a managed peer. A null Java result gives a null
                // managed value.
                return global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.AppCenter>(_members.StaticMethods.InvokeObjectMethod("getInstance.()Lcom/microsoft/appcenter/AppCenter;", null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// The value is asked of Java on every read and not stored here, so two reads can differ.
        /// </summary>
        public static unsafe bool IsConfigured
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AppCenter']/method[@name='isConfigured' and count(parameter)=0]"
            [global::Android.Runtime.Register("isConfigured", "()Z", "")]
            get
            {
                // Static calls without parameters pass a null argument pointer rather than an
                // empty block.
                return _members.StaticMethods.InvokeBooleanMethod("isConfigured.()Z", null);
            }
        }

        public static unsafe bool IsRunningInAppCenterTestCloud
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AppCenter']/method[@name='isRunningInAppCenterTestCloud' and count(parameter)=0]"
            [global::Android.Runtime.Register("isRunningInAppCenterTestCloud", "()Z", "")]
            get
            {
                return _members.StaticMethods.InvokeBooleanMethod("isRunningInAppCenterTestCloud.()Z", null);
            }
        }

        /// <summary>
        /// The getter and setter are registered to getLogLevel and setLogLevel, so reads and writes
        /// each cross into Java.
        /// </summary>
        public static unsafe int LogLevel
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AppCenter']/method[@name='getLogLevel' and count(parameter)=0]"
            [global::Android.Runtime.Register("getLogLevel", "()I", "")]
            get
            {
                // The Java int is returned as it is. No mapping to a managed enum is applied, so
                // callers work with the Java level numbers.
                return _members.StaticMethods.InvokeInt32Method("getLogLevel.()I", null);
            }
            [global::Android.Runtime.Register("setLogLevel", "(I)V", "")]
            set
            {
                // One slot holds the single int parameter. stackalloc keeps the argument block on
                // the stack for the length of this call, with no heap allocation.
                global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
                __args [0] = new global::Java.Interop.JniArgumentValue (value);
                _members.StaticMethods.InvokeVoidMethod ("setLogLevel.(I)V", __args);
            }
        }

        public static unsafe bool NetworkRequestsAllowed
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AppCenter']/method[@name='isNetworkRequestsAllowed' and count(parameter)=0]"
            [global::Android.Runtime.Register("isNetworkRequestsAllowed", "()Z", "")]
            get
            {
                return _members.StaticMethods.InvokeBooleanMethod("isNetworkRequestsAllowed.()Z", null);
            }
            [global::Android.Runtime.Register("setNetworkRequestsAllowed", "(Z)V", "")]
            set
            {
                global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
                __args [0] = new global::Java.Interop.JniArgumentValue (value);
                // The bool is passed as a JNI boolean, matching the (Z)V signature.
                _members.StaticMethods.InvokeVoidMethod ("setNetworkRequestsAllowed.(Z)V", __args);
            }
        }

        public static unsafe string SdkVersion
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AppCenter']/method[@name='getSdkVersion' and count(parameter)=0]"
            [global::Android.Runtime.Register("getSdkVersion", "()Ljava/lang/String;", "")]
            get
            {
                // Copies the Java string into a managed string and frees the local reference in
                // the same step.
                return global::Android.Runtime.JNIEnv.GetString(_members.StaticMethods.InvokeObjectMethod("getSdkVersion.()Ljava/lang/String;", null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
            }
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AppCenter']/method[@name='configure' and count(parameter)=1 and parameter[1][@type='android.app.Application']]"
        [global::Android.Runtime.Register("configure", "(Landroid/app/Application;)V", "")]
        public static unsafe void Configure(global::Android.App.Application p0)
        {
            // Here the argument setup sits inside try, unlike the two-parameter overload. Either
            // way, KeepAlive runs after the Java call.
            try
            {
                global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[1];
                // A null application is passed to Java as a null reference rather than rejected
                // here.
                __args[0] = new global::Java.Interop.JniArgumentValue((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)p0).Handle);
                _members.StaticMethods.InvokeVoidMethod("configure.(Landroid/app/Application;)V", __args);
            }
            finally
            {
                // This keeps the managed peer of p0 reachable until Java has returned, so its
                // handle cannot be collected mid-call.
                global::System.GC.KeepAlive(p0);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AppCenter']/method[@name='configure' and count(parameter)=2 and parameter[1][@type='android.app.Application'] and parameter[2][@type='java.lang.String']]"
        [global::Android.Runtime.Register("configure", "(Landroid/app/Application;Ljava/lang/String;)V", "")]
        public static unsafe void Configure(global::Android.App.Application p0, string p1)
        {
            // Two slots in the order of the JNI signature: the application first, then the string.
            global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[2];
            __args[0] = new global::Java.Interop.JniArgumentValue((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
            // Makes a Java string holding p1. This local reference must be freed after the call,
            // which the finally block does.
            var native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
            __args [1] = new global::Java.Interop.JniArgumentValue (native_p1);
            // Only the invoke sits inside try, so the cleanup below runs once native_p1 exists,
            // including when Java throws.
            try
            {
                _members.StaticMethods.InvokeVoidMethod("configure.(Landroid/app/Application;Ljava/lang/String;)V", __args);
            }
            finally
            {
                // A JNI frame can hold only a limited number of local references, so the string
                // copy is dropped right after use instead of at frame exit.
                global::Android.Runtime.JNIEnv.DeleteLocalRef(native_p1);
                global::System.GC.KeepAlive(p0);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AppCenter']/method[@name='isEnabled' and count(parameter)=0]"
        [global::Android.Runtime.Register("isEnabled", "()Lcom/microsoft/appcenter/utils/async/AppCenterFuture;", "")]
        public static unsafe global::Microsoft.AppCenter.Android.Utils.Async.IAppCenterFuture IsEnabled()
        {
            // Like InstallId, the answer is a future object rather than a bool, so callers read
            // the state from that object.
            return global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Utils.Async.IAppCenterFuture>(_members.StaticMethods.InvokeObjectMethod("isEnabled.()Lcom/microsoft/appcenter/utils/async/AppCenterFuture;", null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Holds the delegate that Java uses to call into SetChannel. It is built on first request
        /// and reused afterwards.
        /// </summary>
        static Delegate? cb_setChannel_Lcom_microsoft_appcenter_channel_Channel_;

        /// <summary>
        /// Named in the Register attribute on SetChannel. The runtime asks for it when it needs a
        /// native method for setChannel, for example when a managed subclass overrides SetChannel.
        /// </summary>
        static Delegate GetSetChannel_Lcom_microsoft_appcenter_channel_Channel_Handler()
        {
            if (cb_setChannel_Lcom_microsoft_appcenter_channel_Channel_ is null)
                cb_setChannel_Lcom_microsoft_appcenter_channel_Channel_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V) n_SetChannel_Lcom_microsoft_appcenter_channel_Channel_);
            return cb_setChannel_Lcom_microsoft_appcenter_channel_Channel_;
        }

        /// <summary>
        /// Entry point when Java calls setChannel on an object that has a managed peer.
        /// DoNotTransfer is used for both handles because they belong to the JNI caller. The call
        /// goes through the virtual SetChannel, so an override runs.
        /// </summary>
        static void n_SetChannel_Lcom_microsoft_appcenter_channel_Channel_(nint jnienv, nint native__this, nint native_channel)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.AppCenter>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
            var channel = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Channel.IChannel>(native_channel, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
            __this.SetChannel(channel);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AppCenter']/method[@name='setChannel' and count(parameter)=1 and parameter[1][@type='com.microsoft.appcenter.channel.Channel']]"
        [global::Android.Runtime.Register("setChannel", "(Lcom/microsoft/appcenter/channel/Channel;)V", "GetSetChannel_Lcom_microsoft_appcenter_channel_Channel_Handler")]
        public virtual unsafe void SetChannel(global::Microsoft.AppCenter.Android.Channel.IChannel? p0)
        {
            try
            {
                global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[1];
                // The cast to Java.Lang.Object gives access to the handle behind the
                // interface-typed channel. A null channel passes a Java null.
                __args[0] = new global::Java.Interop.JniArgumentValue((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)p0).Handle);
                // Passes this as the target. The invoke helper compares the peer's type with this
                // class to choose a virtual call or a direct call of the Java method, so an
                // override that calls base does not loop back into itself.
                _members.InstanceMethods.InvokeVirtualVoidMethod("setChannel.(Lcom/microsoft/appcenter/channel/Channel;)V", this, __args);
            }
            finally
            {
                global::System.GC.KeepAlive(p0);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AppCenter']/method[@name='setCountryCode' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [global::Android.Runtime.Register("setCountryCode", "(Ljava/lang/String;)V", "")]
        public static unsafe void SetCountryCode(string p0)
        {
            // Every string argument follows one pattern: create a Java string, make the call, then
            // delete the local reference in finally so it is freed even when Java throws.
            var native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
            global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
            __args [0] = new global::Java.Interop.JniArgumentValue (native_p0);
            try {
                _members.StaticMethods.InvokeVoidMethod ("setCountryCode.(Ljava/lang/String;)V", __args);
            }
            finally {
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AppCenter']/method[@name='setEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
        [global::Android.Runtime.Register("setEnabled", "(Z)Lcom/microsoft/appcenter/utils/async/AppCenterFuture;", "")]
        public static unsafe global::Microsoft.AppCenter.Android.Utils.Async.IAppCenterFuture SetEnabled(bool p0)
        {
            global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[1];
            __args[0] = new global::Java.Interop.JniArgumentValue(p0);
            // The bool becomes a JNI boolean. The returned future is wrapped as a peer, which
            // takes over the local reference.
            return global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Utils.Async.IAppCenterFuture>(_members.StaticMethods.InvokeObjectMethod("setEnabled.(Z)Lcom/microsoft/appcenter/utils/async/AppCenterFuture;", __args).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AppCenter']/method[@name='setLogUrl' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [global::Android.Runtime.Register("setLogUrl", "(Ljava/lang/String;)V", "")]
        public static unsafe void SetLogUrl(string p0)
        {
            // Same string pattern as SetCountryCode: create, call, then release in finally.
            var native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
            global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
            __args [0] = new global::Java.Interop.JniArgumentValue (native_p0);
            try {
                _members.StaticMethods.InvokeVoidMethod ("setLogUrl.(Ljava/lang/String;)V", __args);
            }
            finally {
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AppCenter']/method[@name='setLogger' and count(parameter)=1 and parameter[1][@type='java.util.logging.Logger']]"
        [global::Android.Runtime.Register("setLogger", "(Ljava/util/logging/Logger;)V", "")]
        public static unsafe void SetLogger(global::Java.Util.Logging.Logger p0)
        {
            try
            {
                global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[1];
                __args[0] = new global::Java.Interop.JniArgumentValue((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)p0).Handle);
                _members.StaticMethods.InvokeVoidMethod("setLogger.(Ljava/util/logging/Logger;)V", __args);
            }
            finally
            {
                global::System.GC.KeepAlive(p0);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AppCenter']/method[@name='setMaxStorageSize' and count(parameter)=1 and parameter[1][@type='long']]"
        [global::Android.Runtime.Register("setMaxStorageSize", "(J)Lcom/microsoft/appcenter/utils/async/AppCenterFuture;", "")]
        public static unsafe global::Microsoft.AppCenter.Android.Utils.Async.IAppCenterFuture SetMaxStorageSize(long p0)
        {
            global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[1];
            // The long fills the J slot of the signature as a 64-bit jlong, so the full range of
            // long reaches Java unchanged.
            __args[0] = new global::Java.Interop.JniArgumentValue(p0);
            // p0 is not checked here, so any value, zero or negative included, goes straight to
            // Java. The result comes back as a future peer.
            return global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Utils.Async.IAppCenterFuture>(_members.StaticMethods.InvokeObjectMethod("setMaxStorageSize.(J)Lcom/microsoft/appcenter/utils/async/AppCenterFuture;", __args).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AppCenter']/method[@name='setUserId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [global::Android.Runtime.Register("setUserId", "(Ljava/lang/String;)V", "")]
        public static unsafe void SetUserId(string p0)
        {
            // Same create, call and release pattern as the other string setters.
            var native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
            global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
            __args [0] = new global::Java.Interop.JniArgumentValue (native_p0);
            try {
                _members.StaticMethods.InvokeVoidMethod ("setUserId.(Ljava/lang/String;)V", __args);
            }
            finally {
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AppCenter']/method[@name='setWrapperSdk' and count(parameter)=1 and parameter[1][@type='com.microsoft.appcenter.ingestion.models.WrapperSdk']]"
        [global::Android.Runtime.Register("setWrapperSdk", "(Lcom/microsoft/appcenter/ingestion/models/WrapperSdk;)V", "")]
        public static unsafe void SetWrapperSdk(global::Microsoft.AppCenter.Android.Ingestion.Models.WrapperSdk? p0)
        {
            try
            {
                global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[1];
                // WrapperSdk exposes Handle directly, so no cast is needed. Null still maps to a
                // Java null.
                __args[0] = new global::Java.Interop.JniArgumentValue((p0 == null) ? global::System.IntPtr.Zero : p0.Handle);
                _members.StaticMethods.InvokeVoidMethod("setWrapperSdk.(Lcom/microsoft/appcenter/ingestion/models/WrapperSdk;)V", __args);
            }
            finally
            {
                global::System.GC.KeepAlive(p0);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AppCenter']/method[@name='start' and count(parameter)=2 and parameter[1][@type='android.app.Application'] and parameter[2][@type='java.lang.Class[]']]"
        [global::Android.Runtime.Register("start", "(Landroid/app/Application;[Ljava/lang/Class;)V", "")]
        public static unsafe void Start(global::Android.App.Application? p0, params global::Java.Lang.Class[]? p1)
        {
            global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[2];
            __args[0] = new global::Java.Interop.JniArgumentValue((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)p0).Handle);
            // NewArray creates a Java array holding the class handles from p1. Calling with no
            // classes passes an empty params array, not null.
            var native_p1 = global::Android.Runtime.JNIEnv.NewArray(p1);
            // Java receives its own array of Class references. Changes Java makes to that array
            // reach p1 only through the copy-back in finally.
            __args[1] = new global::Java.Interop.JniArgumentValue(native_p1);
            try
            {
                _members.StaticMethods.InvokeVoidMethod("start.(Landroid/app/Application;[Ljava/lang/Class;)V", __args);
            }
            finally
            {
                // With a null p1 there is no managed array to copy back into, so this step is
                // skipped.
                if (p1 != null)
                {
                    // Copies the Java array's elements back into p1, then frees the array
                    // reference. The copy must come first, because the handle is no longer valid
                    // once deleted.
                    global::Android.Runtime.JNIEnv.CopyArray(native_p1, p1);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef(native_p1);
                }

                global::System.GC.KeepAlive(p0);
                // This keeps p1 and its elements reachable until copy-back has finished.
                global::System.GC.KeepAlive(p1);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AppCenter']/method[@name='start' and count(parameter)=3 and parameter[1][@type='android.app.Application'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.Class[]']]"
        [global::Android.Runtime.Register("start", "(Landroid/app/Application;Ljava/lang/String;[Ljava/lang/Class;)V", "")]
        public static unsafe void Start(global::Android.App.Application p0, string p1, params global::Java.Lang.Class[] p2)
        {
            // Three slots match the application, string and class array parameters in the
            // signature.
            global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[3];
            // A null application becomes a Java null, as in Configure.
            __args[0] = new global::Java.Interop.JniArgumentValue((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)p0).Handle);
            // The string reference is released unconditionally in finally. The array is released
            // only when p2 is non-null.
            var native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
            __args [1] = new global::Java.Interop.JniArgumentValue (native_p1);
            var native_p2 = global::Android.Runtime.JNIEnv.NewArray(p2);
            __args[2] = new global::Java.Interop.JniArgumentValue(native_p2);
            try
            {
                _members.StaticMethods.InvokeVoidMethod("start.(Landroid/app/Application;Ljava/lang/String;[Ljava/lang/Class;)V", __args);
            }
            finally
            {
                // Only the Java copy is deleted here. p1 is a managed string and needs no
                // KeepAlive.
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
                if (p2 != null)
                {
                    global::Android.Runtime.JNIEnv.CopyArray(native_p2, p2);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef(native_p2);
                }

                global::System.GC.KeepAlive(p0);
                global::System.GC.KeepAlive(p2);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AppCenter']/method[@name='start' and count(parameter)=1 and parameter[1][@type='java.lang.Class[]']]"
        [global::Android.Runtime.Register("start", "([Ljava/lang/Class;)V", "")]
        public static unsafe void Start(params global::Java.Lang.Class[]? p0)
        {
            var native_p0 = global::Android.Runtime.JNIEnv.NewArray(p0);
            global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[1];
            __args[0] = new global::Java.Interop.JniArgumentValue(native_p0);
            try
            {
                _members.StaticMethods.InvokeVoidMethod("start.([Ljava/lang/Class;)V", __args);
            }
            finally
            {
                // Copy-back and release happen only for a non-null p0, as in the overloads above.
                if (p0 != null)
                {
                    global::Android.Runtime.JNIEnv.CopyArray(native_p0, p0);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef(native_p0);
                }

                global::System.GC.KeepAlive(p0);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AppCenter']/method[@name='startFromLibrary' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.Class[]']]"
        [global::Android.Runtime.Register("startFromLibrary", "(Landroid/content/Context;[Ljava/lang/Class;)V", "")]
        public static unsafe void StartFromLibrary(global::Android.Content.Context p0, params global::Java.Lang.Class[]? p1)
        {
            global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[2];
            // This overload takes a Context instead of an Application. A null context is passed as
            // a Java null.
            __args[0] = new global::Java.Interop.JniArgumentValue((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)p0).Handle);
            var native_p1 = global::Android.Runtime.JNIEnv.NewArray(p1);
            __args[1] = new global::Java.Interop.JniArgumentValue(native_p1);
            try
            {
                _members.StaticMethods.InvokeVoidMethod("startFromLibrary.(Landroid/content/Context;[Ljava/lang/Class;)V", __args);
            }
            finally
            {
                if (p1 != null)
                {
                    global::Android.Runtime.JNIEnv.CopyArray(native_p1, p1);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef(native_p1);
                }

                global::System.GC.KeepAlive(p0);
                global::System.GC.KeepAlive(p1);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AppCenter']/method[@name='unsetInstance' and count(parameter)=0]"
        [global::Android.Runtime.Register("unsetInstance", "()V", "")]
        public static unsafe void UnsetInstance()
        {
            // No arguments and no return value, so a null argument pointer is passed and nothing
            // is wrapped.
            _members.StaticMethods.InvokeVoidMethod("unsetInstance.()V", null);
        }
        
    }
}
