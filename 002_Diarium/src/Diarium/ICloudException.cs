/*
 * An exception shaped like a server error payload, with its message built from the error code and
 * then the reason.
 */
using System;
namespace Diarium
{
#nullable disable
	internal sealed class ICloudException : Exception
	{
		public string reason { get; set; }
		public string serverErrorCode { get; set; }
		public int retryAfter { get; set; }
		public string redirectURL { get; set; }

		public override string Message => $"{serverErrorCode}: {reason}";
	}
}
