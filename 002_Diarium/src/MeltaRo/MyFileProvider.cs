/*
 * Shares app files with other apps as content URIs, using the package name plus .fileProvider as
 * authority, which must match the ContentProvider attribute below.
 */
using AndroidX.Core.Content;
using Android.Net;
using Java.IO;
using Android.App;
using Android.Content;
using File = System.IO.File;

namespace MeltaRo;

// required to allow url to local file behind "application/", necessary for actions like task.SetAction(Intent.ActionView)
[ContentProvider(["${applicationId}.fileProvider"], Exported = false, GrantUriPermissions = true)]
[Android.App.MetaData("android.support.FILE_PROVIDER_PATHS", Resource = "@xml/file_paths")]
internal sealed class MyFileProvider : FileProvider
{
    /// <summary>
    /// Writes the bytes to a temp file through Tools.CreateTempFile and returns that file's content
    /// URI.
    /// </summary>
    public static Uri GetUriForData(byte[] data, string fileName)
    {
        return GetUriForPath(Tools.CreateTempFile(fileName, data));
    }

    public static Uri GetUriForPath(string path)
    {
        return GetUriForFile(Application.Context, Application.Context.PackageName + ".fileProvider", new Java.IO.File(path))!;
    }
}
