namespace MeltaRo;

using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Google.Android.Material.Dialog;
using Google.Android.Material.TextField;
using Color = Android.Graphics.Color;
using Dialog = Android.App.Dialog;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;

// shows a dialog with a color wheel, a color picker, and a hex input
internal sealed class ColorWheelDialog : DialogFragment
{
    IOnColorSelectedListener? listener;
    Color color;
    const string MODE_KEY = "mode";
    const string SELECTED_COLOR_KEY = "selected_color";

    public static ColorWheelDialog NewInstance(string mode, string? colorHex)
    {
        var dialog = new ColorWheelDialog();
        // save the mode as an argument, so the fragment can be restored after the app is killed
        dialog.Arguments = new Bundle(2).WithString(MODE_KEY, mode).WithString(SELECTED_COLOR_KEY, colorHex ?? "#FFFFFF");
        return dialog;
    }

    public override Dialog OnCreateDialog(Bundle? savedInstanceState)
    {
        var margin = Tools.DpToPxRounded(16);
        var padding = Tools.DpToPxRounded(24);

        var dialogView = new LinearLayout(Activity!)
        {
            Orientation = Orientation.Vertical,
            LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent),
        };

        // component for the hex input with # prefix
        var colorBoxLayout = new TextInputLayout(dialogView.Context!)
        {
            Hint = "HEX",
            PrefixText = "#",
            LayoutDirection = LayoutDirection.Ltr,
            EndIconMode = TextInputLayout.EndIconClearText,
        };
        var hexBox = new TextInputEditText(colorBoxLayout.Context!)
        {
            InputType = InputTypes.ClassText | InputTypes.TextFlagNoSuggestions,
        };
        hexBox.ImeOptions |= (Android.Views.InputMethods.ImeAction)Android.Views.InputMethods.ImeFlags.NoExtractUi;
        hexBox.SetFilters([
            // max length is 6 chars
            new InputFilterLengthFilter(6),
            new InputFilterAllCaps(),
        ]);
        var layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        // The child gets a copy made before the margins are set, so only the outer layout gets the
        // side and top margins.
        colorBoxLayout.AddView(hexBox, new LinearLayout.LayoutParams(layoutParams) as ViewGroup.LayoutParams);
        layoutParams.SetMargins(padding, margin, padding, 0);
        dialogView.AddView(colorBoxLayout, new LinearLayout.LayoutParams(layoutParams) as ViewGroup.LayoutParams);

        var colorWheel = new ColorWheel(Activity!);
        colorWheel.SetPadding(padding, 0);
        var colorWheelParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        dialogView.AddView(colorWheel, colorWheelParams);

        var gradientSeekBar = new GradientSeekBar(Activity!);
        var seekParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        seekParams.SetMargins(Tools.DpToPxRounded(12), 0);
        dialogView.AddView(gradientSeekBar, seekParams);

        // initialize with previously selected value
        color = savedInstanceState?.ContainsKey(SELECTED_COLOR_KEY) == true
            ? new Color(savedInstanceState.GetInt(SELECTED_COLOR_KEY))
            : Tools.GetColor(Arguments!.GetString(SELECTED_COLOR_KEY));
        hexBox.Text = ColorHelper.ToHex(ColorHelper.ToSystemColor(color), false).TrimStart('#');
        hexBox.KeyListener = new HexKeyListener();

        colorWheel.Rgb = color;
        gradientSeekBar.SetColor(color, colorWheel);
        var ignoreEvent = false;

        // listen for changes to the text box
        hexBox.AfterTextChanged += (_, _) =>
        {
            // The length check skips partial input, so the wheel only moves once a full six-digit
            // code is typed; shorter text leaves the last color in place.
            if (!ignoreEvent && hexBox.Text?.Length == 6)
            {
                color = Tools.GetColor(hexBox.Text);

                // only update color wheel and seek bar, not the hex box, which has updated itself already since this is an event for changes in that text box
                ignoreEvent = true;
                colorWheel.Rgb = color;
                gradientSeekBar.SetColor(color, colorWheel);
                ignoreEvent = false;
            }
        };

        // listen for changes in the seek bar
        gradientSeekBar.ColorChangeListener += rgb =>
        {
            if (ignoreEvent)
            {
                return;
            }

            // update hex box
            color = rgb;
            var newHex = ColorHelper.ToHex(ColorHelper.ToSystemColor(color), false).TrimStart('#');
            // Returning on an equal value avoids clearing focus and hiding the keyboard when the
            // seek bar reports the color already shown.
            if (newHex == hexBox.Text)
            {
                return;
            }

            // Setting Text below raises AfterTextChanged; the flag makes that handler skip, so the
            // color is not parsed back and pushed to the wheel again.
            ignoreEvent = true;

            // clear focus and hide keyboard or xamarin will focus the color wheel after hiding the keyboard (bug?)
            hexBox.ClearFocus();
            Tools.HideKeyboard(hexBox);

            hexBox.Text = newHex;
            ignoreEvent = false;
        };

        // update end color of seek bar when color wheel is changed
        colorWheel.ColorChangeListener += gradientSeekBar.SetEndColor;

        // A listener given through SetOnColorSelectedListener is replaced here if the activity
        // implements the interface; after recreation only the activity can still be the listener.
        if (Activity is IOnColorSelectedListener activityListener)
        {
            listener = activityListener;
        }

        return new MaterialAlertDialogBuilder(Activity!)
            .SetView(dialogView)
            .SetNegativeButton(Resource.String.cancel)
            .SetPositiveButton(Resource.String.save, (_, _) => listener?.OnColorSelected(ColorHelper.ToHex(ColorHelper.ToSystemColor(color), true)!, Arguments!.GetString(MODE_KEY), false))
            .Create()!;
    }

    public override void OnSaveInstanceState(Bundle outState)
    {
        // Stored as an int so OnCreateDialog can rebuild it with new Color(int) without parsing
        // hex.
        outState.PutInt(SELECTED_COLOR_KEY, color);
        base.OnSaveInstanceState(outState);
    }

    public void SetOnColorSelectedListener(IOnColorSelectedListener l)
    {
        listener = l;
    }

    // only allow chars that are allowed by the hex TextBox
    sealed class HexKeyListener : DigitsKeyListener
    {
        public override InputTypes InputType => InputTypes.ClassText;

        protected override char[]? GetAcceptedChars()
        {
            return "0123456789ABCDEFabcdef".ToCharArray();
        }
    }
}
