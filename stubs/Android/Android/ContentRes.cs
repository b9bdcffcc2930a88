// Stand-in for Android.Content.Res and Android.Content.PM (Mono.Android): the app's resources, read from
// Resources/values/*.xml beside the program, with ids from the app's generated ResourceConstant class; and
// the package manager of the device stand-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.Content.Res
{
    public enum Orientation { Undefined = 0, Portrait = 1, Landscape = 2 }
    public enum HardKeyboardHidden { Undefined = 0, No = 1, Yes = 2 }
    [Flags] public enum UiMode { TypeNormal = 1, NightNo = 16, NightYes = 32, NightMask = 48, NightUndefined = 0 }

    public partial class Configuration : Java.Lang.Object
    {
        public Configuration() { }
        /// <summary>
        /// Only six settings are copied, so HardKeyboardHidden and DensityDpi fall back to their
        /// defaults, whereas Android's copy constructor copies every field.
        /// </summary>
        public Configuration(Configuration o) { Orientation = o.Orientation; ScreenWidthDp = o.ScreenWidthDp; ScreenHeightDp = o.ScreenHeightDp; UiMode = o.UiMode; FontScale = o.FontScale; Locale = o.Locale; }
        /// <summary>
        /// A new configuration here describes a fixed portrait phone of 411 by 891 dp at 420 dpi,
        /// where Android's new Configuration() holds undefined values instead.
        /// </summary>
        public Orientation Orientation { get; set; } = Orientation.Portrait;
        public HardKeyboardHidden HardKeyboardHidden { get; set; } = HardKeyboardHidden.Yes;
        public int ScreenWidthDp { get; set; } = 411;
        public int ScreenHeightDp { get; set; } = 891;
        public UiMode UiMode { get; set; } = UiMode.TypeNormal | UiMode.NightNo;
        public float FontScale { get; set; } = 1;
        public int DensityDpi { get; set; } = 420;
        public Java.Util.Locale Locale { get; set; }
        /// <summary>
        /// Taken from the process's current UI culture, not from this configuration's locale as on
        /// Android.
        /// </summary>
        public Android.Views.LayoutDirection LayoutDirection => CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? Android.Views.LayoutDirection.Rtl : Android.Views.LayoutDirection.Ltr;
        public bool IsNightModeActive => (UiMode & UiMode.NightMask) == UiMode.NightYes;
    }

    public partial class Resources : Java.Lang.Object
    {
        internal static Resources Device { get; } = new Resources();
        internal static Theme DeviceTheme { get; } = new Theme();
        public static Resources System => Device;

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics { Density = 2.625f, ScaledDensity = 2.625f, DensityDpi = 420, WidthPixels = 1080, HeightPixels = 2340, Xdpi = 420, Ydpi = 420 };
        public Configuration Configuration { get; } = new Configuration();

        public string GetString(int id) => ResourceTable.String(id);
        public string GetString(int id, params Java.Lang.Object[] formatArgs) => ResourceTable.Format(GetString(id), formatArgs);
        public Java.Lang.ICharSequence GetTextFormatted(int id) => new Java.Lang.String(GetString(id));
        public string GetText(int id) => GetString(id);
        public string[] GetStringArray(int id) => ResourceTable.Array(id);
        public int[] GetIntArray(int id) => ResourceTable.Array(id).Select(x => int.Parse(x, CultureInfo.InvariantCulture)).ToArray();
        public string GetQuantityString(int id, int quantity) => ResourceTable.Plural(id, quantity);
        public string GetQuantityString(int id, int quantity, params Java.Lang.Object[] formatArgs) => ResourceTable.Format(GetQuantityString(id, quantity), formatArgs);
        public Color GetColor(int id) => GetColor(id, null);
        public Color GetColor(int id, Theme theme) => new Color(ResourceTable.Color(id));
        /// <summary>
        /// Always a one-color list with no states, where Android reads state selectors from
        /// res/color files.
        /// </summary>
        public ColorStateList GetColorStateList(int id, Theme theme) => ColorStateList.ValueOf(GetColor(id, theme));
        public float GetDimension(int id) => ResourceTable.Dimension(id, DisplayMetrics);
        /// <summary>
        /// Math.Round rounds halves to even, so 2.5 px gives 2 where Android rounds half up to 3,
        /// and a small non-zero size gives 0 here while Android returns at least one pixel.
        /// </summary>
        public int GetDimensionPixelSize(int id) => (int)Math.Round(GetDimension(id));
        public bool GetBoolean(int id) => ResourceTable.Value("bool", id) == "true";
        public Drawable GetDrawable(int id) => GetDrawable(id, null);
        /// <summary>An image resource is a bitmap of its file's size; anything else draws nothing.</summary>
        public Drawable GetDrawable(int id, Theme theme) => ResourceTable.Kind(id) is "drawable" or "mipmap" ? new BitmapDrawable(BitmapFactory.DecodeResource(this, id)) : new ColorDrawable(Color.Transparent);
        /// <summary>
        /// The package argument is ignored.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage) => ResourceTable.Identifier(name, defType);

        public partial class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException(string message) : base(message) { }
        }

        public partial class Theme : Java.Lang.Object
        {
            public bool ResolveAttribute(int resid, TypedValue outValue, bool resolveRefs)
            {
                var value = ResourceTable.ThemeAttribute(resid);
                if (value == null) return false;
                // Any attribute with a resolvable name succeeds, since ThemeAttribute falls back
                // to a fixed color; the value is always typed as a color, its resource id repeats
                // the color, and resolveRefs is ignored.
                outValue.Data = value.Value; outValue.ResourceId = value.Value; outValue.Type = DataType.IntColorArgb8;
                return true;
            }
            public TypedArray ObtainStyledAttributes(int[] attrs) => new TypedArray(attrs);
            /// <summary>
            /// Neither overload reads a style or the layout's attributes: the array only keeps the
            /// requested ids.
            /// </summary>
            public TypedArray ObtainStyledAttributes(int resid, int[] attrs) => new TypedArray(attrs);
        }
    }

    public partial class TypedArray : Java.Lang.Object
    {
        readonly int[] attrs;
        internal TypedArray(int[] attrs) { this.attrs = attrs ?? global::System.Array.Empty<int>(); }
        public int Length() => attrs.Length;
        /// <summary>
        /// Except for GetColor, every getter gives its default or null without reading any
        /// attribute, where Android returns the styled value.
        /// </summary>
        public string GetString(int index) => null;
        public Color GetColor(int index, int defValue) => new Color(ResourceTable.ThemeAttribute(attrs.ElementAtOrDefault(index)) ?? defValue);
        public int GetInt(int index, int defValue) => defValue;
        public bool GetBoolean(int index, bool defValue) => defValue;
        public float GetDimension(int index, float defValue) => defValue;
        public int GetDimensionPixelSize(int index, int defValue) => defValue;
        public Drawable GetDrawable(int index) => null;
    }

    public partial class ColorStateList : Java.Lang.Object
    {
        readonly int[][] states; readonly int[] colors;
        public ColorStateList(int[][] states, int[] colors) { this.states = states; this.colors = colors; }
        public static ColorStateList ValueOf(Color color) => new ColorStateList(new[] { global::System.Array.Empty<int>() }, new[] { color.ToArgb() });
        /// <summary>
        /// The last color is taken, where Android uses the first entry with an empty state set, or
        /// else the first color.
        /// </summary>
        public int DefaultColor => colors.Length > 0 ? colors[colors.Length - 1] : 0;
        public int GetColorForState(int[] stateSet, int defaultColor)
        {
            for (int i = 0; i < states.Length; i++)
                if (states[i].All(s => s < 0 ? !stateSet.Contains(-s) : stateSet.Contains(s))) return colors[i];
            return defaultColor;
        }
        public ColorStateList WithAlpha(int alpha) => new ColorStateList(states, colors.Select(c => (c & 0x00FFFFFF) | (alpha << 24)).ToArray());
        public override string ToString() => "ColorStateList{" + string.Join(",", colors.Select(c => "#" + c.ToString("X8"))) + "}";
    }

    /// <summary>
    /// The app's resource table: ids and names from the generated ResourceConstant class in the app's
    /// assembly, values from Resources/values*/ *.xml.
    /// </summary>
    internal static class ResourceTable
    {
        static Dictionary<int, (string kind, string name)> byId;
        static Dictionary<(string kind, string name), int> byName;
        static Dictionary<(string kind, string name), XElement> values;

        static void Load()
        {
            if (byId != null) return;
            var ids = new Dictionary<int, (string, string)>();
            var names = new Dictionary<(string, string), int>();
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("_Microsoft.Android.Resource.Designer.ResourceConstant")).FirstOrDefault(t => t != null);
            foreach (var nested in type?.GetNestedTypes() ?? global::System.Type.EmptyTypes)
            {
                var kind = Kinds.TryGetValue(nested.Name, out var k) ? k : nested.Name.ToLowerInvariant();
                foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int) && f.IsLiteral))
                {
                    int id = (int)f.GetRawConstantValue();
                    if (kind == "styleable") continue;
                    ids[id] = (kind, f.Name);
                    names[(kind, f.Name.ToLowerInvariant())] = id;
                }
            }
            var vals = new Dictionary<(string, string), XElement>();
            var dir = global::System.IO.Path.Combine(DeviceHost.ResourceDirectory, "values");
            if (Directory.Exists(dir))
                foreach (var file in Directory.GetFiles(dir, "*.xml"))
                    foreach (var e in XDocument.Load(file).Root.Elements())
                    {
                        var kind = e.Name.LocalName switch { "string-array" => "array", "integer-array" => "array", "item" => (string)e.Attribute("type"), var n => n };
                        var name = (string)e.Attribute("name");
                        if (kind != null && name != null) vals[(kind, name.Replace('.', '_').ToLowerInvariant())] = e;
                    }
            values = vals; byName = names; byId = ids;
        }

        internal static readonly Dictionary<string, string> Kinds = new()
        {
            ["Animation"] = "anim", ["Animator"] = "animator", ["Array"] = "array", ["Attribute"] = "attr", ["Boolean"] = "bool",
            ["Color"] = "color", ["Dimension"] = "dimen", ["Drawable"] = "drawable", ["Font"] = "font", ["Id"] = "id",
            ["Integer"] = "integer", ["Interpolator"] = "interpolator", ["Layout"] = "layout", ["Menu"] = "menu", ["Mipmap"] = "mipmap",
            ["Plurals"] = "plurals", ["Raw"] = "raw", ["String"] = "string", ["Style"] = "style", ["Xml"] = "xml",
        };

        internal static string Name(int id) { Load(); return byId.TryGetValue(id, out var n) ? n.name : FrameworkIds.Name(id); }
        internal static string Kind(int id) { Load(); return byId.TryGetValue(id, out var n) ? n.kind : null; }
        internal static int Identifier(string name, string kind)
        {
            Load();
            if (name.StartsWith("@")) { var slash = name.IndexOf('/'); kind = name.Substring(1, slash - 1).Replace("+", ""); name = name[(slash + 1)..]; }
            if (kind.StartsWith("android:")) return FrameworkIds.Id(name);
            return byName.TryGetValue((kind, name.Replace('.', '_').ToLowerInvariant()), out var id) ? id : 0;
        }

        static XElement Element(string kind, int id)
        {
            Load();
            if (!byId.TryGetValue(id, out var n)) throw new Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
            return values.TryGetValue((kind, n.name.ToLowerInvariant()), out var e) ? e : throw new Resources.NotFoundException($"{kind}/{n.name}");
        }

        internal static string Value(string kind, int id) => Resolve(Element(kind, id).Value.Trim(), kind);

        /// <summary>Follows @kind/name references; other values come back as written.</summary>
        internal static string Resolve(string value, string kind)
        {
            for (int depth = 0; depth < 8 && value.StartsWith("@") && value.Contains('/'); depth++)
            {
                if (value.StartsWith("@android:")) return value;
                var slash = value.IndexOf('/');
                var k = value.Substring(1, slash - 1);
                if (!values.TryGetValue((k, value[(slash + 1)..].ToLowerInvariant()), out var e)) return value;
                value = e.Value.Trim();
            }
            return value;
        }

        internal static string String(int id)
        {
            if (FrameworkIds.String(id) is { } s) return s;
            return Unescape(Value("string", id));
        }

        internal static string Unescape(string s)
        {
            if (s.Length >= 2 && s[0] == '"' && s[^1] == '"') s = s[1..^1];
            return s.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\@", "@").Replace("\\?", "?");
        }

        internal static string[] Array(int id) => Element("array", id).Elements("item").Select(i => Unescape(Resolve(i.Value.Trim(), "string"))).ToArray();

        internal static string Plural(int id, int quantity)
        {
            var items = Element("plurals", id).Elements("item").ToDictionary(i => (string)i.Attribute("quantity"), i => Unescape(Resolve(i.Value.Trim(), "string")));
            // Zero picks the "zero" item whenever one exists, and every other count besides one
            // gives "other"; Android picks by the locale's plural rules, under which English uses
            // "other" for zero.
            var q = quantity == 0 && items.ContainsKey("zero") ? "zero" : quantity == 1 ? "one" : "other";
            return items.TryGetValue(q, out var v) ? v : items.Values.Last();
        }

        internal static int Color(int id)
        {
            if (FrameworkIds.Color(id) is int c) return c;
            return Graphics.Color.ParseColor(Value("color", id)).ToArgb();
        }

        internal static float Dimension(int id, DisplayMetrics metrics)
        {
            var v = Value("dimen", id);
            var unit = new string(v.SkipWhile(ch => char.IsDigit(ch) || ch == '.' || ch == '-').ToArray());
            var n = float.Parse(v[..^unit.Length], CultureInfo.InvariantCulture);
            return unit switch { "dp" or "dip" => n * metrics.Density, "sp" => n * metrics.ScaledDensity, _ => n };
        }

        /// <summary>Theme attributes (colorPrimary ...) read from the app's values, as &lt;item name="colorPrimary"&gt; of any style, else a plain default.</summary>
        internal static int? ThemeAttribute(int attrId)
        {
            Load();
            var name = Name(attrId);
            if (name == null) return null;
            foreach (var style in values.Where(v => v.Key.kind == "style").Select(v => v.Value))
                foreach (var item in style.Elements("item"))
                    if (((string)item.Attribute("name"))?.Split(':').Last() == name)
                    {
                        var v = Resolve(item.Value.Trim(), "color");
                        if (v.StartsWith("#")) return Graphics.Color.ParseColor(v).ToArgb();
                    }
            return unchecked((int)0xFF6750A4);
        }

        internal static string FilePath(string kind, int id)
        {
            Load();
            var name = Name(id) ?? throw new Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
            var dir = global::System.IO.Path.Combine(DeviceHost.ResourceDirectory, kind);
            return Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => global::System.IO.Path.GetFileNameWithoutExtension(f).Equals(name, StringComparison.OrdinalIgnoreCase)) ?? throw new Resources.NotFoundException($"{kind}/{name}") : throw new Resources.NotFoundException($"{kind}/{name}");
        }

        internal static string Format(string format, Java.Lang.Object[] args)
        {
            var objects = args?.Select(a => (object)a?.ToString()).ToArray() ?? global::System.Array.Empty<object>();
            var i = 0;
            // Each placeholder becomes the argument's text, so flags, width, precision and the
            // conversion letter are dropped, unlike Java's String.format, and an argument index
            // past the end leaves the placeholder as written where Java throws.
            return global::System.Text.RegularExpressions.Regex.Replace(format, @"%(?:(\d+)\$)?[-#+ 0,(]*\d*(?:\.\d+)?([sdfS%])", m =>
            {
                if (m.Groups[2].Value == "%") return "%";
                var index = m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : i++;
                return index < objects.Length ? objects[index]?.ToString() : m.Value;
            });
        }
    }

    /// <summary>The few framework (android:) resources that the code and its layouts name.</summary>
    internal static class FrameworkIds
    {
        internal static int Id(string name) =>
            typeof(Android.Resource.Id).GetField(char.ToUpperInvariant(name[0]) + name[1..].Replace("_", ""), BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase)?.GetRawConstantValue() as int? ?? 0;
        internal static string Name(int id) =>
            typeof(Android.Resource.Id).GetFields().FirstOrDefault(f => (int)f.GetRawConstantValue() == id)?.Name.ToLowerInvariant() is { } n ? "android:" + n : null;
        internal static string String(int id) => id == Android.Resource.String.Ok ? "OK" : id == Android.Resource.String.Cancel ? "Cancel" : null;
        internal static int? Color(int id) => id == Android.Resource.Color.Transparent ? 0 : id == Android.Resource.Color.White ? -1 : id == Android.Resource.Color.Black ? unchecked((int)0xFF000000) : null;
    }
}

