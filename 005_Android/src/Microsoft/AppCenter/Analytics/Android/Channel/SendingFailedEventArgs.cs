/*
 * Holds a log and a Java exception as event data; the constructor stores both in private fields.
 */
using System;
using Microsoft.AppCenter.Android.Ingestion.Models;

namespace Microsoft.AppCenter.Analytics.Android.Channel;

public class SendingFailedEventArgs : System.EventArgs
{
    private ILog log;
    private Java.Lang.Exception e;

	public SendingFailedEventArgs(ILog log, Java.Lang.Exception e)
	{
		this.log = log;
		this.e = e;
	}
}
