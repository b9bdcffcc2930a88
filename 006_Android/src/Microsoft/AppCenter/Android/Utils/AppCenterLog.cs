/*
 * Forwards static Java logging calls from managed code through JNI to the bound Java class. One
 * static peer-member table resolves each Java method from a "name.signature" key and is shared by
 * every member. Each level wrapper calls one of two private Log helpers, picked by whether a
 * Throwable is passed. Those helpers turn the managed strings into JNI local references, call the
 * static Java method and release the references afterwards. LogLevel and SetLogger make their own
 * static calls through the same table.
 */
using System;
using Android.Runtime;

namespace Microsoft.AppCenter.Android.Utils
{
    /// <summary>
    /// Maps this managed type to the Java class. DoNotGenerateAcw stops a Java callable wrapper
    /// from being produced, so calls reach the existing Java class directly.
    /// </summary>
    [global::Android.Runtime.Register("com/microsoft/appcenter/utils/AppCenterLog", DoNotGenerateAcw = true)]
    public class AppCenterLog : global::Java.Lang.Object
    {
        /// <summary>
        /// Lookup table for the Java class, shared by every member here. It resolves and caches
        /// method IDs by the "name.signature" strings passed to the Invoke calls, so each string
        /// must match the Java method exactly.
        /// </summary>
        static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers("com/microsoft/appcenter/utils/AppCenterLog", typeof(AppCenterLog));

