// Stand-in for the tabs of Material Components (Xamarin.Google.Android.Material): a tab layout with its tabs
// (one row view each, showing the tab's text or icon and whether it is selected) and the mediator that keeps
// a tab layout and a ViewPager2 on the same page. The device picks a tab as a row of the tab layout.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager2.Widget;

namespace Google.Android.Material.Tabs
{
    public partial class TabLayout : HorizontalScrollView, IPickableView
    {
        public const int ModeScrollable = 0, ModeFixed = 1, ModeAuto = 2;
        readonly List<Tab> tabs = new();
        readonly LinearLayout strip;
        Tab selected;
        internal event Action<Tab> Selected;

        public TabLayout(Context context) : this(context, null) { }
        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            strip = new LinearLayout(context) { Orientation = global::Android.Widget.Orientation.Horizontal };
            base.AddView(strip, -1, new FrameLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.MatchParent));
        }
        /// <summary>
        /// defStyleAttr is ignored in this stub, whereas Material reads the tab layout's styling
        /// from it.
        /// </summary>
        public TabLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
        protected TabLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>A TabItem from the layout xml becomes a tab.</summary>
        public override void AddView(View child, int index, ViewGroup.LayoutParams @params)
        {
            if (child is TabItem item) { AddTab(NewTab().SetText(item.Text)); return; }
            base.AddView(child, index, @params);
        }

        /// <summary>
        /// The mode is only stored: it does not change how this stub's strip lays out tabs, whereas
        /// Material switches between scrolling and fixed-width tabs.
        /// </summary>
        public int TabMode { get; set; } = ModeFixed;
        public int TabCount => tabs.Count;
        public int SelectedTabPosition => selected?.Position ?? -1;
        public Tab NewTab() => new(this);
        public Tab GetTabAt(int index) => index >= 0 && index < tabs.Count ? tabs[index] : null;
        public void AddTab(Tab tab) => AddTab(tab, tabs.Count == 0);
        public void AddTab(Tab tab, bool setSelected) => AddTab(tab, tabs.Count, setSelected);
        public void AddTab(Tab tab, int position, bool setSelected)
        {
            // There is no check that the tab came from this layout's NewTab; Material throws
            // IllegalArgumentException for a tab that belongs to another layout.
            tabs.Insert(position, tab);
            strip.AddView(tab.View, position);
            if (setSelected) SelectTab(tab);
        }
        public void RemoveAllTabs() { tabs.Clear(); strip.RemoveAllViews(); selected = null; }

        /// <summary>Selects the tab: the old one hears it is unselected, the new one selected (or reselected).</summary>
        public void SelectTab(Tab tab)
        {
            if (tab == selected)
            {
                if (tab != null) TabReselected?.Invoke(this, new TabReselectedEventArgs(tab));
                return;
            }
            var old = selected;
            selected = tab;
            if (old != null) TabUnselected?.Invoke(this, new TabUnselectedEventArgs(old));
            if (tab == null) return;
            Selected?.Invoke(tab);
            TabSelected?.Invoke(this, new TabSelectedEventArgs(tab));
        }

        bool IPickableView.PickRow(int row, bool longTap)
        {
            if (GetTabAt(row) is not { } tab) return false;
            tab.Select();
            return true;
        }

        public event EventHandler<TabSelectedEventArgs> TabSelected;
        public event EventHandler<TabUnselectedEventArgs> TabUnselected;
        public event EventHandler<TabReselectedEventArgs> TabReselected;
        public partial class TabSelectedEventArgs : EventArgs { public TabSelectedEventArgs(Tab tab) { Tab = tab; } public Tab Tab { get; } }
        public partial class TabUnselectedEventArgs : EventArgs { public TabUnselectedEventArgs(Tab tab) { Tab = tab; } public Tab Tab { get; } }
        public partial class TabReselectedEventArgs : EventArgs { public TabReselectedEventArgs(Tab tab) { Tab = tab; } public Tab Tab { get; } }

        public partial class Tab : Java.Lang.Object
        {
            internal readonly TabLayout parent;
            string text, iconName;
            internal Tab(TabLayout parent) { this.parent = parent; View = new TabView(this); }
            public TabView View { get; }
            public int Position => parent.tabs.IndexOf(this);
            public bool IsSelected => parent.selected == this;
            public Java.Lang.Object Tag { get; set; }
            public string Text => text;
            public Drawable Icon { get; private set; }
            public string ContentDescription { get; set; }
            public Tab SetText(string text) { this.text = text; View.Update(); return this; }
            public Tab SetText(int resId) => SetText(parent.Context.GetString(resId));
            public Tab SetIcon(int resId) { Icon = resId == 0 ? null : parent.Context.GetDrawable(resId); iconName = resId == 0 ? null : ResourceTable.Name(resId); View.Update(); return this; }
            public Tab SetIcon(Drawable icon) { Icon = icon; iconName = icon == null ? null : "icon"; View.Update(); return this; }
            public void Select() => parent.SelectTab(this);
            internal string Label => text ?? (iconName != null ? "<" + iconName + ">" : "");
        }

        /// <summary>The row of one tab: its text (or icon name); a tap selects it.</summary>
        public sealed partial class TabView : LinearLayout, IDescribedView
        {
            readonly Tab tab;
            readonly global::Android.Widget.TextView label;
            internal TabView(Tab tab) : base(tab.parent.Context)
            {
                this.tab = tab;
                AddView(label = new global::Android.Widget.TextView(Context));
                Click += (_, _) => tab.Select();
            }
            /// <summary>
            /// The row shows the text, or the icon's name in angle brackets when there is no text,
            /// never both; Material draws the icon and the text together.
            /// </summary>
            internal void Update() => label.Text = tab.Label;
            string IDescribedView.Describe() => tab.IsSelected ? "(selected)" : null;
        }
    }

    /// <summary>A tab of a TabLayout written in layout xml.</summary>
    public sealed partial class TabItem : View
    {
        public TabItem(Context context) : base(context) { }
        public TabItem(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (attrs is LayoutInflater.XmlAttributes a && a.Get("text") is { } t) Text = a.ResolveString(t);
        }
        internal string Text { get; }
    }

    /// <summary>Keeps a tab layout and a ViewPager2 together: one tab per page (configured by the app), and selecting either selects the other.</summary>
    public sealed partial class TabLayoutMediator : Java.Lang.Object
    {
        readonly TabLayout tabLayout;
        readonly ViewPager2 viewPager;
        readonly bool autoRefresh, smoothScroll;
        readonly ITabConfigurationStrategy strategy;
        AndroidX.RecyclerView.Widget.RecyclerView.Adapter adapter;
        PageCallback pageCallback;
        DataObserver observer;

        public TabLayoutMediator(TabLayout tabLayout, ViewPager2 viewPager, ITabConfigurationStrategy tabConfigurationStrategy) : this(tabLayout, viewPager, true, true, tabConfigurationStrategy) { }
        public TabLayoutMediator(TabLayout tabLayout, ViewPager2 viewPager, bool autoRefresh, ITabConfigurationStrategy tabConfigurationStrategy) : this(tabLayout, viewPager, autoRefresh, true, tabConfigurationStrategy) { }
        public TabLayoutMediator(TabLayout tabLayout, ViewPager2 viewPager, bool autoRefresh, bool smoothScroll, ITabConfigurationStrategy tabConfigurationStrategy)
        { this.tabLayout = tabLayout; this.viewPager = viewPager; this.autoRefresh = autoRefresh; this.smoothScroll = smoothScroll; strategy = tabConfigurationStrategy; }

        public bool IsAttached { get; private set; }

        public void Attach()
        {
            if (IsAttached) throw new Java.Lang.IllegalStateException("TabLayoutMediator is already attached");
            adapter = viewPager.Adapter ?? throw new Java.Lang.IllegalStateException("TabLayoutMediator attached before ViewPager2 has an adapter");
            IsAttached = true;
            viewPager.RegisterOnPageChangeCallback(pageCallback = new PageCallback(this));
            tabLayout.Selected += OnTabSelected;
            if (autoRefresh) adapter.RegisterAdapterDataObserver(observer = new DataObserver(this));
            Populate();
        }

        public void Detach()
        {
            if (!IsAttached) return;
            if (observer != null) adapter.UnregisterAdapterDataObserver(observer);
            tabLayout.Selected -= OnTabSelected;
            viewPager.UnregisterOnPageChangeCallback(pageCallback);
            observer = null; pageCallback = null; adapter = null; IsAttached = false;
        }

        void OnTabSelected(TabLayout.Tab tab) => viewPager.SetCurrentItem(tab.Position, smoothScroll);

        void Populate()
        {
            tabLayout.RemoveAllTabs();
            int count = adapter?.ItemCount ?? 0;
            for (int i = 0; i < count; i++)
            {
                var tab = tabLayout.NewTab();
                strategy.OnConfigureTab(tab, i);
                tabLayout.AddTab(tab, false);
            }
            if (count > 0) tabLayout.SelectTab(tabLayout.GetTabAt(Math.Min(viewPager.CurrentItem, count - 1)));
        }

        sealed class PageCallback(TabLayoutMediator m) : ViewPager2.OnPageChangeCallback
        {
            public override void OnPageSelected(int position) { if (m.tabLayout.SelectedTabPosition != position && m.tabLayout.GetTabAt(position) is { } tab) m.tabLayout.SelectTab(tab); }
        }

        sealed class DataObserver(TabLayoutMediator m) : AndroidX.RecyclerView.Widget.RecyclerView.AdapterDataObserver
        {
            /// <summary>
            /// Only a whole-data change rebuilds the tabs here; Material's observer also
            /// repopulates when item ranges are inserted, removed, moved or changed.
            /// </summary>
            public override void OnChanged() => m.Populate();
        }

        public interface ITabConfigurationStrategy : IJavaObject { void OnConfigureTab(TabLayout.Tab tab, int position); }
    }
}
