// Stand-in for more of AndroidX.Core (Xamarin.AndroidX.Core): WindowInsetsCompat from a framework
// WindowInsets. The device's insets are always zero.
namespace AndroidX.Core.View
{
    public partial class WindowInsetsCompat
    {
        public static WindowInsetsCompat ToWindowInsetsCompat(Android.Views.WindowInsets insets) => Zero;
        public static WindowInsetsCompat ToWindowInsetsCompat(Android.Views.WindowInsets insets, Android.Views.View view) => Zero;
    }
}

namespace Android.Graphics
{
    public partial class BitmapFactory
    {
        /// <summary>Decodes an image resource (the app's drawables and mipmaps are files under Resources).</summary>
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id)
        {
            var kind = Android.Content.Res.ResourceTable.Kind(id) ?? "drawable";
            return DecodeFile(Android.Content.Res.ResourceTable.FilePath(kind, id));
        }
    }
}

namespace Android.Service.Notification
{
    public partial class StatusBarNotification
    {
        public string GroupKey => Notification?.Group;
        public bool IsGroup => Notification?.Group != null;
    }
}

namespace Android.Content
{
    /// <summary>The device's clipboard: it keeps the last clip, and the device prints a new one.</summary>
    public partial class ClipboardManager : Java.Lang.Object
    {
        ClipData clip;
        public ClipData PrimaryClip { get => clip; set { clip = value; Android.App.DeviceHost.Say("Clipboard: " + value); } }
        public bool HasPrimaryClip => PrimaryClip != null;
    }

    public partial class ClipData : Java.Lang.Object
    {
        ClipData(string label, string text) { Label = label; Text = text; }
        public string Label { get; }
        internal string Text { get; }
        public static ClipData NewPlainText(string label, string text) => new(label, text);
        public static ClipData NewPlainText(Java.Lang.ICharSequence label, Java.Lang.ICharSequence text) => new(label?.ToString(), text?.ToString());
        public override string ToString() => Text;
    }
}
