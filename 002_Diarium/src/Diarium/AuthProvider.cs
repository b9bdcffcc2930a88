/*
 * Recovers the access and refresh tokens that the MSAL library left in Android shared preferences
 * and turns them into a GraphAuthResult. Once both tokens are read, their preference files are
 * emptied. MsalItem is the JSON shape of each stored token. Any failure is logged and reported as
 * a null result.
 */
using Android.App;
using Android.Content;
using Microsoft.AppCenter.Crashes;
using MeltaRo;
using System;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Serialization;
using System.Text.Json;
using SQLite;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Diarium
{
    [Preserve(AllMembers = true)]
    public class DropboxOAuthReponse_old
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public DateTime ExpiresAt { get; set; }
    }

    public static class MsalMigration
    {
        public static async Task<GraphAuthResult> GetAccessToken()
        {
            try
            {
                await Task.CompletedTask;
                var atPref = Application.Context.GetSharedPreferences("com.microsoft.identity.client.accessToken", 0);
                var rtPref = Application.Context.GetSharedPreferences("com.microsoft.identity.client.refreshToken", 0);

                // Only the first entry of each preference file is read; an empty file yields a
                // default pair whose Value is null, so the method returns null.
                string at = atPref.All.FirstOrDefault().Value as string;
                if (at == null) return null;

                string rt = rtPref.All.FirstOrDefault().Value as string;
                if (rt == null) return null;

                // If either JSON fails to parse, the catch returns null before the clearing below,
                // so the stored tokens stay in place.
                var atItem = JsonSerializer.Deserialize<MsalItem>(at);
                var rtItem = JsonSerializer.Deserialize<MsalItem>(rt);

                // Remove access and refresh tokens
                atPref.Edit().Clear().Apply();
                rtPref.Edit().Clear().Apply();

                return new GraphAuthResult
                {
                    access_token = atItem.secret,
                    refresh_token = rtItem.secret,
                    expires_on = Tools.UnixEpoch.AddSeconds(atItem.expires_on),
                };
            }
            catch (Exception ex)
            {
                Tools.LogException(ex);
                return null;
            }
        }
    }

    [Preserve(AllMembers = true)]
    public class MsalItem
    {
        public string secret { get; set; }
        /// <summary>
        /// The expiry may be stored either as a JSON number or as a quoted string such as "3600";
        /// both read into the long.
        /// </summary>
        [JsonNumberHandling(JsonNumberHandling.AllowReadingFromString)]
        public long expires_on { get; set; }
    }
}
