using MeltaRo;

namespace Diarium
{
    /// <summary>
    /// Lets row handlers written for the RecyclerClickEventArgs callbacks of the older list
    /// generation (AddPeopleDialog, the older media holders, the editor's tag chips) take the clicks of
    /// a ClickableViewHolder.
    /// </summary>
    internal sealed class RecyclerClickActionListener : RecyclerViewClickListener2
    {
        private readonly Action<RecyclerClickEventArgs> click;
        private readonly Action<RecyclerClickEventArgs> longClick;

        public RecyclerClickActionListener(Action<RecyclerClickEventArgs> click, Action<RecyclerClickEventArgs> longClick = null)
        {
            this.click = click;
            this.longClick = longClick;
        }

        public RecyclerClickActionListener(object sender, EventHandler<RecyclerClickEventArgs> click) : this(e => click?.Invoke(sender, e))
        {
        }

        public void OnItemClick(RecyclerView.ViewHolder viewHolder, int position) =>
            click?.Invoke(new RecyclerClickEventArgs { View = viewHolder.ItemView, Position = position });

        public void OnLongItemClick(RecyclerView.ViewHolder viewHolder, int position) =>
            longClick?.Invoke(new RecyclerClickEventArgs { View = viewHolder.ItemView, Position = position });
    }
}
