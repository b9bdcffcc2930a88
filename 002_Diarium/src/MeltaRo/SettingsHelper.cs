using System.Collections.Concurrent;
using System.Globalization;
using System.Text.Json;
using Android.Content;
using AndroidX.Preference;

namespace MeltaRo;

/// <summary>
/// Typed settings over the app's default shared preferences, the same file the preference screens
/// write. Bools, ints, longs, floats and strings are stored as such, so a preference bound to the
/// same key reads them; other types are stored as invariant text. Read values are cached until
/// changed or dropped with RemoveFromCache.
/// </summary>
public static class SettingsHelper
{
    static readonly ConcurrentDictionary<string, object> cache = new();

    static ISharedPreferences cachedFor;

    /// <summary>The default preferences; the cache holds values of this file only.</summary>
    static ISharedPreferences Preferences
    {
        get
        {
            var preferences = PreferenceManager.GetDefaultSharedPreferences(Application.Context);
            if (preferences != cachedFor)
            {
                cache.Clear();
                cachedFor = preferences;
            }
            return preferences;
        }
    }

    public static bool HasSetting(string key) => Preferences.Contains(key);

    public static T GetSetting<T>(string key)
    {
        var prefs = Preferences;
        if (cache.TryGetValue(key, out var cached)) return (T)cached;
        if (!prefs.Contains(key)) return default;
        object value = default(T) switch
        {
            bool => prefs.GetBoolean(key, false),
            int => prefs.GetInt(key, 0),
            long => prefs.GetLong(key, 0),
            float => prefs.GetFloat(key, 0),
            _ when typeof(T) == typeof(string) => prefs.GetString(key, null),
            _ => FromText<T>(prefs.GetString(key, null)),
        };
        cache[key] = value;
        return (T)value;
    }

    public static void SetSetting<T>(string key, T value)
    {
        var editor = Preferences.Edit();
        switch (value)
        {
            case null: editor.Remove(key); break;
            case bool b: editor.PutBoolean(key, b); break;
            case int i: editor.PutInt(key, i); break;
            case long l: editor.PutLong(key, l); break;
            case float f: editor.PutFloat(key, f); break;
            case string s: editor.PutString(key, s); break;
            default: editor.PutString(key, ToText(value)); break;
        }
        editor.Apply();
        if (value == null) cache.TryRemove(key, out _); else cache[key] = value;
    }

    /// <summary>Stores the value only when the key has none yet.</summary>
    public static void CheckSetting<T>(string key, T value)
    {
        if (!HasSetting(key)) SetSetting(key, value);
    }

    public static void RemoveSetting(string key)
    {
        Preferences.Edit().Remove(key).Apply();
        cache.TryRemove(key, out _);
    }

    public static void RemoveFromCache(string key) => cache.TryRemove(key, out _);

    static string ToText<T>(T value) => value switch
    {
        double d => d.ToString("R", CultureInfo.InvariantCulture),
        decimal m => m.ToString(CultureInfo.InvariantCulture),
        DateTimeOffset o => o.ToString("O", CultureInfo.InvariantCulture),
        DateTime t => t.ToString("O", CultureInfo.InvariantCulture),
        TimeSpan s => s.ToString("c", CultureInfo.InvariantCulture),
        _ => JsonSerializer.Serialize(value),
    };

    static object FromText<T>(string text)
    {
        if (text == null) return default(T);
        object value = default(T) switch
        {
            double => double.Parse(text, CultureInfo.InvariantCulture),
            decimal => decimal.Parse(text, CultureInfo.InvariantCulture),
            DateTimeOffset => DateTimeOffset.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind),
            DateTime => DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind),
            TimeSpan => TimeSpan.Parse(text, CultureInfo.InvariantCulture),
            _ => JsonSerializer.Deserialize<T>(text),
        };
        return value;
    }
}
