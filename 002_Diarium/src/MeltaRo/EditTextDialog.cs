/*
 * Prompts for text in a Material dialog and passes the result to a callback on OK or on the
 * keyboard's enter action; Cancel does nothing. The callback and settings live only in fields. An
 * instance rebuilt by the system through the parameterless constructor therefore has no callback
 * and dismisses itself instead of showing a prompt.
 */
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using Google.Android.Material.Dialog;
using Google.Android.Material.TextField;

namespace MeltaRo
{
	public class EditTextDialog : DialogFragment
	{
		private bool recreated = false;
		private int title;
		private string text;
		private System.Action<string> callback;
		private string titleText;
		private bool singleLine;
		/// <summary>
		/// Null means no length limit.
		/// </summary>
		private int? maxLength;
		/// <summary>
		/// Stays plain text unless the second constructor receives a type other than
		/// InputTypes.Null.
		/// </summary>
		private InputTypes inputType = InputTypes.ClassText;

		/// <summary>
		/// The title is a string resource id, used only when titleText is null.
		/// </summary>
		public EditTextDialog(int title, string text, System.Action<string> callback)
		{
			this.title = title;
			this.text = text;
			this.callback = callback;
		}

		/// <summary>
		/// Title as text, and the input limited as MyEditTextPreference's attributes say.
		/// </summary>
		public EditTextDialog(string title, string text, bool singleLine, int? maxLength, InputTypes inputType, System.Action<string> callback) : this(0, text, callback)
		{
			titleText = title;
			this.singleLine = singleLine;
			this.maxLength = maxLength;
			if (inputType != InputTypes.Null)
				this.inputType = inputType;
		}

		/// <summary>
		/// Marks a system-recreated instance: OnCreateDialog falls back to the base dialog and
		/// SetupDialog dismisses it.
		/// </summary>
		public EditTextDialog()
		{
			recreated = true;
		}

		public override void SetupDialog(Android.App.Dialog dialog, int style)
		{
			base.SetupDialog(dialog, style);

			if (recreated)
				DismissAllowingStateLoss();
		}

		public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			if (recreated)
				return base.OnCreateDialog(savedInstanceState);

			EditText input = new EditText(Context) { Text = text, InputType = inputType };
			if (singleLine)
				input.SetSingleLine(true);
			if (maxLength is int max)
				input.SetFilters([new InputFilterLengthFilter(max)]);
			input.RequestFocus();
			input.SelectAll();

			FrameLayout container = new FrameLayout(Context);
			// 24 dp horizontal and 12 dp vertical padding, converted to pixels for this display.
			int padding = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 24f, Resources.DisplayMetrics);
			int padding2 = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 12f, Resources.DisplayMetrics);
			container.SetPadding(padding, padding2, padding, padding2);
			container.AddView(input);

			input.EditorAction += (se, ev) =>
			{
				// Enter submits like OK, and the dialog is dismissed explicitly because no button
				// click is involved.
				if (Tools.EnterClicked(ev))
				{
					callback(input.Text);
					DismissAllowingStateLoss();
				}
			};
			Tools.FocusTextView(input);

			return new MaterialAlertDialogBuilder(Context).SetTitle(titleText ?? Context.GetString(title)).SetView(container).SetNegativeButton(Android.Resource.String.Cancel, (se, ev) =>
				{
				}).SetPositiveButton(Android.Resource.String.Ok, (se, ev) =>
				{
					callback(input.Text);
				}).Create();
		}
	}
}
