/*
 * Offers other routes before the user writes a mail. The dialog holds an intro text and five
 * borderless buttons: FAQ, feedback, bug report, update check and the mail itself, plus a cancel
 * button. The view tree is built in code inside a scroll view, so the buttons stay reachable on
 * short screens. Each button dismisses the dialog before starting its action.
 */
namespace MeltaRo;

using Google.Android.Material.Button;
using Google.Android.Material.Dialog;
using Google.Android.Material.TextView;

using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Android.Content;
using Android.OS;
using Android.Widget;

sealed class SendMailPromptDialog : DialogFragment
{
	public override Dialog OnCreateDialog(Bundle? savedInstanceState)
	{
		ScrollView scrollView = new ScrollView(this.Context!) { LayoutParameters = new Android.Views.ViewGroup.LayoutParams(Android.Views.ViewGroup.LayoutParams.WrapContent, Android.Views.ViewGroup.LayoutParams.WrapContent) };
		// 8 dp of top padding separates the content from the dialog title.
		scrollView.SetPadding(0, Tools.DpToPxRounded(8), 0, 0);

		LinearLayout root = new LinearLayout(this.Context) {
			Orientation = Orientation.Vertical
		};
		Tools.SetPadding(root, Tools.DpToPxRounded(24), 0);
		scrollView.AddView(root, new Android.Views.ViewGroup.LayoutParams(Android.Views.ViewGroup.LayoutParams.WrapContent, Android.Views.ViewGroup.LayoutParams.WrapContent));

		// Intro text
		LinearLayout.LayoutParams introParams = new LinearLayout.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.WrapContent);
		// An 8 dp bottom margin separates the intro text from the first button.
		introParams.SetMargins(0, 0, 0, Tools.DpToPxRounded(8));
		// The text appearance is applied by wrapping the context in a theme, not by passing it as
		// a style argument.
		root.AddView(new MaterialTextView(new Android.Views.ContextThemeWrapper(this.Context, Resource.Style.TextAppearance_MaterialComponents_Body1), null, 0) {
			Text = Localized.L(Resource.String.send_mail_intro)
		}, introParams);

		// This is an attribute id passed as defStyleAttr, so each button takes whatever borderless
		// button style the current theme defines.
		int formStyle = Resource.Attribute.borderlessButtonStyle;

		MaterialButton faqButton = new MaterialButton(this.Context, null, formStyle) {
			Icon = this.Context.GetDrawable(Resource.Drawable.ic_help),
			Text = Localized.L(Resource.String.faq)
		};
		faqButton.Click += (_, _) => {
			// Dismissing first means the prompt is gone when the user comes back. The state-loss
			// variant does not throw if the host has already saved its state.
			DismissAllowingStateLoss();
			Tools.LaunchUri("https://vendor.example/faq?app=" + AppInfo.Name);
		};
		// A MatchParent width lets each button span the dialog, so its whole row can be tapped.
		root.AddView(faqButton, new LinearLayout.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.WrapContent));

		MaterialButton feedbackButton = new MaterialButton(this.Context, null, formStyle) {
			Icon = this.Context.GetDrawable(Resource.Drawable.ic_feedback),
			Text = Localized.L(Resource.String.submit_feedback)
		};
		feedbackButton.Click += (_, _) => {
			DismissAllowingStateLoss();
			Tools.LaunchUri("https://vendor.example/feedback?app=" + AppInfo.Name);
		};
		root.AddView(feedbackButton, new LinearLayout.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.WrapContent));

		MaterialButton reportButton = new MaterialButton(this.Context, null, formStyle) {
			Icon = this.Context.GetDrawable(Resource.Drawable.ic_bug_report),
			Text = Localized.L(Resource.String.report_bug)
		};
		reportButton.Click += (_, _) => {
			DismissAllowingStateLoss();
			Tools.LaunchUri("https://vendor.example/reportbug?app=" + AppInfo.Name);
		};
		root.AddView(reportButton, new LinearLayout.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.WrapContent));

		MaterialButton updateButton = new MaterialButton(this.Context, null, formStyle) {
			Icon = this.Context.GetDrawable(Resource.Drawable.ic_arrow_circle_up),
			Text = Localized.L(Resource.String.check_for_update)
		};
		updateButton.Click += (_, _) => {
			DismissAllowingStateLoss();
			Tools.GoToAppUpdates(false);
		};
		root.AddView(updateButton, new LinearLayout.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.WrapContent));

		MaterialButton mailButton = new MaterialButton(this.Context, null, formStyle) {
			Icon = this.Context.GetDrawable(Resource.Drawable.ic_mail),
			Text = Localized.L(Resource.String.send_mail)
		};
		mailButton.Click += (_, _) => {
			DismissAllowingStateLoss();
			Email.SendFeedbackMail();
		};
		root.AddView(mailButton, new LinearLayout.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.WrapContent));

		// The dialog's only own button is a positive one labelled cancel. The buttons above close
		// it themselves.
		return Tools.SetPositiveButton(new MaterialAlertDialogBuilder(this.Activity!).SetTitle(Resource.String.send_mail), Resource.String.cancel).SetView(scrollView).Create();
	}
}
