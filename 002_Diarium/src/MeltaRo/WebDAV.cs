using System.Threading;
using AndroidX.Fragment.App;
using Diarium;

namespace MeltaRo;

/// <summary>
/// Asks for the WebDAV login and remembers the last values typed, so a failed attempt can be
/// corrected instead of typed again (kept in memory only).
/// </summary>
static class WebDAV
{
	public static string LastWebDAVUrl { get; private set; }
	public static string LastWebDAVUserName { get; private set; }
	public static string LastWebDAVPassword { get; private set; }

	/// <summary>
	/// Shows the login dialog on the current screen; null when cancelled, when there is no screen or
	/// when the token is cancelled.
	/// </summary>
	public static async Task<WebDavCredentials> GetCredentials(CancellationToken cancelToken)
	{
		TaskCompletionSource<WebDavCredentials> tcs = new(TaskCreationOptions.RunContinuationsAsynchronously);
		WebDAVDialog dialog = new() { tcs = tcs };

		Tools.RunOnUiThread(() =>
		{
			if (SyncManager.CurrentScreen is FragmentActivity activity)
				Tools.ShowAllowStateLoss(dialog, activity.SupportFragmentManager, "webdav");
			else
				tcs.TrySetResult(null);
		});

		using CancellationTokenRegistration registration = cancelToken.Register(() =>
		{
			tcs.TrySetResult(null);
			Tools.RunOnUiThread(() =>
			{
				if (dialog.IsAdded)
					dialog.DismissAllowingStateLoss();
			});
		});

		WebDavCredentials credentials = await tcs.Task;
		if (credentials != null)
		{
			LastWebDAVUrl = credentials.URL;
			LastWebDAVUserName = credentials.Username;
			LastWebDAVPassword = credentials.Password;
		}
		return credentials;
	}

	public static void LaunchSyncFAQ()
	{
		App.LaunchSyncFAQ();
	}
}
