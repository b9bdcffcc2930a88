/*
 * Shows a dialog where the user picks a color with a wheel, then adjusts it along a black-to-color
 * gradient seek bar. NewInstance stores the starting color and title in the fragment arguments,
 * which OnCreateDialog reads back. Wheel changes recolor both the preview card and the gradient,
 * while seek bar changes only recolor the preview. Pressing OK sends the seek bar's color as hex
 * to the listener from SetOnColorSelectedListener.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using ColorWheel = APAndroid.ColorWheelLib.ColorWheel;
using GradientSeekBar = APAndroid.ColorWheelLib.GradientSeekBars.GradientSeekBar;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Google.Android.Material.Dialog;
using MeltaRo;
using System;

namespace Diarium
{
    public class ColorWheelDialog : DialogFragment
    {
        IOnColorSelectedListener listener;
        const string TITLE_RESOURCE_ID = "title_id";
        const string SELECTED_COLOR_KEY = "selected_color";

        public static ColorWheelDialog NewInstance(string colorHex, int titleResourceId)
        {
            var args = new Bundle(2);
            args.PutInt(TITLE_RESOURCE_ID, titleResourceId);
            // A null hex starts the dialog on white; a non-null string goes through
            // Color.ParseColor, which throws on text it cannot parse.
            args.PutInt(SELECTED_COLOR_KEY, (int)(colorHex == null ? Color.White : Color.ParseColor(colorHex)));
            return new ColorWheelDialog() { Arguments = args };
        }
        public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var view = LayoutInflater.From(Activity).Inflate(Resource.Layout.dialog_colorwheel, null);

            var preview = view.FindViewById<Google.Android.Material.Card.MaterialCardView>(Resource.Id.current_color);
            var gradientSeekBar = view.FindViewById<GradientSeekBar>(Resource.Id.gradientSeekBar);
            var wheel = view.FindViewById<ColorWheel>(Resource.Id.colorWheel);

            var selectedColor = new Color(Arguments.GetInt(SELECTED_COLOR_KEY));
            wheel.Rgb = selectedColor;

            preview.SetCardBackgroundColor(selectedColor);

            gradientSeekBar.SetBlackToColor(wheel.Rgb);

            // The wheel's color read back after assignment is the reference for placing the seek
            // bar thumb.
            var maxvalues = new Color(wheel.Rgb);
            int ignoreNaNCount = 3;
            // Each offset is the selected channel divided by the wheel's channel. For example,
            // selected (100,50,0) against a wheel color of (200,100,0) gives 0.5, 0.5 and 0/0 =
            // NaN.
            float aOffset = (float)selectedColor.R / maxvalues.R;
            float rOffset = (float)selectedColor.G / maxvalues.G;
            float gOffset = (float)selectedColor.B / maxvalues.B;
            if (float.IsNaN(aOffset))
            {
                aOffset = 0;
                ignoreNaNCount--;
            }
            if (float.IsNaN(rOffset))
            {
                rOffset = 0;
                ignoreNaNCount--;
            }
            if (float.IsNaN(gOffset))
            {
                gOffset = 0;
                ignoreNaNCount--;
            }

            // NaN channels count as 0 and are left out of the average, so the example above gives
            // (0.5 + 0.5 + 0) / 2 = 0.5.
            gradientSeekBar.Offset = (aOffset + rOffset + gOffset) / ignoreNaNCount;

            wheel.SetColorChangeListener(rgb =>
            {
                preview.SetCardBackgroundColor(rgb);
                gradientSeekBar.SetBlackToColor(rgb);
            });

            gradientSeekBar.SetOnColorChangeListener((offset, argb) =>
            {
                preview.SetCardBackgroundColor(argb);
            });

            return new MaterialAlertDialogBuilder(Activity)
                .SetTitle(Arguments.GetInt(TITLE_RESOURCE_ID))
                .SetView(view)
                .SetNegativeButton(Resource.String.button_cancel)
                .SetPositiveButton(Resource.String.button_ok, (s, e) =>
                {
                    // The reported color is the seek bar's Argb, not the wheel's, so the gradient
                    // position chosen by the user is included.
                    listener?.OnColorSelected(new Color(gradientSeekBar.Argb).ToSystemColor().ToHex(true), amoledChanged: false);
                })
                .Create();
        }

        /// <summary>
        /// Set this before the user presses OK; with no listener, OK just closes the dialog without
        /// reporting a color.
        /// </summary>
        public void SetOnColorSelectedListener(IOnColorSelectedListener l)
        {
            listener = l;
        }
    }
}
