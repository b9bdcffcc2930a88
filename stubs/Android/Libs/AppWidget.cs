// Stand-in for home-screen widgets (Mono.Android): Android.Appwidget's AppWidgetManager and
// AppWidgetProvider, Android.Widget's RemoteViews (with RemoteCollectionItems) and RemoteViewsService. The
// device holds the placed widgets: none until the start or a test places one (DeviceHost.AddWidget); the
// manager answers their ids and keeps the RemoteViews the app gives each, which the device prints
// (DescribeWidgets) and taps (TapWidget). Nothing is drawn. This file also hands out the system services of
// this part of the stand-in (appwidget, fingerprint) through DeviceHost's CreateMoreSystemService hook.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.Appwidget
{
    [Register("android/appwidget/AppWidgetManager", DoNotGenerateAcw = true)]
    public partial class AppWidgetManager : Java.Lang.Object
    {
        public const string ActionAppwidgetUpdate = "android.appwidget.action.APPWIDGET_UPDATE";
        public const string ActionAppwidgetDeleted = "android.appwidget.action.APPWIDGET_DELETED";
        public const string ActionAppwidgetEnabled = "android.appwidget.action.APPWIDGET_ENABLED";
        public const string ActionAppwidgetDisabled = "android.appwidget.action.APPWIDGET_DISABLED";
        public const string ExtraAppwidgetId = "appWidgetId";
        public const string ExtraAppwidgetIds = "appWidgetIds";
        public const int InvalidAppwidgetId = 0;

        internal static AppWidgetManager Device { get; } = new AppWidgetManager();
        AppWidgetManager() { }

        public static AppWidgetManager GetInstance(Context context) => Device;

        /// <summary>The ids of the placed widgets of that provider.</summary>
        public int[] GetAppWidgetIds(ComponentName provider) => DeviceHost.WidgetIds(provider?.ClassName);

        public void UpdateAppWidget(int appWidgetId, RemoteViews views) => DeviceHost.SetWidgetViews(appWidgetId, views);
        public void UpdateAppWidget(int[] appWidgetIds, RemoteViews views) { foreach (var id in appWidgetIds ?? Array.Empty<int>()) UpdateAppWidget(id, views); }
        public void UpdateAppWidget(ComponentName provider, RemoteViews views) => UpdateAppWidget(GetAppWidgetIds(provider), views);
        public void NotifyAppWidgetViewDataChanged(int[] appWidgetIds, int viewId) { }
    }

    /// <summary>A receiver for widget broadcasts: an update broadcast with widget ids comes to OnUpdate.</summary>
    [Register("android/appwidget/AppWidgetProvider", DoNotGenerateAcw = true)]
    public partial class AppWidgetProvider : BroadcastReceiver
    {
        public AppWidgetProvider() { }
        protected AppWidgetProvider(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override void OnReceive(Context context, Intent intent)
        {
            var ids = intent?.GetIntArrayExtra(AppWidgetManager.ExtraAppwidgetIds);
            switch (intent?.Action)
            {
                case AppWidgetManager.ActionAppwidgetUpdate when ids != null && ids.Length > 0: OnUpdate(context, AppWidgetManager.GetInstance(context), ids); break;
                case AppWidgetManager.ActionAppwidgetDeleted when ids != null: OnDeleted(context, ids); break;
                case AppWidgetManager.ActionAppwidgetEnabled: OnEnabled(context); break;
                case AppWidgetManager.ActionAppwidgetDisabled: OnDisabled(context); break;
            }
        }

        public virtual void OnUpdate(Context context, AppWidgetManager appWidgetManager, int[] appWidgetIds) { }
        public virtual void OnDeleted(Context context, int[] appWidgetIds) { }
        public virtual void OnEnabled(Context context) { }
        public virtual void OnDisabled(Context context) { }
    }
}

namespace Android.Widget
{
    /// <summary>A view tree described for another process: per view id, what was set on it.</summary>
    [Register("android/widget/RemoteViews", DoNotGenerateAcw = true)]
    public partial class RemoteViews : Java.Lang.Object, IParcelable
    {
        /// <summary>What was set on one view.</summary>
        internal sealed class ViewSettings
        {
            public string Text; public ViewStates? Visibility; public Android.Graphics.Bitmap Bitmap; public int ImageResource;
            public PendingIntent Click, Template; public Intent FillIn, AdapterIntent; public RemoteCollectionItems AdapterItems;
        }

        internal readonly Dictionary<int, ViewSettings> views = new();

        public RemoteViews(string packageName, int layoutId) { Package = packageName; LayoutId = layoutId; }

        public string Package { get; }
        public int LayoutId { get; }

        ViewSettings At(int viewId) => views.TryGetValue(viewId, out var v) ? v : views[viewId] = new ViewSettings();

        public void SetTextViewText(int viewId, string text) => At(viewId).Text = text;
        public void SetTextViewText(int viewId, Java.Lang.ICharSequence text) => At(viewId).Text = text?.ToString();
        public void SetViewVisibility(int viewId, ViewStates visibility) => At(viewId).Visibility = visibility;
        public void SetImageViewBitmap(int viewId, Android.Graphics.Bitmap bitmap) => At(viewId).Bitmap = bitmap;
        public void SetImageViewResource(int viewId, int srcId) => At(viewId).ImageResource = srcId;
        public void SetOnClickPendingIntent(int viewId, PendingIntent pendingIntent) => At(viewId).Click = pendingIntent;
        public void SetOnClickFillInIntent(int viewId, Intent fillInIntent) => At(viewId).FillIn = fillInIntent;
        public void SetPendingIntentTemplate(int viewId, PendingIntent pendingIntentTemplate) => At(viewId).Template = pendingIntentTemplate;
        public void SetRemoteAdapter(int viewId, Intent intent) { At(viewId).AdapterIntent = intent; At(viewId).AdapterItems = null; }
        public void SetRemoteAdapter(int viewId, RemoteCollectionItems items) { At(viewId).AdapterItems = items; At(viewId).AdapterIntent = null; }

        /// <summary>The views as text, one line per view id, and the rows of a collection view indented below it.</summary>
        internal IEnumerable<string> Describe()
        {
            yield return "layout " + (ResourceTable.Name(LayoutId) ?? LayoutId.ToString());
            foreach (var (id, v) in views)
            {
                var line = new StringBuilder("#" + (ResourceTable.Name(id) ?? id.ToString()));
                if (v.Visibility is { } vis && vis != ViewStates.Visible) line.Append(" (" + vis.ToString().ToLowerInvariant() + ")");
                if (v.Text != null) line.Append(" \"" + v.Text.Replace("\n", "\\n") + "\"");
                if (v.Bitmap != null) line.Append($" <bitmap {v.Bitmap.Width}x{v.Bitmap.Height}>");
                if (v.ImageResource != 0) line.Append(" <" + ResourceTable.Name(v.ImageResource) + ">");
                if (v.Click != null) line.Append(" click → " + v.Click);
                if (v.Template != null) line.Append(" row click → " + v.Template);
                if (v.FillIn != null) line.Append(" fill-in " + v.FillIn);
                yield return line.ToString();
                var rows = v.AdapterItems?.Items ?? (v.AdapterIntent != null ? DeviceHost.RemoteRows(v.AdapterIntent) : null);
                if (v.AdapterIntent != null) yield return "  adapter " + v.AdapterIntent;
                int n = 0;
                foreach (var row in rows ?? Enumerable.Empty<RemoteViews>())
                {
                    yield return "  row " + n++ + ":";
                    foreach (var l in row.Describe()) yield return "    " + l;
                }
            }
        }

        /// <summary>The rows of a collection view, from its items or from the service its adapter intent names.</summary>
        internal IList<RemoteViews> Rows(int viewId) => views.TryGetValue(viewId, out var v)
            ? v.AdapterItems?.Items ?? (v.AdapterIntent != null ? DeviceHost.RemoteRows(v.AdapterIntent) : new List<RemoteViews>())
            : new List<RemoteViews>();

        [Register("android/widget/RemoteViews$RemoteCollectionItems", DoNotGenerateAcw = true)]
        public sealed partial class RemoteCollectionItems : Java.Lang.Object
        {
            internal RemoteCollectionItems(List<(long id, RemoteViews view)> items, bool stableIds) { this.items = items; HasStableIds = stableIds; }
            readonly List<(long id, RemoteViews view)> items;
            internal IList<RemoteViews> Items => items.Select(i => i.view).ToList();
            public int ItemCount => items.Count;
            public long GetItemId(int position) => items[position].id;
            public RemoteViews GetItemView(int position) => items[position].view;
            public bool HasStableIds { get; }

            [Register("android/widget/RemoteViews$RemoteCollectionItems$Builder", DoNotGenerateAcw = true)]
            public sealed partial class Builder : Java.Lang.Object
            {
                readonly List<(long, RemoteViews)> items = new();
                bool stableIds;
                public Builder() { }
                public Builder SetHasStableIds(bool hasStableIds) { stableIds = hasStableIds; return this; }
                public Builder AddItem(long id, RemoteViews view) { items.Add((id, view)); return this; }
                public Builder SetViewTypeCount(int viewTypeCount) => this;
                public RemoteCollectionItems Build() => new RemoteCollectionItems(items.ToList(), stableIds);
            }
        }
    }

    /// <summary>A service that hands a widget's collection view the factory of its rows.</summary>
    [Register("android/widget/RemoteViewsService", DoNotGenerateAcw = true)]
    public abstract partial class RemoteViewsService : global::Android.App.Service
    {
        protected RemoteViewsService() { }
        protected RemoteViewsService(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public abstract IRemoteViewsFactory OnGetViewFactory(Intent intent);
        public override IBinder OnBind(Intent intent) => new Binder();

        [Register("android/widget/RemoteViewsService$RemoteViewsFactory", "", "Android.Widget.RemoteViewsService/IRemoteViewsFactoryInvoker")]
        public partial interface IRemoteViewsFactory : IJavaObject, Java.Interop.IJavaPeerable
        {
            int Count { get; }
            bool HasStableIds { get; }
            RemoteViews LoadingView { get; }
            int ViewTypeCount { get; }
            long GetItemId(int position);
            RemoteViews GetViewAt(int position);
            void OnCreate();
            void OnDataSetChanged();
            void OnDestroy();
        }
    }
}

namespace Android.Content
{
    public partial class ComponentName
    {
        public ComponentName(Context context, string className) { PackageName = context?.PackageName ?? DeviceHost.PackageName; ClassName = className; }
    }
}

namespace Android.App
{
    public static partial class DeviceHost
    {
        /// <summary>A widget placed on the home screen: its provider and the views the app gave it last.</summary>
        public sealed partial class Widget
        {
            public int Id { get; internal set; }
            public Type Provider { get; internal set; }
            public RemoteViews Views { get; internal set; }
            public override string ToString() => $"widget #{Id} ({Provider.Name})";
        }

        // The system services of this part of the stand-in: the widget manager, and the fingerprint manager of a device without the hardware.
        static partial void CreateMoreSystemService(string name, ref Java.Lang.Object service)
        {
            service = name switch
            {
                Context.AppwidgetService => AppWidgetManager.Device,
                Context.FingerprintService => new Android.Hardware.Fingerprints.FingerprintManager(),
                _ => service,
            };
        }

        static readonly List<Widget> widgets = new();
        static int lastWidgetId;

        public static IReadOnlyList<Widget> Widgets { get { lock (widgets) return widgets.ToList(); } }

        /// <summary>Places a widget of the app's provider type, as a user would from the home screen; its first update is sent.</summary>
        public static int AddWidget(Type provider, bool update = true)
        {
            Widget w;
            lock (widgets) widgets.Add(w = new Widget { Id = ++lastWidgetId, Provider = provider });
            Say($"Widget #{w.Id} ({provider.Name}) placed");
            if (update) SendWidgetUpdate(provider, new[] { w.Id });
            return w.Id;
        }

        /// <summary>Takes a widget off the home screen.</summary>
        public static void RemoveWidget(int id) { lock (widgets) widgets.RemoveAll(w => w.Id == id); }

        /// <summary>Sends the update broadcast to the providers of the placed widgets (of one provider type, when given), as the system does periodically.</summary>
        public static void UpdateWidgets(Type provider = null)
        {
            foreach (var group in Widgets.Where(w => provider == null || w.Provider == provider).GroupBy(w => w.Provider))
                SendWidgetUpdate(group.Key, group.Select(w => w.Id).ToArray());
        }

        static void SendWidgetUpdate(Type provider, int[] ids)
        {
            var intent = new Intent(AppWidgetManager.ActionAppwidgetUpdate).PutExtra(AppWidgetManager.ExtraAppwidgetIds, ids);
            intent.Component = new ComponentName(Android.App.Application.Context, provider);
            SendBroadcast(Android.App.Application.Context, intent);
        }

        internal static int[] WidgetIds(string className) => Widgets.Where(w => w.Provider.FullName == className || w.Provider.Name == className?.Split('.').Last()).Select(w => w.Id).ToArray();

        internal static void SetWidgetViews(int id, RemoteViews views)
        {
            lock (widgets) if (widgets.FirstOrDefault(w => w.Id == id) is { } w) w.Views = views;
        }

        /// <summary>The placed widgets as text: the views the app set on each, with the rows of collection views.</summary>
        public static string DescribeWidgets()
        {
            var sb = new StringBuilder();
            foreach (var w in Widgets)
            {
                sb.AppendLine(w.ToString());
                foreach (var line in w.Views?.Describe() ?? new[] { "(no views yet)" }) sb.AppendLine("  " + line);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Taps a view of a widget by its id name: its click pending intent is sent; with a row, the row's fill-in
        /// intent goes with the collection view's template.
        /// </summary>
        public static void TapWidget(int widgetId, string viewIdName, int row = -1)
        {
            var views = Widgets.FirstOrDefault(w => w.Id == widgetId)?.Views ?? throw new InvalidOperationException("No widget #" + widgetId + " with views");
            int Id(string name) => views.views.Keys.FirstOrDefault(k => ResourceTable.Name(k) == name);
            var viewId = Id(viewIdName);
            if (viewId == 0 || !views.views.TryGetValue(viewId, out var settings)) throw new InvalidOperationException("The widget has no view #" + viewIdName);
            if (row < 0)
            {
                Send(settings.Click ?? throw new InvalidOperationException("#" + viewIdName + " has no click intent"), null);
                return;
            }
            var rows = views.Rows(viewId);
            if (row >= rows.Count) throw new InvalidOperationException("No row " + row);
            var fillIn = rows[row].views.Values.Select(v => v.FillIn).FirstOrDefault(f => f != null);
            Send(settings.Template ?? throw new InvalidOperationException("#" + viewIdName + " has no row template"), fillIn);
        }

        /// <summary>The rows a RemoteViewsService's factory gives for the adapter intent (the service is made and asked as the system would).</summary>
        internal static IList<RemoteViews> RemoteRows(Intent adapterIntent)
        {
            if (adapterIntent.Component?.Type is not { } type || !typeof(RemoteViewsService).IsAssignableFrom(type)) return new List<RemoteViews>();
            var service = (RemoteViewsService)Activator.CreateInstance(type, true);
            service.OnCreate();
            var factory = service.OnGetViewFactory(adapterIntent);
            if (factory == null) return new List<RemoteViews>();
            factory.OnCreate();
            factory.OnDataSetChanged();
            var rows = Enumerable.Range(0, factory.Count).Select(factory.GetViewAt).ToList();
            factory.OnDestroy();
            service.OnDestroy();
            return rows;
        }
    }
}
