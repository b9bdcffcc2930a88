// Stand-in for AndroidX.Fragment, AndroidX.Activity and AndroidX.AppCompat.App (Xamarin.AndroidX.*):
// fragment transactions run the fragment lifecycle into their container; DialogFragment.Show runs
// OnCreateDialog / OnCreateView and shows the dialog; activity-result launchers get their result when the
// started activity finishes; the app-compat alert dialog keeps title, message, items, view and buttons, and
// pressing a button calls its handler.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Activity.Result;
using AndroidX.Activity.Result.Contract;

namespace AndroidX.Core.App
{
    public partial class ComponentActivity : Android.App.Activity
    {
        public ComponentActivity() { }
        protected ComponentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}

namespace AndroidX.Activity
{
    public partial class ComponentActivity : AndroidX.Core.App.ComponentActivity
    {
        OnBackPressedDispatcher dispatcher;
        public ComponentActivity() { }
        protected ComponentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public OnBackPressedDispatcher OnBackPressedDispatcher => dispatcher ??= new OnBackPressedDispatcher(() => base.OnBackPressed());
        public override void OnBackPressed() => OnBackPressedDispatcher.OnBackPressed();
        public ActivityResultLauncher RegisterForActivityResult(ActivityResultContract contract, IActivityResultCallback callback) => new ActivityResultLauncher(this, contract, callback);
        public AndroidX.Lifecycle.Lifecycle Lifecycle { get; } = new AndroidX.Lifecycle.Lifecycle();
    }

    public partial class OnBackPressedDispatcher : Java.Lang.Object
    {
        readonly List<OnBackPressedCallback> callbacks = new();
        readonly Action fallback;
        internal OnBackPressedDispatcher(Action fallback) { this.fallback = fallback; }
        public void AddCallback(OnBackPressedCallback onBackPressedCallback) => callbacks.Add(onBackPressedCallback);
        /// <summary>
        /// The owner is ignored in this stub, so the callback is active at once and is never
        /// removed; AndroidX adds it only while the owner is started and removes it when the owner
        /// is destroyed.
        /// </summary>
        public void AddCallback(AndroidX.Lifecycle.ILifecycleOwner owner, OnBackPressedCallback onBackPressedCallback) => callbacks.Add(onBackPressedCallback);
        public bool HasEnabledCallbacks => callbacks.Any(c => c.Enabled);
        public void OnBackPressed()
        {
            var callback = callbacks.LastOrDefault(c => c.Enabled);
            if (callback != null) callback.HandleOnBackPressed(); else fallback();
        }
    }

    public abstract partial class OnBackPressedCallback : Java.Lang.Object
    {
        protected OnBackPressedCallback(bool enabled) { Enabled = enabled; }
        public bool Enabled { get; set; }
        public abstract void HandleOnBackPressed();
        /// <summary>
        /// Remove does nothing in this stub, so the callback stays in its dispatcher and keeps
        /// handling back presses while Enabled; in AndroidX it removes the callback from every
        /// dispatcher it was added to.
        /// </summary>
        public void Remove() { }
    }

    public static partial class EdgeToEdge
    {
        /// <summary>
        /// Does nothing in this stub; in AndroidX it makes the system bars transparent and lays the
        /// window out behind them.
        /// </summary>
        public static void Enable(ComponentActivity activity) { }
    }
}

namespace AndroidX.Activity.Result
{
    public interface IActivityResultCallback : IJavaObject { void OnActivityResult(Java.Lang.Object result); }

    public partial class ActivityResult : Java.Lang.Object
    {
        public ActivityResult(int resultCode, Intent data) { ResultCode = resultCode; Data = data; }
        public int ResultCode { get; }
        public Intent Data { get; }
    }

    /// <summary>Launches what the contract asks for; the result reaches the callback when the device answers.</summary>
    public partial class ActivityResultLauncher : Java.Lang.Object
    {
        readonly Context context; readonly ActivityResultContract contract; readonly IActivityResultCallback callback;
        internal ActivityResultLauncher(Context context, ActivityResultContract contract, IActivityResultCallback callback) { this.context = context; this.contract = contract; this.callback = callback; }
        public void Launch(Java.Lang.Object input) => contract.Launch(context, input, result => callback.OnActivityResult(result));
        /// <summary>
        /// The options are dropped in this stub; AndroidX passes them on to the started activity.
        /// </summary>
        public void Launch(Java.Lang.Object input, AndroidX.Core.App.ActivityOptionsCompat options) => Launch(input);
        /// <summary>
        /// Does nothing in this stub; in AndroidX, unregistering releases the launcher so it cannot
        /// be launched again.
        /// </summary>
        public void Unregister() { }
        public ActivityResultContract Contract => contract;
    }
}

namespace AndroidX.Activity.Result.Contract
{
    public abstract partial class ActivityResultContract : Java.Lang.Object
    {
        internal abstract void Launch(Context context, Java.Lang.Object input, Action<Java.Lang.Object> deliver);
    }

