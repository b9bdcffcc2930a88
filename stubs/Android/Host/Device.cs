// Stand-in only (no Android counterpart): the device itself. It creates the app's Application, keeps the
// activity stack and runs the lifecycles on the main thread, runs fragment transactions, keeps the dialogs,
// toasts, notifications, alarms, jobs, receivers and services, answers permission and picker requests, and
// hands out the system services. The start (stubs/Device) and the tests drive it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;

namespace Android.App
{
    public static partial class DeviceHost
    {
        static readonly List<Activity> stack = new();
        static readonly List<Dialog> dialogs = new();
        static readonly List<(BroadcastReceiver receiver, IntentFilter filter)> receiverFilters = new();
        internal static readonly Dictionary<string, NotificationChannel> Channels = new();
        internal static readonly Dictionary<int, Job.JobInfo> Jobs = new();
        static readonly Dictionary<Type, Service> services = new();
        static readonly Dictionary<string, Java.Lang.Object> systemServices = new();
        static Assembly appAssembly;

        public static string VersionName { get; set; } = "1.0";
        public static long VersionCode { get; set; } = 1;
        public static long InstallTime { get; set; } = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        /// <summary>What the device printed since it was last asked: toasts, clipboard clips, notifications, intents for other apps, crashes.</summary>
        public static List<string> Log { get; } = new();
        public static event Action<string> Logged;
        internal static void Say(string line) { lock (Log) Log.Add(line); Logged?.Invoke(line); }

        public static IReadOnlyList<Activity> Activities => stack.Where(a => !a.IsFinishing).ToList();
        public static Activity TopActivity => stack.LastOrDefault(a => !a.IsFinishing);
        public static IReadOnlyList<Dialog> Dialogs => dialogs.ToList();
        public static Application Application => Android.App.Application.Context as Application;

        // ---- the main thread ----

        /// <summary>Makes the calling thread the device's main thread.</summary>
        public static void BecomeMainThread()
        {
            Looper.MainLooper.thread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new MainSynchronizationContext());
        }

        /// <summary>Runs the main queue until nothing is due and nothing new came for quietMillis; delayed messages due within maxDelay are waited for.</summary>
        public static void RunUntilIdle(int quietMillis = 200, long maxDelay = 1500, int maxMillis = 30000)
        {
            if (!Looper.MainLooper.IsCurrentThread) BecomeMainThread();
            var until = Environment.TickCount64 + maxMillis;
            while (Environment.TickCount64 < until)
            {
                var next = Looper.MainLooper.Next(quietMillis, maxDelay);
                if (next == null) return;
                next();
            }
        }

        /// <summary>Runs an action on the main thread now, then the queue until idle.</summary>
        public static void Run(Action action) { if (!Looper.MainLooper.IsCurrentThread) BecomeMainThread(); action(); RunUntilIdle(); }

        static void Post(Action action) => Looper.MainLooper.Enqueue(action, 0);

        // ---- the application ----

