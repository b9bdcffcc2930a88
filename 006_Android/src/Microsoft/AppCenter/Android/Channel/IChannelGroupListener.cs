using System;
using Android.Runtime;

namespace Microsoft.AppCenter.Android.Channel {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.microsoft.appcenter.channel']/interface[@name='Channel.GroupListener']"
	[Register ("com/microsoft/appcenter/channel/Channel$GroupListener", "", "Microsoft.AppCenter.Android.Channel.IChannelGroupListenerInvoker")]
	public partial interface IChannelGroupListener : IJavaObject, global::Java.Interop.IJavaPeerable {
	}
}
