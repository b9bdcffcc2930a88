/*
 * No-history launcher entry point. On each resume a background task decides between the login
 * screen and the main screen, forwards the launch intent's action and extras, and finishes this
 * activity without a transition animation.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Net.Wifi;
using Android.OS;
using AndroidX.AppCompat.App;
using Diarium;
using Java.IO;
using Java.Util;
using MeltaRo;
using Xamarin.Essentials;
using Android.Views;
using System.Threading.Tasks;

namespace Diarium
{
	[Activity(Theme = "@style/MyTheme.Splash", Name = "zenvafen.Diarium.SplashActivity", MainLauncher = true, NoHistory = true, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.ScreenSize)]
	[MetaData("android.app.shortcuts", Resource = "@xml/shortcuts")]
	public class SplashActivity : AppCompatActivity
	{
		protected override void OnResume()
		{
			base.OnResume();

			Task.Run(() =>
			{
				bool showLogin = MainApplication.ShowLogin(this);
				// Login is also shown when this activity is the root of its task and any login
				// method is configured.
				bool flowOrigin = IsTaskRoot && Settings.LoginMethod != LoginMethod.None;
				Intent i = new Intent(Application.Context, showLogin || flowOrigin ? typeof(LoginActivity) : typeof(MainActivity));
				// Copying the action and extras lets shortcuts and other launch intents reach the
				// target activity.
				StartActivity(i.AddFlags(ActivityFlags.NoAnimation).SetAction(Intent.Action).PutExtras(Intent));
				Finish();
				// Zero animation resources suppress the exit transition.
				OverridePendingTransition(0, 0);
			});
		}
	}
}