    public partial class ActivityResultContracts : Java.Lang.Object
    {
        public partial class StartActivityForResult : ActivityResultContract
        {
            internal override void Launch(Context context, Java.Lang.Object input, Action<Java.Lang.Object> deliver) =>
                DeviceHost.StartActivityForResult(context, (Intent)input, (code, data) => deliver(new ActivityResult((int)code, data)));
        }

        public partial class RequestPermission : ActivityResultContract
        {
            internal override void Launch(Context context, Java.Lang.Object input, Action<Java.Lang.Object> deliver) =>
                DeviceHost.RequestPermissions(new[] { input.ToString() }, granted => deliver(new Java.Lang.Boolean(granted[0])));
        }

        public partial class RequestMultiplePermissions : ActivityResultContract
        {
            internal override void Launch(Context context, Java.Lang.Object input, Action<Java.Lang.Object> deliver)
            {
                var permissions = JavaArray(input);
                DeviceHost.RequestPermissions(permissions, granted =>
                {
                    var map = new Java.Util.HashMap();
                    for (int i = 0; i < permissions.Length; i++) map.Put(new Java.Lang.String(permissions[i]), new Java.Lang.Boolean(granted[i]));
                    deliver(map);
                });
            }
        }

        public partial class GetContent : ActivityResultContract
        {
            internal override void Launch(Context context, Java.Lang.Object input, Action<Java.Lang.Object> deliver) =>
                DeviceHost.PickContent(input?.ToString(), uris => deliver(uris.FirstOrDefault()));
        }

        public partial class GetMultipleContents : ActivityResultContract
        {
            internal override void Launch(Context context, Java.Lang.Object input, Action<Java.Lang.Object> deliver) =>
                DeviceHost.PickContent(input?.ToString(), uris => deliver(new Java.Util.ArrayList(uris.Cast<Java.Lang.Object>())));
        }

        public partial class OpenDocument : ActivityResultContract
        {
            internal override void Launch(Context context, Java.Lang.Object input, Action<Java.Lang.Object> deliver) =>
                DeviceHost.PickContent(string.Join(",", JavaArray(input)), uris => deliver(uris.FirstOrDefault()));
        }

        public partial class CreateDocument : ActivityResultContract
        {
            readonly string mimeType;
            public CreateDocument(string mimeType) { this.mimeType = mimeType; }
            internal override void Launch(Context context, Java.Lang.Object input, Action<Java.Lang.Object> deliver) =>
                DeviceHost.CreateDocument(input?.ToString(), mimeType, uri => deliver(uri));
        }

        public partial class TakePicture : ActivityResultContract
        {
            internal override void Launch(Context context, Java.Lang.Object input, Action<Java.Lang.Object> deliver) =>
                DeviceHost.TakePicture((Android.Net.Uri)input, ok => deliver(new Java.Lang.Boolean(ok)));
        }

        internal static string[] JavaArray(Java.Lang.Object input) => input switch
        {
            null => System.Array.Empty<string>(),
            Android.Runtime.JavaArray<string> a => a.ToArray(),
            _ => new[] { input.ToString() },
        };
    }
}

namespace AndroidX.Lifecycle
{
    public interface ILifecycleOwner : IJavaObject { }
    public partial class Lifecycle : Java.Lang.Object { }
}

namespace AndroidX.Fragment.App
{
    public partial class FragmentActivity : AndroidX.Activity.ComponentActivity, AndroidX.Lifecycle.ILifecycleOwner
    {
        FragmentManager fragments;
        public FragmentActivity() { }
        protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public FragmentManager SupportFragmentManager => fragments ??= new FragmentManager(this, null);
        internal FragmentManager Fragments => fragments;
    }

    public partial class Fragment : Java.Lang.Object, AndroidX.Lifecycle.ILifecycleOwner
    {
        internal FragmentActivity activity;
        internal FragmentManager manager;
        FragmentManager childManager;
        internal FragmentManager ChildManagerIfAny => childManager;
        internal int containerId;
        internal string state = "new";

