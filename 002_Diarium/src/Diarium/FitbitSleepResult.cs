namespace Diarium
{
	/// <summary>
	/// Answer of the sleep log of a day: the sleeps that ended on that day.
	/// </summary>
	internal sealed class FitbitSleepResult
	{
		public List<FitbitSleep> sleep { get; set; }
	}

	internal sealed class FitbitSleep
	{
		/// <summary>
		/// Local time of the account, without an offset.
		/// </summary>
		public DateTime startTime { get; set; }

		public DateTime endTime { get; set; }
		public bool isMainSleep { get; set; }
		public int minutesAsleep { get; set; }
	}
}
