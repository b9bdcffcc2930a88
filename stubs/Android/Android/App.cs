// Stand-in for Android.App (Mono.Android): the application, activities, dialogs, services, pending intents,
// alarms, notifications and jobs. The device stand-in (DeviceHost) runs their lifecycles on the main thread.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ActivityAttribute : Attribute
    {
        public ConfigChanges ConfigurationChanges { get; set; }
        public bool Exported { get; set; }
        public string Label { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public bool MainLauncher { get; set; }
        public string Name { get; set; }
        public bool NoHistory { get; set; }
        public string Theme { get; set; }
        public string Icon { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public bool ExcludeFromRecents { get; set; }
        public Android.Views.SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool Debuggable { get; set; }
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed partial class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataHost { get; set; }
        public string DataPath { get; set; }
        public string DataScheme { get; set; }
        public string[] DataSchemes { get; set; }
        public string Label { get; set; }
        public int Priority { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed partial class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name) { Name = name; }
        public string Name { get; }
        public string Resource { get; set; }
        public string Value { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
        public string Permission { get; set; }
        public bool Exported { get; set; }
    }

    [Register("android/app/Application", DoNotGenerateAcw = true)]
    public partial class Application : ContextWrapper
    {
        static Context context;
        readonly List<IActivityLifecycleCallbacks> callbacks = new();

        public Application() { }
        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>The application's context, set by the device when it creates the app.</summary>
        public static Context Context { get => context; internal set => context = value; }
        public override Context ApplicationContext => this;
        public virtual void OnCreate() { }
        public virtual void OnLowMemory() { }
        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => callbacks.Add(callback);
        internal void Dispatch(Action<IActivityLifecycleCallbacks> call) { foreach (var c in callbacks.ToList()) call(c); }

        public interface IActivityLifecycleCallbacks : IJavaObject
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityDestroyed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityStarted(Activity activity);
            void OnActivityStopped(Activity activity);
        }
    }

    [Register("android/app/Activity", DoNotGenerateAcw = true)]
    public partial class Activity : ContextThemeWrapper
    {
        internal View contentView;
        internal Activity caller;
        internal int requestCode = -1;
        internal Action<Result, Intent> onResult;
        internal Result resultCode = Result.Canceled;
        internal Intent resultData;
        internal string state = "new";
        Window window;
        string title;

        public Activity() { }
        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual Intent Intent { get; set; }
        public Application Application => (Application)Application.Context;
        public Window Window => window ??= new Window(this);
        public bool IsFinishing { get; internal set; }
        public bool IsDestroyed => state == "destroyed";
        public bool IsTaskRoot => DeviceHost.IsTaskRoot(this);
        public virtual LayoutInflater LayoutInflater => LayoutInflater.From(this);
        public virtual MenuInflater MenuInflater => new MenuInflater(this);
        public string Title
        {
            get
            {
                if (title != null) return title;
                var label = (GetType().GetCustomAttributes(typeof(ActivityAttribute), false).FirstOrDefault() as ActivityAttribute)?.Label;
                return label != null && label.StartsWith("@string/") ? Resources.GetString(Android.Content.Res.ResourceTable.Identifier(label, "string")) : label;
            }
            set => title = value;
        }
        public Java.Lang.ICharSequence TitleFormatted { get => Title == null ? null : new Java.Lang.String(Title); set => Title = value?.ToString(); }
        public void SetTitle(int titleId) => Title = GetString(titleId);

        // As on Android, the base onCreate tells the app's lifecycle callbacks, so the rest of a subclass's OnCreate sees the activity as current.
        protected virtual void OnCreate(Bundle savedInstanceState) => DeviceHost.Application?.Dispatch(c => c.OnActivityCreated(this, savedInstanceState));
        protected virtual void OnPostCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPostResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
        public virtual void OnBackPressed() => Finish();
        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }
        /// <summary>
        /// Always false in this stub, unlike Android, where the activity passes the event to its
        /// window's views and then to its touch handler.
        /// </summary>
        public virtual bool DispatchTouchEvent(MotionEvent ev) => false;

        internal void PerformCreate(Bundle state) { OnCreate(state); OnPostCreate(state); this.state = "created"; }
        internal void PerformStart() { OnStart(); state = "started"; }
        internal void PerformRestart() => OnRestart();
        internal void PerformResume() { OnResume(); OnPostResume(); state = "resumed"; }
        internal void PerformPause() { OnPause(); state = "paused"; }
        internal void PerformStop() { OnStop(); state = "stopped"; }
        internal void PerformDestroy() { OnDestroy(); state = "destroyed"; }
        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);
        internal void PerformSaveInstanceState(Bundle outState) => OnSaveInstanceState(outState);
        internal void PerformActivityResult(int code, Result result, Intent data) => OnActivityResult(code, result, data);
        internal bool PerformCreateOptionsMenu(IMenu menu) => OnCreateOptionsMenu(menu) && OnPrepareOptionsMenu(menu);
        internal bool PerformOptionsItemSelected(IMenuItem item) => OnOptionsItemSelected(item);

        public virtual void SetContentView(int layoutResID) => SetContentView(LayoutInflater.Inflate(layoutResID, null));
        public virtual void SetContentView(View view) { contentView = view; view?.AttachTo(this); }
        public virtual void SetContentView(View view, ViewGroup.LayoutParams @params) { if (view != null) view.LayoutParameters = @params; SetContentView(view); }
        /// <summary>The root of the activity's views.</summary>
        internal View ContentView => contentView;
        public View FindViewById(int id) => contentView?.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => contentView?.FindViewById<T>(id);

        public virtual void Finish() => DeviceHost.Finish(this);
        public virtual void Recreate() => DeviceHost.Recreate(this);
        public void RunOnUiThread(Action action) { if (Looper.MainLooper.IsCurrentThread) action(); else Looper.MainLooper.Enqueue(action, 0); }
        public void RunOnUiThread(Java.Lang.IRunnable action) => RunOnUiThread(action.Run);
        public virtual void StartActivityForResult(Intent intent, int requestCode) => DeviceHost.StartActivity(this, intent, null, requestCode);
        public void SetResult(Result resultCode) { this.resultCode = resultCode; resultData = null; }
        public void SetResult(Result resultCode, Intent data) { this.resultCode = resultCode; resultData = data; }
        /// <summary>
        /// Does nothing in this stub, unlike Android, which plays the given enter and exit
        /// animations.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim) { }
        public void InvalidateOptionsMenu() => DeviceHost.InvalidateOptionsMenu(this);
        public void RequestPermissions(string[] permissions, int requestCode) => DeviceHost.RequestPermissions(permissions, granted => OnRequestPermissionsResult(requestCode, permissions, granted.Select(g => g ? Permission.Granted : Permission.Denied).ToArray()));

        public override string ToString() => GetType().Name;
    }

    [Register("android/app/Dialog", DoNotGenerateAcw = true)]
    public partial class Dialog : Java.Lang.Object, IDialogInterface
    {
        internal View contentView;
        Window window;
        bool cancelable = true;
        IDialogInterfaceOnDismissListener dismissListener;
        IDialogInterfaceOnCancelListener cancelListener;

        public Dialog(Context context) { Context = context; }
        /// <summary>
        /// The theme is ignored in this stub, unlike Android, which styles the dialog with it.
        /// </summary>
        public Dialog(Context context, int themeResId) : this(context) { }
        protected Dialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Context Context { get; }
        public bool IsShowing { get; private set; }
        public Window Window => window ??= new Window(Context as Activity);
        public string TitleText { get; private set; }
        public LayoutInflater LayoutInflater => LayoutInflater.From(Context);

        public event EventHandler ShowEvent;
        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnStop() { }
        bool created;

        public virtual void SetTitle(int titleId) => TitleText = Context.GetString(titleId);
        public virtual void SetTitle(string title) => TitleText = title;
        public virtual void SetTitle(Java.Lang.ICharSequence title) => TitleText = title?.ToString();
        public virtual void SetContentView(int layoutResID) => SetContentView(LayoutInflater.Inflate(layoutResID, null));
        public virtual void SetContentView(View view) { contentView = view; view?.AttachTo(Context as Activity); }
        /// <summary>
        /// The layout params are dropped in this stub, unlike Android, which applies them to the
        /// view.
        /// </summary>
        public virtual void SetContentView(View view, ViewGroup.LayoutParams @params) => SetContentView(view);
        public View FindViewById(int id) => contentView?.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => contentView?.FindViewById<T>(id);
        public void SetCancelable(bool flag) => cancelable = flag;
        public bool Cancelable => cancelable;
        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => dismissListener = listener;
        public void SetOnCancelListener(IDialogInterfaceOnCancelListener listener) => cancelListener = listener;

        public virtual void Show()
        {
            if (IsShowing) return;
            if (!created) { created = true; OnCreate(null); }
            IsShowing = true;
            DeviceHost.ShowDialog(this);
            OnStart();
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            DeviceHost.HideDialog(this);
            OnStop();
            DismissEvent?.Invoke(this, EventArgs.Empty);
            dismissListener?.OnDismiss(this);
        }

        public virtual void Cancel()
        {
            CancelEvent?.Invoke(this, EventArgs.Empty);
            cancelListener?.OnCancel(this);
            Dismiss();
        }

        public void Hide() => DeviceHost.HideDialog(this);
        /// <summary>What the device shows of the dialog: title, message, items and buttons.</summary>
        internal virtual IEnumerable<string> Describe() { if (TitleText != null) yield return "title: " + TitleText; }
        internal virtual bool PressButton(string which) => false;
        internal virtual bool PickItem(int index) => false;
    }

    /// <summary>The framework's own alert dialog (android.app.AlertDialog); the app uses AndroidX's, which shares the same builder logic.</summary>
    public partial class AlertDialog : Dialog
    {
        protected AlertDialog(Context context) : base(context) { }
        public partial class Builder : Java.Lang.Object
        {
            public Builder(Context context) { Context = context; }
            public Context Context { get; }
        }
    }

    [Register("android/app/Service", DoNotGenerateAcw = true)]
    public abstract partial class Service : ContextWrapper
    {
        protected Service() { }
        protected Service(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public Application Application => (Application)Application.Context;
        public virtual void OnCreate() { }
        public virtual void OnDestroy() { }
        public abstract IBinder OnBind(Intent intent);
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        int foregroundId;
        public void StartForeground(int id, Notification notification) => DeviceHost.Notify(foregroundId = id, null, notification);
        public void StartForeground(int id, Notification notification, Android.Content.PM.ForegroundService type) => StartForeground(id, notification);
        public void StopForeground(bool removeNotification) => StopForeground(removeNotification ? StopForegroundFlags.Remove : StopForegroundFlags.Detach);
        public void StopForeground(StopForegroundFlags flags) { if (flags.HasFlag(StopForegroundFlags.Remove)) DeviceHost.CancelNotification(foregroundId, null); }
        public void StopSelf() => DeviceHost.StopService(this);
        /// <summary>
        /// The start id is ignored and the service always stops, unlike Android, which stops only
        /// when the id matches the most recent start request.
        /// </summary>
        public void StopSelf(int startId) => StopSelf();
    }

    public enum StartCommandResult { StickyCompatibility = 0, Sticky = 1, NotSticky = 2, RedeliverIntent = 3 }
    [Flags] public enum StartCommandFlags { Redelivery = 1, Retry = 2 }
    [Flags] public enum StopForegroundFlags { Remove = 1, Detach = 2 }

    [Flags] public enum PendingIntentFlags { OneShot = 0x40000000, NoCreate = 0x20000000, CancelCurrent = 0x10000000, UpdateCurrent = 0x08000000, Immutable = 0x04000000, Mutable = 0x02000000 }

    public sealed partial class PendingIntent : Java.Lang.Object
    {
        internal enum Kind { Activity, Broadcast, Service }
        internal Kind kind; internal Intent intent; internal int requestCode;
        PendingIntent() { }
        /// <summary>
        /// The flags are ignored, so every call returns a new pending intent, unlike Android, where
        /// NoCreate gives null when no match exists and UpdateCurrent or CancelCurrent act on an
        /// existing match.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent { kind = Kind.Activity, intent = intent, requestCode = requestCode };
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent { kind = Kind.Broadcast, intent = intent, requestCode = requestCode };
        public void Send() => DeviceHost.Send(this, null);
        /// <summary>
        /// Does nothing in this stub, so the intent can still be sent, unlike Android, where a
        /// cancelled pending intent can no longer be sent.
        /// </summary>
        public void Cancel() { }
        /// <summary>Two pending intents are the same when kind, request code, action, data and target match (extras aside), as Android compares them.</summary>
        internal bool SameAs(PendingIntent o) => o != null && kind == o.kind && requestCode == o.requestCode && intent?.Action == o.intent?.Action
            && intent?.Component?.ClassName == o.intent?.Component?.ClassName && intent?.DataString == o.intent?.DataString;
        public override string ToString() => $"PendingIntent({kind}, {intent})";
    }

    public enum AlarmType { RtcWakeup = 0, Rtc = 1, ElapsedRealtimeWakeup = 2, ElapsedRealtime = 3 }

    public partial class AlarmManager : Java.Lang.Object
    {
        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation) => DeviceHost.SetAlarm(type, triggerAtMillis, 0, operation);
        public void Cancel(PendingIntent operation) => DeviceHost.CancelAlarm(operation);
    }

    public enum NotificationImportance { Unspecified = -1000, None = 0, Min = 1, Low = 2, Default = 3, High = 4, Max = 5 }

    public partial class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
        public NotificationChannel(string id, Java.Lang.ICharSequence name, NotificationImportance importance) : this(id, name?.ToString(), importance) { }
        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// The sound is dropped in this stub, unlike Android, which sets it as the channel's sound.
        /// </summary>
        public void SetSound(Android.Net.Uri sound, Android.Media.AudioAttributes audioAttributes) { }
    }

    public partial class Notification : Java.Lang.Object, IParcelable
    {
        public string ChannelId { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public string SubText { get; set; }
        public PendingIntent ContentIntent { get; set; }
        public bool AutoCancel { get; set; }
        public string Group { get; set; }
        public bool GroupSummary { get; set; }
        public int SmallIcon { get; set; }
        public override string ToString() => $"{Title}: {Text}";
    }

    public partial class NotificationManager : Java.Lang.Object
    {
        public void CreateNotificationChannel(NotificationChannel channel) => DeviceHost.Channels[channel.Id] = channel;
        public NotificationChannel GetNotificationChannel(string channelId) => DeviceHost.Channels.TryGetValue(channelId, out var c) ? c : null;
        public void Notify(int id, Notification notification) => DeviceHost.Notify(id, null, notification);
        public void Notify(string tag, int id, Notification notification) => DeviceHost.Notify(id, tag, notification);
        public void Cancel(int id) => DeviceHost.CancelNotification(id, null);
        public void Cancel(string tag, int id) => DeviceHost.CancelNotification(id, tag);
        public void CancelAll() => DeviceHost.CancelNotification(null, null);
        public Android.Service.Notification.StatusBarNotification[] GetActiveNotifications() => DeviceHost.ActiveNotifications();
        /// <summary>
        /// Always true in this stub, unlike Android, where it reflects whether the user has blocked
        /// the app's notifications.
        /// </summary>
        public bool AreNotificationsEnabled() => true;
    }

    public sealed partial class TaskStackBuilder : Java.Lang.Object
    {
        readonly Context context; readonly List<Intent> intents = new();
        TaskStackBuilder(Context context) { this.context = context; }
        public static TaskStackBuilder Create(Context context) => new TaskStackBuilder(context);
        public TaskStackBuilder AddNextIntent(Intent nextIntent) { intents.Add(nextIntent); return this; }
        public PendingIntent GetPendingIntent(int requestCode, PendingIntentFlags flags) => PendingIntent.Stack(intents.ToList(), requestCode);
    }

    public sealed partial class PendingIntent
    {
        internal static PendingIntent Stack(List<Intent> intents, int requestCode) => new PendingIntent { kind = Kind.Activity, intent = intents.LastOrDefault(), stack = intents, requestCode = requestCode };
        internal List<Intent> stack;
    }

    public partial class ActivityManager : Java.Lang.Object
    {
    }

    public partial class KeyguardManager : Java.Lang.Object
    {
    }
}

