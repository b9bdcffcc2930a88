/*
 * Describes the Java Play Core Task class to C# as an abstract type whose members are all
 * abstract, and lets Java calls on an object that a managed subclass implements reach that
 * subclass. Each abstract member carries a Register attribute that gives the Java name, the JNI
 * signature and the name of a static getter. That getter builds a delegate to a static n_ method
 * on first use. The n_ method finds the managed Task for the incoming handle, converts any
 * argument handles to managed objects, calls the abstract member and hands the result back as a
 * local JNI handle. The Java type parameter ResultT is erased, so results travel as
 * Java.Lang.Object.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Android.Runtime;

namespace Xamarin.Google.Android.Play.Core.Tasks {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.play.core.tasks']/class[@name='Task']"
	[global::Android.Runtime.Register ("com/google/android/play/core/tasks/Task", DoNotGenerateAcw=true)]
	[global::Java.Interop.JavaTypeParameters (new string[]{"ResultT"})]
	public abstract class Task : global::Java.Lang.Object {
		// Peer metadata keyed by the Java class name. class_ref, JniPeerMembers, ThresholdClass
		// and ThresholdType all come from this object, so every instance shares one class handle.
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/google/android/play/core/tasks/Task", typeof (Task));

		// Hides the base member of the same name and returns the static class handle held by the
		// peer metadata. The listener invokers instead keep a per-instance global reference to
		// each object's runtime class.
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		// Same handle as class_ref. No per-instance class reference is created, so this class
		// holds none of its own to release.
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// Only subclasses can build a wrapper. The handle and its ownership rule go straight to
		// Java.Lang.Object, with no instance-of check like the one the listener invokers perform.
		protected Task (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}


		// Cached delegate for the getException connector. It stays null until
		// GetGetExceptionHandler first runs and is reused after that.
		static Delegate? cb_getException;
#pragma warning disable 0169
		// Named as the third string in the Register attribute on the Exception getter, so it is
		// reached by that name rather than by a direct call. The cast fixes the native shape:
		// environment, receiver, and an object handle as the return value.
		static Delegate GetGetExceptionHandler ()
		{
			if (cb_getException is null)
				cb_getException = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetException);
			return cb_getException;
		}

		// Entry point for Java calls to getException on a managed subclass. The receiver handle is
		// mapped back to its managed Task, and the value of the Exception property becomes a new
		// local reference for the Java caller.
		static IntPtr n_GetException (IntPtr jnienv, IntPtr native__this)
		{
			global::Xamarin.Google.Android.Play.Core.Tasks.Task __this = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.Tasks.Task> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.Exception);
		}
#pragma warning restore 0169


		static Delegate? cb_isComplete;
#pragma warning disable 0169
		static Delegate GetIsCompleteHandler ()
		{
			if (cb_isComplete is null)
				cb_isComplete = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsComplete);
			return cb_isComplete;
		}

		// Returns the abstract IsComplete value directly. The bool matches the Z return in the ()Z
		// signature, so no handle conversion is needed.
		static bool n_IsComplete (IntPtr jnienv, IntPtr native__this)
		{
			global::Xamarin.Google.Android.Play.Core.Tasks.Task __this = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.Tasks.Task> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsComplete;
		}
#pragma warning restore 0169


		static Delegate? cb_isSuccessful;
#pragma warning disable 0169
		static Delegate GetIsSuccessfulHandler ()
		{
			if (cb_isSuccessful is null)
				cb_isSuccessful = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsSuccessful);
			return cb_isSuccessful;
		}

		// Same shape as n_IsComplete, forwarding to IsSuccessful through its own ()Z connector.
		static bool n_IsSuccessful (IntPtr jnienv, IntPtr native__this)
		{
			global::Xamarin.Google.Android.Play.Core.Tasks.Task __this = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.Tasks.Task> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsSuccessful;
		}
#pragma warning restore 0169


		static Delegate? cb_getResult;
#pragma warning disable 0169
		static Delegate GetGetResultHandler ()
		{
			if (cb_getResult is null)
				cb_getResult = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetResult);
			return cb_getResult;
		}

		// A Java call to getResult() lands here and is forwarded to the protected RawResult
		// property. A subclass therefore supplies the no-argument result by overriding RawResult,
		// not a public method.
		static IntPtr n_GetResult (IntPtr jnienv, IntPtr native__this)
		{
			global::Xamarin.Google.Android.Play.Core.Tasks.Task __this = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.Tasks.Task> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.RawResult);
		}
#pragma warning restore 0169

		// The Exception property is declared nullable. Through n_GetException, a null value gives
		// the Java caller a null reference.
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Calling member with 'DynamicallyAccessedMembersAttribute' in unannotated code", Justification = "<Pending>")]
		public abstract global::Java.Lang.Exception? Exception {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.play.core.tasks']/class[@name='Task']/method[@name='getException' and count(parameter)=0]"
			[Register ("getException", "()Ljava/lang/Exception;", "GetGetExceptionHandler")]
			get;
		}

		// Signature ()Z means no parameters and a JNI boolean result. The runtime resolves
		// GetIsCompleteHandler by the name given in the attribute.
		public abstract bool IsComplete {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.play.core.tasks']/class[@name='Task']/method[@name='isComplete' and count(parameter)=0]"
			[Register ("isComplete", "()Z", "GetIsCompleteHandler")]
			get;
		}

		// Bound to isSuccessful with the same ()Z signature and its own connector,
		// GetIsSuccessfulHandler.
		public abstract bool IsSuccessful {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.play.core.tasks']/class[@name='Task']/method[@name='isSuccessful' and count(parameter)=0]"
			[Register ("isSuccessful", "()Z", "GetIsSuccessfulHandler")]
			get;
		}

		// The Java getResult() surfaces as a protected property typed Java.Lang.Object, since the
		// erased ResultT leaves no more specific type. The public GetResult member binds the other
		// Java overload, the one that takes a Class.
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Calling member with 'DynamicallyAccessedMembersAttribute' in unannotated code", Justification = "<Pending>")]
		protected abstract global::Java.Lang.Object? RawResult {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.play.core.tasks']/class[@name='Task']/method[@name='getResult' and count(parameter)=0]"
			[Register ("getResult", "()Ljava/lang/Object;", "GetGetResultHandler")]
			get;
		}


		// Cached delegate for the one-argument addOnCompleteListener connector; it is built on the
		// first request.
		static Delegate? cb_addOnCompleteListener_Lcom_google_android_play_core_tasks_OnCompleteListener_;
#pragma warning disable 0169
		// This name must match the third string in the Register attribute on
		// AddOnCompleteListener(IOnCompleteListener). Renaming one without the other breaks the
		// link from Java to the override.
		static Delegate GetAddOnCompleteListener_Lcom_google_android_play_core_tasks_OnCompleteListener_Handler ()
		{
			if (cb_addOnCompleteListener_Lcom_google_android_play_core_tasks_OnCompleteListener_ is null)
				cb_addOnCompleteListener_Lcom_google_android_play_core_tasks_OnCompleteListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_AddOnCompleteListener_Lcom_google_android_play_core_tasks_OnCompleteListener_);
			return cb_addOnCompleteListener_Lcom_google_android_play_core_tasks_OnCompleteListener_;
		}

		// Converts the listener handle to a managed IOnCompleteListener and calls the abstract
		// overload. The Task that the override returns is handed back as a new local handle, which
		// the Java caller receives as the method's result.
		static IntPtr n_AddOnCompleteListener_Lcom_google_android_play_core_tasks_OnCompleteListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			global::Xamarin.Google.Android.Play.Core.Tasks.Task __this = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.Tasks.Task> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Xamarin.Google.Android.Play.Core.Tasks.IOnCompleteListener? listener = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.Tasks.IOnCompleteListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.AddOnCompleteListener (listener));
		}
#pragma warning restore 0169

		// Connector for the two-argument overload. The _JniMarshal_PPLL_L shape adds a second
		// object handle, for the Executor, ahead of the listener.
		static Delegate? cb_addOnCompleteListener_Ljava_util_concurrent_Executor_Lcom_google_android_play_core_tasks_OnCompleteListener_;
#pragma warning disable 0169
		static Delegate GetAddOnCompleteListener_Ljava_util_concurrent_Executor_Lcom_google_android_play_core_tasks_OnCompleteListener_Handler ()
		{
			if (cb_addOnCompleteListener_Ljava_util_concurrent_Executor_Lcom_google_android_play_core_tasks_OnCompleteListener_ is null)
				cb_addOnCompleteListener_Ljava_util_concurrent_Executor_Lcom_google_android_play_core_tasks_OnCompleteListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_AddOnCompleteListener_Ljava_util_concurrent_Executor_Lcom_google_android_play_core_tasks_OnCompleteListener_);
			return cb_addOnCompleteListener_Ljava_util_concurrent_Executor_Lcom_google_android_play_core_tasks_OnCompleteListener_;
		}

		// Argument order follows the JNI signature: executor first, then listener. Swapping the
		// two GetObject targets would give each handle the wrong interface type.
		static IntPtr n_AddOnCompleteListener_Ljava_util_concurrent_Executor_Lcom_google_android_play_core_tasks_OnCompleteListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_executor, IntPtr native_listener)
		{
			global::Xamarin.Google.Android.Play.Core.Tasks.Task __this = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.Tasks.Task> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Util.Concurrent.IExecutor? executor = global::Java.Lang.Object.GetObject<global::Java.Util.Concurrent.IExecutor> (native_executor, JniHandleOwnership.DoNotTransfer);
			global::Xamarin.Google.Android.Play.Core.Tasks.IOnCompleteListener? listener = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.Tasks.IOnCompleteListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.AddOnCompleteListener (executor, listener));
		}
#pragma warning restore 0169








		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.play.core.tasks']/class[@name='Task']/method[@name='addOnCompleteListener' and count(parameter)=1 and parameter[1][@type='com.google.android.play.core.tasks.OnCompleteListener']]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Calling member with 'DynamicallyAccessedMembersAttribute' in unannotated code", Justification = "<Pending>")]
		[Register ("addOnCompleteListener", "(Lcom/google/android/play/core/tasks/OnCompleteListener;)Lcom/google/android/play/core/tasks/Task;", "GetAddOnCompleteListener_Lcom_google_android_play_core_tasks_OnCompleteListener_Handler")]
		public abstract global::Xamarin.Google.Android.Play.Core.Tasks.Task AddOnCompleteListener (global::Xamarin.Google.Android.Play.Core.Tasks.IOnCompleteListener? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.play.core.tasks']/class[@name='Task']/method[@name='addOnCompleteListener' and count(parameter)=2 and parameter[1][@type='java.util.concurrent.Executor'] and parameter[2][@type='com.google.android.play.core.tasks.OnCompleteListener']]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Calling member with 'DynamicallyAccessedMembersAttribute' in unannotated code", Justification = "<Pending>")]
		[Register ("addOnCompleteListener", "(Ljava/util/concurrent/Executor;Lcom/google/android/play/core/tasks/OnCompleteListener;)Lcom/google/android/play/core/tasks/Task;", "GetAddOnCompleteListener_Ljava_util_concurrent_Executor_Lcom_google_android_play_core_tasks_OnCompleteListener_Handler")]
		public abstract global::Xamarin.Google.Android.Play.Core.Tasks.Task AddOnCompleteListener (global::Java.Util.Concurrent.IExecutor? p0, global::Xamarin.Google.Android.Play.Core.Tasks.IOnCompleteListener? p1);

		// The failure-listener handlers repeat the completion pattern. There is one connector per
		// overload; each resolves the Task peer and the listener, calls the matching abstract
		// AddOnFailureListener and returns its Task as a local handle.
		static Delegate? cb_addOnFailureListener_Lcom_google_android_play_core_tasks_OnFailureListener_;
#pragma warning disable 0169
		static Delegate GetAddOnFailureListener_Lcom_google_android_play_core_tasks_OnFailureListener_Handler ()
		{
			if (cb_addOnFailureListener_Lcom_google_android_play_core_tasks_OnFailureListener_ is null)
				cb_addOnFailureListener_Lcom_google_android_play_core_tasks_OnFailureListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_AddOnFailureListener_Lcom_google_android_play_core_tasks_OnFailureListener_);
			return cb_addOnFailureListener_Lcom_google_android_play_core_tasks_OnFailureListener_;
		}

		// A zero listener handle yields a null listener, which the nullable parameter of
		// AddOnFailureListener accepts.
		static IntPtr n_AddOnFailureListener_Lcom_google_android_play_core_tasks_OnFailureListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			global::Xamarin.Google.Android.Play.Core.Tasks.Task __this = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.Tasks.Task> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Xamarin.Google.Android.Play.Core.Tasks.IOnFailureListener? listener = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.Tasks.IOnFailureListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.AddOnFailureListener (listener));
		}
#pragma warning restore 0169

		static Delegate? cb_addOnFailureListener_Ljava_util_concurrent_Executor_Lcom_google_android_play_core_tasks_OnFailureListener_;
#pragma warning disable 0169
		static Delegate GetAddOnFailureListener_Ljava_util_concurrent_Executor_Lcom_google_android_play_core_tasks_OnFailureListener_Handler ()
		{
			if (cb_addOnFailureListener_Ljava_util_concurrent_Executor_Lcom_google_android_play_core_tasks_OnFailureListener_ is null)
				cb_addOnFailureListener_Ljava_util_concurrent_Executor_Lcom_google_android_play_core_tasks_OnFailureListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_AddOnFailureListener_Ljava_util_concurrent_Executor_Lcom_google_android_play_core_tasks_OnFailureListener_);
			return cb_addOnFailureListener_Ljava_util_concurrent_Executor_Lcom_google_android_play_core_tasks_OnFailureListener_;
		}

		// The executor and the listener are each resolved with DoNotTransfer, so the Java caller
		// keeps ownership of both references.
		static IntPtr n_AddOnFailureListener_Ljava_util_concurrent_Executor_Lcom_google_android_play_core_tasks_OnFailureListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_executor, IntPtr native_listener)
		{
			global::Xamarin.Google.Android.Play.Core.Tasks.Task __this = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.Tasks.Task> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Util.Concurrent.IExecutor? executor = global::Java.Lang.Object.GetObject<global::Java.Util.Concurrent.IExecutor> (native_executor, JniHandleOwnership.DoNotTransfer);
			global::Xamarin.Google.Android.Play.Core.Tasks.IOnFailureListener? listener = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.Tasks.IOnFailureListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.AddOnFailureListener (executor, listener));
		}
#pragma warning restore 0169

		// The success-listener connectors follow the same scheme. Here the managed listener type
		// is IOnSuccessListener, whose invoker passes the result to Java as a plain
		// Java.Lang.Object.
		static Delegate? cb_addOnSuccessListener_Lcom_google_android_play_core_tasks_OnSuccessListener_;
#pragma warning disable 0169
		static Delegate GetAddOnSuccessListener_Lcom_google_android_play_core_tasks_OnSuccessListener_Handler ()
		{
			if (cb_addOnSuccessListener_Lcom_google_android_play_core_tasks_OnSuccessListener_ is null)
				cb_addOnSuccessListener_Lcom_google_android_play_core_tasks_OnSuccessListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_AddOnSuccessListener_Lcom_google_android_play_core_tasks_OnSuccessListener_);
			return cb_addOnSuccessListener_Lcom_google_android_play_core_tasks_OnSuccessListener_;
		}

		static IntPtr n_AddOnSuccessListener_Lcom_google_android_play_core_tasks_OnSuccessListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			global::Xamarin.Google.Android.Play.Core.Tasks.Task __this = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.Tasks.Task> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Xamarin.Google.Android.Play.Core.Tasks.IOnSuccessListener? listener = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.Tasks.IOnSuccessListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.AddOnSuccessListener (listener));
		}
#pragma warning restore 0169

		static Delegate? cb_addOnSuccessListener_Ljava_util_concurrent_Executor_Lcom_google_android_play_core_tasks_OnSuccessListener_;
#pragma warning disable 0169
		static Delegate GetAddOnSuccessListener_Ljava_util_concurrent_Executor_Lcom_google_android_play_core_tasks_OnSuccessListener_Handler ()
		{
			if (cb_addOnSuccessListener_Ljava_util_concurrent_Executor_Lcom_google_android_play_core_tasks_OnSuccessListener_ is null)
				cb_addOnSuccessListener_Ljava_util_concurrent_Executor_Lcom_google_android_play_core_tasks_OnSuccessListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_AddOnSuccessListener_Ljava_util_concurrent_Executor_Lcom_google_android_play_core_tasks_OnSuccessListener_);
			return cb_addOnSuccessListener_Ljava_util_concurrent_Executor_Lcom_google_android_play_core_tasks_OnSuccessListener_;
		}

		// Returns whatever Task the override gives back; nothing in this handler requires it to be
		// the receiver itself.
		static IntPtr n_AddOnSuccessListener_Ljava_util_concurrent_Executor_Lcom_google_android_play_core_tasks_OnSuccessListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_executor, IntPtr native_listener)
		{
			global::Xamarin.Google.Android.Play.Core.Tasks.Task __this = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.Tasks.Task> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Util.Concurrent.IExecutor? executor = global::Java.Lang.Object.GetObject<global::Java.Util.Concurrent.IExecutor> (native_executor, JniHandleOwnership.DoNotTransfer);
			global::Xamarin.Google.Android.Play.Core.Tasks.IOnSuccessListener? listener = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.Tasks.IOnSuccessListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.AddOnSuccessListener (executor, listener));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.play.core.tasks']/class[@name='Task']/method[@name='addOnFailureListener' and count(parameter)=1 and parameter[1][@type='com.google.android.play.core.tasks.OnFailureListener']]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Calling member with 'DynamicallyAccessedMembersAttribute' in unannotated code", Justification = "<Pending>")]
		[Register ("addOnFailureListener", "(Lcom/google/android/play/core/tasks/OnFailureListener;)Lcom/google/android/play/core/tasks/Task;", "GetAddOnFailureListener_Lcom_google_android_play_core_tasks_OnFailureListener_Handler")]
		public abstract global::Xamarin.Google.Android.Play.Core.Tasks.Task AddOnFailureListener (global::Xamarin.Google.Android.Play.Core.Tasks.IOnFailureListener? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.play.core.tasks']/class[@name='Task']/method[@name='addOnFailureListener' and count(parameter)=2 and parameter[1][@type='java.util.concurrent.Executor'] and parameter[2][@type='com.google.android.play.core.tasks.OnFailureListener']]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Calling member with 'DynamicallyAccessedMembersAttribute' in unannotated code", Justification = "<Pending>")]
		[Register ("addOnFailureListener", "(Ljava/util/concurrent/Executor;Lcom/google/android/play/core/tasks/OnFailureListener;)Lcom/google/android/play/core/tasks/Task;", "GetAddOnFailureListener_Ljava_util_concurrent_Executor_Lcom_google_android_play_core_tasks_OnFailureListener_Handler")]
		public abstract global::Xamarin.Google.Android.Play.Core.Tasks.Task AddOnFailureListener (global::Java.Util.Concurrent.IExecutor? p0, global::Xamarin.Google.Android.Play.Core.Tasks.IOnFailureListener? p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.play.core.tasks']/class[@name='Task']/method[@name='addOnSuccessListener' and count(parameter)=1 and parameter[1][@type='com.google.android.play.core.tasks.OnSuccessListener']]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Calling member with 'DynamicallyAccessedMembersAttribute' in unannotated code", Justification = "<Pending>")]
		[Register ("addOnSuccessListener", "(Lcom/google/android/play/core/tasks/OnSuccessListener;)Lcom/google/android/play/core/tasks/Task;", "GetAddOnSuccessListener_Lcom_google_android_play_core_tasks_OnSuccessListener_Handler")]
		public abstract global::Xamarin.Google.Android.Play.Core.Tasks.Task AddOnSuccessListener (global::Xamarin.Google.Android.Play.Core.Tasks.IOnSuccessListener? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.play.core.tasks']/class[@name='Task']/method[@name='addOnSuccessListener' and count(parameter)=2 and parameter[1][@type='java.util.concurrent.Executor'] and parameter[2][@type='com.google.android.play.core.tasks.OnSuccessListener']]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Calling member with 'DynamicallyAccessedMembersAttribute' in unannotated code", Justification = "<Pending>")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2077:Target method return value does not satisfy 'DynamicallyAccessedMembersAttribute' requirements", Justification = "<Pending>")]
		[Register ("addOnSuccessListener", "(Ljava/util/concurrent/Executor;Lcom/google/android/play/core/tasks/OnSuccessListener;)Lcom/google/android/play/core/tasks/Task;", "GetAddOnSuccessListener_Ljava_util_concurrent_Executor_Lcom_google_android_play_core_tasks_OnSuccessListener_Handler")]
		public abstract global::Xamarin.Google.Android.Play.Core.Tasks.Task AddOnSuccessListener (global::Java.Util.Concurrent.IExecutor? p0, global::Xamarin.Google.Android.Play.Core.Tasks.IOnSuccessListener? p1);

		// Connector for the one-argument getResult. It is separate from cb_getResult because the
		// two Java overloads share a name but differ in JNI signature.
		static Delegate? cb_getResult_Ljava_lang_Class_;
#pragma warning disable 0169
		static Delegate GetGetResult_Ljava_lang_Class_Handler ()
		{
			if (cb_getResult_Ljava_lang_Class_ is null)
				cb_getResult_Ljava_lang_Class_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetResult_Ljava_lang_Class_);
			return cb_getResult_Ljava_lang_Class_;
		}

		// The Class argument is passed through as a managed Java.Lang.Class without inspection,
		// and any use of it is left to the GetResult override. The override's result returns to
		// Java as a new local reference.
		static IntPtr n_GetResult_Ljava_lang_Class_ (IntPtr jnienv, IntPtr native__this, IntPtr native_type)
		{
			global::Xamarin.Google.Android.Play.Core.Tasks.Task __this = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.Tasks.Task> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Lang.Class? type = global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (native_type, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetResult (type));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.play.core.tasks']/class[@name='Task']/method[@name='getResult' and count(parameter)=1 and parameter[1][@type='java.lang.Class']]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Calling member with 'DynamicallyAccessedMembersAttribute' in unannotated code", Justification = "<Pending>")]
		[Register ("getResult", "(Ljava/lang/Class;)Ljava/lang/Object;", "GetGetResult_Ljava_lang_Class_Handler")]
		[global::Java.Interop.JavaTypeParameters (new string [] {"X extends java.lang.Throwable"})]
		public abstract global::Java.Lang.Object? GetResult (global::Java.Lang.Class? p0);

	}
}
