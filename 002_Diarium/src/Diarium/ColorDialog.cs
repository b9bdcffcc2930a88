/*
 * A dialog fragment that shows a grid of color swatches and reports the picked color, together
 * with the mode string, to a registered listener. NewInstance stores the mode and current color in
 * Arguments, and OnCreateDialog reads them to choose the palette and title, decide which extra
 * controls appear, and put a check icon on the current color. Each pick writes the color back into
 * Arguments, calls the listener, and then closes the dialog unless the host is SettingsActivity.
 * The listener is a plain field, so SetOnColorSelectedListener must be called before the dialog
 * resumes, or it closes itself.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Google.Android.Material.Button;
using Google.Android.Material.Color;
using Google.Android.Material.Dialog;
using Google.Android.Material.MaterialSwitch;
using MeltaRo;

namespace Diarium;

sealed class ColorDialog : AndroidX.Fragment.App.DialogFragment
{
	private const string MODE_KEY = "mode";
	private const string SELECTED_COLOR_KEY = "selected_color";

	private IOnColorSelectedListener listener;

	public static ColorDialog NewInstance(string mode, string color)
	{
		return new ColorDialog() { Arguments = new Bundle(2).WithString(MODE_KEY, mode).WithString(SELECTED_COLOR_KEY, color) };
	}

	public override Dialog OnCreateDialog(Bundle savedInstanceState)
	{
		View v = LayoutInflater.From(Activity).Inflate(Resource.Layout.dialog_colors, null);
		var mode = Arguments.GetString(MODE_KEY);
		var selectedColor = Arguments.GetString(SELECTED_COLOR_KEY);
		var btn = v.FindViewById<MaterialButton>(Resource.Id.btn_no_color);
		// A null selected color means no color is set, so the no-color button carries the check
		// mark.
		if (selectedColor == null)
		{
			btn.SetIconResource(Resource.Drawable.ic_check_24px);
		}

		if (Settings.FontFamily != null)
		{
			FontDownloadHelper.GetTypeface(FontDownloadHelper.Fonts[Settings.FontFamily].Item3, (Typeface t) => btn.Typeface = t);
		}

		btn.Text = Localized.L(mode switch
		{
			"accent" => Resource.String.accent_preamble,
			"FontColor" => Resource.String.text_color,
			_ => Resource.String.no_color,
		});
		// In accent mode this button is shown only when dynamic colors are available.
		btn.Visibility = Tools.SetVisible(mode != "accent" || DynamicColors.IsDynamicColorAvailable);
		btn.Click += (_, _) => { Arguments.PutString(SELECTED_COLOR_KEY, null); listener?.OnColorSelected(null, mode, false); DismissIfNeeded(); };

		var toggle = v.FindViewById<MaterialSwitch>(Resource.Id.switch_toggle);
		// The pitch-black switch appears only in accent mode under a dark theme. Toggling it
		// passes true as the third argument along with the unchanged color.
		toggle.Visibility = Tools.SetVisible(mode == "accent" && Helper.IsDarkTheme);
		toggle.Checked = Settings.PitchBlackBackground;
		toggle.CheckedChange += (_, e) => { Settings.PitchBlackBackground = e.IsChecked; listener?.OnColorSelected(selectedColor, mode, true); DismissIfNeeded(); };

		List<string> colors = mode == "accent" ? [.. ColorPreference.Colors.Keys] : (mode == "Highlight" ? Helper.HighlightColors : Tools.ColorPickerPalette);
		// Non-accent colors are normalized through FromHex and ToHex so the string equality check
		// against palette entries below can match.
		if (mode != "accent" && selectedColor != null)
		{
			selectedColor = ColorHelper.ToHex(ColorHelper.FromHex(selectedColor), true);
		}

		var gridLayout = v.FindViewById<GridLayout>(Resource.Id.color_grid);
		int spacing = Tools.DpToPxRounded(6);
		foreach (var color in colors)
		{
			// Accent palette keys are looked up upper-cased in ColorPreference.Colors, while the
			// other modes pass -1.
			var button = Tools.GetColorButton(Activity, color, mode == "accent" ? ColorPreference.Colors[color.ToUpper()] : -1);
			if (color == selectedColor)
			{
				button.SetIconResource(Resource.Drawable.ic_check_24px);
			}

			gridLayout.AddView(button);
			var marginLayoutParams = (ViewGroup.MarginLayoutParams)button.LayoutParameters;
			marginLayoutParams.SetMargins(spacing, spacing, spacing, spacing);
			button.LayoutParameters = marginLayoutParams;
			// Storing the pick in Arguments makes a rebuilt dialog check the new color.
			button.Click += (_, _) => { Arguments.PutString(SELECTED_COLOR_KEY, color); listener?.OnColorSelected(color, mode, false); DismissIfNeeded(); };
		}

		var b = new MaterialAlertDialogBuilder(Activity).SetNegativeButton(Resource.String.cancel).SetView(v)
			.SetTitle(mode switch
			{
				"accent" => Resource.String.color_preference_title,
				"Highlight" => Resource.String.highlight_color_preference_title,
				"FontColor" => Resource.String.font_color_preference_title,
				_ => Resource.String.text_and_background_color,
			});
		if (mode != "accent")
		{
			// Opens the color wheel seeded with the normalized current color and hands it the same
			// listener.
			b.SetPositiveButton(Resource.String.pick_color, (_, _) => { var d = MeltaRo.ColorWheelDialog.NewInstance(mode, selectedColor); d.SetOnColorSelectedListener(listener); d.ShowAllowStateLoss((Context as FragmentActivity).SupportFragmentManager, "colorWheelPicker"); });
		}

		return b.Create();
	}

	public override void OnResume()
	{
		base.OnResume();
		if (listener == null)
		{
			// With no listener, picks would reach no one, so the dialog closes.
			DismissAllowingStateLoss();
		}
	}

	private void DismissIfNeeded()
	{
		// Inside SettingsActivity the dialog stays open after a pick.
		if (Activity is not SettingsActivity)
		{
			DismissAllowingStateLoss();
		}
	}

	public void SetOnColorSelectedListener(IOnColorSelectedListener l)
	{
		listener = l;
	}
}
