using System.Threading;
using MeltaRo;

namespace Diarium;

/// <summary>
/// The sync run of the providers with a REST API and a sign-in (OneDrive, Google Drive, Dropbox,
/// iCloud), the same run WebDAVHelper makes: status, encryption setup, upload (merging first when
/// the cloud changed too) or download (merging when this device changed too), with the
/// attachments beside the journal. The providers give the file operations; paths are
/// relative to the app's place in the cloud ("Diarium/Media/ID").
/// </summary>
abstract class CloudStorageHelper : SyncFeedbackHost
{
	/// <summary>
	/// Makes sure a login is at hand: the stored one (refreshed when due), or a new sign-in when
	/// interactive. False when there is none and none may be asked for; a cancelled sign-in throws
	/// SyncUserCancelException.
	/// </summary>
	protected abstract Task<bool> EnsureLogin(bool interactive);

	/// <summary>The account name shown in the settings.</summary>
	protected abstract Task<string> GetUserName();

	/// <summary>The cloud journal's modified time (null when there is none); the provider keeps what it found in status.</summary>
	protected abstract Task<DateTimeOffset?> GetRemoteModified(CloudSyncStatus status);

	/// <summary>The file's bytes as stored; null when it does not exist.</summary>
	protected abstract Task<byte[]> Download(string path, CloudSyncStatus status);

	/// <summary>Writes the file (replacing it); modified, when given, is kept as the file's modified time.</summary>
	protected abstract Task Upload(string path, byte[] data, DateTimeOffset? modified, CloudSyncStatus status);

	/// <summary>Deletes a file, or a folder with all it holds; a missing one is fine.</summary>
	protected abstract Task Delete(string path, CloudSyncStatus status);

	/// <summary>The names of the files in MediaFolder.</summary>
	protected abstract Task<List<string>> ListMediaFolder(CloudSyncStatus status);

	/// <summary>Creates Folder and MediaFolder when missing.</summary>
	protected abstract Task EnsureFolders(CloudSyncStatus status);

	protected virtual CloudSyncStatus CreateStatus()
	{
		return new CloudSyncStatus(SyncStatus.Synced);
	}

	public override async Task<CloudSyncStatus> IsSynced()
	{
		if (!await EnsureLogin(false))
			return await CloudSyncStatus.NeedsAttention;

		return await GetSyncStatus();
	}

	async Task<CloudSyncStatus> GetSyncStatus()
	{
		CloudSyncStatus status = CreateStatus();
		var (remoteModified, ntp) = await GetFileAndNtp(GetRemoteModified(status)).ConfigureAwait(false);
		return status.UpdateSyncStatus(this, ntp, remoteModified);
	}

	public override Task<SyncResult> Sync(CloudSyncStatus syncStatus)
	{
		return Sync(SyncAction.None, syncStatus: syncStatus);
	}

