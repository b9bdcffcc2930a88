using System;
using Android.Runtime;

namespace Xamarin.Google.Android.Play.Core.Tasks {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.play.core.tasks']/interface[@name='OnCompleteListener']"
	[Register ("com/google/android/play/core/tasks/OnCompleteListener", "", "Xamarin.Google.Android.Play.Core.Tasks.IOnCompleteListenerInvoker")]
	[global::Java.Interop.JavaTypeParameters (new string [] {"ResultT"})]
	public partial interface IOnCompleteListener : IJavaObject, global::Java.Interop.IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.play.core.tasks']/interface[@name='OnCompleteListener']/method[@name='onComplete' and count(parameter)=1]"
		[Register ("onComplete", "(Lcom/google/android/play/core/tasks/Task;)V", "GetOnComplete_Lcom_google_android_play_core_tasks_Task_Handler:Xamarin.Google.Android.Play.Core.Tasks.IOnCompleteListenerInvoker, 004_XamarinGoogleAndroidPlayCoreTask")]
		void OnComplete (global::Xamarin.Google.Android.Play.Core.Tasks.Task? task);

	}
}
