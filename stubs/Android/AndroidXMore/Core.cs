// Stand-in for AndroidX Core (Xamarin.AndroidX.Core): notification and share builders that make real
// Android.App.Notification and Intent objects, the file provider (content:// uris the device can open),
// fonts from the app's resources, colour maths, Pair, and the window-insets helpers. The device has no
// system bars, cutouts or keyboard animation, so the insets it reports are all zero.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.Core.App
{
    public partial class NotificationCompat : Java.Lang.Object
    {
        public const int GroupAlertAll = 0, GroupAlertSummary = 1, GroupAlertChildren = 2;

        public partial class Builder : Java.Lang.Object
        {
            readonly Notification n = new();
            Style style;
            public Builder(Context context, string channelId) { Context = context; n.ChannelId = channelId; }
            internal Context Context { get; }
            public Builder SetContentTitle(string title) { n.Title = title; return this; }
            public Builder SetContentTitle(Java.Lang.ICharSequence title) => SetContentTitle(title?.ToString());
            public Builder SetContentText(string text) { n.Text = text; return this; }
            public Builder SetContentText(Java.Lang.ICharSequence text) => SetContentText(text?.ToString());
            public Builder SetSubText(string text) { n.SubText = text; return this; }
            public Builder SetSubText(Java.Lang.ICharSequence text) => SetSubText(text?.ToString());
            public Builder SetContentIntent(PendingIntent intent) { n.ContentIntent = intent; return this; }
            public Builder SetAutoCancel(bool autoCancel) { n.AutoCancel = autoCancel; return this; }
            public Builder SetGroup(string groupKey) { n.Group = groupKey; return this; }
            public Builder SetGroupSummary(bool isGroupSummary) { n.GroupSummary = isGroupSummary; return this; }
            /// <summary>
            /// The behaviour is dropped in this stub, while AndroidX stores it on the notification
            /// so that a group can alert only for its summary or only for its children.
            /// </summary>
            public Builder SetGroupAlertBehavior(int groupAlertBehavior) => this;
            public Builder SetSmallIcon(int icon) { n.SmallIcon = icon; return this; }
            /// <summary>
            /// The bitmap is ignored here, so the built notification has no large icon, where
            /// AndroidX sets one.
            /// </summary>
            public Builder SetLargeIcon(Bitmap icon) => this;
            /// <summary>
            /// The sound uri is ignored in this stub, while AndroidX stores it on the notification.
            /// </summary>
            public Builder SetSound(Android.Net.Uri sound) => this;
            public Builder SetStyle(Style style) { this.style = style; return this; }
            /// <summary>The notification as posted; a big-text style without content text shows its big text.</summary>
            public Notification Build()
            {
                if (n.Text == null && style is BigTextStyle b) n.Text = b.bigText;
                if (n.SubText == null && style != null) n.SubText = style.summaryText;
                return n;
            }
        }

        public abstract partial class Style : Java.Lang.Object
        {
            internal string summaryText;
        }

        public partial class BigTextStyle : Style
        {
            internal string bigText;
            public BigTextStyle() { }
            public BigTextStyle BigText(string text) { bigText = text; return this; }
            public BigTextStyle BigText(Java.Lang.ICharSequence text) => BigText(text?.ToString());
            public BigTextStyle SetSummaryText(string text) { summaryText = text; return this; }
            public BigTextStyle SetSummaryText(Java.Lang.ICharSequence text) => SetSummaryText(text?.ToString());
        }

        public partial class BigPictureStyle : Style
        {
            internal Bitmap picture;
            public BigPictureStyle() { }
            public BigPictureStyle BigPicture(Bitmap b) { picture = b; return this; }
            public BigPictureStyle SetSummaryText(string text) { summaryText = text; return this; }
            public BigPictureStyle SetSummaryText(Java.Lang.ICharSequence text) => SetSummaryText(text?.ToString());
        }
    }

    /// <summary>Posts through the device's notification manager.</summary>
    public sealed partial class NotificationManagerCompat : Java.Lang.Object
    {
        NotificationManagerCompat() { }
        public static NotificationManagerCompat From(Context context) => new();
        public void Notify(int id, Notification notification) => DeviceHost.Notify(id, null, notification);
        public void Notify(string tag, int id, Notification notification) => DeviceHost.Notify(id, tag, notification);
        public void Cancel(int id) => DeviceHost.CancelNotification(id, null);
        public void CancelAll() => DeviceHost.CancelNotification(null, null);
        /// <summary>
        /// Always true in this stub; AndroidX asks the system notification manager, which gives
        /// false when the user has turned off the app's notifications.
        /// </summary>
        public bool AreNotificationsEnabled() => true;
    }

    public partial class ShareCompat : Java.Lang.Object
    {
        /// <summary>Builds an ACTION_SEND intent; StartChooser sends it through a chooser, which the device hands to another app.</summary>
        public partial class IntentBuilder : Java.Lang.Object
        {
            readonly Context context;
            readonly Intent intent = new(Intent.ActionSend);
            string chooserTitle;
            public IntentBuilder(Context context) { this.context = context; }
            public IntentBuilder SetType(string mimeType) { intent.SetType(mimeType); return this; }
            public IntentBuilder SetText(string text) { intent.PutExtra(Intent.ExtraText, text); return this; }
            public IntentBuilder SetText(Java.Lang.ICharSequence text) => SetText(text?.ToString());
            public IntentBuilder SetSubject(string subject) { intent.PutExtra(Intent.ExtraSubject, subject); return this; }
            public IntentBuilder SetChooserTitle(string title) { chooserTitle = title; return this; }
            public Intent Intent => intent;
            public Intent CreateChooserIntent() => Intent.CreateChooser(intent, chooserTitle);
            public void StartChooser() => context.StartActivity(CreateChooserIntent());
        }
    }
}