        /// <summary>Starts the app's process: creates the [Application] class (or a plain one) and runs its OnCreate.</summary>
        public static Application CreateApplication(Assembly app)
        {
            if (!Looper.MainLooper.IsCurrentThread) BecomeMainThread();
            appAssembly = app;
            var type = app.GetTypes().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.GetCustomAttribute<ApplicationAttribute>() != null) ?? typeof(Application);
            var ctor = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, new[] { typeof(IntPtr), typeof(Android.Runtime.JniHandleOwnership) });
            var application = (Application)(ctor != null ? ctor.Invoke(new object[] { IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer }) : Activator.CreateInstance(type, true));
            Android.App.Application.Context = application;
            application.OnCreate();
            return application;
        }

        /// <summary>Sends the launcher intent to the MainLauncher activity, as tapping the app's icon does.</summary>
        public static void Launch()
        {
            var launcher = AppTypes<Activity>().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var intent = new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher).AddFlags(ActivityFlags.NewTask);
            intent.Component = new ComponentName(Android.App.Application.Context, launcher);
            StartActivity(Android.App.Application.Context, intent, null, -1);
        }

        /// <summary>Ends the app's process as the system would: activities are destroyed, services and state dropped.</summary>
        public static void Kill()
        {
            foreach (var a in stack.ToList()) { a.IsFinishing = true; }
            stack.Clear(); dialogs.Clear(); receiverFilters.Clear(); services.Clear(); systemServices.Clear();
            SharedPreferences.Forget();
            Android.App.Application.Context = null;
        }

        public static IEnumerable<Type> AppTypes<T>() => (appAssembly ?? Application?.GetType().Assembly)?.GetTypes().Where(t => typeof(T).IsAssignableFrom(t) && !t.IsAbstract) ?? Enumerable.Empty<Type>();

        // ---- activities ----

        static Type Resolve(Intent intent)
        {
            if (intent.Component?.Type is { } t) return t;
            if (intent.Component?.ClassName is { } name)
                return AppTypes<Activity>().FirstOrDefault(x => x.FullName == name || x.GetCustomAttribute<ActivityAttribute>()?.Name == name || x.Name == name.Split('.').Last());
            return AppTypes<Activity>().FirstOrDefault(a => Matches(a, intent));
        }

        /// <summary>
        /// On Android, an implicit start also requires the filter to declare the intent's
        /// categories (and the default category). This match looks only at actions, schemes and
        /// host, so categories play no part.
        /// </summary>
        static bool Matches(Type type, Intent intent) => type.GetCustomAttributes<IntentFilterAttribute>().Any(f =>
            f.Actions.Contains(intent.Action) &&
            (f.DataScheme == null && f.DataSchemes == null || intent.Data != null && ((f.DataSchemes ?? new[] { f.DataScheme }).Contains(intent.Data.Scheme))) &&
            (f.DataHost == null || intent.Data?.Host == f.DataHost));

        internal static IList<ResolveInfo> QueryActivities(Intent intent) =>
            AppTypes<Activity>().Where(a => Matches(a, intent)).Select(a => new ResolveInfo { ActivityInfo = new ActivityInfo { Name = a.FullName, PackageName = PackageName } }).Concat(WebBrowser(intent)).ToList();

        internal static void StartActivity(Context from, Intent intent, Bundle options, int requestCode) =>
            StartActivity(from, intent, requestCode, requestCode >= 0 && from is Activity a ? (r, d) => a.PerformActivityResult(requestCode, r, d) : null);

        internal static void StartActivityForResult(Context from, Intent intent, Action<Result, Intent> onResult) => StartActivity(from, intent, 0, onResult);

        static void StartActivity(Context from, Intent intent, int requestCode, Action<Result, Intent> onResult)
        {
            var caller = from as Activity ?? (from as ContextWrapper)?.BaseContext as Activity;
            var type = Resolve(intent);
            if (type == null && onResult != null && intent.Action is Intent.ActionCreateDocument or Intent.ActionGetContent or Intent.ActionOpenDocument or Intent.ActionPick)
            {
                // The system's document pickers: the user picks (or names) a file as the start or a test says.
                if (intent.Action == Intent.ActionCreateDocument)
                    CreateDocument(intent.GetStringExtra(Intent.ExtraTitle), intent.Type, uri => onResult(uri == null ? Result.Canceled : Result.Ok, uri == null ? null : new Intent().SetData(uri)));
                else
                    PickContent(intent.Type, uris => onResult(uris.Length == 0 ? Result.Canceled : Result.Ok, uris.Length == 0 ? null : new Intent().SetData(uris[0])));
                return;
            }
            if (type == null)
            {
                if (intent.Action == Intent.ActionChooser && intent.GetParcelableExtra(Intent.ExtraIntent) is Intent target) intent = target;
                Say("→ other app: " + intent);
                if (onResult != null) Post(() => onResult(Result.Canceled, null));
                return;
            }
            Post(() => Open(caller, type, intent, onResult));
        }

        static void Open(Activity caller, Type type, Intent intent, Action<Result, Intent> onResult)
        {
            var attr = type.GetCustomAttribute<ActivityAttribute>();
            var mode = attr?.LaunchMode ?? LaunchMode.Multiple;
            if (intent.Flags.HasFlag(ActivityFlags.ClearTask)) foreach (var a in stack.ToList()) Close(a, false);
            var existing = stack.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);
            var top = TopActivity;
            if (existing != null && (intent.Flags.HasFlag(ActivityFlags.ClearTop) || mode == LaunchMode.SingleTask || (existing == top && (mode == LaunchMode.SingleTop || intent.Flags.HasFlag(ActivityFlags.SingleTop)))))
            {
                foreach (var above in stack.Skip(stack.IndexOf(existing) + 1).Reverse().ToList()) Close(above, false);
                if (mode != LaunchMode.Multiple || intent.Flags.HasFlag(ActivityFlags.SingleTop))
                {
                    if (existing.state == "resumed") existing.PerformPause();
                    existing.Intent = intent;
                    existing.PerformNewIntent(intent);
                    Resume(existing);
                    return;
                }
                Close(existing, false);
            }
            // The activity in front is paused first, even one that is finishing, as Android does.
            top = stack.LastOrDefault(a => a.state != "destroyed");
            var activity = (Activity)Activator.CreateInstance(type, true);
            activity.Intent = intent;
            activity.caller = caller;
            activity.onResult = onResult;
            if (top != null && top.state == "resumed") { top.PerformPause(); Application?.Dispatch(c => c.OnActivityPaused(top)); }
            stack.Add(activity);
            Create(activity, null);
            if (!activity.IsFinishing) Resume(activity);
            if (top != null)
            {
                Stop(top);
                if (top.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true) Close(top, false);
            }
        }

        static void Create(Activity a, Bundle state)
        {
            a.PerformCreate(state);
            // An activity that finishes in OnCreate is neither started nor resumed, as on Android.
            if (a.IsFinishing) return;
            a.PerformStart();
            Application?.Dispatch(c => c.OnActivityStarted(a));
        }

        static void Resume(Activity a)
        {
            if (a.state == "stopped") { a.PerformRestart(); a.PerformStart(); Application?.Dispatch(c => c.OnActivityStarted(a)); }
            a.PerformResume();
            Application?.Dispatch(c => c.OnActivityResumed(a));
            ForFragments(a, f => { if (f.state == "started") { f.OnResume(); f.state = "resumed"; } });
        }

        static void Stop(Activity a)
        {
            if (a.state == "resumed") { a.PerformPause(); Application?.Dispatch(c => c.OnActivityPaused(a)); }
            if (a.state != "paused") return;
            ForFragments(a, f => { if (f.state == "resumed") { f.OnPause(); f.OnStop(); f.state = "started"; } });
            a.PerformStop();
            Application?.Dispatch(c => c.OnActivityStopped(a));
        }

        static void Close(Activity a, bool resumeBelow)
        {
            if (a.state == "destroyed") return;
            a.IsFinishing = true;
            Stop(a);
            foreach (var d in dialogs.Where(d => d.Context == a || (d.Context as ContextWrapper)?.BaseContext == a).ToList()) d.Dismiss();
            ForFragments(a, f => Teardown(f));
            a.PerformDestroy();
            Application?.Dispatch(c => c.OnActivityDestroyed(a));
            stack.Remove(a);
            a.onResult?.Invoke(a.resultCode, a.resultData);
            if (resumeBelow && TopActivity is { } below && below.state != "resumed") Resume(below);
        }

        internal static void Finish(Activity a) { a.IsFinishing = true; Post(() => Close(a, true)); }
        internal static void FinishAll() => Post(() => { foreach (var a in stack.ToList()) Close(a, false); });
        internal static bool IsTaskRoot(Activity a) => stack.FirstOrDefault(x => !x.IsFinishing) == a;
        /// <summary>
        /// An empty body in this stub: on Android, InvalidateOptionsMenu makes the activity build
        /// its options menu again, calling OnCreateOptionsMenu and OnPrepareOptionsMenu; here
        /// nothing is called.
        /// </summary>
        internal static void InvalidateOptionsMenu(Activity a) { }

        internal static void Recreate(Activity a) => Post(() =>
        {
            if (!stack.Contains(a)) return;
            var index = stack.IndexOf(a);
            var wasResumed = a.state == "resumed";
            var saved = new Bundle();
            Stop(a);
            a.PerformSaveInstanceState(saved);
            // The fragment manager keeps its dialog fragments: each is made anew with its arguments and saved state and
            // shown in the new activity, as Android does; plain dialogs go.
            var kept = (a as FragmentActivity)?.Fragments?.fragments.OfType<DialogFragment>().Where(f => f.IsAdded && f.containerId == 0)
                .Select(f => { var state = new Bundle(); f.OnSaveInstanceState(state); return (f, state); }).ToList();
            ForFragments(a, f => Teardown(f));
            foreach (var d in dialogs.Where(d => d.Context == a).ToList()) d.Dismiss();
            a.PerformDestroy();
            Application?.Dispatch(c => c.OnActivityDestroyed(a));
            var fresh = (Activity)Activator.CreateInstance(a.GetType(), true);
            fresh.Intent = a.Intent; fresh.caller = a.caller; fresh.onResult = a.onResult;
            stack[index] = fresh;
            Create(fresh, saved);
            foreach (var (f, state) in kept ?? new())
            {
                var again = (Fragment)Activator.CreateInstance(f.GetType(), true);
                again.Arguments = f.Arguments;
                AddFragment(((FragmentActivity)fresh).SupportFragmentManager, 0, again, f.Tag, state);
            }
            if (wasResumed) Resume(fresh); else Stop(fresh);
        });

        /// <summary>The back key: closes the top dialog when it may be cancelled, else tells the top activity.</summary>
        public static void Back()
        {
            var dialog = dialogs.LastOrDefault();
            if (dialog != null) { if (dialog.Cancelable) dialog.Cancel(); return; }
            TopActivity?.OnBackPressed();
        }

        // ---- fragments ----

        static void ForFragments(Activity a, Action<Fragment> action)
        {
            if (a is FragmentActivity fa && fa.Fragments != null) ForFragments(fa.Fragments, action);
        }

        static void ForFragments(FragmentManager m, Action<Fragment> action)
        {
            foreach (var f in m.fragments.ToList())
            {
                if (f.ChildManagerIfAny is { } child) ForFragments(child, action);
                action(f);
            }
        }

        internal static List<Fragment> RunFragmentTransaction(FragmentManager m, List<(string op, int container, Fragment fragment, string tag)> ops)
        {
            var added = new List<Fragment>();
            foreach (var (op, container, fragment, tag) in ops)
            {
                switch (op)
                {
                    case "replace":
                        foreach (var old in m.fragments.Where(f => f.containerId == container && f.IsAdded).ToList()) RemoveFragment(m, old);
                        goto case "add";
                    case "add":
                        AddFragment(m, container, fragment, tag);
                        added.Add(fragment);
                        break;
                    case "remove": RemoveFragment(m, fragment); break;
                    case "hide": fragment.IsHidden = true; if (fragment.View != null) fragment.View.Visibility = ViewStates.Gone; fragment.OnHiddenChanged(true); break;
                    case "show": fragment.IsHidden = false; if (fragment.View != null) fragment.View.Visibility = ViewStates.Visible; fragment.OnHiddenChanged(false); break;
                    case "detach": RemoveFragment(m, fragment); break;
                    case "attach": AddFragment(m, fragment.containerId, fragment, fragment.Tag); break;
                }
            }
            return added;
        }

        /// <summary>
        /// The manager argument is ignored: the whole main queue runs until it has been quiet for a
        /// moment, for at most a second, so queued work of every kind runs, not only this manager's
        /// transactions as ExecutePendingTransactions runs on Android.
        /// </summary>
        internal static void RunPendingFragmentTransactions(FragmentManager m) => RunUntilIdle(0, 0, 1000);

        static void AddFragment(FragmentManager m, int container, Fragment f, string tag, Bundle state = null)
        {
            f.activity = m.activity; f.manager = m; f.containerId = container; f.Tag = tag ?? f.Tag; f.IsRemoving = false;
            if (!m.fragments.Contains(f)) m.fragments.Add(f);
            f.state = "created";
            f.OnAttach(m.activity);
            f.OnCreate(state);
            var inflater = LayoutInflater.From(m.activity);
            if (f is DialogFragment df && df.ShowsDialog && container == 0)
            {
                df.Dialog = df.OnCreateDialog(state);
                var view = df.OnCreateView(inflater, null, state);
                if (view != null) { df.View = view; df.Dialog.SetContentView(view); df.OnViewCreated(view, state); }
                df.SetupDialog(df.Dialog, 0);
                df.Dialog.SetCancelable(df.Cancelable);
                df.Dialog.SetOnDismissListener(df);
                df.Dialog.SetOnCancelListener(df);
                df.OnActivityCreated(state);
                f.OnStart();
                df.Dialog.Show();
            }
            else
            {
                var parent = container == 0 ? null : m.Container(container);
                f.View = f.OnCreateView(inflater, parent, state);
                if (f.View != null)
                {
                    f.View.AttachTo(m.activity);
                    parent?.AddView(f.View);
                    f.OnViewCreated(f.View, state);
                }
                f.OnActivityCreated(state);
                f.OnStart();
            }
            f.state = "started";
            // A fragment added while its activity is still only created or started is resumed here
            // at once, whereas on Android a fragment is not resumed before its activity is.
            if (m.activity?.state == "resumed" || m.activity?.state == "created" || m.activity?.state == "started") { f.OnResume(); f.state = "resumed"; }
        }

        internal static void RemoveFragment(FragmentManager m, Fragment f)
        {
            if (!m.fragments.Contains(f)) return;
            f.IsRemoving = true;
            Teardown(f);
            m.fragments.Remove(f);
        }

        static void Teardown(Fragment f)
        {
            if (f.state == "removed") return;
            if (f.ChildManagerIfAny is { } child) foreach (var c in child.fragments.ToList()) Teardown(c);
            if (f.state == "resumed") f.OnPause();
            if (f.state is "resumed" or "started") f.OnStop();
            f.state = "removed";
            if (f is DialogFragment df && df.Dialog is { IsShowing: true } d) { d.SetOnDismissListener(null); d.Dismiss(); }
            if (f.View != null) { f.OnDestroyView(); (f.View.Parent as ViewGroup)?.RemoveView(f.View); f.View = null; }
            f.OnDestroy();
            f.OnDetach();
        }

        // ---- dialogs and toasts ----

        internal static void ShowDialog(Dialog d) { if (!dialogs.Contains(d)) dialogs.Add(d); }
        internal static void HideDialog(Dialog d) => dialogs.Remove(d);
        internal static void ShowToast(string text) => Say("Toast: " + text);

        // ---- permissions and pickers ----

        /// <summary>Permissions the user grants when asked; all by default. Tests and the start may deny some.</summary>
        public static HashSet<string> DeniedPermissions { get; } = new();
        /// <summary>The permissions granted to the app, kept in the data folder as the system keeps them across starts.</summary>
        static string GrantedFile => Path.Combine(DataPath("system"), "granted_permissions.txt");
        internal static bool IsGranted(string permission) => File.Exists(GrantedFile) && File.ReadLines(GrantedFile).Contains(permission);
        internal static void RequestPermissions(string[] permissions, Action<bool[]> answer)
        {
            var result = permissions.Select(p => !DeniedPermissions.Contains(p)).ToArray();
            for (int i = 0; i < permissions.Length; i++) if (result[i] && !IsGranted(permissions[i])) File.AppendAllLines(GrantedFile, new[] { permissions[i] });
            Say("Permission asked: " + string.Join(", ", permissions) + " → " + string.Join(", ", result.Select(r => r ? "granted" : "denied")));
            Post(() => answer(result));
        }

        /// <summary>Files the next system pickers answer with, as a user picking them would; none means the user backs out.</summary>
        public static Queue<string> PickedFiles { get; } = new();
        /// <summary>Where the next "save as" document picker saves to; none means the user backs out.</summary>
        public static Queue<string> SaveTargets { get; } = new();

        internal static void PickContent(string mime, Action<Android.Net.Uri[]> answer)
        {
            var files = new List<Android.Net.Uri>();
            if (PickedFiles.Count > 0) files.Add(Android.Net.Uri.FromFile(new Java.IO.File(Path.GetFullPath(PickedFiles.Dequeue()))));
            Say("Picker (" + (mime ?? "*/*") + ") → " + (files.Count == 0 ? "cancelled" : files[0].Path));
            Post(() => answer(files.ToArray()));
        }

        internal static void CreateDocument(string name, string mime, Action<Android.Net.Uri> answer)
        {
            Android.Net.Uri uri = null;
            if (SaveTargets.Count > 0)
            {
                var target = Path.GetFullPath(SaveTargets.Dequeue());
                if (Directory.Exists(target)) target = Path.Combine(target, name ?? "document");
                File.WriteAllBytes(target, Array.Empty<byte>());
                uri = Android.Net.Uri.FromFile(new Java.IO.File(target));
            }
            Say("Save picker (" + name + ") → " + (uri == null ? "cancelled" : uri.Path));
            Post(() => answer(uri));
        }

        internal static void TakePicture(Android.Net.Uri output, Action<bool> answer)
        {
            var ok = PickedFiles.Count > 0;
            if (ok) File.Copy(PickedFiles.Dequeue(), output.Path, true);
            Say("Camera → " + (ok ? output.Path : "cancelled"));
            Post(() => answer(ok));
        }

        // ---- system services ----

        internal static Java.Lang.Object GetSystemService(Context context, string name)
        {
            if (name == Context.LayoutInflaterService) return LayoutInflater.From(context);
            lock (systemServices)
            {
                if (systemServices.TryGetValue(name ?? "", out var service)) return service;
                service = CreateSystemService(name);
                if (service != null) systemServices[name] = service;
                return service;
            }
        }

        static partial void CreateMoreSystemService(string name, ref Java.Lang.Object service);
        static Java.Lang.Object CreateSystemService(string name)
        {
            Java.Lang.Object service = name switch
            {
                Context.AlarmService => new AlarmManager(),
                Context.NotificationService => new NotificationManager(),
                Context.JobSchedulerService => new Job.JobScheduler(),
                Context.ActivityService => new ActivityManager(),
                Context.WindowService => new WindowManagerImpl(),
                "keyguard" => new KeyguardManager(),
                Context.ClipboardService => new ClipboardManager(),
                _ => null,
            };
            if (service == null) CreateMoreSystemService(name, ref service);
            return service;
        }

        // ---- broadcasts, services, pending intents ----

        internal static void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => receiverFilters.Add((receiver, filter));
        internal static void UnregisterReceiver(BroadcastReceiver receiver) => receiverFilters.RemoveAll(r => r.receiver == receiver);

        static IEnumerable<Type> ReceiverTypes(Intent intent) => intent.Component?.Type is { } t ? new[] { t }
            : AppTypes<BroadcastReceiver>().Where(r => r.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action)));

        internal static IList<ResolveInfo> QueryReceivers(Intent intent) =>
            ReceiverTypes(intent).Select(t => new ResolveInfo { ActivityInfo = new ActivityInfo { Name = t.FullName, PackageName = PackageName } })
                .Concat(InstalledApps.Contains(intent.Package) ? [new ResolveInfo { ActivityInfo = new ActivityInfo { PackageName = intent.Package } }] : []).ToList();

        /// <summary>Delivers a broadcast: the manifest receivers it names or whose filter matches, then the registered ones (one for another installed app is printed).</summary>
        internal static void SendBroadcast(Context context, Intent intent)
        {
            if (InstalledApps.Contains(intent.Package)) Say("→ other app: broadcast " + intent);
            Post(() => Deliver(intent));
        }

        public static void Deliver(Intent intent)
        {
            foreach (var type in ReceiverTypes(intent).ToList())
                ((BroadcastReceiver)Activator.CreateInstance(type, true)).OnReceive(Android.App.Application.Context, intent);
            // Registered receivers are matched on the action alone: HasAction is checked, while
            // Android's IntentFilter matching also checks the intent's data and categories against
            // the filter.
            foreach (var (receiver, filter) in receiverFilters.ToList())
                if (intent.Action != null && filter.HasAction(intent.Action)) receiver.OnReceive(Android.App.Application.Context, intent);
        }

        internal static void StartService(Context context, Intent intent) => Post(() =>
        {
            var type = intent.Component?.Type;
            if (type == null) return;
            if (!services.TryGetValue(type, out var service))
            {
                service = (Service)Activator.CreateInstance(type, true);
                services[type] = service;
                service.OnCreate();
            }
            // The start id is always 1 here; on Android each start of a service gets a new,
            // increasing start id, which StopSelf(int) compares.
            service.OnStartCommand(intent, 0, 1);
        });

        internal static bool StopService(Intent intent) => intent.Component?.Type is { } t && services.TryGetValue(t, out var s) && StopService(s);
        internal static bool StopService(Service service)
        {
            var type = service.GetType();
            if (!services.Remove(type)) return false;
            Post(service.OnDestroy);
            return true;
        }

        /// <summary>Sends a pending intent as the system does when its alarm goes off or its notification is tapped.</summary>
        public static void Send(PendingIntent pending, Intent fillIn)
        {
            var intent = new Intent(pending.intent);
            if (fillIn != null) intent.PutExtras(fillIn);
            var context = Android.App.Application.Context;
            switch (pending.kind)
            {
                case PendingIntent.Kind.Activity:
                    if (pending.stack != null) foreach (var i in pending.stack.Take(pending.stack.Count - 1)) StartActivity(context, new Intent(i), null, -1);
                    StartActivity(context, intent.AddFlags(ActivityFlags.NewTask), null, -1);
                    break;
                case PendingIntent.Kind.Broadcast: SendBroadcast(context, intent); break;
                case PendingIntent.Kind.Service: StartService(context, intent); break;
            }
        }

        // ---- alarms, jobs, notifications ----

        public sealed class Alarm
        {
            public AlarmType Type; public long TriggerAtMillis; public long IntervalMillis; public PendingIntent Operation;
            public override string ToString() => $"{DateTimeOffset.FromUnixTimeMilliseconds(TriggerAtMillis).ToLocalTime():yyyy-MM-dd HH:mm} {Operation}" + (IntervalMillis > 0 ? $" every {TimeSpan.FromMilliseconds(IntervalMillis)}" : "");
        }
        public static List<Alarm> Alarms { get; } = new();
        internal static void SetAlarm(AlarmType type, long at, long interval, PendingIntent operation)
        {
            var alarm = new Alarm { Type = type, TriggerAtMillis = at, IntervalMillis = interval, Operation = operation };
            lock (Alarms) { Alarms.RemoveAll(a => a.Operation.SameAs(operation)); Alarms.Add(alarm); }
            WhenDue(alarm);
        }
        internal static void CancelAlarm(PendingIntent operation) { lock (Alarms) Alarms.RemoveAll(a => a.Operation.SameAs(operation)); }

        /// <summary>The device fires an alarm still set when its time comes (at once when that time has passed), as Android does.</summary>
        static void WhenDue(Alarm alarm) => Looper.MainLooper.Enqueue(() =>
        {
            lock (Alarms) if (!Alarms.Contains(alarm)) return;
            if (alarm.TriggerAtMillis > DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()) WhenDue(alarm);
            else { FireAlarm(alarm); if (alarm.IntervalMillis > 0) WhenDue(alarm); }
        }, alarm.TriggerAtMillis - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());

        /// <summary>Fires an alarm: it is removed (or moved on by its interval) and its pending intent is sent.</summary>
        public static void FireAlarm(Alarm alarm)
        {
            if (alarm.IntervalMillis > 0) alarm.TriggerAtMillis += alarm.IntervalMillis; else lock (Alarms) Alarms.Remove(alarm);
            Send(alarm.Operation, null);
        }

        public static IReadOnlyDictionary<int, Job.JobInfo> ScheduledJobs => Jobs;

        /// <summary>Runs a scheduled job as the job scheduler would when its time comes.</summary>
        public static void FireJob(int jobId)
        {
            if (!Jobs.TryGetValue(jobId, out var job)) throw new InvalidOperationException("No job " + jobId + " is scheduled");
            Post(() =>
            {
                var service = (Job.JobService)Activator.CreateInstance(job.Service.Type, true);
                service.OnCreate();
                var more = service.OnStartJob(new Job.JobParameters(jobId));
                Say($"Job {jobId} ({job.Service.Type.Name}) ran" + (more ? ", still working" : ""));
            });
        }
        /// <summary>
        /// The reschedule argument is ignored and the job stays in Jobs as it was; on Android,
        /// passing true reschedules the job under its backoff policy.
        /// </summary>
        internal static void JobFinished(Job.JobParameters p, bool reschedule) => Say($"Job {p.JobId} finished");

        public sealed class PostedNotification
        {
            public int Id; public string Tag; public Notification Notification;
            public override string ToString() => $"#{Id} {Notification}" + (Notification.ContentIntent != null ? " → " + Notification.ContentIntent : "");
        }
        public static List<PostedNotification> Notifications { get; } = new();
        internal static void Notify(int id, string tag, Notification n)
        {
            // Android 8 and later drop a notification posted on a channel that was never created.
            if (!Channels.ContainsKey(n.ChannelId ?? "")) { Say($"Notification #{id} dropped: no channel {n.ChannelId}"); return; }
            lock (Notifications)
            {
                Notifications.RemoveAll(x => x.Id == id && x.Tag == tag);
                Notifications.Add(new PostedNotification { Id = id, Tag = tag, Notification = n });
            }
            Say($"Notification #{id}: {n}");
        }
        internal static void CancelNotification(int? id, string tag) { lock (Notifications) Notifications.RemoveAll(x => id == null || (x.Id == id && x.Tag == tag)); }
        internal static Android.Service.Notification.StatusBarNotification[] ActiveNotifications()
        {
            lock (Notifications) return Notifications.Select(n => new Android.Service.Notification.StatusBarNotification(n.Id, n.Tag, n.Notification)).ToArray();
        }

        /// <summary>Taps a posted notification: its content intent is sent, and it goes when it cancels itself.</summary>
        public static void TapNotification(PostedNotification n)
        {
            if (n.Notification.AutoCancel) lock (Notifications) Notifications.Remove(n);
            if (n.Notification.ContentIntent != null) Send(n.Notification.ContentIntent, null);
        }
    }
}

namespace Android.Service.Notification
{
    public partial class StatusBarNotification : Java.Lang.Object
    {
        internal StatusBarNotification(int id, string tag, Android.App.Notification n) { Id = id; Tag = tag; Notification = n; }
        public int Id { get; }
        public string Tag { get; }
        public Android.App.Notification Notification { get; }
    }
}
