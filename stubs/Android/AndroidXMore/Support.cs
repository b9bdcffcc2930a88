// Stand-in for the pre-AndroidX names of the same libraries (Xamarin.Android.Support.v4, .v7.RecyclerView,
// .v7.Preference) that some of the app's files still import: each type is the AndroidX one under its old
// name, so it behaves as the AndroidX stand-in does.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.App
{
    public partial class FragmentActivity : AndroidX.Fragment.App.FragmentActivity
    {
        public FragmentActivity() { }
        protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}

namespace Android.Support.V4.Graphics
{
    public sealed partial class ColorUtils : Java.Lang.Object
    {
        /// <summary>The colour with its alpha replaced.</summary>
        public static int SetAlphaComponent(int color, int alpha)
        {
            if (alpha < 0 || alpha > 255) throw new Java.Lang.IllegalArgumentException("alpha must be between 0 and 255.");
            return (color & 0x00FFFFFF) | (alpha << 24);
        }
    }
}

// The app imports this namespace; its ViewPager is AndroidX's.
namespace Android.Support.V4.View { internal static class NamespacePlaceholder { } }

namespace Android.Support.V7.Widget
{
    public partial class RecyclerView : AndroidX.RecyclerView.Widget.RecyclerView
    {
        public RecyclerView(Context context) : base(context) { }
        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RecyclerView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}

namespace Android.Support.V7.Preferences
{
    public partial class Preference : AndroidX.Preference.Preference
    {
        public Preference(Context context) : base(context) { }
        public Preference(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Preference(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected Preference(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>The xml default value, as the preference reads it (the stand-in hands the xml's text to OnSetInitialValue directly).</summary>
        protected virtual Java.Lang.Object OnGetDefaultValue(TypedArray a, int index) => null;
    }

    public partial class PreferenceViewHolder : AndroidX.Preference.PreferenceViewHolder
    {
        internal PreferenceViewHolder(View itemView) : base(itemView) { }
    }

    public partial class SwitchPreferenceCompat : AndroidX.Preference.SwitchPreferenceCompat
    {
        public SwitchPreferenceCompat(Context context) : base(context) { }
        public SwitchPreferenceCompat(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public SwitchPreferenceCompat(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected SwitchPreferenceCompat(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual void OnBindViewHolder(PreferenceViewHolder holder) => base.OnBindViewHolder(holder);
        public override void OnBindViewHolder(AndroidX.Preference.PreferenceViewHolder holder) => OnBindViewHolder(holder as PreferenceViewHolder ?? new PreferenceViewHolder(holder.ItemView));
    }
}
