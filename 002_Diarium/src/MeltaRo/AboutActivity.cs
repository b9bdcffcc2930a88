/*
 * Shows the about screen by building its layout in code: a coordinator holding an app bar with a
 * toolbar, and a frame that hosts AboutFragment. The toolbar's navigation button goes back through
 * the back-press dispatcher. Window insets are applied by hand because edge-to-edge drawing is
 * enabled.
 */
namespace MeltaRo;

using Android.Content.PM;

using AndroidX.AppCompat.App;

/// <summary>
/// Listing orientation, screen size and keyboard changes keeps the activity and its code-built
/// views alive through those changes, so they are not recreated.
/// </summary>
[Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.Keyboard)]
sealed class AboutActivity : AppCompatActivity
{
	protected override void OnCreate(Android.OS.Bundle savedInstanceState)
	{
		base.OnCreate(savedInstanceState);

		AndroidX.Activity.EdgeToEdge.Enable(this);

		AndroidX.CoordinatorLayout.Widget.CoordinatorLayout coordinator = new AndroidX.CoordinatorLayout.Widget.CoordinatorLayout(this);

		Google.Android.Material.AppBar.AppBarLayout appbar = new Google.Android.Material.AppBar.AppBarLayout(this);

		Google.Android.Material.AppBar.MaterialToolbar toolbar = new Google.Android.Material.AppBar.MaterialToolbar(this) {
			Title = Localized.L(Resource.String.about)
		};
		toolbar.NavigationClick += (_, _) => { this.OnBackPressedDispatcher.OnBackPressed(); };
		// With edge-to-edge drawing the toolbar would reach under the side system bars, so the
		// left and right insets become its padding.
		Tools.SetWindowInsetsListener(toolbar, (v, insets) => { v.SetPadding(insets.Left, 0, insets.Right, 0); });

		// The fixed id is what the transaction below targets, and it is what the fragment manager
		// uses to put a restored fragment back after recreation.
		Android.Widget.FrameLayout fragmentContainer = new Android.Widget.FrameLayout(this) { Id = 1234 };

		appbar.AddView(toolbar, new Google.Android.Material.AppBar.AppBarLayout.LayoutParams(AndroidX.CoordinatorLayout.Widget.CoordinatorLayout.LayoutParams.MatchParent, AndroidX.CoordinatorLayout.Widget.CoordinatorLayout.LayoutParams.WrapContent) { ScrollFlags = 0 });

		coordinator.AddView(appbar, new AndroidX.CoordinatorLayout.Widget.CoordinatorLayout.LayoutParams(AndroidX.CoordinatorLayout.Widget.CoordinatorLayout.LayoutParams.MatchParent, AndroidX.CoordinatorLayout.Widget.CoordinatorLayout.LayoutParams.WrapContent));
		// ScrollingViewBehavior places the fragment container below the app bar rather than behind
		// it.
		coordinator.AddView(fragmentContainer, new AndroidX.CoordinatorLayout.Widget.CoordinatorLayout.LayoutParams(AndroidX.CoordinatorLayout.Widget.CoordinatorLayout.LayoutParams.MatchParent, AndroidX.CoordinatorLayout.Widget.CoordinatorLayout.LayoutParams.MatchParent) {
			Behavior = new Google.Android.Material.AppBar.AppBarLayout.ScrollingViewBehavior()
		});

		SetContentView(coordinator, new Android.Views.ViewGroup.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.MatchParent));

		// After recreation the fragment manager restores AboutFragment itself, so adding one again
		// here would stack a second copy.
		if(savedInstanceState == null)
		{
			SupportFragmentManager.BeginTransaction().Replace(fragmentContainer.Id, new AboutFragment()).CommitAllowingStateLoss();
		}
	}
}
