using System;
using Android.Runtime;

namespace Microsoft.AppCenter.Android.Utils {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.microsoft.appcenter.utils']/interface[@name='AppCenterHandler']"
	[Register ("com/microsoft/appcenter/utils/AppCenterHandler", "", "Microsoft.AppCenter.Android.IAppCenterHandlerInvoker")]
	public partial interface IAppCenterHandler : IJavaObject, global::Java.Interop.IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.utils']/interface[@name='AppCenterHandler']/method[@name='post']"
		[Register ("post", "(Ljava/lang/Runnable;Ljava/lang/Runnable;)V", "GetPost_Ljava_lang_Runnable_Ljava_lang_Runnable_Handler:Microsoft.AppCenter.Android.IAppCenterHandlerInvoker, 006_Android")]
		void Post (global::Java.Lang.IRunnable p0, global::Java.Lang.IRunnable p1);

	}
}
