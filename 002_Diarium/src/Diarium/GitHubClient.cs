using System.Net.Http.Headers;
using System.Net.Http.Json;
using MeltaRo;
using Xamarin.Essentials;

namespace Diarium;

/// <summary>
/// Feed client that adds the issues and pull requests a GitHub user opened that day. Like the
/// Last.fm feed it needs only the public user name, which is the stored credential.
/// </summary>
internal sealed class GitHubClient : FeedClient
{
    public static readonly GitHubClient Current = new();

    protected override string VaultID => "GitHub";

    public override async Task Connect()
    {
        if (!CanConnect()) return;
        var user = await TextInputDialog.GetAsync(Resource.String.GitHubUsername, "");
        // An empty or cancelled input leaves the connection unchanged.
        if (string.IsNullOrWhiteSpace(user)) return;
        user = user.Trim();
        string msg;
        try
        {
            using var response = await Send($"https://api.github.com/users/{System.Uri.EscapeDataString(user)}");
            if (response.IsSuccessStatusCode)
            {
                // The login from the answer keeps the spelling GitHub uses.
                var gitHubUser = await response.Content.ReadFromJsonAsync(FeedsJsonContext.Default.GitHubUser);
                accessToken = gitHubUser?.login ?? user;
                StoreCredentials(accessToken);
                return;
            }

            msg = response.StatusCode == System.Net.HttpStatusCode.NotFound ? "User not found" : $"{(int)response.StatusCode} {response.ReasonPhrase}";
        }
        catch (Exception e)
        {
            msg = e.Message;
        }
        Tools.ShowToast(msg, Localized.L("Error"), true);
    }

    protected override void Init(string credentials)
    {
        accessToken = credentials;
    }

    /// <summary>
    /// GitHub refuses requests without a user agent.
    /// </summary>
    private static Task<HttpResponseMessage> Send(string url)
    {
        var message = new HttpRequestMessage(HttpMethod.Get, url);
        message.Headers.UserAgent.Add(new ProductInfoHeaderValue(AppInfo.Name, AppInfo.VersionString));
        message.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/vnd.github+json"));
        return Tools.HttpClient.SendAsync(message);
    }

    protected override async Task GetDataImpl(DiaryEntry entry)
    {
        var date = entry.DiaryEntryId.Date;
        try
        {
            var query = $"author:{accessToken} created:{date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)}";
            using var response = await Send($"https://api.github.com/search/issues?q={System.Uri.EscapeDataString(query)}&sort=created&order=asc&per_page=100").ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            var data = await response.Content.ReadFromJsonAsync(FeedsJsonContext.Default.GitHubSearchIssuesRoot).ConfigureAwait(false);

            // "owner/name#12: title", linked to the issue or pull request page.
            var events = (data?.items ?? []).Select(item => new DiaryEvent(EventType.GitHub)
            {
                DiaryEntryId = entry.DiaryEntryId,
                Content = $"{RepositoryName(item.repository_url)}#{item.number}: {item.title}".Replace('\n', ' '),
                Link = item.pull_request?.html_url ?? item.html_url,
            }).ToList();
            AddEvents(entry, events);
        }
        catch
        {
            // no connection, rate limit or malformed response
        }
    }

    /// <summary>
    /// The last two segments of the repository's API address: "owner/name".
    /// </summary>
    private static string RepositoryName(string repositoryUrl) =>
        string.Join('/', (repositoryUrl ?? "").TrimEnd('/').Split('/').TakeLast(2));
}
