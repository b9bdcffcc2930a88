/*
 * Keeps a weak reference to whichever activity was most recently created, resumed or paused, using
 * lifecycle callbacks that Init registers on the application. It exposes that activity as
 * CurrentActivity, which is null before Init and after the activity has been collected.
 */
using Android.App;

namespace MeltaRo;

static class Platform
{
    public static Activity CurrentActivity => lifecycleListener?.Activity;

    static ActivityLifecycleContextListener lifecycleListener;

    public static void Init(Application application)
    {
        lifecycleListener = new ActivityLifecycleContextListener();
        application.RegisterActivityLifecycleCallbacks(lifecycleListener);
    }
}

sealed class ActivityLifecycleContextListener : Java.Lang.Object, Application.IActivityLifecycleCallbacks
{
    /// <summary>
    /// The reference is weak so that tracking the current activity does not keep a destroyed
    /// activity in memory.
    /// </summary>
    WeakReference<Activity> currentActivity = new(null);

    internal Activity Activity
    {
        get => currentActivity.TryGetTarget(out var activity) ? activity : null;
        set => currentActivity.SetTarget(value);
    }

    void Application.IActivityLifecycleCallbacks.OnActivityCreated(Activity activity, global::Android.OS.Bundle savedInstanceState)
    {
        // Each newly created activity also refreshes the display density stored in Tools.
        Tools.DisplayDensity = activity.Resources.DisplayMetrics.Density;
        Activity = activity;
    }
    void Application.IActivityLifecycleCallbacks.OnActivityDestroyed(Activity activity) { }
    void Application.IActivityLifecycleCallbacks.OnActivityPaused(Activity activity) => Activity = activity;
    void Application.IActivityLifecycleCallbacks.OnActivityResumed(Activity activity) => Activity = activity;
    void Application.IActivityLifecycleCallbacks.OnActivitySaveInstanceState(Activity activity, global::Android.OS.Bundle outState) { }
    void Application.IActivityLifecycleCallbacks.OnActivityStarted(Activity activity)
    {
        // Starting any activity other than AuthorizationManagementActivity resets
        // Tools.LastPickerTime to DateTime.MinValue.
        if (activity is not AuthorizationManagementActivity)
            Tools.LastPickerTime = DateTime.MinValue;
    }
    void Application.IActivityLifecycleCallbacks.OnActivityStopped(Activity activity) { }
}
