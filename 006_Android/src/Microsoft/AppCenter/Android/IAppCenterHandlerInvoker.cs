/*
 * Wraps a Java object that implements the handler interface so managed code can call its post
 * method. The constructor checks the handle against the interface class, then keeps a global
 * reference to the object's own class. Post looks up the method ID on that class once and calls it
 * through JNIEnv, and Dispose drops the global reference. The static handler pair serves the other
 * direction, turning a Java post call into a call on a managed implementation.
 */
using System;
using Microsoft.AppCenter.Android.Utils;
using Java.Lang;

namespace Microsoft.AppCenter.Android
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='com.microsoft.appcenter']/interface[@name='AppCenterHandler']"
    [global::Android.Runtime.Register("com/microsoft/appcenter/AppCenterHandler", DoNotGenerateAcw = true)]
    internal class IAppCenterHandlerInvoker : global::Java.Lang.Object, global::Microsoft.AppCenter.Android.Utils.IAppCenterHandler
    {
        /// <summary>
        /// Global reference to the wrapped object's runtime class, not the interface. It is zero
        /// once the invoker is disposed.
        /// </summary>
        nint class_ref;

        /// <summary>
        /// The interface class, used only by Validate for the instance-of check.
        /// </summary>
        static nint java_class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers("com/microsoft/appcenter/AppCenterHandler", typeof(IAppCenterHandlerInvoker));

        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get
            {
                return _members;
            }
        }

        protected override nint ThresholdClass
        {
            get
            {
                return class_ref;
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
        /// Returns the existing managed peer for the handle or builds one, with p1 deciding who
        /// owns the reference.
        /// </summary>
        public static global::Microsoft.AppCenter.Android.Utils.IAppCenterHandler GetObject(nint p0, global::Android.Runtime.JniHandleOwnership p1) => global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Utils.IAppCenterHandler>(p0, p1);

        /// <summary>
        /// Runs as the base constructor's argument, so a handle of the wrong type throws before any
        /// peer is created. The message names the Java class the object really has.
        /// </summary>
        static nint Validate(nint p0)
        {
            if (!global::Android.Runtime.JNIEnv.IsInstanceOf(p0, java_class_ref))
                throw new global::System.InvalidCastException($"Unable to convert instance of type '{(global::Android.Runtime.JNIEnv.GetClassNameFromInstance(p0))}' to type 'com.microsoft.appcenter.AppCenterHandler'.");
            return p0;
        }

        public IAppCenterHandlerInvoker(nint p0, global::Android.Runtime.JniHandleOwnership p1) : base(Validate(p0), p1)
        {
            // GetObjectClass gives a local reference. It is promoted to a global one so it stays
            // valid after this JNI frame ends, and the local copy is freed at once.
            var lr = global::Android.Runtime.JNIEnv.GetObjectClass(Handle);
            class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef(lr);
            global::Android.Runtime.JNIEnv.DeleteLocalRef(lr);
        }

        protected override void Dispose(bool disposing)
        {
            // The zero check and reset make a second Dispose a no-op for the class reference.
            if (class_ref != IntPtr.Zero)
                global::Android.Runtime.JNIEnv.DeleteGlobalRef(class_ref);
            class_ref = IntPtr.Zero;
            base.Dispose(disposing);
        }

        static Delegate? cb_post_Ljava_lang_Runnable_Ljava_lang_Runnable_;
#pragma warning disable 0169
        static Delegate GetPost_Ljava_lang_Runnable_Ljava_lang_Runnable_Handler()
        {
            if (cb_post_Ljava_lang_Runnable_Ljava_lang_Runnable_ is null)
                cb_post_Ljava_lang_Runnable_Ljava_lang_Runnable_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate((_JniMarshal_PPLL_V) n_Post_Ljava_lang_Runnable_Ljava_lang_Runnable_);
            return cb_post_Ljava_lang_Runnable_Ljava_lang_Runnable_;
        }

        /// <summary>
        /// Resolves the peer and both runnables from handles owned by the Java caller, hence
        /// DoNotTransfer, then calls the interface method.
        /// </summary>
        static void n_Post_Ljava_lang_Runnable_Ljava_lang_Runnable_(nint jnienv, nint native__this, nint native_action, nint native_cleaner)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Utils.IAppCenterHandler>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
            var action = global::Java.Lang.Object.GetObject<global::Java.Lang.IRunnable>(native_action, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
            var cleaner = global::Java.Lang.Object.GetObject<global::Java.Lang.IRunnable>(native_cleaner, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
            __this.Post(action, cleaner);
        }
#pragma warning restore 0169

        /// <summary>
        /// Method ID cached per instance. Zero means it has not been looked up yet.
        /// </summary>
        IntPtr id_post_Ljava_lang_Runnable_Ljava_lang_Runnable_;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/interface[@name='AppCenterHandler']/method[@name='post' and count(parameter)=2 and parameter[1][@type='java.lang.Runnable'] and parameter[2][@type='java.lang.Runnable']]"
        public unsafe void Post(global::Java.Lang.IRunnable p0, global::Java.Lang.IRunnable p1)
        {
            // Looked up on the concrete class held in class_ref, then reused for later calls on
            // this invoker.
            if (id_post_Ljava_lang_Runnable_Ljava_lang_Runnable_ == IntPtr.Zero)
                id_post_Ljava_lang_Runnable_Ljava_lang_Runnable_ = global::Android.Runtime.JNIEnv.GetMethodID(class_ref, "post", "(Ljava/lang/Runnable;Ljava/lang/Runnable;)V");
            global::Android.Runtime.JValue* __args = stackalloc global::Android.Runtime.JValue [2];
            // Null runnables go to Java as null references.
            __args [0] = new global::Android.Runtime.JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
            __args [1] = new global::Android.Runtime.JValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
            global::Android.Runtime.JNIEnv.CallVoidMethod (Handle, id_post_Ljava_lang_Runnable_Ljava_lang_Runnable_, __args);
        }

    }
}
