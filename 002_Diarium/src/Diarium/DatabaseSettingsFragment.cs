/*
 * Builds the database settings screen by binding the sync mode and auto-sync lists to Settings and
 * wiring the import, export, reset, migration, statistics and login-reset entries. Import copies a
 * picked file over the backup path on a worker thread and then tests the database. Export either
 * writes the database to a location the user picks or shares it through the file provider.
 * TrySetCloudUser refreshes the auto-sync and reset-login preferences after each change to sync
 * state, so all three preference fields must be assigned before its first call.
 */
using Android.Content;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AndroidX.Preference;
using Google.Android.Material.Dialog;
using MeltaRo;
using Java.IO;
using Android.Net;
using static Android.Preferences.Preference;
using Android.Content.Res;
using static AndroidX.Activity.Result.Contract.ActivityResultContracts;
using Android.Widget;
using AndroidX.Activity.Result;

namespace Diarium;

sealed class DatabaseSettingsFragment : BaseSettingsFragment
{
	ActivityResultLauncher pickFileLauncher, createFileLauncher;
	ListPreference autoSyncPref;
	ListPreference syncModePref;
	Preference resetLoginPref;

	public override void OnCreatePreferences(Android.OS.Bundle? savedInstanceState, string rootKey)
	{
		AddPreferencesFromResource(Resource.Xml.database_preferences);

		// sync mode selected
		syncModePref = (FindPreference("pref_sync_mode") as ListPreference)!;
		// The list index is the enum's integer value plus one, so a SyncMode of 0 selects the
		// second entry and index 0 pairs with the value -1.
		syncModePref.SetValueIndex((int)Settings.SyncMode + 1);
		syncModePref.PreferenceChange += async (_, e) =>
		{
			// The cloud user is cleared first so that TrySetCloudUser shows an empty re-login
			// summary until a user is known again.
			Settings.CloudUser = null;
			Settings.SyncMode = (SyncMode)int.Parse((string)e.NewValue!);
			TrySetCloudUser();
			if (Settings.SyncMode == SyncMode.Disabled)
				return;
			// Without the pro version the mode is put back to Disabled, and Handled = false
			// rejects the change so the list keeps its previous value.
			if (!App.IsProVersion)
			{
				IapHelper.ShowFeatureLockedPrompt();
				Settings.SyncMode = SyncMode.Disabled;
				e.Handled = false;
				return;
			}

			// sync right away
			syncModePref.Enabled = false;
			await SyncManager.Sync(null, false);
			try
			{
				// The index is read back from Settings to show whatever SyncMode holds after the
				// sync; the views may be disposed by then, hence the catch.
				syncModePref.SetValueIndex((int)Settings.SyncMode + 1);
				syncModePref.Enabled = true;
				TrySetCloudUser();
			}
			catch (ObjectDisposedException)
			{ // activity is gone, doesn't matter
			}
		};

		autoSyncPref = (FindPreference("pref_autoSync") as ListPreference)!;
		// AutoSync is kept in the list as its integer value in string form and parsed back on
		// change.
		autoSyncPref.Value = ((int)Settings.AutoSync).ToString();
		autoSyncPref.PreferenceChange += (_, e) => Settings.AutoSync = (AutoSync)int.Parse((string)e.NewValue!);

		pickFileLauncher = RegisterForActivityResult(new GetContent(), new ContentResultCallback(async uri =>
		{
			MyProgressDialog.Show(ChildFragmentManager, Localized.L(Resource.String.Importing), -1);
			try
			{
				await Task.Run(() =>
				{
					// The content URI is opened read-only on a thread-pool thread, and its bytes
					// overwrite the file at App.DatabaseBackupPath.
					using var uriStream = global::Android.App.Application.Context.ContentResolver!.OpenAssetFileDescriptor(uri!, "r")!;
					using var input = new Java.IO.FileInputStream(uriStream.FileDescriptor);
					using var output = new FileOutputStream(App.DatabaseBackupPath);
					// EPERM here means output is sandboxed, but could be fixed?! https://stackoverflow.com/q/24171470/3738349
					// EBADF here seems to happen with any writeable file (e.g. a new file which was not yet written to)
					// https://stackoverflow.com/questions/7243500/fileoutputstream-ebadf-bad-file-number-writebytes
					// “EBADF almost(?) always means you've got a bug somewhere: either you're calling some native code
					// with a closed FileOutputStream or a bogus file descriptor [...].” :-/
					input.CopyTo(output);
					uriStream.Close();
				});
				// TestDatabase runs after the copy, so a copy failure and a failed check both
				// reach the same catch.
				DatabaseHelper.TestDatabase();
			}
			catch (Exception ex)
			{
				// A file name ending in "_database" gets a specific hint instead of the toast with
				// the exception message.
				var fileName = Helper.GetFileName(uri, out var _, out var __);
				if (fileName.EndsWith("_database"))
					Tools.ShowInfoDialog("This file seems to have been created by the Cloud Sync. To import your journal back into the app, please re-enable syncing and log in with your Cloud storage account.", Localized.L("Error"), null);
				else
					Tools.ShowToast(Localized.L(Resource.String.FailedToImport) + ": " + ex.Message, null, false);
			}
			finally
			{
				// The progress dialog is dismissed on success and on failure alike.
				MyProgressDialog.DismissDialog();
			}
		}));
		FindPreference("pref_import_diary")!.PreferenceClick += delegate
		{
			// The file picker opens only after the user confirms, because an import replaces the
			// diary.
			Tools.ShowDialog(Localized.L("Continue"), Localized.L("Cancel"), Localized.L("ReplaceDiaryConfirmation"), Localized.L("AreYouSure"), () =>
			{
				Tools.PickFile(pickFileLauncher, "*/*");
			});
		};

		createFileLauncher = RegisterForActivityResult(new StartActivityForResult(), new ActivityResultCallback(result =>
		{
			// Any result other than Ok, such as a cancel, writes nothing; on Ok, Data.Data is the
			// destination URI chosen by the user.
			if (result.ResultCode != (int)global::Android.App.Result.Ok)
				return;

			IOUtil.WriteToUrl(App.DatabasePath, result.Data!.Data!, () => Tools.ShowToast(Resource.String.DatabaseExported));
		}));
		FindPreference("pref_export_diary")!.PreferenceClick += delegate
		{
			Tools.SetNegativeButton(new MaterialAlertDialogBuilder(Activity!)
				.SetTitle(Resource.String.ExportDiary), Resource.String.Cancel
			).SetItems([Localized.L(Resource.String.ExportToFilesApp), Localized.L(Resource.String.Share)],
				(_, e) =>
				{
					// Item 0 saves through the document picker; item 1 shares the database via the
					// FileProvider authority "<package>.fileProvider" under the name
					// "Diarium.diary".
					if (e.Which == 0)
						Tools.SaveFile(createFileLauncher, "Diarium.diary");
					else
						Tools.ShareFile(FileProvider.GetUriForFile(Context!, Context!.PackageName + ".fileProvider", new(App.DatabasePath), "Diarium.diary")!);
				}).Show();
		};

		FindPreference("pref_reset_diary")!.PreferenceClick += delegate { Helper.ConfirmDatabaseReset(); };
		FindPreference("pref_migrate")!.PreferenceClick += delegate { Tools.ShowAllowStateLoss(new MigrationDialog(), ChildFragmentManager, "migrate"); };
		FindPreference("pref_statistics")!.PreferenceClick += delegate { StartActivity(new(Activity!, typeof(StatisticsActivity))); };
		resetLoginPref = FindPreference("pref_resetLogin")!;
		resetLoginPref.PreferenceClick += delegate
		{
			SyncManager.ClearCachedAuthToken();
			Tools.ShowToast(Resource.String.LoginHasBeenReset);
			// SetValueIndex does not raise PreferenceChange, so only the shown entry changes here
			// and Settings.SyncMode is not written.
			syncModePref.SetValueIndex(0);
			TrySetCloudUser();
		};
		TrySetCloudUser();
	}

	/// <summary>
	/// Auto-sync is visible only while sync is enabled, and the reset-login entry only when a
	/// cached token can be cleared. The summary names CloudUser only when sync is enabled and a
	/// user is set; otherwise it is empty.
	/// </summary>
	void TrySetCloudUser()
	{
		autoSyncPref.Visible = Settings.SyncMode != SyncMode.Disabled;
		resetLoginPref.Visible = SyncManager.CanClearCachedAuthToken();
		var syncing = Settings.SyncMode != SyncMode.Disabled && Settings.CloudUser != null;
		resetLoginPref.Summary = syncing ? string.Format(Localized.L(Resource.String.PleaseReLoginWith), Settings.CloudUser) : "";
	}
}
