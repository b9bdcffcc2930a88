// Stand-in for AndroidX Preference (Xamarin.AndroidX.Preference): preference screens read from
// Resources/xml/NAME.xml into Preference objects (app classes found by their [Register] or .NET name),
// values read from and saved to the default shared preferences, change and click events, and the
// fragment's list: a RecyclerView with one row per visible preference (title, summary, switch or value).
// Tapping a row does what tapping the preference does: a switch toggles and saves, a list or text
// preference opens its dialog, any preference raises PreferenceClick.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Java.Lang;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace AndroidX.Preference
{
    [Register("androidx/preference/Preference", DoNotGenerateAcw = true)]
    public partial class Preference : Java.Lang.Object
    {
        PreferenceManager manager;
        internal Java.Lang.Object defaultValue;
        bool visible = true, enabled = true;
        ICharSequence title, summary;

        public Preference(Context context) { Context = context; }
        /// <summary>
        /// Only this stub's XmlAttributes are read; attributes from any other IAttributeSet are
        /// ignored, while AndroidX reads the attributes of whatever attribute set it is given.
        /// </summary>
        public Preference(Context context, IAttributeSet attrs) : this(context) { if (attrs is LayoutInflater.XmlAttributes a) ReadAttributes(a); }
        /// <summary>
        /// defStyleAttr, and defStyleRes in the next constructor, are dropped here; AndroidX
        /// applies them as the default style for attributes the xml leaves out.
        /// </summary>
        public Preference(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
        public Preference(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs) { }
        protected Preference(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        void ReadAttributes(LayoutInflater.XmlAttributes a)
        {
            Key = a.Get("key");
            if (a.Get("title") is { } t) Title = a.ResolveString(t);
            if (a.Get("summary") is { } s) Summary = a.ResolveString(s);
            if (a.Get("enabled") is { } e) enabled = e != "false";
            if (a.Get("isPreferenceVisible") is { } v) visible = v != "false";
            if (a.Get("selectable") is { } sel) Selectable = sel != "false";
            if (a.Get("persistent") is { } p) Persistent = p != "false";
            if (a.Get("dependency") is { } d) Dependency = d;
            if (a.Get("fragment") is { } f) Fragment = f;
            if (a.Get("order") is { } o && int.TryParse(o, out var order)) Order = order;
            if (a.Get("layout") is { } l && l.StartsWith("@")) LayoutResource = ResourceTable.Identifier(l, "layout");
            if (a.Get("widgetLayout") is { } w && w.StartsWith("@")) WidgetLayoutResource = ResourceTable.Identifier(w, "layout");
            if (a.Get("icon") is { } i && i.StartsWith("@")) Icon = (Context?.Resources ?? Android.Content.Res.Resources.System).GetDrawable(ResourceTable.Identifier(i, "drawable"));
            if (a.Get("defaultValue") is { } dv) defaultValue = ParseDefaultValue(a.ResolveString(dv));
            ReadMore(a);
        }

        /// <summary>Subclasses read their own attributes (entries, dialog texts ...).</summary>
        internal virtual void ReadMore(LayoutInflater.XmlAttributes a) { }
        /// <summary>The xml default value as the type the preference keeps (text, or true/false for two-state ones).</summary>
        internal virtual Java.Lang.Object ParseDefaultValue(string raw) => new Java.Lang.String(raw);

        public Context Context { get; }
        public string Key { get; set; }
        public bool HasKey => !string.IsNullOrEmpty(Key);
        public virtual ICharSequence TitleFormatted { get => title; set { title = value; NotifyChanged(); } }
        public string Title { get => TitleFormatted?.ToString(); set => TitleFormatted = value == null ? null : new Java.Lang.String(value); }
        public void SetTitle(int titleResId) => Title = Context.GetString(titleResId);
        public virtual ICharSequence SummaryFormatted { get => summary; set { summary = value; NotifyChanged(); } }
        public string Summary { get => SummaryFormatted?.ToString(); set => SummaryFormatted = value == null ? null : new Java.Lang.String(value); }
        public void SetSummary(int summaryResId) => Summary = Context.GetString(summaryResId);
        /// <summary>
        /// Setting Icon does not refresh the rows here, unlike AndroidX's setIcon, which calls
        /// notifyChanged.
        /// </summary>
        public Drawable Icon { get; set; }
        public bool Enabled { get => enabled; set { if (enabled == value) return; enabled = value; NotifyChanged(); NotifyDependents(); } }
        public bool Visible { get => visible; set { if (visible == value) return; visible = value; manager?.Refresh(); } }
        public bool Selectable { get; set; } = true;
        public bool Persistent { get; set; } = true;
        public string Dependency { get; set; }
        public string Fragment { get; set; }
        /// <summary>
        /// Changing Order after a preference has joined a group does not move it here, because
        /// AddPreference fixes the position at insertion; AndroidX re-sorts the group on the next
        /// hierarchy change.
        /// </summary>
        public int Order { get; set; } = int.MaxValue;
        public int LayoutResource { get; set; }
        public int WidgetLayoutResource { get; set; }
        public bool IconSpaceReserved { get; set; }
        public bool SingleLineTitle { get; set; } = true;
        public Intent Intent { get; set; }
        public PreferenceManager PreferenceManager => manager;
        public PreferenceGroup Parent { get; internal set; }
        public ISharedPreferences SharedPreferences => manager?.SharedPreferences;

        /// <summary>Enabled, and not switched off through its dependency.</summary>
        public bool IsEnabled => enabled && !(Dependency != null && manager?.FindPreference(Dependency) is { } d && (d.ShouldDisableDependents() || !d.IsEnabled));
        public virtual bool ShouldDisableDependents() => !IsEnabled;
        void NotifyDependents() => manager?.Refresh();

        // ---- listeners ----

        public IOnPreferenceChangeListener OnPreferenceChangeListener { get; set; }
        public IOnPreferenceClickListener OnPreferenceClickListener { get; set; }
        public event EventHandler<PreferenceChangeEventArgs> PreferenceChange;
        public event EventHandler<PreferenceClickEventArgs> PreferenceClick;

        /// <summary>Asks the change listeners whether the new value may be kept; any of them may refuse it (Handled = false).</summary>
        public bool CallChangeListener(Java.Lang.Object newValue)
        {
            bool accept = OnPreferenceChangeListener?.OnPreferenceChange(this, newValue) ?? true;
            if (PreferenceChange != null)
            {
                var e = new PreferenceChangeEventArgs(true, this, newValue);
                PreferenceChange(this, e);
                accept &= e.Handled;
            }
            return accept;
        }

        /// <summary>What a tap on the preference's row does.</summary>
        internal void PerformClick()
        {
            // The Fragment attribute is never acted on here. In AndroidX a tap first goes through
            // the fragment's onPreferenceTreeClick, which can open the named fragment before the
            // Intent is tried.
            if (!IsEnabled || !Selectable) return;
            OnClick();
            if (OnPreferenceClickListener?.OnPreferenceClick(this) == true) return;
            if (PreferenceClick != null)
            {
                var e = new PreferenceClickEventArgs(true, this);
                PreferenceClick(this, e);
                if (e.Handled) return;
            }
            if (Intent != null) Context.StartActivity(Intent);
        }

        protected virtual void OnClick() { }

        // ---- persisting ----

        protected bool ShouldPersist() => manager != null && Persistent && HasKey;
        public bool IsPersistent => Persistent;
        protected bool PersistString(string value)
        {
            if (!ShouldPersist()) return false;
            if (value == GetPersistedString(null)) return true;
            manager.SharedPreferences.Edit().PutString(Key, value).Apply();
            return true;
        }
        protected string GetPersistedString(string defaultReturnValue) => ShouldPersist() ? manager.SharedPreferences.GetString(Key, defaultReturnValue) : defaultReturnValue;
        protected bool PersistBoolean(bool value)
        {
            if (!ShouldPersist()) return false;
            if (value == GetPersistedBoolean(!value)) return true;
            manager.SharedPreferences.Edit().PutBoolean(Key, value).Apply();
            return true;
        }
        protected bool GetPersistedBoolean(bool defaultReturnValue) => ShouldPersist() ? manager.SharedPreferences.GetBoolean(Key, defaultReturnValue) : defaultReturnValue;

        /// <summary>Called once the preference joins a screen: it takes its saved value, else its default.</summary>
        protected virtual void OnSetInitialValue(Java.Lang.Object defaultValue) { }

        internal virtual void OnAttached(PreferenceManager preferenceManager)
        {
            var first = manager == null;
            manager = preferenceManager;
            if (!first) return;
            if (!ShouldPersist() || !manager.SharedPreferences.Contains(Key)) { if (defaultValue != null) OnSetInitialValue(defaultValue); }
            else OnSetInitialValue(null);
        }

        /// <summary>Shows the change on the screen's rows.</summary>
        protected virtual void NotifyChanged() => manager?.Refresh();

        // ---- the row ----

        /// <summary>Fills the row: title, summary, icon, enabled state, and what a tap does.</summary>
        public virtual void OnBindViewHolder(PreferenceViewHolder holder)
        {
            var row = holder.ItemView;
            row.SetOnClickListener(Selectable ? new RowClick(this) : null);
            if (holder.FindViewById(Android.Resource.Id.Title) is TextView t) { t.TextFormatted = TitleFormatted; t.Visibility = string.IsNullOrEmpty(Title) ? ViewStates.Gone : ViewStates.Visible; }
            if (holder.FindViewById(Android.Resource.Id.Summary) is TextView s) { s.TextFormatted = SummaryFormatted; s.Visibility = string.IsNullOrEmpty(SummaryFormatted?.ToString()) ? ViewStates.Gone : ViewStates.Visible; }
            // With no icon the view is always Gone here because IconSpaceReserved is ignored,
            // whereas AndroidX leaves the icon space Invisible when it is set; SingleLineTitle is
            // not applied to the title either.
            if (holder.FindViewById(Android.Resource.Id.Icon) is ImageView i) { i.SetImageDrawable(Icon); i.Visibility = Icon != null ? ViewStates.Visible : ViewStates.Gone; }
            var on = IsEnabled;
            foreach (var v in row.Walk()) v.Enabled = on;
        }

        sealed class RowClick(Preference p) : Java.Lang.Object, View.IOnClickListener { public void OnClick(View v) => p.PerformClick(); }

        /// <summary>The row of the fragment's list: the preference's own layout, else title and summary with a widget beside them.</summary>
        internal virtual View CreateRow(ViewGroup parent)
        {
            var inflater = LayoutInflater.From(parent.Context);
            if (LayoutResource != 0) return inflater.Inflate(LayoutResource, parent, false);
            var row = new LinearLayout(parent.Context) { Orientation = Android.Widget.Orientation.Horizontal };
            var text = new LinearLayout(parent.Context) { Orientation = Android.Widget.Orientation.Vertical };
            text.AddView(new TextView(parent.Context) { Id = Android.Resource.Id.Title });
            text.AddView(new TextView(parent.Context) { Id = Android.Resource.Id.Summary });
            row.AddView(text, new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1));
            var widget = new LinearLayout(parent.Context) { Id = Android.Resource.Id.WidgetFrame };
            if (WidgetLayoutResource != 0) inflater.Inflate(WidgetLayoutResource, widget, true);
            else if (CreateWidget(parent.Context) is { } w) widget.AddView(w);
            row.AddView(widget);
            return row;
        }

        internal virtual View CreateWidget(Context context) => null;

        public override string ToString() => (Title ?? "") + (Summary is { Length: > 0 } s ? " " + s : "");

        // ---- listener shapes ----

        public interface IOnPreferenceChangeListener : IJavaObject { bool OnPreferenceChange(Preference preference, Java.Lang.Object newValue); }
        public interface IOnPreferenceClickListener : IJavaObject { bool OnPreferenceClick(Preference preference); }

        public partial class PreferenceChangeEventArgs : EventArgs
        {
            public PreferenceChangeEventArgs(bool handled, Preference preference, Java.Lang.Object newValue) { Handled = handled; Preference = preference; NewValue = newValue; }
            public bool Handled { get; set; }
            public Preference Preference { get; }
            public Java.Lang.Object NewValue { get; }
        }

        public partial class PreferenceClickEventArgs : EventArgs
        {
            public PreferenceClickEventArgs(bool handled, Preference preference) { Handled = handled; Preference = preference; }
            public bool Handled { get; set; }
            public Preference Preference { get; }
        }
    }

    public abstract partial class PreferenceGroup : Preference
    {
        readonly List<Preference> children = new();
        protected PreferenceGroup(Context context) : base(context) { }
        protected PreferenceGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected PreferenceGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected PreferenceGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public int PreferenceCount => children.Count;
        public Preference GetPreference(int index) => children[index];
        public bool OrderingAsAdded { get; set; } = true;

        public virtual bool AddPreference(Preference preference)
        {
            if (children.Contains(preference)) return true;
            preference.Parent?.RemovePreference(preference);
            if (!OrderingAsAdded || preference.Order != int.MaxValue)
            {
                var at = children.FindIndex(c => c.Order > preference.Order);
                if (at < 0) children.Add(preference); else children.Insert(at, preference);
            }
            else children.Add(preference);
            preference.Parent = this;
            if (PreferenceManager != null) preference.OnAttached(PreferenceManager);
            PreferenceManager?.Refresh();
            return true;
        }

        public bool RemovePreference(Preference preference)
        {
            if (!children.Remove(preference)) return false;
            preference.Parent = null;
            PreferenceManager?.Refresh();
            return true;
        }

        public void RemoveAll() { foreach (var c in children) c.Parent = null; children.Clear(); PreferenceManager?.Refresh(); }

        public Preference FindPreference(string key)
        {
            if (key == Key) return this;
            foreach (var c in children)
            {
                if (c.Key == key) return c;
                if (c is PreferenceGroup g && g.FindPreference(key) is { } found) return found;
            }
            return null;
        }
        public Preference FindPreference(ICharSequence key) => FindPreference(key?.ToString());

        internal override void OnAttached(PreferenceManager preferenceManager)
        {
            base.OnAttached(preferenceManager);
            foreach (var c in children.ToList()) c.OnAttached(preferenceManager);
        }

        internal IEnumerable<Preference> Children => children;
    }

    public sealed partial class PreferenceScreen : PreferenceGroup
    {
        internal PreferenceScreen(Context context) : base(context) { }
        public PreferenceScreen(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public partial class PreferenceCategory : PreferenceGroup
    {
        public PreferenceCategory(Context context) : base(context) { }
        public PreferenceCategory(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public PreferenceCategory(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        internal override View CreateRow(ViewGroup parent) =>
            LayoutResource != 0 ? base.CreateRow(parent) : new TextView(parent.Context) { Id = Android.Resource.Id.Title };
    }

    public abstract partial class TwoStatePreference : Preference
    {
        bool isChecked;
        protected TwoStatePreference(Context context) : base(context) { }
        protected TwoStatePreference(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected TwoStatePreference(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected TwoStatePreference(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal override void ReadMore(LayoutInflater.XmlAttributes a)
        {
            if (a.Get("summaryOn") is { } on) SummaryOn = a.ResolveString(on);
            if (a.Get("summaryOff") is { } off) SummaryOff = a.ResolveString(off);
            if (a.Get("disableDependentsState") is { } d) DisableDependentsState = d == "true";
        }
        internal override Java.Lang.Object ParseDefaultValue(string raw) => new Java.Lang.Boolean(raw == "true");

        /// <summary>Setting it saves it.</summary>
        public bool Checked
        {
            get => isChecked;
            set
            {
                var changed = isChecked != value;
                isChecked = value;
                PersistBoolean(value);
                if (changed) NotifyChanged();
            }
        }
        public string SummaryOn { get; set; }
        public string SummaryOff { get; set; }
        public bool DisableDependentsState { get; set; }
        public override bool ShouldDisableDependents() => (DisableDependentsState ? isChecked : !isChecked) || base.ShouldDisableDependents();

        protected override void OnClick()
        {
            var newValue = !Checked;
            if (CallChangeListener(new Java.Lang.Boolean(newValue))) Checked = newValue;
        }

        protected override void OnSetInitialValue(Java.Lang.Object defaultValue) => Checked = GetPersistedBoolean(defaultValue is Java.Lang.Boolean b && b.BooleanValue());

        public override ICharSequence SummaryFormatted
        {
            // Here the property itself switches to SummaryOn or SummaryOff; in AndroidX getSummary
            // keeps returning the plain summary, and only the bound row's summary view shows the
            // on or off text.
            get => (isChecked ? SummaryOn : SummaryOff) is { } s ? new Java.Lang.String(s) : base.SummaryFormatted;
            set => base.SummaryFormatted = value;
        }

        public override void OnBindViewHolder(PreferenceViewHolder holder)
        {
            base.OnBindViewHolder(holder);
            if (holder.FindViewById(SwitchWidgetId) is CompoundButton c) c.Checked = isChecked;
        }

        internal const int SwitchWidgetId = 16908352;
        internal override View CreateWidget(Context context) => new Switch(context) { Id = SwitchWidgetId, Clickable = false, Focusable = false };
    }

    public partial class SwitchPreferenceCompat : TwoStatePreference
    {
        public SwitchPreferenceCompat(Context context) : base(context) { }
        public SwitchPreferenceCompat(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public SwitchPreferenceCompat(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected SwitchPreferenceCompat(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public partial class SwitchPreference : TwoStatePreference
    {
        public SwitchPreference(Context context) : base(context) { }
        public SwitchPreference(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public partial class CheckBoxPreference : TwoStatePreference
    {
        public CheckBoxPreference(Context context) : base(context) { }
        public CheckBoxPreference(Context context, IAttributeSet attrs) : base(context, attrs) { }
        internal override View CreateWidget(Context context) => new CheckBox(context) { Id = SwitchWidgetId, Clickable = false, Focusable = false };
    }

    /// <summary>A preference whose tap asks its fragment to show a dialog (PreferenceFragmentCompat.OnDisplayPreferenceDialog).</summary>
    public abstract partial class DialogPreference : Preference
    {
        protected DialogPreference(Context context) : base(context) { }
        protected DialogPreference(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected DialogPreference(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected DialogPreference(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal override void ReadMore(LayoutInflater.XmlAttributes a)
        {
            if (a.Get("dialogTitle") is { } t) DialogTitle = a.ResolveString(t);
            if (a.Get("dialogMessage") is { } m) DialogMessage = a.ResolveString(m);
            if (a.Get("positiveButtonText") is { } p) PositiveButtonText = a.ResolveString(p);
            if (a.Get("negativeButtonText") is { } n) NegativeButtonText = a.ResolveString(n);
            if (a.Get("dialogLayout") is { } l && l.StartsWith("@")) DialogLayoutResource = ResourceTable.Identifier(l, "layout");
            ReadDialogMore(a);
        }
        internal virtual void ReadDialogMore(LayoutInflater.XmlAttributes a) { }

        string dialogTitle;
        public string DialogTitle { get => dialogTitle ?? Title; set => dialogTitle = value; }
        public string DialogMessage { get; set; }
        /// <summary>
        /// These are fixed English texts here; AndroidX takes the button texts from its dialog
        /// preference style, which uses the platform's localized OK and Cancel strings.
        /// </summary>
        public string PositiveButtonText { get; set; } = "OK";
        public string NegativeButtonText { get; set; } = "Cancel";
        public int DialogLayoutResource { get; set; }
        protected override void OnClick() => PreferenceManager?.fragment?.OnDisplayPreferenceDialog(this);
    }

    public partial class ListPreference : DialogPreference
    {
        string value;
        public ListPreference(Context context) : base(context) { }
        public ListPreference(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ListPreference(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected ListPreference(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal override void ReadDialogMore(LayoutInflater.XmlAttributes a)
        {
            string[] Array(string v) => v.StartsWith("@") ? (Context?.Resources ?? Android.Content.Res.Resources.System).GetStringArray(ResourceTable.Identifier(v, "array")) : null;
            if (a.Get("entries") is { } e) entries = Array(e);
            if (a.Get("entryValues") is { } ev) entryValues = Array(ev);
            if (a.Get("useSimpleSummaryProvider") is { } u) simpleSummary = u == "true";
        }

        string[] entries, entryValues;
        bool simpleSummary;
        public string[] GetEntries() => entries;
        public string[] GetEntryValues() => entryValues;
        public void SetEntries(string[] entries) { this.entries = entries; NotifyChanged(); }
        public void SetEntries(int entriesResId) => SetEntries(Context.Resources.GetStringArray(entriesResId));
        public void SetEntryValues(string[] entryValues) => this.entryValues = entryValues;
        public void SetEntryValues(int entryValuesResId) => SetEntryValues(Context.Resources.GetStringArray(entryValuesResId));

        /// <summary>Setting it saves it.</summary>
        public string Value
        {
            get => value;
            set
            {
                var changed = this.value != value;
                this.value = value;
                PersistString(value);
                if (changed) NotifyChanged();
            }
        }
        public void SetValueIndex(int index)
        {
            if (entryValues == null || index < 0 || index >= entryValues.Length) throw new Java.Lang.IndexOutOfBoundsException("length=" + (entryValues?.Length ?? 0) + "; index=" + index);
            Value = entryValues[index];
        }
        public int FindIndexOfValue(string value) => value == null || entryValues == null ? -1 : System.Array.LastIndexOf(entryValues, value);
        public string Entry => FindIndexOfValue(value) is var i && i >= 0 && entries != null && i < entries.Length ? entries[i] : null;

        protected override void OnSetInitialValue(Java.Lang.Object defaultValue) => Value = GetPersistedString(defaultValue?.ToString());

        /// <summary>The simple summary provider shows the chosen entry; a summary with %s has the entry put in.</summary>
        public override ICharSequence SummaryFormatted
        {
            get
            {
                // The not-set text is fixed English here, and an empty entry shows as empty;
                // AndroidX's simple summary provider shows its localized not-set string whenever
                // the entry is empty.
                if (simpleSummary) return new Java.Lang.String(Entry ?? "Not set");
                var s = base.SummaryFormatted?.ToString();
                return s != null && s.Contains("%s") ? new Java.Lang.String(s.Replace("%s", Entry ?? "")) : base.SummaryFormatted;
            }
            set => base.SummaryFormatted = value;
        }

        public override void OnBindViewHolder(PreferenceViewHolder holder)
        {
            base.OnBindViewHolder(holder);
            if (holder.FindViewById(ValueViewId) is TextView v) ShowValue(v, Entry, Summary);
        }

        /// <summary>The value beside the title, unless the summary already says it.</summary>
        internal static void ShowValue(TextView v, string value, string summary)
        {
            v.Text = value ?? "";
            v.Visibility = string.IsNullOrEmpty(value) || value == summary ? ViewStates.Gone : ViewStates.Visible;
        }

        internal const int ValueViewId = Android.Resource.Id.Text2;
        /// <summary>
        /// The value view beside the title is added by this stub; AndroidX's ListPreference and
        /// EditTextPreference rows have no such widget and show the value only through the summary.
        /// </summary>
        internal override View CreateWidget(Context context) => new TextView(context) { Id = ValueViewId };
    }

    public partial class EditTextPreference : DialogPreference
    {
        string text;
        bool simpleSummary;
        public EditTextPreference(Context context) : base(context) { }
        public EditTextPreference(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public EditTextPreference(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected EditTextPreference(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        internal override void ReadDialogMore(LayoutInflater.XmlAttributes a) { if (a.Get("useSimpleSummaryProvider") is { } u) simpleSummary = u == "true"; }

        /// <summary>Setting it saves it.</summary>
        public string Text
        {
            get => text;
            set { var changed = text != value; text = value; PersistString(value); if (changed) NotifyChanged(); }
        }
        protected override void OnSetInitialValue(Java.Lang.Object defaultValue) => Text = GetPersistedString(defaultValue?.ToString());
        public override ICharSequence SummaryFormatted
        {
            get => simpleSummary ? new Java.Lang.String(string.IsNullOrEmpty(text) ? "Not set" : text) : base.SummaryFormatted;
            set => base.SummaryFormatted = value;
        }
        public override void OnBindViewHolder(PreferenceViewHolder holder)
        {
            base.OnBindViewHolder(holder);
            if (holder.FindViewById(ListPreference.ValueViewId) is TextView v) ListPreference.ShowValue(v, text, Summary);
        }
        internal override View CreateWidget(Context context) => new TextView(context) { Id = ListPreference.ValueViewId };
    }

    public partial class PreferenceViewHolder : RecyclerView.Widget.RecyclerView.ViewHolder
    {
        internal PreferenceViewHolder(View itemView) : base(itemView) { }
        public View FindViewById(int id) => ItemView.FindViewById(id);
        public bool DividerAllowedAbove { get; set; }
        public bool DividerAllowedBelow { get; set; }
    }

    /// <summary>Holds a screen's preferences together: where they save (the default shared preferences) and which fragment shows them.</summary>
    public partial class PreferenceManager : Java.Lang.Object
    {
        internal PreferenceFragmentCompat fragment;
        internal PreferenceManager(Context context) { Context = context; }
        public Context Context { get; }
        public ISharedPreferences SharedPreferences => GetDefaultSharedPreferences(Context);
        public PreferenceScreen PreferenceScreen => fragment?.PreferenceScreen;

        public static ISharedPreferences GetDefaultSharedPreferences(Context context) => context.GetSharedPreferences(context.PackageName + "_preferences", FileCreationMode.Private);

        public PreferenceScreen CreatePreferenceScreen(Context context)
        {
            var screen = new PreferenceScreen(context);
            screen.OnAttached(this);
            return screen;
        }

        public Preference FindPreference(string key) => PreferenceScreen?.FindPreference(key);
        internal void Refresh() => fragment?.Refresh();

        // ---- reading preference xml ----

        static Dictionary<string, Type> types;

        /// <summary>Reads Resources/xml/NAME.xml; its preferences join the given group, or a new screen made from the root tag.</summary>
        internal PreferenceGroup Inflate(Context context, int resId, PreferenceGroup into)
        {
            var root = XDocument.Load(ResourceTable.FilePath("xml", resId)).Root;
            var group = into ?? (PreferenceGroup)Create(context, root);
            if (into == null) group.OnAttached(this);
            Children(context, root, group);
            return group;
        }

        void Children(Context context, XElement element, PreferenceGroup group)
        {
            foreach (var e in element.Elements())
            {
                // Intent and extra tags are seen only directly under a group, because only groups
                // are recursed into. An intent inside a plain preference is dropped, while
                // AndroidX gives it to that preference; extras are skipped everywhere, while
                // AndroidX adds them to the intent or the preference.
                if (e.Name.LocalName == "intent")
                {
                    var a = new LayoutInflater.XmlAttributes(e, context);
                    var intent = new Intent(a.Get("action"));
                    if (a.Get("data") is { } data) intent.SetData(Android.Net.Uri.Parse(data));
                    group.Intent = intent;
                    continue;
                }
                if (e.Name.LocalName == "extra") continue;
                var p = Create(context, e);
                group.AddPreference(p);
                if (p is PreferenceGroup g) Children(context, e, g);
            }
        }

        static Preference Create(Context context, XElement e)
        {
            var name = e.Name.LocalName;
            var type = PreferenceType(name) ?? throw new InflateException("Binary XML: Error inflating class " + name);
            var attrs = new LayoutInflater.XmlAttributes(e, context);
            try
            {
                if (type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, new[] { typeof(Context), typeof(IAttributeSet) }) is { } withAttrs)
                    return (Preference)withAttrs.Invoke(new object[] { context, attrs });
                return (Preference)Activator.CreateInstance(type, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { context }, null);
            }
            catch (TargetInvocationException ex) { throw new InflateException("Binary XML: Error inflating class " + name + ": " + ex.InnerException?.Message, ex.InnerException); }
        }

        /// <summary>The preference class a tag names: by [Register] name, by full name, in androidx.preference, then by simple name.</summary>
        static Type PreferenceType(string name)
        {
            for (int pass = 0; pass < 2; pass++)
            {
                if (types == null || pass == 1)
                {
                    var map = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
                    foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        Type[] all;
                        try { all = asm.GetTypes(); } catch (ReflectionTypeLoadException ex) { all = ex.Types.Where(t => t != null).ToArray(); }
                        foreach (var t in all.Where(t => typeof(Preference).IsAssignableFrom(t) && !t.IsAbstract))
                        {
                            if (t.GetCustomAttribute<RegisterAttribute>(false) is { } r) map.TryAdd(r.Name.Replace('/', '.'), t);
                            map.TryAdd(t.FullName, t);
                            map.TryAdd("short:" + t.Name, t);
                        }
                    }
                    types = map;
                }
                // Matching here ignores case and falls back to a bare class name from any loaded
                // assembly; AndroidX's inflater matches class names exactly and adds only the
                // androidx.preference package as the default prefix.
                if (types.TryGetValue(name, out var type) || types.TryGetValue("AndroidX.Preference." + name, out type) || types.TryGetValue("short:" + name.Split('.').Last(), out type)) return type;
            }
            return null;
        }
    }

    /// <summary>
    /// A fragment that shows a preference screen as a list (a RecyclerView with the framework id "list").
    /// OnCreate asks the app for its preferences (OnCreatePreferences); the rows follow every change.
    /// </summary>
    public abstract partial class PreferenceFragmentCompat : AndroidX.Fragment.App.Fragment
    {
        public const string ArgPreferenceRoot = "androidx.preference.PreferenceFragmentCompat.PREFERENCE_ROOT";
        const string DialogFragmentTag = "androidx.preference.PreferenceFragment.DIALOG";
        PreferenceScreen screen;
        RowAdapter rows;

        public PreferenceFragmentCompat() { }
        protected PreferenceFragmentCompat(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public PreferenceManager PreferenceManager { get; private set; }
        public RecyclerView.Widget.RecyclerView ListView { get; private set; }

        public PreferenceScreen PreferenceScreen
        {
            get => screen;
            set
            {
                if (screen == value) return;
                screen = value;
                value?.OnAttached(PreferenceManager);
                Refresh();
            }
        }

        public abstract void OnCreatePreferences(Bundle savedInstanceState, string rootKey);

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            PreferenceManager = new PreferenceManager(RequireContext()) { fragment = this };
            OnCreatePreferences(savedInstanceState, Arguments?.GetString(ArgPreferenceRoot));
        }

        public void AddPreferencesFromResource(int preferencesResId)
        {
            var result = PreferenceManager.Inflate(RequireContext(), preferencesResId, screen);
            if (screen == null) PreferenceScreen = (PreferenceScreen)result;
            else Refresh();
        }

        public void SetPreferencesFromResource(int preferencesResId, string key)
        {
            var inflated = (PreferenceScreen)PreferenceManager.Inflate(RequireContext(), preferencesResId, null);
            var root = key == null ? inflated : inflated.FindPreference(key) as PreferenceScreen ?? throw new Java.Lang.IllegalArgumentException("Preference object with key " + key + " is not a PreferenceScreen");
            PreferenceScreen = root;
        }

        public Preference FindPreference(string key) => screen?.FindPreference(key);
        public Preference FindPreference(ICharSequence key) => FindPreference(key?.ToString());

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var frame = new FrameLayout(RequireContext());
            ListView = new RecyclerView.Widget.RecyclerView(RequireContext()) { Id = Android.Resource.Id.List };
            ListView.SetLayoutManager(new LinearLayoutManager(RequireContext()));
            frame.AddView(ListView, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            Refresh();
            return frame;
        }

        public override void OnDestroyView() { base.OnDestroyView(); ListView = null; rows = null; }

        /// <summary>Opens the dialog of a list or text preference; other dialog preferences need the app to override this.</summary>
        public virtual void OnDisplayPreferenceDialog(Preference preference)
        {
            // Unlike AndroidX, no callback fragment or activity implementing the display-dialog
            // callback is asked first; only text and list preferences get a dialog, and any other
            // type throws.
            if (ParentFragmentManager.FindFragmentByTag(DialogFragmentTag) != null) return;
            PreferenceDialogFragmentCompat f = preference switch
            {
                EditTextPreference => EditTextPreferenceDialogFragmentCompat.NewInstance(preference.Key),
                ListPreference => ListPreferenceDialogFragmentCompat.NewInstance(preference.Key),
                _ => throw new Java.Lang.IllegalArgumentException("Cannot display dialog for an unknown Preference type: " + preference.GetType().Name
                    + ". Make sure to implement onPreferenceDisplayDialog() to handle displaying a custom dialog for this Preference."),
            };
            f.SetTargetFragment(this, 0);
            f.Show(ParentFragmentManager, DialogFragmentTag);
        }

        /// <summary>Makes the rows again from the visible preferences.</summary>
        internal void Refresh()
        {
            if (ListView == null) return;
            if (rows == null) ListView.SetAdapter(rows = new RowAdapter(this));
            else rows.NotifyDataSetChanged();
        }

        IEnumerable<Preference> VisibleRows(PreferenceGroup group)
        {
            foreach (var p in group.Children.Where(p => p.Visible))
            {
                yield return p;
                if (p is PreferenceCategory c) foreach (var child in VisibleRows(c)) yield return child;
            }
        }

        sealed class RowAdapter(PreferenceFragmentCompat fragment) : RecyclerView.Widget.RecyclerView.Adapter
        {
            List<Preference> items = new();
            List<Preference> Items => items = fragment.screen == null ? new() : fragment.VisibleRows(fragment.screen).ToList();
            public override int ItemCount => Items.Count;
            public override int GetItemViewType(int position) => position;
            public override RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType) => new PreferenceViewHolder(items[viewType].CreateRow(parent));
            public override void OnBindViewHolder(RecyclerView.Widget.RecyclerView.ViewHolder holder, int position) => items[position].OnBindViewHolder((PreferenceViewHolder)holder);
        }
    }

    /// <summary>The dialog of a dialog preference: an alert dialog with the preference's title and buttons; closing it reports which button closed it.</summary>
    public abstract partial class PreferenceDialogFragmentCompat : DialogFragment, IDialogInterfaceOnClickListener
    {
        protected const string ArgKey = "key";
        internal static Bundle KeyArguments(string key) { var b = new Bundle(); b.PutString(ArgKey, key); return b; }
        int whichButtonClicked = (int)DialogButtonType.Negative;
        DialogPreference preference;

        public PreferenceDialogFragmentCompat() { }
        protected PreferenceDialogFragmentCompat(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public AndroidX.Fragment.App.Fragment TargetFragment { get; private set; }
        /// <summary>
        /// requestCode is dropped, unlike Fragment.setTargetFragment, which keeps it for
        /// getTargetRequestCode.
        /// </summary>
        public void SetTargetFragment(AndroidX.Fragment.App.Fragment fragment, int requestCode) => TargetFragment = fragment;

        public DialogPreference Preference => preference ??= (TargetFragment as PreferenceFragmentCompat)?.FindPreference(Arguments?.GetString(ArgKey)) as DialogPreference;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (TargetFragment is not PreferenceFragmentCompat) throw new Java.Lang.IllegalStateException("Target fragment must implement TargetFragment interface");
            _ = Preference;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            whichButtonClicked = (int)DialogButtonType.Negative;
            var p = Preference;
            var builder = new AlertDialog.Builder(RequireContext())
                .SetTitle(p?.DialogTitle)
                .SetPositiveButton(p?.PositiveButtonText, this)
                .SetNegativeButton(p?.NegativeButtonText, this);
            var view = OnCreateDialogView(RequireContext());
            if (view != null) { OnBindDialogView(view); builder.SetView(view); }
            else if (p?.DialogMessage != null) builder.SetMessage(p.DialogMessage);
            OnPrepareDialogBuilder(builder);
            return builder.Create();
        }

        protected virtual void OnPrepareDialogBuilder(AlertDialog.Builder builder) { }
        protected virtual View OnCreateDialogView(Context context) => Preference?.DialogLayoutResource is int res && res != 0 ? LayoutInflater.From(context).Inflate(res, null) : null;
        protected virtual void OnBindDialogView(View view)
        {
            if (view.FindViewById(Android.Resource.Id.Message) is TextView m) { m.Text = Preference?.DialogMessage; m.Visibility = Preference?.DialogMessage == null ? ViewStates.Gone : ViewStates.Visible; }
        }

        public virtual void OnClick(IDialogInterface dialog, int which) => whichButtonClicked = which;

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
            OnDialogClosed(whichButtonClicked == (int)DialogButtonType.Positive);
        }

        public abstract void OnDialogClosed(bool positiveResult);
    }

    /// <summary>Single-choice items of the list's entries; picking one closes the dialog and keeps the value (when the change listeners accept it).</summary>
    public partial class ListPreferenceDialogFragmentCompat : PreferenceDialogFragmentCompat
    {
        int clickedIndex = -1;
        public static ListPreferenceDialogFragmentCompat NewInstance(string key) => new() { Arguments = KeyArguments(key) };
        ListPreference List => (ListPreference)Preference;

        protected override void OnPrepareDialogBuilder(AlertDialog.Builder builder)
        {
            base.OnPrepareDialogBuilder(builder);
            var list = List;
            clickedIndex = list.FindIndexOfValue(list.Value);
            builder.SetSingleChoiceItems(list.GetEntries() ?? System.Array.Empty<string>(), clickedIndex, (s, e) =>
            {
                clickedIndex = e.Which;
                OnClick((IDialogInterface)s, (int)DialogButtonType.Positive);
                ((IDialogInterface)s).Dismiss();
            });
            builder.SetPositiveButton((string)null, (IDialogInterfaceOnClickListener)null);
        }

        public override void OnDialogClosed(bool positiveResult)
        {
            var list = List;
            if (!positiveResult || clickedIndex < 0 || list.GetEntryValues() is not { } values || clickedIndex >= values.Length) return;
            var value = values[clickedIndex];
            if (list.CallChangeListener(new Java.Lang.String(value))) list.Value = value;
        }
    }

    /// <summary>A text field with the preference's text; OK keeps the typed text (when the change listeners accept it).</summary>
    public partial class EditTextPreferenceDialogFragmentCompat : PreferenceDialogFragmentCompat
    {
        EditText editText;
        public static EditTextPreferenceDialogFragmentCompat NewInstance(string key) => new() { Arguments = KeyArguments(key) };
        EditTextPreference Edit => (EditTextPreference)Preference;

        protected override View OnCreateDialogView(Context context)
        {
            var view = base.OnCreateDialogView(context);
            if (view != null) return view;
            var frame = new FrameLayout(context);
            frame.AddView(new EditText(context) { Id = Android.Resource.Id.Edit });
            return frame;
        }

        protected override void OnBindDialogView(View view)
        {
            base.OnBindDialogView(view);
            editText = view.FindViewById(Android.Resource.Id.Edit) as EditText ?? throw new Java.Lang.IllegalStateException("Dialog view must contain an EditText with id @android:id/edit");
            editText.RequestFocus();
            editText.Text = Edit.Text;
            editText.SetSelection(editText.Length());
        }

        public override void OnDialogClosed(bool positiveResult)
        {
            if (!positiveResult || editText == null) return;
            var value = editText.Text;
            if (Edit.CallChangeListener(new Java.Lang.String(value))) Edit.Text = value;
        }
    }
}

namespace Android
{
    public sealed partial class Resource
    {
        public sealed partial class Id
        {
            public const int Edit = 16908291;
            public const int WidgetFrame = 16908312;
        }
    }
}
