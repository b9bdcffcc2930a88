using System;
using System.IO;
using System.Threading.Tasks;

namespace Diarium;

class CloudSyncStatus
{
	public CloudSyncStatus(SyncStatus status = SyncStatus.Synced)
	{
		SyncStatus = status;
	}

	public static Task<CloudSyncStatus> NeedsAttention => Task.FromResult(new CloudSyncStatus(SyncStatus.NeedsAttention));

	/// <summary>
	/// Decides upload or download from three timestamps: remote modified, local write time shifted
	/// by the server offset, and the last synced stamps. Returns this same instance; status stays
	/// Synced when neither branch fires.
	/// </summary>
	public CloudSyncStatus UpdateSyncStatus(SyncFeedbackHost syncHost, TimeSpan ntpOffset, DateTimeOffset? remoteModified)
	{
		// MinValue is rejected as an unusable remote stamp; null is allowed and means there is no
		// remote file.
		if (remoteModified is DateTimeOffset file && (file == DateTimeOffset.MinValue))
			throw new Exception("invalid remoteModified value");

		RemoteModified = remoteModified;
		NtpOffset = ntpOffset;
		DbLastWriteTime = File.GetLastWriteTimeUtc(App.DatabasePath);

		// Upload when there is no remote file, or when the local file is newer by more than 2 s
		// and also differs from the new-database date by over 5 s and is past the last synced
		// stamp. Example: remote 10:00:00, adjusted local 10:00:03 uploads; 10:00:01 does not.
		if (remoteModified is not DateTimeOffset fileTime ||
			((fileTime.AddSeconds(2) < AdjustedDbLastWriteTime) &&
			((DbLastWriteTime - Settings.NewDatabaseDate).Duration() > TimeSpan.FromSeconds(5)) && //haven't changed any settings or created new entry out of sync
			(DbLastWriteTime.AddSeconds(-0.1) > syncHost.SyncedTimestamp))) //avoid file stamps close together causing sync issues due to time inaccuracies
		{
			SyncStatus = SyncStatus.UploadPending;
			return this;
		}

		// Download needs the remote stamp to beat the last cloud stamp by more than 2 s, so remote
		// 10:00:01 against a synced 10:00:00 stays Synced.
		if (remoteModified.Value.AddSeconds(-2) > syncHost.SyncedTimestampCloud) //avoid diff db files created at same time by diff devices colliding into each other as feedback loop
			SyncStatus = SyncStatus.DownloadPending;

		return this;
	}

	public bool HasRemoteFile => RemoteModified != null;

	/// Last modified as returned by Cloud service. This point in time is slightly off from the local recorded time due to lag in upload etc.
	public DateTimeOffset? RemoteModified { get; set; }
	/// Last local edit of database.
	public DateTimeOffset DbLastWriteTime { get; set; }

	public SyncStatus SyncStatus { get; set; }

	public TimeSpan NtpOffset { get; private set; }

	/// <summary>
	/// Timestamp of local db lag, but compensated for time offset with server.
	/// </summary>
	public DateTimeOffset AdjustedDbLastWriteTime => DbLastWriteTime + NtpOffset;

	/// <summary>
	/// Set this after a merge. When uploading, the database will get a new last write time because of the recorded merge, leading to another file transfer for nothing.
	/// Remembering the previous last write time will allow us to perform upload as if this was the original file.
	/// </summary>
	public void UpdateDbLastWriteTimeAfterMerge()
	{
		// Reads the file time again, so the merge's own write becomes the baseline for the
		// following upload.
		DbLastWriteTime = File.GetLastWriteTimeUtc(App.DatabasePath);
	}

	/// <summary>
	/// For Google Drive only.
	/// </summary>
	public GoogleDriveFiles Files { get; set; }

	/// <summary>
	/// For OneDrive only.
	/// </summary>
	public ICloudRecord DatabaseRecord { get; set; }

	/// <summary>
	/// For OneDrive only.
	/// </summary>
	public ICloudRecord MediaIndexRecord { get; set; }
}
