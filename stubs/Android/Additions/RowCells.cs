// Stand-in only (no Android counterpart): more of the finger. A row that holds several tappable cells
// (a calendar week of seven days) is tapped at one of them.
using System;
using System.Linq;
using AndroidX.RecyclerView.Widget;

namespace Android.App
{
    public static partial class DeviceHost
    {
        /// <summary>Taps (or long-taps) cell k, counted among the tappable views of row n of a list.</summary>
        public static void PickInRow(string idName, int row, int k, bool longTap = false)
        {
            var rv = Need(idName) as RecyclerView ?? throw new InvalidOperationException("#" + idName + " is not a list");
            var holder = rv.FindViewHolderForAdapterPosition(row) ?? throw new InvalidOperationException("No row " + row);
            var cell = holder.ItemView.Walk().Skip(1).Where(x => longTap ? x.HasLongClickHandler : x.HasClickHandler).ElementAtOrDefault(k) ?? throw new InvalidOperationException("No cell " + k + " in row " + row);
            if (!(longTap ? cell.PerformLongClick() : cell.PerformClick())) throw new InvalidOperationException("Cell " + k + " of row " + row + " is disabled");
        }
    }
}