namespace AndroidX.Core.Content
{
    public partial class ContextCompat : Java.Lang.Object
    {
        public static void StartForegroundService(Context context, Intent intent) => context.StartForegroundService(intent);
    }

    /// <summary>
    /// Hands out content://AUTHORITY/NAME/PATH uris for files under the roots of the app's file-paths xml
    /// (named by the provider's android.support.FILE_PROVIDER_PATHS meta-data), and tells the device which
    /// file each uri is, so the content resolver can open it. A file under no configured root is refused,
    /// as Android does.
    /// </summary>
    [Register("androidx/core/content/FileProvider", DoNotGenerateAcw = true)]
    public partial class FileProvider : Java.Lang.Object
    {
        public FileProvider() { }
        protected FileProvider(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) => GetUriForFile(context, authority, file, null);

        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file, string displayName)
        {
            var path = System.IO.Path.GetFullPath(file.AbsolutePath);
            var root = Roots(context).Where(r => path == r.path || path.StartsWith(r.path.TrimEnd('/') + "/")).OrderByDescending(r => r.path.Length).FirstOrDefault();
            if (root.name == null) throw new Java.Lang.IllegalArgumentException("Failed to find configured root that contains " + path);
            var relative = path.Length > root.path.Length ? path[(root.path.TrimEnd('/').Length + 1)..] : "";
            var text = "content://" + authority + "/" + Android.Net.Uri.Encode(root.name) + "/" + string.Join("/", relative.Split('/').Select(Android.Net.Uri.Encode));
            if (displayName != null) text += "?displayName=" + Android.Net.Uri.Encode(displayName);
            var uri = Android.Net.Uri.Parse(text);
            DeviceHost.AddContentFile(uri, path);
            return uri;
        }

