/*
 * Receives the OAuth redirect from Google sign-in and passes the decoded query parameters to the
 * authenticator created by XamarinCodeReceiver.ReceiveCodeAsync, whose Completed or Error handler
 * then releases the waiting call.
 */
using Android.App;
using Android.Content.PM;
using Android.Support.V4.App;
using Xamarin.Auth;
using MeltaRo;

namespace Diarium
{
  [Activity(Label = "GoogleAuthInterceptor", NoHistory = true, LaunchMode = LaunchMode.SingleTop)]
  [IntentFilter(new string[] { Android.Content.Intent.ActionView },
    Categories = new string[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable },
    DataSchemes = new string[] { "com.googleusercontent.apps.YOUR-GOOGLE-CLIENT-ID" },
    DataPath = "/oauth2redirect")]
  public class GoogleAuthInterceptor : FragmentActivity
  {
    protected override void OnCreate(Android.OS.Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);
      try
      {
        // The parameters come from the query string here rather than the fragment; any parse
        // failure is reported through OnError instead.
        XamarinCodeReceiver.Authenticator.OnSucceeded("N/A", new System.Uri(Intent.Data.ToString()).Query.FormDecode());
      }
      catch (System.Exception e)
      {
        XamarinCodeReceiver.Authenticator?.OnError(e);
      }
      Finish();
    }
  }
}
