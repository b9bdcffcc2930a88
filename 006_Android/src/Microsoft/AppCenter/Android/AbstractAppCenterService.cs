/*
 * Managed peer for the abstract Java class AbstractAppCenterService. A subclass supplies three
 * string names, and each is registered against its Java getter so a call from Java lands on the
 * managed override.
 */
using System;
using Android.Runtime;

namespace Microsoft.AppCenter.Android {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AbstractAppCenterService']"
	[global::Android.Runtime.Register ("com/microsoft/appcenter/AbstractAppCenterService", DoNotGenerateAcw=true)]
	public abstract partial class AbstractAppCenterService : global::Java.Lang.Object {
		/// <summary>
		/// Java class lookup by JNI name, shared by class_ref, the threshold members and the peer
		/// plumbing.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/microsoft/appcenter/AbstractAppCenterService", typeof (AbstractAppCenterService));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected AbstractAppCenterService (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AbstractAppCenterService']/method[@name='getGroupName' and count(parameter)=0]"
		protected abstract string GroupName {
			// Ties Java getGroupName, ()Ljava/lang/String; meaning no arguments and a String
			// result, to the connector that routes Java calls here.
			[Register ("getGroupName", "()Ljava/lang/String;", "GetGetGroupNameHandler")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AbstractAppCenterService']/method[@name='getLoggerTag' and count(parameter)=0]"
		protected abstract string LoggerTag {
			[Register ("getLoggerTag", "()Ljava/lang/String;", "GetGetLoggerTagHandler")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AbstractAppCenterService']/method[@name='getServiceName' and count(parameter)=0]"
		public abstract string ServiceName {
			// Public, unlike the other two, so callers outside subclasses can read it; routed the
			// same way from getServiceName.
			[Register ("getServiceName", "()Ljava/lang/String;", "GetGetServiceNameHandler")] get;
		}

	}
}
