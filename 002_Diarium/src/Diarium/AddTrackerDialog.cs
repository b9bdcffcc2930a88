using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Google.Android.Material.Dialog;
using Google.Android.Material.TextField;
using MeltaRo;
using static Diarium.DatabaseHelper;
using static MeltaRo.Localized;
using static MeltaRo.Tools;
using RecyclerViewHolder = AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder;

namespace Diarium;

/// <summary>
/// Opens a dialog for adding a value to a tag.
/// </summary>
internal sealed class AddTrackerDialog : AndroidX.Fragment.App.DialogFragment, RecyclerViewClickListener
{
	List<DiaryTag> suggestions;
	TextInputEditText valueField;

	/// <summary>
	/// Only the id is stored; the tag is looked up again with FindTag whenever the dialog is
	/// created.
	/// </summary>
	public static AddTrackerDialog NewInstance(DiaryTag tag) =>
		new() { Arguments = new Bundle(1).WithLong("tagId", tag.DiaryTagId) };

	public override Dialog OnCreateDialog(Bundle savedInstanceState)
	{
		View view = LayoutInflater.From(Activity).Inflate(Resource.Layout.amount_tracker_dialog, null);

		// Load suggestions from the database because tag doesn't update after new relation is created.
		DiaryEntry entry = (Activity as DetailsActivity).Entry;
		DiaryTag tag = FindTag(Arguments.GetLong("tagId"));
		suggestions = GetAllRelationsForTag(tag);

		view.FindViewById<TextInputLayout>(Resource.Id.input_layout).Hint =
			L(tag.TypeEnum == DiaryTagType.TrackNumber ? Resource.String.enter_tracker_amount : Resource.String.enter_tracker_comment);
		valueField = view.FindViewById<TextInputEditText>(Resource.Id.value_field);
		// Text trackers get plain text input. Every other type gets a signed decimal number
		// keyboard.
		valueField.InputType = tag.TypeEnum == DiaryTagType.TrackText ? InputTypes.ClassText : InputTypes.ClassNumber | InputTypes.NumberFlagDecimal | InputTypes.NumberFlagSigned;
		if (tag.TypeEnum == DiaryTagType.TrackNumber) // Allow /^-?[\d]+([,.][\d]*)?$/
		{
			// Both '.' and ',' are accepted as the decimal separator. The typed characters are
			// only filtered here; IsValidCustomValue decides whether the value can be saved.
			valueField.KeyListener = DigitsKeyListener.GetInstance("0123456789.,-");
		}

		view.FindViewById<MaxHeightRecyclerView>(Resource.Id.recyclerview).SetAdapter(new AddTrackerAdapter(suggestions, this));

		FocusTextView(valueField);

		// Doing some manual control over buttons, because it's too much to extend dialog fragment or to recreate the whole thing in MaterialAlertDialogBuilder.
		AndroidX.AppCompat.App.AlertDialog dialog = SetNegativeButton(new MaterialAlertDialogBuilder(Activity)
			.SetTitle(tag.Value)
			.SetView(view), Resource.String.cancel)
			.SetPositiveButton(Resource.String.save, (_, _) => AddTrackableTagRelation(tag, entry, valueField.Text))
			.Create();

		// AlertDialog creates its buttons only when it is shown, so they are fetched here. Save
		// starts disabled until the text is valid.
		dialog.ShowEvent += delegate
		{
			Button positiveBtn = dialog.GetButton((int)DialogButtonType.Positive);
			positiveBtn.Enabled = false;
			valueField.EditorAction += (_, e) =>
			{
				// Enter submits only while Save is enabled, so the keyboard cannot save a value
				// that fails validation.
				if (EnterClicked(e) && positiveBtn.Enabled) // Affirm distinct responsibility because of code duplication in the tag switch field text changed subscriber.
				{
					positiveBtn.CallOnClick();
				}
			};
			valueField.TextChanged += (_, _) => positiveBtn.Enabled = tag.IsValidCustomValue(valueField.Text, false);
		};

		return dialog;
	}

	public void OnItemClick(RecyclerViewHolder viewHolder, int position)
	{
		valueField.Text = suggestions[position].RelationValueFormatted;
		// Setting Text runs the TextChanged validation again. The cursor is then placed after the
		// inserted value.
		valueField.SetSelection(valueField.Text.Length);
	}
}
