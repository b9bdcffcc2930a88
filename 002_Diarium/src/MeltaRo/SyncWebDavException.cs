/*
 * Signals a failed WebDAV sync, keeping the numeric status as HttpStatusCode.
 */
using System;
using System.Net;

namespace MeltaRo;

internal sealed class SyncWebDavException : Exception
{
	public SyncWebDavException(string msg, int statusCode) : base(msg) { StatusCode = (HttpStatusCode)statusCode; }
	public HttpStatusCode StatusCode { get; }
}
