/*
 * Asks the user whether to attach coordinates to a diary entry, and returns a task that completes
 * when the question is answered or the dialog goes away. ShowAsync stores a static callback that
 * applies the choice and completes the task. The Yes and No buttons and OnDestroy all go through
 * InvokeCallback, which runs the callback at most once and then clears it. Without a usable
 * activity and fragment manager, the task completes at once and nothing is asked.
 */
using Android.App;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using Google.Android.Material.CheckBox;
using Google.Android.Material.Dialog;
using MeltaRo;

namespace Diarium;

internal sealed class AddGeotagDialog : DialogFragment
{
	/// <summary>
	/// Static so that the buttons and OnDestroy reach the pending request from any instance. A
	/// second ShowAsync before the first finishes overwrites it.
	/// </summary>
	private static Action<bool, bool> callback;

	public static Task ShowAsync(DiaryEntry entry, double[] coordinates)
	{
		// Requires a live fragment manager whose state is not yet saved, because ShowNow commits a
		// fragment transaction.
		if (Tools.RunningActivity is not FragmentActivity { SupportFragmentManager: { IsDestroyed: false, IsStateSaved: false } frag })
			return Task.CompletedTask;

		TaskCompletionSource tcs = new();
		callback = (addGeotag, saveChoice) =>
		{
			if (addGeotag)
				entry.SetLocation(coordinates[0], coordinates[1]);

			// With the checkbox ticked, the answer is stored as the default for later geotag
			// prompts.
			if (saveChoice)
				Settings.AddFoundGeotag = addGeotag ? AddFoundGeotag.True : AddFoundGeotag.False;

			tcs.SetResult();
		};

		new AddGeotagDialog().ShowNow(frag, "addgeotag");
		return tcs.Task;
	}

	public override void OnCreate(Bundle savedInstanceState)
	{
		base.OnCreate(savedInstanceState);
		// A dialog restored from saved state is dismissed instead of being shown again. Its
		// OnDestroy then reports a plain "no" if a callback is still pending.
		if (savedInstanceState != null)
			DismissAllowingStateLoss();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		// After a button press the callback is already null, so this does nothing. Any other
		// dismissal counts as declining without saving.
		InvokeCallback(false, false);
	}

	public override Dialog OnCreateDialog(Bundle savedInstanceState)
	{
		View view = LayoutInflater.From(Activity).Inflate(Resource.Layout.dialog_add_geotag, null);
		MaterialCheckBox checkBox = view.FindViewById<MaterialCheckBox>(Resource.Id.confirmCheckBox);
		// Back presses and outside taps can't close the dialog, so only the buttons answer it.
		Cancelable = false;
		return new MaterialAlertDialogBuilder(Activity)
			.SetTitle(Resource.String.tag_location_dialog_title)
			.SetView(view)
			.SetPositiveButton(Resource.String.button_yes, (_, _) => InvokeCallback(true, checkBox.Checked))
			.SetNegativeButton(Resource.String.button_no, (_, _) => InvokeCallback(false, checkBox.Checked))
			.Create();
	}

	private static void InvokeCallback(bool addGeotag, bool saveChoice)
	{
		callback?.Invoke(addGeotag, saveChoice);
		callback = null;
	}
}
