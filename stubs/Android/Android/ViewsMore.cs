// Stand-in for Android.Views.InputMethods, Android.Views.Animations and Android.Content's content resolver
// (Mono.Android): the soft keyboard (it only records whether it is shown), animations (kept, never run),
// and content queries, which read the rows the device holds in its data folder (none when absent).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Android.App;
using Android.Runtime;
using Android.Views;

namespace Android.Views.InputMethods
{
    /// <summary>
    /// Mirrors the Mono.Android keyboard, animation, content and cursor types so that code calling
    /// them compiles and runs, with query results coming back as JSON rows through RowCursor.
    /// </summary>
    [Flags] public enum ImeAction { ImeNull = 0, Unspecified = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6, Previous = 7, ImeMaskAction = 255 }
    [Flags] public enum ImeFlags { NoExtractUi = 268435456, NoFullscreen = 33554432, NoPersonalizedLearning = 16777216 }
    [Flags] public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }
    [Flags] public enum ShowFlags { Implicit = 1, Forced = 2 }
    [Flags] public enum ShowSoftInputFlags { None = 0, Implicit = 1, Forced = 2 }

    public partial class InputMethodManager : Java.Lang.Object
    {
        public bool IsAcceptingText { get; private set; }
        /// <summary>
        /// The view and flags are ignored. This always returns true and marks text as accepted,
        /// whereas Android returns false when the view is not the one the input method is serving.
        /// </summary>
        public bool ShowSoftInput(View view, ShowFlags flags) { IsAcceptingText = true; return true; }
        public bool ShowSoftInput(View view, ShowSoftInputFlags flags) { IsAcceptingText = true; return true; }
        /// <summary>
        /// The window token and flags are ignored and true is always returned, whereas Android
        /// returns false when the token does not match the served window.
        /// </summary>
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) { IsAcceptingText = false; return true; }
    }

    public partial class EditorInfo : Java.Lang.Object
    {
        public ImeAction ImeOptions { get; set; }
        public Android.Text.InputTypes InputType { get; set; }
    }
}

namespace Android.Views.Animations
{
    public partial class Transformation : Java.Lang.Object
    {
        public float Alpha { get; set; } = 1;
    }

    public interface IInterpolator : Android.Animation.ITimeInterpolator { }

    /// <summary>An animation's settings: the app starts none, so nothing runs it.</summary>
    public abstract partial class Animation : Java.Lang.Object
    {
        public long Duration { get; set; }
        public long StartOffset { get; set; }
        public IInterpolator Interpolator { get; set; }
        public event EventHandler<AnimationEndEventArgs> AnimationEnd;
        protected virtual void ApplyTransformation(float interpolatedTime, Transformation t) { }
        public virtual bool WillChangeBounds() => true;
        public virtual void Initialize(int width, int height, int parentWidth, int parentHeight) { }
        public void Cancel() { }
        public partial class AnimationEndEventArgs : EventArgs { public AnimationEndEventArgs(Animation animation) { Animation = animation; } public Animation Animation { get; } }
    }
}

namespace Android.Content.PM
{
    [Flags] public enum ForegroundService { TypeDataSync = 1, TypeMediaPlayback = 2, TypeShortService = 2048, TypeSpecialUse = 1073741824 }
}

namespace Android.Content
{
    public static partial class ContentUris
    {
        public static Android.Net.Uri.Builder AppendId(Android.Net.Uri.Builder builder, long id) => builder.AppendEncodedPath(id.ToString());
        public static Android.Net.Uri WithAppendedId(Android.Net.Uri contentUri, long id) => Android.Net.Uri.Parse(contentUri.ToString().TrimEnd('/') + "/" + id);
    }

    /// <summary>
    /// Answers content queries from what the device holds: rows of a provider live in the data folder as
    /// content/AUTHORITY/TABLE.json (an array of objects); file:// and content:// files are read and written.
    /// </summary>
    public partial class ContentResolver : Java.Lang.Object
    {
        public const string SchemeContent = "content";
        public const string SchemeFile = "file";
        internal static ContentResolver Device { get; } = new ContentResolver();

        internal static string Table(Android.Net.Uri uri)
        {
            var segments = uri.PathSegments.TakeWhile(s => !long.TryParse(s, out _)).ToArray();
            return Path.Combine(DeviceHost.DataPath("content"), uri.Host ?? "", string.Join("_", segments) + ".json");
        }

