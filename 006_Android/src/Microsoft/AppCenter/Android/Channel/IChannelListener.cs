using System;
using Android.Runtime;

namespace Microsoft.AppCenter.Android.Channel {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.microsoft.appcenter.channel']/interface[@name='Channel.Listener']"
	[Register ("com/microsoft/appcenter/channel/Channel$Listener", "", "Microsoft.AppCenter.Android.Channel.IChannelListenerInvoker")]
	public partial interface IChannelListener : IJavaObject, global::Java.Interop.IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/interface[@name='Channel.Listener']/method[@name='onClear']"
		[Register ("onClear", "(Ljava/lang/String;)V", "GetOnClear_Ljava_lang_String_Handler:Microsoft.AppCenter.Android.Channel.IChannelListenerInvoker, 006_Android")]
		void OnClear (string? groupName);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/interface[@name='Channel.Listener']/method[@name='onGloballyEnabled']"
		[Register ("onGloballyEnabled", "(Z)V", "GetOnGloballyEnabled_ZHandler:Microsoft.AppCenter.Android.Channel.IChannelListenerInvoker, 006_Android")]
		void OnGloballyEnabled (bool enabled);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/interface[@name='Channel.Listener']/method[@name='onGroupAdded']"
		[Register ("onGroupAdded", "(Ljava/lang/String;Lcom/microsoft/appcenter/channel/Channel$GroupListener;J)V", "GetOnGroupAdded_Ljava_lang_String_Lcom_microsoft_appcenter_channel_Channel_GroupListener_JHandler:Microsoft.AppCenter.Android.Channel.IChannelListenerInvoker, 006_Android")]
		void OnGroupAdded (string? groupName, global::Microsoft.AppCenter.Android.Channel.IChannelGroupListener? listener, long maxLogsPerBatch);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/interface[@name='Channel.Listener']/method[@name='onGroupRemoved']"
		[Register ("onGroupRemoved", "(Ljava/lang/String;)V", "GetOnGroupRemoved_Ljava_lang_String_Handler:Microsoft.AppCenter.Android.Channel.IChannelListenerInvoker, 006_Android")]
		void OnGroupRemoved (string? groupName);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/interface[@name='Channel.Listener']/method[@name='onPaused']"
		[Register ("onPaused", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnPaused_Ljava_lang_String_Ljava_lang_String_Handler:Microsoft.AppCenter.Android.Channel.IChannelListenerInvoker, 006_Android")]
		void OnPaused (string? groupName, string? destinationName);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/interface[@name='Channel.Listener']/method[@name='onPreparedLog']"
		[Register ("onPreparedLog", "(Lcom/microsoft/appcenter/ingestion/models/Log;Ljava/lang/String;I)V", "GetOnPreparedLog_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_IHandler:Microsoft.AppCenter.Android.Channel.IChannelListenerInvoker, 006_Android")]
		void OnPreparedLog (global::Microsoft.AppCenter.Android.Ingestion.Models.ILog log, string? groupName, int flags);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/interface[@name='Channel.Listener']/method[@name='onPreparingLog']"
		[Register ("onPreparingLog", "(Lcom/microsoft/appcenter/ingestion/models/Log;Ljava/lang/String;)V", "GetOnPreparingLog_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_Handler:Microsoft.AppCenter.Android.Channel.IChannelListenerInvoker, 006_Android")]
		void OnPreparingLog (global::Microsoft.AppCenter.Android.Ingestion.Models.ILog log, string? groupName);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/interface[@name='Channel.Listener']/method[@name='onResumed']"
		[Register ("onResumed", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnResumed_Ljava_lang_String_Ljava_lang_String_Handler:Microsoft.AppCenter.Android.Channel.IChannelListenerInvoker, 006_Android")]
		void OnResumed (string? groupName, string? destinationName);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/interface[@name='Channel.Listener']/method[@name='shouldFilter']"
		[Register ("shouldFilter", "(Lcom/microsoft/appcenter/ingestion/models/Log;)Z", "GetShouldFilter_Lcom_microsoft_appcenter_ingestion_models_Log_Handler:Microsoft.AppCenter.Android.Channel.IChannelListenerInvoker, 006_Android")]
		bool ShouldFilter (global::Microsoft.AppCenter.Android.Ingestion.Models.ILog log);

	}
}
