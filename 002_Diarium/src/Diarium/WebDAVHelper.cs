/*
 * Synchronizes the local database and its media files with a WebDAV server. Sync loads stored
 * credentials or asks for them, ensures the shared client, reads remote status, then uploads or
 * downloads. A needed merge makes it call itself with the opposite action, passing along the
 * status and the pending remote media list so neither is fetched twice. Remote freshness comes
 * from a custom DIA: property holding the local write time, with the server's last-modified date
 * as fallback. Media are compared as sets of names, read from a media index file or else from a
 * folder listing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using MeltaRo;

namespace Diarium;

sealed class WebDAVHelper : SyncFeedbackHost
{
	public const string UserName = "WebDAV";
	const string ModifiedDateCustomProperty = "clientModifiedDate";

	/// <summary>
	/// Static, so every instance shares one client; EnsureClient keeps an existing one, so it
	/// changes only after the login path nulls it.
	/// </summary>
	static WebDavClient client;

	protected override string SyncedTimestamp_Key => "syncedDatabaseTimestampWebDAV";
	protected override string SyncedTimestampCloud_Key => "syncedDatabaseTimestampCloudWebDAV";

	public override string CredentialsID => UserName;

	protected override string Folder => "Diarium/";

	public override Task<SyncResult> Sync(CloudSyncStatus syncStatus)
	{
		return Sync(SyncAction.None, syncStatus: syncStatus);
	}

	/// <summary>
	/// The two semaphores bound concurrent transfers: at most 4 media uploads, and at most 8
	/// deletions or downloads per call.
	/// </summary>
	async Task<SyncResult> Sync(SyncAction syncAction = SyncAction.None, bool merge = false, Task<List<string>> remoteMediaCache = null, CloudSyncStatus syncStatus = null)
	{
		using SemaphoreSlim semaphore = new(8);
		using SemaphoreSlim uploadSemaphore = new(4);

		WebDavCredentials credentials = null;
		bool login = false;

		try
		{
			// Stored credentials skip the prompt; otherwise the old static client is dropped so
			// one built from the new credentials replaces it.
			if (SecureStorage.Get(UserName) is String st)
				credentials = JsonSerializer.Deserialize<WebDavCredentials>(st, WebDavJsonContext.Default.WebDavCredentials);
			else
			{
				client?.Dispose();
				client = null;

				if (UI is null)
				{
					return SyncResult.Failed;
				}

				login = true;
				credentials = await WebDAV.GetCredentials(CancelToken);

				if (credentials is null || string.IsNullOrWhiteSpace(credentials.URL))
				{
					Settings.SyncMode = SyncMode.Disabled;
					return SyncResult.Failed;
				}

				SecureStorage.Set(UserName, JsonSerializer.Serialize(credentials, WebDavJsonContext.Default.WebDavCredentials));
			}

			Settings.CloudUser ??= credentials.Username;

			EnsureClient(credentials);

			ShowMessage(Localized.L("DownloadingFileInfo"), "");

			// A status passed in by a recursive call is reused; otherwise it is read from the
			// server.
			CloudSyncStatus status = syncStatus ?? await GetSyncStatus();

			// When the password prompt yields a task, its result ends this sync; null lets sync go
			// on.
			if (await PromptForPasswordTask(status, () => DownloadFile(FileName_v5, decrypt: false), MigrateToV5) is Task<SyncResult> promptResult)
				return await promptResult;

			//----------- The situation may have changed after password prompting ------------
			if (!status.HasRemoteFile)
			{
				await client.EnsureFolderCreated(Folder, CancelToken);
				await client.EnsureFolderCreated(MediaFolder, CancelToken);
			}

			// Started now but awaited later, so listing remote media overlaps preparing the
			// upload; a task handed in by the calling Sync is reused.
			Task<List<string>> getRemoteMediaTask = remoteMediaCache ?? GetRemoteMedia();

			//----------- Upload if needed ------------

			if (syncAction != SyncAction.Download && (syncAction == SyncAction.Upload || status.SyncStatus == SyncStatus.UploadPending))
			{
				// With merge already true this check is skipped, so the download-and-merge round
				// trip it starts can't set off another.
				if (!merge && NeedsMergeOnUpload(status))
				{
					return await Sync(SyncAction.Download, merge: true, remoteMediaCache: getRemoteMediaTask, status);
				}

				ShowMessage(Localized.L("DownloadingMediaInfo"), "");

				// Upload
				(byte[] encryptedBytes, var localMedia) = await GetEncryptedDatabase();

				// Get the changed Media and zip it
				var remote = await getRemoteMediaTask;
				// Set differences by name: local {a, b} against remote {b, c} uploads a and
				// deletes c.
				var dataToUpload = localMedia.Except(remote).ToList();
				var mediaToDelete = remote.Except(localMedia).ToList();

				if (dataToUpload.Count > 0)
				{
					var uploadTasks = new List<Task>();
					int uploaded = 0;
					bool error = false;
					UpdateUploadedMediaProgress(0, dataToUpload.Count);
					foreach (var media in DatabaseHelper.GetMediaToUpload(dataToUpload))
					{
						// Waiting before spawning caps running uploads; each task frees its permit
						// in finally. After a failure or cancellation no new task starts, and
						// WhenAll rethrows the failure.
						await uploadSemaphore.WaitAsync();
						if (error)
							break;

						if (CancelToken.IsCancellationRequested)
							break;

						uploadTasks.Add(Task.Run(async () =>
						{
							try
							{
								var encrypted = SyncEncryption.Encrypt(media.Data!, this);
								await UploadFile(MediaFolder + media.DiaryMediaId.ToString(), encrypted).ConfigureAwait(false);
							}
							catch
							{
								error = true;
								throw;
							}
							finally
							{
								uploadSemaphore.Release();
							}
							UpdateUploadedMediaProgress(++uploaded, dataToUpload.Count);
						}));
					}
					await Task.WhenAll(uploadTasks);
					// A loop stopped by cancellation would otherwise fall through to the database
					// upload.
					CancelToken.ThrowIfCancellationRequested();
				}

				ShowMessage(Localized.L("UploadingDatabase"), "");
				var uploadFileTask = UploadFile(FileName, encryptedBytes);
				// The media index is rewritten unless it is in use and no media were added or
				// removed.
				var uploadMediaIndexTask = (UseMediaIndex && dataToUpload.Count == 0 && mediaToDelete.Count == 0)
					? Task.CompletedTask
					: UploadFile(MediaIndexFileName, await GetCompressedMediaIndex(localMedia));
				// The readme goes up only when the server held no database before.
				var readmeTask = status.HasRemoteFile
					? Task.CompletedTask
					: UploadFile(ReadmeFileName, SyncManager.GetReadmeBytes());
				await Task.WhenAll(uploadFileTask, uploadMediaIndexTask, readmeTask);

				// Remote media are deleted only after the new database and index are uploaded.
				if (mediaToDelete.Count > 0)
				{
					var uploadTasks = new List<Task>();
					int deleted = 0;
					bool error = false;
					UpdateDeletedMediaProgress(0, mediaToDelete.Count);
					foreach (var media in mediaToDelete)
					{
						await semaphore.WaitAsync();
						if (error)
							break;

						if (CancelToken.IsCancellationRequested)
							break;

						uploadTasks.Add(Task.Run(async () =>
						{
							try
							{
								await DeleteFile(MediaFolder + media).ConfigureAwait(false);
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
							UpdateDeletedMediaProgress(++deleted, mediaToDelete.Count);
						}));
					}
					await Task.WhenAll(uploadTasks);
					CancelToken.ThrowIfCancellationRequested();
				}

				// Update date which our client uses for checking sync status,
				// since file creation date on server is modification date of the server file,
				// which will always be just after client:s file upload date.

				var dateString = status.AdjustedDbLastWriteTime.ToString("o");

				// Stores the NTP-adjusted local write time in round-trip format as a DIA:
				// property, which GetSyncStatus prefers to the server's own modification time.
				var modifiedPropertyStatuses = await client.Proppatch(
					FileName,
					new Dictionary<XName, string>
					{
						{ XName.Get(ModifiedDateCustomProperty, "DIA:"), dateString }
					},
					CancelToken);

				// Our client uses use the date already. In case "proppatch" failed,
				// update the file date instead – which will be exactly same as our custom date property.
				if (!modifiedPropertyStatuses.Any(x => x.IsSuccessful))
				{
					// No property was set, so the local write time is moved to match the server:
					// server 12:00:05 with a +3 s offset sets local 12:00:02, whose adjusted time
					// equals the remote one and so isn't seen as newer.
					var file = await GetRemoteFile();
					status.DbLastWriteTime = file.LastModifiedDate - status.NtpOffset;
					File.SetLastWriteTimeUtc(App.DatabasePath, status.DbLastWriteTime.UtcDateTime);
				}

				return SyncManager.UploadFinished(merge, status, this);
			}

			//----------- Download if needed ------------

			if (syncAction == SyncAction.Download || status.SyncStatus == SyncStatus.DownloadPending)
			{
				ShowMessage(Localized.L("DownloadingDatabase"), "");

				byte[] bytes = await DownloadFile(FileName);

				// Null means the remote file vanished (404), so this call becomes an upload,
				// keeping the status and media list.
				if (bytes is null) // files get deleted while trying to download
					return await Sync(SyncAction.Upload, merge, remoteMediaCache: getRemoteMediaTask, syncStatus: status);

				merge = merge || NeedsMergeOnDownload(status);

				// The helper decides the final merge flag and calls back here for the media to
				// fetch and to delete the remote media index.
				merge = await DatabaseHelper.ApplyDownloadedDatabaseAsync(bytes, this, merge, async (addMedia, toDownload) =>
				{
					var downloadTasks = new List<Task>();
					bool error = false;
					foreach (var media in toDownload)
					{
						await semaphore.WaitAsync().ConfigureAwait(false);
						if (error)
							break;

						if (CancelToken.IsCancellationRequested)
							break;

						downloadTasks.Add(Task.Run(async () =>
						{
							try
							{
								// Each file is decrypted by DownloadFile and handed to addMedia;
								// up to 8 run at once.
								media.Data = await DownloadFile(MediaFolder + media.DiaryMediaId.ToString()).ConfigureAwait(false);
								addMedia(media);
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
					await Task.WhenAll(downloadTasks).ConfigureAwait(false);
					CancelToken.ThrowIfCancellationRequested();
				}, () => DeleteFile(MediaIndexFileName)
				);

				// The merged database is re-stamped and uploaded with merge true, so the upload
				// branch asks for no further merge.
				if (merge)
				{
					//prepare for upload of this merged database
					status.UpdateDbLastWriteTimeAfterMerge();
					return await Sync(SyncAction.Upload, merge: true, remoteMediaCache: getRemoteMediaTask, status);
				}
				else
				{
					return SyncManager.DownloadFinished(status, this);
				}
			}

			return SyncManager.NoActionFinished();
		}
		catch (Exception ex)
		{
			// Insufficient storage gets its own dialog; any other WebDAV status is reported with
			// its numeric code.
			if (ex is WebDavException wE)
			{
				if (wE.StatusCode == System.Net.HttpStatusCode.InsufficientStorage)
				{
					SyncManager.ShowInsufficientSpaceDialog(this);
				}
				else
				{
					SyncManager.SendMailDialog(this, ex, $"The server returned error \"{(int)wE.StatusCode}: {wE.StatusCode}\". " + $"Please make sure you entered the correct URL & login credentials and the specified server supports WebDAV.");
				}
			}
			else if (ex is UriFormatException)
			{
				SyncManager.ShowSyncErrorPopup(this, "You have entered an invalid URL (" + credentials.URL + "). Please try again.", false);
			}
			else
			{
				SyncManager.HandleSyncException(this, ex);
			}

			// When the credentials were entered during this call, the cached auth token is cleared
			// too.
			if (login)
				SyncManager.ClearCachedAuthToken();

			return SyncResult.Failed;
		}
		finally
		{
			CancelSync();
		}
	}

	Task UploadFile(string path, byte[] data)
	{
		return client.PutFile(path, data, CancelToken);
	}

	async Task<List<string>> GetRemoteMedia()
	{
		// The index is fetched with decrypt false; if it's missing or unreadable, UseMediaIndex is
		// switched off and the media folder is listed instead.
		if (UseMediaIndex &&
			await DownloadFile(MediaIndexFileName, decrypt: false).ConfigureAwait(false) is byte[] b &&
			SyncFeedbackHost.GetMediaIndex<List<string>>(b, AppJsonContext.Default.ListString) is List<string> list)
		{
			return list;
		}

		//in case we weren't able to read the media index, assume none is available
		UseMediaIndex = false;

		try
		{
			var files = await client.Propfind(MediaFolder, new XName[] { XName.Get("resourcetype", "DAV:") }, CancelToken).ConfigureAwait(false);
			// Keeps non-folder entries and takes the last path segment of each href as the media
			// id.
			return files.Where(x => !x.IsCollection).Select(x => Path.GetFileName(x.Href)).ToList();
		}
		catch (WebDavException wE) when (wE.StatusCode == System.Net.HttpStatusCode.NotFound)
		{
			// A missing media folder is created, but the 404 is still rethrown, so the awaiting
			// sync fails this time.
			await client.EnsureFolderCreated(MediaFolder, CancelToken).ConfigureAwait(false);
			throw;
		}
	}

	async Task DeleteFile(string path)
	{
		try
		{
			// A 404 counts as already deleted, so deleting a missing file succeeds.
			await client.Delete(path, CancelToken).ConfigureAwait(false);
		}
		catch (WebDavException wE) when (wE.StatusCode == System.Net.HttpStatusCode.NotFound)
		{ }
	}

	async Task<byte[]> DownloadFile(string fileName, bool decrypt = true, int attempt = 1)
	{
		try
		{
			if (SyncManager.TryDecryptIfNeeded(
				await client.GetFileAsBytes(fileName, CancelToken).ConfigureAwait(false),
				decrypt, fileName, attempt, this, fileName == FileName, out byte[] decrypted))
			{
				return decrypted;
			}

			// If TryDecryptIfNeeded reports failure, retries after a growing delay: 1 s after the
			// first attempt, 2 s after the second, and so on.
			await Task.Delay(1000 * attempt, CancelToken).ConfigureAwait(false);

			return await DownloadFile(fileName, decrypt, attempt + 1).ConfigureAwait(false);
		}
		catch (WebDavException wE) when (wE.StatusCode == System.Net.HttpStatusCode.NotFound)
		{
			return null;
		}
	}

	public override Task<CloudSyncStatus> IsSynced()
	{
		// Without stored credentials there's no client to query, so the result is NeedsAttention.
		if (SecureStorage.Get(UserName) is not string st)
			return CloudSyncStatus.NeedsAttention;

		EnsureClient(JsonSerializer.Deserialize<WebDavCredentials>(st, WebDavJsonContext.Default.WebDavCredentials));

		return GetSyncStatus();
	}

	Task MigrateToV5()
	{
		return DeleteFile(Folder);
	}

	static void EnsureClient(WebDavCredentials credentials)
	{
		if (client is null)
		{
			client = new WebDavClient(credentials);
		}
	}

	async Task<CloudSyncStatus> GetSyncStatus()
	{
		var (resource, ntp) = await GetFileAndNtp(GetRemoteFile()).ConfigureAwait(false);

		// With no remote file, resource is null and so is remoteModified, which UpdateSyncStatus
		// reports as UploadPending.
		var remoteModifiedProperty = resource?.Properties
			.FirstOrDefault(x => x.Name.LocalName == ModifiedDateCustomProperty && x.Name.NamespaceName == "DIA:");

		DateTimeOffset? remoteModified = remoteModifiedProperty is not null
			? DateTimeOffset.ParseExact(remoteModifiedProperty.Value, "o", null) // custom property always has higher priority
			: resource?.LastModifiedDate;

		return new CloudSyncStatus(SyncStatus.Synced).UpdateSyncStatus(this, ntp, remoteModified);
	}

	Task<WebDavResource> GetRemoteFile()
	{
		return client.GetResource(
			FileName,
			new[] { XName.Get(ModifiedDateCustomProperty, "DIA:"), XName.Get("getlastmodified", "DAV:") },
			CancelToken);
	}
}
