/*
 * An AutoCompleteTextView with a clear button drawn at its right edge; a tap that ends on the
 * button empties the text.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;

namespace MeltaRo
{
    [Android.Runtime.Register("meltaro.ClearableAutoCompleteTextView")]
    public class ClearableAutoCompleteTextView : AutoCompleteTextView, View.IOnTouchListener
    {
        private Drawable imgClearButton;

        /// <summary>
        /// Drawable resource id for the button; Init reads it, so it must be set before any
        /// instance is created.
        /// </summary>
        public static int ClearDrawableResource { get; set; }

        public ClearableAutoCompleteTextView(Context context) : base(context)
        {
            Init();
        }

        public ClearableAutoCompleteTextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Init();
        }

        public ClearableAutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        private void Init()
        {
            imgClearButton = Resources.GetDrawable(ClearDrawableResource, Context.Theme);
            SetCompoundDrawablesWithIntrinsicBounds(null, null, imgClearButton, null);

            SetOnTouchListener(this);
        }

        public bool OnTouch(View v, MotionEvent ev)
        {
            // Index 2 of the compound drawables is the right-hand one; only the finger-up event of
            // a tap is handled.
            if (GetCompoundDrawables()[2] == null || ev.Action != MotionEventActions.Up)
            {
                return false;
            }
            // The button area is the right-most intrinsic width inside the padding: with Width
            // 600, PaddingRight 20 and a 48 px icon, a tap past x = 532 clears the text.
            if (ev.GetX() > Width - PaddingRight - imgClearButton.IntrinsicWidth)
            {
                Text = string.Empty;
            }
            // Returning false lets the normal touch handling run as well.
            return false;
        }
    }
}