        public Fragment() { }
        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public FragmentActivity Activity => activity;
        public Context Context => activity;
        public Resources Resources => (activity ?? Android.App.Application.Context)?.Resources ?? Resources.System;
        public Bundle Arguments { get; set; }
        public View View { get; internal set; }
        public string Tag { get; internal set; }
        public int Id => containerId;
        public bool IsAdded => manager != null && state != "removed";
        /// <summary>
        /// In this stub a fragment that was never added also counts as detached; in AndroidX only a
        /// fragment that has been through Detach does.
        /// </summary>
        public bool IsDetached => !IsAdded;
        public bool IsRemoving { get; internal set; }
        public bool IsResumed => state == "resumed";
        public bool IsVisible => IsAdded && !IsHidden && View?.Visibility == ViewStates.Visible;
        public bool IsHidden { get; internal set; }
        public bool UserVisibleHint { get; set; } = true;
        public bool RetainInstance { get; set; }
        public FragmentManager ParentFragmentManager => manager;
        public FragmentManager FragmentManager => manager;
        public FragmentManager ChildFragmentManager => childManager ??= new FragmentManager(activity, this);
        public Fragment ParentFragment => manager?.host;
        public LayoutInflater LayoutInflater => LayoutInflater.From(activity);
        /// <summary>
        /// Returns the fragment itself in this stub; AndroidX gives a separate owner whose
        /// lifecycle runs only from view creation to view destruction.
        /// </summary>
        public AndroidX.Lifecycle.ILifecycleOwner ViewLifecycleOwner => this;
        public FragmentActivity RequireActivity() => activity ?? throw new Java.Lang.IllegalStateException($"Fragment {this} not attached to an activity.");
        public Context RequireContext() => RequireActivity();
        public View RequireView() => View ?? throw new Java.Lang.IllegalStateException($"Fragment {this} did not return a View from onCreateView().");
        public Bundle RequireArguments() => Arguments ?? throw new Java.Lang.IllegalStateException($"Fragment {this} does not have any arguments.");
        public Fragment RequireParentFragment() => ParentFragment ?? throw new Java.Lang.IllegalStateException($"Fragment {this} is not a child Fragment.");
        public string GetString(int resId) => Resources.GetString(resId);
        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);
        /// <summary>
        /// Ignored in this stub; AndroidX records the flag and asks the fragment for its menu items
        /// only when it is set.
        /// </summary>
        public void SetHasOptionsMenu(bool hasMenu) { }
        public void StartActivity(Intent intent) => RequireActivity().StartActivity(intent);
        public void StartActivity(Intent intent, Bundle options) => StartActivity(intent);
        public void StartActivityForResult(Intent intent, int requestCode) => DeviceHost.StartActivityForResult(activity, intent, (code, data) => OnActivityResult(requestCode, code, data));
        public ActivityResultLauncher RegisterForActivityResult(ActivityResultContract contract, IActivityResultCallback callback) => new ActivityResultLauncherProxy(this, contract, callback);
        public void RequestPermissions(string[] permissions, int requestCode) => DeviceHost.RequestPermissions(permissions, g => OnRequestPermissionsResult(requestCode, permissions, g.Select(x => x ? Android.Content.PM.Permission.Granted : Android.Content.PM.Permission.Denied).ToArray()));

        public virtual void OnAttach(Context context) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnHiddenChanged(bool hidden) { }
        public virtual void OnConfigurationChanged(Configuration newConfig) { }
        public virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }
        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public override string ToString() => GetType().Name;

