/*
 * Pairs a fixed Handled value with the report being asked about; both are set once in the
 * constructor and cannot change afterward, and only Handled is exposed.
 */
using System;
using Microsoft.AppCenter.Crashes.Android.Model;

namespace Microsoft.AppCenter.Crashes.Android {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.microsoft.appcenter.crashes']/interface[@name='CrashesListener']/method[@name='shouldProcess' and count(parameter)=1 and parameter[1][@type='com.microsoft.appcenter.crashes.model.ErrorReport']]"
	public class ShouldProcessEventArgs : EventArgs {
		private readonly bool handled;
		public bool Handled { get { return handled; } }

		private readonly Microsoft.AppCenter.Crashes.Android.Model.ErrorReport report;

		public ShouldProcessEventArgs (bool e, Microsoft.AppCenter.Crashes.Android.Model.ErrorReport report)
		{
			this.handled = e;
			this.report = report;
		}
	}
}
