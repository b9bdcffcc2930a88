/*
 * Lets the user rename a tag and set or clear its colour, then saves both to the database and
 * refreshes the screen that shows the tag. Only the tag id travels in the fragment arguments, and
 * the tag is reloaded from the database each time the dialog is built. A child ColorDialog reports
 * the picked colour back through OnColorSelected, which keeps the colour field and its icons in
 * step.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Google.Android.Material.Dialog;
using Google.Android.Material.TextField;
using MeltaRo;

namespace Diarium
{
	sealed class EditTagDialog : DialogFragment, IOnColorSelectedListener
	{
		private TextInputLayout colorPickerWrapper;
		private TextInputEditText tagName;
		private DiaryTag tag;
		private string color;

		public static EditTagDialog NewInstance(DiaryTag tag)
		{
			// Storing only the id in Arguments lets a recreated fragment find the tag again.
			return new EditTagDialog { Arguments = new Bundle(1).WithLong("tagId", tag.DiaryTagId) };
		}

		public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			tag = DatabaseHelper.FindTag(Arguments.GetLong("tagId"));
			// The tag may have been deleted since the dialog was opened, so there is nothing to
			// edit.
			if (tag == null)
			{
				DismissAllowingStateLoss();
				return base.OnCreateDialog(savedInstanceState);
			}
			var view = LayoutInflater.From(Activity).Inflate(Resource.Layout.edit_tag, null);
			var colorLabel = view.FindViewById<MaterialAutoCompleteTextView>(Resource.Id.colorLabel);
			colorPickerWrapper = view.FindViewById<TextInputLayout>(Resource.Id.colorPickerWrapper);
			// The end icon clears the colour by passing null.
			colorPickerWrapper.SetEndIconOnClickListener(new OnClickListener(() => OnColorSelected(null)));
			colorLabel.Click += (_, _) =>
			{
				var dialog = ColorDialog.NewInstance("tag", color);
				dialog.SetOnColorSelectedListener(this);
				dialog.ShowAllowStateLoss(ChildFragmentManager, "color");
			};
			// This must follow the colorPickerWrapper assignment, because OnColorSelected uses it.
			OnColorSelected(tag.Color);
			tagName = view.FindViewById<TextInputEditText>(Resource.Id.tagName);
			tagName.Text = tag.Value;
			tagName.RequestFocus();
			tagName.SelectAll();
			// Pressing Enter saves and closes, just like the Save button.
			tagName.EditorAction += (_, ev) =>
			{
				if (ev.EnterClicked())
				{
					EditTag();
					DismissAllowingStateLoss();
				}
			};
			view.FindViewById<TextInputLayout>(Resource.Id.tagNameWrapper).SetStartIconDrawable(tag.TypeIcon);
			tagName.FocusTextView();
			return new MaterialAlertDialogBuilder(Context)
				.SetTitle(Resource.String.rename_tag)
				.SetView(view)
				.SetNegativeButton(Resource.String.cancel, (_, _) => { })
				.SetPositiveButton(Resource.String.save, (_, _) => EditTag())
				.Create();
		}

		private void EditTag()
		{
			// The name and the current colour are saved together. Then a tag overview shown in
			// MainActivity reloads, or DetailsActivity reloads this tag.
			DatabaseHelper.RenameTag(tag, tagName.Text, color);
			((Context as MainActivity)?.CurrentFragment as TagOverviewFragment)?.ReloadTab();
			(Context as DetailsActivity)?.ReloadTag(tag);
		}

		/// <summary>
		/// A null colour hides the clear icon and shows a grey outline circle. Any other value
		/// shows a filled circle tinted with that colour.
		/// </summary>
		public void OnColorSelected(string newColor, string key = null, bool amoledChanged = false)
		{
			color = newColor;
			colorPickerWrapper.EndIconVisible = color != null;
			if (color != null)
			{
				colorPickerWrapper.SetStartIconDrawable(Resource.Drawable.ic_round);
				colorPickerWrapper.SetStartIconTintList(Tools.GetColor(color).ToColorStateList());
			}
			else
			{
				colorPickerWrapper.SetStartIconDrawable(Resource.Drawable.ic_round_outline);
				colorPickerWrapper.SetStartIconTintList(Context.GetColorStateList(Resource.Color.icon_gray));
			}
		}
	}
}
