using Google.Apis.Json;
using Google.Apis.Util.Store;
using MeltaRo;

namespace Diarium;

/// <summary>
/// The Google client library's token store in SecureStorage: each value as JSON under
/// "Google-" + type + "-" + key, with the list of those keys, so ClearAsync removes only this
/// store's values (not the app's other secrets).
/// </summary>
sealed class GoogleDataStore : IDataStore
{
	const string KeysKey = "Google-DataStoreKeys";
	static readonly object keysLock = new();

	public Task StoreAsync<T>(string key, T value)
	{
		string storedKey = StoredKey<T>(key);
		SecureStorage.Set(storedKey, NewtonsoftJsonSerializer.Instance.Serialize(value));
		UpdateKeys(keys => keys.Add(storedKey));
		return Task.CompletedTask;
	}

	public Task DeleteAsync<T>(string key)
	{
		string storedKey = StoredKey<T>(key);
		SecureStorage.Remove(storedKey);
		UpdateKeys(keys => keys.Remove(storedKey));
		return Task.CompletedTask;
	}

	public Task<T> GetAsync<T>(string key)
	{
		return Task.FromResult(SecureStorage.Get(StoredKey<T>(key)) is string json ? NewtonsoftJsonSerializer.Instance.Deserialize<T>(json) : default);
	}

	public Task ClearAsync()
	{
		UpdateKeys(keys =>
		{
			foreach (string storedKey in keys)
				SecureStorage.Remove(storedKey);
			keys.Clear();
		});
		return Task.CompletedTask;
	}

	static string StoredKey<T>(string key)
	{
		if (string.IsNullOrEmpty(key))
			throw new ArgumentException("Key MUST have a value", nameof(key));
		return "Google-" + typeof(T).FullName + "-" + key;
	}

	static void UpdateKeys(Action<HashSet<string>> change)
	{
		lock (keysLock)
		{
			HashSet<string> keys = SecureStorage.Get(KeysKey) is string json ? NewtonsoftJsonSerializer.Instance.Deserialize<HashSet<string>>(json) : [];
			change(keys);
			SecureStorage.Set(KeysKey, NewtonsoftJsonSerializer.Instance.Serialize(keys));
		}
	}
}
