using System;
using Android.Runtime;

namespace Xamarin.Google.Android.Play.Core.Tasks {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.play.core.tasks']/interface[@name='OnFailureListener']"
	[Register ("com/google/android/play/core/tasks/OnFailureListener", "", "Xamarin.Google.Android.Play.Core.Tasks.IOnFailureListenerInvoker")]
	[global::Java.Interop.JavaTypeParameters (new string [] {"ResultT"})]
	public partial interface IOnFailureListener : IJavaObject, global::Java.Interop.IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.play.core.tasks']/interface[@name='OnFailureListener']/method[@name='onFailure' and count(parameter)=1]"
		[Register ("onFailure", "(Ljava/lang/Exception;)V", "GetOnFailure_Ljava_lang_Exception_Handler:Xamarin.Google.Android.Play.Core.Tasks.IOnFailureListenerInvoker, 004_XamarinGoogleAndroidPlayCoreTask")]
		void OnFailure (global::Java.Lang.Exception? e);

	}
}
