// Stand-in for the adapter widgets of Android.Widget (Mono.Android): ListView, GridView and Spinner make and
// bind a row view for each adapter item when the adapter is set or notified; ArrayAdapter and BaseAdapter
// behave as documented; Filter runs its filtering and publishes the result on the main thread.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public interface IAdapter : IJavaObject
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
        int GetItemViewType(int position);
        int ViewTypeCount { get; }
        bool HasStableIds { get; }
        bool IsEmpty { get; }
        void RegisterDataSetObserver(DataSetObserver observer);
        void UnregisterDataSetObserver(DataSetObserver observer);
    }
    public interface IListAdapter : IAdapter { bool AreAllItemsEnabled(); bool IsEnabled(int position); }
    public interface ISpinnerAdapter : IAdapter { View GetDropDownView(int position, View convertView, ViewGroup parent); }
    public interface IFilterable : IJavaObject { Filter Filter { get; } }

    public abstract partial class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        readonly List<DataSetObserver> observers = new();
        protected BaseAdapter() { }
        protected BaseAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);
        public virtual int GetItemViewType(int position) => 0;
        public virtual int ViewTypeCount => 1;
        public virtual bool HasStableIds => false;
        public virtual bool IsEmpty => Count == 0;
        public virtual bool AreAllItemsEnabled() => true;
        public virtual bool IsEnabled(int position) => true;
        public virtual void RegisterDataSetObserver(DataSetObserver observer) => observers.Add(observer);
        public virtual void UnregisterDataSetObserver(DataSetObserver observer) => observers.Remove(observer);
        public virtual void NotifyDataSetChanged() { foreach (var o in observers.ToList()) o.OnChanged(); }
    }

    public abstract partial class BaseAdapter<T> : BaseAdapter
    {
        protected BaseAdapter() { }
        public abstract T this[int position] { get; }
        public override Java.Lang.Object GetItem(int position) => this[position] as Java.Lang.Object ?? (this[position] is { } v ? new Java.Lang.String(v.ToString()) : null);
    }

    public partial class ArrayAdapter : BaseAdapter, IFilterable
    {
        internal readonly List<object> items;
        readonly int resource, textViewResourceId;
        public ArrayAdapter(Context context, int resource) : this(context, resource, 0, new List<object>()) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId) : this(context, resource, textViewResourceId, new List<object>()) { }
        public ArrayAdapter(Context context, int resource, System.Collections.IList objects) : this(context, resource, 0, objects) { }
        public ArrayAdapter(Context context, int resource, Java.Lang.Object[] objects) : this(context, resource, 0, objects) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId, System.Collections.IList objects)
        { Context = context; this.resource = resource; this.textViewResourceId = textViewResourceId; items = objects.Cast<object>().ToList(); }
        protected ArrayAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { items = new(); }
        public Context Context { get; }
        public override int Count => items.Count;
        public override Java.Lang.Object GetItem(int position) => items[position] as Java.Lang.Object ?? new Java.Lang.String(items[position]?.ToString());
        public override long GetItemId(int position) => position;
        public virtual void Add(Java.Lang.Object @object) { items.Add(@object); NotifyDataSetChanged(); }
        public virtual void Clear() { items.Clear(); NotifyDataSetChanged(); }
        public virtual void Insert(Java.Lang.Object @object, int index) { items.Insert(index, @object); NotifyDataSetChanged(); }
        /// <summary>
        /// Every item whose string form matches is removed here. Android's ArrayAdapter.remove
        /// drops only the first item that equals the argument.
        /// </summary>
        public virtual void Remove(Java.Lang.Object @object) { items.RemoveAll(i => Equals(i?.ToString(), @object?.ToString())); NotifyDataSetChanged(); }
        public override View GetView(int position, View convertView, ViewGroup parent) => CreateView(position, convertView, parent, resource);
        public override View GetDropDownView(int position, View convertView, ViewGroup parent) => CreateView(position, convertView, parent, resource);
        View CreateView(int position, View convertView, ViewGroup parent, int layout)
        {
            // Framework layouts, whose ids have package byte 0x01, are built in code here rather
            // than inflated. SimpleListItem2 becomes a two-TextView row and every other framework
            // layout a bare TextView with id text1.
            var view = convertView ?? (layout == Android.Resource.Layout.SimpleListItem2 ? TwoLineItem()
                : layout == 0 || (uint)layout >> 24 == 0x01 ? new TextView(Context) { Id = Android.Resource.Id.Text1 } : LayoutInflater.From(Context).Inflate(layout, parent, false));
            // If the row is not a TextView and no text view id was given, a text1 child is used
            // when there is one, and the text is otherwise left unbound. Android's ArrayAdapter
            // throws IllegalStateException in this case.
            var text = textViewResourceId == 0 ? view as TextView ?? view.FindViewById<TextView>(Android.Resource.Id.Text1) : view.FindViewById<TextView>(textViewResourceId);
            var item = GetItem(position);
            if (text != null) { if (item is Java.Lang.ICharSequence cs) text.TextFormatted = cs; else text.Text = item?.ToString(); }
            return view;
        }
        // The framework's two-line row: text1 above text2.
        View TwoLineItem()
        {
            var row = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            row.AddView(new TextView(Context) { Id = Android.Resource.Id.Text1 });
            row.AddView(new TextView(Context) { Id = Android.Resource.Id.Text2 });
            return row;
        }
        Filter filter;
        public virtual Filter Filter => filter ??= new ArrayFilter(this);

        sealed class ArrayFilter(ArrayAdapter adapter) : Filter
        {
            List<object> original;
            protected override FilterResults PerformFiltering(Java.Lang.ICharSequence constraint)
            {
                original ??= adapter.items.ToList();
                var prefix = constraint?.ToString() ?? "";
                var found = original.Where(i => prefix.Length == 0 || (i?.ToString() ?? "").Split(' ').Any(w => w.StartsWith(prefix, StringComparison.CurrentCultureIgnoreCase))).ToList();
                return new FilterResults { Count = found.Count }.With(found);
            }
            protected override void PublishResults(Java.Lang.ICharSequence constraint, FilterResults results)
            {
                adapter.items.Clear(); adapter.items.AddRange(results.Found);
                adapter.NotifyDataSetChanged();
            }
        }
    }

    public partial class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int resource) : base(context, resource) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId) : base(context, resource, textViewResourceId) { }
        public ArrayAdapter(Context context, int resource, IList<T> objects) : base(context, resource, 0, (System.Collections.IList)objects.ToList()) { }
        public ArrayAdapter(Context context, int resource, T[] objects) : base(context, resource, 0, objects.ToList()) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects) : base(context, resource, textViewResourceId, (System.Collections.IList)objects.ToList()) { }
        protected ArrayAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public new T GetItem(int position) => (T)items[position];
        public void Add(T item) { items.Add(item); NotifyDataSetChanged(); }
        public void Insert(T item, int index) { items.Insert(index, item); NotifyDataSetChanged(); }
        public void Remove(T item) { items.Remove(item); NotifyDataSetChanged(); }
    }

    public abstract partial class Filter : Java.Lang.Object
    {
        protected Filter() { }
        protected Filter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        protected abstract FilterResults PerformFiltering(Java.Lang.ICharSequence constraint);
        protected abstract void PublishResults(Java.Lang.ICharSequence constraint, FilterResults results);
        public virtual Java.Lang.ICharSequence ConvertResultToStringFormatted(Java.Lang.Object resultValue) => resultValue == null ? new Java.Lang.String("") : new Java.Lang.String(resultValue.ToString());
        public void InvokeFilter(Java.Lang.ICharSequence constraint)
        {
            // Filtering runs at once on the calling thread in this stub; Android's Filter.filter
            // runs PerformFiltering on a background worker thread and returns before the results
            // are published.
            var results = PerformFiltering(constraint);
            if (Looper.MainLooper.IsCurrentThread) PublishResults(constraint, results);
            else Looper.MainLooper.Enqueue(() => PublishResults(constraint, results), 0);
        }
        public void InvokeFilter(string constraint) => InvokeFilter(constraint == null ? null : new Java.Lang.String(constraint));

        public partial class FilterResults : Java.Lang.Object
        {
            public int Count { get; set; }
            public Java.Lang.Object Values { get; set; }
            internal List<object> Found { get; private set; } = new();
            internal FilterResults With(List<object> found) { Found = found; return this; }
        }
    }

    public abstract partial class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>
        /// defStyleAttr is ignored in this stub, unlike Android, which applies that default style.
        /// </summary>
        protected AdapterView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected AdapterView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public const int InvalidPosition = -1;
        internal abstract IAdapter RawAdapter { get; }
        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
        public int SelectedItemPosition { get; private set; } = InvalidPosition;
        public int Count => RawAdapter?.Count ?? 0;
        public View EmptyView { get; set; }
        public virtual void SetSelection(int position)
        {
            if (position == SelectedItemPosition) return;
            SelectedItemPosition = position;
            var row = GetChildAt(position);
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, row, position, RawAdapter?.GetItemId(position) ?? 0));
        }
        public bool PerformItemClick(View view, int position, long id)
        {
            bool handled = false;
            if (ItemClick != null) { ItemClick(this, new ItemClickEventArgs(this, view, position, id)); handled = true; }
            return handled;
        }
        internal bool PerformItemLongClick(View view, int position, long id)
        {
            if (ItemLongClick == null) return false;
            var e = new ItemLongClickEventArgs(true, this, view, position, id);
            ItemLongClick(this, e);
            return e.Handled;
        }

        /// <summary>One row view per adapter item, made again when the adapter changes.</summary>
        internal void Rebuild()
        {
            RemoveAllViews();
            var adapter = RawAdapter;
            if (adapter == null) return;
            for (int i = 0; i < adapter.Count; i++)
            {
                // Every adapter item gets a fresh row view with a null convertView here, unlike
                // Android, which creates only the rows on screen and recycles them. A Spinner here
                // lists all its drop-down views in place, while Android shows only the selected
                // item's GetView and uses drop-down views in the popup.
                var row = this is Spinner && adapter is ISpinnerAdapter s ? s.GetDropDownView(i, null, this) : adapter.GetView(i, null, this);
                if (row != null) { if (row.Parent is ViewGroup p) p.RemoveView(row); AddView(row); }
            }
            if (EmptyView != null) EmptyView.Visibility = adapter.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
        }
        internal sealed class RebuildObserver(AdapterView view) : DataSetObserver
        {
            public override void OnChanged() => view.Rebuild();
            public override void OnInvalidated() => view.Rebuild();
        }

        public partial class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; } public View View { get; } public int Position { get; } public long Id { get; }
        }
        public partial class ItemLongClickEventArgs : EventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) { Handled = handled; Parent = parent; View = view; Position = position; Id = id; }
            public bool Handled { get; set; } public AdapterView Parent { get; } public View View { get; } public int Position { get; } public long Id { get; }
        }
        public partial class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; } public View View { get; } public int Position { get; } public long Id { get; }
        }
    }

    public abstract partial class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        T adapter;
        DataSetObserver observer;
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AdapterView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected AdapterView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        internal override IAdapter RawAdapter => adapter;
        public virtual T Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null && observer != null) adapter.UnregisterDataSetObserver(observer);
                adapter = value;
                if (adapter != null) adapter.RegisterDataSetObserver(observer ??= new RebuildObserver(this));
                Rebuild();
            }
        }
    }

    public abstract partial class AbsListView : AdapterView<IListAdapter>
    {
        protected AbsListView(Context context) : base(context) { }
        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AbsListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected AbsListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public ChoiceMode ChoiceMode { get; set; }
        /// <summary>
        /// The body is empty in this stub, unlike Android, which scrolls the list until the given
        /// position is visible.
        /// </summary>
        public void SmoothScrollToPosition(int position) { }
    }

    public partial class ListView : AbsListView
    {
        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected ListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public Android.Graphics.Drawables.Drawable Divider { get; set; }
    }

    public partial class GridView : AbsListView
    {
        public GridView(Context context) : base(context) { }
        public GridView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public GridView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected GridView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public StretchMode StretchMode { get; set; }
    }

    public enum StretchMode { NoStretch = 0, StretchSpacing = 1, StretchColumnWidth = 2, StretchSpacingUniform = 3 }

    public partial class Spinner : AdapterView<ISpinnerAdapter>
    {
        public Spinner(Context context) : base(context) { }
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Spinner(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected Spinner(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public override ISpinnerAdapter Adapter { get => base.Adapter; set { base.Adapter = value; if (value != null && value.Count > 0 && SelectedItemPosition < 0) SetSelection(0); } }
        public string Prompt { get; set; }
        public void SetSelection(int position, bool animate) => SetSelection(position);
    }
}

namespace Android.Database
{
    public abstract partial class DataSetObserver : Java.Lang.Object
    {
        public virtual void OnChanged() { }
        public virtual void OnInvalidated() { }
    }
}
