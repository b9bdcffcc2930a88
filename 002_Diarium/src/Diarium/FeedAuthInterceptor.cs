using Android.App;
using Android.Content.PM;
using MeltaRo;

namespace Diarium
{
	/// <summary>
	/// Receives the address a feed's sign-in page returns to and hands it to the sign-in that
	/// AuthorizationManagementActivity is waiting for: Facebook comes back as
	/// fbFACEBOOK_APP_ID://authorize, the other feeds as zenvafen.diarium://SERVICE_callback.
	/// </summary>
	[Activity(Label = "FeedAuthInterceptor", NoHistory = true, LaunchMode = LaunchMode.SingleTop, Exported = true)]
	[IntentFilter(new string[] { Android.Content.Intent.ActionView },
		Categories = new string[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable },
		DataScheme = "fbFACEBOOK_APP_ID", DataHost = "authorize")]
	[IntentFilter(new string[] { Android.Content.Intent.ActionView },
		Categories = new string[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable },
		DataScheme = "zenvafen.diarium")]
	internal sealed class FeedAuthInterceptor : Activity
	{
		protected override void OnCreate(Android.OS.Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// The code (or error) is in the query of Intent.Data.
			AuthorizationManagementActivity.OnCallback(Intent);
			Finish();
		}
	}
}
