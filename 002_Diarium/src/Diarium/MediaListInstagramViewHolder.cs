/*
 * View holder for an Instagram item in the media list; it routes the click and long-click
 * callbacks to the base holder and looks up the image and caption views once.
 */
using System;
using Android.Views;
using Android.Widget;
using MeltaRo;

namespace Diarium
{
  internal class MediaListInstagramViewHolder : MediaListViewHolder
  {
    public ImageView Image { get; set; }
    public TextView Text { get; set; }

    public MediaListInstagramViewHolder(View itemView, Action<RecyclerClickEventArgs> clickListener, Action<RecyclerClickEventArgs> longClickListener) : base(itemView, new RecyclerClickActionListener(clickListener, longClickListener))
    {
      Image = itemView.FindViewById<ImageView>(Resource.Id.image);
      // Uses the platform id Text1, not an app resource id, so the item layout must declare that
      // id.
      Text = itemView.FindViewById<TextView>(Android.Resource.Id.Text1);
    }
  }
}
