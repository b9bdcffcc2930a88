// Stand-in for Plugin.CurrentActivity: the current activity is the device's top activity (one set by the
// app counts until the device has one in front).
using System;
using Android.App;
using Android.Content;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public partial interface ICurrentActivity
    {
        Activity Activity { get; set; }
        Context AppContext { get; }
        void Init(Application application);
        void Init(Activity activity, Bundle bundle);
    }

    public static partial class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();

        sealed class CurrentActivityImplementation : ICurrentActivity
        {
            WeakReference<Activity> set = new(null);
            public Activity Activity
            {
                get => DeviceHost.TopActivity ?? (set.TryGetTarget(out var a) ? a : null);
                set => set = new WeakReference<Activity>(value);
            }
            public Context AppContext => Application.Context;
            public void Init(Application application) { }
            public void Init(Activity activity, Bundle bundle) => Activity = activity;
        }
    }
}
