using System.Net.Http;
using System.Text.Json.Serialization.Metadata;
using System.Threading;
using AndroidX.Fragment.App;
using MeltaRo;
using SQLite;

namespace Diarium;

/// <summary>
/// Base of the cloud providers. One instance serves one sync run: it holds the run's cancel token,
/// the screen it may ask on (UI, null in the background), the progress message and the encryption
/// key, and the parts all providers share: the remote file names, the journal package, the media
/// index, the merge decisions, the password prompt and the synced timestamps.
/// </summary>
abstract class SyncFeedbackHost
{
	readonly CancellationTokenSource cancelSource = new();

	/// <summary>Settings key of the local database write time at the last sync.</summary>
	protected abstract string SyncedTimestamp_Key { get; }
	/// <summary>Settings key of the cloud file's modified time at the last sync.</summary>
	protected abstract string SyncedTimestampCloud_Key { get; }

	/// <summary>The SecureStorage key the provider keeps its login under.</summary>
	public abstract string CredentialsID { get; }

	/// <summary>The app's folder in the cloud, ending in "/".</summary>
	protected abstract string Folder { get; }

	public abstract Task<SyncResult> Sync(CloudSyncStatus syncStatus);

	public abstract Task<CloudSyncStatus> IsSynced();

	/// <summary>The journal file of the encrypted sync format (v5).</summary>
	public string FileName_v5 => Folder + "Diarium_v5_database";
	/// <summary>The journal file the sync reads and writes.</summary>
	public string FileName => FileName_v5;
	/// <summary>The gzip-compressed JSON list of the attachment ids in the cloud.</summary>
	public string MediaIndexFileName => Folder + "Diarium_media_index";
	public string ReadmeFileName => Folder + "README.txt";
	/// <summary>One file per attachment, named by its id.</summary>
	public string MediaFolder => Folder + "Media/";

	/// <summary>
	/// Whether the media index is trusted for the list of cloud attachments; turned off when it
	/// could not be read, so the folder is listed and the index written anew.
	/// </summary>
	public bool UseMediaIndex { get; set; } = true;

	/// <summary>The screen to ask the user on; null for a background run, which never asks.</summary>
	public FragmentActivity UI { get; set; }

	/// <summary>The progress text of the run, shown in the sync notification.</summary>
	public string Message { get; private set; } = string.Empty;

	/// <summary>The key the files are encrypted with, set by PromptForPasswordTask.</summary>
	internal SyncEncryptionData Encryption { get; set; }

	public CancellationToken CancelToken => cancelSource.Token;

	/// <summary>Ends the run: whatever still waits on CancelToken stops.</summary>
	public void CancelSync()
	{
		try
		{
			cancelSource.Cancel();
		}
		catch (ObjectDisposedException)
		{
		}
	}

	public DateTimeOffset SyncedTimestamp
	{
		get => Settings.GetSetting<DateTimeOffset>(SyncedTimestamp_Key);
		set => Settings.SetSetting(SyncedTimestamp_Key, value);
	}

	public DateTimeOffset SyncedTimestampCloud
	{
		get => Settings.GetSetting<DateTimeOffset>(SyncedTimestampCloud_Key);
		set => Settings.SetSetting(SyncedTimestampCloud_Key, value);
	}

	/// <summary>
	/// Forgets the synced timestamps, so the next sync treats both sides as new (merging when both
	/// hold changes); used when the login is reset, as the next login may be another account.
	/// </summary>
	public void ResetSyncedTimestamps()
	{
		SyncedTimestamp = SyncedTimestampCloud = DateTimeOffset.MinValue.AddYears(1);
	}

	/// <summary>Drops a login the provider keeps in memory; the stored one is removed by the caller.</summary>
	public virtual void ClearCachedLogin()
	{
	}

	//----------- Progress ------------

	public void ShowMessage(string title, string detail)
	{
		Message = string.IsNullOrEmpty(detail) ? title : title + " " + detail;

		// Only the running sync owns the notification.
		if (SyncManager.SyncFeedbackHost == this)
			Helper.NotificationManager?.Notify(JobSchedulerService.NotificationSyncId, SyncManager.GetNotification(Message));
	}

