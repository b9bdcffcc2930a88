/*
 * Fills the about screen with preference entries built in code. The first entry shows the app
 * icon, name and version and has no click handler. Each later entry gets a localized title, an
 * icon and a click handler. Most handlers open a web page tagged with the app name; the others
 * show the send-mail prompt, open a review view or app list, or start a share chooser.
 * OnViewCreated then pads the list for window insets.
 */
namespace MeltaRo;

using Android.Content.PM;
using Android.OS;

using AndroidX.AppCompat.Widget;
using AndroidX.Core.App;
using AndroidX.Preference;

sealed class AboutFragment : PreferenceFragmentCompat
{
	public override void OnCreatePreferences(Bundle? savedInstanceState, string? rootKey)
	{
		// The screen starts empty and every entry below is added to it, so the order of the
		// AddPreference calls is the on-screen order.
		PreferenceScreen = PreferenceManager.CreatePreferenceScreen(this.Context);

		// Read once and reused as the header title and as the app query parameter of every web
		// link below.
		string appName = AppInfo.Name;

		// The summary is the localized word, a space, then the version string: a label "Version"
		// and a version "2.0" would give "Version 2.0".
		PreferenceScreen.AddPreference(new Preference(this.Context) {
			Title = appName,
			Icon = this.Context.ApplicationInfo.LoadIcon(this.Context.PackageManager),
			Summary = Localized.L(Resource.String.version) + " " + AppInfo.VersionString
		});

		Preference moreApps = new Preference(this.Context) {
			Title = Localized.L(Resource.String.more_apps),
			Icon = this.Context.GetDrawable(Resource.Drawable.ic_play_store)
		};
		moreApps.PreferenceClick += (_, _) => { Tools.LaunchUri("https://vendor.example?app=" + appName); };
		PreferenceScreen.AddPreference(moreApps);

		Preference community = new Preference(this.Context) {
			Title = Localized.L(Resource.String.community),
			Icon = this.Context.GetDrawable(Resource.Drawable.ic_forum)
		};
		community.PreferenceClick += (_, _) => { Tools.LaunchUri("https://vendor.example/community?app=" + appName); };
		PreferenceScreen.AddPreference(community);

		Preference faq = new Preference(this.Context) {
			Title = Localized.L(Resource.String.faq),
			Icon = this.Context.GetDrawable(Resource.Drawable.ic_help)
		};
		faq.PreferenceClick += (_, _) => { Tools.LaunchUri("https://vendor.example/faq?app=" + appName); };
		PreferenceScreen.AddPreference(faq);

		Preference feedback = new Preference(this.Context) {
			Title = Localized.L(Resource.String.submit_feedback),
			Icon = this.Context.GetDrawable(Resource.Drawable.ic_feedback)
		};
		feedback.PreferenceClick += (_, _) => { Tools.LaunchUri("https://vendor.example/feedback?app=" + appName); };
		PreferenceScreen.AddPreference(feedback);

		Preference reportBug = new Preference(this.Context) {
			Title = Localized.L(Resource.String.report_bug),
			Icon = this.Context.GetDrawable(Resource.Drawable.ic_bug_report)
		};
		reportBug.PreferenceClick += (_, _) => { Tools.LaunchUri("https://vendor.example/reportbug?app=" + appName); };
		PreferenceScreen.AddPreference(reportBug);

		Preference sendMail = new Preference(this.Context) {
			Title = Localized.L(Resource.String.send_mail),
			Icon = this.Context.GetDrawable(Resource.Drawable.ic_mail)
		};
		// The prompt goes through this fragment's child fragment manager under a fixed tag, so it
		// belongs to this fragment rather than to the activity.
		sendMail.PreferenceClick += (_, _) => { Tools.ShowAllowStateLoss(new SendMailPromptDialog(), this.ChildFragmentManager, "sendMailPrompt"); };
		PreferenceScreen.AddPreference(sendMail);

		Preference rateApp = new Preference(this.Context) {
			Title = Localized.L(Resource.String.rate_app),
			Icon = this.Context.GetDrawable(Resource.Drawable.ic_star)
		};
		rateApp.PreferenceClick += (_, _) => { Tools.OpenReviewView(); };
		PreferenceScreen.AddPreference(rateApp);

		Preference share = new Preference(this.Context) {
			Title = Localized.L(Resource.String.share_app),
			Icon = this.Context.GetDrawable(Resource.Drawable.ic_share)
		};
		share.PreferenceClick += (_, _) => {
			// If the non-localized label is null, ?. yields null and the concatenation inserts
			// nothing, which gives "Check out  for Android" with the store link on the next line.
			string text = "Check out " + this.Activity!.ApplicationInfo!.NonLocalizedLabel?.ToString() + " for Android\n" + Tools.PlayStoreUri;
			// The text is shared as plain text through a chooser, so the user picks the target
			// app.
			new ShareCompat.IntentBuilder(this.Context).SetType("text/plain").SetText(text).StartChooser();
		};
		PreferenceScreen.AddPreference(share);

		Preference otherApps = new Preference(this.Context) {
			Title = Localized.L(Resource.String.other_apps_promo),
			Icon = this.Context.GetDrawable(Resource.Drawable.ic_new_releases)
		};
		otherApps.PreferenceClick += (_, _) => { Tools.ShowMoreApps(); };
		PreferenceScreen.AddPreference(otherApps);

		Preference helpTranslate = new Preference(this.Context) {
			Title = Localized.L(Resource.String.help_translate),
			Icon = this.Context.GetDrawable(Resource.Drawable.ic_translate)
		};
		helpTranslate.PreferenceClick += (_, _) => { Tools.LaunchUri("https://vendor.example/translate?app=" + appName); };
		PreferenceScreen.AddPreference(helpTranslate);

		Preference privacyPolicy = new Preference(this.Context) {
			Title = Localized.L(Resource.String.privacy_policy),
			Icon = this.Context.GetDrawable(Resource.Drawable.outline_privacy_tip)
		};
		privacyPolicy.PreferenceClick += (_, _) => { Tools.LaunchUri("https://vendor.example/privacypolicy?app=" + appName); };
		PreferenceScreen.AddPreference(privacyPolicy);

		Preference tos = new Preference(this.Context) {
			Title = Localized.L(Resource.String.terms_of_use),
			Icon = this.Context.GetDrawable(Resource.Drawable.twotone_rule)
		};
		tos.PreferenceClick += (_, _) => { Tools.LaunchUri("https://vendor.example/termsofuse?app=" + appName); };
		PreferenceScreen.AddPreference(tos);


		Preference licenses = new Preference(this.Context) {
			Title = Localized.L(Resource.String.open_source_licenses),
			Icon = this.Context.GetDrawable(Resource.Drawable.outline_license)
		};
		licenses.PreferenceClick += (_, _) => { Tools.LaunchUri("https://vendor.example/opensourcelicenses?app=" + appName); };
		PreferenceScreen.AddPreference(licenses);
	}

	public override void OnViewCreated(Android.Views.View view, Bundle? savedInstanceState)
	{
		base.OnViewCreated(view, savedInstanceState);

		// With edge-to-edge drawing the list would run under the system bars. The left, right and
		// bottom insets become padding so the last entry can scroll clear of the navigation bar,
		// and the top is left to the app bar.
		Tools.SetWindowInsetsListener(ListView, (v, insets) => {
			v.SetPadding(insets.Left, 0, insets.Right, insets.Bottom);
		});
	}
}
