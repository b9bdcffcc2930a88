using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography;
using AndroidX.Fragment.App;
using MeltaRo;
using SQLite;
using Xamarin.Auth;

namespace Diarium;

/// <summary>
/// Runs the cloud sync with the provider of Settings.SyncMode, one run at a time: the foreground
/// runs started from the settings, and the periodic check while the app is closed. Also the shared
/// ends of a run (finished, error dialogs), the login reset and the decryption of downloads.
/// </summary>
static class SyncManager
{
	const int MaxDecryptAttempts = 3;

	static readonly object runLock = new();
	static Task<SyncResult> running;

	/// <summary>The host of the run in progress; null when no sync runs.</summary>
	public static SyncFeedbackHost SyncFeedbackHost { get; private set; }

	/// <summary>
	/// Syncs now. syncStatus is a status just read (the periodic check passes its own), null to
	/// read it; background runs ask nothing and show no dialogs. A call while a run is in progress
	/// joins that run. Cloud sync is a Pro feature.
	/// </summary>
	public static Task<SyncResult> Sync(CloudSyncStatus syncStatus = null, bool background = false)
	{
		lock (runLock)
		{
			if (running is { IsCompleted: false })
				return running;
			return running = Run(syncStatus, background);
		}
	}

	static async Task<SyncResult> Run(CloudSyncStatus syncStatus, bool background)
	{
		if (!App.IsProVersion)
		{
			if (!background)
				IapHelper.ShowFeatureLockedPrompt();
			return SyncResult.Failed;
		}

		if (CreateHost(Settings.SyncMode) is not SyncFeedbackHost host)
			return SyncResult.NoChanges;

		host.UI = background ? null : CurrentScreen;
		SyncFeedbackHost = host;
		host.ShowMessage(Localized.L("Sync"), "");
		SyncBackgroundService.CheckForegroundService();
		try
		{
			return await host.Sync(syncStatus);
		}
		catch (Exception ex)
		{
			// The providers handle their own errors; this is what escapes them.
			HandleSyncException(host, ex);
			return SyncResult.Failed;
		}
		finally
		{
			SyncFeedbackHost = null;
			Helper.NotificationManager?.Cancel(JobSchedulerService.NotificationSyncId);
			// The service sees that no sync runs and stops itself.
			SyncBackgroundService.CheckForegroundService();
		}
	}

	/// <summary>
	/// The screen in front that dialogs can be shown on; null when there is none (a finishing
	/// screen can't show them any more).
	/// </summary>
	internal static FragmentActivity CurrentScreen =>
		new[] { Tools.RunningActivity, Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity }
			.OfType<FragmentActivity>()
			.FirstOrDefault(a => !a.IsFinishing && !a.IsDestroyed);

	/// <summary>The provider of a sync mode; null when syncing is off.</summary>
	static SyncFeedbackHost CreateHost(SyncMode mode)
	{
		return mode switch
		{
			SyncMode.OneDrive => new OneDriveHelper(),
			SyncMode.Google_Drive => new GoogleDriveHelper(),
			SyncMode.Dropbox => new DropboxHelper(),
			SyncMode.WebDAV => new WebDAVHelper(),
			SyncMode.iCloud => new ICloudHelper(),
			_ => null,
		};
	}

	/// <summary>
	/// The periodic check while the app is closed: when the cloud and this device differ, syncs in
	/// the background (AutoSync.Quick) or posts a notice once, which also tells when the sync needs
	/// the user (a missing login).
	/// </summary>
	public static async Task CheckSync()
	{
		if (Settings.SyncMode == SyncMode.Disabled || !App.IsProVersion || running is { IsCompleted: false })
			return;

		if (CreateHost(Settings.SyncMode) is not SyncFeedbackHost host)
			return;

		CloudSyncStatus status;
		try
		{
			status = await host.IsSynced();
		}
		catch (Exception ex)
		{
			// Offline or the cloud is not reachable: the next check tries again.
			ex.LogException("CheckSync");
			return;
		}
		finally
		{
			host.CancelSync();
		}

		if (status.SyncStatus == SyncStatus.Synced)
		{
			// The next difference gets its notice again.
			Settings.SyncNotificationShown = false;
			return;
		}

		if (status.SyncStatus != SyncStatus.NeedsAttention && Settings.AutoSync == AutoSync.Quick
			&& await Sync(status, background: true) != SyncResult.Failed)
			return;

		if (Settings.ShowSyncNotification && !Settings.SyncNotificationShown)
		{
			PeriodicTask.ShowSyncReminderNotification(status.SyncStatus);
			Settings.SyncNotificationShown = true;
		}
	}