	public void UpdateUploadedMediaProgress(int done, int total)
	{
		ShowMessage(Localized.L("UploadingMedia"), $"{done}/{total}");
	}

	public void UpdateDeletedMediaProgress(int done, int total)
	{
		ShowMessage(Localized.L("DeletingMedia"), $"{done}/{total}");
	}

	//----------- Files ------------

	/// <summary>
	/// The journal as it goes to the cloud: a copy of the local database without the attachment
	/// data (Migration.InitDatabaseForSync), gzip-compressed and encrypted; and the ids of all local
	/// attachments.
	/// </summary>
	public Task<(byte[], List<string>)> GetEncryptedDatabase()
	{
		return Task.Run(() =>
		{
			string path = Path.Combine(Application.Context.CacheDir!.AbsolutePath, "sync_upload.db");
			DeleteWithJournal(path);
			try
			{
				List<string> media;
				using (SQLiteConnection db = new(path))
				{
					Migration.InitDatabaseForSync(db);
					media = db.QueryScalars<string>("SELECT DiaryMediaId FROM Media");
				}

				CancelToken.ThrowIfCancellationRequested();
				return (SyncEncryption.Encrypt(Compress(File.ReadAllBytes(path)), this), media);
			}
			finally
			{
				DeleteWithJournal(path);
			}
		});
	}

	static void DeleteWithJournal(string path)
	{
		File.Delete(path);
		File.Delete(path + "-journal");
	}

	public Task<byte[]> GetCompressedMediaIndex(List<string> media)
	{
		return Task.Run(() => Compress(JsonSerializer.SerializeToUtf8Bytes(media, AppJsonContext.Default.ListString)));
	}

	/// <summary>
	/// Reads a media index (gzip-compressed JSON or plain JSON); null when it doesn't parse.
	/// </summary>
	public static T GetMediaIndex<T>(byte[] bytes, JsonTypeInfo<T> typeInfo) where T : class
	{
		try
		{
			if (bytes is [0x1F, 0x8B, ..])
			{
				using GZipStream gzip = new(new MemoryStream(bytes), CompressionMode.Decompress);
				return JsonSerializer.Deserialize(gzip, typeInfo);
			}
			return JsonSerializer.Deserialize(bytes, typeInfo);
		}
		catch (Exception ex) when (ex is JsonException or InvalidDataException)
		{
			return null;
		}
	}

	static byte[] Compress(byte[] bytes)
	{
		using MemoryStream output = new();
		using (GZipStream gzip = new(output, CompressionLevel.Optimal, leaveOpen: true))
			gzip.Write(bytes);
		return output.ToArray();
	}

	//----------- Time ------------

	static readonly object serverTimeLock = new();
	static DateTimeOffset? lastServerTime;
	static DateTimeOffset lastServerTimeReceived;

	/// <summary>
	/// Keeps the clock of the cloud's server as its answers tell it (the Date header); the
	/// providers' clients call this for each answer.
	/// </summary>
	internal static void NoteServerTime(HttpResponseMessage response)
	{
		if (response.Headers.Date is DateTimeOffset date)
		{
			lock (serverTimeLock)
			{
				lastServerTime = date;
				lastServerTimeReceived = DateTimeOffset.UtcNow;
			}
		}
	}

	/// <summary>
	/// Waits for the cloud file and gives the offset of the server's clock to this device's, read
	/// from the server's answer to that request (zero when the server gave no time or the clocks
	/// are less than a second apart, the Date header's precision).
	/// </summary>
	public async Task<(T, TimeSpan)> GetFileAndNtp<T>(Task<T> fileTask)
	{
		DateTimeOffset asked = DateTimeOffset.UtcNow.AddSeconds(-1);
		T file = await fileTask.ConfigureAwait(false);

		TimeSpan offset = TimeSpan.Zero;
		lock (serverTimeLock)
		{
			if (lastServerTime is DateTimeOffset server && lastServerTimeReceived >= asked)
			{
				// The header drops the fraction of the second, half a second on average.
				offset = server.AddSeconds(0.5) - lastServerTimeReceived;
				if (offset.Duration() < TimeSpan.FromSeconds(1))
					offset = TimeSpan.Zero;
			}
		}
		return (file, offset);
	}