        /// <summary>
        /// Raw jclass handle, for other code in the assembly that needs the Java class itself.
        /// </summary>
        internal static IntPtr class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        protected override IntPtr ThresholdClass
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        protected override Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Used by the runtime to wrap an existing Java reference. transfer says whether the
        /// wrapper takes over that reference.
        /// </summary>
        protected AppCenterLog(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// The level is read and written as a raw int. It is not checked here; any value goes
        /// straight to setLogLevel.
        /// </summary>
        public static unsafe int LogLevel
        {
            [global::Android.Runtime.Register("getLogLevel", "()I", "")]
            get
            {
                return _members.StaticMethods.InvokeInt32Method("getLogLevel.()I", null);
            }
            [global::Android.Runtime.Register("setLogLevel", "(I)V", "")]
            set
            {
                // The one-slot argument buffer lives on this call's stack, which is enough because
                // the Java call finishes before the setter returns.
                global::Java.Interop.JniArgumentValue* arguments = stackalloc global::Java.Interop.JniArgumentValue[1];
                arguments[0] = new global::Java.Interop.JniArgumentValue(value);
                _members.StaticMethods.InvokeVoidMethod("setLogLevel.(I)V", arguments);
            }
        }

        /// <summary>
        /// Shared path for the two-argument level methods, where signature picks the Java static
        /// method. For example, "warn.(Ljava/lang/String;Ljava/lang/String;)V" calls warn(String,
        /// String) with tag and message.
        /// </summary>
        static unsafe void Log(string signature, string tag, string message)
        {
            // NewString creates JNI local references. Both are freed in the finally block, so
            // repeated logging does not pile up local references on the calling thread.
            IntPtr nativeTag = global::Android.Runtime.JNIEnv.NewString(tag);
            IntPtr nativeMessage = global::Android.Runtime.JNIEnv.NewString(message);
            try
            {
                global::Java.Interop.JniArgumentValue* arguments = stackalloc global::Java.Interop.JniArgumentValue[2];
                arguments[0] = new global::Java.Interop.JniArgumentValue(nativeTag);
                arguments[1] = new global::Java.Interop.JniArgumentValue(nativeMessage);
                _members.StaticMethods.InvokeVoidMethod(signature, arguments);
            }
            finally
            {
                // Runs even when the Java call throws, so both string references are released on
                // every path.
                global::Android.Runtime.JNIEnv.DeleteLocalRef(nativeTag);
                global::Android.Runtime.JNIEnv.DeleteLocalRef(nativeMessage);
            }
        }

        /// <summary>
        /// Same as the two-argument helper but with a third Throwable slot. A null throwable is
        /// sent to Java as null.
        /// </summary>
        static unsafe void Log(string signature, string tag, string message, global::Java.Lang.Throwable throwable)
        {
            IntPtr nativeTag = global::Android.Runtime.JNIEnv.NewString(tag);
            IntPtr nativeMessage = global::Android.Runtime.JNIEnv.NewString(message);
            try
            {
                global::Java.Interop.JniArgumentValue* arguments = stackalloc global::Java.Interop.JniArgumentValue[3];
                arguments[0] = new global::Java.Interop.JniArgumentValue(nativeTag);
                arguments[1] = new global::Java.Interop.JniArgumentValue(nativeMessage);
                // Passes the throwable's existing handle, so no reference is created for it and
                // none is deleted afterwards.
                arguments[2] = new global::Java.Interop.JniArgumentValue(throwable == null ? IntPtr.Zero : throwable.Handle);
                _members.StaticMethods.InvokeVoidMethod(signature, arguments);
            }
            finally
            {
                global::Android.Runtime.JNIEnv.DeleteLocalRef(nativeTag);
                global::Android.Runtime.JNIEnv.DeleteLocalRef(nativeMessage);
                // Keeps the managed throwable wrapper reachable until the Java call has returned,
                // so its handle stays valid during the call.
                GC.KeepAlive(throwable);
            }
        }

        /// <summary>
        /// Links this wrapper to Java debug(String, String). The empty connector means no managed
        /// override of this method can be called from Java.
        /// </summary>
        [global::Android.Runtime.Register("debug", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
        public static void Debug(string tag, string message)
        {
            Log("debug.(Ljava/lang/String;Ljava/lang/String;)V", tag, message);
        }

        [global::Android.Runtime.Register("debug", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)V", "")]
        public static void Debug(string tag, string message, global::Java.Lang.Throwable throwable)
        {
            Log("debug.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)V", tag, message, throwable);
        }

        [global::Android.Runtime.Register("error", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
        public static void Error(string tag, string message)
        {
            Log("error.(Ljava/lang/String;Ljava/lang/String;)V", tag, message);
        }

        [global::Android.Runtime.Register("error", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)V", "")]
        public static void Error(string tag, string message, global::Java.Lang.Throwable throwable)
        {
            Log("error.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)V", tag, message, throwable);
        }

        [global::Android.Runtime.Register("info", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
        public static void Info(string tag, string message)
        {
            Log("info.(Ljava/lang/String;Ljava/lang/String;)V", tag, message);
        }

        [global::Android.Runtime.Register("info", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)V", "")]
        public static void Info(string tag, string message, global::Java.Lang.Throwable throwable)
        {
            Log("info.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)V", tag, message, throwable);
        }

        [global::Android.Runtime.Register("logAssert", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
        public static void LogAssert(string tag, string message)
        {
            Log("logAssert.(Ljava/lang/String;Ljava/lang/String;)V", tag, message);
        }

        [global::Android.Runtime.Register("logAssert", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)V", "")]
        public static void LogAssert(string tag, string message, global::Java.Lang.Throwable throwable)
        {
            Log("logAssert.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)V", tag, message, throwable);
        }

        /// <summary>
        /// Hands the logger's existing handle to Java, with null sent as a Java null. No new local
        /// reference is made, so the finally block only has to keep the logger alive.
        /// </summary>
        [global::Android.Runtime.Register("setLogger", "(Ljava/util/logging/Logger;)V", "")]
        public static unsafe void SetLogger(global::Java.Util.Logging.Logger logger)
        {
            try
            {
                global::Java.Interop.JniArgumentValue* arguments = stackalloc global::Java.Interop.JniArgumentValue[1];
                // The cast to Java.Lang.Object is what exposes the JNI Handle of the logger
                // wrapper.
                arguments[0] = new global::Java.Interop.JniArgumentValue(logger == null ? IntPtr.Zero : ((global::Java.Lang.Object)logger).Handle);
                _members.StaticMethods.InvokeVoidMethod("setLogger.(Ljava/util/logging/Logger;)V", arguments);
            }
            finally
            {
                GC.KeepAlive(logger);
            }
        }

        [global::Android.Runtime.Register("verbose", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
        public static void Verbose(string tag, string message)
        {
            Log("verbose.(Ljava/lang/String;Ljava/lang/String;)V", tag, message);
        }

        [global::Android.Runtime.Register("verbose", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)V", "")]
        public static void Verbose(string tag, string message, global::Java.Lang.Throwable throwable)
        {
            Log("verbose.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)V", tag, message, throwable);
        }

        /// <summary>
        /// The level wrappers differ only in their Java method key. A mistyped key therefore fails
        /// when the method is looked up at run time, not when the code is compiled.
        /// </summary>
        [global::Android.Runtime.Register("warn", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
        public static void Warn(string tag, string message)
        {
            Log("warn.(Ljava/lang/String;Ljava/lang/String;)V", tag, message);
        }

        [global::Android.Runtime.Register("warn", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)V", "")]
        public static void Warn(string tag, string message, global::Java.Lang.Throwable throwable)
        {
            Log("warn.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)V", tag, message, throwable);
        }
    }
}
