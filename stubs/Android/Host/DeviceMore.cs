// Stand-in only (no Android counterpart): more of the device: the popup menu on screen, the files behind
// content:// uris, and the mime types it knows.
using System;
using System.Collections.Generic;
using System.IO;

namespace Android.App
{
    public static partial class DeviceHost
    {
        static readonly List<AndroidX.AppCompat.Widget.PopupMenu> popups = new();
        public static AndroidX.AppCompat.Widget.PopupMenu Popup => popups.Count == 0 ? null : popups[^1];
        internal static void ShowPopup(AndroidX.AppCompat.Widget.PopupMenu menu) { popups.Remove(menu); popups.Add(menu); }
        internal static void HidePopup(AndroidX.AppCompat.Widget.PopupMenu menu) => popups.Remove(menu);

        /// <summary>Files shared through content:// uris (file providers register them here).</summary>
        static readonly Dictionary<string, string> contentFiles = new();
        internal static void AddContentFile(Android.Net.Uri uri, string path) => contentFiles[uri.ToString()] = path;
        internal static string ContentFile(Android.Net.Uri uri) => contentFiles.TryGetValue(uri.ToString(), out var p) ? p : null;

        internal static string MimeType(string path) => Path.GetExtension(path ?? "").ToLowerInvariant() switch
        {
            ".jpg" or ".jpeg" => "image/jpeg", ".png" => "image/png", ".gif" => "image/gif", ".webp" => "image/webp", ".heic" => "image/heic",
            ".mp4" => "video/mp4", ".3gp" => "video/3gpp", ".mov" => "video/quicktime", ".m4a" => "audio/mp4", ".mp3" => "audio/mpeg",
            ".aac" => "audio/aac", ".ogg" => "audio/ogg", ".wav" => "audio/wav", ".pdf" => "application/pdf", ".txt" => "text/plain",
            ".html" => "text/html", ".json" => "application/json", ".zip" => "application/zip", ".docx" => "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
            _ => "application/octet-stream",
        };
    }
}
