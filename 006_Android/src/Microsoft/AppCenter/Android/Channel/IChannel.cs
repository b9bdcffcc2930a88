/*
 * Gives C# the Java Channel interface so an object from Java can be driven through it, or a C#
 * object can stand in for one. Each member is registered with its Java name, its JNI signature and
 * a connector in IChannelInvoker in 006_Android. Groups are added by name with an int interval, a
 * long delay, an int log count, an ingestion and a group listener; addGroup's
 * (Ljava/lang/String;IJI...)V spells out exactly that order. Logs are enqueued under a group name
 * with int flags, groups are paused and resumed by a second name, and IChannelListener objects
 * such as AbstractChannelListener subclasses are attached with AddListener. SetMaxStorageSize,
 * (J)Z, is the only method with a result.
 */
using System;
using Android.Runtime;

namespace Microsoft.AppCenter.Android.Channel {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.microsoft.appcenter.channel']/interface[@name='Channel']"
	[Register ("com/microsoft/appcenter/channel/Channel", "", "Microsoft.AppCenter.Android.Channel.IChannelInvoker")]
	public partial interface IChannel : IJavaObject, global::Java.Interop.IJavaPeerable {
		/// <summary>
		/// One C# property covering two Java methods: the getter maps to isEnabled, ()Z, and the
		/// setter to setEnabled, (Z)V. Each accessor carries its own Register attribute because
		/// Java sees them as separate methods.
		/// </summary>
		bool Enabled {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/interface[@name='Channel']/method[@name='isEnabled']"
			[Register ("isEnabled", "()Z", "GetIsEnabledHandler:Microsoft.AppCenter.Android.Channel.IChannelInvoker, 006_Android")] get;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/interface[@name='Channel']/method[@name='setEnabled']"
			[Register ("setEnabled", "(Z)V", "GetSetEnabled_ZHandler:Microsoft.AppCenter.Android.Channel.IChannelInvoker, 006_Android")] set;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/interface[@name='Channel']/method[@name='addGroup']"
		[Register ("addGroup", "(Ljava/lang/String;IJILcom/microsoft/appcenter/ingestion/Ingestion;Lcom/microsoft/appcenter/channel/Channel$GroupListener;)V", "GetAddGroup_Ljava_lang_String_IJILcom_microsoft_appcenter_ingestion_Ingestion_Lcom_microsoft_appcenter_channel_Channel_GroupListener_Handler:Microsoft.AppCenter.Android.Channel.IChannelInvoker, 006_Android")]
		void AddGroup (string group, int trigger_interval, long trigger_max_delay, int trigger_max_logs, global::Microsoft.AppCenter.Android.Ingestion.IIngestion ingestion, global::Microsoft.AppCenter.Android.Channel.IChannelGroupListener listener);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/interface[@name='Channel']/method[@name='addListener']"
		[Register ("addListener", "(Lcom/microsoft/appcenter/channel/Channel$Listener;)V", "GetAddListener_Lcom_microsoft_appcenter_channel_Channel_Listener_Handler:Microsoft.AppCenter.Android.Channel.IChannelInvoker, 006_Android")]
		void AddListener (global::Microsoft.AppCenter.Android.Channel.IChannelListener listener);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/interface[@name='Channel']/method[@name='clear']"
		[Register ("clear", "(Ljava/lang/String;)V", "GetClear_Ljava_lang_String_Handler:Microsoft.AppCenter.Android.Channel.IChannelInvoker, 006_Android")]
		void Clear (string group);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/interface[@name='Channel']/method[@name='enqueue']"
		[Register ("enqueue", "(Lcom/microsoft/appcenter/ingestion/models/Log;Ljava/lang/String;I)V", "GetEnqueue_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_String_IHandler:Microsoft.AppCenter.Android.Channel.IChannelInvoker, 006_Android")]
		void Enqueue (global::Microsoft.AppCenter.Android.Ingestion.Models.ILog log, string group, int flags);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/interface[@name='Channel']/method[@name='invalidateDeviceCache']"
		[Register ("invalidateDeviceCache", "()V", "GetInvalidateDeviceCacheHandler:Microsoft.AppCenter.Android.Channel.IChannelInvoker, 006_Android")]
		void InvalidateDeviceCache ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/interface[@name='Channel']/method[@name='pauseGroup']"
		[Register ("pauseGroup", "(Ljava/lang/String;Ljava/lang/String;)V", "GetPauseGroup_Ljava_lang_String_Ljava_lang_String_Handler:Microsoft.AppCenter.Android.Channel.IChannelInvoker, 006_Android")]
		void PauseGroup (string group, string sourceToPause);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/interface[@name='Channel']/method[@name='removeGroup']"
		[Register ("removeGroup", "(Ljava/lang/String;)V", "GetRemoveGroup_Ljava_lang_String_Handler:Microsoft.AppCenter.Android.Channel.IChannelInvoker, 006_Android")]
		void RemoveGroup (string group);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/interface[@name='Channel']/method[@name='removeListener']"
		[Register ("removeListener", "(Lcom/microsoft/appcenter/channel/Channel$Listener;)V", "GetRemoveListener_Lcom_microsoft_appcenter_channel_Channel_Listener_Handler:Microsoft.AppCenter.Android.Channel.IChannelInvoker, 006_Android")]
		void RemoveListener (global::Microsoft.AppCenter.Android.Channel.IChannelListener listener);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/interface[@name='Channel']/method[@name='resumeGroup']"
		[Register ("resumeGroup", "(Ljava/lang/String;Ljava/lang/String;)V", "GetResumeGroup_Ljava_lang_String_Ljava_lang_String_Handler:Microsoft.AppCenter.Android.Channel.IChannelInvoker, 006_Android")]
		void ResumeGroup (string group, string sourceToResume);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/interface[@name='Channel']/method[@name='setAppSecret']"
		[Register ("setAppSecret", "(Ljava/lang/String;)V", "GetSetAppSecret_Ljava_lang_String_Handler:Microsoft.AppCenter.Android.Channel.IChannelInvoker, 006_Android")]
		void SetAppSecret (string appSecret);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/interface[@name='Channel']/method[@name='setLogUrl']"
		[Register ("setLogUrl", "(Ljava/lang/String;)V", "GetSetLogUrl_Ljava_lang_String_Handler:Microsoft.AppCenter.Android.Channel.IChannelInvoker, 006_Android")]
		void SetLogUrl (string logUrl);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/interface[@name='Channel']/method[@name='setMaxStorageSize']"
		[Register ("setMaxStorageSize", "(J)Z", "GetSetMaxStorageSize_JHandler:Microsoft.AppCenter.Android.Channel.IChannelInvoker, 006_Android")]
		bool SetMaxStorageSize (long size);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/interface[@name='Channel']/method[@name='setNetworkRequests']"
		[Register ("setNetworkRequests", "(Z)V", "GetSetNetworkRequests_ZHandler:Microsoft.AppCenter.Android.Channel.IChannelInvoker, 006_Android")]
		void SetNetworkRequests (bool networkRequestsAllowed);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.channel']/interface[@name='Channel']/method[@name='shutdown']"
		[Register ("shutdown", "()V", "GetShutdownHandler:Microsoft.AppCenter.Android.Channel.IChannelInvoker, 006_Android")]
		void Shutdown ();

	}
}
