/*
 * Lets C# code call a Java object that implements the Java OnCompleteListener interface but has no
 * managed counterpart of its own. The constructor first checks that the handle really implements
 * that interface, then keeps a global reference to the object's runtime class. OnComplete looks up
 * the Java onComplete method on that class and calls it through JNI. The static n_ method works
 * the other way: it turns the raw handles of an incoming Java call into managed objects and
 * forwards them to the managed OnComplete. Dispose releases the class reference, so no OnComplete
 * call may follow it.
 */
using System;
using Android.Runtime;

namespace Xamarin.Google.Android.Play.Core.Tasks {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.play.core.tasks']/interface[@name='OnCompleteListener']"
	[global::Android.Runtime.Register ("com/google/android/play/core/tasks/OnCompleteListener", DoNotGenerateAcw=true)]
	internal class IOnCompleteListenerInvoker : global::Java.Lang.Object, global::Xamarin.Google.Android.Play.Core.Tasks.IOnCompleteListener {
		/// <summary>
		/// Peer metadata for the Java interface type. java_class_ref, JniPeerMembers and
		/// ThresholdType all read from this one shared object.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/google/android/play/core/tasks/OnCompleteListener", typeof (IOnCompleteListenerInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		IntPtr class_ref;

		public static new IOnCompleteListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IOnCompleteListener> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor. A handle to a Java object that does not implement the
		/// interface therefore fails with an InvalidCastException that names its actual Java class,
		/// and no wrapper is built around it.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.android.play.core.tasks.OnCompleteListener"));
			return handle;
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public unsafe IOnCompleteListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The object's class comes back as a local reference, which is valid only in the
			// current native frame. It is promoted to a global reference that lives as long as the
			// invoker, and the local one is freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing the field after the delete means a second Dispose skips the release instead
			// of freeing the same global reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		static Delegate? cb_onComplete_Lcom_google_android_play_core_tasks_Task_;
#pragma warning disable 0169
		static Delegate GetOnComplete_Lcom_google_android_play_core_tasks_Task_Handler ()
		{
			// The delegate is created on the first request and reused for every later one.
			if (cb_onComplete_Lcom_google_android_play_core_tasks_Task_ is null)
				cb_onComplete_Lcom_google_android_play_core_tasks_Task_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnComplete_Lcom_google_android_play_core_tasks_Task_);
			return cb_onComplete_Lcom_google_android_play_core_tasks_Task_;
		}

		static void n_OnComplete_Lcom_google_android_play_core_tasks_Task_ (IntPtr jnienv, IntPtr native__this, IntPtr native_task)
		{
			// DoNotTransfer leaves the caller's JNI references untouched; the managed wrappers
			// neither take them over nor free them.
			var __this = global::Java.Lang.Object.GetObject<Xamarin.Google.Android.Play.Core.Tasks.IOnCompleteListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var task = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.Tasks.Task> (native_task, JniHandleOwnership.DoNotTransfer);
			__this.OnComplete (task);
		}
#pragma warning restore 0169

		IntPtr id_onComplete_Lcom_google_android_play_core_tasks_Task_;
		public unsafe void OnComplete (global::Xamarin.Google.Android.Play.Core.Tasks.Task? task)
		{
			// The method ID is resolved once per invoker against the object's own class and then
			// cached. Zero means it has not been looked up yet.
			if (id_onComplete_Lcom_google_android_play_core_tasks_Task_ == IntPtr.Zero)
				id_onComplete_Lcom_google_android_play_core_tasks_Task_ = JNIEnv.GetMethodID (class_ref, "onComplete", "(Lcom/google/android/play/core/tasks/Task;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (task);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onComplete_Lcom_google_android_play_core_tasks_Task_, __args);
		}

	}
}
