/*
 * Adapts managed delegates to the Java CrashesListener interface. The object is created as a Java
 * peer of a registered implementor class, and each callback Java makes on it goes to the matching
 * optional handler field. Event-style callbacks pass the sender captured at construction, plus a
 * new event-args object that wraps the report. Handlers can be assigned or cleared at any time
 * after construction, and a callback with no handler either does nothing or returns a default.
 * __IsEmpty tells callers whether any handler is still attached.
 */
using System;
using Android.Runtime;

namespace Microsoft.AppCenter.Crashes.Android {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.microsoft.appcenter.crashes']/interface[@name='CrashesListener']"
	[global::Android.Runtime.RegisterAttribute ("mono/com/microsoft/appcenter/crashes/CrashesListenerImplementor")]
	internal sealed class ICrashesListenerImplementor : global::Java.Lang.Object, global::Microsoft.AppCenter.Crashes.Android.ICrashesListener {
		/// <summary>
		/// Passed as the sender to every event handler; it is stored unchanged and may be null.
		/// </summary>
		private readonly object sender;

		/// <summary>
		/// The base call gets a Java instance of the registered implementor class using the
		/// no-argument constructor signature, and hands its local reference to this wrapper.
		/// </summary>
		public ICrashesListenerImplementor (object sender) : base (
			global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/microsoft/appcenter/crashes/CrashesListenerImplementor", "()V"),
			JniHandleOwnership.TransferLocalRef)
		{
			// Finishes Java construction on the handle the base call produced, so it must run
			// after the base constructor.
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object)this).Handle, "()V");
			this.sender = sender;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.crashes']/interface[@name='CrashesListener']/method[@name='getErrorAttachments' and count(parameter)=1 and parameter[1][@type='com.microsoft.appcenter.crashes.model.ErrorReport']]"
		public global::Java.Lang.IIterable GetErrorAttachments (global::Microsoft.AppCenter.Crashes.Android.Model.ErrorReport e)
		{
			// Passes the report straight to the delegate and returns its result; if no handler is
			// set, the result is null.
			return GetErrorAttachmentsHandler?.Invoke (e);
		}

		/// <summary>
		/// Handler for attachment requests; unlike the other handlers it gets no sender, only the
		/// report.
		/// </summary>
		public CrashesGetErrorAttachmentsHandler? GetErrorAttachmentsHandler;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.crashes']/interface[@name='CrashesListener']/method[@name='onBeforeSending' and count(parameter)=1 and parameter[1][@type='com.microsoft.appcenter.crashes.model.ErrorReport']]"
		public void OnBeforeSending (global::Microsoft.AppCenter.Crashes.Android.Model.ErrorReport e)
		{
			// Builds a new BeforeSendingEventArgs on every call; if no handler is set, nothing
			// happens.
			OnBeforeSendingHandler?.Invoke (sender, new global::Microsoft.AppCenter.Crashes.Android.BeforeSendingEventArgs (e));
		}

		public EventHandler<global::Microsoft.AppCenter.Crashes.Android.BeforeSendingEventArgs>? OnBeforeSendingHandler;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.crashes']/interface[@name='CrashesListener']/method[@name='onSendingFailed' and count(parameter)=2 and parameter[1][@type='com.microsoft.appcenter.crashes.model.ErrorReport'] and parameter[2][@type='java.lang.Exception']]"
		public void OnSendingFailed (global::Microsoft.AppCenter.Crashes.Android.Model.ErrorReport e, global::Java.Lang.Exception exception)
		{
			// Wraps the report and the exception together, in that order, as
			// SendingFailedEventArgs.
			OnSendingFailedHandler?.Invoke (sender, new global::Microsoft.AppCenter.Crashes.Android.SendingFailedEventArgs (e, exception));
		}

		public EventHandler<global::Microsoft.AppCenter.Crashes.Android.SendingFailedEventArgs>? OnSendingFailedHandler;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.crashes']/interface[@name='CrashesListener']/method[@name='onSendingSucceeded' and count(parameter)=1 and parameter[1][@type='com.microsoft.appcenter.crashes.model.ErrorReport']]"
		public void OnSendingSucceeded (global::Microsoft.AppCenter.Crashes.Android.Model.ErrorReport e)
		{
			OnSendingSucceededHandler?.Invoke (sender, new global::Microsoft.AppCenter.Crashes.Android.SendingSucceededEventArgs (e));
		}

		public EventHandler<global::Microsoft.AppCenter.Crashes.Android.SendingSucceededEventArgs>? OnSendingSucceededHandler;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.crashes']/interface[@name='CrashesListener']/method[@name='shouldAwaitUserConfirmation' and count(parameter)=0]"
		public bool ShouldAwaitUserConfirmation ()
		{
			// If no handler is attached, the answer to Java is false.
			if (ShouldAwaitUserConfirmationHandler == null)
				return false;
			// Creates the args with Handled set to true; that value is fixed at construction
			// because the field behind it is readonly.
			var __args = new global::Microsoft.AppCenter.Crashes.Android.ShouldAwaitUserConfirmationEventArgs (
				true);
			ShouldAwaitUserConfirmationHandler (sender, __args);
			// The handler cannot change Handled, so with a handler attached this returns true
			// unless the handler throws.
			return __args.Handled;
		}

		public EventHandler<global::Microsoft.AppCenter.Crashes.Android.ShouldAwaitUserConfirmationEventArgs>? ShouldAwaitUserConfirmationHandler;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.crashes']/interface[@name='CrashesListener']/method[@name='shouldProcess' and count(parameter)=1 and parameter[1][@type='com.microsoft.appcenter.crashes.model.ErrorReport']]"
		public bool ShouldProcess (global::Microsoft.AppCenter.Crashes.Android.Model.ErrorReport e)
		{
			// Follows the same pattern as ShouldAwaitUserConfirmation: false when no handler is
			// attached.
			if (ShouldProcessHandler == null)
				return false;
			// The report goes into the args along with the fixed true value.
			var __args = new global::Microsoft.AppCenter.Crashes.Android.ShouldProcessEventArgs (
				true, e);
			ShouldProcessHandler (sender, __args);
			return __args.Handled;
		}

		public EventHandler<global::Microsoft.AppCenter.Crashes.Android.ShouldProcessEventArgs>? ShouldProcessHandler;

		/// <summary>
		/// Returns true only when all six handler fields are null; value must not be null, because
		/// its fields are read directly.
		/// </summary>
		internal static bool __IsEmpty (ICrashesListenerImplementor value)
		{
			return value.GetErrorAttachmentsHandler == null && value.OnBeforeSendingHandler == null && value.OnSendingFailedHandler == null && value.OnSendingSucceededHandler == null && value.ShouldAwaitUserConfirmationHandler == null && value.ShouldProcessHandler == null;
		}
	}
}