	//----------- Merge decisions ------------

	/// <summary>Set by the user's answer when this device joins a cloud journal (see AskJoinAction).</summary>
	bool? joinMerge;

	/// <summary>
	/// The local journal changed since the last sync (by more than creating it): the same rule
	/// CloudSyncStatus uses for an upload.
	/// </summary>
	bool LocalChanged(CloudSyncStatus status)
	{
		return (status.DbLastWriteTime - Settings.NewDatabaseDate).Duration() > TimeSpan.FromSeconds(5)
			&& status.DbLastWriteTime.AddSeconds(-0.1) > SyncedTimestamp;
	}

	/// <summary>The cloud journal changed since the last sync: the rule CloudSyncStatus uses for a download.</summary>
	bool RemoteChanged(CloudSyncStatus status)
	{
		return status.RemoteModified is DateTimeOffset remote && remote.AddSeconds(-2) > SyncedTimestampCloud;
	}

	/// <summary>
	/// An upload is due but the cloud changed too, so its journal is downloaded and merged first.
	/// </summary>
	public bool NeedsMergeOnUpload(CloudSyncStatus status)
	{
		return joinMerge ?? RemoteChanged(status);
	}

	/// <summary>
	/// A download is due but this device changed too, so the download is merged into the local
	/// journal (and the result uploaded) instead of replacing it.
	/// </summary>
	public bool NeedsMergeOnDownload(CloudSyncStatus status)
	{
		return joinMerge ?? LocalChanged(status);
	}

	//----------- Encryption setup ------------

	/// <summary>
	/// Makes sure the encryption of the cloud journal is settled before files move. Once settled on
	/// this device (Settings.IsV5Sync with the key in SecureStorage) it only loads the key and gives
	/// null. Otherwise the v5 journal is downloaded as it is (downloadV5, null when there is none):
	/// an encrypted one needs its password, a plain one needs nothing, and without one the user
	/// chooses how to protect the journal and the cloud folder is emptied of an earlier sync's
	/// leftovers (migrateToV5). When this device holds its own entries and joins an existing cloud
	/// journal, the user chooses between merging and taking the cloud's journal.
	/// Gives the result the sync ends with when it must stop (cancelled, or no screen to ask on).
	/// </summary>
	public async Task<Task<SyncResult>> PromptForPasswordTask(CloudSyncStatus status, Func<Task<byte[]>> downloadV5, Func<Task> migrateToV5)
	{
		if (Encryption is not null)
			return null;

		if (Settings.IsV5Sync && SyncEncryption.Load() is SyncEncryptionData stored)
		{
			Encryption = stored;
			return null;
		}

		// A new setup (another cloud, login or encryption) shares no synced journal yet.
		File.Delete(DatabaseHelper.SyncedCopyPath);
		byte[] remote = await downloadV5();
		SyncEncryptionMode remoteMode = remote is null
			? SyncEncryptionMode.Unknown
			: SyncEncryption.IsEncrypted(remote) ? SyncEncryptionMode.CBCHMAC : SyncEncryptionMode.External;

		SyncEncryptionData data = remoteMode == SyncEncryptionMode.External ? new SyncEncryptionData { Mode = SyncEncryptionMode.External } : null;

		if (data is null || (remote is not null && LocalChanged(status)))
		{
			// Nobody to ask in the background: the run stops until the app is opened.
			if (UI is null)
				return Task.FromResult(SyncResult.Failed);

			try
			{
				data ??= await AskPassword(remoteMode, remote);

				if (remote is not null && LocalChanged(status))
				{
					joinMerge = await AskJoinAction();
					status.SyncStatus = SyncStatus.DownloadPending;
				}
			}
			catch (SyncUserCancelException)
			{
				// Cancelling the setup turns syncing off rather than asking again on every run.
				Settings.SyncMode = SyncMode.Disabled;
				return Task.FromResult(SyncResult.Failed);
			}
		}

		if (remote is null)
		{
			await migrateToV5();
			// Nothing is left in the cloud to compare with: this device's journal goes up.
			status.UpdateSyncStatus(this, status.NtpOffset, null);
		}

		SyncEncryption.Save(data);
		Settings.IsV5Sync = true;
		Settings.Enablee2ee = data.Mode == SyncEncryptionMode.CBCHMAC;
		Encryption = data;
		return null;
	}

