/*
 * Holds the fields of an OAuth token response; ThrowIfAccessTokenMissing turns a reply with no
 * access token into an OAuthException carrying that reply.
 */
using System; using System.Threading; using System.Threading.Tasks; using System.Collections.Generic; using System.Linq;


namespace Diarium;

class OAuthResponse
{
	public string access_token { get; set; }
	public string refresh_token { get; set; }
	//The lifetime of the access token in seconds.
	public long expires_in { get; set; }

	//Error properties
	public string error { get; set; }
	public string error_description { get; set; }

	public void ThrowIfAccessTokenMissing()
	{
		if (access_token is null)
			throw new OAuthException(this);
	}
}

sealed class OAuthException : Exception
{
	public OAuthException(OAuthResponse response)
	{
		Response = response;
	}

	public OAuthResponse Response { get; }

	/// <summary>
	/// Joins both error fields, e.g. "invalid_grant: Bad code"; a null field becomes empty text.
	/// </summary>
	public override string Message => Response.error + ": " + Response.error_description;
}
