// Stand-in for Xamarin.Google.Android.Play.Review (in-app review) and the Task type of
// Xamarin.GooglePlayServices.Tasks (Android.Gms.Tasks) that it answers with. Nothing is shown: requesting
// the review flow completes with a review info, launching it completes at once; the device prints a line.
// Listeners added to a task run on the main thread, as the library's do.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;

namespace Android.Gms.Tasks
{
    [Register("com/google/android/gms/tasks/OnCompleteListener", "", "Android.Gms.Tasks.IOnCompleteListenerInvoker")]
    public partial interface IOnCompleteListener : IJavaObject, Java.Interop.IJavaPeerable
    {
        void OnComplete(Task task);
    }

    /// <summary>The result of an asynchronous call; the stand-in's tasks are complete when handed out.</summary>
    [Register("com/google/android/gms/tasks/Task", DoNotGenerateAcw = true)]
    public abstract partial class Task : Java.Lang.Object
    {
        public abstract bool IsComplete { get; }
        public abstract bool IsSuccessful { get; }
        public abstract bool IsCanceled { get; }
        public abstract Java.Lang.Exception Exception { get; }
        public abstract Java.Lang.Object Result { get; }
        public abstract Java.Lang.Object GetResult(Java.Lang.Class exceptionType);
        public abstract Task AddOnCompleteListener(IOnCompleteListener listener);
    }

    /// <summary>A task that has finished with a result (or an exception).</summary>
    sealed class CompletedTask : Task
    {
        readonly Java.Lang.Object result;
        readonly Java.Lang.Exception exception;
        internal CompletedTask(Java.Lang.Object result, Java.Lang.Exception exception = null) { this.result = result; this.exception = exception; }
        public override bool IsComplete => true;
        public override bool IsSuccessful => exception == null;
        public override bool IsCanceled => false;
        public override Java.Lang.Exception Exception => exception;
        public override Java.Lang.Object Result => exception == null ? result : throw new Java.Lang.RuntimeException(exception.Message);
        public override Java.Lang.Object GetResult(Java.Lang.Class exceptionType) => exception == null ? result : throw exception;
        public override Task AddOnCompleteListener(IOnCompleteListener listener)
        {
            new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() => listener.OnComplete(this));
            return this;
        }
    }
}

namespace Xamarin.Google.Android.Play.Core.Review
{
    [Register("com/google/android/play/core/review/ReviewManager", "", "Xamarin.Google.Android.Play.Core.Review.IReviewManagerInvoker")]
    public partial interface IReviewManager : IJavaObject, Java.Interop.IJavaPeerable
    {
        global::Android.Gms.Tasks.Task RequestReviewFlow();
        global::Android.Gms.Tasks.Task LaunchReviewFlow(global::Android.App.Activity activity, ReviewInfo reviewInfo);
    }

    [Register("com/google/android/play/core/review/ReviewInfo", DoNotGenerateAcw = true)]
    public abstract partial class ReviewInfo : Java.Lang.Object
    {
    }

    [Register("com/google/android/play/core/review/ReviewManagerFactory", DoNotGenerateAcw = true)]
    public partial class ReviewManagerFactory : Java.Lang.Object
    {
        public static IReviewManager Create(Context context) => new ReviewManager();

        sealed class ReviewManager : Java.Lang.Object, IReviewManager
        {
            public global::Android.Gms.Tasks.Task RequestReviewFlow() => new global::Android.Gms.Tasks.CompletedTask(new PlainReviewInfo());

            public global::Android.Gms.Tasks.Task LaunchReviewFlow(global::Android.App.Activity activity, ReviewInfo reviewInfo)
            {
                DeviceHost.Say("In-app review flow launched (nothing shown)");
                return new global::Android.Gms.Tasks.CompletedTask(null);
            }
        }

        sealed class PlainReviewInfo : ReviewInfo { }
    }
}
