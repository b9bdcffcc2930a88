/*
 * Builds the about preference screen from an XML resource and shows the app name plus version as
 * the title summary. Four preference clicks are wired to helper actions: a feedback dialog, a
 * review view, a share mail with a store link, and a list of more apps.
 */
using System;
using Android.Content;
using Android.Net;
using Android.OS;
using AndroidX.Fragment.App;
using AndroidX.Preference;
using Google.Android.Material.Dialog;
using MeltaRo;
using Xamarin.Essentials;

namespace Diarium
{
	public class AboutFragment : PreferenceFragmentCompat
	{
		public override void OnCreatePreferences(Bundle savedInstanceState, string rootKey)
		{
			AddPreferencesFromResource(Resource.Xml.preferences_about);

			FindPreference("about_title").Summary = App.GetString(Resource.String.app_name) + " " + Tools.AppVersion;
			FindPreference("about_sendmail").PreferenceClick += (s, e) =>
			{
				Tools.ShowAllowStateLoss(new SendMailPromptDialog(), ChildFragmentManager, "sendmail");
			};
			FindPreference("about_rate").PreferenceClick += (s, e) => { Tools.OpenReviewView(); };
			FindPreference("about_share").PreferenceClick += (s, e) =>
			{
				// The share body is the localized info text followed by a store link built from
				// this activity's package name.
				Tools.SendMail(App.GetString(Resource.String.ShareToInfo), "\nhttps://play.google.com/store/apps/details?id=" + Activity.PackageName);
			};
			FindPreference("about_moreapps").PreferenceClick += (s, e) => { Tools.ShowMoreApps(); };
		}
	}
}
