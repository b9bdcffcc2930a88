/*
 * Google API token store built on Xamarin.Essentials SecureStorage, keeping each value as JSON
 * under its key.
 */
using Google.Apis.Util.Store;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace MeltaRo
{
    public class XamarinDataStore : IDataStore
    {
        public Task ClearAsync()
        {
            // Removes every SecureStorage entry of the app, not just those written through this
            // store.
            SecureStorage.RemoveAll();
            return Task.CompletedTask;
        }

        public Task DeleteAsync<T>(string key)
        {
            SecureStorage.Remove(key);
            return Task.CompletedTask;
        }

        public async Task<T> GetAsync<T>(string key)
        {
            try
            {
                var value = await SecureStorage.GetAsync(key);
                // A missing key, or any failure while reading or parsing, yields default(T).
                return value == null ? default : JsonConvert.DeserializeObject<T>(value);
            }
            catch
            {
                return default;
            }
        }

        public async Task StoreAsync<T>(string key, T value)
        {
            // Write failures are dropped silently, so a later GetAsync returns the old value or
            // default.
            try { await SecureStorage.SetAsync(key, JsonConvert.SerializeObject(value)); } catch { }
        }
    }
}
