/*
 * Carries a boolean answer that is fixed when the args are created; Handled can only read it.
 */
using System;

namespace Microsoft.AppCenter.Crashes.Android {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.microsoft.appcenter.crashes']/interface[@name='CrashesListener']/method[@name='shouldAwaitUserConfirmation' and count(parameter)=0]"
	public class ShouldAwaitUserConfirmationEventArgs : EventArgs {
		private readonly bool handled;
		public bool Handled { get { return handled; } }

		public ShouldAwaitUserConfirmationEventArgs (bool e)
		{
			this.handled = e;
		}
	}
}
