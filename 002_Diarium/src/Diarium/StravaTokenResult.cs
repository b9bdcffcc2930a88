namespace Diarium
{
	/// <summary>
	/// Answer of Strava's token endpoint, also kept as the stored credentials.
	/// </summary>
	internal sealed class StravaTokenResult
	{
		public string access_token { get; set; }
		public string refresh_token { get; set; }

		/// <summary>
		/// Unix seconds at which access_token stops working.
		/// </summary>
		public long expires_at { get; set; }
	}
}
