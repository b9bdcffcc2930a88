/*
 * Wraps the error report from a successful-send callback for the managed handler.
 */
using System;
using Microsoft.AppCenter.Crashes.Android.Model;

namespace Microsoft.AppCenter.Crashes.Android {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.microsoft.appcenter.crashes']/interface[@name='CrashesListener']/method[@name='onSendingSucceeded' and count(parameter)=1 and parameter[1][@type='com.microsoft.appcenter.crashes.model.ErrorReport']]"
	public class SendingSucceededEventArgs : EventArgs {
		/// <summary>
		/// Set once in the constructor and read-only after that; it may hold null.
		/// </summary>
		private readonly Microsoft.AppCenter.Crashes.Android.Model.ErrorReport report;

		public SendingSucceededEventArgs (Microsoft.AppCenter.Crashes.Android.Model.ErrorReport e)
		{
			report = e;
		}
	}
}