        /// <summary>A file's path on the device for a file:// or content:// (FileProvider or picked) uri.</summary>
        internal static string FilePath(Android.Net.Uri uri) => uri.Scheme == SchemeFile ? uri.Path : DeviceHost.ContentFile(uri);

        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            var file = Table(uri);
            var rows = File.Exists(file) ? JsonSerializer.Deserialize<List<Dictionary<string, JsonElement>>>(File.ReadAllText(file)) : new();
            return new Android.Database.RowCursor(projection, Select(uri, rows, selection, selectionArgs, sortOrder));
        }
        /// <summary>
        /// The query arguments and the cancellation signal are dropped, so every row of the table
        /// comes back with no selection or sort order applied. Android applies the selection and
        /// sorting that the bundle carries.
        /// </summary>
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, Android.OS.Bundle queryArgs, Android.OS.CancellationSignal cancellationSignal) => Query(uri, projection, null, null, null);

        public Stream OpenInputStream(Android.Net.Uri uri) => File.OpenRead(FilePath(uri) ?? throw new Java.IO.FileNotFoundException(uri.ToString()));
        public Stream OpenOutputStream(Android.Net.Uri uri) => File.Create(FilePath(uri) ?? throw new Java.IO.FileNotFoundException(uri.ToString()));
        public Stream OpenOutputStream(Android.Net.Uri uri, string mode) => mode.Contains('a') ? File.Open(FilePath(uri), FileMode.Append) : OpenOutputStream(uri);
        /// <summary>
        /// A missing file gives a descriptor whose Length is -1, instead of the
        /// FileNotFoundException that Android throws.
        /// </summary>
        public Android.Content.Res.AssetFileDescriptor OpenAssetFileDescriptor(Android.Net.Uri uri, string mode) => new Android.Content.Res.AssetFileDescriptor(FilePath(uri));
        public string GetType(Android.Net.Uri uri) => DeviceHost.MimeType(FilePath(uri));
        public int Delete(Android.Net.Uri url, string where, string[] selectionArgs) { var p = FilePath(url); if (p != null && File.Exists(p)) { File.Delete(p); return 1; } return 0; }
    }
}

namespace Android.Content.Res
{
    public partial class AssetFileDescriptor : Java.Lang.Object, IDisposable
    {
        internal AssetFileDescriptor(string path) { FileDescriptor = new Java.IO.FileDescriptor(path); Length = path != null && File.Exists(path) ? new FileInfo(path).Length : -1; }
        public Java.IO.FileDescriptor FileDescriptor { get; }
        public long Length { get; }
        public void Close() { }
    }
}

namespace Android.Database
{
    public interface ICursor : IJavaObject
    {
        int Count { get; }
        bool MoveToNext();
        bool MoveToFirst();
        bool MoveToPosition(int position);
        int Position { get; }
        int GetColumnIndex(string columnName);
        int GetColumnIndexOrThrow(string columnName);
        string GetColumnName(int columnIndex);
        string[] GetColumnNames();
        string GetString(int columnIndex);
        int GetInt(int columnIndex);
        long GetLong(int columnIndex);
        double GetDouble(int columnIndex);
        float GetFloat(int columnIndex);
        byte[] GetBlob(int columnIndex);
        bool IsNull(int columnIndex);
        void Close();
        bool IsClosed { get; }
    }

    /// <summary>A cursor over rows held as JSON objects.</summary>
    internal sealed class RowCursor : Java.Lang.Object, ICursor
    {
        readonly List<Dictionary<string, JsonElement>> rows; readonly string[] columns; int position = -1;
        internal RowCursor(string[] projection, List<Dictionary<string, JsonElement>> rows)
        {
            this.rows = rows;
            columns = projection ?? rows.SelectMany(r => r.Keys).Distinct().ToArray();
        }
        JsonElement? Cell(int i) => position >= 0 && position < rows.Count && i >= 0 && i < columns.Length && rows[position].TryGetValue(columns[i], out var v) ? v : null;
        public int Count => rows.Count;
        public bool MoveToNext() => ++position < rows.Count;
        public bool MoveToFirst() { position = 0; return rows.Count > 0; }
        public bool MoveToPosition(int p) { position = p; return p >= 0 && p < rows.Count; }
        public int Position => position;
        public int GetColumnIndex(string columnName) => Array.IndexOf(columns, columnName);
        public int GetColumnIndexOrThrow(string columnName) => GetColumnIndex(columnName) is var i && i >= 0 ? i : throw new Java.Lang.IllegalArgumentException("column '" + columnName + "' does not exist");
        public string GetColumnName(int columnIndex) => columns[columnIndex];
        public string[] GetColumnNames() => columns;
        public string GetString(int i) => Cell(i) is { } v ? (v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Null ? null : v.GetRawText()) : null;
        public int GetInt(int i) => Cell(i) is { } v ? (v.ValueKind == JsonValueKind.Number ? v.GetInt32() : v.ValueKind == JsonValueKind.True ? 1 : int.TryParse(v.ToString(), out var n) ? n : 0) : 0;
        public long GetLong(int i) => Cell(i) is { } v ? (v.ValueKind == JsonValueKind.Number ? v.GetInt64() : long.TryParse(v.ToString(), out var n) ? n : 0) : 0;
        public double GetDouble(int i) => Cell(i) is { ValueKind: JsonValueKind.Number } v ? v.GetDouble() : 0;
        public float GetFloat(int i) => (float)GetDouble(i);
        public byte[] GetBlob(int i) => GetString(i) is { } s ? Convert.FromBase64String(s) : null;
        public bool IsNull(int i) => Cell(i) is not { } v || v.ValueKind == JsonValueKind.Null;
        public void Close() => IsClosed = true;
        public bool IsClosed { get; private set; }
    }
}

namespace Android.Media
{
    public partial class AudioAttributes : Java.Lang.Object { }
}
