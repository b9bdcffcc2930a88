// Stand-in only (no Android counterpart): what the device shows, as text, and the finger that acts on it.
// The screen is the top activity's views as an indented tree (id names, texts, checked states, list rows),
// then any dialog and popup menu on top. A view is found by its id name (a text field without one as field:N);
// a list row by its index.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Android.App
{
    public static partial class DeviceHost
    {
        /// <summary>The screen as text.</summary>
        public static string DescribeScreen()
        {
            var sb = new StringBuilder();
            var top = TopActivity;
            sb.AppendLine("== " + (top == null ? "(no activity)" : top.GetType().Name + (top.Title is { } t ? " \"" + t + "\"" : "")));
            if (top?.ContentView != null) Describe(top.ContentView, sb, 1);
            foreach (var d in dialogs.ToList())
            {
                sb.AppendLine("-- dialog " + d.GetType().Name);
                foreach (var line in d.Describe()) sb.AppendLine("  " + line);
                if (d.contentView != null) Describe(d.contentView, sb, 2);
            }
            if (Popup is { } popup)
            {
                sb.AppendLine("-- menu");
                DescribeMenu((Menu)popup.Menu, sb, 1);
            }
            return sb.ToString();
        }

        static void DescribeMenu(Menu menu, StringBuilder sb, int depth)
        {
            foreach (var item in menu.Visible())
            {
                sb.AppendLine(new string(' ', depth * 2) + "item " + (item.ItemId > 0 ? ResourceTable.Name(item.ItemId) ?? item.ItemId.ToString() : "-") + ": " + item.title + (item.IsCheckable ? (item.IsChecked ? " [x]" : " [ ]") : ""));
                if (item.HasSubMenu) DescribeMenu((Menu)item.SubMenu, sb, depth + 1);
            }
        }

        /// <summary>
        /// One line per view that shows something (an id, a text, a state, a picture); containers that show
        /// nothing themselves are left out and their children printed in their place. A list shows the rows
        /// in its visible window; a closed drawer shows nothing; a block of unnamed labels (a month grid)
        /// prints as one line, a selected label (a calendar day with entries) marked with *.
        /// </summary>
        static void Describe(View v, StringBuilder sb, int depth)
        {
            if (v.Visibility != ViewStates.Visible) return;
            var indent = new string(' ', depth * 2);
            var content = new StringBuilder();
            if (v.Id > 0 && ResourceTable.Name(v.Id) is { } name) content.Append(" #" + name);
            else if (v is EditText) content.Append(" #field:" + Fields(v.RootView).IndexOf(v));
            switch (v)
            {
                case CompoundButton c: content.Append(c.Checked ? " [x]" : " [ ]"); if (c.Text.Length > 0) content.Append(" \"" + c.Text + "\""); break;
                case EditText e: content.Append(" \"" + e.Text + "\""); if (e.Text.Length == 0 && e.Hint != null) content.Append(" (hint: " + e.Hint + ")"); break;
                case TextView tv: if (tv.Text.Length > 0) content.Append(" \"" + tv.Text.Replace("\n", "\\n") + "\""); if (tv.Selected) content.Append(" (selected)"); break;
                case ImageView iv when iv.Source != null: content.Append(" <" + iv.Source + ">"); break;
                case AndroidX.AppCompat.Widget.Toolbar tb when tb.Title != null: content.Append(" \"" + tb.Title + "\""); break;
                case Android.Widget.Toolbar wt when wt.Title != null: content.Append(" \"" + wt.Title + "\""); break;
            }
            if (v is IDescribedView dv && dv.Describe() is { Length: > 0 } extra) content.Append(" " + extra);
            if (!v.Enabled && content.Length > 0) content.Append(" (disabled)");
            var children = v is ViewGroup g ? g.Children.ToList() : new List<View>();
            if (v is AndroidX.DrawerLayout.Widget.DrawerLayout { IsOpen: false } && children.Count > 0) children = children.Take(1).ToList();
            (int first, int last)? window = null;
            if (v is RecyclerView rv && rv.Holders.Count > 0)
            {
                var lm = rv.GetLayoutManager();
                int from = Math.Clamp(lm?.firstVisible ?? 0, 0, rv.Holders.Count - 1);
                int count = lm is LinearLayoutManager { Orientation: LinearLayoutManager.Horizontal } ? 1 : 10;
                window = (from, Math.Min(rv.Holders.Count - 1, from + count - 1));
                content.Append($" (rows {window.Value.first}-{window.Value.last} of {rv.Holders.Count})");
            }
            else if (v is RecyclerView) content.Append(" (no rows)");
            if (v is AdapterView av) content.Append($" ({av.Count} rows)");

            if (content.Length == 0 && v is not RecyclerView && v is not AdapterView)
            {
                // Nothing of its own to show: a row of unnamed labels prints as one line, else the children stand in its place.
                var labels = children.Count > 0 ? v.Walk().Skip(1).Where(x => x.Visibility == ViewStates.Visible).OfType<TextView>().ToList() : null;
                if (labels != null && labels.Count >= 7 && labels.All(x => x.Id <= 0) && !v.Walk().Skip(1).Any(x => x.Id > 0 || x is RecyclerView))
                {
                    sb.AppendLine(indent + string.Join(" ", labels.Select(x => x.Enabled ? (x.Selected ? "*" : "") + x.Text : "[" + x.Text + "]")));
                    return;
                }
                foreach (var c in children) Describe(c, sb, depth);
                return;
            }
            sb.AppendLine(indent + v.GetType().Name + content);
            if (v is AndroidX.AppCompat.Widget.Toolbar toolbar && toolbar.Menu is Menu m && m.Size() > 0) DescribeMenu(m, sb, depth + 1);
            if (window is { } w)
            {
                for (int row = w.first; row <= w.last; row++)
                {
                    sb.AppendLine(indent + "  row " + row + ":");
                    Describe(((RecyclerView)v).Holders[row].ItemView, sb, depth + 2);
                }
                return;
            }
            int index = 0;
            foreach (var c in children)
            {
                if (v is AdapterView) sb.AppendLine(indent + "  row " + index++ + ":");
                Describe(c, sb, depth + (v is AdapterView ? 2 : 1));
            }
        }

        /// <summary>The views of the window the finger is on: the top dialog's, else the top activity's.</summary>
        static IEnumerable<View> Roots()
        {
            foreach (var d in dialogs.AsEnumerable().Reverse()) if (d.contentView != null) yield return d.contentView;
            if (TopActivity?.ContentView is { } c) yield return c;
        }

        /// <summary>The shown text fields of a window, in screen order.</summary>
        static List<View> Fields(View root) => root.Walk().Where(x => x is EditText && x.IsShown).ToList();

        /// <summary>The visible view with that id name (first in the top window); field:N is the top window's text field N.</summary>
        public static View FindView(string idName)
        {
            if (idName.StartsWith("field:")) return Roots().Select(Fields).FirstOrDefault()?.ElementAtOrDefault(int.Parse(idName[6..]));
            foreach (var root in Roots())
                foreach (var v in root.Walk())
                    if (v.Id > 0 && ResourceTable.Name(v.Id) == idName && v.IsShown) return v;
            return null;
        }

        static View Need(string idName) => FindView(idName) ?? throw new InvalidOperationException("No view #" + idName + " on screen");

        public static void Tap(string idName)
        {
            var v = Need(idName);
            if (v is AndroidX.AppCompat.Widget.Toolbar tb) { tb.ClickNavigation(); return; }
            if (!v.PerformClick() && !v.Enabled) throw new InvalidOperationException("#" + idName + " is disabled");
        }

        public static void LongTap(string idName) => Need(idName).PerformLongClick();

        /// <summary>Types text into a field at its cursor; with replace, the old text is selected first.</summary>
        public static void Type(string idName, string text, bool replace)
        {
            var v = Need(idName) as EditText ?? throw new InvalidOperationException("#" + idName + " is not a text field");
            v.RequestFocus();
            if (replace) v.SelectAll();
            v.Type(text);
        }

        /// <summary>Presses the keyboard's action key (done, search ...) in a field.</summary>
        public static void Enter(string idName) => ((TextView)Need(idName)).OnEditorAction(Android.Views.InputMethods.ImeAction.Done);

        public static void Check(string idName, bool value)
        {
            var v = Need(idName) as CompoundButton ?? throw new InvalidOperationException("#" + idName + " is not checkable");
            if (v.Checked != value) v.PerformClick();
        }

        /// <summary>Taps row n of a list (or picks suggestion n of a field, item n of a spinner, or button n of a grid).</summary>
        public static void PickRow(string idName, int row, bool longTap = false)
        {
            switch (Need(idName))
            {
                case RecyclerView rv:
                    var holder = rv.FindViewHolderForAdapterPosition(row) ?? throw new InvalidOperationException("No row " + row);
                    if (longTap) holder.ItemView.PerformLongClick(); else if (!holder.ItemView.PerformClick()) holder.ItemView.Walk().FirstOrDefault(x => x.HasClickHandler)?.PerformClick();
                    break;
                case AutoCompleteTextView ac: ac.PickSuggestion(row); break;
                case IPickableView p: if (!p.PickRow(row, longTap)) throw new InvalidOperationException("No row " + row); break;
                case Spinner sp: sp.SetSelection(row); break;
                case AdapterView av:
                    var view = av.GetChildAt(row);
                    if (longTap) av.PerformItemLongClick(view, row, av.RawAdapter.GetItemId(row)); else av.PerformItemClick(view, row, av.RawAdapter.GetItemId(row));
                    break;
                case ViewGroup g when g.GetChildAt(row) is { } cell: if (!(longTap ? cell.PerformLongClick() : cell.PerformClick())) throw new InvalidOperationException("Cell " + row + " does not react"); break;
                default: throw new InvalidOperationException("#" + idName + " is not a list");
            }
        }

        /// <summary>
        /// A finger's down and up at the centre of child n of a view (dialog: the top dialog's own view), given to
        /// the view's touch listener; the view lays its children out first.
        /// </summary>
        public static void Touch(string idName, int child)
        {
            var v = idName == "dialog" ? dialogs.LastOrDefault()?.contentView ?? throw new InvalidOperationException("No dialog view") : Need(idName);
            v.Layout(v.Left, v.Top, v.Right, v.Bottom);
            var c = (v as ViewGroup)?.GetChildAt(child) ?? throw new InvalidOperationException("No child " + child);
            float x = (c.Left + c.Right) / 2f, y = (c.Top + c.Bottom) / 2f;
            v.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, x, y, 0));
            v.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, x, y, 0));
        }

        /// <summary>Scrolls a list by a number of rows (negative: up); its scroll listeners run.</summary>
        public static void Scroll(string idName, int rows)
        {
            if (Need(idName) is RecyclerView rv) rv.ScrolledBy(0, rows * 100);
            else throw new InvalidOperationException("#" + idName + " is not a scrolling list");
        }

        /// <summary>Presses a button of the top dialog: positive, negative, neutral or its text.</summary>
        public static void DialogButton(string which)
        {
            var d = dialogs.LastOrDefault() ?? throw new InvalidOperationException("No dialog");
            if (!d.PressButton(which)) throw new InvalidOperationException("The dialog has no button " + which);
        }

        public static void DialogItem(int index)
        {
            var d = dialogs.LastOrDefault() ?? throw new InvalidOperationException("No dialog");
            if (!d.PickItem(index)) throw new InvalidOperationException("The dialog has no item " + index);
        }

        /// <summary>Picks a menu item by id name or title: of the popup menu on screen, else the toolbars', else the activity's options menu.</summary>
        public static void MenuItem(string idOrTitle)
        {
            bool Match(IMenuItem i) => (i.ItemId > 0 && ResourceTable.Name(i.ItemId) == idOrTitle) || string.Equals(i.TitleFormatted?.ToString(), idOrTitle, StringComparison.OrdinalIgnoreCase);
            IMenuItem Find(Menu m) => m.items.Select(i => Match(i) ? i : i.HasSubMenu ? Find((Menu)i.SubMenu) : null).FirstOrDefault(i => i != null);
            if (Popup is { } popup && Find((Menu)popup.Menu) is { } pi) { popup.Click(pi); return; }
            foreach (var root in Roots())
                foreach (var tb in root.Walk().OfType<AndroidX.AppCompat.Widget.Toolbar>())
                    if (tb.Menu is Menu tm && Find(tm) is { } ti) { tb.ClickMenuItem(ti); return; }
            var a = TopActivity ?? throw new InvalidOperationException("No activity");
            var options = new Menu(a);
            a.PerformCreateOptionsMenu(options);
            var item = Find(options) ?? throw new InvalidOperationException("No menu item " + idOrTitle);
            ((MenuItem)item).clickListener?.OnMenuItemClick(item);
            a.PerformOptionsItemSelected(item);
        }
    }

    /// <summary>A view with more to show than its text and checked state (a field's hint, a tab, an open drawer).</summary>
    internal interface IDescribedView { string Describe(); }

    /// <summary>A view whose rows are picked otherwise than a list's (tabs, pages).</summary>
    internal interface IPickableView { bool PickRow(int row, bool longTap); }
}
