// Stand-in for AndroidX.RecyclerView (Xamarin.AndroidX.RecyclerView): when an adapter is set or notified,
// the list creates and binds a holder for every adapter item, so the app's bind code runs and the rows are
// its children. Nothing is measured, drawn or recycled; scrolling is what the device's scroll command does.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    public partial class RecyclerView : ViewGroup
    {
        public const int NoPosition = -1;
        public const int Horizontal = 0, Vertical = 1;
        Adapter adapter;
        LayoutManager layoutManager;
        readonly List<ViewHolder> holders = new();
        readonly List<OnScrollListener> scrollListeners = new();
        readonly List<ItemDecoration> decorations = new();
        RecycledViewPool pool = new();

        public RecyclerView(Context context) : base(context) { }
        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // app:layoutManager names the layout manager a list from a layout gets.
            if (attrs is LayoutInflater.XmlAttributes a && a.Get("layoutManager") is { } lm && lm.EndsWith("LinearLayoutManager")) SetLayoutManager(new LinearLayoutManager(context));
        }
        /// <summary>
        /// Unlike the two-argument constructor here, this one reads no attributes and sets no
        /// layout manager; AndroidX reads app:layoutManager in both.
        /// </summary>
        public RecyclerView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public bool HasFixedSize { get; set; }
        public void SetHasFixedSize(bool hasFixedSize) => HasFixedSize = hasFixedSize;
        public bool NestedScrollingEnabled { get; set; } = true;
        public ItemAnimator GetItemAnimator() => itemAnimator;
        ItemAnimator itemAnimator = new DefaultItemAnimator();
        public void SetItemAnimator(ItemAnimator animator) => itemAnimator = animator;
        public Adapter GetAdapter() => adapter;
        public LayoutManager GetLayoutManager() => layoutManager;
        public void SetLayoutManager(LayoutManager layout) { layoutManager = layout; if (layout != null) layout.recycler = this; }
        public void SetRecycledViewPool(RecycledViewPool pool) => this.pool = pool;
        public RecycledViewPool GetRecycledViewPool() => pool;
        public void AddItemDecoration(ItemDecoration decor) => decorations.Add(decor);
        public void AddItemDecoration(ItemDecoration decor, int index) => decorations.Insert(index, decor);
        public void RemoveItemDecoration(ItemDecoration decor) => decorations.Remove(decor);
        public int ItemDecorationCount => decorations.Count;
        public void AddOnScrollListener(OnScrollListener listener) => scrollListeners.Add(listener);
        public void RemoveOnScrollListener(OnScrollListener listener) => scrollListeners.Remove(listener);
        public void ClearOnScrollListeners() => scrollListeners.Clear();
        public void SuppressLayout(bool suppress) { }
        public bool LayoutFrozen { get; set; }
        public void StopScroll() { }
        /// <summary>
        /// Always idle in this stub; AndroidX reports dragging or settling while a scroll is in
        /// progress.
        /// </summary>
        public int ScrollState => 0;

        public void SetAdapter(Adapter adapter) => SwapAdapter(adapter, false);
        /// <summary>
        /// removeAndRecycleExistingViews is ignored in this stub: the old rows are always dropped
        /// and rebuilt.
        /// </summary>
        public void SwapAdapter(Adapter adapter, bool removeAndRecycleExistingViews)
        {
            if (this.adapter == adapter) return;
            this.adapter?.Detach(this);
            this.adapter = adapter;
            adapter?.Attach(this);
            RequestRebind();
        }

        bool rebindPending;

        /// <summary>As a real list lays out on the next frame, the rows are made when the main thread next runs.</summary>
        internal void RequestRebind()
        {
            if (rebindPending) return;
            rebindPending = true;
            Post(() => { rebindPending = false; Rebind(); });
        }

        /// <summary>Makes and binds a holder per adapter item (all of them: nothing is off screen here).</summary>
        internal void Rebind()
        {
            foreach (var h in holders) adapter?.ViewRecycled(h);
            holders.Clear();
            RemoveAllViews();
            if (adapter == null) return;
            int count = adapter.ItemCount;
            for (int i = 0; i < count; i++)
            {
                var type = adapter.GetItemViewType(i);
                var holder = adapter.CreateViewHolder(this, type);
                holder.position = i; holder.ItemViewType = type; holder.owner = this;
                holder.ItemId = adapter.HasStableIds ? adapter.GetItemId(i) : NoPosition;
                adapter.BindViewHolder(holder, i);
                holders.Add(holder);
                if (holder.ItemView.Parent is ViewGroup p) p.RemoveView(holder.ItemView);
                AddView(holder.ItemView);
            }
        }

        internal IReadOnlyList<ViewHolder> Holders => holders;
        public ViewHolder FindViewHolderForAdapterPosition(int position) => holders.FirstOrDefault(h => h.position == position);
        public ViewHolder FindViewHolderForLayoutPosition(int position) => FindViewHolderForAdapterPosition(position);
        public ViewHolder GetChildViewHolder(View child) => holders.FirstOrDefault(h => h.ItemView == child);
        public int GetChildAdapterPosition(View child) => GetChildViewHolder(child)?.position ?? NoPosition;
        public int GetChildLayoutPosition(View child) => GetChildAdapterPosition(child);
        /// <summary>
        /// Always null in this stub; AndroidX returns the child whose bounds hold the given point.
        /// </summary>
        public View FindChildViewUnder(float x, float y) => null;
        public void GetDecoratedBoundsWithMargins(View view, Rect outBounds) => outBounds.Set(view.Left, view.Top, view.Right, view.Bottom);
        public int ComputeVerticalScrollOffset() => 0;
        public int ComputeVerticalScrollRange() => 0;
        public int ComputeHorizontalScrollOffset() => 0;

        /// <summary>
        /// Sets the window start directly, so an override of LayoutManager.ScrollToPosition is not
        /// called, unlike AndroidX, which passes the call to the layout manager.
        /// </summary>
        public void ScrollToPosition(int position) { if (layoutManager != null) layoutManager.firstVisible = Math.Max(0, position); }
        public void SmoothScrollToPosition(int position) => ScrollToPosition(position);
        public new void ScrollBy(int x, int y) => ScrolledBy(x, y);
        public void SmoothScrollBy(int dx, int dy) => ScrolledBy(dx, dy);

        /// <summary>The device's scroll: moves the visible window by a number of rows and tells the scroll listeners.</summary>
        internal void ScrolledBy(int dx, int dy)
        {
            if (layoutManager != null)
            {
                var step = Math.Sign(dy) * Math.Max(1, Math.Abs(dy) / 100);
                layoutManager.firstVisible = Math.Clamp(layoutManager.firstVisible + step, 0, Math.Max(0, (adapter?.ItemCount ?? 1) - 1));
            }
            OnScrolled(dx, dy);
            foreach (var l in scrollListeners.ToList()) l.OnScrolled(this, dx, dy);
        }
        public virtual void OnScrolled(int dx, int dy) { }
        public virtual void OnScrollStateChanged(int state) { }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        public new partial class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
        }

        public abstract partial class Adapter : Java.Lang.Object
        {
            readonly List<RecyclerView> attached = new();
            readonly List<AdapterDataObserver> observers = new();
            protected Adapter() { }
            protected Adapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public virtual void OnBindViewHolder(ViewHolder holder, int position, IList<Java.Lang.Object> payloads) => OnBindViewHolder(holder, position);
            public virtual int GetItemViewType(int position) => 0;
            public virtual long GetItemId(int position) => NoPosition;
            public bool HasStableIds { get; set; }
            public void SetHasStableIds(bool hasStableIds) => HasStableIds = hasStableIds;
            public virtual void OnViewRecycled(Java.Lang.Object holder) { }
            public virtual void OnAttachedToRecyclerView(RecyclerView recyclerView) { }
            public virtual void OnDetachedFromRecyclerView(RecyclerView recyclerView) { }
            public virtual void OnViewAttachedToWindow(Java.Lang.Object holder) { }
            public virtual void OnViewDetachedFromWindow(Java.Lang.Object holder) { }
            public ViewHolder CreateViewHolder(ViewGroup parent, int viewType) => OnCreateViewHolder(parent, viewType);
            /// <summary>
            /// The two-argument bind is called directly here, so an override of the payload
            /// overload never runs when rows are built; AndroidX binds through the payload
            /// overload.
            /// </summary>
            public void BindViewHolder(ViewHolder holder, int position) { holder.position = position; OnBindViewHolder(holder, position); }
            internal void ViewRecycled(ViewHolder holder) => OnViewRecycled(holder);
            internal void Attach(RecyclerView r) { attached.Add(r); OnAttachedToRecyclerView(r); }
            internal void Detach(RecyclerView r) { attached.Remove(r); OnDetachedFromRecyclerView(r); }
            public void RegisterAdapterDataObserver(AdapterDataObserver observer) => observers.Add(observer);
            public void UnregisterAdapterDataObserver(AdapterDataObserver observer) => observers.Remove(observer);

            /// <summary>
            /// Every notification rebuilds the whole list here, and observers get only OnChanged;
            /// AndroidX passes the exact range to its observers and updates only those rows.
            /// </summary>
            void Changed() { foreach (var r in attached.ToList()) r.RequestRebind(); foreach (var o in observers.ToList()) o.OnChanged(); }
            public void NotifyDataSetChanged() => Changed();
            public void NotifyItemChanged(int position) => Changed();
            public void NotifyItemChanged(int position, Java.Lang.Object payload) => Changed();
            public void NotifyItemRangeChanged(int positionStart, int itemCount) => Changed();
            public void NotifyItemRangeChanged(int positionStart, int itemCount, Java.Lang.Object payload) => Changed();
            public void NotifyItemInserted(int position) => Changed();
            /// <summary>Rows inserted above the first visible one push it down, as a list keeps its anchor row in place.</summary>
            public void NotifyItemRangeInserted(int positionStart, int itemCount)
            {
                foreach (var r in attached) if (r.layoutManager is { firstVisible: > 0 } lm && positionStart <= lm.firstVisible) lm.firstVisible += itemCount;
                Changed();
            }
            public void NotifyItemRemoved(int position) => Changed();
            public void NotifyItemRangeRemoved(int positionStart, int itemCount) => Changed();
            public void NotifyItemMoved(int fromPosition, int toPosition) => Changed();
        }

        public abstract partial class AdapterDataObserver : Java.Lang.Object
        {
            public virtual void OnChanged() { }
        }

        public abstract partial class ViewHolder : Java.Lang.Object
        {
            internal int position = NoPosition;
            internal RecyclerView owner;
            protected ViewHolder(View itemView) { ItemView = itemView ?? throw new Java.Lang.IllegalArgumentException("itemView may not be null"); }
            protected ViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
            public View ItemView { get; }
            public int AdapterPosition => position;
            public int BindingAdapterPosition => position;
            public int AbsoluteAdapterPosition => position;
            public int LayoutPosition => position;
            public int Position => position;
            public int OldPosition => position;
            public long ItemId { get; internal set; } = NoPosition;
            public int ItemViewType { get; internal set; }
            public bool IsRecyclable { get; set; } = true;
            public void SetIsRecyclable(bool recyclable) => IsRecyclable = recyclable;
            public Adapter BindingAdapter => owner?.adapter;
        }

        public partial class RecycledViewPool : Java.Lang.Object
        {
            public void SetMaxRecycledViews(int viewType, int max) { }
            public void Clear() { }
        }

        public abstract partial class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView recycler;
            internal int firstVisible;
            public virtual int ItemCount => recycler?.adapter?.ItemCount ?? 0;
            public int ChildCount => recycler?.ChildCount ?? 0;
            public View GetChildAt(int index) => recycler?.GetChildAt(index);
            public View FindViewByPosition(int position) => recycler?.FindViewHolderForAdapterPosition(position)?.ItemView;
            public virtual void ScrollToPosition(int position) => firstVisible = Math.Max(0, position);
            public virtual void SmoothScrollToPosition(RecyclerView recyclerView, State state, int position) => ScrollToPosition(position);
            public virtual bool CanScrollVertically() => true;
            public virtual bool CanScrollHorizontally() => false;
            public bool AutoMeasureEnabled { get; set; } = true;
            public virtual void OnLayoutChildren(Recycler recycler, State state) { }
            public virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        }

        public partial class Recycler : Java.Lang.Object { }

        public partial class State : Java.Lang.Object
        {
            public int ItemCount { get; internal set; }
        }

        public abstract partial class ItemDecoration : Java.Lang.Object
        {
            public virtual void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state) { }
            public virtual void OnDraw(Canvas c, RecyclerView parent, State state) { }
            public virtual void OnDrawOver(Canvas c, RecyclerView parent, State state) { }
        }

        public abstract partial class OnScrollListener : Java.Lang.Object
        {
            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy) { }
            public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState) { }
        }

        public abstract partial class ItemAnimator : Java.Lang.Object
        {
            public long AddDuration { get; set; } = 120;
            public long ChangeDuration { get; set; } = 250;
            public long MoveDuration { get; set; } = 250;
            public long RemoveDuration { get; set; } = 120;
            public virtual bool CanReuseUpdatedViewHolder(ViewHolder viewHolder) => false;
        }
    }

    public partial class SimpleItemAnimator : RecyclerView.ItemAnimator
    {
        public bool SupportsChangeAnimations { get; set; } = true;
    }

    public partial class DefaultItemAnimator : SimpleItemAnimator { }

    public partial class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0, Vertical = 1;
        public LinearLayoutManager(Context context) { }
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { Orientation = orientation; ReverseLayout = reverseLayout; }
        /// <summary>
        /// The attributes are ignored in this stub, so orientation stays vertical; AndroidX reads
        /// orientation, reverse layout and stack-from-end from them.
        /// </summary>
        public LinearLayoutManager(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) { }
        public int Orientation { get; set; } = Vertical;
        public bool ReverseLayout { get; set; }
        public bool StackFromEnd { get; set; }
        public override bool CanScrollVertically() => Orientation == Vertical;
        public override bool CanScrollHorizontally() => Orientation == Horizontal;
        /// <summary>There is no screen: the visible window starts where the device last scrolled to and shows ten rows.</summary>
        public int FindFirstVisibleItemPosition() => ItemCount == 0 ? RecyclerView.NoPosition : Math.Min(firstVisible, ItemCount - 1);
        public int FindFirstCompletelyVisibleItemPosition() => FindFirstVisibleItemPosition();
        public int FindLastVisibleItemPosition() => ItemCount == 0 ? RecyclerView.NoPosition : Math.Min(firstVisible + 9, ItemCount - 1);
        public int FindLastCompletelyVisibleItemPosition() => FindLastVisibleItemPosition();
        public void ScrollToPositionWithOffset(int position, int offset) => ScrollToPosition(position);
    }

    public partial class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount) : base(context) { SpanCount = spanCount; }
        public GridLayoutManager(Context context, int spanCount, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout) { SpanCount = spanCount; }
        public int SpanCount { get; set; }
        /// <summary>
        /// Null until one is set in this stub; AndroidX starts with a default lookup that gives
        /// each item a span of one.
        /// </summary>
        public SpanSizeLookup GetSpanSizeLookup() => lookup;
        SpanSizeLookup lookup;
        public void SetSpanSizeLookup(SpanSizeLookup spanSizeLookup) => lookup = spanSizeLookup;
        public abstract partial class SpanSizeLookup : Java.Lang.Object { public abstract int GetSpanSize(int position); }
    }

    public partial class StaggeredGridLayoutManager : RecyclerView.LayoutManager
    {
        /// <summary>
        /// The orientation is ignored in this stub; AndroidX keeps it.
        /// </summary>
        public StaggeredGridLayoutManager(int spanCount, int orientation) { SpanCount = spanCount; }
        public int SpanCount { get; set; }
    }

    public partial class PagerSnapHelper : Java.Lang.Object
    {
        public void AttachToRecyclerView(RecyclerView recyclerView) { }
    }

    public partial class ItemTouchHelper : RecyclerView.ItemDecoration
    {
        public const int Up = 1, Down = 2, Left = 4, Right = 8, Start = 16, End = 32;
        public const int ActionStateIdle = 0, ActionStateSwipe = 1, ActionStateDrag = 2;
        readonly Callback callback;
        RecyclerView recycler;
        public ItemTouchHelper(Callback callback) { this.callback = callback; }
        /// <summary>
        /// Only stores the list in this stub: no touch handling is set up and StartDrag does
        /// nothing, so OnMove and OnSwiped are not called from here, unlike AndroidX.
        /// </summary>
        public void AttachToRecyclerView(RecyclerView recyclerView) => recycler = recyclerView;
        public void StartDrag(RecyclerView.ViewHolder viewHolder) { }

        public abstract partial class Callback : Java.Lang.Object
        {
            public abstract int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder);
            public abstract bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target);
            public abstract void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction);
            public virtual bool IsLongPressDragEnabled => true;
            public virtual bool IsItemViewSwipeEnabled => true;
            public virtual void OnSelectedChanged(RecyclerView.ViewHolder viewHolder, int actionState) { }
            public virtual void ClearView(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder) { }
            public static int MakeMovementFlags(int dragFlags, int swipeFlags) => MakeFlag(ActionStateIdle, swipeFlags | dragFlags) | MakeFlag(ActionStateSwipe, swipeFlags) | MakeFlag(ActionStateDrag, dragFlags);
            public static int MakeFlag(int actionState, int directions) => directions << (actionState * 8);
        }
    }
}
