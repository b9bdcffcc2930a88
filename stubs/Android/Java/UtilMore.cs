// Stand-in for more of Java.Util (Mono.Android): the collections the stand-in hands to the app (a HashMap of
// permission results, an ArrayList of picked files) and Locale.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Runtime;

namespace Java.Util
{
    public partial class HashMap : Java.Lang.Object, IMap
    {
        /// <summary>
        /// Keys are matched by their ToString text, and a null key counts as the empty string, so a
        /// null key and an empty string share one entry. Java's HashMap instead matches keys with
        /// equals and keeps null apart.
        /// </summary>
        readonly Dictionary<string, (Java.Lang.Object key, Java.Lang.Object value)> map = new();
        public HashMap() { }
        public Java.Lang.Object Put(Java.Lang.Object key, Java.Lang.Object value) { var k = key?.ToString() ?? ""; map.TryGetValue(k, out var old); map[k] = (key, value); return old.value; }
        public Java.Lang.Object Get(Java.Lang.Object key) => map.TryGetValue(key?.ToString() ?? "", out var v) ? v.value : null;
        /// <summary>The keys as .NET values (a Java string key enumerates as a string), as the runtime converts them.</summary>
        public ICollection KeySet() => new ArrayList(map.Values.Select(v => v.key is Java.Lang.String ? (object)v.key.ToString() : v.key));
        public int Size() => map.Count;
        public bool ContainsKey(Java.Lang.Object key) => map.ContainsKey(key?.ToString() ?? "");
    }

    public partial class ArrayList : Java.Lang.Object, ICollection
    {
        readonly List<object> items;
        public ArrayList() { items = new(); }
        public ArrayList(IEnumerable<object> values) { items = values.ToList(); }
        public int Size() => items.Count;
        public Java.Lang.Object Get(int index) => items[index] as Java.Lang.Object ?? (Java.Lang.Object)items[index]?.ToString();
        public bool Add(Java.Lang.Object item) { items.Add(item); return true; }
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public sealed partial class Locale : Java.Lang.Object
    {
        readonly CultureInfo culture;
        public Locale(string language) { culture = CultureInfo.GetCultureInfo(language); }
        public Locale(string language, string country) { culture = CultureInfo.GetCultureInfo(language + "-" + country); }
        Locale(CultureInfo c) { culture = c; }
        public static Locale Default => new Locale(CultureInfo.CurrentCulture);
        public string Language => culture.TwoLetterISOLanguageName;
        public string DisplayName => culture.DisplayName;
        public override string ToString() => culture.Name.Replace('-', '_');
    }
}
