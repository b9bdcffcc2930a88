// Stand-in for AndroidX ViewPager and ViewPager2 (Xamarin.AndroidX.ViewPager, .ViewPager2): a pager shows one
// page at a time. ViewPager asks its PagerAdapter for the current page; ViewPager2 binds a RecyclerView
// adapter's items (only the current one shown), or, with a FragmentStateAdapter, creates the current page's
// fragment through CreateFragment and adds it into the pager, so its lifecycle runs. Page changes tell the
// callbacks; the device turns pages by picking a "row" of the pager.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using FragmentStateAdapter = AndroidX.ViewPager2.Adapter.FragmentStateAdapter;

namespace AndroidX.ViewPager.Widget
{
    public abstract partial class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1, PositionNone = -2;
        internal event Action Changed;
        protected PagerAdapter() { }
        protected PagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public abstract int Count { get; }
        public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new Java.Lang.RuntimeException("Required method instantiateItem was not overridden");
        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => throw new Java.Lang.RuntimeException("Required method destroyItem was not overridden");
        public virtual int GetItemPosition(Java.Lang.Object @object) => PositionUnchanged;
        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
        /// <summary>
        /// The pager then destroys and re-instantiates its current page without calling
        /// GetItemPosition, unlike ViewPager, which asks each item for its position and keeps items
        /// that report PositionUnchanged.
        /// </summary>
        public void NotifyDataSetChanged() => Changed?.Invoke();
    }

    /// <summary>Shows the adapter's current page (its instantiated item) as its child.</summary>
    public partial class ViewPager : ViewGroup, IPickableView
    {
        PagerAdapter adapter;
        int current;
        (int position, Java.Lang.Object item)? page;

        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null) { adapter.Changed -= Populate; DestroyPage(); }
                adapter = value;
                current = 0;
                if (adapter != null) { adapter.Changed += Populate; Populate(); }
            }
        }
        public int OffscreenPageLimit { get; set; } = 1;
        public int CurrentItem { get => current; set => SetCurrentItem(value, true); }

        /// <summary>
        /// smoothScroll is ignored in this stub: the page changes at once, with no scroll
        /// animation.
        /// </summary>
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (adapter == null || adapter.Count == 0) return;
            item = Math.Clamp(item, 0, adapter.Count - 1);
            if (item == current && page != null) return;
            current = item;
            Populate();
            PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
            // Only the idle state is reported here, and no scroll offsets are raised as the page
            // moves, as they are in AndroidX.
            PageScrollStateChanged?.Invoke(this, new PageScrollStateChangedEventArgs(0));
        }

        void DestroyPage() { if (page is { } p) { adapter.DestroyItem(this, p.position, p.item); page = null; } }

        void Populate()
        {
            DestroyPage();
            if (adapter == null || adapter.Count == 0) return;
            current = Math.Clamp(current, 0, adapter.Count - 1);
            // Only the current page is instantiated; OffscreenPageLimit is never read, while
            // ViewPager also keeps that many pages on each side instantiated.
            page = (current, adapter.InstantiateItem(this, current));
        }

        bool IPickableView.PickRow(int row, bool longTap)
        {
            if (adapter == null || row < 0 || row >= adapter.Count) return false;
            SetCurrentItem(row, true);
            return true;
        }

        public event EventHandler<PageSelectedEventArgs> PageSelected;
        public event EventHandler<PageScrollStateChangedEventArgs> PageScrollStateChanged;
        public partial class PageSelectedEventArgs : EventArgs { public PageSelectedEventArgs(int position) { Position = position; } public int Position { get; } }
        public partial class PageScrollStateChangedEventArgs : EventArgs { public PageScrollStateChangedEventArgs(int state) { State = state; } public int State { get; } }
    }
}

namespace AndroidX.ViewPager2.Widget
{
    public sealed partial class ViewPager2 : ViewGroup, IPickableView
    {
        public const int ScrollStateIdle = 0, ScrollStateDragging = 1, ScrollStateSettling = 2;
        public const int OrientationHorizontal = 0, OrientationVertical = 1;
        public const int OffscreenPageLimitDefault = -1;
        static int nextFrameId = 0x00F00001;

        readonly List<OnPageChangeCallback> callbacks = new();
        readonly RecyclerView.Widget.RecyclerView list;
        readonly Dictionary<long, (AndroidX.Fragment.App.Fragment fragment, FrameLayout frame)> pages = new();
        readonly Observer observer;
        RecyclerView.Widget.RecyclerView.Adapter adapter;
        int current;
        bool populatePosted, firstSelectionSent;

        public ViewPager2(Context context) : this(context, null) { }
        public ViewPager2(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            observer = new Observer(this);
            list = new RecyclerView.Widget.RecyclerView(context);
            list.SetLayoutManager(new RecyclerView.Widget.LinearLayoutManager(context, RecyclerView.Widget.LinearLayoutManager.Horizontal, false));
            AddView(list, new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent));
        }
        public ViewPager2(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }

