// Stand-in for the Android build of Xamarin.Essentials (NuGet serves only its reference assembly, which
// throws): AppInfo from the device's package (name from the app's "app_name" string), MainThread posting to
// the device's main looper, and Platform's current activity (the device's top activity). SecureStorage is
// left out: the app has its own MeltaRo.SecureStorage, and a second one would make the name ambiguous.
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;

namespace Xamarin.Essentials
{
    public static partial class AppInfo
    {
        static Context Context => Application.Context;

        public static string PackageName => Context?.PackageName ?? DeviceHost.PackageName;

        /// <summary>The app's label: its "app_name" string, else its package name.</summary>
        public static string Name
        {
            get
            {
                var id = Context?.Resources.GetIdentifier("app_name", "string", PackageName) ?? 0;
                return id != 0 ? Context.Resources.GetString(id) : PackageName;
            }
        }

        public static string VersionString => DeviceHost.VersionName;
        public static string BuildString => DeviceHost.VersionCode.ToString();
        public static Version Version => Version.TryParse(VersionString, out var v) ? v : new Version(0, 0);

        /// <summary>Opens the system's settings screen of this app (another app: the device prints the intent).</summary>
        public static void ShowSettingsUI() => ShowSettingsUI(PackageName);

        /// <summary>
        /// Opens the settings screen of the named package. Xamarin.Essentials' own method takes no package; the
        /// app (MeltaRo/GoogleBillingHelper.cs) passes the Play Store's.
        /// </summary>
        public static void ShowSettingsUI(string packageName)
        {
            var intent = new Intent("android.settings.APPLICATION_DETAILS_SETTINGS", global::Android.Net.Uri.Parse("package:" + packageName)).AddFlags(ActivityFlags.NewTask);
            (Platform.CurrentActivity ?? Context).StartActivity(intent);
        }
    }

    public static partial class MainThread
    {
        public static bool IsMainThread => Looper.MainLooper.IsCurrentThread;

        /// <summary>Runs the action now when on the main thread, else posts it to the main looper.</summary>
        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread) action();
            else new Handler(Looper.MainLooper).Post(action);
        }

        public static Task InvokeOnMainThreadAsync(Action action) => InvokeOnMainThreadAsync(() => { action(); return true; });

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<T> func)
        {
            if (IsMainThread)
            {
                try { return Task.FromResult(func()); }
                catch (Exception e) { return Task.FromException<T>(e); }
            }
            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            new Handler(Looper.MainLooper).Post(() =>
            {
                try { tcs.SetResult(func()); }
                catch (Exception e) { tcs.SetException(e); }
            });
            return tcs.Task;
        }

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask) => InvokeOnMainThreadAsync<Task>(funcTask).Unwrap();

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask) => InvokeOnMainThreadAsync<Task<T>>(funcTask).Unwrap();
    }

    public static partial class Platform
    {
        /// <summary>The activity in front: the device's top activity.</summary>
        public static Activity CurrentActivity => DeviceHost.TopActivity;

        public static Context AppContext => Application.Context;

        public static void Init(Application application) { }

        public static void Init(Activity activity, Bundle bundle) { }
    }
}
