/*
 * View holder for a camera-roll item in the media list; it wraps the click and long-click
 * callbacks in a RecyclerClickActionListener for the base holder and caches the image view.
 */
using System;
using Android.Views;
using Android.Widget;
using MeltaRo;

namespace Diarium
{
  internal class MediaListCameraRollViewHolder : MediaListViewHolder
  {
    public ImageView Image { get; set; }

    public MediaListCameraRollViewHolder(View itemView, Action<RecyclerClickEventArgs> clickListener, Action<RecyclerClickEventArgs> longClickListener) : base(itemView, new RecyclerClickActionListener(clickListener, longClickListener))
    {
      Image = itemView.FindViewById<ImageView>(Resource.Id.image);
    }
  }
}
