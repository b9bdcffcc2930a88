// Stand-in for Xamarin.Android.Glide (Bumptech.Glide): request managers and builders that load a picture
// into an ImageView or a future. Bytes, files and file/content uris are decoded with the stand-in's
// BitmapFactory, so a view shows "bitmap WxH"; web addresses are fetched through the device's network
// (Xamarin.Android.Net.AndroidMessageHandler). A target size (Override, Submit(w, h)) with a cropping
// transformation gives a bitmap of exactly that size, without one the picture is scaled down to fit in it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Bumptech.Glide.Load;
using Bumptech.Glide.Load.Resource.Bitmap;
using Bumptech.Glide.Request;
using Bumptech.Glide.Request.Target;
using AndroidBitmap = Android.Graphics.Bitmap;

namespace Bumptech.Glide
{
    [Register("com/bumptech/glide/Glide", DoNotGenerateAcw = true)]
    public partial class Glide : Java.Lang.Object
    {
        public static RequestManager With(Context context) => new RequestManager(context);
        public static RequestManager With(Activity activity) => new RequestManager(activity);
        public static RequestManager With(AndroidX.Fragment.App.FragmentActivity activity) => new RequestManager(activity);
        /// <summary>
        /// A fragment with no context yet falls back to the application context, where Glide throws
        /// because the fragment is not attached.
        /// </summary>
        public static RequestManager With(AndroidX.Fragment.App.Fragment fragment) => new RequestManager(fragment.Context ?? Application.Context);
        public static RequestManager With(View view) => new RequestManager(view.Context);
    }

    [Register("com/bumptech/glide/RequestManager", DoNotGenerateAcw = true)]
    public partial class RequestManager : Java.Lang.Object
    {
        internal RequestManager(Context context) { Context = context ?? Application.Context; }
        internal Context Context { get; }

        public RequestBuilder AsBitmap() => new RequestBuilder(this);
        public RequestBuilder AsDrawable() => new RequestBuilder(this);
        public RequestBuilder Load(byte[] model) => AsDrawable().Load(model);
        public RequestBuilder Load(string model) => AsDrawable().Load(model);
        public RequestBuilder Load(Android.Net.Uri model) => AsDrawable().Load(model);
        public RequestBuilder Load(Java.IO.File model) => AsDrawable().Load(model);

        /// <summary>Cancels what is loading into the view and clears it (its placeholder is none).</summary>
        public void Clear(View view)
        {
            if (view is not ImageView image) return;
            RequestBuilder.Loads.Remove(image);
            image.SetImageDrawable(null);
        }
    }

    /// <summary>One request: what to load, how to size and transform it, and where it goes.</summary>
    [Register("com/bumptech/glide/RequestBuilder", DoNotGenerateAcw = true)]
    public partial class RequestBuilder : BaseRequestOptions
    {
        internal static readonly ConditionalWeakTable<ImageView, object> Loads = new();
        readonly RequestManager manager;
        object model;

        internal RequestBuilder(RequestManager manager) { this.manager = manager; }

        public RequestBuilder Load(byte[] model) { this.model = model; return this; }
        public RequestBuilder Load(string model) { this.model = model; return this; }
        public RequestBuilder Load(Android.Net.Uri model) { this.model = model; return this; }
        public RequestBuilder Load(Java.IO.File model) { this.model = model; return this; }

        public RequestBuilder Apply(BaseRequestOptions options) { CopyFrom(options); return this; }
        public new RequestBuilder CenterCrop() { base.CenterCrop(); return this; }
        public new RequestBuilder CircleCrop() { base.CircleCrop(); return this; }
        public new RequestBuilder FitCenter() { base.FitCenter(); return this; }
        public new RequestBuilder Transform(params ITransformation[] transformations) { base.Transform(transformations); return this; }
        public new RequestBuilder Override(int size) { base.Override(size); return this; }
        public new RequestBuilder Override(int width, int height) { base.Override(width, height); return this; }
        public new RequestBuilder Placeholder(int resourceId) { base.Placeholder(resourceId); return this; }
        public new RequestBuilder Error(int resourceId) { base.Error(resourceId); return this; }

        /// <summary>Shows the picture in the view: at once for local sources, when fetched for web addresses.</summary>
        public ITarget Into(ImageView view)
        {
            var token = new object();
            Loads.AddOrUpdate(view, token);
            var target = new ImageViewTarget(view);
            var model = this.model;
            // The view's size and scale type play no part. Without Override, the bitmap keeps its
            // decoded size. Glide sizes to the view and, when no transformation is set, picks one
            // from the view's scale type.
            var options = Snapshot();
            if (IsWeb(model, out var url))
            {
                if (options.placeholder != 0) view.SetImageResource(options.placeholder);
                Task.Run(() => Fetch(url)).ContinueWith(t => new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() =>
                {
                    if (Loads.TryGetValue(view, out var current) && current == token) Show(view, t.IsCompletedSuccessfully ? options.Size(t.Result) : null, options);
                }));
                return target;
            }
            // Local sources are decoded and shown on the calling thread before Into returns,
            // unlike Glide, which always loads in the background and sets the picture later.
            Show(view, options.Size(Decode(model)), options);
            return target;
        }

