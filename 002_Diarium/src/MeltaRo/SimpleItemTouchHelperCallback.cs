/*
 * Lets list items be dragged up and down to reorder them, with swiping turned off, and passes each
 * step to an IItemTouchHelperAdapter. In the long-press variant, a drag starts only through
 * DragItemTouchHelper.StartDrag, which also remembers a popup menu that the first move then
 * dismisses.
 */
using AndroidX.RecyclerView.Widget;

namespace MeltaRo;

class SimpleItemTouchHelperCallback : ItemTouchHelper.Callback
{
    IItemTouchHelperAdapter adapter;

    public SimpleItemTouchHelperCallback(IItemTouchHelperAdapter adapter) => this.adapter = adapter;

    public override bool IsItemViewSwipeEnabled => false;

    public override int GetMovementFlags(RecyclerView recyclerView,
                                    RecyclerView.ViewHolder viewHolder) => MakeMovementFlags(ItemTouchHelper.Up | ItemTouchHelper.Down, 0);

    public override bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target)
    {
        adapter.OnItemMove(viewHolder.BindingAdapterPosition, target.BindingAdapterPosition);
        // Returning true tells ItemTouchHelper the move was applied, so it continues tracking from
        // the new position.
        return true;
    }

    public override void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction)
    {
    }
}

sealed class DragItemTouchHelper : ItemTouchHelper
{
    LongPressTouchHelperCallback callback;

    public DragItemTouchHelper(LongPressTouchHelperCallback callback) : base(callback) => this.callback = callback;

    public void StartDrag(RecyclerView.ViewHolder viewHolder, AndroidX.AppCompat.Widget.PopupMenu popup)
    {
        StartDrag(viewHolder);
        callback.SetLastPopup(popup);
    }
}

class LongPressTouchHelperCallback : SimpleItemTouchHelperCallback
{
    AndroidX.AppCompat.Widget.PopupMenu lastPopup;

    public LongPressTouchHelperCallback(IItemTouchHelperAdapter adapter) : base(adapter)
    {
    }

    /// <summary>
    /// With long-press dragging disabled, StartDrag is the only way to begin a drag.
    /// </summary>
    public override bool IsLongPressDragEnabled => false;

    public override bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target)
    {
        lastPopup?.Dismiss();
        return base.OnMove(recyclerView, viewHolder, target);
    }

    public void SetLastPopup(AndroidX.AppCompat.Widget.PopupMenu popup)
    {
        lastPopup = popup;
        // The popup must not be null. Once it is dismissed the field is cleared, so OnMove does
        // not dismiss it a second time.
        lastPopup.DismissEvent += (_, _) => lastPopup = null;
    }
}
