using System.Threading;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Auth.OAuth2.Requests;
using Google.Apis.Auth.OAuth2.Responses;
using MeltaRo;

namespace Diarium;

/// <summary>
/// The Google client library's code receiver for the app: the sign-in runs in the browser
/// through XamarinCodeReceiver, for the scopes the library asks for, and the code comes back
/// through GoogleAuthInterceptor.
/// </summary>
sealed class GoogleCodeReceiver : ICodeReceiver
{
	readonly string clientId;
	readonly Activity activity;

	public GoogleCodeReceiver(string clientId, Activity activity)
	{
		this.clientId = clientId;
		this.activity = activity;
	}

	public string RedirectUri => new XamarinCodeReceiver(clientId, null, null, activity).RedirectUri;

	public Task<AuthorizationCodeResponseUrl> ReceiveCodeAsync(AuthorizationCodeRequestUrl url, CancellationToken taskCancellationToken)
	{
		return new XamarinCodeReceiver(clientId, null, url.Scope, activity).ReceiveCodeAsync(url, taskCancellationToken);
	}
}
