using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Android.OS;
using Android.Util;

namespace MeltaRo;

/// <summary>
/// Sends usage events as JSON to Mixpanel's EU tracking endpoint, adding the project token and
/// device details to each event.
/// </summary>
public static class Telemetry
{
    /// <summary>
    /// Read inside LogEvent's background task rather than at the call, so it must be set before
    /// that task runs.
    /// </summary>
    public static string MixpanelProjectToken { get; set; }

    /// <summary>
    /// Logs an event to Mixpanel.
    /// </summary>
    /// <param name="_event">Just a string describing the event.</param>
    /// <param name="properties">Additional properties that will be sent with the event.</param>
    public static void LogEvent(string _event, Dictionary<string, object> properties = null)
    {
        // The task is never awaited, so LogEvent returns at once and the request completes in the
        // background.
        Task.Run(() =>
        {
            // A dictionary passed by the caller is changed in place and gains the keys set below.
            if (properties == null)
                properties = new Dictionary<string, object>();
            
            properties["token"] = MixpanelProjectToken;
            properties["$app_version_string"] = AppInfo.VersionString;
            properties["$os"] = "Android & ChromeOS";
            properties["$os_version"] = Tools.TrimEnd(Environment.OSVersion.Version.ToString(), ".0");
            properties["$model"] = Environment.MachineName;
            var mixpanelItem = new[]
            {
                new MixpanelItem
                {
                    // Each value is turned into its ToString text, so the payload is a
                    // string-to-string map.
                    _event = _event,
                    properties = properties.ToDictionary(x => x.Key, y => y.Value.ToString())
                }
            };
            // Posts a one-element array, serialized with the source-generated TelemetryJsonContext
            // type info.
            return Tools.HttpClient.PostAsJsonAsync("https://api-eu.mixpanel.com/track?ip=1", mixpanelItem, TelemetryJsonContext.Default.MixpanelItemArray);
        });
    }
}
