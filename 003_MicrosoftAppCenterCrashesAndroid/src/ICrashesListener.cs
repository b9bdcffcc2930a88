/*
 * Gives managed code the Java crash-listener interface from the App Center crashes package, so a
 * C# class can implement it and be handed to Java, or a Java implementation can be called from C#.
 * Each Register attribute pairs a member with its Java method name and JNI signature. It also
 * names the connector in ICrashesListenerInvoker that carries the call across. The signatures show
 * the shapes: five of the six members take an ErrorReport, two return a Java boolean (Z), one
 * returns a java.lang.Iterable, and OnSendingFailed also receives the Java exception. No state is
 * held here; all behaviour lives in implementers.
 */
using System;
using Android.Runtime;

namespace Microsoft.AppCenter.Crashes.Android {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.microsoft.appcenter.crashes']/interface[@name='CrashesListener']"
	[Register ("com/microsoft/appcenter/crashes/CrashesListener", "", "Microsoft.AppCenter.Crashes.Android.ICrashesListenerInvoker")]
	public partial interface ICrashesListener : IJavaObject, global::Java.Interop.IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.crashes']/interface[@name='CrashesListener']/method[@name='getErrorAttachments' and count(parameter)=1 and parameter[1][@type='com.microsoft.appcenter.crashes.model.ErrorReport']]"
		[Register ("getErrorAttachments", "(Lcom/microsoft/appcenter/crashes/model/ErrorReport;)Ljava/lang/Iterable;", "GetGetErrorAttachments_Lcom_microsoft_appcenter_crashes_model_ErrorReport_Handler:Microsoft.AppCenter.Crashes.Android.ICrashesListenerInvoker, 003_MicrosoftAppCenterCrashesAndroid")]
		global::Java.Lang.IIterable GetErrorAttachments (global::Microsoft.AppCenter.Crashes.Android.Model.ErrorReport e);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.crashes']/interface[@name='CrashesListener']/method[@name='onBeforeSending' and count(parameter)=1 and parameter[1][@type='com.microsoft.appcenter.crashes.model.ErrorReport']]"
		[Register ("onBeforeSending", "(Lcom/microsoft/appcenter/crashes/model/ErrorReport;)V", "GetOnBeforeSending_Lcom_microsoft_appcenter_crashes_model_ErrorReport_Handler:Microsoft.AppCenter.Crashes.Android.ICrashesListenerInvoker, 003_MicrosoftAppCenterCrashesAndroid")]
		void OnBeforeSending (global::Microsoft.AppCenter.Crashes.Android.Model.ErrorReport e);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.crashes']/interface[@name='CrashesListener']/method[@name='onSendingFailed' and count(parameter)=2 and parameter[1][@type='com.microsoft.appcenter.crashes.model.ErrorReport'] and parameter[2][@type='java.lang.Exception']]"
		[Register ("onSendingFailed", "(Lcom/microsoft/appcenter/crashes/model/ErrorReport;Ljava/lang/Exception;)V", "GetOnSendingFailed_Lcom_microsoft_appcenter_crashes_model_ErrorReport_Ljava_lang_Exception_Handler:Microsoft.AppCenter.Crashes.Android.ICrashesListenerInvoker, 003_MicrosoftAppCenterCrashesAndroid")]
		void OnSendingFailed (global::Microsoft.AppCenter.Crashes.Android.Model.ErrorReport e, global::Java.Lang.Exception exception);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.crashes']/interface[@name='CrashesListener']/method[@name='onSendingSucceeded' and count(parameter)=1 and parameter[1][@type='com.microsoft.appcenter.crashes.model.ErrorReport']]"
		[Register ("onSendingSucceeded", "(Lcom/microsoft/appcenter/crashes/model/ErrorReport;)V", "GetOnSendingSucceeded_Lcom_microsoft_appcenter_crashes_model_ErrorReport_Handler:Microsoft.AppCenter.Crashes.Android.ICrashesListenerInvoker, 003_MicrosoftAppCenterCrashesAndroid")]
		void OnSendingSucceeded (global::Microsoft.AppCenter.Crashes.Android.Model.ErrorReport e);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.crashes']/interface[@name='CrashesListener']/method[@name='shouldAwaitUserConfirmation' and count(parameter)=0]"
		[Register ("shouldAwaitUserConfirmation", "()Z", "GetShouldAwaitUserConfirmationHandler:Microsoft.AppCenter.Crashes.Android.ICrashesListenerInvoker, 003_MicrosoftAppCenterCrashesAndroid")]
		bool ShouldAwaitUserConfirmation ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.crashes']/interface[@name='CrashesListener']/method[@name='shouldProcess' and count(parameter)=1 and parameter[1][@type='com.microsoft.appcenter.crashes.model.ErrorReport']]"
		[Register ("shouldProcess", "(Lcom/microsoft/appcenter/crashes/model/ErrorReport;)Z", "GetShouldProcess_Lcom_microsoft_appcenter_crashes_model_ErrorReport_Handler:Microsoft.AppCenter.Crashes.Android.ICrashesListenerInvoker, 003_MicrosoftAppCenterCrashesAndroid")]
		bool ShouldProcess (global::Microsoft.AppCenter.Crashes.Android.Model.ErrorReport e);

	}

	/// <summary>
	/// Has the same parameter and return shape as GetErrorAttachments, so one method that builds
	/// attachments for a report can be held and passed around as a value. Its result is a
	/// Java.Lang.IIterable rather than a .NET sequence, so whatever it returns has to implement
	/// that Java interface.
	/// </summary>
	public delegate global::Java.Lang.IIterable CrashesGetErrorAttachmentsHandler (global::Microsoft.AppCenter.Crashes.Android.Model.ErrorReport e);
}
