/*
 * Shows a dialog with five cloud-provider buttons. A tap on any of them closes the dialog, stores
 * the matching SyncMode in Settings and starts a sync. Cancel does nothing and FAQ opens the sync
 * FAQ.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Google.Android.Material.Dialog;

namespace Diarium
{
	sealed class ChooseCloudDialog : DialogFragment
	{
		public override Android.App.Dialog OnCreateDialog(Android.OS.Bundle savedInstanceState)
		{
			var view = LayoutInflater.From(Activity).Inflate(Resource.Layout.cloud_sync, null);
			// All five buttons share Btn_Click, which tells them apart by their view Id.
			view.FindViewById<Button>(Resource.Id.btnOneDrive).Click += Btn_Click;
			view.FindViewById<Button>(Resource.Id.btnGoogleDrive).Click += Btn_Click;
			view.FindViewById<Button>(Resource.Id.btnDropbox).Click += Btn_Click;
			view.FindViewById<Button>(Resource.Id.btnWebDAV).Click += Btn_Click;
			view.FindViewById<Button>(Resource.Id.btnICloud).Click += Btn_Click;

			return new MaterialAlertDialogBuilder(Activity)
				.SetTitle(Resource.String.cloud_sync)
				.SetView(view)
				.SetNegativeButton(Resource.String.cancel, (_, _) => { })
				.SetNeutralButton(Resource.String.faq, (_, _) => App.LaunchSyncFAQ())
				.Create();
		}

		/// <summary>
		/// As an event handler this is async void, so nothing awaits the sync it starts.
		/// </summary>
		private async void Btn_Click(object sender, EventArgs e)
		{
			// Dismissing before the switch means the dialog is closed even when an unmatched Id
			// makes the switch throw.
			DismissAllowingStateLoss();
			Settings.SyncMode = (sender as Button)!.Id switch
			{
				Resource.Id.btnOneDrive => SyncMode.OneDrive,
				Resource.Id.btnGoogleDrive => SyncMode.Google_Drive,
				Resource.Id.btnDropbox => SyncMode.Dropbox,
				Resource.Id.btnWebDAV => SyncMode.WebDAV,
				Resource.Id.btnICloud => SyncMode.iCloud,
				_ => throw new Exception("unknown sync mode")
			};
			// The sync starts only after SyncMode has been stored.
			await SyncManager.Sync();
		}
	}
}
