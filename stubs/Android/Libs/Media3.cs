// Stand-in for Xamarin.AndroidX.Media3 (Common, ExoPlayer, Transformer, Effect, UI): a player and a player
// view that keep what they are given and play nothing, and a video transformer that writes its output (a
// copy of the input: nothing is re-encoded) and reports to its listeners on the main thread. The app also
// imports the namespaces AndroidX.Media3.Common.Util and AndroidX.Media3.Effect; they exist here with one
// internal type each, so they add no names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using AndroidX.Media3.Common;

namespace AndroidX.Media3.Common
{
    [Register("androidx/media3/common/MediaItem", DoNotGenerateAcw = true)]
    public sealed partial class MediaItem : Java.Lang.Object
    {
        internal MediaItem(string uri) { Uri = uri; }
        /// <summary>Stand-in only: where the media is.</summary>
        internal string Uri { get; }

        public static MediaItem FromUri(string uri) => new MediaItem(uri);
        public static MediaItem FromUri(Android.Net.Uri uri) => new MediaItem(uri?.ToString());
        public override string ToString() => "MediaItem(" + Uri + ")";

        [Register("androidx/media3/common/MediaItem$Builder", DoNotGenerateAcw = true)]
        public sealed partial class Builder : Java.Lang.Object
        {
            string uri;
            public Builder SetUri(string uri) { this.uri = uri; return this; }
            public Builder SetUri(Android.Net.Uri uri) { this.uri = uri?.ToString(); return this; }
            public MediaItem Build() => new MediaItem(uri);
        }
    }

    [Register("androidx/media3/common/Player", "", "AndroidX.Media3.Common.IPlayerInvoker")]
    public partial interface IPlayer : IJavaObject, Java.Interop.IJavaPeerable
    {
        void SetMediaItem(MediaItem mediaItem);
        void Prepare();
        void Play();
        void Pause();
        void Stop();
        void Release();
        bool PlayWhenReady { get; set; }
        bool IsPlaying { get; }
    }

    namespace Util
    {
        // The app imports androidx.media3.common.util and names nothing from it; this type only makes the namespace exist.
        sealed class MediaCommonUtilNamespace { }
    }
}

namespace AndroidX.Media3.ExoPlayer
{
    [Register("androidx/media3/exoplayer/ExoPlayer", "", "AndroidX.Media3.ExoPlayer.IExoPlayerInvoker")]
    public partial interface IExoPlayer : IPlayer
    {
    }

    [Register("androidx/media3/exoplayer/ExoPlayer$Builder", DoNotGenerateAcw = true)]
    public sealed partial class ExoPlayerBuilder : Java.Lang.Object
    {
        /// <summary>
        /// The context is ignored, and Build gives a player that keeps its item and flags but
        /// decodes and renders nothing, unlike ExoPlayer, which plays the media.
        /// </summary>
        public ExoPlayerBuilder(Context context) { }
        public IExoPlayer Build() => new Player();

        /// <summary>Keeps its media item and state; plays nothing.</summary>
        sealed class Player : Java.Lang.Object, IExoPlayer
        {
            bool released, prepared;
            public MediaItem MediaItem { get; private set; }
            public bool PlayWhenReady { get; set; }
            public bool IsPlaying => PlayWhenReady && prepared && !released && MediaItem != null;
            public void SetMediaItem(MediaItem mediaItem) => MediaItem = mediaItem;
            public void Prepare() => prepared = !released;
            public void Play() => PlayWhenReady = true;
            public void Pause() => PlayWhenReady = false;
            public void Stop() { PlayWhenReady = false; prepared = false; }
            public void Release() { released = true; PlayWhenReady = false; }
        }
    }
}

namespace AndroidX.Media3.UI
{
    [Register("androidx/media3/ui/PlayerView", DoNotGenerateAcw = true)]
    public partial class PlayerView : Android.Widget.FrameLayout
    {
        public PlayerView(Context context) : base(context) { }
        public PlayerView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public IPlayer Player { get; set; }
        public bool UseController { get; set; } = true;
        public bool ControllerHideOnTouch { get; set; } = true;
        public bool IsControllerFullyVisible { get; private set; }

        /// <summary>Raised when the controls show or hide; Visibility is the controls' new ViewStates value.</summary>
        public event EventHandler<ControllerVisibilityEventArgs> ControllerVisibility;

        public void ShowController() => SetController(true);
        public void HideController() => SetController(false);

        void SetController(bool visible)
        {
            if (!UseController || IsControllerFullyVisible == visible) return;
            IsControllerFullyVisible = visible;
            ControllerVisibility?.Invoke(this, new ControllerVisibilityEventArgs((int)(visible ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone)));
        }

        public partial class ControllerVisibilityEventArgs : EventArgs
        {
            public ControllerVisibilityEventArgs(int visibility) { Visibility = visibility; }
            public int Visibility { get; }
        }
    }
}

namespace AndroidX.Media3.Effect
{
    // The app imports androidx.media3.effect and names nothing from it; this type only makes the namespace exist.
    sealed class MediaEffectNamespace { }
}

