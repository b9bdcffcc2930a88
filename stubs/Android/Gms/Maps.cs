// Stand-in for Xamarin.GooglePlayServices.Maps: the map model types. Nothing is drawn.
using Android.Runtime;

namespace Android.Gms.Maps.Model
{
    [Register("com/google/android/gms/maps/model/CameraPosition", DoNotGenerateAcw = true)]
    public sealed partial class CameraPosition : Java.Lang.Object
    {
    }
}
