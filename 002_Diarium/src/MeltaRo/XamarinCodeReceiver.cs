/*
 * Obtains Google API authorization codes through a Xamarin.Auth OAuth2 sign-in. ReceiveCodeAsync
 * builds an authenticator and keeps it in the static Authenticator, so GoogleAuthInterceptor can
 * feed it the redirect. It then opens the sign-in UI and waits on a semaphore that the Error or
 * Completed handler releases. Finally it brings the calling activity back to the front and either
 * returns the code and state or throws AuthException.
 */
using Android.App;
using Android.Content;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Auth.OAuth2.Requests;
using Google.Apis.Auth.OAuth2.Responses;
using Plugin.CurrentActivity;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Auth;

namespace MeltaRo
{
    public class XamarinCodeReceiver : ICodeReceiver
    {
        private readonly string clientId;
        private readonly string permission;
        private readonly string clientSecret;
        private Activity activity;
        /// <summary>
        /// Replaced by each ReceiveCodeAsync call, so only the latest sign-in receives the
        /// redirect.
        /// </summary>
        public static OAuth2Authenticator Authenticator { get; internal set; }

        /// <summary>
        /// The scheme built from clientId and the path /oauth2redirect must match
        /// GoogleAuthInterceptor's intent filter, or the redirect will not reach it.
        /// </summary>
        public string RedirectUri => $"com.googleusercontent.apps.{clientId}:/oauth2redirect";

        public XamarinCodeReceiver(string clientId, string clientSecret, string permission, Activity activity)
        {
            this.activity = activity;
            CustomTabsConfiguration.CustomTabsClosingMessage = null;
            this.clientId = clientId;
            this.clientSecret = clientSecret;
            this.permission = permission;
        }

        public async Task<AuthorizationCodeResponseUrl> ReceiveCodeAsync(AuthorizationCodeRequestUrl url, CancellationToken taskCancellationToken)
        {
            // Starts at zero, so the wait below blocks until one of the authenticator handlers
            // releases it.
            var sema = new SemaphoreSlim(0);
            // Reported when the flow ends without a code and the Error handler never supplied a
            // message.
            var errorMsg = "UserCancel";

            if (activity == null)
            {
                throw new AuthException("no ui for auth");
            }

            // When called from SplashActivity, waits two seconds and then uses whichever activity
            // is current at that point.
            if (activity.GetType().ToString().EndsWith("SplashActivity"))
            {
                await Task.Delay(2000);
                activity = CrossCurrentActivity.Current.Activity;
            }

            if (Tools.ShowChromeAlertIfNeeded(activity))
            {
                throw new AuthException(errorMsg);
            }

            AuthorizationCodeResponseUrl authReponseUrl = null;

            Authenticator = new OAuth2Authenticator(
                clientId + ".apps.googleusercontent.com",
                clientSecret,
                permission,
                new System.Uri("https://accounts.google.com/o/oauth2/v2/auth"),
                new System.Uri(RedirectUri),
                new System.Uri("https://accounts.google.com/o/oauth2/token"),
                null,
                true);

            Authenticator.Error += (object s, AuthenticatorErrorEventArgs e) =>
            {
                errorMsg = e.Message;
                sema.Release();
            };

            Authenticator.Completed += (object s, AuthenticatorCompletedEventArgs e) =>
            {
                // A result is kept only when authentication succeeded and both code and state are
                // present; otherwise authReponseUrl stays null and the call throws with errorMsg.
                if (e.IsAuthenticated && e.Account.Properties.ContainsKey("code") && e.Account.Properties.ContainsKey("state"))
                {
                    authReponseUrl = new AuthorizationCodeResponseUrl
                    {
                        Code = e.Account.Properties["code"],
                        State = e.Account.Properties["state"],
                    };
                }

                sema.Release();
            };

            // authentication screen
            activity.StartActivity(Authenticator.GetUI(activity));

            await sema.WaitAsync();

            // Restarts the calling activity's class with SingleTop and NewTask to return to it
            // after the browser, whether or not sign-in worked.
            CrossCurrentActivity.Current.Activity.StartActivity(new Intent(activity, activity.GetType()).SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask));

            if (authReponseUrl != null)
            {
                return authReponseUrl;
            }
            else
            {
                // Carries the message from the Error handler, or UserCancel if none arrived.
                throw new AuthException(errorMsg);
            }
        }
    }
}