namespace AndroidX.Media3.Transformer
{
    [Register("androidx/media3/transformer/EditedMediaItem", DoNotGenerateAcw = true)]
    public sealed partial class EditedMediaItem : Java.Lang.Object
    {
        internal EditedMediaItem(MediaItem mediaItem) { MediaItem = mediaItem; }
        internal MediaItem MediaItem { get; }

        [Register("androidx/media3/transformer/EditedMediaItem$Builder", DoNotGenerateAcw = true)]
        public sealed partial class Builder : Java.Lang.Object
        {
            readonly MediaItem mediaItem;
            public Builder(MediaItem mediaItem) { this.mediaItem = mediaItem; }
            public EditedMediaItem Build() => new EditedMediaItem(mediaItem);
        }
    }

    /// <summary>What is exported: here the edited items, one after the other.</summary>
    [Register("androidx/media3/transformer/Composition", DoNotGenerateAcw = true)]
    public sealed partial class Composition : Java.Lang.Object
    {
        internal Composition(IList<EditedMediaItem> items) { Items = items; }
        internal IList<EditedMediaItem> Items { get; }
    }

    [Register("androidx/media3/transformer/ExportResult", DoNotGenerateAcw = true)]
    public sealed partial class ExportResult : Java.Lang.Object
    {
        internal ExportResult(long fileSizeBytes) { FileSizeBytes = fileSizeBytes; }
        public long FileSizeBytes { get; }
    }

    [Register("androidx/media3/transformer/ExportException", DoNotGenerateAcw = true)]
    public sealed partial class ExportException : Java.Lang.Exception
    {
        internal ExportException(string message) : base(message) { }
    }

    [Register("androidx/media3/transformer/TransformationRequest", DoNotGenerateAcw = true)]
    public sealed partial class TransformationRequest : Java.Lang.Object
    {
    }

    /// <summary>Exports media to a file. The output is a copy of the (first) input; listeners hear the end on the main thread.</summary>
    [Register("androidx/media3/transformer/Transformer", DoNotGenerateAcw = true)]
    public sealed partial class Transformer : Java.Lang.Object
    {
        readonly List<IListener> listeners;
        Transformer(List<IListener> listeners) { this.listeners = listeners; }

        public void Start(MediaItem mediaItem, string path) => Start(new EditedMediaItem(mediaItem), path);
        public void Start(EditedMediaItem editedMediaItem, string path) => Export(new Composition(new List<EditedMediaItem> { editedMediaItem }), path);
        /// <summary>
        /// Cancel does nothing here, because the copy has already finished when Start returns. The
        /// real Transformer stops an export that is in progress.
        /// </summary>
        public void Cancel() { }

        /// <summary>
        /// Here the copy runs on the calling thread before Start returns, and only the listener
        /// calls are posted. Media3's Transformer returns at once and exports in the background.
        /// </summary>
        void Export(Composition composition, string path)
        {
            var uri = composition.Items.FirstOrDefault()?.MediaItem?.Uri;
            string input = uri == null ? null : uri.Contains("://") ? Android.Content.ContentResolver.FilePath(Android.Net.Uri.Parse(uri)) : uri;
            ExportException error = null;
            long size = 0;
            try
            {
                if (input == null || !File.Exists(input)) throw new FileNotFoundException("No such input: " + uri);
                if (Path.GetDirectoryName(Path.GetFullPath(path)) is { } dir) Directory.CreateDirectory(dir);
                // The input file is copied over any existing output, byte for byte. Media3's
                // Transformer decodes the media and encodes or remuxes it into the output formats.
                File.Copy(input, path, true);
                size = new FileInfo(path).Length;
            }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException or ArgumentException)
            {
                error = new ExportException(e.Message);
            }
            var result = new ExportResult(size);
            new Handler(Looper.MainLooper).Post(() =>
            {
                foreach (var l in listeners.ToList())
                    if (error == null) l.OnCompleted(composition, result); else l.OnError(composition, result, error);
            });
        }

        [Register("androidx/media3/transformer/Transformer$Listener", "", "AndroidX.Media3.Transformer.Transformer/IListenerInvoker")]
        public partial interface IListener : IJavaObject, Java.Interop.IJavaPeerable
        {
            void OnCompleted(Composition composition, ExportResult exportResult);
            void OnError(Composition composition, ExportResult exportResult, ExportException exportException);
            /// <summary>
            /// This stub never calls OnFallbackApplied. Transformer calls it when it has to change
            /// the requested output settings.
            /// </summary>
            void OnFallbackApplied(Composition composition, TransformationRequest originalTransformationRequest, TransformationRequest fallbackTransformationRequest);
        }

        [Register("androidx/media3/transformer/Transformer$Builder", DoNotGenerateAcw = true)]
        public sealed partial class Builder : Java.Lang.Object
        {
            readonly List<IListener> listeners = new();
            public Builder(Context context) { }
            public Builder AddListener(IListener listener) { listeners.Add(listener); return this; }
            /// <summary>
            /// Both mime type setters ignore their argument here, so the output keeps the input's
            /// formats. Transformer uses them as the output's video and audio formats.
            /// </summary>
            public Builder SetVideoMimeType(string videoMimeType) => this;
            public Builder SetAudioMimeType(string audioMimeType) => this;
            public Transformer Build() => new Transformer(listeners.ToList());
        }
    }
}
