/*
 * Runs a browser sign-in and turns its redirect into a task result. AuthenticateAsync keeps the
 * URL and a completion source in static fields and starts this activity, whose OnCreate opens the
 * URL in a custom tab. A redirect passed to OnCallback completes the task with the redirect URI.
 * Coming back without one, failing to launch a browser, or cancelling ends it with
 * SyncUserCancelException.
 */
namespace MeltaRo;

using Android.Content;
using Android.OS;

using Android.Runtime;

using Uri = Android.Net.Uri;

[Activity(LaunchMode = Android.Content.PM.LaunchMode.SingleTask, Exported = false)]
sealed class AuthorizationManagementActivity : Activity
{
	static TaskCompletionSource<string?>? tcs;
	static Uri? uri;

	public static async Task<string?> AuthenticateAsync(string url, CancellationToken cancelToken)
	{
		// our activity is started in singleTask mode, so we always get the same instance (even when we start a new Intent)
		_ = tcs?.TrySetCanceled(cancelToken);
		tcs = new TaskCompletionSource<string?>(TaskCreationOptions.RunContinuationsAsynchronously);
		using CancellationTokenRegistration registration = cancelToken.Register(() => AuthorizationManagementActivity.OnCallback(null), true);

		uri = Uri.Parse(url);
		Platform.CurrentActivity?.StartActivity(new Intent(Platform.CurrentActivity, typeof(AuthorizationManagementActivity)));
		return await tcs.Task.ConfigureAwait(false);
	}

	internal static void OnCallback(Intent? intent)
	{
		Activity activity = Platform.CurrentActivity!;
		// ClearTop brings this activity back over the custom tab. SetResult completes the task
		// before the activity resumes, so the SetResult(null) that OnResume then reaches is
		// ignored.
		activity.StartActivity(new Intent(activity, typeof(AuthorizationManagementActivity)).SetAction("restart").AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop));

		SetResult(intent);
	}

	static void SetResult(Intent? intent)
	{
		// The task is completed at most once; later calls are no-ops.
		if(tcs == null || tcs.Task.IsCompleted)
			return;

		if(intent == null) {
			tcs.SetException(new SyncUserCancelException());
		} else {
			tcs.SetResult(intent.Data!.ToString());
		}
	}

	protected override void OnCreate(Bundle? savedInstanceState)
	{
		base.OnCreate(savedInstanceState);

		// A "restart" intent or a recreated instance must not open the browser again; both fall
		// through to finishing.
		if(this.Intent.Action != "restart" && savedInstanceState == null) {
			try {
				Bundle session = new Bundle();
				session.PutBinder("android.support.customtabs.extra.SESSION", null);
				this.StartActivity(new Intent(Intent.ActionView).SetData(uri)
					.PutExtras(session)
					.PutExtra("androidx.browser.customtabs.extra.SHARE_STATE", 2)
					.PutExtra("android.support.customtabs.extra.ENABLE_URLBAR_HIDING", false)
					.PutExtra("org.chromium.chrome.browser.customtabs.EXTRA_DISABLE_STAR_BUTTON", true)
					.PutExtra("org.chromium.chrome.browser.customtabs.EXTRA_DISABLE_DOWNLOAD_BUTTON", true));
				Tools.LastPickerTime = DateTime.UtcNow;
				// OnResume runs once right after OnCreate, before the tab covers this activity.
				// The false flag skips that pass, so only a later return, such as the user closing
				// the tab, finishes with cancellation.
				this.shouldCloseCustomTab = false;
				return;
			} catch(Exception) {
				Tools.ShowToast("Cannot find browser app needed for authentication", ToastLength.Long);
			}
		}

		this.SetResultAndFinish();
	}

	bool shouldCloseCustomTab = true;

	protected override void OnResume()
	{
		base.OnResume();

		if(this.shouldCloseCustomTab) {
			Tools.LastPickerTime = DateTime.MinValue;
			this.SetResultAndFinish();
		}
		this.shouldCloseCustomTab = true;
	}

	void SetResultAndFinish()
	{
		SetResult(null);
		this.Finish();
	}
}
