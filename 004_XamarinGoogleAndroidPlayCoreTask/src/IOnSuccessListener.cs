using System;
using Android.Runtime;

namespace Xamarin.Google.Android.Play.Core.Tasks {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.play.core.tasks']/interface[@name='OnSuccessListener']"
	[Register ("com/google/android/play/core/tasks/OnSuccessListener", "", "Xamarin.Google.Android.Play.Core.Tasks.IOnSuccessListenerInvoker")]
	[global::Java.Interop.JavaTypeParameters (new string [] {"ResultT"})]
	public partial interface IOnSuccessListener : IJavaObject, global::Java.Interop.IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.play.core.tasks']/interface[@name='OnSuccessListener']/method[@name='onSuccess' and count(parameter)=1]"
		[Register ("onSuccess", "(Ljava/lang/Object;)V", "GetOnSuccess_Ljava_lang_Object_Handler:Xamarin.Google.Android.Play.Core.Tasks.IOnSuccessListenerInvoker, 004_XamarinGoogleAndroidPlayCoreTask")]
		void OnSuccess (global::Java.Lang.Object? result);

	}
}
