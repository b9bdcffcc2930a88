// Stand-in for AndroidX.AppCompat (Xamarin.AndroidX.AppCompat): the app-compat activity, its action bar,
// the alert dialog with its builder (title, message, items, view and buttons; pressing a button calls its
// handler and closes the dialog), the toolbar with its menu, and the popup menu.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.AppCompat.App
{
    public partial class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        /// <summary>
        /// SupportActionBar stays null in this stub until SetSupportActionBar is called, unlike
        /// AppCompat, where a theme with a window action bar supplies one without that call.
        /// </summary>
        ActionBar actionBar;
        public AppCompatActivity() { }
        protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public ActionBar SupportActionBar => actionBar;
        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) => actionBar = new ActionBar(toolbar);
        /// <summary>
        /// Each read gives a new delegate here, so a LocalNightMode set on it is lost; AppCompat
        /// keeps one delegate per activity.
        /// </summary>
        public AppCompatDelegate Delegate => new AppCompatDelegate();
        public virtual bool OnSupportNavigateUp() { OnBackPressed(); return true; }
    }

    public partial class ActionBar : Java.Lang.Object
    {
        readonly AndroidX.AppCompat.Widget.Toolbar toolbar;
        internal ActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) { this.toolbar = toolbar; }
        public string Title { get => toolbar?.Title; set { if (toolbar != null) toolbar.Title = value; } }
        public string Subtitle { get => toolbar?.Subtitle; set { if (toolbar != null) toolbar.Subtitle = value; } }
        public bool IsShowing { get; private set; } = true;
        /// <summary>
        /// This method and the three after it do nothing in this stub, whereas AppCompat changes
        /// the home button, the title display or the up indicator.
        /// </summary>
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { }
        public void SetHomeButtonEnabled(bool enabled) { }
        public void SetDisplayShowTitleEnabled(bool showTitle) { }
        public void SetHomeAsUpIndicator(int resId) { }
        public void SetTitle(int resId) => Title = Android.App.Application.Context.GetString(resId);
        public void Hide() => IsShowing = false;
        public void Show() => IsShowing = true;
        public float Elevation { get; set; }
    }

    public partial class AppCompatDelegate : Java.Lang.Object
    {
        public const int ModeNightFollowSystem = -1, ModeNightNo = 1, ModeNightYes = 2, ModeNightAutoBattery = 3, ModeNightUnspecified = -100;
        public static int DefaultNightMode { get; set; } = ModeNightFollowSystem;
        /// <summary>
        /// The mode is only stored here; AppCompat also applies the new mode to activities that are
        /// already running.
        /// </summary>
        public static void SetDefaultNightMode(int mode) => DefaultNightMode = mode;
        public int LocalNightMode { get; set; } = ModeNightUnspecified;
    }

    public partial class AppCompatDialog : Dialog
    {
        public AppCompatDialog(Context context) : base(context) { }
        public AppCompatDialog(Context context, int theme) : base(context, theme) { }
        protected AppCompatDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public partial class AlertDialog : AppCompatDialog, IDialogInterface
    {
        internal string message;
        internal string[] items;
        internal bool[] checkedItems;
        internal int checkedItem = -1;
        internal ChoiceKind choice;
        internal IListAdapter adapter;
        internal EventHandler<DialogClickEventArgs> itemHandler;
        internal EventHandler<DialogMultiChoiceClickEventArgs> multiHandler;
        internal readonly Dictionary<int, (string text, EventHandler<DialogClickEventArgs> handler)> buttons = new();
        readonly Dictionary<int, Button> buttonViews = new();
        internal enum ChoiceKind { None, Plain, Single, Multi }

        protected AlertDialog(Context context) : base(context) { }
        protected AlertDialog(Context context, int themeResId) : base(context, themeResId) { }
        protected AlertDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        internal AlertDialog(Context context, bool fromBuilder) : base(context) { }

        public void SetMessage(string message) => this.message = message;
        public void SetMessage(Java.Lang.ICharSequence message) => this.message = message?.ToString();
        public void SetView(View view) => SetContentView(view);
        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => buttons[whichButton] = (text, handler);
        public ListView ListView { get; private set; }

        /// <summary>The dialog's button (Positive -1, Negative -2, Neutral -3), made when the dialog shows.</summary>
        public Button GetButton(int whichButton)
        {
            if (!buttons.ContainsKey(whichButton)) return null;
            if (!buttonViews.TryGetValue(whichButton, out var b))
            {
                var (text, handler) = buttons[whichButton];
                b = new Button(Context) { Text = text, Id = whichButton switch { -1 => Android.Resource.Id.Button1, -2 => Android.Resource.Id.Button2, _ => Android.Resource.Id.Button3 } };
                b.SetOnClickListener(new ButtonListener(() => { handler?.Invoke(this, new DialogClickEventArgs(whichButton)); Dismiss(); }));
                buttonViews[whichButton] = b;
            }
            return b;
        }

        public override void Show()
        {
            foreach (var which in buttons.Keys.ToList()) GetButton(which);
            if (items != null || adapter != null) ListView = new ListView(Context) { Adapter = adapter ?? new ArrayAdapter<string>(Context, 0, items) };
            base.Show();
        }

        sealed class ButtonListener(Action action) : Java.Lang.Object, View.IOnClickListener { public void OnClick(View v) => action(); }

        internal override IEnumerable<string> Describe()
        {
            foreach (var l in base.Describe()) yield return l;
            if (message != null) yield return "message: " + message;
            var rows = items ?? (adapter == null ? null : Enumerable.Range(0, adapter.Count).Select(i => adapter.GetItem(i)?.ToString()).ToArray());
            if (rows != null)
                for (int i = 0; i < rows.Length; i++)
                    yield return $"item {i}: " + (choice == ChoiceKind.Multi ? (checkedItems?[i] == true ? "[x] " : "[ ] ") : choice == ChoiceKind.Single ? (checkedItem == i ? "(o) " : "( ) ") : "") + rows[i];
            foreach (var kv in buttons.OrderBy(b => b.Key)) yield return "button " + (kv.Key == -1 ? "positive" : kv.Key == -2 ? "negative" : "neutral") + ": " + kv.Value.text;
        }

        internal override bool PressButton(string which)
        {
            var key = which switch { "positive" => -1, "negative" => -2, "neutral" => -3, _ => buttons.FirstOrDefault(b => string.Equals(b.Value.text, which, StringComparison.OrdinalIgnoreCase)).Key };
            var button = GetButton(key);
            return button != null && button.PerformClick();
        }

        internal override bool PickItem(int index)
        {
            var count = items?.Length ?? adapter?.Count ?? 0;
            if (index < 0 || index >= count) return false;
            switch (choice)
            {
                case ChoiceKind.Multi:
                    checkedItems[index] = !checkedItems[index];
                    multiHandler?.Invoke(this, new DialogMultiChoiceClickEventArgs(index, checkedItems[index]));
                    break;
                case ChoiceKind.Single:
                    checkedItem = index;
                    itemHandler?.Invoke(this, new DialogClickEventArgs(index));
                    break;
                default:
                    itemHandler?.Invoke(this, new DialogClickEventArgs(index));
                    Dismiss();
                    break;
            }
            return true;
        }

        public partial class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog;
            bool cancelable = true;
            EventHandler dismissHandler, cancelHandler;
            public Builder(Context context) { Context = context; dialog = new AlertDialog(context, true); }
            /// <summary>
            /// The theme argument is ignored in this stub.
            /// </summary>
            public Builder(Context context, int themeResId) : this(context) { }
            public Context Context { get; }
            string S(int id) => Context.GetString(id);
            public virtual Builder SetTitle(string title) { dialog.SetTitle(title); return this; }
            public virtual Builder SetTitle(int titleId) => SetTitle(S(titleId));
            public virtual Builder SetTitle(Java.Lang.ICharSequence title) => SetTitle(title?.ToString());
            public virtual Builder SetMessage(string message) { dialog.message = message; return this; }
            public virtual Builder SetMessage(int messageId) => SetMessage(S(messageId));
            public virtual Builder SetMessage(Java.Lang.ICharSequence message) => SetMessage(message?.ToString());
            /// <summary>
            /// Icons and custom title views are ignored in this stub, unlike AppCompat, which shows
            /// them in the dialog's title area.
            /// </summary>
            public virtual Builder SetIcon(int iconId) => this;
            public virtual Builder SetIcon(Drawable icon) => this;
            public virtual Builder SetView(View view) { dialog.contentView = view; return this; }
            public virtual Builder SetView(int layoutResId) => SetView(LayoutInflater.From(Context).Inflate(layoutResId, null));
            public virtual Builder SetCustomTitle(View customTitleView) => this;
            public virtual Builder SetCancelable(bool cancelable) { this.cancelable = cancelable; return this; }
            public virtual Builder SetOnDismissListener(IDialogInterfaceOnDismissListener l) { dialog.SetOnDismissListener(l); return this; }
            public virtual Builder SetOnCancelListener(IDialogInterfaceOnCancelListener l) { dialog.SetOnCancelListener(l); return this; }

            /// <summary>A button with no text is no button (as SetPositiveButton(null, null) removes it on Android).</summary>
            Builder Button(int which, string text, EventHandler<DialogClickEventArgs> handler) { if (text == null) dialog.buttons.Remove(which); else dialog.buttons[which] = (text, handler); return this; }
            static EventHandler<DialogClickEventArgs> H(IDialogInterfaceOnClickListener l) => l == null ? null : (s, e) => l.OnClick((IDialogInterface)s, e.Which);
            public virtual Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(-1, text, handler);
            public virtual Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(-1, S(textId), handler);
            public virtual Builder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener) => Button(-1, text, H(listener));
            public virtual Builder SetPositiveButton(int textId, IDialogInterfaceOnClickListener listener) => Button(-1, S(textId), H(listener));
            public virtual Builder SetPositiveButton(Java.Lang.ICharSequence text, IDialogInterfaceOnClickListener listener) => Button(-1, text?.ToString(), H(listener));
            public virtual Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(-2, text, handler);
            public virtual Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(-2, S(textId), handler);
            public virtual Builder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener) => Button(-2, text, H(listener));
            public virtual Builder SetNegativeButton(int textId, IDialogInterfaceOnClickListener listener) => Button(-2, S(textId), H(listener));
            public virtual Builder SetNegativeButton(Java.Lang.ICharSequence text, IDialogInterfaceOnClickListener listener) => Button(-2, text?.ToString(), H(listener));
            public virtual Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(-3, text, handler);
            public virtual Builder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(-3, S(textId), handler);
            public virtual Builder SetNeutralButton(string text, IDialogInterfaceOnClickListener listener) => Button(-3, text, H(listener));
            public virtual Builder SetNeutralButton(int textId, IDialogInterfaceOnClickListener listener) => Button(-3, S(textId), H(listener));
            public virtual Builder SetNeutralButton(Java.Lang.ICharSequence text, IDialogInterfaceOnClickListener listener) => Button(-3, text?.ToString(), H(listener));

            public virtual Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { dialog.items = items; dialog.itemHandler = handler; dialog.choice = ChoiceKind.Plain; return this; }
            public virtual Builder SetItems(int itemsId, EventHandler<DialogClickEventArgs> handler) => SetItems(Context.Resources.GetStringArray(itemsId), handler);
            public virtual Builder SetItems(Java.Lang.ICharSequence[] items, IDialogInterfaceOnClickListener listener) => SetItems(items.Select(i => i?.ToString()).ToArray(), H(listener));
            public virtual Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler) { dialog.items = items; dialog.checkedItem = checkedItem; dialog.itemHandler = handler; dialog.choice = ChoiceKind.Single; return this; }
            public virtual Builder SetSingleChoiceItems(int itemsId, int checkedItem, EventHandler<DialogClickEventArgs> handler) => SetSingleChoiceItems(Context.Resources.GetStringArray(itemsId), checkedItem, handler);
            public virtual Builder SetSingleChoiceItems(IListAdapter adapter, int checkedItem, EventHandler<DialogClickEventArgs> handler) { dialog.adapter = adapter; dialog.checkedItem = checkedItem; dialog.itemHandler = handler; dialog.choice = ChoiceKind.Single; return this; }
            public virtual Builder SetSingleChoiceItems(IListAdapter adapter, int checkedItem, IDialogInterfaceOnClickListener listener) => SetSingleChoiceItems(adapter, checkedItem, H(listener));
            public virtual Builder SetMultiChoiceItems(string[] items, bool[] checkedItems, EventHandler<DialogMultiChoiceClickEventArgs> handler) { dialog.items = items; dialog.checkedItems = checkedItems ?? new bool[items.Length]; dialog.multiHandler = handler; dialog.choice = ChoiceKind.Multi; return this; }
            public virtual Builder SetAdapter(IListAdapter adapter, EventHandler<DialogClickEventArgs> handler) { dialog.adapter = adapter; dialog.itemHandler = handler; dialog.choice = ChoiceKind.Plain; return this; }
            public virtual Builder SetAdapter(IListAdapter adapter, IDialogInterfaceOnClickListener listener) => SetAdapter(adapter, H(listener));
            public virtual Builder SetOnDismissListener(EventHandler handler) { dismissHandler = handler; return this; }

            /// <summary>
            /// Every call returns the same dialog instance here, whereas AppCompat builds a new
            /// dialog on each Create.
            /// </summary>
            public virtual AlertDialog Create()
            {
                dialog.SetCancelable(cancelable);
                if (dismissHandler != null) dialog.DismissEvent += dismissHandler;
                if (cancelHandler != null) dialog.CancelEvent += cancelHandler;
                return dialog;
            }
            public virtual AlertDialog Show() { var d = Create(); d.Show(); return d; }
        }
    }

    public partial class DialogMultiChoiceClickEventArgs : EventArgs
    {
        public DialogMultiChoiceClickEventArgs(int which, bool isChecked) { Which = which; IsChecked = isChecked; }
        public int Which { get; }
        public bool IsChecked { get; }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public partial class Toolbar : ViewGroup
    {
        IMenu menu;
        public Toolbar(Context context) : base(context) { }
        /// <summary>
        /// Only the title attribute is read in this stub, while AppCompat also applies the other
        /// toolbar attributes.
        /// </summary>
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { if (attrs is LayoutInflater.XmlAttributes a && a.Get("title") is { } t) Title = a.ResolveString(t); }
        /// <summary>
        /// defStyleAttr is ignored in this stub.
        /// </summary>
        public Toolbar(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
        protected Toolbar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public void SetTitle(int resId) => Title = Context.GetString(resId);
        public void SetSubtitle(int resId) => Subtitle = Context.GetString(resId);
        public IMenu Menu => menu ??= new Android.Views.Menu(Context);
        public void InflateMenu(int resId) => new MenuInflater(Context).Inflate(resId, Menu);
        /// <summary>
        /// Both SetNavigationIcon overloads do nothing here, and NavigationIcon does not change;
        /// AppCompat sets and shows the icon.
        /// </summary>
        public void SetNavigationIcon(int resId) { }
        public void SetNavigationIcon(Drawable icon) { }
        public Drawable NavigationIcon { get; set; }
        public string NavigationContentDescription { get; set; }
        public void SetNavigationOnClickListener(View.IOnClickListener l) => navigationListener = l;
        View.IOnClickListener navigationListener;
        public event EventHandler NavigationClick;
        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;
        IOnMenuItemClickListener menuItemClickListener;
        public void SetOnMenuItemClickListener(IOnMenuItemClickListener l) => menuItemClickListener = l;
        internal void ClickNavigation() { navigationListener?.OnClick(this); NavigationClick?.Invoke(this, EventArgs.Empty); }
        internal bool ClickMenuItem(IMenuItem item)
        {
            if (menuItemClickListener != null && menuItemClickListener.OnMenuItemClick(item)) return true;
            if (MenuItemClick == null) return false;
            var e = new MenuItemClickEventArgs(true, item); MenuItemClick(this, e); return e.Handled;
        }
        public interface IOnMenuItemClickListener : IJavaObject { bool OnMenuItemClick(IMenuItem item); }
        public partial class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item) { Handled = handled; Item = item; }
            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }
    }

    public partial class PopupMenu : Java.Lang.Object
    {
        readonly Context context;
        public PopupMenu(Context context, View anchor) { this.context = context; Anchor = anchor; Menu = new Android.Views.Menu(context); }
        /// <summary>
        /// The gravity argument is ignored in this stub.
        /// </summary>
        public PopupMenu(Context context, View anchor, GravityFlags gravity) : this(context, anchor) { }
        public View Anchor { get; }
        public IMenu Menu { get; }
        public MenuInflater MenuInflater => new MenuInflater(context);
        public void Inflate(int menuRes) => MenuInflater.Inflate(menuRes, Menu);
        /// <summary>
        /// This does nothing here, whereas AppCompat forces menu item icons to show.
        /// </summary>
        public void SetForceShowIcon(bool forceShowIcon) { }
        public void Show() => Android.App.DeviceHost.ShowPopup(this);
        public void Dismiss() { Android.App.DeviceHost.HidePopup(this); DismissEvent?.Invoke(this, new DismissEventArgs(this)); }
        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;
        public event EventHandler<DismissEventArgs> DismissEvent;
        IOnMenuItemClickListener listener;
        public void SetOnMenuItemClickListener(IOnMenuItemClickListener l) => listener = l;
        internal bool Click(IMenuItem item)
        {
            bool handled = listener?.OnMenuItemClick(item) ?? false;
            if (!handled && MenuItemClick != null) { var e = new MenuItemClickEventArgs(true, item); MenuItemClick(this, e); handled = e.Handled; }
            if (!item.HasSubMenu) Dismiss();
            return handled;
        }
        public interface IOnMenuItemClickListener : IJavaObject { bool OnMenuItemClick(IMenuItem item); }
        public partial class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item) { Handled = handled; Item = item; }
            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }
        public partial class DismissEventArgs : EventArgs { public DismissEventArgs(PopupMenu menu) { Menu = menu; } public PopupMenu Menu { get; } }
    }

    public partial class SearchView : LinearLayout
    {
        public SearchView(Context context) : base(context) { }
        public SearchView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public string Query { get; private set; } = "";
        public string QueryHint { get; set; }
        public void SetQuery(string query, bool submit) { Query = query; QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs(true, query)); if (submit) QueryTextSubmit?.Invoke(this, new QueryTextSubmitEventArgs(true, query)); }
        public bool Iconified { get; set; }
        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;
        public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;
        public partial class QueryTextChangeEventArgs : EventArgs { public QueryTextChangeEventArgs(bool handled, string newText) { Handled = handled; NewText = newText; } public bool Handled { get; set; } public string NewText { get; } }
        public partial class QueryTextSubmitEventArgs : EventArgs { public QueryTextSubmitEventArgs(bool handled, string query) { Handled = handled; Query = query; } public bool Handled { get; set; } public string Query { get; } }
    }
}