	//----------- Ends of a run ------------

	/// <summary>
	/// The journal went up: the stamps of this upload become the synced ones (the local write time
	/// and the time the cloud file now carries).
	/// </summary>
	public static SyncResult UploadFinished(bool merge, CloudSyncStatus status, SyncFeedbackHost host)
	{
		host.SyncedTimestamp = status.DbLastWriteTime;
		host.SyncedTimestampCloud = status.AdjustedDbLastWriteTime;
		Finished(host, merge ? "SyncMerged" : "SyncUploaded", downloaded: merge);
		return merge ? SyncResult.Merged : SyncResult.Uploaded;
	}

	/// <summary>
	/// The cloud journal replaced the local one: the database's new write time and the cloud
	/// file's time become the synced ones.
	/// </summary>
	public static SyncResult DownloadFinished(CloudSyncStatus status, SyncFeedbackHost host)
	{
		host.SyncedTimestamp = File.GetLastWriteTimeUtc(App.DatabasePath);
		if (status.RemoteModified is DateTimeOffset remote)
			host.SyncedTimestampCloud = remote;
		Finished(host, "SyncDownloaded", downloaded: true);
		return SyncResult.Downloaded;
	}

	public static SyncResult NoActionFinished()
	{
		Settings.SyncNotificationShown = false;
		return SyncResult.NoChanges;
	}

	static void Finished(SyncFeedbackHost host, string message, bool downloaded)
	{
		DatabaseHelper.SaveSyncedCopy();
		Settings.SyncNotificationShown = false;
		if (downloaded)
			BaseWidget.UpdateWidgets();
		if (host.UI is not null)
			Tools.ShowToast(Localized.L(message), ToastLength.Short);
	}

	/// <summary>The text of the README put beside the synced files.</summary>
	public static byte[] GetReadmeBytes()
	{
		return Encoding.UTF8.GetBytes(Localized.L("SyncReadme"));
	}

	/// <summary>The notification of a running sync, showing its progress text.</summary>
	public static Notification GetNotification(string message)
	{
		Context context = Application.Context;
		Helper.EnsureNotificationChannel();
		return new AndroidX.Core.App.NotificationCompat.Builder(context, Helper.SyncNotificationChannelId)
			.SetContentTitle(Localized.L("cloud_sync"))
			.SetContentText(message)
			.SetSmallIcon(Resource.Drawable.ic_notification)
			.SetContentIntent(MainActivity.GetStackBuilder(context).GetPendingIntent(JobSchedulerService.NotificationSyncId, PendingIntentFlags.Immutable))
			.Build();
	}

	//----------- Decryption ------------

	/// <summary>
	/// Decrypts a downloaded file when asked to and it is encrypted; a plain file passes as it is.
	/// False asks the caller to download again after a pause: the signature did not match, as when
	/// another device is still writing the file; after MaxDecryptAttempts that fails for good.
	/// A journal encrypted with a key this device lacks, or a plain journal where this device
	/// encrypts, means the setup changed on another device: the setup is reset, so the next sync
	/// settles it again, and this one fails.
	/// </summary>
	public static bool TryDecryptIfNeeded(byte[] bytes, bool decrypt, string fileName, int attempt, SyncFeedbackHost host, bool isDatabase, out byte[] decrypted)
	{
		decrypted = bytes;
		if (!decrypt)
			return true;

		if (!SyncEncryption.IsEncrypted(bytes))
		{
			if (isDatabase && host.Encryption is { Mode: SyncEncryptionMode.CBCHMAC })
			{
				SyncEncryption.Reset();
				throw new CryptographicException(Localized.L("SyncEncryptionChanged"));
			}
			return true;
		}

		if (host.Encryption is not { Mode: SyncEncryptionMode.CBCHMAC } key || !SyncEncryption.HasSameSalt(bytes, key))
		{
			SyncEncryption.Reset();
			throw new CryptographicException(Localized.L("SyncEncryptionChanged"));
		}

		if (SyncEncryption.TryDecrypt(bytes, key, out decrypted))
			return true;

		if (attempt < MaxDecryptAttempts)
			return false;

		throw new CryptographicException(string.Format(Localized.L("SyncDecryptFailed"), fileName));
	}

