namespace Diarium
{
	/// <summary>
	/// One activity of the athlete, as the activity list and the activity details return it. The
	/// start time is the athlete's wall-clock time (Strava writes it with a "Z" even so).
	/// </summary>
	internal sealed class StravaActivity
	{
		public string name { get; set; }

		/// <summary>
		/// Meters.
		/// </summary>
		public double distance { get; set; }

		/// <summary>
		/// Seconds.
		/// </summary>
		public int moving_time { get; set; }

		public long id { get; set; }
		public DateTime start_date_local { get; set; }
		public StravaMap map { get; set; }
		public int total_photo_count { get; set; }

		/// <summary>
		/// Only the activity details carry it; the activity list leaves it null.
		/// </summary>
		public StravaPhotosSummary photos { get; set; }

		/// <summary>
		/// Address of the activity's primary photo, taken from photos by StravaClient.
		/// </summary>
		public string photo_url { get; set; }
	}

	internal sealed class StravaMap
	{
		public string id { get; set; }

		/// <summary>
		/// The route in Google's encoded polyline format; empty for activities without GPS.
		/// </summary>
		public string summary_polyline { get; set; }
	}

	internal sealed class StravaPhotosSummary
	{
		public int count { get; set; }
		public StravaPrimaryPhoto primary { get; set; }
	}

	internal sealed class StravaPrimaryPhoto
	{
		/// <summary>
		/// Photo addresses by requested size, e.g. "600".
		/// </summary>
		public Dictionary<string, string> urls { get; set; }
	}
}
