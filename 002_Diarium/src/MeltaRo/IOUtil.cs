using Android.App;

namespace MeltaRo;

/// <summary>
/// Reading and writing the files the user picks through the system's file picker (content URIs).
/// </summary>
static class IOUtil
{
    /// <summary>
    /// Whether the picked file can be opened for reading; a provider that refuses (gone, no
    /// permission) gives false.
    /// </summary>
    public static bool CanReadUri(Uri uri)
    {
        try
        {
            using var stream = Application.Context.ContentResolver!.OpenInputStream(uri);
            return stream != null;
        }
        catch (Exception e)
        {
            e.LogException(nameof(CanReadUri));
            return false;
        }
    }

    /// <summary>
    /// The picked file as a seekable stream (archives need to seek): its content is copied off the
    /// UI thread into a cache file that is deleted when the stream is closed.
    /// </summary>
    public static Task<Stream> GetStream(Uri uri) => Task.Run<Stream>(() =>
    {
        var path = System.IO.Path.Combine(Application.Context.CacheDir!.AbsolutePath, "import_" + Guid.NewGuid().ToString("N"));
        var copy = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.None, 81920, FileOptions.DeleteOnClose);
        try
        {
            using (var input = Application.Context.ContentResolver!.OpenInputStream(uri) ?? throw new FileNotFoundException(uri.ToString()))
                input.CopyTo(copy);
            copy.Position = 0;
            return copy;
        }
        catch
        {
            copy.Dispose();
            throw;
        }
    });

    /// <summary>
    /// Copies the file at path into the picked file (replacing its content) off the UI thread, then
    /// calls onDone on the UI thread; a failure is shown as a toast instead.
    /// </summary>
    public static void WriteToUrl(string path, Uri uri, Action onDone)
    {
        Tools.Forget(Task.Run(() =>
        {
            try
            {
                using (var input = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var output = Application.Context.ContentResolver!.OpenOutputStream(uri, "wt") ?? throw new FileNotFoundException(uri.ToString()))
                    input.CopyTo(output);
                Tools.RunOnUiThread(onDone);
            }
            catch (Exception e)
            {
                e.LogException(nameof(WriteToUrl));
                Tools.ShowToast(e.Message, null, true);
            }
        }));
    }
}