        /// <summary>The roots of the file-paths xml of the app's file provider; without one, every file is under "root".</summary>
        static IEnumerable<(string name, string path)> Roots(Context context)
        {
            var xmlName = DeviceHost.AppTypes<FileProvider>().SelectMany(t => t.GetCustomAttributes<MetaDataAttribute>())
                .FirstOrDefault(m => m.Name == "android.support.FILE_PROVIDER_PATHS")?.Resource;
            var id = xmlName == null ? 0 : ResourceTable.Identifier(xmlName, "xml");
            XElement paths = null;
            try { if (id != 0) paths = XDocument.Load(ResourceTable.FilePath("xml", id)).Root; } catch (Android.Content.Res.Resources.NotFoundException) { }
            // With no paths meta-data or xml, Android's FileProvider throws an
            // IllegalArgumentException, while this stub maps every file under a single root named
            // "root".
            if (paths == null) { yield return ("root", "/"); yield break; }
            foreach (var e in paths.Elements())
            {
                string A(string n) => (string)e.Attributes().FirstOrDefault(a => a.Name.LocalName == n);
                string dir = e.Name.LocalName switch
                {
                    "files-path" => DeviceHost.DataPath("files"),
                    "cache-path" => DeviceHost.DataPath("cache"),
                    "external-path" => DeviceHost.DataPath("external"),
                    "external-files-path" => DeviceHost.DataPath("external/files"),
                    "external-cache-path" => DeviceHost.DataPath("external/cache"),
                    "root-path" => "/",
                    _ => null,
                };
                if (dir == null || A("name") == null) continue;
                yield return (A("name"), System.IO.Path.GetFullPath(System.IO.Path.Combine(dir, A("path") ?? "")));
            }
        }
    }
}

namespace AndroidX.Core.Content.Resources
{
    /// <summary>Fonts are the app's Resources/font files; a font family xml gives its first font file, a downloadable font's the provider's.</summary>
    public partial class ResourcesCompat : Java.Lang.Object
    {
        public static Typeface GetFont(Context context, int id) => Load(id) ?? throw new Android.Content.Res.Resources.NotFoundException("Font resource ID #0x" + id.ToString("x") + " could not be retrieved.");

        public static void GetFont(Context context, int id, FontCallback fontCallback, Handler handler)
        {
            var typeface = Load(id);
            (handler ?? new Handler(Looper.MainLooper)).Post(() => { if (typeface != null) fontCallback.OnFontRetrieved(typeface); else fontCallback.OnFontRetrievalFailed(FontCallback.FailReasonFontLoadError); });
        }

        static Typeface Load(int id)
        {
            string path;
            try { path = ResourceTable.FilePath("font", id); } catch (Android.Content.Res.Resources.NotFoundException) { return null; }
            if (path.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
            {
                var root = XDocument.Load(path).Root;
                string A(string name) => (string)root?.Attributes().FirstOrDefault(a => a.Name.LocalName == name);
                // A downloadable font: the font provider named fetches it.
                if (A("fontProviderQuery") is { } query) return AndroidX.Core.Provider.FontsContractCompat.Fetch(A("fontProviderAuthority"), query);
                var font = root?.Elements().Select(e => (string)e.Attributes().FirstOrDefault(a => a.Name.LocalName == "font")).FirstOrDefault(f => f != null);
                return font == null ? null : Load(ResourceTable.Identifier(font, "font"));
            }
            return Typeface.CreateFromFile(path);
        }

        public abstract partial class FontCallback : Java.Lang.Object
        {
            public const int FailReasonFontLoadError = -3;
            protected FontCallback() { }
            public abstract void OnFontRetrieved(Typeface typeface);
            public abstract void OnFontRetrievalFailed(int reason);
        }
    }
}

namespace AndroidX.Core.Graphics
{
    public sealed partial class ColorUtils : Java.Lang.Object
    {
        /// <summary>Mixes two ARGB colours channel by channel: ratio 0 gives color1, 1 gives color2.</summary>
        public static int BlendARGB(int color1, int color2, float ratio)
        {
            float inverse = 1 - ratio;
            int Mix(int shift) => (int)(((color1 >> shift) & 0xFF) * inverse + ((color2 >> shift) & 0xFF) * ratio) & 0xFF;
            return (Mix(24) << 24) | (Mix(16) << 16) | (Mix(8) << 8) | Mix(0);
        }