	/// <summary>
	/// Asks with E2EEPasswordDialog until the answer gives a key: a new password (typed twice) when
	/// setting up, or the password that opens the cloud journal. Throws SyncUserCancelException when
	/// the user cancels.
	/// </summary>
	async Task<SyncEncryptionData> AskPassword(SyncEncryptionMode remoteMode, byte[] remote)
	{
		while (true)
		{
			E2EEPasswordResult result = await ShowDialog<E2EEPasswordResult>(tcs => new E2EEPasswordDialog { tcs = tcs, mode = remoteMode }, "e2ee");

			if (result.Mode == SyncEncryptionMode.External)
				return new SyncEncryptionData { Mode = SyncEncryptionMode.External };

			if (string.IsNullOrEmpty(result.Password))
			{
				Tools.ShowToast(Localized.L("PasswordEmpty"), ToastLength.Long);
			}
			else if (remoteMode == SyncEncryptionMode.Unknown)
			{
				if (result.Password == result.ConfirmPassword)
					return await Task.Run(() => SyncEncryption.CreateKey(result.Password));

				Tools.ShowToast(Localized.L("PasswordsDoNotMatch"), ToastLength.Long);
			}
			else
			{
				SyncEncryptionData key = await Task.Run(() => SyncEncryption.DeriveKey(result.Password, remote));
				if (SyncEncryption.TryDecrypt(remote, key, out _))
					return key;

				Tools.ShowToast(Localized.L("WrongSyncPassword"), ToastLength.Long);
			}
		}
	}

	/// <summary>
	/// Asks how to join a cloud journal while this device has entries of its own: true to merge
	/// both, false to replace this device's journal with the cloud's.
	/// </summary>
	async Task<bool> AskJoinAction()
	{
		int answer = await ShowDialog<int>(tcs => new SyncDialog(Localized.L("SyncJoinQuestion"),
			Resource.String.sync_merge, Resource.String.sync_use_cloud, Resource.String.cancel, result => tcs.TrySetResult(result)), "sync");

		return answer switch
		{
			0 => true,
			1 => false,
			_ => throw new SyncUserCancelException(),
		};
	}

	/// <summary>
	/// Asks which version to keep of the entries changed both here and in the cloud since the last
	/// sync: true for the cloud's. Without a screen nobody can answer, so the run stops.
	/// </summary>
	public async Task<bool> AskConflictAction(int count)
	{
		if (UI is null)
			throw new SyncUserCancelException();

		int answer = await ShowDialog<int>(tcs => new SyncDialog(string.Format(Localized.L("SyncConflictQuestion"), count),
			Resource.String.sync_keep_local, Resource.String.sync_keep_cloud, Resource.String.cancel, result => tcs.TrySetResult(result)), "sync");

		return answer switch
		{
			0 => false,
			1 => true,
			_ => throw new SyncUserCancelException(),
		};
	}

	/// <summary>Shows a dialog on UI and waits for the answer it puts into the task source.</summary>
	async Task<T> ShowDialog<T>(Func<TaskCompletionSource<T>, AndroidX.Fragment.App.DialogFragment> create, string tag)
	{
		TaskCompletionSource<T> tcs = new(TaskCreationOptions.RunContinuationsAsynchronously);
		FragmentActivity activity = UI;
		Tools.RunOnUiThread(() =>
		{
			try
			{
				// A screen that closed meanwhile can't ask any more.
				if (activity.IsFinishing || activity.IsDestroyed)
					throw new SyncUserCancelException();
				Tools.ShowAllowStateLoss(create(tcs), activity.SupportFragmentManager, tag);
			}
			catch (Exception ex)
			{
				tcs.TrySetException(ex);
			}
		});

		using CancellationTokenRegistration registration = CancelToken.Register(() => tcs.TrySetException(new SyncUserCancelException()));
		return await tcs.Task;
	}
}
