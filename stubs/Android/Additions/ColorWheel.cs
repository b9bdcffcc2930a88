// Stand-in for APAndroid.ColorWheelLib, the app's binding of a colour wheel library (no package serves
// it): the wheel (hue and saturation at full brightness) and the black-to-colour slider that
// Diarium.ColorWheelDialog inflates as com.apandroid.colorwheel.ColorWheel and
// com.apandroid.colorwheel.gradientseekbar.GradientSeekBar. They keep the colours set on them and
// draw nothing; the listeners hear the user's changes (none happen without a finger on the wheel).
// AndroidX.CardView: the card colour given as a packed ARGB int, as the colour wheel hands it over.
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.CardView.Widget
{
    public partial class CardView
    {
        public void SetCardBackgroundColor(int color) => SetCardBackgroundColor(new Color(color));
    }
}

namespace APAndroid.ColorWheelLib
{
    [Register("com/apandroid/colorwheel/ColorWheel", DoNotGenerateAcw = true)]
    public partial class ColorWheel : View
    {
        readonly float[] hsv = { 0, 0, 1 };
        Action<int> colorChangeListener;

        public ColorWheel(Context context) : base(context) { }
        public ColorWheel(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>The wheel's colour: the hue and saturation of the colour set, at full brightness.</summary>
        public int Rgb
        {
            get => Color.HSVToColor(hsv);
            set
            {
                Color.ColorToHSV(new Color(value), hsv);
                hsv[2] = 1;
            }
        }

        public void SetColorChangeListener(Action<int> listener) => colorChangeListener = listener;
    }
}

namespace APAndroid.ColorWheelLib.GradientSeekBars
{
    [Register("com/apandroid/colorwheel/gradientseekbar/GradientSeekBar", DoNotGenerateAcw = true)]
    public partial class GradientSeekBar : View
    {
        int startColor = Color.Black, endColor = Color.White;
        float offset;
        Action<float, int> colorChangeListener;

        public GradientSeekBar(Context context) : base(context) { }
        public GradientSeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>The position of the thumb, 0 (start colour) to 1 (end colour).</summary>
        public float Offset
        {
            get => offset;
            set => offset = float.IsNaN(value) ? 0 : Math.Clamp(value, 0, 1);
        }

        /// <summary>The colour at the thumb: start and end colour mixed by Offset, channel by channel.</summary>
        public int Argb
        {
            get
            {
                int Mix(int shift) => (int)Math.Round(((startColor >> shift) & 0xFF) * (1 - offset) + ((endColor >> shift) & 0xFF) * offset) << shift;
                return Mix(24) | Mix(16) | Mix(8) | Mix(0);
            }
        }

        /// <summary>The gradient runs from black to the colour (made opaque).</summary>
        public void SetBlackToColor(int color)
        {
            startColor = Color.Black;
            endColor = color | unchecked((int)0xFF000000);
        }

        public void SetOnColorChangeListener(Action<float, int> listener) => colorChangeListener = listener;
    }
}
