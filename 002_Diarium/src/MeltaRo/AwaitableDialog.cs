/*
 * A dialog fragment whose result can be awaited. ShowAsync stores the texts in the fragment
 * arguments, creates a pending task and adds the fragment to the running activity. OnCreateDialog
 * then builds a Material alert dialog whose buttons complete that task. Dismissal and token
 * cancellation both resolve the task as Canceled, and only the first result set is kept.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Google.Android.Material.Dialog;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;

namespace MeltaRo;

internal sealed class AwaitableDialog : DialogFragment
{
	private const string TITLE_KEY = "title", BODY_KEY = "content", POSITIVE_KEY = "positive", NEUTRAL_KEY = "neutral", NEGATIVE_KEY = "negative";

	private TaskCompletionSource<DialogResult>? tcs;

	public override void OnDismiss(IDialogInterface dialog)
	{
		tcs?.TrySetResult(DialogResult.Canceled);
		base.OnDismiss(dialog);
	}

	public async Task<DialogResult> ShowAsync(string title, string content, string? positiveBtn, string? negativeBtn, string? neutralBtn = null, CancellationToken cancelToken = default)
	{
		cancelToken.ThrowIfCancellationRequested();
		if(Tools.RunningActivity is not FragmentActivity activity)
			return DialogResult.Canceled;

		Arguments = new Bundle(5).WithString(TITLE_KEY, title).WithString(BODY_KEY, content).WithString(POSITIVE_KEY, positiveBtn).WithString(NEUTRAL_KEY, neutralBtn).WithString(NEGATIVE_KEY, negativeBtn);
		// Cancelling the token dismisses the fragment on the captured context; the registration
		// ends when ShowAsync returns.
		using var registration = cancelToken.Register(DismissAllowingStateLoss, true);
		// Continuations run asynchronously, so the awaiting code does not run inside the button
		// click or dismiss handler.
		tcs = new TaskCompletionSource<DialogResult>(TaskCreationOptions.RunContinuationsAsynchronously);
		// CommitNow adds the fragment synchronously, so OnCreateDialog finds the task created
		// above.
		activity.SupportFragmentManager.BeginTransaction().Add(this, "awaitabledialog").CommitNow();
		return await tcs.Task.ConfigureAwait(false);
	}

	public override Dialog OnCreateDialog(Bundle? savedInstanceState)
	{
		// Without a pending task nothing awaits a result, so the fragment dismisses itself.
		if(tcs == null)
		{
			DismissAllowingStateLoss();
			return base.OnCreateDialog(savedInstanceState);
		}

		// Only the buttons or the token can close the dialog.
		Cancelable = false;

		var builder = new MaterialAlertDialogBuilder(Activity!)
			.SetTitle(Arguments!.GetString(TITLE_KEY))
			.SetMessage(Arguments.GetString(BODY_KEY))
			.SetPositiveButton(Arguments.GetString(POSITIVE_KEY), delegate { tcs.TrySetResult(DialogResult.Primary); })
			.SetNegativeButton(Arguments.GetString(NEGATIVE_KEY), delegate { tcs.TrySetResult(DialogResult.Canceled); });

		var neutralBtn = Arguments.GetString(NEUTRAL_KEY);
		if(neutralBtn != null)
			builder.SetNeutralButton(neutralBtn, delegate { tcs.TrySetResult(DialogResult.Secondary); });

		return builder.Create();
	}
}
