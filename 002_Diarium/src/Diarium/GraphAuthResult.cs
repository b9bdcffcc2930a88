namespace Diarium;

/// <summary>
/// The Microsoft login for OneDrive: the token answer of the Microsoft identity platform (or the
/// tokens MsalMigration carried over), with the time the access token expires. Kept as JSON in
/// SecureStorage.
/// </summary>
public class GraphAuthResult
{
	public string access_token { get; set; }
	public string refresh_token { get; set; }
	/// <summary>The lifetime of the access token in seconds, as the token answer gives it.</summary>
	public long expires_in { get; set; }
	/// <summary>When the access token expires (UTC).</summary>
	public DateTime expires_on { get; set; }

	public string error { get; set; }
	public string error_description { get; set; }
}
