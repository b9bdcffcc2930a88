/*
 * Exposes the static methods of a Java exception-manager class to managed code; there are no
 * instance members beyond the binding plumbing. Each method packs its arguments into a stack array
 * of JNI values and calls the static Java method named by its "name.signature" string through the
 * shared _members table. It then turns the returned local reference into a managed wrapper, string
 * or UUID. Managed strings, collections and dictionaries are converted to Java local references
 * before the call and deleted in finally. Arguments that already wrap Java objects are passed by
 * handle and kept alive with GC.KeepAlive until the call returns.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Microsoft.AppCenter.Crashes.Android
{
    /// <summary>
    /// Binds to the existing Java class, and no Java wrapper class is emitted for it.
    /// </summary>
    [Register("com/microsoft/appcenter/crashes/WrapperSdkExceptionManager", DoNotGenerateAcw = true)]
    public class WrapperSdkExceptionManager : Java.Lang.Object
    {
        internal static new IntPtr class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        public override Java.Interop.JniPeerMembers JniPeerMembers
        {
            get
            {
                return _members;
            }
        }

        protected override IntPtr ThresholdClass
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
        /// Handle-wrapping constructor only; every useful member is static, so managed code
        /// normally never creates an instance.
        /// </summary>
        protected WrapperSdkExceptionManager(IntPtr e, JniHandleOwnership ap) : base(e, ap)
        {
        }

        /// <summary>
        /// Shared lookup table for this class's static method IDs, keyed by the "name.signature"
        /// strings passed in each call.
        /// </summary>
        static readonly Java.Interop.JniPeerMembers _members = new XAPeerMembers("com/microsoft/appcenter/crashes/WrapperSdkExceptionManager", typeof (WrapperSdkExceptionManager));

        /// <summary>
        /// Calls the parameterless static Java getter, so the argument pointer is null. The
        /// returned future is wrapped through the IAppCenterFuture interface, and the wrapper takes
        /// over the local reference.
        /// </summary>
        public static unsafe global::Microsoft.AppCenter.Android.Utils.Async.IAppCenterFuture UnprocessedErrorReports
        {
            [Register("getUnprocessedErrorReports", "()Lcom/microsoft/appcenter/utils/async/AppCenterFuture;", "")]
            get
            {
                const string __id = "getUnprocessedErrorReports.()Lcom/microsoft/appcenter/utils/async/AppCenterFuture;";
                try
                {
                    var __rm = _members.StaticMethods.InvokeObjectMethod(__id, null);
                    return global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Utils.Async.IAppCenterFuture>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// The thread name is converted to a Java string before the try block so the finally block
        /// can always delete it. The context is passed by handle, and a null context becomes Java
        /// null.
        /// </summary>
        [Register("buildHandledErrorReport", "(Landroid/content/Context;Ljava/lang/String;)Lcom/microsoft/appcenter/crashes/model/ErrorReport;", "")]
        public static unsafe global::Microsoft.AppCenter.Crashes.Android.Model.ErrorReport BuildHandledErrorReport(global::Android.Content.Context context, string threadName)
        {
            IntPtr native_threadName = JNIEnv.NewString(threadName);
            try
            {
                var __args = stackalloc JniArgumentValue[2];
                __args[0] = new JniArgumentValue((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object)context).Handle);
                __args[1] = new JniArgumentValue(native_threadName);
                var __rm = _members.StaticMethods.InvokeObjectMethod("buildHandledErrorReport.(Landroid/content/Context;Ljava/lang/String;)Lcom/microsoft/appcenter/crashes/model/ErrorReport;", __args);
                return global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Crashes.Android.Model.ErrorReport>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_threadName);
                global::System.GC.KeepAlive(context);
            }
        }

        /// <summary>
        /// Creates no local references, so the finally block only keeps the UUID wrapper alive
        /// until the void Java call returns.
        /// </summary>
        [Register("deleteWrapperExceptionData", "(Ljava/util/UUID;)V", "")]
        public static unsafe void DeleteWrapperExceptionData(global::Java.Util.UUID id)
        {
            try
            {
                var __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue((id == null) ? IntPtr.Zero : ((global::Java.Lang.Object)id).Handle);
                _members.StaticMethods.InvokeVoidMethod("deleteWrapperExceptionData.(Ljava/util/UUID;)V", __args);
            }
            finally
            {
                global::System.GC.KeepAlive(id);
            }
        }

        /// <summary>
        /// Passes the UUID handle and copies the Java string result into a managed string,
        /// releasing the returned reference.
        /// </summary>
        [Register("loadWrapperExceptionData", "(Ljava/util/UUID;)Ljava/lang/String;", "")]
        public static unsafe string LoadWrapperExceptionData(global::Java.Util.UUID id)
        {
            try
            {
                var __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue((id == null) ? IntPtr.Zero : ((global::Java.Lang.Object)id).Handle);
                var __rm = _members.StaticMethods.InvokeObjectMethod("loadWrapperExceptionData.(Ljava/util/UUID;)Ljava/lang/String;", __args);
                return JNIEnv.GetString(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                global::System.GC.KeepAlive(id);
            }
        }

        /// <summary>
        /// The four argument slots must stay in the order of the JNI signature: thread, Java
        /// throwable, crash model, then the launch-timestamp string. javaException needs no cast
        /// because Throwable already derives from Java.Lang.Object. Only the timestamp string is a
        /// temporary reference that must be deleted.
        /// </summary>
        [Register("saveWrapperException", "(Ljava/lang/Thread;Ljava/lang/Throwable;Lcom/microsoft/appcenter/crashes/ingestion/models/Exception;Ljava/lang/String;)Ljava/util/UUID;", "")]
        public static unsafe global::Java.Util.UUID SaveWrapperException(global::Java.Lang.Thread thread, global::Java.Lang.Throwable javaException, global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception crashException, string appLaunchTimestamp)
        {
            IntPtr native_appLaunchTimestamp = JNIEnv.NewString(appLaunchTimestamp);
            try
            {
                var __args = stackalloc JniArgumentValue[4];
                __args[0] = new JniArgumentValue((thread == null) ? IntPtr.Zero : ((global::Java.Lang.Object)thread).Handle);
                __args[1] = new JniArgumentValue((javaException == null) ? IntPtr.Zero : javaException.Handle);
                __args[2] = new JniArgumentValue((crashException == null) ? IntPtr.Zero : ((global::Java.Lang.Object)crashException).Handle);
                __args[3] = new JniArgumentValue(native_appLaunchTimestamp);
                var __rm = _members.StaticMethods.InvokeObjectMethod("saveWrapperException.(Ljava/lang/Thread;Ljava/lang/Throwable;Lcom/microsoft/appcenter/crashes/ingestion/models/Exception;Ljava/lang/String;)Ljava/util/UUID;", __args);
                return global::Java.Lang.Object.GetObject<global::Java.Util.UUID>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_appLaunchTimestamp);
                global::System.GC.KeepAlive(thread);
                global::System.GC.KeepAlive(javaException);
                global::System.GC.KeepAlive(crashException);
            }
        }

        /// <summary>
        /// The managed id collection is converted to a Java collection local reference for the
        /// call. That reference is deleted afterwards, and the managed collection is kept alive
        /// until then.
        /// </summary>
        [Register("sendCrashReportsOrAwaitUserConfirmation", "(Ljava/util/Collection;)Lcom/microsoft/appcenter/utils/async/AppCenterFuture;", "")]
        public static unsafe global::Microsoft.AppCenter.Android.Utils.Async.IAppCenterFuture SendCrashReportsOrAwaitUserConfirmation(global::System.Collections.Generic.ICollection<string> ids)
        {
            IntPtr native_ids = JavaCollection<string>.ToLocalJniHandle(ids);
            try
            {
                var __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(native_ids);
                var __rm = _members.StaticMethods.InvokeObjectMethod("sendCrashReportsOrAwaitUserConfirmation.(Ljava/util/Collection;)Lcom/microsoft/appcenter/utils/async/AppCenterFuture;", __args);
                return global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Utils.Async.IAppCenterFuture>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_ids);
                global::System.GC.KeepAlive(ids);
            }
        }

        /// <summary>
        /// The report id goes across as a temporary Java string, deleted after the call. The
        /// attachments iterable is passed by handle, or as Java null.
        /// </summary>
        [Register("sendErrorAttachments", "(Ljava/lang/String;Ljava/lang/Iterable;)V", "")]
        public static unsafe void SendErrorAttachments(string reportId, global::Java.Lang.IIterable arg0)
        {
            IntPtr native_reportId = JNIEnv.NewString(reportId);
            try
            {
                var __args = stackalloc JniArgumentValue[2];
                __args[0] = new JniArgumentValue(native_reportId);
                __args[1] = new JniArgumentValue((arg0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object)arg0).Handle);
                _members.StaticMethods.InvokeVoidMethod("sendErrorAttachments.(Ljava/lang/String;Ljava/lang/Iterable;)V", __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_reportId);
                global::System.GC.KeepAlive(arg0);
            }
        }

        /// <summary>
        /// The bool travels by value as a JNI boolean; no references are created, so there is
        /// nothing to release and no try/finally is needed.
        /// </summary>
        [Register("setAutomaticProcessing", "(Z)V", "")]
        public static unsafe void SetAutomaticProcessing(bool automaticProcessing)
        {
            var __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue(automaticProcessing);
            _members.StaticMethods.InvokeVoidMethod("setAutomaticProcessing.(Z)V", __args);
        }

        /// <summary>
        /// The properties dictionary is converted to a Java map local reference and deleted after
        /// the call. The exception and attachments are passed by handle. The Java string result is
        /// copied into a managed string.
        /// </summary>
        [Register("trackException", "(Lcom/microsoft/appcenter/crashes/ingestion/models/Exception;Ljava/util/Map;Ljava/lang/Iterable;)Ljava/lang/String;", "")]
        public static unsafe string TrackException(global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception exception, global::System.Collections.Generic.IDictionary<string, string> properties, global::Java.Lang.IIterable attachments)
        {
            IntPtr native_properties = JavaDictionary<string, string>.ToLocalJniHandle(properties);
            try
            {
                var __args = stackalloc JniArgumentValue[3];
                __args[0] = new JniArgumentValue((exception == null) ? IntPtr.Zero : ((global::Java.Lang.Object)exception).Handle);
                __args[1] = new JniArgumentValue(native_properties);
                __args[2] = new JniArgumentValue((attachments == null) ? IntPtr.Zero : ((global::Java.Lang.Object)attachments).Handle);
                var __rm = _members.StaticMethods.InvokeObjectMethod("trackException.(Lcom/microsoft/appcenter/crashes/ingestion/models/Exception;Ljava/util/Map;Ljava/lang/Iterable;)Ljava/lang/String;", __args);
                return JNIEnv.GetString(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_properties);
                global::System.GC.KeepAlive(exception);
                global::System.GC.KeepAlive(properties);
                global::System.GC.KeepAlive(attachments);
            }
        }
    }
}
