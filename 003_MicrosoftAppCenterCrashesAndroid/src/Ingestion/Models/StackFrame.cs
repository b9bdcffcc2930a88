/*
 * Managed peer for the Java StackFrame class: it has no members of its own beyond what ties
 * instances to their Java object through the shared _members table.
 */
using System;
using Android.Runtime;

namespace Microsoft.AppCenter.Crashes.Android.Ingestion.Models {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.microsoft.appcenter.crashes.ingestion.models']/class[@name='StackFrame']"
	[global::Android.Runtime.Register ("com/microsoft/appcenter/crashes/ingestion/models/StackFrame", DoNotGenerateAcw=true)]
	public partial class StackFrame : global::Java.Lang.Object {
		/// <summary>
		/// One table for the class, looked up by its JNI name; every getter below reads from it.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/microsoft/appcenter/crashes/ingestion/models/StackFrame", typeof (StackFrame));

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
		/// Wraps an existing Java reference; transfer tells the base class how to treat that
		/// handle.
		/// </summary>
		protected StackFrame (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

	}
}
