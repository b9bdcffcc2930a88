// Stand-in for Android.Views.LayoutInflater (Mono.Android): reads Resources/layout/NAME.xml and creates the
// stand-in or app view that each tag names, giving each android:id its id.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public partial class LayoutInflater : Java.Lang.Object
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        static Dictionary<string, Type> viewTypes;

        protected LayoutInflater(Context context) { Context = context; }
        public Context Context { get; }
        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var doc = XDocument.Load(ResourceTable.FilePath("layout", resource));
            var top = doc.Root;
            if (top.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot) throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                Children(top, root);
                return root;
            }
            var view = Create(top, root);
            if (view is ViewGroup g) Children(top, g);
            view.FinishInflate();
            if (root != null && attachToRoot) { root.AddView(view, view.LayoutParameters); return root; }
            return view;
        }

        void Children(XElement element, ViewGroup parent)
        {
            foreach (var e in element.Elements())
            {
                var tag = e.Name.LocalName;
                // These tags are skipped, so a layout's requestFocus and tag have no effect here,
                // where Android requests focus or sets the view's tag.
                if (tag == "requestFocus" || tag == "tag") continue;
                if (tag == "include")
                {
                    var layout = (string)e.Attribute("layout");
                    var included = Inflate(ResourceTable.Identifier(layout, "layout"), parent, false);
                    var attrs = new XmlAttributes(e, Context);
                    if (attrs.Get("id") is { } id) included.Id = attrs.ResolveId(id);
                    if (attrs.Get("visibility") is { } vis) included.Visibility = vis == "gone" ? ViewStates.Gone : vis == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
                    if (attrs.Get("layout_width") != null) included.LayoutParameters = parent.GenerateLayoutParams(attrs);
                    parent.AddView(included, included.LayoutParameters);
                    continue;
                }
                var view = Create(e, parent);
                if (view is ViewGroup g) Children(e, g);
                view.FinishInflate();
                parent.AddView(view, view.LayoutParameters);
            }
        }

        View Create(XElement e, ViewGroup parent)
        {
            var name = e.Name.LocalName == "view" ? (string)e.Attribute("class") : e.Name.LocalName;
            var type = ViewType(name) ?? throw new InflateException($"Binary XML: Error inflating class {name}");
            var attrs = new XmlAttributes(e, Context);
            View view;
            var withAttrs = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            try
            {
                if (withAttrs != null) view = (View)withAttrs.Invoke(new object[] { Context, attrs });
                else view = (View)Activator.CreateInstance(type, Context);
            }
            catch (TargetInvocationException ex) { throw new InflateException($"Binary XML: Error inflating class {name}: {ex.InnerException?.Message}", ex.InnerException); }
            // A view inflated with no parent still gets margin layout params read from its
            // attributes, where Android leaves such a view's layout params null.
            view.LayoutParameters = parent != null ? parent.GenerateLayoutParams(attrs) : new ViewGroup.MarginLayoutParams(Context, attrs);
            return view;
        }

        /// <summary>The view class a tag names: by [Register] name, then by full name as Java spells it, then android.widget/android.view, then by simple name.</summary>
        internal static Type ViewType(string name)
        {
            if (viewTypes == null)
            {
                var map = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).ToArray(); }
                    foreach (var t in types.Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract))
                    {
                        if (t.GetCustomAttribute<RegisterAttribute>(false) is { } r) map.TryAdd(r.Name.Replace('/', '.'), t);
                        map.TryAdd(t.FullName, t);
                        map.TryAdd("short:" + t.Name, t);
                    }
                }
                viewTypes = map;
            }
            if (viewTypes.TryGetValue(name, out var type)) return type;
            if (name.StartsWith("com.") && viewTypes.TryGetValue(name[4..], out type)) return type;
            if (!name.Contains('.') && (viewTypes.TryGetValue("Android.Widget." + name, out type) || viewTypes.TryGetValue("Android.Views." + name, out type) || viewTypes.TryGetValue("Android.Webkit." + name, out type))) return type;
            return viewTypes.TryGetValue("short:" + name.Split('.').Last(), out type) ? type : null;
        }

        /// <summary>The attributes of one layout tag, resolving @string, @id, @dimen references.</summary>
        internal sealed class XmlAttributes : Java.Lang.Object, IAttributeSet
        {
            readonly XElement element;
            readonly Context context;
            internal XmlAttributes(XElement element, Context context) { this.element = element; this.context = context; }
            internal string Get(string name) => (string)element.Attributes().FirstOrDefault(a => a.Name.LocalName == name && a.Name.Namespace == AndroidNs)
                ?? (string)element.Attributes().FirstOrDefault(a => a.Name.LocalName == name && a.Name.Namespace != "http://schemas.android.com/tools");
            internal int ResolveId(string value) => value.StartsWith("@") ? ResourceTable.Identifier(value, "id") : -1;
            internal string ResolveString(string value)
            {
                if (value.StartsWith("@string/") || value.StartsWith("@android:string/"))
                {
                    var id = ResourceTable.Identifier(value, "string");
                    return id == 0 ? value : (context?.Resources ?? Resources.Device).GetString(id);
                }
                return ResourceTable.Unescape(value);
            }
            internal int ResolveDimension(string value)
            {
                // Sizes always use the device metrics, not the context's, and a theme attribute
                // (?) or any reference other than @dimen gives 0 instead of its value.
                var m = Resources.Device.DisplayMetrics;
                if (value.StartsWith("@dimen/")) return (int)ResourceTable.Dimension(ResourceTable.Identifier(value, "dimen"), m);
                if (value.StartsWith("?") || value.StartsWith("@")) return 0;
                var unit = new string(value.SkipWhile(ch => char.IsDigit(ch) || ch == '.' || ch == '-').ToArray());
                if (!float.TryParse(value[..^unit.Length], NumberStyles.Float, CultureInfo.InvariantCulture, out var n)) return 0;
                return (int)Math.Round(unit switch { "dp" or "dip" => n * m.Density, "sp" => n * m.ScaledDensity, _ => n });
            }
            internal int ResolveSize(string value) => value switch { null => ViewGroup.LayoutParams.WrapContent, "match_parent" or "fill_parent" => ViewGroup.LayoutParams.MatchParent, "wrap_content" => ViewGroup.LayoutParams.WrapContent, _ => ResolveDimension(value) };

            public string GetAttributeValue(int index) => element.Attributes().ElementAt(index).Value;
            public string GetAttributeValue(string @namespace, string name) => (string)element.Attribute(XName.Get(name, @namespace ?? ""));
        }
    }

    public partial class InflateException : Java.Lang.RuntimeException
    {
        public InflateException(string message) : base(message) { }
        public InflateException(string message, Exception inner) : base(message + (inner == null ? "" : "\n" + inner)) { }
    }
}
