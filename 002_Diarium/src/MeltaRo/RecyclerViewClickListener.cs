using AndroidX.RecyclerView.Widget;

namespace MeltaRo;

/// <summary>Receives the taps on a list's rows (see ClickableViewHolder).</summary>
interface RecyclerViewClickListener
{
    void OnItemClick(RecyclerView.ViewHolder viewHolder, int position);
}

/// <summary>A row listener that also takes long taps.</summary>
interface RecyclerViewClickListener2 : RecyclerViewClickListener
{
    void OnLongItemClick(RecyclerView.ViewHolder viewHolder, int position);
}

/// <summary>An adapter whose rows can be dragged to another place (see SimpleItemTouchHelperCallback).</summary>
interface IItemTouchHelperAdapter
{
    void OnItemMove(int fromPosition, int toPosition);
}

/// <summary>Which button closed an AwaitableDialog.</summary>
enum DialogResult
{
    Canceled,
    Primary,
    Secondary,
}