	/// <summary>
	/// Recursive as WebDAVHelper's: an upload that needs a merge downloads with merge set, and a
	/// merged download uploads, passing the status and the remote media task along.
	/// </summary>
	async Task<SyncResult> Sync(SyncAction syncAction = SyncAction.None, bool merge = false, Task<List<string>> remoteMediaCache = null, CloudSyncStatus syncStatus = null)
	{
		using SemaphoreSlim semaphore = new(8);
		using SemaphoreSlim uploadSemaphore = new(4);

		try
		{
			bool loggedIn;
			try
			{
				loggedIn = await EnsureLogin(UI is not null);
			}
			catch (SyncUserCancelException)
			{
				// A cancelled sign-in turns syncing off rather than asking again on every run.
				Settings.SyncMode = SyncMode.Disabled;
				return SyncResult.Failed;
			}
			if (!loggedIn)
				return SyncResult.Failed;

			Settings.CloudUser ??= await GetUserName();

			ShowMessage(Localized.L("DownloadingFileInfo"), "");

			CloudSyncStatus status = syncStatus ?? await GetSyncStatus();

			if (await PromptForPasswordTask(status, () => DownloadFile(FileName_v5, status, decrypt: false), () => Delete(Folder, status)) is Task<SyncResult> promptResult)
				return await promptResult;

			await EnsureFolders(status);

			Task<List<string>> getRemoteMediaTask = remoteMediaCache ?? GetRemoteMedia(status);

			//----------- Upload if needed ------------

			if (syncAction != SyncAction.Download && (syncAction == SyncAction.Upload || status.SyncStatus == SyncStatus.UploadPending))
			{
				if (!merge && NeedsMergeOnUpload(status))
					return await Sync(SyncAction.Download, merge: true, remoteMediaCache: getRemoteMediaTask, status);

				ShowMessage(Localized.L("DownloadingMediaInfo"), "");

				(byte[] encryptedBytes, var localMedia) = await GetEncryptedDatabase();
				var remote = await getRemoteMediaTask;
				var dataToUpload = localMedia.Except(remote).ToList();
				var mediaToDelete = remote.Except(localMedia).ToList();

				if (dataToUpload.Count > 0)
				{
					int uploaded = 0;
					UpdateUploadedMediaProgress(0, dataToUpload.Count);
					await RunLimited(DatabaseHelper.GetMediaToUpload(dataToUpload), uploadSemaphore, async media =>
					{
						await Upload(MediaFolder + media.DiaryMediaId.ToString(), SyncEncryption.Encrypt(media.Data!, this), null, status).ConfigureAwait(false);
						UpdateUploadedMediaProgress(Interlocked.Increment(ref uploaded), dataToUpload.Count);
					});
				}

				ShowMessage(Localized.L("UploadingDatabase"), "");
				// The journal carries the adjusted local write time as its modified time, so the
				// next status compares like with like.
				await Upload(FileName, encryptedBytes, status.AdjustedDbLastWriteTime, status);
				if (!UseMediaIndex || dataToUpload.Count > 0 || mediaToDelete.Count > 0)
					await Upload(MediaIndexFileName, await GetCompressedMediaIndex(localMedia), null, status);
				if (!status.HasRemoteFile)
					await Upload(ReadmeFileName, SyncManager.GetReadmeBytes(), null, status);

				// Deleted only after the journal and index are up, so a failure leaves extra files,
				// not missing ones.
				if (mediaToDelete.Count > 0)
				{
					int deleted = 0;
					UpdateDeletedMediaProgress(0, mediaToDelete.Count);
					await RunLimited(mediaToDelete, semaphore, async media =>
					{
						await Delete(MediaFolder + media, status).ConfigureAwait(false);
						UpdateDeletedMediaProgress(Interlocked.Increment(ref deleted), mediaToDelete.Count);
					});
				}

				return SyncManager.UploadFinished(merge, status, this);
			}

			//----------- Download if needed ------------

			if (syncAction == SyncAction.Download || status.SyncStatus == SyncStatus.DownloadPending)
			{
				ShowMessage(Localized.L("DownloadingDatabase"), "");

				byte[] bytes = await DownloadFile(FileName, status);
				if (bytes is null)
					return await Sync(SyncAction.Upload, merge, remoteMediaCache: getRemoteMediaTask, syncStatus: status);

				merge = merge || NeedsMergeOnDownload(status);

				merge = await DatabaseHelper.ApplyDownloadedDatabaseAsync(bytes, this, merge,
					(addMedia, toDownload) => RunLimited(toDownload, semaphore, async media =>
					{
						media.Data = await DownloadFile(MediaFolder + media.DiaryMediaId.ToString(), status).ConfigureAwait(false);
						addMedia(media);
					}),
					() => Delete(MediaIndexFileName, status));

				if (merge)
				{
					status.UpdateDbLastWriteTimeAfterMerge();
					return await Sync(SyncAction.Upload, merge: true, remoteMediaCache: getRemoteMediaTask, status);
				}
				return SyncManager.DownloadFinished(status, this);
			}

			return SyncManager.NoActionFinished();
		}
		catch (Exception ex)
		{
			SyncManager.HandleSyncException(this, ex);
			return SyncResult.Failed;
		}
		finally
		{
			CancelSync();
		}
	}

	/// <summary>
	/// Runs the work for each item, as many at once as the semaphore allows; the first failure stops
	/// new ones and is thrown once the running ones are done.
	/// </summary>
	async Task RunLimited<T>(IEnumerable<T> items, SemaphoreSlim semaphore, Func<T, Task> work)
	{
		List<Task> tasks = [];
		bool error = false;
		foreach (T item in items)
		{
			await semaphore.WaitAsync().ConfigureAwait(false);
			if (error || CancelToken.IsCancellationRequested)
			{
				semaphore.Release();
				break;
			}

			tasks.Add(Task.Run(async () =>
			{
				try
				{
					await work(item).ConfigureAwait(false);
				}
				catch
				{
					error = true;
					throw;
				}
				finally
				{
					semaphore.Release();
				}
			}));
		}
		await Task.WhenAll(tasks).ConfigureAwait(false);
		CancelToken.ThrowIfCancellationRequested();
	}

	async Task<List<string>> GetRemoteMedia(CloudSyncStatus status)
	{
		if (UseMediaIndex &&
			await Download(MediaIndexFileName, status).ConfigureAwait(false) is byte[] b &&
			GetMediaIndex(b, AppJsonContext.Default.ListString) is List<string> list)
		{
			return list;
		}

		UseMediaIndex = false;
		return await ListMediaFolder(status).ConfigureAwait(false);
	}

	/// <summary>
	/// Downloads and decrypts; when decryption asks to retry, waits attempt seconds and tries again.
	/// Null when the file does not exist.
	/// </summary>
	async Task<byte[]> DownloadFile(string path, CloudSyncStatus status, bool decrypt = true, int attempt = 1)
	{
		byte[] bytes = await Download(path, status).ConfigureAwait(false);
		if (bytes is null)
			return null;

		if (SyncManager.TryDecryptIfNeeded(bytes, decrypt, path, attempt, this, path == FileName, out byte[] decrypted))
			return decrypted;

		await Task.Delay(1000 * attempt, CancelToken).ConfigureAwait(false);
		return await DownloadFile(path, status, decrypt, attempt + 1).ConfigureAwait(false);
	}
}