        /// <summary>Draws foreground over background (source-over compositing).</summary>
        internal static int CompositeColors(int foreground, int background)
        {
            int fa = (foreground >> 24) & 0xFF, ba = (background >> 24) & 0xFF;
            int a = 0xFF - (0xFF - ba) * (0xFF - fa) / 0xFF;
            int C(int shift)
            {
                if (a == 0) return 0;
                int f = (foreground >> shift) & 0xFF, b = (background >> shift) & 0xFF;
                return (0xFF * f * fa + b * ba * (0xFF - fa)) / (a * 0xFF);
            }
            return (a << 24) | (C(16) << 16) | (C(8) << 8) | C(0);
        }

        internal static void ColorToHSL(int color, float[] hsl)
        {
            float r = ((color >> 16) & 0xFF) / 255f, g = ((color >> 8) & 0xFF) / 255f, b = (color & 0xFF) / 255f;
            float max = Math.Max(r, Math.Max(g, b)), min = Math.Min(r, Math.Min(g, b)), delta = max - min;
            float h, s, l = (max + min) / 2;
            if (max == min) h = s = 0;
            else
            {
                h = max == r ? ((g - b) / delta) % 6 : max == g ? (b - r) / delta + 2 : (r - g) / delta + 4;
                s = delta / (1 - Math.Abs(2 * l - 1));
            }
            h = (h * 60) % 360;
            if (h < 0) h += 360;
            hsl[0] = h; hsl[1] = Math.Clamp(s, 0, 1); hsl[2] = Math.Clamp(l, 0, 1);
        }

        internal static int HSLToColor(float[] hsl)
        {
            float h = hsl[0], s = hsl[1], l = hsl[2];
            float c = (1 - Math.Abs(2 * l - 1)) * s, m = l - c / 2, x = c * (1 - Math.Abs(h / 60 % 2 - 1));
            int hueSegment = (int)h / 60;
            (float r, float g, float b) = hueSegment switch { 0 => (c, x, 0f), 1 => (x, c, 0f), 2 => (0f, c, x), 3 => (0f, x, c), 4 => (x, 0f, c), _ => (c, 0f, x) };
            int P(float v) => Math.Clamp((int)Math.Round((v + m) * 255), 0, 255);
            return unchecked((int)0xFF000000) | (P(r) << 16) | (P(g) << 8) | P(b);
        }
    }

    public sealed partial class Insets : Java.Lang.Object
    {
        public static readonly Insets None = new(0, 0, 0, 0);
        Insets(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public static Insets Of(int left, int top, int right, int bottom) => left == 0 && top == 0 && right == 0 && bottom == 0 ? None : new(left, top, right, bottom);
        public int Left { get; }
        public int Top { get; }
        public int Right { get; }
        public int Bottom { get; }
        public override string ToString() => $"Insets{{left={Left}, top={Top}, right={Right}, bottom={Bottom}}}";
    }
}

namespace AndroidX.Core.Util
{
    public partial class Pair : Java.Lang.Object
    {
        public Pair(Java.Lang.Object first, Java.Lang.Object second) { First = first; Second = second; }
        public Java.Lang.Object First { get; }
        public Java.Lang.Object Second { get; }
        public override string ToString() => $"Pair{{{First} {Second}}}";
    }
}

namespace AndroidX.Core.View
{
    public interface IOnApplyWindowInsetsListener : IJavaObject
    {
        WindowInsetsCompat OnApplyWindowInsets(Android.Views.View v, WindowInsetsCompat insets);
    }

