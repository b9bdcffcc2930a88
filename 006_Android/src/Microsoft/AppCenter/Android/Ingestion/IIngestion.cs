/*
 * Declares the managed side of the Java interface com.microsoft.appcenter.ingestion.Ingestion.
 * Each member's Register attribute names the Java method, its JNI signature and the handler getter
 * on IIngestionInvoker through which Java calls reach it. Because it extends ICloseable, an
 * ingestion can be closed, and Reopen is offered alongside. SendAsync passes a string, a UUID, a
 * LogContainer and an IServiceCallback to the Java method and returns the IServiceCall it gives
 * back.
 */
using System;
using Android.Runtime;

namespace Microsoft.AppCenter.Android.Ingestion {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.microsoft.appcenter.ingestion']/interface[@name='Ingestion']"
	[Register ("com/microsoft/appcenter/ingestion/Ingestion", "", "Microsoft.AppCenter.Android.Ingestion.IIngestionInvoker")]
	public partial interface IIngestion : global::Java.IO.ICloseable {
		/// <summary>
		/// Only a getter is bound. The signature ()Z is a boolean return with no arguments, so
		/// callers can read the flag but cannot set it through this interface.
		/// </summary>
		bool IsEnabled {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion']/interface[@name='Ingestion']/method[@name='isEnabled']"
			[Register ("isEnabled", "()Z", "GetIsEnabledHandler:Microsoft.AppCenter.Android.Ingestion.IIngestionInvoker, 006_Android")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion']/interface[@name='Ingestion']/method[@name='reopen']"
		[Register ("reopen", "()V", "GetReopenHandler:Microsoft.AppCenter.Android.Ingestion.IIngestionInvoker, 006_Android")]
		void Reopen ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion']/interface[@name='Ingestion']/method[@name='sendAsync']"
		[Register ("sendAsync", "(Ljava/lang/String;Ljava/util/UUID;Lcom/microsoft/appcenter/ingestion/models/LogContainer;Lcom/microsoft/appcenter/http/ServiceCallback;)Lcom/microsoft/appcenter/http/ServiceCall;", "GetSendAsync_Ljava_lang_String_Ljava_util_UUID_Lcom_microsoft_appcenter_ingestion_models_LogContainer_Lcom_microsoft_appcenter_http_ServiceCallback_Handler:Microsoft.AppCenter.Android.Ingestion.IIngestionInvoker, 006_Android")]
		global::Microsoft.AppCenter.Android.Http.IServiceCall SendAsync (string p0, global::Java.Util.UUID p1, global::Microsoft.AppCenter.Android.Ingestion.Models.LogContainer p2, global::Microsoft.AppCenter.Android.Http.IServiceCallback p3);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion']/interface[@name='Ingestion']/method[@name='setLogUrl']"
		[Register ("setLogUrl", "(Ljava/lang/String;)V", "GetSetLogUrl_Ljava_lang_String_Handler:Microsoft.AppCenter.Android.Ingestion.IIngestionInvoker, 006_Android")]
		void SetLogUrl (string p0);

	}
}
