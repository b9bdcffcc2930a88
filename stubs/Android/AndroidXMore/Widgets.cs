// Stand-in for the AndroidX layout widgets (Xamarin.AndroidX.CardView, .CoordinatorLayout, .DrawerLayout),
// AndroidX Biometric and AndroidX ExifInterface: the layouts keep what is set on them and lay out nothing;
// the device has no biometric hardware; EXIF orientation is read from a JPEG's APP1 segment.
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.CardView.Widget
{
    public partial class CardView : FrameLayout
    {
        public CardView(Context context) : base(context) { }
        public CardView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CardView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected CardView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public ColorStateList CardBackgroundColor { get; set; }
        /// <summary>
        /// In this stub the card only stores its colour, elevation, radius and padding flags;
        /// AndroidX CardView draws its rounded background and shadow from them.
        /// </summary>
        public void SetCardBackgroundColor(Color color) => CardBackgroundColor = ColorStateList.ValueOf(color);
        public void SetCardBackgroundColor(ColorStateList color) => CardBackgroundColor = color;
        public float CardElevation { get; set; }
        public float Radius { get; set; }
        public bool UseCompatPadding { get; set; }
        public bool PreventCornerOverlap { get; set; } = true;
    }
}

namespace AndroidX.CoordinatorLayout.Widget
{
    public partial class CoordinatorLayout : ViewGroup
    {
        public CoordinatorLayout(Context context) : base(context) { }
        public CoordinatorLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CoordinatorLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected CoordinatorLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        public new partial class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
            public CoordinatorLayout.Behavior Behavior { get; set; }
            public GravityFlags Gravity { get; set; }
        }

        public abstract partial class Behavior : Java.Lang.Object
        {
            protected Behavior() { }
            protected Behavior(Context context, IAttributeSet attrs) { }
        }
    }
}

namespace AndroidX.DrawerLayout.Widget
{
    /// <summary>Keeps whether its drawer is open; the screen print says so.</summary>
    public partial class DrawerLayout : ViewGroup, Android.App.IDescribedView
    {
        public DrawerLayout(Context context) : base(context) { }
        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public DrawerLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected DrawerLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public bool IsOpen { get; private set; }
        /// <summary>
        /// Open and Close only set the flag in this stub; AndroidX DrawerLayout slides the drawer
        /// into or out of view.
        /// </summary>
        public void Open() => IsOpen = true;
        public void Close() => IsOpen = false;
        string IDescribedView.Describe() => IsOpen ? "(drawer open)" : null;
    }
}

namespace AndroidX.Biometric
{
    /// <summary>The device has no biometric hardware.</summary>
    public partial class BiometricManager : Java.Lang.Object
    {
        public const int BiometricSuccess = 0, BiometricErrorHwUnavailable = 1, BiometricErrorNoneEnrolled = 11, BiometricErrorNoHardware = 12;
        BiometricManager() { }
        public static BiometricManager From(Context context) => new();
        /// <summary>
        /// This stub always reports no hardware and ignores which authenticators are asked for;
        /// AndroidX checks the device's sensors and enrolment.
        /// </summary>
        public int CanAuthenticate(int authenticators) => BiometricErrorNoHardware;

        public static partial class Authenticators
        {
            public const int BiometricStrong = 15, BiometricWeak = 255, DeviceCredential = 32768;
        }
    }
}

namespace AndroidX.ExifInterface.Media
{
    /// <summary>Reads the orientation tag of a JPEG file's EXIF block (and its GPS position, Additions/MediaPlaces.cs); other files, and other tags, give the default.</summary>
    public partial class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";
        public const int OrientationUndefined = 0, OrientationNormal = 1, OrientationRotate180 = 3, OrientationRotate90 = 6, OrientationRotate270 = 8;
        readonly int orientation;
        byte[] exif;

        public ExifInterface(string filename)
        {
            if (filename == null) throw new Java.Lang.NullPointerException("filename cannot be null");
            using var stream = File.OpenRead(filename);
            orientation = ReadOrientation(stream);
        }
        public ExifInterface(Stream inputStream) { orientation = ReadOrientation(inputStream); }

        /// <summary>
        /// This stub reads only the orientation tag; AndroidX ExifInterface returns any stored
        /// integer tag.
        /// </summary>
        public int GetAttributeInt(string tag, int defaultValue) => tag == TagOrientation && orientation != OrientationUndefined ? orientation : defaultValue;

        /// <summary>
        /// This stub reads only the first IFD of a JPEG's first Exif APP1 segment; AndroidX also
        /// reads PNG, WebP, HEIF and raw files.
        /// </summary>
        int ReadOrientation(Stream s)
        {
            var r = new BinaryReader(s);
            try
            {
                if (r.ReadByte() != 0xFF || r.ReadByte() != 0xD8) return OrientationUndefined;
                while (true)
                {
                    if (r.ReadByte() != 0xFF) return OrientationUndefined;
                    int marker = r.ReadByte();
                    int length = (r.ReadByte() << 8) | r.ReadByte();
                    var data = r.ReadBytes(length - 2);
                    if (marker == 0xDA || marker == 0xD9) return OrientationUndefined;
                    if (marker != 0xE1 || data.Length < 14 || System.Text.Encoding.ASCII.GetString(data, 0, 4) != "Exif") continue;
                    exif = data;
                    int tiff = 6;
                    bool little = data[tiff] == 'I';
                    int U16(int o) => little ? data[o] | (data[o + 1] << 8) : (data[o] << 8) | data[o + 1];
                    int U32(int o) => little ? U16(o) | (U16(o + 2) << 16) : (U16(o) << 16) | U16(o + 2);
                    int ifd = tiff + U32(tiff + 4);
                    int count = U16(ifd);
                    for (int i = 0; i < count; i++)
                    {
                        int entry = ifd + 2 + i * 12;
                        if (entry + 12 > data.Length) break;
                        if (U16(entry) == 0x0112) return U16(entry + 8);
                    }
                    return OrientationUndefined;
                }
            }
            catch (EndOfStreamException) { return OrientationUndefined; }
            catch (IndexOutOfRangeException) { return OrientationUndefined; }
        }
    }
}
