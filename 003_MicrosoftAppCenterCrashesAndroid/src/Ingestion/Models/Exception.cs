/*
 * Wraps a Java crash-report exception model so managed code can read and write its frames, inner
 * exceptions, message, minidump file path, stack trace, type and wrapper SDK name, and drive its
 * JSON read and write. Each managed property or method looks up its Java method ID once, caches it
 * in a static field, then calls through JNI on the Java object behind Handle. Calls also run from
 * Java to managed code. When a managed subclass overrides a member, Java reaches it through a
 * delegate cached by a Get...Handler method, and a static n_ callback finds the managed peer and
 * forwards to the property or method. Every static cache is shared by all instances and filled on
 * first use.
 */
using System;
using Android.Runtime;
using Java.Interop;
using System.Collections.Generic;
using Org.Json;
using Microsoft.AppCenter.Android.Ingestion.Models;

namespace Microsoft.AppCenter.Crashes.Android.Ingestion.Models
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.microsoft.appcenter.crashes.ingestion.models']/class[@name='Exception']"
	[global::Android.Runtime.Register("com/microsoft/appcenter/crashes/ingestion/models/Exception", DoNotGenerateAcw=true)]
	public class Exception : global::Java.Lang.Object, global::Microsoft.AppCenter.Android.Ingestion.Models.IModel, global::Android.Runtime.IJavaObject, IDisposable, global::Java.Interop.IJavaPeerable
	{
		/// <summary>
		/// Holds the JNI class reference and managed type for the Java class named in the string;
		/// class_ref, ThresholdClass and ThresholdType all read from it, so the string must stay
		/// the exact slash-separated Java class name or every method lookup below fails.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/microsoft/appcenter/crashes/ingestion/models/Exception", typeof (Exception));

		/// <summary>
		/// Raw JNI class handle passed to each JNIEnv.GetMethodID lookup in this class.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning the shared static members ties every instance to the same per-class JNI
		/// metadata instead of building it per object.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Java class used as the target of the nonvirtual calls below, so a managed subclass still
		/// reaches this class's own Java implementation.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Compared with GetType() in each member: equal means the object is exactly this type, so
		/// a plain virtual JNI call is enough.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object reference; transfer tells the base class whether to take
		/// over, copy or leave the caller's reference, so callers must choose it to match who frees
		/// the handle.
		/// </summary>
		protected Exception (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Caches the delegate Java invokes for getFrames on a managed subclass; null until
		/// GetGetFramesHandler first runs.
		/// </summary>
		static Delegate? cb_getFrames;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on Frames; it wraps n_GetFrames into a delegate on the
		/// first call and returns that same delegate on later calls.
		/// </summary>
		static Delegate GetGetFramesHandler ()
		{
			if (cb_getFrames == null)
				cb_getFrames = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetFrames);
			return cb_getFrames;
		}

		/// <summary>
		/// Entry point for Java calling getFrames on an object whose managed type overrides Frames;
		/// it returns a new local reference to a Java list built from the managed value, which Java
		/// then receives.
		/// </summary>
		static IntPtr n_GetFrames (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer leaves the reference Java passed in under Java's control, so the peer
			// lookup does not free it.
			global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception? __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reading __this.Frames here runs the managed override directly rather than going back
			// through JNI.
			return global::Android.Runtime.JavaList<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.StackFrame>.ToLocalJniHandle (__this.Frames);
		}
#pragma warning restore 0169

		static Delegate? cb_setFrames_Ljava_util_List_;
#pragma warning disable 0169
		/// <summary>
		/// Same lazy caching as GetGetFramesHandler, for the setFrames direction, using a void
		/// delegate over three pointers: JNI environment, target object and the list argument.
		/// </summary>
		static Delegate GetSetFrames_Ljava_util_List_Handler ()
		{
			if (cb_setFrames_Ljava_util_List_ == null)
				cb_setFrames_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetFrames_Ljava_util_List_);
			return cb_setFrames_Ljava_util_List_;
		}

		/// <summary>
		/// Java calls this for setFrames on an overriding managed type; the incoming list stays
		/// owned by Java, and the managed setter receives a wrapper around it.
		/// </summary>
		static void n_SetFrames_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_frames)
		{
			global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception? __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IList<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.StackFrame>? value = global::Android.Runtime.JavaList<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.StackFrame>.FromJniHandle (native_frames, JniHandleOwnership.DoNotTransfer);
			// The ! only silences the nullable warning; whatever FromJniHandle returned, null
			// included, reaches the setter unchanged.
			__this.Frames = value!;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method IDs for getFrames and setFrames; IntPtr.Zero means not yet looked up, and once
		/// set they are reused for every instance because method IDs belong to the class.
		/// </summary>
		static IntPtr id_getFrames;
		static IntPtr id_setFrames_Ljava_util_List_;
		/// <java-name>
		/// getFrames
		/// </java-name>
		[global::Android.Runtime.Register ("getFrames", "()Ljava/util/List;", "GetGetFramesHandler")]
		public virtual unsafe global::System.Collections.Generic.IList<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.StackFrame>? Frames {
			// Calls getFrames and wraps the returned list as a managed IList of StackFrame;
			// TransferLocalRef hands the returned local reference to that wrapper, which becomes
			// responsible for releasing it.
			get {
				// The descriptor "()Ljava/util/List;" means no arguments and a java.util.List
				// result; it must match the Java method exactly for the lookup to succeed.
				if (id_getFrames == IntPtr.Zero)
					id_getFrames = JNIEnv.GetMethodID (class_ref, "getFrames", "()Ljava/util/List;");
				try {

					// Example: a managed class deriving from this one makes GetType() differ from
					// ThresholdType, so the else branch calls the Java method nonvirtually on
					// ThresholdClass; a virtual call there could route back into the managed
					// override and recurse if that override calls base.Frames.
					if (GetType () == ThresholdType)
						return global::Android.Runtime.JavaList<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.StackFrame>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getFrames), JniHandleOwnership.TransferLocalRef);
					else
						return global::Android.Runtime.JavaList<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.StackFrame>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, id_getFrames), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// The setter converts the managed list into a Java list, passes it as the single
			// argument to setFrames, then releases what it created.
			[global::Android.Runtime.Register ("setFrames", "(Ljava/util/List;)V", "GetSetFrames_Ljava_util_List_Handler")]
			set {
				if (id_setFrames_Ljava_util_List_ == IntPtr.Zero)
					id_setFrames_Ljava_util_List_ = JNIEnv.GetMethodID (class_ref, "setFrames", "(Ljava/util/List;)V");
				// Builds a local JNI reference to a Java list holding the managed elements; this
				// setter owns it and deletes it in the finally block.
				IntPtr native_value = global::Android.Runtime.JavaList<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.StackFrame>.ToLocalJniHandle (value);
				try {
					// The argument array lives on the stack for this call only, with one slot
					// because setFrames takes one parameter.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod (Handle, id_setFrames_Ljava_util_List_, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, id_setFrames_Ljava_util_List_, __args);
				} finally {
					// Deleting in finally frees the local reference even if the Java call throws;
					// without it, repeated sets would pile up local references in the current JNI
					// frame.
					JNIEnv.DeleteLocalRef (native_value);
					// Keeps the managed list reachable until the Java call has finished, so it is
					// not collected while its converted handle is still in use.
					GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Delegate cache for Java-to-managed calls of getInnerExceptions, filled on first
		/// registration.
		/// </summary>
		static Delegate? cb_getInnerExceptions;
#pragma warning disable 0169
		static Delegate GetGetInnerExceptionsHandler ()
		{
			if (cb_getInnerExceptions == null)
				cb_getInnerExceptions = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetInnerExceptions);
			return cb_getInnerExceptions;
		}

		/// <summary>
		/// Returns the managed InnerExceptions as a new Java list local reference; its elements are
		/// this same Exception type, so one exception can hold others of its own kind.
		/// </summary>
		static IntPtr n_GetInnerExceptions (IntPtr jnienv, IntPtr native__this)
		{
			global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception? __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaList<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception>.ToLocalJniHandle (__this.InnerExceptions);
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for setInnerExceptions calls arriving from Java.
		/// </summary>
		static Delegate? cb_setInnerExceptions_Ljava_util_List_;
#pragma warning disable 0169
		static Delegate GetSetInnerExceptions_Ljava_util_List_Handler ()
		{
			if (cb_setInnerExceptions_Ljava_util_List_ == null)
				cb_setInnerExceptions_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetInnerExceptions_Ljava_util_List_);
			return cb_setInnerExceptions_Ljava_util_List_;
		}

		/// <summary>
		/// Wraps the Java list argument without taking ownership and hands it to the managed
		/// setter, passing null through as the Frames callback does.
		/// </summary>
		static void n_SetInnerExceptions_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_innerExceptions)
		{
			global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception? __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IList<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception>? value = global::Android.Runtime.JavaList<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception>.FromJniHandle (native_innerExceptions, JniHandleOwnership.DoNotTransfer);
			__this.InnerExceptions = value!;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached getInnerExceptions and setInnerExceptions method IDs, shared across instances
		/// after the first lookup.
		/// </summary>
		static IntPtr id_getInnerExceptions;
		static IntPtr id_setInnerExceptions_Ljava_util_List_;
		/// <java-name>
		/// getInnerExceptions
		/// </java-name>
		[global::Android.Runtime.Register ("getInnerExceptions", "()Ljava/util/List;", "GetGetInnerExceptionsHandler")]
		public virtual unsafe global::System.Collections.Generic.IList<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception>? InnerExceptions {
			// Works like the Frames getter, but the list wraps its elements as this Exception
			// type, letting a caller walk inner exceptions level by level.
			get {
				if (id_getInnerExceptions == IntPtr.Zero)
					id_getInnerExceptions = JNIEnv.GetMethodID (class_ref, "getInnerExceptions", "()Ljava/util/List;");
				try {

					// Virtual versus nonvirtual dispatch is chosen as in Frames, for the same
					// recursion reason.
					if (GetType () == ThresholdType)
						return global::Android.Runtime.JavaList<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getInnerExceptions), JniHandleOwnership.TransferLocalRef);
					else
						return global::Android.Runtime.JavaList<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, id_getInnerExceptions), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			[global::Android.Runtime.Register ("setInnerExceptions", "(Ljava/util/List;)V", "GetSetInnerExceptions_Ljava_util_List_Handler")]
			set {
				if (id_setInnerExceptions_Ljava_util_List_ == IntPtr.Zero)
					id_setInnerExceptions_Ljava_util_List_ = JNIEnv.GetMethodID (class_ref, "setInnerExceptions", "(Ljava/util/List;)V");
				// Converts the managed list of inner exceptions into a Java list local reference
				// owned by this setter.
				IntPtr native_value = global::Android.Runtime.JavaList<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception>.ToLocalJniHandle (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod (Handle, id_setInnerExceptions_Ljava_util_List_, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, id_setInnerExceptions_Ljava_util_List_, __args);
				} finally {
					// Releases the local reference and then keeps the managed list alive, in the
					// same order as the Frames setter; moving KeepAlive before the call would lose
					// that guarantee.
					JNIEnv.DeleteLocalRef (native_value);
					GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Delegate cache for getMessage calls from Java into a managed override.
		/// </summary>
		static Delegate? cb_getMessage;
#pragma warning disable 0169
		static Delegate GetGetMessageHandler ()
		{
			if (cb_getMessage == null)
				cb_getMessage = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMessage);
			return cb_getMessage;
		}

		/// <summary>
		/// Converts the managed Message into a new Java string local reference for Java to receive.
		/// </summary>
		static IntPtr n_GetMessage (IntPtr jnienv, IntPtr native__this)
		{
			global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception? __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Message);
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for setMessage calls from Java.
		/// </summary>
		static Delegate? cb_setMessage_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetMessage_Ljava_lang_String_Handler ()
		{
			if (cb_setMessage_Ljava_lang_String_ == null)
				cb_setMessage_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetMessage_Ljava_lang_String_);
			return cb_setMessage_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies the Java string argument into a managed string without freeing Java's reference,
		/// then passes it to the managed setter.
		/// </summary>
		static void n_SetMessage_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_message)
		{
			global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception? __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string? value = JNIEnv.GetString (native_message, JniHandleOwnership.DoNotTransfer);
			__this.Message = value!;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached getMessage and setMessage method IDs; "()Ljava/lang/String;" and
		/// "(Ljava/lang/String;)V" must match the Java signatures exactly.
		/// </summary>
		static IntPtr id_getMessage;
		static IntPtr id_setMessage_Ljava_lang_String_;
		/// <java-name>
		/// getMessage
		/// </java-name>
		[global::Android.Runtime.Register ("getMessage", "()Ljava/lang/String;", "GetGetMessageHandler")]
		public virtual unsafe string? Message {
			// Calls getMessage and copies the result into a managed string; TransferLocalRef lets
			// GetString free the returned local reference once the text is copied.
			get {
				if (id_getMessage == IntPtr.Zero)
					id_getMessage = JNIEnv.GetMethodID (class_ref, "getMessage", "()Ljava/lang/String;");
				try {

					if (GetType () == ThresholdType)
						return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getMessage), JniHandleOwnership.TransferLocalRef);
					else
						return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, id_getMessage), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Unlike the list setters there is no GC.KeepAlive here, because NewString copies the
			// text into a separate Java string and the managed string plays no further part in the
			// call.
			[global::Android.Runtime.Register ("setMessage", "(Ljava/lang/String;)V", "GetSetMessage_Ljava_lang_String_Handler")]
			set {
				if (id_setMessage_Ljava_lang_String_ == IntPtr.Zero)
					id_setMessage_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setMessage", "(Ljava/lang/String;)V");
				// New local reference to a Java copy of value; freed in the finally below.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod (Handle, id_setMessage_Ljava_lang_String_, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, id_setMessage_Ljava_lang_String_, __args);
				} finally {
					// Frees the Java string even when setMessage throws, so string setters do not
					// leak local references.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Delegate cache for getMinidumpFilePath callbacks.
		/// </summary>
		static Delegate? cb_getMinidumpFilePath;
#pragma warning disable 0169
		static Delegate GetGetMinidumpFilePathHandler ()
		{
			if (cb_getMinidumpFilePath == null)
				cb_getMinidumpFilePath = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMinidumpFilePath);
			return cb_getMinidumpFilePath;
		}

		/// <summary>
		/// Returns the managed MinidumpFilePath as a new Java string local reference.
		/// </summary>
		static IntPtr n_GetMinidumpFilePath (IntPtr jnienv, IntPtr native__this)
		{
			global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception? __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.MinidumpFilePath);
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for setMinidumpFilePath callbacks.
		/// </summary>
		static Delegate? cb_setMinidumpFilePath_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetMinidumpFilePath_Ljava_lang_String_Handler ()
		{
			if (cb_setMinidumpFilePath_Ljava_lang_String_ == null)
				cb_setMinidumpFilePath_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetMinidumpFilePath_Ljava_lang_String_);
			return cb_setMinidumpFilePath_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies Java's path argument into a managed string and forwards it, leaving Java's
		/// reference untouched.
		/// </summary>
		static void n_SetMinidumpFilePath_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_minidumpFilePath)
		{
			global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception? __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string? value = JNIEnv.GetString (native_minidumpFilePath, JniHandleOwnership.DoNotTransfer);
			__this.MinidumpFilePath = value!;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method IDs for the minidump path accessors, cached on first use.
		/// </summary>
		static IntPtr id_getMinidumpFilePath;
		static IntPtr id_setMinidumpFilePath_Ljava_lang_String_;
		/// <java-name>
		/// getMinidumpFilePath
		/// </java-name>
		[global::Android.Runtime.Register ("getMinidumpFilePath", "()Ljava/lang/String;", "GetGetMinidumpFilePathHandler")]
		public virtual unsafe string? MinidumpFilePath {
			// Same string round trip as Message: look up the ID once, call, copy the result,
			// release the returned reference.
			get {
				if (id_getMinidumpFilePath == IntPtr.Zero)
					id_getMinidumpFilePath = JNIEnv.GetMethodID (class_ref, "getMinidumpFilePath", "()Ljava/lang/String;");
				try {

					if (GetType () == ThresholdType)
						return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getMinidumpFilePath), JniHandleOwnership.TransferLocalRef);
					else
						return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, id_getMinidumpFilePath), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Mirrors the Message setter: create a Java string, call setMinidumpFilePath, delete
			// the string in finally.
			[global::Android.Runtime.Register ("setMinidumpFilePath", "(Ljava/lang/String;)V", "GetSetMinidumpFilePath_Ljava_lang_String_Handler")]
			set {
				if (id_setMinidumpFilePath_Ljava_lang_String_ == IntPtr.Zero)
					id_setMinidumpFilePath_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setMinidumpFilePath", "(Ljava/lang/String;)V");
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod (Handle, id_setMinidumpFilePath_Ljava_lang_String_, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, id_setMinidumpFilePath_Ljava_lang_String_, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Delegate cache for getStackTrace callbacks.
		/// </summary>
		static Delegate? cb_getStackTrace;
#pragma warning disable 0169
		static Delegate GetGetStackTraceHandler ()
		{
			if (cb_getStackTrace == null)
				cb_getStackTrace = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetStackTrace);
			return cb_getStackTrace;
		}

		/// <summary>
		/// StackTrace is a plain string here, separate from the structured Frames list; this
		/// returns it to Java as a new string local reference.
		/// </summary>
		static IntPtr n_GetStackTrace (IntPtr jnienv, IntPtr native__this)
		{
			global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception? __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.StackTrace);
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for setStackTrace callbacks.
		/// </summary>
		static Delegate? cb_setStackTrace_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetStackTrace_Ljava_lang_String_Handler ()
		{
			if (cb_setStackTrace_Ljava_lang_String_ == null)
				cb_setStackTrace_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetStackTrace_Ljava_lang_String_);
			return cb_setStackTrace_Ljava_lang_String_;
		}

		/// <summary>
		/// Forwards Java's stack trace string to the managed setter after copying it.
		/// </summary>
		static void n_SetStackTrace_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_stackTrace)
		{
			global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception? __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string? value = JNIEnv.GetString (native_stackTrace, JniHandleOwnership.DoNotTransfer);
			__this.StackTrace = value!;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached stack trace accessor method IDs.
		/// </summary>
		static IntPtr id_getStackTrace;
		static IntPtr id_setStackTrace_Ljava_lang_String_;
		/// <java-name>
		/// getStackTrace
		/// </java-name>
		[global::Android.Runtime.Register ("getStackTrace", "()Ljava/lang/String;", "GetGetStackTraceHandler")]
		public virtual unsafe string? StackTrace {
			// The descriptor "()Ljava/lang/String;" makes the Java getStackTrace return one
			// String, not an array of frame objects.
			get {
				if (id_getStackTrace == IntPtr.Zero)
					id_getStackTrace = JNIEnv.GetMethodID (class_ref, "getStackTrace", "()Ljava/lang/String;");
				try {

					if (GetType () == ThresholdType)
						return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getStackTrace), JniHandleOwnership.TransferLocalRef);
					else
						return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, id_getStackTrace), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// String setter following the same create, call, delete sequence.
			[global::Android.Runtime.Register ("setStackTrace", "(Ljava/lang/String;)V", "GetSetStackTrace_Ljava_lang_String_Handler")]
			set {
				if (id_setStackTrace_Ljava_lang_String_ == IntPtr.Zero)
					id_setStackTrace_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setStackTrace", "(Ljava/lang/String;)V");
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod (Handle, id_setStackTrace_Ljava_lang_String_, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, id_setStackTrace_Ljava_lang_String_, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Delegate cache for getType callbacks.
		/// </summary>
		static Delegate? cb_getType;
#pragma warning disable 0169
		static Delegate GetGetTypeHandler ()
		{
			if (cb_getType == null)
				cb_getType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetType);
			return cb_getType;
		}

		/// <summary>
		/// Reads the managed Type property; this string has nothing to do with
		/// System.Object.GetType(), which the accessors use for dispatch.
		/// </summary>
		static IntPtr n_GetType (IntPtr jnienv, IntPtr native__this)
		{
			global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception? __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Type);
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for setType callbacks.
		/// </summary>
		static Delegate? cb_setType_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetType_Ljava_lang_String_Handler ()
		{
			if (cb_setType_Ljava_lang_String_ == null)
				cb_setType_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetType_Ljava_lang_String_);
			return cb_setType_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies Java's type string and forwards it to the managed Type setter.
		/// </summary>
		static void n_SetType_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_type)
		{
			global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception? __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string? value = JNIEnv.GetString (native_type, JniHandleOwnership.DoNotTransfer);
			__this.Type = value!;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached getType and setType method IDs.
		/// </summary>
		static IntPtr id_getType;
		static IntPtr id_setType_Ljava_lang_String_;
		/// <java-name>
		/// getType
		/// </java-name>
		[global::Android.Runtime.Register ("getType", "()Ljava/lang/String;", "GetGetTypeHandler")]
		public virtual unsafe string? Type {
			// GetType() on the following lines is the managed runtime type check, while this
			// property fetches the Java getType string; the two must not be confused when editing.
			get {
				if (id_getType == IntPtr.Zero)
					id_getType = JNIEnv.GetMethodID (class_ref, "getType", "()Ljava/lang/String;");
				try {

					if (GetType () == ThresholdType)
						return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getType), JniHandleOwnership.TransferLocalRef);
					else
						return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, id_getType), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Same string setter sequence as Message.
			[global::Android.Runtime.Register ("setType", "(Ljava/lang/String;)V", "GetSetType_Ljava_lang_String_Handler")]
			set {
				if (id_setType_Ljava_lang_String_ == IntPtr.Zero)
					id_setType_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setType", "(Ljava/lang/String;)V");
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod (Handle, id_setType_Ljava_lang_String_, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, id_setType_Ljava_lang_String_, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Delegate cache for getWrapperSdkName callbacks.
		/// </summary>
		static Delegate? cb_getWrapperSdkName;
#pragma warning disable 0169
		static Delegate GetGetWrapperSdkNameHandler ()
		{
			if (cb_getWrapperSdkName == null)
				cb_getWrapperSdkName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetWrapperSdkName);
			return cb_getWrapperSdkName;
		}

		/// <summary>
		/// Returns the managed WrapperSdkName as a new Java string local reference.
		/// </summary>
		static IntPtr n_GetWrapperSdkName (IntPtr jnienv, IntPtr native__this)
		{
			global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception? __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.WrapperSdkName);
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for setWrapperSdkName callbacks.
		/// </summary>
		static Delegate? cb_setWrapperSdkName_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetWrapperSdkName_Ljava_lang_String_Handler ()
		{
			if (cb_setWrapperSdkName_Ljava_lang_String_ == null)
				cb_setWrapperSdkName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetWrapperSdkName_Ljava_lang_String_);
			return cb_setWrapperSdkName_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies Java's argument and forwards it to the managed WrapperSdkName setter.
		/// </summary>
		static void n_SetWrapperSdkName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_wrapperSdkName)
		{
			global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception? __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string? value = JNIEnv.GetString (native_wrapperSdkName, JniHandleOwnership.DoNotTransfer);
			__this.WrapperSdkName = value!;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached wrapper SDK name accessor method IDs.
		/// </summary>
		static IntPtr id_getWrapperSdkName;
		static IntPtr id_setWrapperSdkName_Ljava_lang_String_;
		/// <java-name>
		/// getWrapperSdkName
		/// </java-name>
		[global::Android.Runtime.Register ("getWrapperSdkName", "()Ljava/lang/String;", "GetGetWrapperSdkNameHandler")]
		public virtual unsafe string? WrapperSdkName {
			// Same call, copy, release sequence as the other string getters.
			get {
				if (id_getWrapperSdkName == IntPtr.Zero)
					id_getWrapperSdkName = JNIEnv.GetMethodID (class_ref, "getWrapperSdkName", "()Ljava/lang/String;");
				try {

					if (GetType () == ThresholdType)
						return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getWrapperSdkName), JniHandleOwnership.TransferLocalRef);
					else
						return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, id_getWrapperSdkName), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Same string setter sequence: create the Java string, call, delete it in finally.
			[global::Android.Runtime.Register ("setWrapperSdkName", "(Ljava/lang/String;)V", "GetSetWrapperSdkName_Ljava_lang_String_Handler")]
			set {
				if (id_setWrapperSdkName_Ljava_lang_String_ == IntPtr.Zero)
					id_setWrapperSdkName_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setWrapperSdkName", "(Ljava/lang/String;)V");
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod (Handle, id_setWrapperSdkName_Ljava_lang_String_, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, id_setWrapperSdkName_Ljava_lang_String_, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Delegate cache for read calls from Java into a managed override of Read.
		/// </summary>
		static Delegate? cb_read_Lorg_json_JSONObject_;
#pragma warning disable 0169
		static Delegate GetRead_Lorg_json_JSONObject_Handler ()
		{
			if (cb_read_Lorg_json_JSONObject_ == null)
				cb_read_Lorg_json_JSONObject_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Read_Lorg_json_JSONObject_);
			return cb_read_Lorg_json_JSONObject_;
		}

		/// <summary>
		/// Java calls this to have an overriding managed type read from a JSONObject; the object's
		/// managed wrapper is looked up with DoNotTransfer, so Java keeps responsibility for its
		/// reference.
		/// </summary>
		static void n_Read_Lorg_json_JSONObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_object)
		{
			global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception? __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Org.Json.JSONObject? @object = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_object, JniHandleOwnership.DoNotTransfer);
			__this.Read (@object!);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for read, whose descriptor "(Lorg/json/JSONObject;)V" takes one JSONObject and
		/// returns nothing.
		/// </summary>
		static IntPtr id_read_Lorg_json_JSONObject_;
		/// <java-name>
		/// read
		/// </java-name>
		[global::Android.Runtime.Register ("read", "(Lorg/json/JSONObject;)V", "GetRead_Lorg_json_JSONObject_Handler")]
		public virtual unsafe void Read (global::Org.Json.JSONObject? p0)
		{
			// Read passes p0 to the Java read method, looking up the method ID on the first call.
			if (id_read_Lorg_json_JSONObject_ == IntPtr.Zero)
				id_read_Lorg_json_JSONObject_ = JNIEnv.GetMethodID (class_ref, "read", "(Lorg/json/JSONObject;)V");
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null p0 becomes IntPtr.Zero, so Java receives null; otherwise the wrapper's
				// existing handle is passed without creating a new reference, which is why nothing
				// is deleted in finally.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_read_Lorg_json_JSONObject_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, id_read_Lorg_json_JSONObject_, __args);
			} finally {
				// Keeps p0 alive until the call returns; without it the wrapper could be collected
				// and its Java reference released while Java is still using it.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Delegate cache for write calls from Java into a managed override of Write.
		/// </summary>
		static Delegate? cb_write_Lorg_json_JSONStringer_;
#pragma warning disable 0169
		static Delegate GetWrite_Lorg_json_JSONStringer_Handler ()
		{
			if (cb_write_Lorg_json_JSONStringer_ == null)
				cb_write_Lorg_json_JSONStringer_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Write_Lorg_json_JSONStringer_);
			return cb_write_Lorg_json_JSONStringer_;
		}

		/// <summary>
		/// Java calls this when an overriding managed type must write itself; the stringer is
		/// wrapped without taking ownership and handed to Write.
		/// </summary>
		static void n_Write_Lorg_json_JSONStringer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_stringer)
		{
			global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception? __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Crashes.Android.Ingestion.Models.Exception> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Org.Json.JSONStringer? stringer = global::Java.Lang.Object.GetObject<global::Org.Json.JSONStringer> (native_stringer, JniHandleOwnership.DoNotTransfer);
			__this.Write (stringer!);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for write, whose descriptor "(Lorg/json/JSONStringer;)V" takes one
		/// JSONStringer and returns nothing.
		/// </summary>
		static IntPtr id_write_Lorg_json_JSONStringer_;
		/// <java-name>
		/// write
		/// </java-name>
		[global::Android.Runtime.Register ("write", "(Lorg/json/JSONStringer;)V", "GetWrite_Lorg_json_JSONStringer_Handler")]
		public virtual unsafe void Write (global::Org.Json.JSONStringer? p0)
		{
			// Write passes the stringer to the Java write method so the Java object writes into
			// it, looking up the ID on the first call.
			if (id_write_Lorg_json_JSONStringer_ == IntPtr.Zero)
				id_write_Lorg_json_JSONStringer_ = JNIEnv.GetMethodID (class_ref, "write", "(Lorg/json/JSONStringer;)V");
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Null becomes IntPtr.Zero; a non-null stringer passes its own handle, so no local
				// reference is created or deleted.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_write_Lorg_json_JSONStringer_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, id_write_Lorg_json_JSONStringer_, __args);
			} finally {
				// Holds the stringer alive across the JNI call, for the same reason as in Read.
				GC.KeepAlive (p0);
			}
		}

	}
}
