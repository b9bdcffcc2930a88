/*
 * Looks up the media named by the "id" argument on the host MediaActivity at first access, then
 * caches it.
 */
using Android.Runtime;
using AndroidX.Fragment.App;
using MeltaRo;

namespace Diarium {
    internal abstract class MediaFragment : Fragment {
        DiaryMedia media;
        protected DiaryMedia Media => media ??= (Activity as MediaActivity).GetMediaForId(Arguments.GetLong("id"));
    }
}
