/*
 * Hosts the about screen. It inflates the activity layout, installs the toolbar as the action bar
 * with an up arrow, and places an AboutFragment into the main fragment container.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using Java.Lang;
using Google.Android.Material.AppBar;

namespace Diarium
{
	[Activity(Label = "@string/About", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.ScreenSize)]
	public class AboutActivity : AppCompatActivity
	{
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.activityAbout);

			SetSupportActionBar(FindViewById<MaterialToolbar>(Resource.Id.toolbar));
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);
			// CommitAllowingStateLoss lets the transaction run even after the activity state was
			// saved; the fragment may then be missing on restore.
			SupportFragmentManager.BeginTransaction().Replace(Resource.Id.mainFragment, new AboutFragment()).CommitAllowingStateLoss();
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			// The up arrow behaves like the back button, and base handling still runs afterwards.
			if (item.ItemId == Android.Resource.Id.Home)
				OnBackPressed();
			return base.OnOptionsItemSelected(item);
		}
	}
}
