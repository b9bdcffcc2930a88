using System;
using Android.Runtime;
using Java.Interop;
using Java.Lang;
using Microsoft.AppCenter.Android.Ingestion.Models;

namespace Microsoft.AppCenter.Analytics.Android.Channel
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='com.microsoft.appcenter.analytics.channel']/interface[@name='AnalyticsListener']"
    [global::Android.Runtime.Register("com/microsoft/appcenter/analytics/channel/AnalyticsListener", "", "Microsoft.AppCenter.Analytics.Android.Channel.IAnalyticsListenerInvoker")]
    public interface IAnalyticsListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
    {
        // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.analytics.channel']/interface[@name='AnalyticsListener']/method[@name='onBeforeSending' and count(parameter)=1 and parameter[1][@type='com.microsoft.appcenter.ingestion.models.Log']]"
        [global::Android.Runtime.Register ("onBeforeSending", "(Lcom/microsoft/appcenter/ingestion/models/Log;)V", "GetOnBeforeSending_Lcom_microsoft_appcenter_ingestion_models_Log_Handler:Microsoft.AppCenter.Analytics.Android.Channel.IAnalyticsListenerInvoker, Microsoft.AppCenter.Analytics")]
        void OnBeforeSending (Microsoft.AppCenter.Android.Ingestion.Models.ILog p0);

        // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.analytics.channel']/interface[@name='AnalyticsListener']/method[@name='onSendingFailed' and count(parameter)=2 and parameter[1][@type='com.microsoft.appcenter.ingestion.models.Log'] and parameter[2][@type='java.lang.Exception']]"
        [global::Android.Runtime.Register ("onSendingFailed", "(Lcom/microsoft/appcenter/ingestion/models/Log;Ljava/lang/Exception;)V", "GetOnSendingFailed_Lcom_microsoft_appcenter_ingestion_models_Log_Ljava_lang_Exception_Handler:Microsoft.AppCenter.Analytics.Android.Channel.IAnalyticsListenerInvoker, Microsoft.AppCenter.Analytics")]
        void OnSendingFailed (Microsoft.AppCenter.Android.Ingestion.Models.ILog p0, global::Java.Lang.Exception p1);

        // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.analytics.channel']/interface[@name='AnalyticsListener']/method[@name='onSendingSucceeded' and count(parameter)=1 and parameter[1][@type='com.microsoft.appcenter.ingestion.models.Log']]"
        [global::Android.Runtime.Register ("onSendingSucceeded", "(Lcom/microsoft/appcenter/ingestion/models/Log;)V", "GetOnSendingSucceeded_Lcom_microsoft_appcenter_ingestion_models_Log_Handler:Microsoft.AppCenter.Analytics.Android.Channel.IAnalyticsListenerInvoker, Microsoft.AppCenter.Analytics")]
        void OnSendingSucceeded (Microsoft.AppCenter.Android.Ingestion.Models.ILog p0);
    }
}
