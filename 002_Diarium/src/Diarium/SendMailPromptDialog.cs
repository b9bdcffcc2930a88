/*
 * Shows a feedback dialog whose six buttons share one click handler. The handler closes the
 * dialog, then by button id opens a support web page (forum, FAQ, ideas or bug report), the app
 * updates view, or a prefilled mail whose subject includes the app version. The only dialog button
 * is a positive one labeled Cancel that just closes the dialog.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Diarium;
using Google.Android.Material.Dialog;
using MeltaRo;

namespace Diarium
{
	public class SendMailPromptDialog : AndroidX.Fragment.App.DialogFragment
	{
		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			View view = LayoutInflater.From(Activity).Inflate(Resource.Layout.dialogSendMail, null);
			view.FindViewById<Button>(Resource.Id.btnForum).Click += Btn_Click;
			view.FindViewById<Button>(Resource.Id.btnFaq).Click += Btn_Click;
			view.FindViewById<Button>(Resource.Id.btnIdea).Click += Btn_Click;
			view.FindViewById<Button>(Resource.Id.btnChangelog).Click += Btn_Click;
			view.FindViewById<Button>(Resource.Id.btnContact).Click += Btn_Click;
			view.FindViewById<Button>(Resource.Id.btnBug).Click += Btn_Click;

			// Zero top and bottom insets remove the builder's default background margin above and
			// below the dialog.
			return new MaterialAlertDialogBuilder(Activity).SetBackgroundInsetTop(0).SetBackgroundInsetBottom(0)
				.SetTitle(Resource.String.WriteToDeveloper).SetPositiveButton(Resource.String.Cancel, (s, e) => { }).SetView(view).Create();
		}

		private void Btn_Click(object sender, EventArgs e)
		{
			Button btnMode = sender as Button;
			// Dismissing before the action, with state loss allowed, closes the dialog whichever
			// action follows.
			DismissAllowingStateLoss();

			if (btnMode.Id == Resource.Id.btnForum)
				Tools.LaunchUri("https://support.example/community?app=Diarium");
			else if (btnMode.Id == Resource.Id.btnFaq)
				Tools.LaunchUri("https://support.example/faq?app=Diarium");
			else if (btnMode.Id == Resource.Id.btnIdea)
				Tools.LaunchUri("https://support.example/feedback?app=Diarium");
			else if (btnMode.Id == Resource.Id.btnBug)
				Tools.LaunchUri("https://support.example/reportbug?app=Diarium");
			else if (btnMode.Id == Resource.Id.btnChangelog)
				Tools.GoToAppUpdates();
			else if (btnMode.Id == Resource.Id.btnContact)
				Tools.SendMail("Feedback Diarium (Android - v" + Tools.AppVersion + ")");
		}
	}
}
