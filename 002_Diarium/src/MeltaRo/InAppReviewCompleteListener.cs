/*
 * Waits for a ReviewInfo request to finish and, if it succeeded, starts the in-app review flow in
 * the stored activity.
 */
using Android.App;
using Xamarin.Google.Android.Play.Core.Review;

namespace MeltaRo;

sealed class InAppReviewCompleteListener : Java.Lang.Object, Android.Gms.Tasks.IOnCompleteListener
{
    IReviewManager manager;
    Activity activity;

    public InAppReviewCompleteListener(IReviewManager manager, Activity activity)
    {
        this.manager = manager;
        this.activity = activity;
    }

    public void OnComplete(Android.Gms.Tasks.Task task)
    {
        // A failed request is ignored, so no review flow appears.
        if (task.IsSuccessful)
            manager.LaunchReviewFlow(activity, (ReviewInfo)task.GetResult(Java.Lang.Class.FromType(typeof(ReviewInfo))));
    }
}