        public RecyclerView.Widget.RecyclerView.Adapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter == value) return;
                if (adapter != null) adapter.UnregisterAdapterDataObserver(observer);
                if (adapter is FragmentStateAdapter) RemovePages(_ => true);
                else list.SetAdapter(null);
                adapter = value;
                current = 0; firstSelectionSent = false;
                if (adapter == null) return;
                adapter.RegisterAdapterDataObserver(observer);
                if (adapter is not FragmentStateAdapter) list.SetAdapter(adapter);
                list.Visibility = adapter is FragmentStateAdapter ? ViewStates.Gone : ViewStates.Visible;
                PostPopulate();
            }
        }

        public int CurrentItem { get => current; set => SetCurrentItem(value, true); }
        public int OffscreenPageLimit { get; set; } = OffscreenPageLimitDefault;
        /// <summary>
        /// Only stored in this stub: the inner list is always laid out horizontally.
        /// </summary>
        public int Orientation { get; set; }
        public bool UserInputEnabled { get; set; } = true;
        public int ScrollState { get; private set; }

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            var count = adapter?.ItemCount ?? 0;
            if (count == 0) return;
            item = Math.Clamp(item, 0, count - 1);
            if (item == current && firstSelectionSent) return;
            current = item;
            firstSelectionSent = true;
            Populate();
            foreach (var c in callbacks.ToList()) c.OnPageSelected(item);
            // OnPageScrolled is never called in this stub, though ViewPager2 calls it as pages
            // move.
            foreach (var c in callbacks.ToList()) c.OnPageScrollStateChanged(ScrollStateIdle);
        }

        public void RegisterOnPageChangeCallback(OnPageChangeCallback callback) => callbacks.Add(callback);
        public void UnregisterOnPageChangeCallback(OnPageChangeCallback callback) => callbacks.Remove(callback);

        void PostPopulate()
        {
            if (populatePosted) return;
            populatePosted = true;
            Post(() =>
            {
                populatePosted = false;
                Populate();
                // As on Android, the first layout reports the page it shows.
                if (!firstSelectionSent && (adapter?.ItemCount ?? 0) > 0) { firstSelectionSent = true; foreach (var c in callbacks.ToList()) c.OnPageSelected(current); }
            });
        }

        /// <summary>Shows the current page only: the current row of a plain adapter, or the current fragment (created when first shown).</summary>
        void Populate()
        {
            var count = adapter?.ItemCount ?? 0;
            current = count == 0 ? 0 : Math.Clamp(current, 0, count - 1);
            if (adapter is FragmentStateAdapter fsa)
            {
                RemovePages(id => !fsa.ContainsItem(id));
                if (count == 0) return;
                var id = fsa.GetItemId(current);
                if (!pages.ContainsKey(id))
                {
                    var frame = new FrameLayout(Context) { Id = nextFrameId++ };
                    AddView(frame, new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent));
                    var fragment = fsa.CreateFragment(current);
                    pages[id] = (fragment, frame);
                    fsa.Manager.BeginTransaction().Add(frame.Id, fragment, "f" + id).CommitNowAllowingStateLoss();
                    if (fragment.View != null && fragment.View.Parent == null) frame.AddView(fragment.View);
                }
                foreach (var (key, page) in pages) page.frame.Visibility = key == id ? ViewStates.Visible : ViewStates.Gone;
            }
            else
            {
                for (int i = 0; i < list.ChildCount; i++) list.GetChildAt(i).Visibility = i == current ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        void RemovePages(Func<long, bool> which)
        {
            foreach (var (id, page) in pages.Where(p => which(p.Key)).ToList())
            {
                if (page.fragment.IsAdded) page.fragment.ParentFragmentManager.BeginTransaction().Remove(page.fragment).CommitNowAllowingStateLoss();
                RemoveView(page.frame);
                pages.Remove(id);
            }
        }

        bool IPickableView.PickRow(int row, bool longTap)
        {
            if (!UserInputEnabled || row < 0 || row >= (adapter?.ItemCount ?? 0)) return false;
            SetCurrentItem(row, true);
            return true;
        }

        sealed class Observer(ViewPager2 pager) : RecyclerView.Widget.RecyclerView.AdapterDataObserver
        {
            public override void OnChanged() => pager.Populate();
        }

        public abstract partial class OnPageChangeCallback : Java.Lang.Object
        {
            public virtual void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels) { }
            public virtual void OnPageSelected(int position) { }
            public virtual void OnPageScrollStateChanged(int state) { }
        }
    }
}

namespace AndroidX.ViewPager2.Adapter
{
    /// <summary>Pages that are fragments: ViewPager2 asks CreateFragment for a page when it first shows it and adds it through the fragment manager.</summary>
    public abstract partial class FragmentStateAdapter : RecyclerView.Widget.RecyclerView.Adapter
    {
        internal FragmentManager Manager { get; }
        protected FragmentStateAdapter(FragmentActivity fragmentActivity) { Manager = fragmentActivity.SupportFragmentManager; }
        protected FragmentStateAdapter(AndroidX.Fragment.App.Fragment fragment) { Manager = fragment.ChildFragmentManager; }
        /// <summary>
        /// The lifecycle argument is ignored in this stub.
        /// </summary>
        protected FragmentStateAdapter(FragmentManager fragmentManager, AndroidX.Lifecycle.Lifecycle lifecycle) { Manager = fragmentManager; }

        public abstract AndroidX.Fragment.App.Fragment CreateFragment(int position);
        public override long GetItemId(int position) => position;
        public virtual bool ContainsItem(long itemId) => itemId >= 0 && itemId < ItemCount;

        public sealed override RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType) => new FragmentViewHolder(new FrameLayout(parent.Context));
        public sealed override void OnBindViewHolder(RecyclerView.Widget.RecyclerView.ViewHolder holder, int position) { }
    }

    public sealed partial class FragmentViewHolder : RecyclerView.Widget.RecyclerView.ViewHolder
    {
        internal FragmentViewHolder(FrameLayout container) : base(container) { }
    }
}