namespace Android.App.Job
{
    public enum NetworkType { None = 0, Any = 1, Unmetered = 2, NotRoaming = 3, Cellular = 4 }

    public partial class JobInfo : Java.Lang.Object
    {
        internal JobInfo() { }
        public int Id { get; internal set; }
        public ComponentName Service { get; internal set; }
        public long IntervalMillis { get; internal set; }
        public bool IsPersisted { get; internal set; }
        public NetworkType NetworkType { get; internal set; }

        public partial class Builder : Java.Lang.Object
        {
            readonly JobInfo info = new();
            public Builder(int jobId, ComponentName jobService) { info.Id = jobId; info.Service = jobService; }
            public Builder SetPeriodic(long intervalMillis) { info.IntervalMillis = intervalMillis; return this; }
            /// <summary>
            /// The flex window is dropped in this stub, unlike Android, which lets the job run
            /// anywhere within that window at the end of each interval.
            /// </summary>
            public Builder SetPeriodic(long intervalMillis, long flexMillis) => SetPeriodic(intervalMillis);
            public Builder SetPersisted(bool isPersisted) { info.IsPersisted = isPersisted; return this; }
            public Builder SetRequiredNetworkType(NetworkType networkType) { info.NetworkType = networkType; return this; }
            public JobInfo Build() => info;
        }
    }

    public partial class JobScheduler : Java.Lang.Object
    {
        public const int ResultSuccess = 1;
        /// <summary>
        /// Always reports success in this stub, unlike Android, whose scheduler can return failure.
        /// </summary>
        public int Schedule(JobInfo job) { DeviceHost.Jobs[job.Id] = job; return ResultSuccess; }
        public void Cancel(int jobId) => DeviceHost.Jobs.Remove(jobId);
    }

    public partial class JobParameters : Java.Lang.Object
    {
        internal JobParameters(int jobId) { JobId = jobId; }
        public int JobId { get; }
    }

    [Register("android/app/job/JobService", DoNotGenerateAcw = true)]
    public abstract partial class JobService : Service
    {
        protected JobService() { }
        protected JobService(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public override IBinder OnBind(Intent intent) => null;
        public abstract bool OnStartJob(JobParameters @params);
        public abstract bool OnStopJob(JobParameters @params);
        public void JobFinished(JobParameters @params, bool wantsReschedule) => DeviceHost.JobFinished(@params, wantsReschedule);
    }
}
