/*
 * Wraps the Java class com.microsoft.appcenter.ingestion.models.WrapperSdk, the base that Device
 * extends. It binds no Java methods, only the peer members that each bound class overrides with
 * its own.
 */
using System;
using Android.Runtime;

namespace Microsoft.AppCenter.Android.Ingestion.Models {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/class[@name='WrapperSdk']"
	[global::Android.Runtime.Register ("com/microsoft/appcenter/ingestion/models/WrapperSdk", DoNotGenerateAcw=true)]
	public partial class WrapperSdk : global::Java.Lang.Object {
		/// <summary>
		/// WrapperSdk's own peer members. Device declares a separate set, so a Device is not looked
		/// up through this one.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/microsoft/appcenter/ingestion/models/WrapperSdk", typeof (WrapperSdk));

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

		/// <summary>
		/// Lets the runtime wrap an existing Java WrapperSdk; Device's constructor of the same
		/// shape chains to it.
		/// </summary>
		protected WrapperSdk (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

	}
}
