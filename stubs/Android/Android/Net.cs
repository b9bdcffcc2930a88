// Stand-in for Android.Net and Android.Resource (Mono.Android): the URI type (file://, content:// and web
// addresses are parsed for real) and the framework resource ids that the code and its layouts name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Net
{
    public partial class Uri : Java.Lang.Object, Android.OS.IParcelable, IComparable
    {
        readonly string text;
        System.Uri parsed;
        Uri(string text)
        {
            this.text = text;
            // Android takes any scheme (an app's "fbAPP_ID://" or "com.googleusercontent.apps.ID:/"); .NET only
            // RFC 3986 ones, so such an address is read with a stand-in scheme, which Scheme never reports.
            if (!System.Uri.TryCreate(text, UriKind.Absolute, out parsed) && text.IndexOf(':') is > 0 and var i)
                System.Uri.TryCreate("stub" + text[i..], UriKind.Absolute, out parsed);
        }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public static Uri FromFile(Java.IO.File file) => new Uri(new System.Uri(System.IO.Path.GetFullPath(file.AbsolutePath)).AbsoluteUri);
        public static Uri FromParts(string scheme, string ssp, string fragment) => new Uri(scheme + ":" + ssp + (fragment == null ? "" : "#" + fragment));
        public static readonly Uri Empty = new Uri("");
        public static string Encode(string s) => s == null ? null : System.Uri.EscapeDataString(s);
        public static string Decode(string s) => s == null ? null : System.Uri.UnescapeDataString(s);

        public string Scheme => text.IndexOf(':') is > 0 and var i ? text[..i] : null;
        public string Host => parsed?.Host;
        public int Port => parsed?.Port ?? -1;
        public string Path => parsed == null ? null : System.Uri.UnescapeDataString(parsed.AbsolutePath);
        public string Query => parsed?.Query.TrimStart('?') is { Length: > 0 } q ? System.Uri.UnescapeDataString(q) : null;
        /// <summary>
        /// Returned as written in the address, still percent-encoded, where Android's Uri decodes
        /// the fragment.
        /// </summary>
        public string Fragment => parsed?.Fragment.TrimStart('#') is { Length: > 0 } f ? f : null;
        public string Authority => parsed?.Authority;
        public string SchemeSpecificPart => text.Contains(':') ? System.Uri.UnescapeDataString(text[(text.IndexOf(':') + 1)..].Split('#')[0]) : text;
        public string LastPathSegment => PathSegments.LastOrDefault();
        public IList<string> PathSegments => Path?.Split('/', StringSplitOptions.RemoveEmptyEntries).ToList() ?? new List<string>();
        public string GetQueryParameter(string key)
        {
            var q = parsed?.Query.TrimStart('?') ?? "";
            foreach (var pair in q.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var kv = pair.Split('=', 2);
                if (System.Uri.UnescapeDataString(kv[0]) == key) return kv.Length > 1 ? System.Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : "";
            }
            return null;
        }
        public Builder BuildUpon() => new Builder(text);
        public override string ToString() => text;
        public override bool Equals(object obj) => obj is Uri u && u.text == text;
        public override int GetHashCode() => text.GetHashCode();
        public int CompareTo(object obj) => string.CompareOrdinal(text, (obj as Uri)?.text);

        public sealed partial class Builder : Java.Lang.Object
        {
            string scheme, authority, path = "", fragment;
            readonly List<string> query = new();
            public Builder() { }
            internal Builder(string text)
            {
                if (System.Uri.TryCreate(text, UriKind.Absolute, out var u))
                {
                    scheme = u.Scheme; authority = u.Authority; path = u.AbsolutePath;
                    if (u.Query.Length > 1) query.AddRange(u.Query[1..].Split('&'));
                    fragment = u.Fragment.TrimStart('#');
                }
            }
            public Builder Scheme(string scheme) { this.scheme = scheme; return this; }
            public Builder Authority(string authority) { this.authority = authority; return this; }
            public Builder Path(string path) { this.path = path; return this; }
            public Builder AppendEncodedPath(string newSegment) { path = path.TrimEnd('/') + "/" + newSegment; return this; }
            public Builder Fragment(string fragment) { this.fragment = fragment; return this; }
            public Uri Build() => new Uri($"{scheme}://{authority}{path}" + (query.Count > 0 ? "?" + string.Join("&", query) : "") + (string.IsNullOrEmpty(fragment) ? "" : "#" + fragment));
        }
    }
}

namespace Android
{
    /// <summary>The framework's resource ids (android.R), with Android's own values.</summary>
    public sealed partial class Resource
    {
        public sealed partial class Id
        {
            public const int Background = 16908288;
            public const int Button1 = 16908313;
            public const int Button2 = 16908314;
            public const int Button3 = 16908315;
            public const int Content = 16908290;
            public const int Empty = 16908292;
            public const int Home = 16908332;
            public const int Icon = 16908294;
            public const int List = 16908298;
            public const int Message = 16908299;
            public const int Summary = 16908304;
            public const int Text1 = 16908308;
            public const int Text2 = 16908309;
            public const int Title = 16908310;
        }
        public sealed partial class Attribute
        {
            public const int StateHovered = 16843623;
            public const int StatePressed = 16842919;
            public const int StateSelected = 16842913;
        }
        public sealed partial class String
        {
            public const int Cancel = 17039360;
            public const int Ok = 17039370;
        }
        public sealed partial class Color
        {
            public const int Black = 17170444;
            public const int Transparent = 17170445;
            public const int White = 17170443;
        }
        public sealed partial class Layout
        {
            public const int SimpleListItem2 = 17367044;
        }
    }

    public static partial class Manifest
    {
        public static partial class Permission
        {
            public const string ReadCalendar = "android.permission.READ_CALENDAR";
            public const string RecordAudio = "android.permission.RECORD_AUDIO";
            public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string ReadMediaImages = "android.permission.READ_MEDIA_IMAGES";
            public const string Camera = "android.permission.CAMERA";
        }
    }
}
