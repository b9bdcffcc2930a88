/*
 * Receives the browser redirect at the end of a Dropbox sign-in, passes the parameters from the
 * URI fragment to DropboxHelper.Authenticator, and then closes itself.
 */
using Android.App;
using Android.Content.PM;
using Android.Support.V4.App;
using Xamarin.Auth;
using MeltaRo;

namespace Diarium
{
  [Activity(Label = "DropboxAuthInterceptor", NoHistory = true, LaunchMode = LaunchMode.SingleTop)]
  [IntentFilter(new string[] { Android.Content.Intent.ActionView },
     Categories = new string[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable },
     DataSchemes = new string[] { "db-YOUR-DROPBOX-APP-KEY" },
     DataPath = "//dropbox_callback")]
  public class DropboxAuthInterceptor : FragmentActivity
  {
    protected override void OnCreate(Android.OS.Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);
      try
      {
        // System.Uri.Fragment keeps its leading '#', which is trimmed before the pairs are
        // decoded; a null Authenticator throws here and ends up in the catch.
        DropboxHelper.Authenticator.OnSucceeded("N/A", new System.Uri(Intent.Data.ToString()).Fragment.TrimStart('#').FormDecode());
      }
      catch (System.Exception e)
      {
        DropboxHelper.Authenticator?.OnError(e);
      }
      // Runs after both success and failure; with NoHistory the activity leaves no back-stack
      // entry.
      Finish();
    }
  }
}
