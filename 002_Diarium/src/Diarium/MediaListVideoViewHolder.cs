/*
 * View holder for a video item in the media list; it caches the image view and routes click and
 * long-click callbacks to the base holder through a RecyclerClickActionListener.
 */
using System;
using Android.Views;
using Android.Widget;
using MeltaRo;

namespace Diarium
{
  internal class MediaListVideoViewHolder : MediaListViewHolder
  {
    public ImageView Image { get; set; }

    public MediaListVideoViewHolder(View itemView, Action<RecyclerClickEventArgs> clickListener, Action<RecyclerClickEventArgs> longClickListener) : base(itemView, new RecyclerClickActionListener(clickListener, longClickListener))
    {
      Image = itemView.FindViewById<ImageView>(Resource.Id.image);
    }
  }
}