    /// <summary>The window's insets: the stand-in device has no system bars, cutouts or keyboard taking space, so all are zero.</summary>
    public partial class WindowInsetsCompat : Java.Lang.Object
    {
        internal static readonly WindowInsetsCompat Zero = new(AndroidX.Core.Graphics.Insets.None);
        readonly AndroidX.Core.Graphics.Insets insets;
        WindowInsetsCompat(AndroidX.Core.Graphics.Insets insets) { this.insets = insets; }
        /// <summary>
        /// The type mask is ignored, so every type gets the same insets; AndroidX gives the insets
        /// of only the types asked for.
        /// </summary>
        public AndroidX.Core.Graphics.Insets GetInsets(int typeMask) => insets;
        /// <summary>
        /// Always false whatever the mask, while AndroidX gives true for a bar type that is showing
        /// on screen.
        /// </summary>
        public bool IsVisible(int typeMask) => false;
        public WindowInsetsCompat Inset(AndroidX.Core.Graphics.Insets insets) => new(AndroidX.Core.Graphics.Insets.Of(
            Math.Max(0, this.insets.Left - insets.Left), Math.Max(0, this.insets.Top - insets.Top), Math.Max(0, this.insets.Right - insets.Right), Math.Max(0, this.insets.Bottom - insets.Bottom)));

        public static partial class Type
        {
            public static int StatusBars() => 1;
            public static int NavigationBars() => 2;
            public static int Ime() => 8;
            public static int DisplayCutout() => 128;
            public static int SystemBars() => StatusBars() | NavigationBars() | 4;
        }
    }

    public static partial class ViewCompat
    {
        static readonly ConditionalWeakTable<Android.Views.View, IOnApplyWindowInsetsListener> listeners = new();

        /// <summary>Keeps the listener and, as the window lays out, hands it the (zero) insets once.</summary>
        public static void SetOnApplyWindowInsetsListener(Android.Views.View v, IOnApplyWindowInsetsListener listener)
        {
            listeners.AddOrUpdate(v, listener);
            if (listener != null) v.Post(() => { if (listeners.TryGetValue(v, out var l) && l == listener) l.OnApplyWindowInsets(v, WindowInsetsCompat.Zero); });
        }

        public static WindowInsetsCompat GetRootWindowInsets(Android.Views.View view) => view.IsAttachedToWindow ? WindowInsetsCompat.Zero : null;
    }

    /// <summary>The device shows no keyboard animation, so a callback's methods are never called.</summary>
    public sealed partial class WindowInsetsAnimationCompat : Java.Lang.Object
    {
        WindowInsetsAnimationCompat() { }
        public int TypeMask { get; }
        public float InterpolatedFraction { get; }

        public sealed partial class BoundsCompat : Java.Lang.Object { BoundsCompat() { } }

        public abstract partial class Callback : Java.Lang.Object
        {
            public const int DispatchModeStop = 0, DispatchModeContinueOnSubtree = 1;
            protected Callback(int dispatchMode) { DispatchMode = dispatchMode; }
            public int DispatchMode { get; }
            public virtual void OnPrepare(WindowInsetsAnimationCompat animation) { }
            public virtual BoundsCompat OnStart(WindowInsetsAnimationCompat animation, BoundsCompat bounds) => bounds;
            public abstract WindowInsetsCompat OnProgress(WindowInsetsCompat insets, IList<WindowInsetsAnimationCompat> runningAnimations);
            public virtual void OnEnd(WindowInsetsAnimationCompat animation) { }
        }
    }

    public sealed partial class MenuCompat : Java.Lang.Object
    {
        public static void SetGroupDividerEnabled(IMenu menu, bool enabled) => menu.SetGroupDividerEnabled(enabled);
    }
}

namespace AndroidX.Core.Widget
{
    public partial class NestedScrollView : Android.Widget.FrameLayout
    {
        public NestedScrollView(Context context) : base(context) { }
        public NestedScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>
        /// defStyleAttr is not passed to the base here, unlike AndroidX, which applies that default
        /// style.
        /// </summary>
        public NestedScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected NestedScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>
        /// Only stored in this stub: nothing stretches the child to fill the viewport, as AndroidX
        /// does when this is true.
        /// </summary>
        public bool FillViewport { get; set; }
        /// <summary>
        /// Jumps straight to the position, while AndroidX animates the scroll.
        /// </summary>
        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
    }
}

// Namespaces the app imports but takes nothing from.
namespace AndroidX.Core.Text { internal static class NamespacePlaceholder { } }
namespace AndroidX.Core.Content.PM { internal static class NamespacePlaceholder { } }
