/*
 * Loads more items as a RecyclerView nears either end and keeps a timeline heading in step with
 * the top row. The constructor reads the layout manager and adapter only once, so both must be
 * attached before the listener is built. Each scroll compares visible positions with the adapter's
 * LoadingThreshold and posts a load, then, for timeline adapters, passes a changed top date to the
 * current TimelineFragment.
 */
using System;
using AndroidX.RecyclerView.Widget;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;

namespace Diarium
{
    /// <summary>
    /// Event listener for endless scrolling of the recycler view.
    /// </summary>
	sealed class EndlessRecyclerViewScrollListener : RecyclerView.OnScrollListener
	{
		RecyclerView recyclerView;
        LinearLayoutManager layoutManager;
        ICalendarListAdapter? listAdapter;
		/// <summary>
		/// Date last seen by CheckScroll; it starts as the default DateTime, so the first check
		/// normally counts as a change.
		/// </summary>
		DateTime savedDate;

		public EndlessRecyclerViewScrollListener (RecyclerView recyclerView)
		{
			this.recyclerView = recyclerView;
			this.layoutManager = this.recyclerView.GetLayoutManager () as LinearLayoutManager;
			this.listAdapter = this.recyclerView.GetAdapter () as ICalendarListAdapter;
		}

		public override void OnScrolled (RecyclerView view, int dx, int dy)
		{
			base.OnScrolled (view, dx, dy);
			if (listAdapter is CalendarAdapter) {
                // Example: with a threshold of 5 and 100 items, a last visible position of 95
                // gives 100 >= 100, so more events load.
                if (layoutManager.FindLastVisibleItemPosition () + listAdapter.LoadingThreshold >= layoutManager.ItemCount) {
                    // Post defers the load until after the current scroll callback returns.
                    recyclerView.Post (listAdapter.LoadMoreEvents);
                } else if (layoutManager.FindFirstVisibleItemPosition () < listAdapter.LoadingThreshold) {
                    recyclerView.Post (listAdapter.LoadBefore);
                }
            } else {
                // For other adapters the two ends are swapped, and nothing loads unless days
                // without entries are shown.
                if (Settings.ShowDaysWithoutEntries) {
                    if (layoutManager.FindLastVisibleItemPosition () + listAdapter.LoadingThreshold >= layoutManager.ItemCount) {
                        recyclerView.Post (listAdapter.LoadBefore);
                    } else if (layoutManager.FindFirstVisibleItemPosition () < listAdapter.LoadingThreshold) {
                        recyclerView.Post (listAdapter.LoadMoreEvents);
                    }
                }
            }
            if (listAdapter is TimelineListAdapter tla && dy != 0) {
                CheckScroll (view, tla);
            }
		}

        public void CheckScroll (RecyclerView view, TimelineListAdapter tla)
        {
            int firstVisibleItem = layoutManager.FindFirstVisibleItemPosition ();
            if (firstVisibleItem == RecyclerView.NoPosition) {
                return; // no visible items
            }
            // check for month header
            var lvm = tla.listItems[firstVisibleItem];
            // A month header at the top is replaced by the item below it, unless the header is the
            // last item.
            if (lvm.Type == ListItemType.Month && firstVisibleItem < tla.listItems.Count - 1) {
                lvm = tla.listItems[firstVisibleItem + 1];
            }
            // notify timeline fragment to update heading text, if subsection changed
            if (lvm.Date != savedDate) {
                if (view.Context is MainActivity activity) {
                    if (activity.CurrentFragment is TimelineFragment tlf) {
                        tlf.SetDay (lvm.Date, false);
                    }
                }
            }
            // Updated on every call, so the fragment is told only when the top date changes.
            savedDate = lvm.Date;
        }
    }
}   
