using System;
using Android.Runtime;

namespace Microsoft.AppCenter.Android.Ingestion.Models {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/interface[@name='Model']"
	[Register ("com/microsoft/appcenter/ingestion/models/Model", "", "Microsoft.AppCenter.Android.Ingestion.Models.IModelInvoker")]
	public partial interface IModel : IJavaObject, global::Java.Interop.IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/interface[@name='Model']/method[@name='read']"
		[Register ("read", "(Lorg/json/JSONObject;)V", "GetRead_Lorg_json_JSONObject_Handler:Microsoft.AppCenter.Android.Ingestion.Models.IModelInvoker, 006_Android")]
		void Read (global::Org.Json.JSONObject? jsonObject);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/interface[@name='Model']/method[@name='write']"
		[Register ("write", "(Lorg/json/JSONStringer;)V", "GetWrite_Lorg_json_JSONStringer_Handler:Microsoft.AppCenter.Android.Ingestion.Models.IModelInvoker, 006_Android")]
		void Write (global::Org.Json.JSONStringer? out1);

	}
}
