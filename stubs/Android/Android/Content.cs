// Stand-in for Android.Content (Mono.Android): contexts, intents, receivers, shared preferences and dialog
// interfaces. A context answers from the device stand-in (DeviceHost): its data folder, its resources, its
// activity stack and its system services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
    [Register("android/content/Context", DoNotGenerateAcw = true)]
    public abstract partial class Context : Java.Lang.Object
    {
        public const string AlarmService = "alarm";
        public const string NotificationService = "notification";
        public const string JobSchedulerService = "jobscheduler";
        public const string InputMethodService = "input_method";
        public const string ClipboardService = "clipboard";
        public const string LayoutInflaterService = "layout_inflater";
        public const string WindowService = "window";
        public const string FingerprintService = "fingerprint";
        public const string ActivityService = "activity";
        public const string AppwidgetService = "appwidget";

        protected Context() { }
        protected Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { if (Handle == IntPtr.Zero) SetHandle(JNIEnv.NewHandle(this), transfer); }

        public virtual Context ApplicationContext => Android.App.Application.Context;
        public virtual Resources Resources => Resources.Device;
        public virtual Resources.Theme Theme => Resources.DeviceTheme;
        public virtual string PackageName => DeviceHost.PackageName;
        public virtual PackageManager PackageManager => PackageManager.Device;
        public virtual ContentResolver ContentResolver => ContentResolver.Device;
        public virtual ApplicationInfo ApplicationInfo => new ApplicationInfo { PackageName = PackageName, DataDir = DeviceHost.DataDirectory };
        public virtual Java.IO.File FilesDir => new Java.IO.File(DeviceHost.DataPath("files"));
        public virtual Java.IO.File CacheDir => new Java.IO.File(DeviceHost.DataPath("cache"));
        public virtual Java.IO.File DataDir => new Java.IO.File(DeviceHost.DataDirectory);

        /// <summary>
        /// The file creation mode is ignored in this stub. Android instead honours it, and on newer
        /// versions it throws for the world-readable and world-writeable modes.
        /// </summary>
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Get(name);

        public string GetString(int resId) => Resources.GetString(resId);
        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);
        public Java.Lang.ICharSequence GetText(int resId) => Resources.GetTextFormatted(resId);
        public Android.Graphics.Color GetColor(int id) => Resources.GetColor(id, Theme);
        public ColorStateList GetColorStateList(int id) => Resources.GetColorStateList(id, Theme);
        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => Resources.GetDrawable(id, Theme);
        public TypedArray ObtainStyledAttributes(int[] attrs) => Theme.ObtainStyledAttributes(attrs);
        /// <summary>
        /// The attribute set and both default-style arguments are ignored in this stub, so values
        /// come only from the theme, unlike Android, which resolves the set's attributes and the
        /// default styles.
        /// </summary>
        public TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs) => Theme.ObtainStyledAttributes(attrs);
        public TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => Theme.ObtainStyledAttributes(attrs);

        public virtual Java.Lang.Object GetSystemService(string name) => DeviceHost.GetSystemService(this, name);
        public Java.Lang.Object GetSystemService(Java.Lang.Class serviceClass) => DeviceHost.GetSystemService(this, serviceClass?.Name);

        public virtual void StartActivity(Intent intent) => DeviceHost.StartActivity(this, intent, null, -1);
        /// <summary>
        /// The options bundle is dropped in this stub, while Android applies it to the launch.
        /// </summary>
        public virtual void StartActivity(Intent intent, Bundle options) => StartActivity(intent);
        public virtual ComponentName StartService(Intent service) { DeviceHost.StartService(this, service); return service.Component; }
        public virtual ComponentName StartForegroundService(Intent service) => StartService(service);
        public virtual bool StopService(Intent service) => DeviceHost.StopService(service);
        public virtual void SendBroadcast(Intent intent) => DeviceHost.SendBroadcast(this, intent);
        /// <summary>
        /// Always returns null here, whereas Android returns the first sticky broadcast that
        /// matches the filter, if there is one.
        /// </summary>
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { DeviceHost.RegisterReceiver(receiver, filter); return null; }
        /// <summary>
        /// The flags are ignored in this stub.
        /// </summary>
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter, ActivityFlags flags) => RegisterReceiver(receiver, filter);
        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => DeviceHost.UnregisterReceiver(receiver);
        public virtual Permission CheckSelfPermission(string permission) => DeviceHost.IsGranted(permission) ? Permission.Granted : Permission.Denied;
    }

    [Register("android/content/ContextWrapper", DoNotGenerateAcw = true)]
    public partial class ContextWrapper : Context
    {
        Context baseContext;
        public ContextWrapper() { }
        public ContextWrapper(Context @base) { baseContext = @base; }
        protected ContextWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public Context BaseContext => baseContext;
    }

    public enum FileCreationMode { Private = 0, Append = 32768, WorldReadable = 1, WorldWriteable = 2, MultiProcess = 4 }

    [Flags]
    public enum ActivityFlags
    {
        NoHistory = 0x40000000, SingleTop = 0x20000000, NewTask = 0x10000000, MultipleTask = 0x08000000,
        ClearTop = 0x04000000, ForwardResult = 0x02000000, PreviousIsTop = 0x01000000, ExcludeFromRecents = 0x00800000,
        BroughtToFront = 0x00400000, ResetTaskIfNeeded = 0x00200000, LaunchedFromHistory = 0x00100000,
        ClearWhenTaskReset = 0x00080000, NewDocument = 0x00080000, NoUserAction = 0x00040000, ReorderToFront = 0x00020000,
        NoAnimation = 0x00010000, ClearTask = 0x00008000, TaskOnHome = 0x00004000, GrantReadUriPermission = 0x00000001,
        GrantWriteUriPermission = 0x00000002,
    }

    public partial class ComponentName : Java.Lang.Object
    {
        /// <summary>
        /// ClassName here is the .NET full type name, whereas Mono.Android reports the Java name of
        /// the generated wrapper class.
        /// </summary>
        public ComponentName(Context context, Type type) { PackageName = context?.PackageName ?? DeviceHost.PackageName; Type = type; ClassName = type.FullName; }
        public ComponentName(Context context, Java.Lang.Class type) : this(context, type.Type) { }
        public ComponentName(string package, string className) { PackageName = package; ClassName = className; }
        public string PackageName { get; }
        public string ClassName { get; }
        internal Type Type { get; }
    }

    public partial class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionOpenDocument = "android.intent.action.OPEN_DOCUMENT";
        public const string ActionCreateDocument = "android.intent.action.CREATE_DOCUMENT";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ActionTimezoneChanged = "android.intent.action.TIMEZONE_CHANGED";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraTitle = "android.intent.extra.TITLE";
        public const string ExtraIntent = "android.intent.extra.INTENT";

        Bundle extras;
        readonly List<string> categories = new();

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { Component = new ComponentName(packageContext, type); }
        public Intent(Context packageContext, Java.Lang.Class type) : this(packageContext, type.Type) { }
        public Intent(Intent o)
        {
            Action = o.Action; Data = o.Data; Type = o.Type; Flags = o.Flags; Component = o.Component;
            if (o.extras != null) extras = new Bundle(o.extras);
            categories.AddRange(o.categories);
        }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string DataString => Data?.ToString();
        public string Type { get; set; }
        public ActivityFlags Flags { get; set; }
        public ComponentName Component { get; set; }
        public ICollection<string> Categories => categories;
        public Bundle Extras => extras == null ? null : new Bundle(extras);
        Bundle E => extras ??= new Bundle();

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent AddCategory(string category) { categories.Add(category); return this; }
        public Intent SetComponent(ComponentName component) { Component = component; return this; }
        public Intent SetPackage(string packageName) { Package = packageName; return this; }
        public string Package { get; set; }

        public Intent PutExtra(string name, string value) { E.PutString(name, value); return this; }
        public Intent PutExtra(string name, int value) { E.PutInt(name, value); return this; }
        public Intent PutExtra(string name, long value) { E.PutLong(name, value); return this; }
        public Intent PutExtra(string name, bool value) { E.PutBoolean(name, value); return this; }
        public Intent PutExtra(string name, double value) { E.PutDouble(name, value); return this; }
        public Intent PutExtra(string name, float value) { E.PutFloat(name, value); return this; }
        public Intent PutExtra(string name, string[] value) { E.PutStringArray(name, value); return this; }
        public Intent PutExtra(string name, int[] value) { E.PutIntArray(name, value); return this; }
        public Intent PutExtra(string name, long[] value) { E.PutLongArray(name, value); return this; }
        public Intent PutExtra(string name, byte[] value) { E.PutByteArray(name, value); return this; }
        public Intent PutExtra(string name, Bundle value) { E.PutBundle(name, value); return this; }
        public Intent PutExtra(string name, IParcelable value) { E.PutParcelable(name, value); return this; }
        /// <summary>
        /// The text is stored as a plain string, so spans are lost. Android stores the char
        /// sequence object itself.
        /// </summary>
        public Intent PutExtra(string name, Java.Lang.ICharSequence value) { E.PutString(name, value?.ToString()); return this; }
        public Intent PutExtras(Intent src) { if (src?.extras != null) E.PutAll(src.extras); return this; }
        public Intent PutExtras(Bundle extras) { if (extras != null) E.PutAll(extras); return this; }
        public void RemoveExtra(string name) => extras?.Remove(name);
        public bool HasExtra(string name) => extras?.ContainsKey(name) == true;

        public string GetStringExtra(string name) => extras?.GetString(name);
        public int GetIntExtra(string name, int defaultValue) => extras == null ? defaultValue : extras.GetInt(name, defaultValue);
        public long GetLongExtra(string name, long defaultValue) => extras == null ? defaultValue : extras.GetLong(name, defaultValue);
        public bool GetBooleanExtra(string name, bool defaultValue) => extras == null ? defaultValue : extras.GetBoolean(name, defaultValue);
        public float GetFloatExtra(string name, float defaultValue) => extras == null ? defaultValue : extras.GetFloat(name, defaultValue);
        public int[] GetIntArrayExtra(string name) => extras?.GetIntArray(name);
        public long[] GetLongArrayExtra(string name) => extras?.GetLongArray(name);
        public Java.Lang.Object GetParcelableExtra(string name) => extras?.GetParcelable(name);

        public static Intent CreateChooser(Intent target, string title) => new Intent(ActionChooser).PutExtra("android.intent.extra.INTENT", target).PutExtra(ExtraTitle, title);
        public static Intent CreateChooser(Intent target, Java.Lang.ICharSequence title) => CreateChooser(target, title?.ToString());

        public override string ToString()
        {
            var parts = new List<string>();
            if (Action != null) parts.Add("act=" + Action);
            if (Data != null) parts.Add("dat=" + Data);
            if (Type != null) parts.Add("typ=" + Type);
            if (Package != null) parts.Add("pkg=" + Package);
            if (Component != null) parts.Add("cmp=" + Component.ClassName);
            if (extras != null && !extras.IsEmpty) parts.Add("extras=" + extras);
            return "Intent { " + string.Join(" ", parts) + " }";
        }
    }

    public partial class IntentFilter : Java.Lang.Object
    {
        readonly List<string> actions = new();
        public IntentFilter() { }
        public IntentFilter(string action) { actions.Add(action); }
        public bool HasAction(string action) => actions.Contains(action);
    }

    [Register("android/content/BroadcastReceiver", DoNotGenerateAcw = true)]
    public abstract partial class BroadcastReceiver : Java.Lang.Object
    {
        protected BroadcastReceiver() { }
        protected BroadcastReceiver(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public abstract void OnReceive(Context context, Intent intent);
        /// <summary>
        /// The returned result's Finish does nothing in this stub, whereas Android keeps the
        /// broadcast pending until Finish is called.
        /// </summary>
        public PendingResult GoAsync() => new();
        public partial class PendingResult : Java.Lang.Object { public void Finish() { } }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; } = true;
        public bool Exported { get; set; }
        public string Label { get; set; }
        public string Name { get; set; }
        public string Permission { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ContentProviderAttribute : Attribute
    {
        public ContentProviderAttribute(string[] authorities) { Authorities = authorities; }
        public string[] Authorities { get; }
        public bool Exported { get; set; }
        public bool GrantUriPermissions { get; set; }
        public string Name { get; set; }
    }

    public interface ISharedPreferences : IJavaObject
    {
        bool Contains(string key);
        ISharedPreferencesEditor Edit();
        IDictionary<string, object> All { get; }
        bool GetBoolean(string key, bool defValue);
        float GetFloat(string key, float defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        string GetString(string key, string defValue);
        ICollection<string> GetStringSet(string key, ICollection<string> defValues);
        void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener);
        void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener);
    }

    public interface ISharedPreferencesEditor : IJavaObject
    {
        void Apply();
        ISharedPreferencesEditor Clear();
        bool Commit();
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values);
        ISharedPreferencesEditor Remove(string key);
    }

    public interface ISharedPreferencesOnSharedPreferenceChangeListener : IJavaObject
    {
        void OnSharedPreferenceChanged(ISharedPreferences sharedPreferences, string key);
    }

    /// <summary>One preferences file per name under the data folder's shared_prefs, kept as JSON; what is saved is there on the next run.</summary>
    internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> open = new();
        readonly string path;
        readonly Dictionary<string, object> values = new();
        readonly List<ISharedPreferencesOnSharedPreferenceChangeListener> listeners = new();

        internal static SharedPreferences Get(string name)
        {
            var path = Path.Combine(DeviceHost.DataPath("shared_prefs"), name + ".json");
            lock (open)
            {
                if (!open.TryGetValue(path, out var prefs)) open[path] = prefs = new SharedPreferences(path);
                return prefs;
            }
        }

        /// <summary>Drops the cached files, so the next Get reads them again (a new process).</summary>
        internal static void Forget() { lock (open) open.Clear(); }

        SharedPreferences(string path)
        {
            this.path = path;
            if (!File.Exists(path)) return;
            foreach (var p in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateObject())
            {
                var type = p.Value[0].GetString(); var v = p.Value[1];
                values[p.Name] = type switch
                {
                    "b" => v.GetBoolean(), "i" => v.GetInt32(), "l" => v.GetInt64(), "f" => v.GetSingle(),
                    "set" => v.EnumerateArray().Select(x => x.GetString()).ToList(), _ => v.GetString(),
                };
            }
        }

        void Save()
        {
            var doc = values.ToDictionary(kv => kv.Key, kv => kv.Value switch
            {
                bool b => new object[] { "b", b }, int i => new object[] { "i", i }, long l => new object[] { "l", l },
                float f => new object[] { "f", f }, List<string> s => new object[] { "set", s }, var o => new object[] { "s", o },
            });
            File.WriteAllText(path, JsonSerializer.Serialize(doc));
        }

        /// <summary>
        /// A stored value of another type yields the default here. Android's getters throw
        /// ClassCastException in that case.
        /// </summary>
        T Get<T>(string key, T def) { lock (values) return values.TryGetValue(key, out var v) && v is T t ? t : def; }
        public bool Contains(string key) { lock (values) return values.ContainsKey(key); }
        public IDictionary<string, object> All { get { lock (values) return new Dictionary<string, object>(values); } }
        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
        public float GetFloat(string key, float defValue) => Get(key, defValue);
        public int GetInt(string key, int defValue) => Get(key, defValue);
        public long GetLong(string key, long defValue) => Get(key, defValue);
        public string GetString(string key, string defValue) => Get(key, defValue);
        public ICollection<string> GetStringSet(string key, ICollection<string> defValues) => Get<List<string>>(key, null) ?? defValues;
        /// <summary>
        /// Listeners are held strongly in a list, so registering one twice notifies it twice.
        /// Android keeps them in a weak map, so a duplicate counts once and an unreferenced
        /// listener can be collected.
        /// </summary>
        public void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener) => listeners.Add(listener);
        public void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener) => listeners.Remove(listener);
        public ISharedPreferencesEditor Edit() => new Editor(this);

        sealed class Editor(SharedPreferences prefs) : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly Dictionary<string, object> changes = new();
            bool clear;
            ISharedPreferencesEditor Put(string key, object value) { changes[key] = value; return this; }
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values) => Put(key, values?.ToList());
            public ISharedPreferencesEditor Remove(string key) => Put(key, null);
            public ISharedPreferencesEditor Clear() { clear = true; return this; }
            /// <summary>
            /// The file is written synchronously before returning here. Android applies the change
            /// in memory at once and writes to disk in the background.
            /// </summary>
            public void Apply() => Commit();
            public bool Commit()
            {
                var changed = new List<string>();
                lock (prefs.values)
                {
                    if (clear) prefs.values.Clear();
                    // As Android does, only a key whose value really changes is reported to the listeners.
                    foreach (var kv in changes)
                        if (kv.Value == null ? prefs.values.Remove(kv.Key) : !(prefs.values.TryGetValue(kv.Key, out var old) && Equals(old, kv.Value)))
                        {
                            if (kv.Value != null) prefs.values[kv.Key] = kv.Value;
                            changed.Add(kv.Key);
                        }
                    prefs.Save();
                }
                foreach (var key in changed)
                    foreach (var l in prefs.listeners.ToList()) l.OnSharedPreferenceChanged(prefs, key);
                // Always reports success here, whereas Android returns false when the write fails.
                // In this stub a write failure throws instead.
                return true;
            }
        }
    }

    public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }

    public interface IDialogInterface : IJavaObject
    {
        void Cancel();
        void Dismiss();
    }
    public interface IDialogInterfaceOnClickListener : IJavaObject { void OnClick(IDialogInterface dialog, int which); }
    public interface IDialogInterfaceOnDismissListener : IJavaObject { void OnDismiss(IDialogInterface dialog); }
    public interface IDialogInterfaceOnCancelListener : IJavaObject { void OnCancel(IDialogInterface dialog); }

    public partial class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public partial class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }
}
