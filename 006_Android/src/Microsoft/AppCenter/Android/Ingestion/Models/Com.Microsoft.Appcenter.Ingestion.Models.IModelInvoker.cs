/*
 * Lets managed code use a Java object that implements the Model interface through IModel, and lets
 * Java call a managed IModel through the static n_ callbacks. It follows the same pattern as
 * ILogInvoker but has only read and write. The constructor validates the handle and keeps a global
 * reference to the object's runtime class. Each call looks up its method ID against that class on
 * first use and caches it, and Dispose releases the class reference.
 */
using System;
using Android.Runtime;

namespace Microsoft.AppCenter.Android.Ingestion.Models
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/interface[@name='Model']"
	[global::Android.Runtime.Register ("com/microsoft/appcenter/ingestion/models/Model", DoNotGenerateAcw=true)]
	internal class IModelInvoker : global::Java.Lang.Object, global::Microsoft.AppCenter.Android.Ingestion.Models.IModel {
		/// <summary>
		/// Metadata for the Model interface class. java_class_ref and ThresholdType are read from
		/// it.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/microsoft/appcenter/ingestion/models/Model", typeof (IModelInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		IntPtr class_ref;

		public static new global::Microsoft.AppCenter.Android.Ingestion.Models.IModel? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.IModel> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor stores the handle. It rejects, with
		/// InvalidCastException, a handle whose object is not an instance of the Model interface.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.microsoft.appcenter.ingestion.models.Model"));
			return handle;
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The local class reference is promoted to the global class_ref and then deleted, so the
		/// class reference survives this JNI frame without holding a local slot.
		/// </summary>
		public IModelInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
										JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Deletes class_ref only if it is set and then zeroes it, so a repeated disposal does not
		/// delete it twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Created on first request by its handler and cached statically, like the other callback
		/// delegates.
		/// </summary>
		static Delegate? cb_read_Lorg_json_JSONObject_;
#pragma warning disable 0169
		static Delegate GetRead_Lorg_json_JSONObject_Handler ()
		{
			if (cb_read_Lorg_json_JSONObject_ == null)
				cb_read_Lorg_json_JSONObject_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Read_Lorg_json_JSONObject_);
			return cb_read_Lorg_json_JSONObject_;
		}

		/// <summary>
		/// Resolves both the Java this and the JSONObject argument without taking ownership, since
		/// both references belong to the JNI caller.
		/// </summary>
		static void n_Read_Lorg_json_JSONObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_jsonObject)
		{
			global::Microsoft.AppCenter.Android.Ingestion.Models.IModel __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.IModel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Org.Json.JSONObject? jsonObject = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_jsonObject, JniHandleOwnership.DoNotTransfer);
			__this.Read (jsonObject);
		}
#pragma warning restore 0169

		IntPtr id_read_Lorg_json_JSONObject_;
		/// <summary>
		/// Looks up the method ID on first call and caches it. The JSONObject is passed by its
		/// existing handle, with null sent as zero.
		/// </summary>
		public unsafe void Read (global::Org.Json.JSONObject? jsonObject)
		{
			if (id_read_Lorg_json_JSONObject_ == IntPtr.Zero)
				id_read_Lorg_json_JSONObject_ = JNIEnv.GetMethodID (class_ref, "read", "(Lorg/json/JSONObject;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (jsonObject == null ? IntPtr.Zero : ((global::Java.Lang.Object) jsonObject).Handle);
			JNIEnv.CallVoidMethod (Handle, id_read_Lorg_json_JSONObject_, __args);
		}

		static Delegate? cb_write_Lorg_json_JSONStringer_;
#pragma warning disable 0169
		static Delegate GetWrite_Lorg_json_JSONStringer_Handler ()
		{
			if (cb_write_Lorg_json_JSONStringer_ == null)
				cb_write_Lorg_json_JSONStringer_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Write_Lorg_json_JSONStringer_);
			return cb_write_Lorg_json_JSONStringer_;
		}

		/// <summary>
		/// The JSONStringer is wrapped without taking ownership, so the managed Write works on the
		/// caller's own stringer.
		/// </summary>
		static void n_Write_Lorg_json_JSONStringer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_out1)
		{
			global::Microsoft.AppCenter.Android.Ingestion.Models.IModel __this = global::Java.Lang.Object.GetObject<global::Microsoft.AppCenter.Android.Ingestion.Models.IModel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Org.Json.JSONStringer? out1 = global::Java.Lang.Object.GetObject<global::Org.Json.JSONStringer> (native_out1, JniHandleOwnership.DoNotTransfer);
			__this.Write (out1);
		}
#pragma warning restore 0169

		IntPtr id_write_Lorg_json_JSONStringer_;
		/// <summary>
		/// Same steps as Read but for write with a JSONStringer. The method returns nothing, so any
		/// output goes into the stringer.
		/// </summary>
		public unsafe void Write (global::Org.Json.JSONStringer? out1)
		{
			if (id_write_Lorg_json_JSONStringer_ == IntPtr.Zero)
				id_write_Lorg_json_JSONStringer_ = JNIEnv.GetMethodID (class_ref, "write", "(Lorg/json/JSONStringer;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (out1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) out1).Handle);
			JNIEnv.CallVoidMethod (Handle, id_write_Lorg_json_JSONStringer_, __args);
		}

	}
}