        /// <summary>A future whose Get gives the bitmap at its original size (sized by any Override).</summary>
        public IFutureTarget Submit() => Submit(0, 0);

        public IFutureTarget Submit(int width, int height)
        {
            var options = Snapshot();
            if (width > 0 && height > 0) options.Override(width, height);
            var model = this.model;
            // Nothing loads until the first Get, which then decodes or fetches on the calling
            // thread, the main thread included. Glide starts the load at Submit and throws when
            // Get is called on the main thread.
            return new FutureTarget(() =>
            {
                var bitmap = options.Size(IsWeb(model, out var url) ? Fetch(url) : Decode(model));
                return bitmap ?? throw new Java.Util.Concurrent.ExecutionException("Failed to load resource: " + Describe(model));
            });
        }

        static void Show(ImageView view, AndroidBitmap bitmap, BaseRequestOptions options)
        {
            if (bitmap != null) view.SetImageBitmap(bitmap);
            else if (options.error != 0) view.SetImageResource(options.error);
            else view.SetImageDrawable(null);
        }

        static bool IsWeb(object model, out string url)
        {
            url = model switch { string s => s, Android.Net.Uri u => u.ToString(), _ => null };
            return url != null && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase));
        }

        static AndroidBitmap Decode(object model) => model switch
        {
            byte[] bytes => Android.Graphics.BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length),
            Java.IO.File file => DecodeFile(file.AbsolutePath),
            Android.Net.Uri uri => DecodeFile(Android.Content.ContentResolver.FilePath(uri)),
            string s when s.Contains("://") => DecodeFile(Android.Content.ContentResolver.FilePath(Android.Net.Uri.Parse(s))),
            string path => DecodeFile(path),
            _ => null,
        };

        static AndroidBitmap DecodeFile(string path) => path != null && File.Exists(path) ? Android.Graphics.BitmapFactory.DecodeFile(path) : null;

        static AndroidBitmap Fetch(string url)
        {
            using var client = new HttpClient(new Xamarin.Android.Net.AndroidMessageHandler());
            var bytes = client.GetByteArrayAsync(url).GetAwaiter().GetResult();
            return Android.Graphics.BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
        }

        static string Describe(object model) => model switch { byte[] b => b.Length + " bytes", null => "null", _ => model.ToString() };

        sealed class ImageViewTarget(ImageView view) : Java.Lang.Object, ITarget
        {
            public ImageView View => view;
        }

        sealed class FutureTarget(Func<AndroidBitmap> load) : Java.Lang.Object, IFutureTarget
        {
            readonly Lazy<AndroidBitmap> result = new(load);
            public Java.Lang.Object Get() => result.Value;
        }
    }
}

namespace Bumptech.Glide.Request
{
    /// <summary>Size, transformations and placeholders of a request.</summary>
    [Register("com/bumptech/glide/request/BaseRequestOptions", DoNotGenerateAcw = true)]
    public abstract partial class BaseRequestOptions : Java.Lang.Object
    {
        internal int width, height, placeholder, error;
        internal bool crop, fit;
        internal readonly List<ITransformation> transformations = new();

        public BaseRequestOptions CenterCrop() => Transform(new global::Bumptech.Glide.Load.Resource.Bitmap.CenterCrop());
        public BaseRequestOptions CircleCrop() => Transform(new global::Bumptech.Glide.Load.Resource.Bitmap.CircleCrop());
        public BaseRequestOptions FitCenter() => Transform(new global::Bumptech.Glide.Load.Resource.Bitmap.FitCenter());
        public BaseRequestOptions Transform(params ITransformation[] transformations)
        {
            foreach (var t in transformations)
            {
                this.transformations.Add(t);
                // Transformations pile up and the flags only ever turn on. So CenterCrop then
                // FitCenter leaves both flags set, and crop wins in Size. Glide keeps only the
                // latest transformation.
                crop |= t is global::Bumptech.Glide.Load.Resource.Bitmap.CenterCrop or global::Bumptech.Glide.Load.Resource.Bitmap.CircleCrop;
                fit |= t is global::Bumptech.Glide.Load.Resource.Bitmap.FitCenter;
            }
            return this;
        }
        public BaseRequestOptions Override(int size) => Override(size, size);
        public BaseRequestOptions Override(int width, int height) { this.width = width; this.height = height; return this; }
        public BaseRequestOptions Placeholder(int resourceId) { placeholder = resourceId; return this; }
        public BaseRequestOptions Error(int resourceId) { error = resourceId; return this; }

