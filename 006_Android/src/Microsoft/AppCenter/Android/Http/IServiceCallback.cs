using System;
using Android.Runtime;

namespace Microsoft.AppCenter.Android.Http {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.microsoft.appcenter.http']/interface[@name='ServiceCallback']"
	[Register ("com/microsoft/appcenter/http/ServiceCallback", "", "Microsoft.AppCenter.Android.Http.IServiceCallbackInvoker")]
	public partial interface IServiceCallback : IJavaObject, global::Java.Interop.IJavaPeerable {
	}
}
