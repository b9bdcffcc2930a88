/*
 * A switch preference whose title may wrap over several lines.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Android.Support.V7.Preferences;

namespace MeltaRo
{
    [Android.Runtime.Register("meltaro.TwoLineSwitchPreference")]
    public class TwoLineSwitchPreference : SwitchPreferenceCompat
    {
        public TwoLineSwitchPreference(Context context) : base(context)
        {
        }

        public TwoLineSwitchPreference(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public TwoLineSwitchPreference(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        public override void OnBindViewHolder(PreferenceViewHolder holder)
        {
            base.OnBindViewHolder(holder);
            // The title view is found by the platform Title id after the base class has bound it;
            // if the layout has no such view, nothing changes.
            if (holder.FindViewById(Android.Resource.Id.Title) is TextView title)
            {
                title.SetSingleLine(false);
            }
        }
    }
}
