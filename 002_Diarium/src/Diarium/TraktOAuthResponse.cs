namespace Diarium
{
	/// <summary>
	/// Answer of Trakt's token endpoint, also kept as the stored credentials.
	/// </summary>
	internal sealed class TraktOAuthResponse
	{
		public string access_token { get; set; }
		public string refresh_token { get; set; }

		/// <summary>
		/// Seconds from created_at.
		/// </summary>
		public long expires_in { get; set; }

		/// <summary>
		/// Unix seconds.
		/// </summary>
		public long created_at { get; set; }
	}
}
