using System;
using Android.Runtime;

namespace Microsoft.AppCenter.Android.Http {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.microsoft.appcenter.http']/interface[@name='ServiceCall']"
	[Register ("com/microsoft/appcenter/http/ServiceCall", "", "Microsoft.AppCenter.Android.Http.IServiceCallInvoker")]
	public partial interface IServiceCall : IJavaObject, global::Java.Interop.IJavaPeerable {
	}
}
