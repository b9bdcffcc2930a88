/*
 * Base for the settings pages: once the view exists, it pads the preference list by the left,
 * right and bottom window insets and leaves the top unpadded.
 */
using Android.Views;
using AndroidX.Preference;
using MeltaRo;

namespace Diarium {
    internal abstract class BaseSettingsFragment : PreferenceFragmentCompat {
        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState) {
            base.OnViewCreated(view, savedInstanceState);
            Tools.SetWindowInsetsListener(ListView, (v, insets) => v.SetPadding(insets.Left, 0, insets.Right, insets.Bottom));
        }
    }
}
