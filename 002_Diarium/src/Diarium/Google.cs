/*
 * Exception and error types whose property names mirror a JSON error response; the exception's
 * message joins the nested error code and message.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
namespace Diarium
{
#nullable disable
	internal sealed class GoogleException : Exception
	{
		[SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches response content")]
		public GoogleRequestError error { get; set; }

		/// <summary>
		/// The null-conditional access keeps a missing error from throwing; in that case the
		/// message reads just ": ".
		/// </summary>
		public override string Message => $"{error?.code}: {error?.message}";
	}

	internal sealed class GoogleRequestError
	{
		public int code { get; set; }

		public string message { get; set; }

		public List<SingleError> errors { get; set; }
	}
}
