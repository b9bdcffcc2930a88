namespace Diarium
{
	/// <summary>
	/// Answer of the issue search, which finds pull requests too.
	/// </summary>
	internal sealed class GitHubSearchIssuesRoot
	{
		public int total_count { get; set; }
		public List<GitHubIssue> items { get; set; }
	}

	internal sealed class GitHubIssue
	{
		public string title { get; set; }
		public string html_url { get; set; }
		public int number { get; set; }

		/// <summary>
		/// API address of the repository, e.g. "https://api.github.com/repos/owner/name".
		/// </summary>
		public string repository_url { get; set; }

		/// <summary>
		/// Present only when the item is a pull request.
		/// </summary>
		public GitHubPullRequestLink pull_request { get; set; }
	}

	internal sealed class GitHubPullRequestLink
	{
		public string html_url { get; set; }
	}
}
