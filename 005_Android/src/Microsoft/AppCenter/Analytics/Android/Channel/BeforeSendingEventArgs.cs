/*
 * Wraps one ILog reference as event data; the constructor stores it in a private field.
 */
using System;
using Microsoft.AppCenter.Android.Ingestion.Models;

namespace Microsoft.AppCenter.Analytics.Android.Channel;

public class BeforeSendingEventArgs : System.EventArgs
{
    private ILog log;

	public BeforeSendingEventArgs(ILog log)
	{
		this.log = log;
	}
}
