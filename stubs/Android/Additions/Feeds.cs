// Stand-in for Android.Provider.MediaStore (Mono.Android): the content uris of the device's photos and
// videos and the column names the camera roll query reads (ContentResolver answers from the rows the
// device holds: content/media/external_images_media.json and external_video_media.json under the data
// folder; "datetaken" is milliseconds since 1970).
using Android.Runtime;

namespace Android.Provider
{
    [Register("android/provider/MediaStore", DoNotGenerateAcw = true)]
    public sealed partial class MediaStore : Java.Lang.Object
    {
        public const string Authority = "media";

        [Register("android/provider/MediaStore$Images", DoNotGenerateAcw = true)]
        public sealed partial class Images : Java.Lang.Object
        {
            [Register("android/provider/MediaStore$Images$Media", DoNotGenerateAcw = true)]
            public sealed partial class Media : Java.Lang.Object
            {
                public static Android.Net.Uri ExternalContentUri { get; } = Android.Net.Uri.Parse("content://" + Authority + "/external/images/media");

                public static partial class InterfaceConsts
                {
                    public const string Id = "_id";
                    public const string DateTaken = "datetaken";
                }
            }
        }

        [Register("android/provider/MediaStore$Video", DoNotGenerateAcw = true)]
        public sealed partial class Video : Java.Lang.Object
        {
            [Register("android/provider/MediaStore$Video$Media", DoNotGenerateAcw = true)]
            public sealed partial class Media : Java.Lang.Object
            {
                public static Android.Net.Uri ExternalContentUri { get; } = Android.Net.Uri.Parse("content://" + Authority + "/external/video/media");

                public static partial class InterfaceConsts
                {
                    public const string Id = "_id";
                    public const string DateTaken = "datetaken";
                }
            }
        }
    }
}
