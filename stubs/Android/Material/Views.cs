// Stand-in for the views of Material Components (Xamarin.Google.Android.Material): buttons, text views,
// text fields with their layout (hint, prefix, start and end icons), check boxes and switches, chips and chip
// groups (single or multiple selection), cards, app bars and toolbars, the navigation drawer's menu view,
// floating action buttons, progress indicators and the shapeable image view. They keep what is set on them;
// the screen print shows a field's hint, a chip's state and the navigation menu's items.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Google.Android.Material.Button
{
    /// <summary>A button; when checkable, a tap toggles it.</summary>
    public partial class MaterialButton : global::Android.Widget.Button, ICheckable
    {
        bool isChecked;
        public MaterialButton(Context context) : base(context) { }
        public MaterialButton(Context context, IAttributeSet attrs) : base(context, attrs) { if (attrs is LayoutInflater.XmlAttributes a && a.Get("checkable") == "true") Checkable = true; }
        public MaterialButton(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
        protected MaterialButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public Drawable Icon { get; set; }
        public void SetIconResource(int iconResourceId) => Icon = iconResourceId == 0 ? null : Context.GetDrawable(iconResourceId);
        public ColorStateList IconTint { get; set; }
        public int IconGravity { get; set; }
        public bool Checkable { get; set; }
        /// <summary>
        /// The state changes whenever Checkable is true, even on a disabled button, and no check
        /// listener hears of it; Material's button ignores the set while disabled and otherwise
        /// tells its check listeners.
        /// </summary>
        public bool Checked { get => isChecked; set { if (Checkable) isChecked = value; } }
        public void Toggle() => Checked = !Checked;
        public override bool PerformClick() { if (Enabled && Checkable) Toggle(); return base.PerformClick(); }
    }
}

namespace Google.Android.Material.TextView
{
    public partial class MaterialTextView : global::Android.Widget.TextView
    {
        public MaterialTextView(Context context) : base(context) { }
        public MaterialTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public MaterialTextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        public MaterialTextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }
        protected MaterialTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}

namespace Google.Android.Material.TextField
{
    /// <summary>
    /// The frame of a text field: it takes the hint of the field put into it, and has a start and an end icon.
    /// The end icon clears the text (clear_text), shows or hides a password (password_toggle) or opens the
    /// field's suggestions (dropdown_menu) unless the app sets its own listener; the device taps the icons
    /// through DeviceHost.TapEndIcon / TapStartIcon.
    /// </summary>
    public partial class TextInputLayout : LinearLayout, IDescribedView
    {
        public const int EndIconCustom = -1, EndIconNone = 0, EndIconPasswordToggle = 1, EndIconClearText = 2, EndIconDropdownMenu = 3;
        View.IOnClickListener endIconListener, startIconListener;
        bool passwordVisible;

        public TextInputLayout(Context context) : base(context) { Orientation = global::Android.Widget.Orientation.Vertical; }
        public TextInputLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = global::Android.Widget.Orientation.Vertical;
            if (attrs is not LayoutInflater.XmlAttributes a) return;
            if (a.Get("hint") is { } h) Hint = a.ResolveString(h);
            if (a.Get("prefixText") is { } p) PrefixText = a.ResolveString(p);
            if (a.Get("suffixText") is { } s) SuffixText = a.ResolveString(s);
            if (a.Get("helperText") is { } ht) HelperText = a.ResolveString(ht);
            if (a.Get("placeholderText") is { } pt) PlaceholderText = a.ResolveString(pt);
            if (a.Get("startIconDrawable") is { } sd && sd.StartsWith("@")) SetStartIconDrawable(ResourceTable.Identifier(sd, "drawable"));
            EndIconMode = a.Get("endIconMode") switch { "password_toggle" => EndIconPasswordToggle, "clear_text" => EndIconClearText, "dropdown_menu" => EndIconDropdownMenu, "custom" => EndIconCustom, _ => EndIconNone };
            if (a.Get("passwordToggleEnabled") == "true") EndIconMode = EndIconPasswordToggle;
        }
        public TextInputLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
        protected TextInputLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>A text field added into it becomes its field, and its hint becomes the layout's.</summary>
        public override void AddView(View child, int index, ViewGroup.LayoutParams @params)
        {
            base.AddView(child, index, @params);
            // A second EditText is added as a plain child and is not taken as the field; Material
            // throws IllegalArgumentException when a second EditText is added.
            if (child is EditText e && EditText == null)
            {
                EditText = e;
                if (Hint == null && e.Hint != null) { Hint = e.Hint; e.Hint = null; }
            }
        }

        public EditText EditText { get; private set; }
        public string Hint { get; set; }
        public string PrefixText { get; set; }
        public string SuffixText { get; set; }
        public string HelperText { get; set; }
        public string PlaceholderText { get; set; }
        /// <summary>
        /// Error is only stored: a non-empty error does not switch ErrorEnabled on here, as
        /// Material's setError does, though Describe prints the error either way.
        /// </summary>
        public string Error { get; set; }
        public bool ErrorEnabled { get; set; }
        public bool HintEnabled { get; set; } = true;

        public int EndIconMode { get; set; }
        public bool EndIconVisible { get; set; } = true;
        public Drawable EndIconDrawable { get; set; }
        public void SetEndIconDrawable(int resId) => EndIconDrawable = resId == 0 ? null : Context.GetDrawable(resId);
        public void SetEndIconOnClickListener(View.IOnClickListener l) => endIconListener = l;
        public Drawable StartIconDrawable { get; set; }
        public ColorStateList StartIconTintList { get; private set; }
        public void SetStartIconDrawable(int resId) => StartIconDrawable = resId == 0 ? null : Context.GetDrawable(resId);
        public void SetStartIconDrawable(Drawable icon) => StartIconDrawable = icon;
        public void SetStartIconTintList(ColorStateList tint) => StartIconTintList = tint;
        public void SetStartIconOnClickListener(View.IOnClickListener l) => startIconListener = l;

        internal bool ClickEndIcon()
        {
            if (EndIconMode == EndIconNone || !EndIconVisible) return false;
            if (endIconListener != null) { endIconListener.OnClick(this); return true; }
            switch (EndIconMode)
            {
                case EndIconClearText: EditText?.SetText("", global::Android.Widget.TextView.BufferType.Editable); break;
                // Only the flag flips, so Describe's wording changes while the field's text is
                // shown as before; Material swaps the field's transformation method to show or
                // mask the password.
                case EndIconPasswordToggle: passwordVisible = !passwordVisible; break;
                // This only opens the list; Material's dropdown icon also closes the list when it
                // is already showing.
                case EndIconDropdownMenu: (EditText as AutoCompleteTextView)?.ShowDropDown(); break;
            }
            return true;
        }

        internal bool ClickStartIcon()
        {
            if (StartIconDrawable == null && startIconListener == null) return false;
            startIconListener?.OnClick(this);
            return true;
        }

        string IDescribedView.Describe()
        {
            var parts = new List<string>();
            if (Hint != null) parts.Add("hint: " + Hint);
            if (PrefixText != null) parts.Add("prefix: " + PrefixText);
            if (Error != null) parts.Add("error: " + Error);
            if (HelperText != null) parts.Add("helper: " + HelperText);
            if (EndIconMode != EndIconNone && EndIconVisible) parts.Add("end icon: " + EndIconMode switch { EndIconClearText => "clear", EndIconPasswordToggle => passwordVisible ? "hide password" : "show password", EndIconDropdownMenu => "dropdown", _ => "custom" });
            return parts.Count == 0 ? null : "(" + string.Join(", ", parts) + ")";
        }
    }

    public partial class TextInputEditText : EditText
    {
        public TextInputEditText(Context context) : base(context) { }
        public TextInputEditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextInputEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected TextInputEditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public partial class MaterialAutoCompleteTextView : AutoCompleteTextView
    {
        public MaterialAutoCompleteTextView(Context context) : base(context) { }
        public MaterialAutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public MaterialAutoCompleteTextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected MaterialAutoCompleteTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public int SimpleItemSelectedColor { get; set; }
        public ColorStateList SimpleItemSelectedRippleColor { get; set; }
    }
}

namespace Google.Android.Material.CheckBox
{
    public partial class MaterialCheckBox : global::Android.Widget.CheckBox
    {
        public MaterialCheckBox(Context context) : base(context) { }
        public MaterialCheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public MaterialCheckBox(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected MaterialCheckBox(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}

namespace Google.Android.Material.MaterialSwitch
{
    public partial class MaterialSwitch : CompoundButton
    {
        public MaterialSwitch(Context context) : base(context) { }
        public MaterialSwitch(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public MaterialSwitch(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected MaterialSwitch(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}

namespace Google.Android.Material.SwitchMaterial
{
    public partial class SwitchMaterial : CompoundButton
    {
        public SwitchMaterial(Context context) : base(context) { }
        public SwitchMaterial(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}

namespace Google.Android.Material.Chip
{
    /// <summary>A chip; it is checkable (filter chips), so a tap toggles it, and its group hears of it.</summary>
    public partial class Chip : global::Android.Widget.CheckBox
    {
        public Chip(Context context) : base(context) { }
        public Chip(Context context, IAttributeSet attrs) : base(context, attrs) { if (attrs is LayoutInflater.XmlAttributes a && a.Get("checkable") == "false") Checkable = false; }
        public Chip(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
        protected Chip(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>
        /// Chips are checkable by default in this stub; Material's default chip style is not
        /// checkable, and only the filter and choice chip styles are.
        /// </summary>
        public bool Checkable { get; set; } = true;
        public override bool Checked
        {
            get => base.Checked;
            // Setting Checked works even when Checkable is false, and only Toggle honours the
            // flag; Material's Chip ignores setChecked on a chip that is not checkable.
            set
            {
                if (base.Checked == value) return;
                base.Checked = value;
                (Parent as ChipGroup)?.ChipChecked(this, value);
            }
        }
        public override void Toggle() { if (Checkable) Checked = !Checked; }
        public Drawable ChipIcon { get; set; }
        public bool CloseIconVisible { get; set; }
    }

    /// <summary>Chips in a row; with single selection, checking one unchecks the others. Its checked chip id is -1 when none is.</summary>
    public partial class ChipGroup : ViewGroup
    {
        bool updating;
        public ChipGroup(Context context) : base(context) { }
        public ChipGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (attrs is not LayoutInflater.XmlAttributes a) return;
            SingleSelection = a.Get("singleSelection") == "true";
            SelectionRequired = a.Get("selectionRequired") == "true";
            if (a.Get("checkedChip") is { } c && c.StartsWith("@")) pendingCheck = ResourceTable.Identifier(c, "id");
        }
        public ChipGroup(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
        protected ChipGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        int pendingCheck = -1;

        public bool SingleSelection { get; set; }
        public bool SelectionRequired { get; set; }
        public bool SingleLine { get; set; }
        IEnumerable<Chip> Chips => Children.OfType<Chip>();
        public int CheckedChipId => SingleSelection ? Chips.FirstOrDefault(c => c.Checked)?.Id ?? -1 : -1;
        public IList<Java.Lang.Integer> CheckedChipIds => Chips.Where(c => c.Checked).Select(c => new Java.Lang.Integer(c.Id)).ToList();

        public override void AddView(View child, int index, ViewGroup.LayoutParams @params)
        {
            base.AddView(child, index, @params);
            if (child is Chip chip && pendingCheck != -1 && chip.Id == pendingCheck) { pendingCheck = -1; chip.Checked = true; }
            else if (child is Chip c && c.Checked) ChipChecked(c, true);
        }

        /// <summary>Checks the chip with that id (and, with single selection, only it).</summary>
        public void Check(int id)
        {
            if (Chips.FirstOrDefault(c => c.Id == id) is { } chip) chip.Checked = true;
            else pendingCheck = id;
        }
        /// <summary>
        /// Each uncheck goes through ChipChecked, so with SelectionRequired the last checked chip
        /// is checked again and stays checked; Material's clearCheck unchecks every chip regardless
        /// of whether a selection is required.
        /// </summary>
        public void ClearCheck() { foreach (var c in Chips.ToList()) c.Checked = false; }

        internal void ChipChecked(Chip chip, bool isChecked)
        {
            if (updating) return;
            if (!isChecked && SelectionRequired && !Chips.Any(c => c.Checked)) { updating = true; chip.Checked = true; updating = false; return; }
            if (isChecked && SingleSelection)
            {
                updating = true;
                foreach (var other in Chips.Where(c => c != chip && c.Checked).ToList()) other.Checked = false;
                updating = false;
            }
            // This fires on every change, in multiple selection too, where the id is -1;
            // Material's single-id check listener on a chip group is only called in single
            // selection mode.
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(this, CheckedChipId));
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        public partial class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(ChipGroup group, int checkedId) { Group = group; CheckedId = checkedId; }
            public ChipGroup Group { get; }
            public int CheckedId { get; }
        }
    }
}

namespace Google.Android.Material.Card
{
    public partial class MaterialCardView : AndroidX.CardView.Widget.CardView, ICheckable
    {
        bool isChecked;
        public MaterialCardView(Context context) : base(context) { }
        public MaterialCardView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public MaterialCardView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected MaterialCardView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public bool Checkable { get; set; }
        /// <summary>
        /// As with the button, the set ignores whether the card is enabled and tells no listener;
        /// Material's card only changes its check state when it is checkable and enabled, and then
        /// tells its check listener.
        /// </summary>
        public bool Checked { get => isChecked; set { if (Checkable) isChecked = value; } }
        public void Toggle() => Checked = !Checked;
        public ColorStateList StrokeColorStateList { get; set; }
        public int StrokeWidth { get; set; }
    }
}

namespace Google.Android.Material.AppBar
{
    public partial class AppBarLayout : LinearLayout
    {
        public AppBarLayout(Context context) : base(context) { Orientation = global::Android.Widget.Orientation.Vertical; }
        public AppBarLayout(Context context, IAttributeSet attrs) : base(context, attrs) { Orientation = global::Android.Widget.Orientation.Vertical; }
        protected AppBarLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public bool Expanded { get; private set; } = true;
        public void SetExpanded(bool expanded) => Expanded = expanded;
        /// <summary>
        /// The state is only recorded: nothing collapses or scrolls, and animate is ignored.
        /// </summary>
        public void SetExpanded(bool expanded, bool animate) => Expanded = expanded;
        public bool LiftOnScroll { get; set; }
        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        public new partial class LayoutParams : LinearLayout.LayoutParams
        {
            public const int ScrollFlagNoScroll = 0, ScrollFlagScroll = 1, ScrollFlagExitUntilCollapsed = 2, ScrollFlagEnterAlways = 4, ScrollFlagEnterAlwaysCollapsed = 8, ScrollFlagSnap = 16;
            public LayoutParams(int width, int height) : base(width, height) { }
            /// <summary>
            /// The xml's layout_scrollFlags are not read, so ScrollFlags stays 0 for inflated
            /// children; Material parses them from these attributes.
            /// </summary>
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
            public int ScrollFlags { get; set; }
        }

        public partial class ScrollingViewBehavior : AndroidX.CoordinatorLayout.Widget.CoordinatorLayout.Behavior
        {
            public ScrollingViewBehavior() { }
            public ScrollingViewBehavior(Context context, IAttributeSet attrs) : base(context, attrs) { }
        }
    }

    public partial class MaterialToolbar : AndroidX.AppCompat.Widget.Toolbar
    {
        public MaterialToolbar(Context context) : base(context) { }
        public MaterialToolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (attrs is LayoutInflater.XmlAttributes a && a.Get("menu") is { } m && m.StartsWith("@") && Menu.Size() == 0) InflateMenu(ResourceTable.Identifier(m, "menu"));
        }
        public MaterialToolbar(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
        protected MaterialToolbar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public bool TitleCentered { get; set; }
    }
}

namespace Google.Android.Material.BottomAppBar
{
    public partial class BottomAppBar : AndroidX.AppCompat.Widget.Toolbar
    {
        public BottomAppBar(Context context) : base(context) { }
        public BottomAppBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}

namespace Google.Android.Material.Navigation
{
    /// <summary>
    /// The drawer's menu (app:menu) as rows, one per visible item, each with the item's id: tapping a row
    /// (DeviceHost.Tap with the item's id name) selects the item, as a finger on the drawer does.
    /// </summary>
    public partial class NavigationView : FrameLayout
    {
        readonly LinearLayout rows;
        readonly global::Android.Views.Menu menu;
        View header;

        public NavigationView(Context context) : this(context, null) { }
        public NavigationView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            menu = new global::Android.Views.Menu(context);
            rows = new LinearLayout(context) { Orientation = global::Android.Widget.Orientation.Vertical };
            AddView(rows, new FrameLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent));
            if (attrs is not LayoutInflater.XmlAttributes a) return;
            if (a.Get("headerLayout") is { } h && h.StartsWith("@")) InflateHeaderView(ResourceTable.Identifier(h, "layout"));
            if (a.Get("menu") is { } m && m.StartsWith("@")) InflateMenu(ResourceTable.Identifier(m, "menu"));
        }
        protected NavigationView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public IMenu Menu => menu;
        public void InflateMenu(int resId) { new MenuInflater(Context).Inflate(resId, menu); Rebuild(); }
        /// <summary>
        /// Each call replaces the one header here, so HeaderCount is at most 1; Material adds each
        /// inflated header after the earlier ones.
        /// </summary>
        public View InflateHeaderView(int res) { header = LayoutInflater.From(Context).Inflate(res, rows, false); Rebuild(); return header; }
        public View GetHeaderView(int index) => index == 0 ? header : null;
        public int HeaderCount => header == null ? 0 : 1;
        public IMenuItem CheckedItem => menu.items.SelectMany(Flatten).FirstOrDefault(i => i.IsChecked);

        /// <summary>Marks the item checked (and only it), as the drawer shows the current screen.</summary>
        public void SetCheckedItem(int id)
        {
            // An id that matches no item unchecks every item here; Material's setCheckedItem does
            // nothing when no item has that id.
            foreach (var item in menu.items.SelectMany(Flatten)) item.SetChecked(item.ItemId == id);
            Rebuild();
        }

        static IEnumerable<IMenuItem> Flatten(IMenuItem item) => item.HasSubMenu ? new[] { item }.Concat(((global::Android.Views.Menu)item.SubMenu).items.SelectMany(Flatten)) : new[] { item };

        void Rebuild()
        {
            rows.RemoveAllViews();
            if (header != null) rows.AddView(header);
            foreach (var item in menu.Visible())
            {
                if (item.HasSubMenu)
                {
                    rows.AddView(new global::Android.Widget.TextView(Context) { Text = item.TitleFormatted?.ToString() });
                    foreach (var sub in ((global::Android.Views.Menu)item.SubMenu).Visible()) rows.AddView(new NavigationMenuItemView(this, sub));
                }
                else rows.AddView(new NavigationMenuItemView(this, item));
            }
        }

        /// <summary>What picking the item does: the listeners hear of it; they say whether they handled it.</summary>
        internal bool Select(IMenuItem item)
        {
            if (NavigationItemSelected == null) return false;
            var e = new NavigationItemSelectedEventArgs(true, item);
            NavigationItemSelected(this, e);
            return e.Handled;
        }

        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;
        public partial class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(bool handled, IMenuItem menuItem) { Handled = handled; MenuItem = menuItem; }
            public bool Handled { get; set; }
            public IMenuItem MenuItem { get; }
        }

        sealed class NavigationMenuItemView : global::Android.Widget.TextView, IDescribedView
        {
            readonly IMenuItem item;
            public NavigationMenuItemView(NavigationView owner, IMenuItem item) : base(owner.Context)
            {
                this.item = item;
                Id = item.ItemId;
                Text = item.TitleFormatted?.ToString();
                Enabled = item.IsEnabled;
                Click += (_, _) => owner.Select(item);
            }
            string IDescribedView.Describe() => item.IsChecked ? "(checked)" : null;
        }
    }
}

namespace Google.Android.Material.FloatingActionButton
{
    public partial class FloatingActionButton : ImageButton
    {
        public FloatingActionButton(Context context) : base(context) { }
        public FloatingActionButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected FloatingActionButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>
        /// Visibility changes at once here; Material animates the show and the hide.
        /// </summary>
        public void Show() => Visibility = ViewStates.Visible;
        public void Hide() => Visibility = ViewStates.Gone;
    }

    public partial class ExtendedFloatingActionButton : Google.Android.Material.Button.MaterialButton
    {
        public ExtendedFloatingActionButton(Context context) : base(context) { }
        public ExtendedFloatingActionButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ExtendedFloatingActionButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public bool Extended { get; private set; } = true;
        public void Extend() => Extended = true;
        /// <summary>
        /// Only the flag changes: the button keeps its text and size, whereas Material shrinks it
        /// to its icon.
        /// </summary>
        public void Shrink() => Extended = false;
        public void Show() => Visibility = ViewStates.Visible;
        public void Hide() => Visibility = ViewStates.Gone;
    }
}

namespace Google.Android.Material.ProgressIndicator
{
    public abstract partial class BaseProgressIndicator : ProgressBar
    {
        protected BaseProgressIndicator(Context context) : base(context) { }
        protected BaseProgressIndicator(Context context, IAttributeSet attrs) : base(context, attrs) { if (attrs is LayoutInflater.XmlAttributes a && a.Get("indeterminate") == "true") Indeterminate = true; }
        protected BaseProgressIndicator(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>
        /// This switches to determinate at once and ignores animated; Material lets a running
        /// indeterminate animation finish its current cycle before showing the progress, and can
        /// animate the change.
        /// </summary>
        public void SetProgressCompat(int progress, bool animated) { Indeterminate = false; Progress = progress; }
        public void Show() => Visibility = ViewStates.Visible;
        public void Hide() => Visibility = ViewStates.Gone;
    }

    public partial class LinearProgressIndicator : BaseProgressIndicator
    {
        public LinearProgressIndicator(Context context) : base(context) { }
        public LinearProgressIndicator(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected LinearProgressIndicator(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public partial class CircularProgressIndicator : BaseProgressIndicator
    {
        public CircularProgressIndicator(Context context) : base(context) { }
        public CircularProgressIndicator(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected CircularProgressIndicator(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}

namespace Google.Android.Material.ImageView
{
    public partial class ShapeableImageView : global::Android.Widget.ImageView
    {
        public ShapeableImageView(Context context) : base(context) { }
        public ShapeableImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ShapeableImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs) { }
        protected ShapeableImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public ColorStateList StrokeColor { get; set; }
        public float StrokeWidth { get; set; }
    }
}

namespace Android.App
{
    public static partial class DeviceHost
    {
        /// <summary>Taps the end icon of a text field's layout (clear, password toggle, dropdown or the app's own).</summary>
        public static void TapEndIcon(string idName)
        {
            if (FindView(idName) is not Google.Android.Material.TextField.TextInputLayout l || !l.ClickEndIcon()) throw new InvalidOperationException("#" + idName + " has no end icon");
        }

        /// <summary>Taps the start icon of a text field's layout.</summary>
        public static void TapStartIcon(string idName)
        {
            if (FindView(idName) is not Google.Android.Material.TextField.TextInputLayout l || !l.ClickStartIcon()) throw new InvalidOperationException("#" + idName + " has no start icon");
        }
    }
}
