/*
 * Holds an OAuth token response as plain properties: the issue time in UTC, the access and refresh
 * tokens, the token type, the lifetime in seconds and the scope.
 */
using System;
using SQLite;

namespace Diarium
{
	[Preserve(AllMembers = true)]
	public class GoogleOAuthReponse_old
	{
		public DateTime IssuedUtc { get; set; }
		public string AccessToken { get; set; }
		public string TokenType { get; set; }
		public long ExpiresInSeconds { get; set; }
		public string RefreshToken { get; set; }
		public string Scope { get; set; }
	}
}
