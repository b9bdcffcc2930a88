/*
 * Wraps a Java ErrorReport object so managed code can read and write its fields. Each property
 * accessor calls the matching Java getter or setter over JNI, looking up the method by a
 * "name.signature" string in the shared _members table. The n_* static methods handle calls in the
 * other direction, from Java into managed code, so that a managed subclass overriding a property
 * is reached from Java. Each Get...Handler method builds and caches the delegate for one n_*
 * method, and the Register attribute on each accessor names that handler. Object results arrive as
 * local references that the returned wrapper takes over, while strings are copied into
 * System.String.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Microsoft.AppCenter.Crashes.Android.Model
{
    /// <summary>
    /// Binds this type to the Java class path. DoNotGenerateAcw stops the build from emitting a
    /// Java callable wrapper class for it, because the Java class it binds already exists.
    /// </summary>
    [Register("com/microsoft/appcenter/crashes/model/ErrorReport", DoNotGenerateAcw = true)]
    public class ErrorReport : Java.Lang.Object
    {
        /// <summary>
        /// Returns the JNI handle of the Java class held by _members; the new modifier hides the
        /// base class member of the same name.
        /// </summary>
        internal static new IntPtr class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Hands the base Java.Lang.Object this type's member table, so every JNI lookup made on an
        /// instance resolves against the ErrorReport class.
        /// </summary>
        public override Java.Interop.JniPeerMembers JniPeerMembers
        {
            get
            {
                return _members;
            }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType let the base class tell whether an instance is exactly
        /// this bound type or a managed subclass of it, which affects how virtual Java calls are
        /// dispatched.
        /// </summary>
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
        /// The only constructor wraps an existing Java object handle, so instances come from Java,
        /// for example through GetObject. The ownership value says whether this wrapper takes over
        /// the reference behind the handle or leaves it with the caller.
        /// </summary>
        protected ErrorReport(IntPtr e, JniHandleOwnership ap) : base(e, ap)
        {
        }

        /// <summary>
        /// One static table for the class, shared by every accessor below: it resolves the Java
        /// class and caches method IDs keyed by "name.signature" strings such as
        /// "getId.()Ljava/lang/String;". The spelling must match the Java method exactly, or the
        /// lookup fails at call time.
        /// </summary>
        static readonly Java.Interop.JniPeerMembers _members = new XAPeerMembers("com/microsoft/appcenter/crashes/model/ErrorReport", typeof (ErrorReport));
        /// <summary>
        /// Delegate for the AppErrorTime getter callback; it stays null until
        /// GetGetAppErrorTimeHandler first runs and is then reused.
        /// </summary>
        static global::System.Delegate cb_getAppErrorTime;

        /// <summary>
        /// Entry point for Java calling getAppErrorTime on an object backed by managed code. It
        /// finds the managed wrapper for native__this without taking ownership, because the JNI
        /// caller still owns that reference. It then reads AppErrorTime, which may be a managed
        /// override, and returns a new local reference to the resulting Date that JNI hands back to
        /// Java.
        /// </summary>
        static IntPtr n_GetAppErrorTime(IntPtr jnienv, IntPtr native__this)
        {
            return JNIEnv.ToLocalJniHandle((global::Android.Runtime.IJavaObject)global::Java.Lang.Object.GetObject<ErrorReport>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).AppErrorTime);
        }

        /// <summary>
        /// Returns the callback named in the getter's Register attribute. It wraps
        /// n_GetAppErrorTime through JNINativeWrapper.CreateDelegate on first use, stores the
        /// delegate in the static field, and returns that same instance on every later call.
        /// </summary>
        static Delegate GetGetAppErrorTimeHandler()
        {
            if (cb_getAppErrorTime == null)
                cb_getAppErrorTime = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>) n_GetAppErrorTime);
            return cb_getAppErrorTime;
        }

        /// <summary>
        /// Cached delegate for the AppErrorTime setter callback; filled on first use.
        /// </summary>
        static global::System.Delegate cb_setAppErrorTime_Ljava_util_Date_;

        /// <summary>
        /// Entry point for Java calling setAppErrorTime. Both the target and the Date argument are
        /// wrapped without taking ownership, because their references belong to the JNI caller. The
        /// value then goes through the managed property, so an override of the setter runs.
        /// </summary>
        static void n_SetAppErrorTime_Ljava_util_Date_(IntPtr jnienv, IntPtr native__this, IntPtr native_value)
        {
            ErrorReport __this = global::Java.Lang.Object.GetObject<ErrorReport>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Java.Util.Date value = global::Java.Lang.Object.GetObject<global::Java.Util.Date>(native_value, JniHandleOwnership.DoNotTransfer);
            __this.AppErrorTime = value;
        }

        /// <summary>
        /// Builds the setter callback once with the same lazy caching as the getter handler.
        /// </summary>
        static Delegate GetSetAppErrorTime_Ljava_util_Date_Handler()
        {
            if (cb_setAppErrorTime_Ljava_util_Date_ == null)
                cb_setAppErrorTime_Ljava_util_Date_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>) n_SetAppErrorTime_Ljava_util_Date_);
            return cb_setAppErrorTime_Ljava_util_Date_;
        }

        /// <summary>
        /// Getter: calls the Java getter virtually so that a Java subclass override is honored.
        /// TransferLocalRef lets the returned Date wrapper take over and later release the local
        /// reference from the call.
        /// </summary>
        public virtual unsafe global::Java.Util.Date AppErrorTime
        {
            // Links this getter to the Java method, its JNI signature, and the handler that
            // supplies the Java-to-managed callback.
            [Register("getAppErrorTime", "()Ljava/util/Date;", "GetGetAppErrorTimeHandler")]
            get
            {
                const string __id = "getAppErrorTime.()Ljava/util/Date;";
                try
                {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
                    return global::Java.Lang.Object.GetObject<global::Java.Util.Date>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }
            // Links the setter to setAppErrorTime(Date) and to its callback handler.
            [Register("setAppErrorTime", "(Ljava/util/Date;)V", "GetSetAppErrorTime_Ljava_util_Date_Handler")]
            set
            {
                const string __id = "setAppErrorTime.(Ljava/util/Date;)V";
                try
                {
                    // The one-argument array lives on the stack for this call only. A null Date
                    // becomes IntPtr.Zero, which Java receives as null.
                    var __args = stackalloc JniArgumentValue[1];
                    __args[0] = new JniArgumentValue((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object)value).Handle);
                    _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
                }
                finally
                {
                    // Only the raw handle was passed, so KeepAlive stops the Date wrapper from
                    // being collected, and its Java reference freed, before the Java call has
                    // finished.
                    global::System.GC.KeepAlive(value);
                }
            }
        }

        /// <summary>
        /// AppStartTime follows the same getter/setter pattern as AppErrorTime, with its own cached
        /// callback delegates.
        /// </summary>
        static global::System.Delegate cb_getAppStartTime;

        static IntPtr n_GetAppStartTime(IntPtr jnienv, IntPtr native__this)
        {
            return JNIEnv.ToLocalJniHandle((global::Android.Runtime.IJavaObject)global::Java.Lang.Object.GetObject<ErrorReport>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).AppStartTime);
        }

        static Delegate GetGetAppStartTimeHandler()
        {
            if (cb_getAppStartTime == null)
                cb_getAppStartTime = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>) n_GetAppStartTime);
            return cb_getAppStartTime;
        }

        static global::System.Delegate cb_setAppStartTime_Ljava_util_Date_;

        /// <summary>
        /// Wraps the target and the incoming Date without taking ownership, then assigns through
        /// the property so any managed override runs.
        /// </summary>
        static void n_SetAppStartTime_Ljava_util_Date_(IntPtr jnienv, IntPtr native__this, IntPtr native_value)
        {
            ErrorReport __this = global::Java.Lang.Object.GetObject<ErrorReport>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Java.Util.Date value = global::Java.Lang.Object.GetObject<global::Java.Util.Date>(native_value, JniHandleOwnership.DoNotTransfer);
            __this.AppStartTime = value;
        }

        static Delegate GetSetAppStartTime_Ljava_util_Date_Handler()
        {
            if (cb_setAppStartTime_Ljava_util_Date_ == null)
                cb_setAppStartTime_Ljava_util_Date_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>) n_SetAppStartTime_Ljava_util_Date_);
            return cb_setAppStartTime_Ljava_util_Date_;
        }

        /// <summary>
        /// Maps to getAppStartTime and setAppStartTime on the Java object. A null value passes as
        /// Java null, and the setter keeps the wrapper alive until the call returns.
        /// </summary>
        public virtual unsafe global::Java.Util.Date AppStartTime
        {
            [Register("getAppStartTime", "()Ljava/util/Date;", "GetGetAppStartTimeHandler")]
            get
            {
                const string __id = "getAppStartTime.()Ljava/util/Date;";
                try
                {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
                    return global::Java.Lang.Object.GetObject<global::Java.Util.Date>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }
            [Register("setAppStartTime", "(Ljava/util/Date;)V", "GetSetAppStartTime_Ljava_util_Date_Handler")]
            set
            {
                const string __id = "setAppStartTime.(Ljava/util/Date;)V";
                try
                {
                    var __args = stackalloc JniArgumentValue[1];
                    __args[0] = new JniArgumentValue((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object)value).Handle);
                    _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
                }
                finally
                {
                    global::System.GC.KeepAlive(value);
                }
            }
        }

        /// <summary>
        /// Device uses the same pattern, but its value type is the bound ingestion Device model
        /// instead of Date.
        /// </summary>
        static global::System.Delegate cb_getDevice;

        static IntPtr n_GetDevice(IntPtr jnienv, IntPtr native__this)
        {
            return JNIEnv.ToLocalJniHandle((global::Android.Runtime.IJavaObject)global::Java.Lang.Object.GetObject<ErrorReport>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Device);
        }

        static Delegate GetGetDeviceHandler()
        {
            if (cb_getDevice == null)
                cb_getDevice = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>) n_GetDevice);
            return cb_getDevice;
        }

        static global::System.Delegate cb_setDevice_Lcom_microsoft_appcenter_ingestion_models_Device_;

        /// <summary>
        /// Wraps the incoming Device handle as the managed model type without taking ownership,
        /// then assigns through the property.
        /// </summary>
        static void n_SetDevice_Lcom_microsoft_appcenter_ingestion_models_Device_(IntPtr jnienv, IntPtr native__this, IntPtr native_value)
        {
            ErrorReport __this = global::Java.Lang.Object.GetObject<ErrorReport>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Microsoft.AppCenter.Android.Ingestion.Models.Device value = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.Device>(native_value, JniHandleOwnership.DoNotTransfer);
            __this.Device = value;
        }

        static Delegate GetSetDevice_Lcom_microsoft_appcenter_ingestion_models_Device_Handler()
        {
            if (cb_setDevice_Lcom_microsoft_appcenter_ingestion_models_Device_ == null)
                cb_setDevice_Lcom_microsoft_appcenter_ingestion_models_Device_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>) n_SetDevice_Lcom_microsoft_appcenter_ingestion_models_Device_);
            return cb_setDevice_Lcom_microsoft_appcenter_ingestion_models_Device_;
        }

        /// <summary>
        /// The getter wraps the returned Device local reference and takes ownership of it; the
        /// setter passes the wrapper's handle, or Java null.
        /// </summary>
        public virtual unsafe global::Microsoft.AppCenter.Android.Ingestion.Models.Device Device
        {
            [Register("getDevice", "()Lcom/microsoft/appcenter/ingestion/models/Device;", "GetGetDeviceHandler")]
            get
            {
                const string __id = "getDevice.()Lcom/microsoft/appcenter/ingestion/models/Device;";
                try
                {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
                    return global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.Device>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }
            [Register("setDevice", "(Lcom/microsoft/appcenter/ingestion/models/Device;)V", "GetSetDevice_Lcom_microsoft_appcenter_ingestion_models_Device_Handler")]
            set
            {
                const string __id = "setDevice.(Lcom/microsoft/appcenter/ingestion/models/Device;)V";
                try
                {
                    var __args = stackalloc JniArgumentValue[1];
                    __args[0] = new JniArgumentValue((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object)value).Handle);
                    _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
                }
                finally
                {
                    global::System.GC.KeepAlive(value);
                }
            }
        }

        static global::System.Delegate cb_getId;

        /// <summary>
        /// For string properties the callback builds a new Java string from the managed value with
        /// JNIEnv.NewString and returns that local reference to Java, instead of wrapping an
        /// object.
        /// </summary>
        static IntPtr n_GetId(IntPtr jnienv, IntPtr native__this)
        {
            return JNIEnv.NewString(global::Java.Lang.Object.GetObject<ErrorReport>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Id);
        }

        static Delegate GetGetIdHandler()
        {
            if (cb_getId == null)
                cb_getId = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>) n_GetId);
            return cb_getId;
        }

        static global::System.Delegate cb_setId_Ljava_lang_String_;

        /// <summary>
        /// Copies the Java string into a managed string; DoNotTransfer leaves the caller's
        /// reference untouched.
        /// </summary>
        static void n_SetId_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_value)
        {
            ErrorReport __this = global::Java.Lang.Object.GetObject<ErrorReport>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::System.String value = JNIEnv.GetString(native_value, JniHandleOwnership.DoNotTransfer);
            __this.Id = value;
        }

        static Delegate GetSetId_Ljava_lang_String_Handler()
        {
            if (cb_setId_Ljava_lang_String_ == null)
                cb_setId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>) n_SetId_Ljava_lang_String_);
            return cb_setId_Ljava_lang_String_;
        }

        public virtual unsafe string Id
        {
            [Register("getId", "()Ljava/lang/String;", "GetGetIdHandler")]
            get
            {
                const string __id = "getId.()Ljava/lang/String;";
                try
                {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
                    // Copies the returned Java string into a managed string and, through
                    // TransferLocalRef, releases the local reference from the call.
                    return JNIEnv.GetString(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }
            [Register("setId", "(Ljava/lang/String;)V", "GetSetId_Ljava_lang_String_Handler")]
            set
            {
                const string __id = "setId.(Ljava/lang/String;)V";
                // The managed string is copied into a new Java string before the try block, so the
                // finally block always has a reference to release.
                IntPtr native_value = JNIEnv.NewString(value);
                try
                {
                    var __args = stackalloc JniArgumentValue[1];
                    __args[0] = new JniArgumentValue(native_value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
                }
                finally
                {
                    // Deletes the local reference made by NewString even if the Java call throws,
                    // so repeated sets do not pile up local references.
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }

        /// <summary>
        /// StackTrace is a string property handled exactly like Id: NewString or GetString on the
        /// way in and out, and DeleteLocalRef after a set.
        /// </summary>
        static global::System.Delegate cb_getStackTrace;

        static IntPtr n_GetStackTrace(IntPtr jnienv, IntPtr native__this)
        {
            return JNIEnv.NewString(global::Java.Lang.Object.GetObject<ErrorReport>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).StackTrace);
        }

        static Delegate GetGetStackTraceHandler()
        {
            if (cb_getStackTrace == null)
                cb_getStackTrace = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>) n_GetStackTrace);
            return cb_getStackTrace;
        }

        static global::System.Delegate cb_setStackTrace_Ljava_lang_String_;

        static void n_SetStackTrace_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_value)
        {
            ErrorReport __this = global::Java.Lang.Object.GetObject<ErrorReport>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::System.String value = JNIEnv.GetString(native_value, JniHandleOwnership.DoNotTransfer);
            __this.StackTrace = value;
        }

        static Delegate GetSetStackTrace_Ljava_lang_String_Handler()
        {
            if (cb_setStackTrace_Ljava_lang_String_ == null)
                cb_setStackTrace_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>) n_SetStackTrace_Ljava_lang_String_);
            return cb_setStackTrace_Ljava_lang_String_;
        }

        /// <summary>
        /// Getter copies and releases the returned Java string; setter builds a temporary Java
        /// string and deletes it after the call.
        /// </summary>
        public virtual unsafe string StackTrace
        {
            [Register("getStackTrace", "()Ljava/lang/String;", "GetGetStackTraceHandler")]
            get
            {
                const string __id = "getStackTrace.()Ljava/lang/String;";
                try
                {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
                    return JNIEnv.GetString(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }
            [Register("setStackTrace", "(Ljava/lang/String;)V", "GetSetStackTrace_Ljava_lang_String_Handler")]
            set
            {
                const string __id = "setStackTrace.(Ljava/lang/String;)V";
                IntPtr native_value = JNIEnv.NewString(value);
                try
                {
                    var __args = stackalloc JniArgumentValue[1];
                    __args[0] = new JniArgumentValue(native_value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }

        /// <summary>
        /// ThreadName also follows the Id string pattern, with its own cached getter and setter
        /// callbacks.
        /// </summary>
        static global::System.Delegate cb_getThreadName;

        static IntPtr n_GetThreadName(IntPtr jnienv, IntPtr native__this)
        {
            return JNIEnv.NewString(global::Java.Lang.Object.GetObject<ErrorReport>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).ThreadName);
        }

        static Delegate GetGetThreadNameHandler()
        {
            if (cb_getThreadName == null)
                cb_getThreadName = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>) n_GetThreadName);
            return cb_getThreadName;
        }

        static global::System.Delegate cb_setThreadName_Ljava_lang_String_;

        static void n_SetThreadName_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_value)
        {
            ErrorReport __this = global::Java.Lang.Object.GetObject<ErrorReport>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::System.String value = JNIEnv.GetString(native_value, JniHandleOwnership.DoNotTransfer);
            __this.ThreadName = value;
        }

        static Delegate GetSetThreadName_Ljava_lang_String_Handler()
        {
            if (cb_setThreadName_Ljava_lang_String_ == null)
                cb_setThreadName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>) n_SetThreadName_Ljava_lang_String_);
            return cb_setThreadName_Ljava_lang_String_;
        }

        /// <summary>
        /// Reads and writes the Java thread name field through getThreadName and setThreadName.
        /// </summary>
        public virtual unsafe string ThreadName
        {
            [Register("getThreadName", "()Ljava/lang/String;", "GetGetThreadNameHandler")]
            get
            {
                const string __id = "getThreadName.()Ljava/lang/String;";
                try
                {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
                    return JNIEnv.GetString(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }
            [Register("setThreadName", "(Ljava/lang/String;)V", "GetSetThreadName_Ljava_lang_String_Handler")]
            set
            {
                const string __id = "setThreadName.(Ljava/lang/String;)V";
                IntPtr native_value = JNIEnv.NewString(value);
                try
                {
                    var __args = stackalloc JniArgumentValue[1];
                    __args[0] = new JniArgumentValue(native_value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }

        /// <summary>
        /// Throwable is read-only: there is a getter callback only, with no setter delegate or
        /// setter entry point.
        /// </summary>
        static global::System.Delegate cb_getThrowable;

        static IntPtr n_GetThrowable(IntPtr jnienv, IntPtr native__this)
        {
            return JNIEnv.ToLocalJniHandle((global::Android.Runtime.IJavaObject)global::Java.Lang.Object.GetObject<ErrorReport>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Throwable);
        }

        static Delegate GetGetThrowableHandler()
        {
            if (cb_getThrowable == null)
                cb_getThrowable = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>) n_GetThrowable);
            return cb_getThrowable;
        }

        /// <summary>
        /// Returns the Java Throwable stored on the report, wrapped as Java.Lang.Throwable, taking
        /// ownership of the returned local reference.
        /// </summary>
        public virtual unsafe global::Java.Lang.Throwable Throwable
        {
            [Register("getThrowable", "()Ljava/lang/Throwable;", "GetGetThrowableHandler")]
            get
            {
                const string __id = "getThrowable.()Ljava/lang/Throwable;";
                try
                {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
                    return global::Java.Lang.Object.GetObject<global::Java.Lang.Throwable>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }
        }
    }
}
