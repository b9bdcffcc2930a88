namespace Diarium
{
	/// <summary>
	/// One watched item of the history: a movie, or an episode with its show.
	/// </summary>
	internal sealed class TraktHistoryItem
	{
		public TraktEpisode episode { get; set; }
		public TraktMovieShow movie { get; set; }
		public TraktMovieShow show { get; set; }
	}

	internal sealed class TraktMovieShow
	{
		public string title { get; set; }
		public int year { get; set; }
		public Ids ids { get; set; }
	}

	internal sealed class TraktEpisode
	{
		public int season { get; set; }
		public int number { get; set; }
		public string title { get; set; }
		public Ids ids { get; set; }
	}

	/// <summary>
	/// Identifiers of a movie, show or episode; the slug forms the web address.
	/// </summary>
	internal sealed class Ids
	{
		public long trakt { get; set; }
		public string slug { get; set; }
		public string imdb { get; set; }
		public long? tmdb { get; set; }
	}
}
