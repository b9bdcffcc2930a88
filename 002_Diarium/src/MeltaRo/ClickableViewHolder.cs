/*
 * Forwards taps and, when allowed, long presses on a list item to a listener along with the item's
 * current adapter position. MaxHeightRecyclerView caps its measured height at MAX_HEIGHT units,
 * which it scales by screen density each time it is measured.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace MeltaRo;

class ClickableViewHolder : RecyclerView.ViewHolder, View.IOnClickListener, View.IOnLongClickListener
{
    private RecyclerViewClickListener listener;

    protected ClickableViewHolder(View itemView, RecyclerViewClickListener listener, bool allowLongClick = true) : base(itemView)
    {
        // With no listener, no click handlers are attached, so OnClick and OnLongClick never run
        // against a null listener.
        if (listener == null)
            return;
        this.listener = listener;
        itemView.SetOnClickListener(this);
        // Long presses are wired up only when the listener is a RecyclerViewClickListener2, which
        // is what lets the cast in OnLongClick succeed.
        if (allowLongClick && listener is RecyclerViewClickListener2)
            itemView.SetOnLongClickListener(this);
    }

    public void OnClick(View v)
    {
        int adapterPosition = BindingAdapterPosition;
        if (adapterPosition != RecyclerView.NoPosition)
            listener.OnItemClick(this, adapterPosition);
    }

    public bool OnLongClick(View v)
    {
        int adapterPosition = BindingAdapterPosition;
        if (adapterPosition == RecyclerView.NoPosition)
            return false;
        (listener as RecyclerViewClickListener2).OnLongItemClick(this, adapterPosition);
        return true;
    }
}

[Register("meltaro.MaxHeightRecyclerView")]
sealed class MaxHeightRecyclerView : AndroidX.RecyclerView.Widget.RecyclerView
{
    public int MAX_HEIGHT { get; set; } = 60 * 76 / 20; // since MAX_HEIGHT is a unitless measure for height, we can easily scale it if we know the reference value for a different density; reference: MaxHeightListView

    public MaxHeightRecyclerView(Android.Content.Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
    {
    }

    protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
    {
        // MAX_HEIGHT evaluates to 228, so at density 2.0 the cap is 456 px. AtMost lets shorter
        // content measure smaller.
        var maxHeight = (int)(MAX_HEIGHT * Resources.DisplayMetrics.Density);
        base.OnMeasure(widthMeasureSpec, MeasureSpec.MakeMeasureSpec(maxHeight, MeasureSpecMode.AtMost));
    }
}