        sealed class ActivityResultLauncherProxy : ActivityResultLauncher
        {
            internal ActivityResultLauncherProxy(Fragment f, ActivityResultContract contract, IActivityResultCallback callback) : base(new FragmentContext(f), contract, callback) { }
        }
        /// <summary>A fragment registers its launchers before it is attached; they launch from its activity when used.</summary>
        sealed class FragmentContext(Fragment f) : ContextWrapper
        {
            internal Fragment Fragment => f;
            public override void StartActivity(Intent intent) => f.RequireActivity().StartActivity(intent);
        }
    }

    public partial class FragmentManager : Java.Lang.Object
    {
        internal readonly FragmentActivity activity;
        internal readonly Fragment host;
        internal readonly List<Fragment> fragments = new();
        internal FragmentManager(FragmentActivity activity, Fragment host) { this.activity = activity; this.host = host; }
        public IList<Fragment> Fragments => fragments.ToList();
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
        public Fragment FindFragmentByTag(string tag) => fragments.LastOrDefault(f => f.Tag == tag && f.IsAdded);
        public Fragment FindFragmentById(int id) => fragments.LastOrDefault(f => f.containerId == id && f.IsAdded);
        public bool ExecutePendingTransactions() { DeviceHost.RunPendingFragmentTransactions(this); return true; }
        /// <summary>
        /// Always false in this stub; AndroidX reports true once the host has saved its state,
        /// which is when plain Commit throws.
        /// </summary>
        public bool IsStateSaved => false;
        public bool IsDestroyed => activity?.IsDestroyed ?? false;
        public int BackStackEntryCount => backStack.Count;
        internal readonly Stack<List<Fragment>> backStack = new();
        /// <summary>
        /// Popping here only removes the fragments the transaction's run returned; AndroidX
        /// reverses every operation of the entry, so removed or replaced fragments come back.
        /// </summary>
        public bool PopBackStackImmediate() { if (backStack.Count == 0) return false; foreach (var f in backStack.Pop()) DeviceHost.RemoveFragment(this, f); return true; }
        public void PopBackStack() => Android.OS.Looper.MainLooper.Enqueue(() => PopBackStackImmediate(), 0);
        internal ViewGroup Container(int id) => (host?.View ?? activity?.ContentView)?.FindViewById(id) as ViewGroup;
    }

    public partial class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        internal readonly List<(string op, int container, Fragment fragment, string tag)> ops = new();
        bool addToBackStack;
        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }
        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Op("add", containerViewId, fragment, null);
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Op("add", containerViewId, fragment, tag);
        public FragmentTransaction Add(Fragment fragment, string tag) => Op("add", 0, fragment, tag);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Op("replace", containerViewId, fragment, null);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Op("replace", containerViewId, fragment, tag);
        public FragmentTransaction Remove(Fragment fragment) => Op("remove", 0, fragment, null);
        public FragmentTransaction Show(Fragment fragment) => Op("show", 0, fragment, null);
        public FragmentTransaction Hide(Fragment fragment) => Op("hide", 0, fragment, null);
        public FragmentTransaction Attach(Fragment fragment) => Op("attach", 0, fragment, null);
        public FragmentTransaction Detach(Fragment fragment) => Op("detach", 0, fragment, null);
        public FragmentTransaction AddToBackStack(string name) { addToBackStack = true; return this; }
        /// <summary>
        /// This setter and the next four only return the transaction in this stub; AndroidX stores
        /// the ordering, transition, animations or primary fragment and uses them when the
        /// transaction runs.
        /// </summary>
        public FragmentTransaction SetReorderingAllowed(bool reorderingAllowed) => this;
        public FragmentTransaction SetTransition(int transit) => this;
        public FragmentTransaction SetCustomAnimations(int enter, int exit) => this;
        public FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit) => this;
        public FragmentTransaction SetPrimaryNavigationFragment(Fragment fragment) => this;
        FragmentTransaction Op(string op, int container, Fragment fragment, string tag) { ops.Add((op, container, fragment, tag)); return this; }
        /// <summary>
        /// Always returns 0 in this stub; AndroidX returns the back stack entry's identifier after
        /// AddToBackStack, otherwise a negative number.
        /// </summary>
        public int Commit() { Android.OS.Looper.MainLooper.Enqueue(Run, 0); return 0; }
        public int CommitAllowingStateLoss() => Commit();
        public void CommitNow() => Run();
        public void CommitNowAllowingStateLoss() => Run();
        void Run()
        {
            var added = DeviceHost.RunFragmentTransaction(manager, ops);
            if (addToBackStack) manager.backStack.Push(added);
        }
    }

    public partial class DialogFragment : Fragment, IDialogInterfaceOnDismissListener, IDialogInterfaceOnCancelListener
    {
        public const int StyleNormal = 0, StyleNoTitle = 1, StyleNoFrame = 2, StyleNoInput = 3;
        public DialogFragment() { }
        protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public Dialog Dialog { get; internal set; }
        public bool Cancelable { get; set; } = true;
        public bool ShowsDialog { get; set; } = true;
        public int Theme { get; private set; }
        /// <summary>
        /// The style is ignored in this stub and only the theme is kept; AndroidX also applies the
        /// style when it sets up the dialog.
        /// </summary>
        public void SetStyle(int style, int theme) => Theme = theme;
        public Dialog RequireDialog() => Dialog ?? throw new Java.Lang.IllegalStateException($"DialogFragment {this} does not have a Dialog.");
        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new AndroidX.AppCompat.App.AppCompatDialog(RequireActivity(), Theme);
        public virtual void SetupDialog(Dialog dialog, int style) { }
        public virtual void OnDismiss(IDialogInterface dialog) { if (IsAdded && !IsRemoving) DeviceHost.RemoveFragment(manager, this); }
        public virtual void OnCancel(IDialogInterface dialog) { }
        public virtual void Show(FragmentManager manager, string tag) => manager.BeginTransaction().Add(this, tag).Commit();
        public virtual int Show(FragmentTransaction transaction, string tag) => transaction.Add(this, tag).Commit();
        public virtual void ShowNow(FragmentManager manager, string tag) => manager.BeginTransaction().Add(this, tag).CommitNow();
        public virtual void Dismiss() { if (Dialog != null) Dialog.Dismiss(); else if (IsAdded && !IsRemoving) manager.BeginTransaction().Remove(this).Commit(); }
        public virtual void DismissAllowingStateLoss() => Dismiss();
        /// <summary>
        /// Same as Dismiss in this stub, so without a dialog the removal waits in the queue;
        /// AndroidX removes the fragment before returning.
        /// </summary>
        public virtual void DismissNow() => Dismiss();
    }
}

namespace AndroidX.Core.App
{
    public partial class ActivityOptionsCompat : Java.Lang.Object { }
}
