/*
 * A switch preference whose title can wrap onto several lines. After the base class binds the row,
 * it finds the standard title TextView and turns off single-line mode. Register gives the class a
 * Java name, so XML preference layouts can refer to it.
 */
using Android.Content;
using Android.Provider;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Preference;

namespace MeltaRo
{
    [Register("meltaro.MultiLineSwitchPreferenceCompat")]
    public class MultiLineSwitchPreferenceCompat : SwitchPreferenceCompat
    {
        public MultiLineSwitchPreferenceCompat(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public override void OnBindViewHolder(PreferenceViewHolder holder)
        {
            // Runs after the base bind has set up the row. The null-safe cast leaves rows without
            // a title TextView unchanged.
            base.OnBindViewHolder(holder);
            (holder.FindViewById(Android.Resource.Id.Title) as TextView)?.SetSingleLine(false);
        }
    }
}
