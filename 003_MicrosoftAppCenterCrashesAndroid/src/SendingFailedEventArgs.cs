/*
 * Bundles the error report and the Java exception from a failed-send callback into one event-args
 * object for the managed handler.
 */
using System;
using Microsoft.AppCenter.Crashes.Android.Model;

namespace Microsoft.AppCenter.Crashes.Android {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.microsoft.appcenter.crashes']/interface[@name='CrashesListener']/method[@name='onSendingFailed' and count(parameter)=2 and parameter[1][@type='com.microsoft.appcenter.crashes.model.ErrorReport'] and parameter[2][@type='java.lang.Exception']]"
	public class SendingFailedEventArgs : EventArgs {
		private readonly Microsoft.AppCenter.Crashes.Android.Model.ErrorReport report;

		/// <summary>
		/// Holds the exception, not the report: the constructor parameter named e is the report and
		/// goes into report, while the parameter named exception goes into this field.
		/// </summary>
		private readonly global::Java.Lang.Exception e;

		public SendingFailedEventArgs (global::Microsoft.AppCenter.Crashes.Android.Model.ErrorReport e, global::Java.Lang.Exception exception)
		{
			report = e;
			this.e = exception;
		}
	}
}
