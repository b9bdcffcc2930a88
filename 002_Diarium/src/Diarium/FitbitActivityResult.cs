namespace Diarium
{
	/// <summary>
	/// Answer of the daily activity summary; only the summary is read.
	/// </summary>
	internal sealed class FitbitActivityResult
	{
		public FitbitActivitySummary summary { get; set; }
	}

	internal sealed class FitbitActivitySummary
	{
		public int steps { get; set; }
		public int floors { get; set; }

		/// <summary>
		/// One distance per kind of activity; the one named "total" is the day's sum.
		/// </summary>
		public List<Distance> distances { get; set; }
	}

	/// <summary>
	/// A distance of the day in the account's unit (kilometers, or miles for "en_US" accounts).
	/// </summary>
	internal sealed class Distance
	{
		public string activity { get; set; }
		public double distance { get; set; }
	}
}
