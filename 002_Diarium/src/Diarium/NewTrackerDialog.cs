/*
 * Asks for a tracker name and its type, star or emoji, and creates it through DatabaseHelper when
 * the user confirms. The type box keeps the chosen index in its Tag. Once the dialog is shown, the
 * Create button stays disabled until the name contains something other than white space.
 */
using Android.Text;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Google.Android.Material.Dialog;
using Google.Android.Material.TextField;
using MeltaRo;

namespace Diarium;

sealed class NewTrackerDialog : DialogFragment
{
	MaterialAutoCompleteTextView? typeBox;
	TextInputEditText? valueField;
	readonly string[] typeSpinnerItems = new[] { Localized.L(Resource.String.star), Localized.L(Resource.String.emoji) };

	public override Android.App.Dialog OnCreateDialog(Android.OS.Bundle? savedInstanceState)
	{
		var view = LayoutInflater.From(Activity)!.Inflate(Resource.Layout.new_tag_dialog, null)!;

		valueField = view.FindViewById<TextInputEditText>(Resource.Id.valueField);
		typeBox = view.FindViewById<MaterialAutoCompleteTextView>(Resource.Id.valueTypeBox);

		typeBox!.SetText(typeSpinnerItems[0], false);
		// Tag holds the selected index, starting at 0 for the first item, and ItemClick updates
		// it.
		typeBox.Tag = 0;
		typeBox.Adapter = new NoFilterArrayAdapter(typeBox, typeSpinnerItems);
		typeBox.ItemClick += (_, e) => typeBox.Tag = e.Position;

		Tools.FocusTextView(valueField!);

		var dialog = new MaterialAlertDialogBuilder(Activity!)
			.SetTitle(Resource.String.createTracker!)
			.SetView(view)
			.SetNegativeButton(Resource.String.cancel)!
			.SetPositiveButton(Resource.String.create, (_, _) =>
			{
				// Index 0 becomes a rating tracker; any other index becomes an emoji tracker.
				var tagType = (int)typeBox.Tag == 0 ? DiaryTagType.Rating : DiaryTagType.Emoji;
				DatabaseHelper.AddTrackableTag(valueField!.Text!, tagType);
			})!.Create()!;

		// The buttons exist only after the dialog is shown, so they are wired up in ShowEvent; -1
		// is the positive button.
		dialog.ShowEvent += (_, _) =>
		{
			var positiveBtn = dialog.GetButton(-1)!;
			positiveBtn.Enabled = false;
			valueField!.EditorAction += (_, ev) =>
			{
				// Pressing Enter submits only while the button is enabled, so it cannot create a
				// tracker with a blank name.
				if (Tools.EnterClicked(ev) && positiveBtn.Enabled) positiveBtn.CallOnClick();
			};
			valueField.TextChanged += (_, _) => positiveBtn.Enabled = !string.IsNullOrWhiteSpace(valueField.Text);
		};

		return dialog;
	}
}