	//----------- Errors ------------

	/// <summary>
	/// Tells the user what went wrong, by kind: nothing for a cancel, a short note when offline, a
	/// new login when the cloud refused the stored one, the service's own message for its errors,
	/// and the offer to write to the developer for anything else.
	/// </summary>
	public static void HandleSyncException(SyncFeedbackHost host, Exception ex)
	{
		switch (ex)
		{
			case SyncUserCancelException:
				return;
			case OperationCanceledException when host.CancelToken.IsCancellationRequested:
				return;
			case HttpRequestException { StatusCode: System.Net.HttpStatusCode.InsufficientStorage }:
				ShowInsufficientSpaceDialog(host);
				return;
			case HttpRequestException or SocketException or TimeoutException or OperationCanceledException:
				ex.LogException("Sync");
				ShowSyncErrorPopup(host, Localized.L("SyncNoConnection"), false);
				return;
			case CryptographicException:
				ShowSyncErrorPopup(host, ex.Message, true);
				return;
			case AuthException or OAuthException:
				ex.LogException("Sync");
				// The stored login is no good any more; the next sync signs in again.
				SecureStorage.Remove(host.CredentialsID);
				host.ClearCachedLogin();
				ShowSyncErrorPopup(host, Localized.L("SyncLoginExpired"), false);
				return;
			case SQLiteException or MigrationException:
				SendMailDialog(host, ex, Localized.L("SyncDatabaseError") + "\n" + ex.Message);
				return;
			case DropboxException { error_summary: string summary } when summary.Contains("insufficient_space"):
				ShowInsufficientSpaceDialog(host);
				return;
			case DropboxException or ICloudException:
			case not null when ex.GetType().IsGenericType && ex.GetType().GetGenericTypeDefinition() == typeof(SyncException<>):
				ex.LogException("Sync");
				ShowSyncErrorPopup(host, ex.Message, true);
				return;
			default:
				SendMailDialog(host, ex, ex?.Message);
				return;
		}
	}

	/// <summary>An error dialog (only for a run with a screen), with the sync FAQ when showFaq.</summary>
	public static void ShowSyncErrorPopup(SyncFeedbackHost host, string message, bool showFaq)
	{
		if (host?.UI is null)
			return;

		Tools.ShowDialog(Localized.L("OK"), null, message, Localized.L("SyncError"), null,
			showFaq ? Localized.L("faq") : null, showFaq ? App.LaunchSyncFAQ : null);
	}

	/// <summary>
	/// An error the app can't explain: logged and reported, and the user may send the details to
	/// the developer by mail.
	/// </summary>
	public static void SendMailDialog(SyncFeedbackHost host, Exception ex, string message)
	{
		ex.LogException("Sync", report: true);
		if (host?.UI is null)
			return;

		Tools.ShowDialog(Localized.L("send_mail"), Localized.L("Cancel"), message, Localized.L("SyncError"),
			() => Tools.SendMail("Sync error Diarium (Android - v" + Tools.AppVersion + ")", message + "\n\n" + ex),
			Localized.L("faq"), App.LaunchSyncFAQ);
	}

	public static void ShowInsufficientSpaceDialog(SyncFeedbackHost host)
	{
		ShowSyncErrorPopup(host, Localized.L("SyncInsufficientSpace"), true);
	}

	//----------- Login ------------

	/// <summary>
	/// Signs out of the cloud: the stored login of the current provider is removed, its synced
	/// timestamps forgotten (the next login may be another account) and syncing turned off, as the
	/// settings list then shows.
	/// </summary>
	public static void ClearCachedAuthToken()
	{
		if (CreateHost(Settings.SyncMode) is SyncFeedbackHost host)
		{
			SecureStorage.Remove(host.CredentialsID);
			host.ClearCachedLogin();
			host.ResetSyncedTimestamps();
		}
		Settings.SyncMode = SyncMode.Disabled;
	}

	/// <summary>Whether a login is stored that ClearCachedAuthToken would remove.</summary>
	public static bool CanClearCachedAuthToken()
	{
		return CreateHost(Settings.SyncMode) is SyncFeedbackHost host && SecureStorage.Get(host.CredentialsID) != null;
	}
}