namespace Android.Content.PM
{
    public enum Permission { Granted = 0, Denied = -1 }
    [Flags] public enum ConfigChanges { Mcc = 1, Mnc = 2, Locale = 4, Touchscreen = 8, Keyboard = 16, KeyboardHidden = 32, Navigation = 64, Orientation = 128, ScreenLayout = 256, UiMode = 512, ScreenSize = 1024, SmallestScreenSize = 2048, Density = 4096, LayoutDirection = 8192, FontScale = 1073741824 }
    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, FullSensor = 10 }
    [Flags] public enum PackageInfoFlags { Activities = 1, Receivers = 2, Services = 4, Providers = 8, MetaData = 128 }
    [Flags] public enum ApplicationInfoFlags { Debuggable = 2 }

    public partial class ApplicationInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string DataDir { get; set; }
        public ApplicationInfoFlags Flags { get; set; }
    }

    public partial class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
        public long LongVersionCode { get; set; }
        public long FirstInstallTime { get; set; }
    }

    public partial class ActivityInfo : Java.Lang.Object
    {
        public string Name { get; set; }
        public string PackageName { get; set; }
    }

    public partial class ResolveInfo : Java.Lang.Object
    {
        public ActivityInfo ActivityInfo { get; set; }
    }

    public partial class PackageManager : Java.Lang.Object
    {
        public const string FeaturePc = "android.hardware.type.pc";
        internal static PackageManager Device { get; } = new PackageManager();

        /// <summary>
        /// Always false, whatever feature is asked for, where Android reports the device's real
        /// features.
        /// </summary>
        public bool HasSystemFeature(string name) => false;
        /// <summary>
        /// The flags are dropped.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) => GetPackageInfo(packageName, 0);
        public PackageInfo GetPackageInfo(string packageName, int flags) =>
            packageName == DeviceHost.PackageName ? new PackageInfo { PackageName = packageName, VersionName = DeviceHost.VersionName, LongVersionCode = DeviceHost.VersionCode, FirstInstallTime = DeviceHost.InstallTime }
            : throw new NameNotFoundException(packageName);
        public IList<ResolveInfo> QueryBroadcastReceivers(Intent intent, ResolveInfoFlags flags) => DeviceHost.QueryReceivers(intent);
        public IList<ResolveInfo> QueryBroadcastReceivers(Intent intent, PackageInfoFlags flags) => DeviceHost.QueryReceivers(intent);
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, int flags) => DeviceHost.QueryActivities(intent);

        public sealed partial class ResolveInfoFlags : Java.Lang.Object
        {
            public long Value { get; private set; }
            public static ResolveInfoFlags Of(long value) => new ResolveInfoFlags { Value = value };
        }

        public partial class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }
    }
}
