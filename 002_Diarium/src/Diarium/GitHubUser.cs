namespace Diarium
{
	/// <summary>
	/// Public profile of a GitHub account; reading it proves that the user name exists.
	/// </summary>
	internal sealed class GitHubUser
	{
		public string login { get; set; }
		public string html_url { get; set; }
	}
}