        internal void CopyFrom(BaseRequestOptions o)
        {
            if (o.width > 0) (width, height) = (o.width, o.height);
            if (o.placeholder != 0) placeholder = o.placeholder;
            if (o.error != 0) error = o.error;
            Transform(o.transformations.ToArray());
        }

        internal BaseRequestOptions Snapshot() { var copy = new RequestOptions(); copy.CopyFrom(this); return copy; }

        /// <summary>The bitmap as the request delivers it: cropped to the target size, or scaled down into it.</summary>
        internal Android.Graphics.Bitmap Size(Android.Graphics.Bitmap bitmap)
        {
            if (bitmap == null || width <= 0 || height <= 0) return bitmap;
            // Cropping here stretches the bitmap to the target. A 200x100 bitmap with Override(50)
            // and CenterCrop becomes 50x50, its width shrunk four times and its height two, and
            // CircleCrop gives the same square. Glide keeps the aspect ratio and cuts off the
            // overflow, and CircleCrop masks a circle.
            if (crop) return Android.Graphics.Bitmap.CreateScaledBitmap(bitmap, width, height, true);
            double scale = Math.Min((double)width / bitmap.Width, (double)height / bitmap.Height);
            if (scale >= 1 && !fit) return bitmap;
            return Android.Graphics.Bitmap.CreateScaledBitmap(bitmap, Math.Max(1, (int)Math.Round(bitmap.Width * scale)), Math.Max(1, (int)Math.Round(bitmap.Height * scale)), true);
        }
    }

    [Register("com/bumptech/glide/request/RequestOptions", DoNotGenerateAcw = true)]
    public partial class RequestOptions : BaseRequestOptions
    {
    }

    /// <summary>A target whose Get waits for the loaded bitmap (and throws ExecutionException when loading failed).</summary>
    [Register("com/bumptech/glide/request/FutureTarget", "", "Bumptech.Glide.Request.IFutureTargetInvoker")]
    public partial interface IFutureTarget : Java.Util.Concurrent.IFuture, Target.ITarget
    {
    }
}

namespace Bumptech.Glide.Request.Target
{
    [Register("com/bumptech/glide/request/target/Target", "", "Bumptech.Glide.Request.Target.ITargetInvoker")]
    public partial interface ITarget : IJavaObject, Java.Interop.IJavaPeerable
    {
    }
}

namespace Bumptech.Glide.Load
{
    [Register("com/bumptech/glide/load/Transformation", "", "Bumptech.Glide.Load.ITransformationInvoker")]
    public partial interface ITransformation : IJavaObject, Java.Interop.IJavaPeerable
    {
    }
}

namespace Bumptech.Glide.Load.Engine
{
    [Register("com/bumptech/glide/load/engine/DiskCacheStrategy", DoNotGenerateAcw = true)]
    public abstract partial class DiskCacheStrategy : Java.Lang.Object
    {
        sealed class Named(string name) : DiskCacheStrategy { public override string ToString() => name; }
        public static DiskCacheStrategy All { get; } = new Named("ALL");
        public static DiskCacheStrategy None { get; } = new Named("NONE");
        public static DiskCacheStrategy Data { get; } = new Named("DATA");
        public static DiskCacheStrategy Resource { get; } = new Named("RESOURCE");
        public static DiskCacheStrategy Automatic { get; } = new Named("AUTOMATIC");
    }
}

namespace Bumptech.Glide.Load.Resource.Bitmap
{
    [Register("com/bumptech/glide/load/resource/bitmap/BitmapTransformation", DoNotGenerateAcw = true)]
    public abstract partial class BitmapTransformation : Java.Lang.Object, ITransformation
    {
    }

    [Register("com/bumptech/glide/load/resource/bitmap/CenterCrop", DoNotGenerateAcw = true)]
    public partial class CenterCrop : BitmapTransformation
    {
    }

    [Register("com/bumptech/glide/load/resource/bitmap/CircleCrop", DoNotGenerateAcw = true)]
    public partial class CircleCrop : BitmapTransformation
    {
    }

    [Register("com/bumptech/glide/load/resource/bitmap/FitCenter", DoNotGenerateAcw = true)]
    public partial class FitCenter : BitmapTransformation
    {
    }

    /// <summary>Rounds the corners; the size stays.</summary>
    [Register("com/bumptech/glide/load/resource/bitmap/RoundedCorners", DoNotGenerateAcw = true)]
    public partial class RoundedCorners : BitmapTransformation
    {
        /// <summary>
        /// The radius is ignored and no corner is rounded in this stub, unlike Glide. The bitmap
        /// comes back just as Size gives it.
        /// </summary>
        public RoundedCorners(int roundingRadius) { }
    }
}

namespace Java.Util.Concurrent
{
    // Stand-in for java.util.concurrent.ExecutionException (Mono.Android), which a Glide future's Get throws.
    [Register("java/util/concurrent/ExecutionException", DoNotGenerateAcw = true)]
    public partial class ExecutionException : Java.Lang.Exception
    {
        public ExecutionException(string message) : base(message) { }
    }
}
