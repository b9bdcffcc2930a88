/*
 * Holds a colour as hue, saturation and value in one three-element array shared by all properties,
 * and converts to and from an Android RGB colour through the platform's HSV helpers. Each part set
 * through its property is passed to ColorWheelUtils.EnsureWithinRange, with a range of 0 to 360
 * for hue and 0 to 1 for the others.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace MeltaRo
{
    internal sealed class  HsvColor
    {
        private float[] hsv = new float[3] ;

        public HsvColor(float hue, float saturation, float value) 
        {
            Set(hue, saturation, value);
        }

        public float Hue
        {
            get { return hsv[0]; }
            set { hsv[0] = ColorWheelUtils.EnsureWithinRange(value, 0, 360); }
        }

        public float Saturation
        {
            get { return hsv[1]; }
            set { hsv[1] = ColorWheelUtils.EnsureWithinRange(value, 0, 1); }
         }

        public float Value
        {
            get { return hsv[2]; }
            set { hsv[2] = ColorWheelUtils.EnsureWithinRange(value, 0, 1); }
        }

        /// <summary>
        /// The setter writes straight into the array, so it skips the range checks in the property
        /// setters.
        /// </summary>
        public Android.Graphics.Color Rgb { get { return Android.Graphics.Color.HSVToColor(hsv); } set { Android.Graphics.Color.ColorToHSV(value, hsv); } }

        public void Set(float hue, float saturation, float value)
        {
            Hue = hue;
            Saturation = saturation;
            Value = value;
        }
    }
}
