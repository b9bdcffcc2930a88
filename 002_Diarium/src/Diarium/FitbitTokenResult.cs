namespace Diarium
{
	/// <summary>
	/// Answer of Fitbit's token endpoint, also kept as the stored credentials.
	/// </summary>
	internal sealed class FitbitTokenResult
	{
		public string access_token { get; set; }
		public string refresh_token { get; set; }

		/// <summary>
		/// Seconds from the time of the answer.
		/// </summary>
		public long expires_in { get; set; }

		public string user_id { get; set; }

		/// <summary>
		/// Not sent by Fitbit: FitbitClient sets it from expires_in when the answer arrives.
		/// </summary>
		public DateTime expires_at { get; set; }
	}
}
