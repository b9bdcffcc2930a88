/*
 * An exception whose properties mirror the fields of an error response, so a deserializer can fill
 * it; its message is the error summary.
 */
using System;
using System.Diagnostics.CodeAnalysis;
namespace Diarium
{
#nullable disable
	internal sealed class DropboxException : Exception
	{
		[SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches response content")]
		public string error_summary { get; set; }

		[SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches response content")]
		public DropboxError error { get; set; }

		/// <summary>
		/// Returns null when no summary was filled in.
		/// </summary>
		public override string Message => error_summary;
	}
}
