using Android.Util;
using AndroidX.Fragment.App;
using AndroidX.Preference;
using MeltaRo;

namespace Diarium
{
    /// <summary>
    /// The accent colour setting: shows the colour dialog with the accent palette and stores the
    /// picked colour under its key ("" for the system's dynamic colours).
    /// </summary>
    [Register("diarium.ColorPreference")]
    sealed class ColorPreference : Preference, IOnColorSelectedListener
    {
        /// <summary>
        /// The accent palette: hex colour (upper case, as stored) to the string resource of its name.
        /// </summary>
        public static readonly Dictionary<string, int> Colors = new()
        {
            [App.DefaultAccentColor] = Resource.String.color_blue,
            ["#F44336"] = Resource.String.color_red,
            ["#E91E63"] = Resource.String.color_pink,
            ["#9C27B0"] = Resource.String.color_purple,
            ["#673AB7"] = Resource.String.color_deep_purple,
            ["#3F51B5"] = Resource.String.color_indigo,
            ["#03A9F4"] = Resource.String.color_light_blue,
            ["#00BCD4"] = Resource.String.color_cyan,
            ["#009688"] = Resource.String.color_teal,
            ["#4CAF50"] = Resource.String.color_green,
            ["#8BC34A"] = Resource.String.color_light_green,
            ["#FFC107"] = Resource.String.color_amber,
            ["#FF9800"] = Resource.String.color_orange,
            ["#FF5722"] = Resource.String.color_deep_orange,
            ["#795548"] = Resource.String.color_brown,
            ["#607D8B"] = Resource.String.color_blue_grey,
        };

        public ColorPreference(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>
        /// The chosen colour's name; without one, the dynamic colours.
        /// </summary>
        public override Java.Lang.ICharSequence SummaryFormatted => new Java.Lang.String(
            string.IsNullOrEmpty(Settings.AccentColor) ? Localized.L(Resource.String.accent_preamble)
            : Colors.TryGetValue(Settings.AccentColor.ToUpperInvariant(), out int name) ? Localized.L(name) : Settings.AccentColor);

        protected override void OnClick()
        {
            if ((Context as FragmentActivity ?? Tools.RunningActivity as FragmentActivity) is not { } activity)
                return;

            var dialog = ColorDialog.NewInstance("accent", string.IsNullOrEmpty(Settings.AccentColor) ? null : Settings.AccentColor);
            dialog.SetOnColorSelectedListener(this);
            Tools.ShowAllowStateLoss(dialog, activity.SupportFragmentManager, "accentColor");
        }

        public void OnColorSelected(string newColor, string key = null, bool amoledChanged = false)
        {
            // The background switch stores its own setting; only a new colour is stored here.
            if (amoledChanged)
                return;

            if (CallChangeListener(newColor ?? ""))
            {
                Settings.AccentColor = newColor ?? "";
                NotifyChanged();
            }
        }
    }
}
