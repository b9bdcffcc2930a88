// Stand-in for Android.Graphics.Drawables (Mono.Android): drawables keep their bounds, alpha, tint,
// colours, shape and gradient settings; Draw draws nothing.
using System;
using Android.Runtime;

namespace Android.Graphics.Drawables
{
    public enum GradientType
    {
        LinearGradient = 0,
        RadialGradient = 1,
        SweepGradient = 2,
    }

    public enum ShapeType
    {
        Rectangle = 0,
        Oval = 1,
        Line = 2,
        Ring = 3,
    }

    [Register("android/graphics/drawable/Drawable", DoNotGenerateAcw = true)]
    public abstract partial class Drawable : Java.Lang.Object
    {
        readonly Rect bounds = new Rect();
        int alpha = 255;

        /// <summary>The drawable's own bounds (reading gives the live rectangle; setting copies the values).</summary>
        public Rect Bounds
        {
            get => bounds;
            set => SetBounds(value.Left, value.Top, value.Right, value.Bottom);
        }

        public virtual void SetBounds(int left, int top, int right, int bottom) => bounds.Set(left, top, right, bottom);

        public abstract void Draw(Canvas canvas);

        public virtual int Alpha
        {
            get => alpha;
            set => SetAlpha(value);
        }

        public virtual void SetAlpha(int alpha) => this.alpha = alpha & 0xFF;

        /// <summary>The tint colour set with SetTint, if any (stand-in only).</summary>
        internal int? TintColor { get; private set; }

        public virtual void SetTint(int tintColor) => TintColor = tintColor;

        /// <summary>-1 when the drawable has no size of its own.</summary>
        public virtual int IntrinsicWidth => -1;
        public virtual int IntrinsicHeight => -1;
    }

    [Register("android/graphics/drawable/ColorDrawable", DoNotGenerateAcw = true)]
    public partial class ColorDrawable : Drawable
    {
        Color baseColor;
        int alphaScale = 255;

        public ColorDrawable() { }
        public ColorDrawable(Color color) { Color = color; }

        /// <summary>The colour drawn: the colour set, its alpha scaled by SetAlpha.</summary>
        public virtual Color Color
        {
            get
            {
                var c = baseColor;
                c.A = (byte)(baseColor.A * alphaScale / 255);
                return c;
            }
            set
            {
                baseColor = value;
                alphaScale = 255;
            }
        }

        public override int Alpha
        {
            get => Color.A;
            set => SetAlpha(value);
        }

        /// <summary>Scales the colour's own alpha by alpha/255 (it does not replace it).</summary>
        public override void SetAlpha(int alpha)
        {
            base.SetAlpha(alpha);
            alphaScale = alpha & 0xFF;
        }

        public override void Draw(Canvas canvas) { }
    }

    [Register("android/graphics/drawable/GradientDrawable", DoNotGenerateAcw = true)]
    public partial class GradientDrawable : Drawable
    {
        public GradientDrawable() { }

        internal int[]? Colors { get; private set; }
        internal GradientType GradientType { get; private set; }
        internal ShapeType Shape { get; private set; }
        internal float CornerRadius { get; private set; }
        internal float GradientRadius { get; private set; } = 0.5f;

        public virtual void SetColors(int[]? colors) => Colors = (int[]?)colors?.Clone();
        public virtual void SetGradientType(GradientType gradient) => GradientType = gradient;
        public virtual void SetShape(ShapeType shape) => Shape = shape;
        public virtual void SetCornerRadius(float radius) => CornerRadius = radius;
        public virtual void SetGradientRadius(float gradientRadius) => GradientRadius = gradientRadius;
        public virtual void SetOrientation(Orientation? orientation) { }

        public override void Draw(Canvas canvas) { }

        /// <summary>GradientDrawable.Orientation: the direction of a linear gradient.</summary>
        [Register("android/graphics/drawable/GradientDrawable$Orientation", DoNotGenerateAcw = true)]
        public sealed partial class Orientation : Java.Lang.Object
        {
            readonly string name;
            Orientation(string name) { this.name = name; }

            public static Orientation LeftRight { get; } = new("LEFT_RIGHT");

            public override string ToString() => name;
        }
    }

    [Register("android/graphics/drawable/ShapeDrawable", DoNotGenerateAcw = true)]
    public partial class ShapeDrawable : Drawable
    {
        int intrinsicWidth = -1;

        public ShapeDrawable() { }

        public void SetIntrinsicWidth(int width) => intrinsicWidth = width;

        public override int IntrinsicWidth => intrinsicWidth;

        public override void Draw(Canvas canvas) { }
    }

    /// <summary>
    /// A bitmap as a drawable; its size is the bitmap's. The view side adds the (Resources, Bitmap)
    /// constructor in a partial, chaining to the one here.
    /// </summary>
    [Register("android/graphics/drawable/BitmapDrawable", DoNotGenerateAcw = true)]
    public partial class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap? bitmap) { Bitmap = bitmap; }

        public Bitmap? Bitmap { get; }

        public override int IntrinsicWidth => Bitmap?.Width ?? -1;
        public override int IntrinsicHeight => Bitmap?.Height ?? -1;

        public override void Draw(Canvas canvas) { }
    }

    /// <summary>
    /// A ripple over content (and mask). Its constructor takes a ColorStateList (Android.Content.Res), so the
    /// view side adds it in a partial with <see cref="Init"/>.
    /// </summary>
    [Register("android/graphics/drawable/RippleDrawable", DoNotGenerateAcw = true)]
    public partial class RippleDrawable : Drawable
    {
        internal Java.Lang.Object? RippleColor { get; private set; }
        internal Drawable? Content { get; private set; }
        internal Drawable? Mask { get; private set; }

        /// <summary>Keeps what the constructor was given (stand-in only).</summary>
        internal void Init(Java.Lang.Object? color, Drawable? content, Drawable? mask)
        {
            RippleColor = color;
            Content = content;
            Mask = mask;
        }

        public override void Draw(Canvas canvas) { }
    }
}
