/*
 * Runs the browser sign-in and parses the redirect URI into key-value pairs taken from its query,
 * or from its fragment when there is no query.
 */
namespace MeltaRo;

using System.Collections.Generic;

static class UnifiedAuth
{
	public static async Task<AuthResult> AuthenticateAsync(string url, string callbackUrl, CancellationToken cancelToken = default)
	{
		cancelToken.ThrowIfCancellationRequested();

		string? r = await AuthorizationManagementActivity.AuthenticateAsync(url, cancelToken).ConfigureAwait(false);
		return new AuthResult(r);
	}
}

sealed class AuthResult
{
	public Dictionary<string, string> Properties = new Dictionary<string, string>();

	string? url;

	public AuthResult(string? url)
	{
		this.url = url;

		if(string.IsNullOrWhiteSpace(url))
			return;

		int i = url.IndexOf('?');
		if(i < 0) {
			i = url.IndexOf('#');
		}

		// With no separator, or one as the last character, Properties stays empty.
		if(i < 0 || url.Length - 1 < i + 1)
			return;

		foreach(string pair in url.Substring(i + 1).Split('&', StringSplitOptions.None))
		{
			// Example: "?code=a%20b&x=1=2" gives code "a b" and x "1=2". Pairs without '=' are
			// skipped, only values are decoded, and a repeated key keeps its last value.
			string[] kv = pair.Split('=', 2, StringSplitOptions.None);
			if(kv.Length == 2) {
				Properties[kv[0]] = System.Net.WebUtility.UrlDecode(kv[1]);
			}
		}
	}

	/// <summary>
	/// A missing key yields null instead of throwing.
	/// </summary>
	public string? this[string key] => Properties.GetValueOrDefault(key);

	public override string ToString() => $"{this.url} - {string.Join(", ", this.Properties.Select(kv => kv.Key + "=" + kv.Value))}";
}
