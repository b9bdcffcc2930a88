using Android.Content;

namespace MeltaRo;

/// <summary>
/// Secrets (passwords, tokens) kept in their own preferences file, each value encrypted with the key
/// of the device's key store (see SecureStorage.android.cs) and stored as Base64.
/// </summary>
static partial class SecureStorage
{
    public static string Alias => Application.Context.PackageName + ".securestorage";

    static ISharedPreferences Preferences => Application.Context.GetSharedPreferences(Alias, FileCreationMode.Private);

    public static string Get(string key)
    {
        var stored = Preferences.GetString(key, null);
        if (stored == null) return null;
        var clear = AndroidKeyStore.Decrypt(stored);
        return clear == null ? null : System.Text.Encoding.UTF8.GetString(clear);
    }

    public static void Set(string key, string value)
    {
        if (value == null) { Remove(key); return; }
        Preferences.Edit().PutString(key, Convert.ToBase64String(AndroidKeyStore.Encrypt(value))).Apply();
    }

    public static Task<string> GetAsync(string key) => Task.Run(() => Get(key));

    public static Task SetAsync(string key, string value) => Task.Run(() => Set(key, value));

    public static bool Remove(string key)
    {
        var existed = Preferences.Contains(key);
        Preferences.Edit().Remove(key).Apply();
        return existed;
    }

    public static void RemoveAll() => Preferences.Edit().Clear().Apply();
}
